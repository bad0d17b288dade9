<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowNegotiation" %>
<%@ Register TagPrefix="uc" TagName="SubmissionManager" Src="~/Controls/SubmissionManager.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Responses</title></head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<script type="text/javascript" src="Scripts/elreNo.js"></script>
<uc:EventManager ID="EventManager1" runat="server" />
<h2><asp:Label ID="lblHeadingName" runat="server" /></h2>
<asp:Panel ID="PanelExclude" runat="server"><asp:CheckBox ID="chkExclude" runat="server" AutoPostBack="true" OnCheckedChanged="chkExclude_CheckedChanged" /> <asp:Label ID="lblExclude" runat="server" /></asp:Panel>
<uc:SubmissionManager ID="SubmissionManager1" runat="server" OnResponseAccepted="SubmissionManager1_ResponseAccepted" />
</form>
</body>
</html>
