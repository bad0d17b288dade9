<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.PricingSummaryTable" %>
<%@ Register TagPrefix="uc" TagName="VendorSelector" Src="~/Controls/VendorSelector.ascx" %>
<%-- One vendor's prices per priced document and heading (Table1), its sub-tenders (PlaceHolder1) and the overall total.
     A response's Include box calls Refresh (stores it, REFRESH); the edit sign opens the heading's submissions for the vendor. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function PricingSummaryAction(value) {
    document.getElementById('<%= hdButtonAction.ClientID %>').value = value;
    document.getElementById('<%= ButtonAction.ClientID %>').click();
    return false;
}
function IncludeAllOptions(include, documentId) { return PricingSummaryAction('ALLRESPONSESSELECTED|' + documentId + ',' + include); }
function Refresh(box, responseId) { return PricingSummaryAction('REFRESH|' + responseId + ',' + (box.checked ? 1 : 0)); }
function onHeadingPriceClientClicking(headingId, projectId, vendorId) {
    window.open('ShowNegotiation.aspx?ProjectID=' + projectId + '&HeadingID=' + headingId + '&SelectedVendorID=' + vendorId, 'SUBMISSION', 'width=900,height=700,resizable=yes,scrollbars=yes');
}
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelVendorSelector" runat="server">
  <uc:VendorSelector ID="VendorSelector1" runat="server" OnSelectionChanged="VendorSelector1_SelectionChanged" />
</asp:Panel>
<asp:Panel ID="PanelMain" runat="server">
  <asp:Panel ID="PanelPricing" runat="server">
    <asp:Table ID="Table1" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
  </asp:Panel>
  <asp:Panel ID="PanelSubTenders" runat="server">
    <h3><asp:Label ID="lblSubPricing" runat="server" Text="Sub tenders" /></h3>
    <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
    <p><asp:Label ID="LabelOverAllTotal" runat="server" Text="Overall total: " /><asp:Label ID="lblTotalPricingTenders" runat="server" /></p>
  </asp:Panel>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdCurrencyID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
