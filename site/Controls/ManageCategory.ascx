<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageCategory" %>
<%-- Categories: the grid (a row click opens the editor), add, save, delete (Delete() asks, then posts DELETE through ButtonAction). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function Delete() {
        if (!confirm('<%= GetStringFromResource("ConfirmDelete") %>')) return;
        document.getElementById('<%= hdButtonAction.ClientID %>').value = 'DELETE';
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfCategory" runat="server" />
<p><asp:LinkButton ID="btnAddCategory" runat="server" CssClass="Button" OnClick="btnAddCategory_Click" meta:resourcekey="btnAddCategoryResource1" Text="Add category" /></p>
<telerik:RadGrid ID="gdCategory" runat="server" OnItemCommand="gdCategory_ItemCommand">
    <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Category" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="pEditor" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Edit category" /></h3>
    <table class="Form"><tr><td><asp:Label ID="Label3" runat="server" AssociatedControlID="txtEditor" meta:resourcekey="Label3Resource1" Text="Name" /></td>
        <td><asp:TextBox ID="txtEditor" runat="server" MaxLength="100" /></td></tr></table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDelete" runat="server" CssClass="Button" meta:resourcekey="btnDeleteResource1" Text="Delete" />
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="Selected_ID" runat="server" />
