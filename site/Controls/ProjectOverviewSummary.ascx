<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectOverviewSummary" %>
<%-- Tenders per phase and their value per item type, as charts. --%>
<asp:Panel ID="PanelCostSummary" runat="server">
    <telerik:RadChart ID="RadChart1" runat="server" OnItemDataBound="RadChart1_ItemDataBound" />
    <telerik:RadChart ID="RadChart2" runat="server" OnItemDataBound="RadChart2_ItemDataBound" />
</asp:Panel>
