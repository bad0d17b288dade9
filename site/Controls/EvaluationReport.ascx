<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.EvaluationReport" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%-- An evaluation report of a tender (type in hdEvaluationReportType): a row per document and vendor columns (TableMain), sub-tenders (rptSubTender), grand total. A row click opens the document's detail. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function onMouseOver(row) { row.style.backgroundColor = '#eef'; }
function onMouseOut(row) { row.style.backgroundColor = ''; }
function onDocumentClientClicking(documentId, reportType, shortlist) {
    var ef = document.getElementById('<%= ckShowEF.ClientID %>');
    window.open('ShowEvaluationReportDetail.aspx?DocumentID=' + documentId + '&EvaluationReportType=' + reportType
        + '&OnlyShortlisted=' + shortlist + '&EFAincluded=' + (ef ? ef.checked : false), '_blank');
    return false;
}
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
  <asp:Panel ID="PanelEFCheck" runat="server">
    <asp:CheckBox ID="ckShowEF" runat="server" AutoPostBack="true" OnCheckedChanged="ckShowEF_CheckedChanged" /> <asp:Label ID="lblShowEF" runat="server" Text="Show evaluation factors" />
  </asp:Panel>
  <asp:CheckBox ID="ckOnlySHortlist" runat="server" AutoPostBack="true" OnCheckedChanged="ckOnlySHortlist_CheckedChanged" Text="Show all vendors (not only the shortlisted)" />
  <asp:Panel ID="PanelNoShortlisted" runat="server"><asp:Label ID="lblNoShortlisted" runat="server" Text="No vendor is shortlisted." /></asp:Panel>
  <p><asp:Label ID="LabelSelected" runat="server" /> <asp:Label ID="Label2" runat="server" /> <uc:HelpControl ID="HelpControl1" runat="server" /></p>
  <asp:Table ID="TableMain" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
  <asp:Panel ID="PanelSubPricingComparison" runat="server">
    <h3><asp:Label ID="Label1" runat="server" Text="Sub tenders" /></h3>
    <asp:Repeater ID="rptSubTender" runat="server" OnItemDataBound="rptSubTender_ItemDataBound">
      <ItemTemplate>
        <h4><asp:Label ID="lblSubTenderName1" runat="server" /></h4>
        <asp:Table ID="tbSubtender" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
      </ItemTemplate>
    </asp:Repeater>
  </asp:Panel>
  <asp:Table ID="tbGrandTotal" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
</asp:Panel>
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<asp:HiddenField ID="hdProjectID" runat="server" />
<asp:HiddenField ID="hdEvaluationReportType" runat="server" />
<asp:HiddenField ID="Selected_ID" runat="server" />
