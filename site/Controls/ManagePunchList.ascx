<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManagePunchList" %>
<%-- Punch lists: the grid (a row click opens the editor), add, save, delete (Delete() asks first). --%>
<script type="text/javascript">
    function Delete() { return confirm('<%= GetStringFromResource("ConfirmDelete") %>'); }
</script>
<telerik:RadNotification ID="ntfPunchList" runat="server" />
<p><asp:LinkButton ID="btnAdd" runat="server" CssClass="Button" OnClick="btnAdd_Click" meta:resourcekey="btnAddResource1" Text="Add punch list" /></p>
<telerik:RadGrid ID="gdPL" runat="server" OnItemCommand="gdPL_ItemCommand">
    <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Punch list" HtmlEncode="true" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="pEditor" runat="server" CssClass="Box">
    <table class="Form"><tr><td><asp:Label ID="LabelName" runat="server" AssociatedControlID="txtName" meta:resourcekey="LabelNameResource1" Text="Name" /></td>
        <td><asp:TextBox ID="txtName" runat="server" MaxLength="1000" /></td></tr></table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDelete" runat="server" CssClass="Button" OnClick="btnDelete_Click" meta:resourcekey="btnDeleteResource1" Text="Delete" />
</asp:Panel>
<input type="hidden" id="Selected_ID" runat="server" />
