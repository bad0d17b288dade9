<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.OptionSummary" %>
<%-- What a tender discloses after its award (project options); Initialize(projectId) fills and shows the lines. --%>
<div class="OptionSummary">
<asp:Label ID="LabelDiscloseNameOfAwardedVendor" runat="server" Visible="false" /><br />
<asp:Label ID="LabelDiscloseFinalProjectCostAfterAwarding" runat="server" Visible="false" /><br />
<asp:Label ID="LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding" runat="server" Visible="false" /><br />
<asp:HyperLink ID="HyperLinkDisclosePricingComparisonAfterAwarding" runat="server" Visible="false" Text="Pricing comparison" />
</div>
