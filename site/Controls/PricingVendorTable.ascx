<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.PricingVendorTable" %>
<%-- The vendors' prices side by side per priced heading (Table1). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
<asp:Table ID="Table1" runat="server" Width="100%" />
<asp:HiddenField ID="Selected_ID" runat="server" />
