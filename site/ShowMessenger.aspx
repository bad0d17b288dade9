<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowMessenger" %>
<%@ Register TagPrefix="uc" TagName="Messenger" Src="~/Controls/Messenger.ascx" %>
<%@ Register TagPrefix="uc" TagName="MessageHistory" Src="~/Controls/MessageHistory.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Correspondence</title>
<script type="text/javascript" src="Scripts/elreNo.js"></script>
</head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<h2><asp:Label ID="lblHeadingName" runat="server" /></h2>
<asp:Panel ID="PanelMessenger" runat="server">
<uc:Messenger ID="Messenger1" runat="server" OnCorrespondenceSent="Messenger1_CorrespondenceSent" />
</asp:Panel>
<uc:MessageHistory ID="MessageHistory1" runat="server" />
</form>
</body>
</html>
