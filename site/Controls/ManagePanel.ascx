<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManagePanel" %>
<%@ Register TagPrefix="uc" TagName="BusinessUnitTree" Src="~/Controls/BusinessUnitTree.ascx" %>
<%-- Vendor panels: the grid (a row click posts "PanelGRID|id" through ButtonAction and opens the editor; + shows the panel's
     vendors, each with an unlink button posting "UNLINK|vendor,panel"), add, save, delete (Delete() asks, then posts DELETE);
     the vendor tree beside it ("DROPVENDOR|user" links a vendor user to the panel in Hidden1). --%>
<asp:Panel ID="PanelMain" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function PanelAction(action) {
        document.getElementById('<%= hdAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function PanelRowClick(sender, args) {
        var id = args.getDataKeyValue('ID');
        if (!id) return;
        document.getElementById('<%= Hidden1.ClientID %>').value = id;
        PanelAction('PanelGRID|' + id);
    }
    function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) PanelAction('DELETE|'); }
    function OnUnlink(vendorAndPanel) { if (confirm('<%= GetStringFromResource("ConfirmUnlink") %>')) PanelAction('UNLINK|' + vendorAndPanel); return false; }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfPanel" runat="server" />
<p><asp:LinkButton ID="btnAddPanel" runat="server" CssClass="Button" OnClick="btnAddPanel_Click" meta:resourcekey="btnAddPanelResource1" Text="Add panel" /></p>
<table><tr><td style="vertical-align:top">
<telerik:RadGrid ID="dgPanel" runat="server" OnItemDataBound="dgPanel_ItemDataBound" OnDetailTableDataBind="dgPanel_DetailTableDataBind">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="PanelRowClick" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Panel" HtmlEncode="true" /></Columns>
        <DetailTables>
            <telerik:GridTableView Name="VendorLinkDetail" DataKeyNames="ID" AutoGenerateColumns="false">
                <Columns>
                    <telerik:GridBoundColumn DataField="VendorWithUnit" HeaderText="Vendor" HtmlEncode="true" />
                    <telerik:GridTemplateColumn UniqueName="TempCol"><ItemTemplate>
                        <asp:ImageButton ID="imgUnlink" runat="server" ImageUrl="~/App_Themes/elreNo/img/icons/treeicons/Delete16.gif" AlternateText="Unlink" ToolTip="Unlink" />
                    </ItemTemplate></telerik:GridTemplateColumn>
                </Columns>
            </telerik:GridTableView>
        </DetailTables>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Edit panel" /></h3>
    <table class="Form"><tr><td><asp:Label ID="Label3" runat="server" AssociatedControlID="TxtBox_Editing" meta:resourcekey="Label3Resource1" Text="Name" /></td>
        <td><asp:TextBox ID="TxtBox_Editing" runat="server" MaxLength="1000" /></td></tr></table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDelete" runat="server" CssClass="Button" meta:resourcekey="btnDeleteResource1" Text="Delete" />
</asp:Panel>
</td><td style="vertical-align:top">
<h3><asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="Vendors" /></h3>
<asp:Panel ID="PanelVendor" runat="server"><uc:BusinessUnitTree ID="BusinessUnitTree1" runat="server" /></asp:Panel>
</td></tr></table>
<input type="hidden" id="SelectedIndex" runat="server" />
<input type="hidden" id="EditIndex" runat="server" />
<input type="hidden" id="DeleteIndex" runat="server" />
<input type="hidden" id="FromWhere" runat="server" />
<input type="hidden" id="Hidden1" runat="server" value="-1" />
<input type="hidden" id="Selected_ID" runat="server" value="-1" />
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdAction" runat="server" />
</asp:Panel>
