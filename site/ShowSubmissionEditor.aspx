<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowSubmissionEditor" %>
<%@ Register TagPrefix="uc" TagName="SubmissionEditor" Src="~/Controls/SubmissionEditor.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Response</title></head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<script type="text/javascript" src="Scripts/elreNo.js"></script>
<uc:EventManager ID="EventManager1" runat="server" />
<asp:Panel ID="PanelMain" runat="server"><uc:SubmissionEditor ID="SubmissionEditor1" runat="server" /></asp:Panel>
</form>
</body>
</html>
