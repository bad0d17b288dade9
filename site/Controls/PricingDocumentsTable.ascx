<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.PricingDocumentsTable" %>
<%@ Register TagPrefix="uc" TagName="VendorSelector" Src="~/Controls/VendorSelector.ascx" %>
<%-- A vendor's priced documents (RadGrid1, a row click shows its headings' prices in Table1 and the external cost calculator), sub-tenders and grand total. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function PricingDocumentsAction(value) {
    document.getElementById('<%= hdButtonAction.ClientID %>').value = value;
    document.getElementById('<%= ButtonAction.ClientID %>').click();
    return false;
}
function IncludeAllOptions(include, documentId) { return PricingDocumentsAction('ALLRESPONSESSELECTED|' + documentId + ',' + include); }
function Refresh(box, responseId) { return PricingDocumentsAction('PRICINGREFRESH|' + responseId + ',' + (box.checked ? 1 : 0)); }
function tbFocus(box, value) { box.setAttribute('data-old', box.value); return true; }
function tbClicked(action, box) {
    if (box.getAttribute('data-old') === box.value) return true;
    document.getElementById('<%= hdButtonActionExternalCost.ClientID %>').value = action + ',' + box.value;
    document.getElementById('<%= ButtonActionExternalCost.ClientID %>').click();
    return false;
}
function ddlChanged(action, list) { return tbClicked(action, { value: list.value, getAttribute: function () { return null; } }); }
var PricingDocument = { printreport: function () { window.print(); return false; } };
</script>
</telerik:RadCodeBlock>
<telerik:RadToolTipManager ID="RadToolTipManager1" runat="server" OnAjaxUpdate="OnAjaxUpdate" Position="BottomRight" RelativeTo="Element" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<asp:Panel ID="PanelVendorSelector" runat="server">
  <uc:VendorSelector ID="VendorSelector1" runat="server" OnSelectionChanged="VendorSelector1_SelectionChanged" />
</asp:Panel>
<asp:Label ID="LabelSelected" runat="server" Text="Select a document to see its prices." />
<asp:Panel ID="PanelMain" runat="server">
  <asp:Panel ID="PanelProjectDocuments" runat="server">
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnItemCommand="RadGrid1_ItemCommand">
      <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
      <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Document" UniqueName="Name" /></Columns>
      </MasterTableView>
    </telerik:RadGrid>
    <asp:Table ID="tbProjectTotal" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
  </asp:Panel>
  <asp:Panel ID="PanelSubTenderDocuments" runat="server">
    <asp:Repeater ID="rptSubPricing" runat="server" OnItemDataBound="rptSubPricing_ItemDataBound">
      <ItemTemplate>
        <h3><asp:Label ID="lblSubTenderName" runat="server" /></h3>
        <telerik:RadGrid ID="RadGrid2" runat="server" AutoGenerateColumns="false">
          <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
            <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Document" UniqueName="Name" /></Columns>
          </MasterTableView>
        </telerik:RadGrid>
        <asp:Table ID="Table2" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
      </ItemTemplate>
    </asp:Repeater>
  </asp:Panel>
  <asp:Panel ID="PanelGrandTotal" runat="server">
    <asp:Label ID="Label1" runat="server" Text="Grand total" />
    <asp:Table ID="tbGrandTotal" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
  </asp:Panel>
  <asp:Panel ID="PanelPreview" runat="server">
    <asp:HyperLink ID="HlPrint" runat="server" NavigateUrl="#"><asp:Image ID="Image2" runat="server" AlternateText="Print" /> Print</asp:HyperLink>
  </asp:Panel>
  <asp:Panel ID="PanelPricing" runat="server">
    <h3><asp:Label ID="LabelDocumentName" runat="server" /></h3>
    <asp:Table ID="Table1" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
  </asp:Panel>
  <asp:Panel ID="PanelPricingExtended" runat="server">
    <asp:Table ID="TableExternalCost" runat="server" CssClass="elreNo_PropertyTable" Width="100%" />
  </asp:Panel>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdCurrencyID" runat="server" />
<input type="hidden" id="hdDocumentID" runat="server" />
<input type="hidden" id="Selected_ID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="hdButtonActionExternalCost" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<asp:Button ID="ButtonActionExternalCost" runat="server" OnClick="ButtonActionExternalCost_Click" style="display:none" />
</telerik:RadAjaxPanel>
