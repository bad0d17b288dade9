<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowPricing" MasterPageFile="~/App_Master/Admin.master" Title="Pricing" %>
<%@ Register TagPrefix="uc" TagName="PricingSummaryTable" Src="~/Controls/PricingSummaryTable.ascx" %>
<%@ Register TagPrefix="uc" TagName="PricingVendorTable" Src="~/Controls/PricingVendorTable.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
function PricingPreview(projectId, vendorId, currencyId) {
    window.open('PricingPrintPreview.aspx?ProjectID=' + projectId + '&VendorID=' + vendorId + '&CurrencyID=' + currencyId, 'PricingPreview', 'width=900,height=700,scrollbars=yes,resizable=yes');
    return false;
}
</script>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<h1>Pricing</h1>
<telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1" AutoPostBack="true" OnTabClick="RadTabStrip1_TabClick1">
  <Tabs>
    <telerik:RadTab Text="Summary" />
    <telerik:RadTab Text="Vendor comparison" />
  </Tabs>
</telerik:RadTabStrip>
<p>
  <asp:LinkButton ID="btnEditRates" runat="server" Text="Edit exchange rates" OnClick="LinkButton1_Click" />
  <asp:Label ID="LabelSelectCurrency" runat="server" Text="Currency:" />
  <asp:DropDownList ID="DropDownListCurrency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListCurrency_SelectedIndexChanged" />
  <asp:LinkButton ID="LinkButtonPrintPreview" runat="server" Text="Print preview" />
  <asp:LinkButton ID="LinkButtonShowVendorReports" runat="server" Text="Vendor reports" OnClick="LinkButtonShowVendorReports_Click" />
</p>
<telerik:RadMultiPage ID="RadMultiPage1" runat="server">
  <telerik:RadPageView ID="PageViewSummary" runat="server">
    <uc:PricingSummaryTable ID="PricingSummaryTable1" runat="server" />
  </telerik:RadPageView>
  <telerik:RadPageView ID="PageViewVendors" runat="server">
    <p><asp:LinkButton ID="LinkButtonPrintPreviewCompare" runat="server" Text="Print all vendors" /></p>
    <asp:Panel ID="PanelMainTender" runat="server">
      <uc:PricingVendorTable ID="PricingVendorTable1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="PanelSubPricingComparison" runat="server" Visible="false">
      <h3>Sub tenders</h3>
      <asp:Repeater ID="rptSubPricingComparison" runat="server" OnItemDataBound="rptSubPricingComparison_ItemDataBound">
        <ItemTemplate>
          <h4><asp:Label ID="lblSubTenderName1" runat="server" /></h4>
          <uc:PricingVendorTable ID="subPricingVendorTable" runat="server" />
        </ItemTemplate>
      </asp:Repeater>
    </asp:Panel>
  </telerik:RadPageView>
</telerik:RadMultiPage>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
