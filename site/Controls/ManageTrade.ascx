<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageTrade" %>
<%@ Register TagPrefix="uc" TagName="BusinessUnitTree" Src="~/Controls/BusinessUnitTree.ascx" %>
<%-- Trades and the vendors linked to them. A row click edits a trade (TradeGRID|id); Delete() and OnUnlink() ask first;
     TradeDropVendor(vendorId) links a vendor to the selected trade (DROPVENDOR). All post ButtonAction with hdAction. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function TradeAction(action) {
    document.getElementById('<%= hdAction.ClientID %>').value = action;
    document.getElementById('<%= ButtonAction.ClientID %>').click();
}
function TradeRowClick(sender, args) {
    var id = args.getDataKeyValue('ID');
    if (id == null) return;
    document.getElementById('<%= Hidden1.ClientID %>').value = id;
    TradeAction('TradeGRID|' + id);
}
function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) TradeAction('DELETE|' + document.getElementById('<%= Selected_ID.ClientID %>').value); }
function OnUnlink(key) { if (confirm('<%= GetStringFromResource("ConfirmUnlink") %>')) TradeAction('UNLINK|' + key); return false; }
function TradeDropVendor(vendorId) { TradeAction('DROPVENDOR|' + vendorId); }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfTrade" runat="server" />
<p><asp:LinkButton ID="btnAddTrade" runat="server" OnClick="btnAddTrade_Click" meta:resourcekey="btnAddTradeResource1" Text="Add trade" /></p>
<table><tr><td style="vertical-align:top">
<telerik:RadGrid ID="dgTrade" runat="server" AutoGenerateColumns="false" OnItemDataBound="dgTrade_ItemDataBound" OnDetailTableDataBind="dgTrade_DetailTableDataBind">
  <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="TradeRowClick" /></ClientSettings>
  <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
    <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Trade" meta:resourcekey="GridBoundColumnTradeResource1" /></Columns>
    <DetailTables>
      <telerik:GridTableView Name="VendorLinkDetail" DataKeyNames="ID" AutoGenerateColumns="false">
        <Columns>
          <telerik:GridBoundColumn DataField="VendorUnitName" HeaderText="Vendor" meta:resourcekey="GridBoundColumnVendorResource1" />
          <telerik:GridTemplateColumn UniqueName="TempCol"><ItemTemplate><asp:ImageButton ID="imgUnlink" runat="server" ImageUrl="~/App_Themes/elreNo/img/icons/treeicons/Delete16.gif" AlternateText="Unlink" meta:resourcekey="imgUnlinkResource1" /></ItemTemplate></telerik:GridTemplateColumn>
        </Columns>
      </telerik:GridTableView>
    </DetailTables>
  </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="TradeEdit1" runat="server" CssClass="Box">
  <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Trade" /></h3>
  <asp:Label ID="Label3" runat="server" AssociatedControlID="TxtBox_Editing" meta:resourcekey="Label3Resource1" Text="Name:" />
  <asp:TextBox ID="TxtBox_Editing" runat="server" MaxLength="1000" />
  <asp:LinkButton ID="btnSaveChanges" runat="server" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" /> |
  <asp:LinkButton ID="btnDelete" runat="server" meta:resourcekey="btnDeleteResource1" Text="Delete" />
</asp:Panel>
</td><td style="vertical-align:top">
<asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="Vendors" />
<asp:Panel ID="PanelVendor" runat="server"><uc:BusinessUnitTree ID="BusinessUnitTree1" runat="server" /></asp:Panel>
</td></tr></table>
<input type="hidden" id="SelectedIndex" runat="server" value="-1" />
<input type="hidden" id="EditIndex" runat="server" value="-1" />
<input type="hidden" id="DeleteIndex" runat="server" value="-1" />
<input type="hidden" id="FromWhere" runat="server" value="-1" />
<input type="hidden" id="Hidden1" runat="server" value="0" />
<input type="hidden" id="Selected_ID" runat="server" value="-1" />
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
<input type="hidden" id="hdAction" runat="server" />
<asp:Button ID="Button1" runat="server" OnClick="Button1_Click" style="display:none" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
