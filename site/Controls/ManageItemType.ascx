<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageItemType" %>
<%-- Item types: a row click posts ITEMTYPEGRID|id through ButtonAction; Delete() posts DELETE for the open one (Selected_ID). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function ItemTypeAction(action) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function RowClicked(sender, args) { ItemTypeAction('ITEMTYPEGRID|' + args.getDataKeyValue('ID')); }
    function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) ItemTypeAction('DELETE'); }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfItemType" runat="server" />
<p><asp:LinkButton ID="btnAddItemType" runat="server" CssClass="Button" OnClick="btnAddItemType_Click" meta:resourcekey="btnAddItemTypeResource1" Text="Add item type" /></p>
<telerik:RadGrid ID="dgItemType" runat="server">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="RowClicked" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Item type" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Edit item type" /></h3>
    <table class="Form"><tr><td><asp:Label ID="Label3" runat="server" AssociatedControlID="TxtBox_Editing" meta:resourcekey="Label3Resource1" Text="Name" /></td>
        <td><asp:TextBox ID="TxtBox_Editing" runat="server" MaxLength="100" /></td></tr></table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDelete" runat="server" CssClass="Button" meta:resourcekey="btnDeleteResource1" Text="Delete" />
    <asp:LinkButton ID="btnClose" runat="server" CssClass="Button" OnClick="btnClose_Click" meta:resourcekey="btnCloseResource1" Text="Close" />
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="SelectedIndex" runat="server" value="-1" />
<input type="hidden" id="EditIndex" runat="server" value="-1" />
<input type="hidden" id="DeleteIndex" runat="server" value="-1" />
<input type="hidden" id="FromWhere" runat="server" value="-1" />
<input type="hidden" id="Hidden1" runat="server" />
<input type="hidden" id="Selected_ID" runat="server" />
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
