<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowEvaluationReportDetail" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Evaluation detail</title>
<link rel="stylesheet" type="text/css" href="App_Themes/elreNo/elreNo.css" />
</head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
<script type="text/javascript">
function ConfirmAwaredItems() { return confirm('Award every priced item of this document to its cheapest vendor?'); }
function onHeadingScoreClientClicking(responseId) {
    window.open('ShowPageScoreItem.aspx?ResponseID=' + responseId, '_blank');
    return false;
}
</script>
</telerik:RadScriptBlock>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<telerik:RadToolTipManager ID="RadToolTipManager2" runat="server" OnAjaxUpdate="OnAjaxUpdateToolTip" />
<asp:Panel ID="PanelDetail" runat="server">
  <h2><asp:Label ID="lblDocumentDetail" runat="server" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h2>
  <asp:Label ID="Label2" runat="server" />
  <p><asp:Label ID="lblEvaluationText" runat="server" Text="Prices include the evaluation factors." /></p>
  <p><asp:LinkButton ID="btnAwardCheapest" runat="server" Visible="false" OnClick="btnAwardCheapest_Click" Text="Award the cheapest" /></p>
  <asp:Table ID="tbDetail" runat="server" CssClass="elreNo_PropertyTable" />
</asp:Panel>
<asp:HiddenField ID="hdProjectID" runat="server" />
<asp:HiddenField ID="hdEvaluationReportType" runat="server" />
<asp:HiddenField ID="hdOnlyShortlisted" runat="server" />
<asp:HiddenField ID="hdEFAincluded" runat="server" />
<asp:HiddenField ID="hdDocumentID" runat="server" />
<asp:HiddenField ID="Selected_ID" runat="server" />
</form>
</body>
</html>
