<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageItemParameters" %>
<%-- Parameters of cost equipment (capacity units): a row click edits it (ItemParameterGRID|id), Delete() asks and posts DELETE. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function ItemParameterAction(action) {
    document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
    document.getElementById('<%= ButtonAction.ClientID %>').click();
}
function ItemParameterRowClick(sender, args) { ItemParameterAction('ItemParameterGRID|' + args.getDataKeyValue('ID')); }
function Delete() {
    if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) ItemParameterAction('DELETE|' + document.getElementById('<%= Selected_ID.ClientID %>').value);
}
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfItemParameters" runat="server" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<p><asp:LinkButton ID="btnAdd" runat="server" OnClick="btnAdd_Click" meta:resourcekey="btnAddResource1" Text="Add parameter" /></p>
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false">
  <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="ItemParameterRowClick" /></ClientSettings>
  <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
    <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Name" meta:resourcekey="GridBoundColumnNameResource1" /></Columns>
  </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
  <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Parameter" /></h3>
  <asp:Label ID="Label3" runat="server" AssociatedControlID="txtName" meta:resourcekey="Label3Resource1" Text="Name:" />
  <asp:TextBox ID="txtName" runat="server" MaxLength="1000" />
  <asp:LinkButton ID="btnSaveChanges" runat="server" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" /> |
  <asp:LinkButton ID="btnDelete" runat="server" meta:resourcekey="btnDeleteResource1" Text="Delete" />
</asp:Panel>
</telerik:RadAjaxPanel>
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
<input type="hidden" id="SelectedIndex" runat="server" value="-1" />
<input type="hidden" id="Selected_ID" runat="server" value="-1" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
