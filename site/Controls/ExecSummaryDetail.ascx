<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ExecSummaryDetail1" %>
<%@ Register TagPrefix="uc" TagName="ExecSummary" Src="~/Controls/ExecSummary.ascx" %>
<%@ Register TagPrefix="uc" TagName="ExecSummaryHistory" Src="~/Controls/ExecSummaryHistory.ascx" %>
<%-- The executive summary (tab Detail) and its earlier versions (tab History). --%>
<asp:Label ID="lblMsg" runat="server" Visible="false" Text="This tender has no executive summary yet." />
<asp:Panel ID="Panel1" runat="server">
<telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1" SelectedIndex="0" OnTabClick="RadTabStrip1_TabClick">
  <Tabs><telerik:RadTab ID="TabDetail" runat="server" Text="Detail" /><telerik:RadTab ID="TabHistory" runat="server" Text="History" /></Tabs>
</telerik:RadTabStrip>
<telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
  <telerik:RadPageView ID="PageView1" runat="server"><uc:ExecSummary ID="ExecSummary1" runat="server" /></telerik:RadPageView>
  <telerik:RadPageView ID="PageView2" runat="server"><uc:ExecSummaryHistory ID="ExecSummaryHistory1" runat="server" /></telerik:RadPageView>
</telerik:RadMultiPage>
</asp:Panel>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="UserContextID" runat="server" />
<input type="hidden" id="ExecSummaryID" runat="server" />
