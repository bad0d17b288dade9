<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageDocumentType" %>
<%-- Document types: the grid (a row click opens the editor), add, save, delete (btnDelete posts back when Delete() confirms). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function Delete() { return confirm('<%= GetStringFromResource("ConfirmDelete") %>'); }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfDocumentType" runat="server" />
<p><asp:LinkButton ID="btnAdd" runat="server" CssClass="Button" OnClick="btnAdd_Click" meta:resourcekey="btnAddResource1" Text="Add document type" /></p>
<telerik:RadGrid ID="gdDT" runat="server" OnItemCommand="gdDT_ItemCommand">
    <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Document type" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="pEditor" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Edit document type" /></h3>
    <table class="Form"><tr><td><asp:Label ID="Label3" runat="server" AssociatedControlID="txtName" meta:resourcekey="Label3Resource1" Text="Name" /></td>
        <td><asp:TextBox ID="txtName" runat="server" MaxLength="100" /></td></tr></table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDelete" runat="server" CssClass="Button" OnClick="btnDelete_Click" meta:resourcekey="btnDeleteResource1" Text="Delete" />
</asp:Panel>
<input type="hidden" id="Selected_ID" runat="server" />
