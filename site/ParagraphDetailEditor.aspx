<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ParagraphDetailEditor" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HeadingSetting" Src="~/Controls/HeadingSetting.ascx" %>
<%-- Edits one paragraph (pID) in a window of its own. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Paragraph</title>
<script type="text/javascript" src="Scripts/elreNo.js"></script>
</head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<uc:EventManager ID="EventManager1" runat="server" />
<asp:Panel ID="PanelEditor" runat="server" Visible="false"><uc:HeadingSetting ID="HeadingSetting1" runat="server" /></asp:Panel>
<input type="hidden" id="hdValue" runat="server" value="0" />
</form>
</body>
</html>
