<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ResponseScoreDetail" %>
<%-- The scores each evaluator gave one response (RadGrid1, bound by Initialize). --%>
<asp:Panel ID="PanelMain" runat="server">
<telerik:RadGrid ID="RadGrid1" runat="server">
  <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
    <Columns>
      <telerik:GridBoundColumn DataField="UpdateUserName" HeaderText="Evaluator" />
      <telerik:GridBoundColumn DataField="TScoreText" HeaderText="Technical score" />
      <telerik:GridBoundColumn DataField="TComments" HeaderText="Technical comments" />
      <telerik:GridBoundColumn DataField="CScoreText" HeaderText="Commercial score" />
      <telerik:GridBoundColumn DataField="CComments" HeaderText="Commercial comments" />
      <telerik:GridBoundColumn DataField="UpdateTimeString" HeaderText="Updated" />
    </Columns>
  </MasterTableView>
</telerik:RadGrid>
</asp:Panel>
