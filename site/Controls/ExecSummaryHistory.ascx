<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ExecSummaryHistory" %>
<%-- Earlier versions of the executive summary: a row click shows one, rollback makes it current again. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function ExecSummaryHistorySelect(index) {
    document.getElementById('<%= hdSelectedIndex.ClientID %>').value = index;
    document.getElementById('<%= hdButtonAction.ClientID %>').value = 'HISTORYGRID|' + index;
    __doPostBack('<%= ButtonAction.UniqueID %>', '');
}
function FitText() { }
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="Panel1" runat="server">
<telerik:RadGrid ID="dgExecSummaryHistory" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="false">
  <MasterTableView DataKeyNames="ID">
    <Columns>
      <telerik:GridTemplateColumn HeaderText="Version"><ItemTemplate><a href="javascript:void(0)" onclick="ExecSummaryHistorySelect(<%# Container.ItemIndex %>)"><%# Eval("UpdateTime", "{0:dd MMM yyyy HH:mm}") %></a></ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridBoundColumn DataField="UserName" HeaderText="Updated by" />
    </Columns>
  </MasterTableView>
</telerik:RadGrid>
</asp:Panel>
<asp:Panel ID="PanelExecSummaryDetail" runat="server" Visible="false">
<table class="Form">
<tr><td><asp:Label ID="Label1" runat="server" Text="Tender" /></td><td><asp:Label ID="lblProjectName" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label2" runat="server" Text="Description" /></td><td><asp:Label ID="txtDescription" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label3" runat="server" Text="Tender process" /></td><td><asp:Label ID="txtTenderProcess" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label4" runat="server" Text="Currency" /></td><td><asp:Label ID="lblCurrency" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label5" runat="server" Text="Review" /></td><td><asp:Label ID="txtReview" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label6" runat="server" Text="Clarified" /></td><td><asp:Label ID="txtClarified" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label7" runat="server" Text="Final result" /></td><td><asp:Label ID="txtFinalResult" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label8" runat="server" Text="Recommendation" /></td><td><asp:Label ID="txtRecommendation" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label9" runat="server" Text="Updated" /></td><td><asp:Label ID="lblUpdateTime" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label10" runat="server" Text="Updated by" /></td><td><asp:Label ID="lblUpdateby" runat="server" /></td></tr>
</table>
<asp:LinkButton ID="lblRollBack" runat="server" Text="Roll back to this version" OnClick="lblRollBack_Click" />
<asp:LinkButton ID="LinkButton3" runat="server" Text="Close" OnClick="LinkButton3_Click" />
</asp:Panel>
<input type="hidden" id="hdItemID" runat="server" />
<input type="hidden" id="hdVendorUnitID" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdHistoryID" runat="server" />
<input type="hidden" id="hdSelectedIndex" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
