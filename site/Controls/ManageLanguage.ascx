<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageLanguage" %>
<%-- Languages: a row click posts LANGUAGEGRID|row through ButtonAction; Delete() posts DELETE for the selected row (SelectedIndex). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function LanguageAction(action, index) {
        if (index != null) document.getElementById('<%= SelectedIndex.ClientID %>').value = index;
        document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function RowClicked(sender, args) { var i = args.get_itemIndexHierarchical(); LanguageAction('LANGUAGEGRID|' + i, i); }
    function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) LanguageAction('DELETE', null); }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfLanguage" runat="server" />
<p><asp:LinkButton ID="btnAddNewLanguage" runat="server" CssClass="Button" OnClick="btnAddNewLanguage_Click" meta:resourcekey="btnAddNewLanguageResource1" Text="Add language" /></p>
<telerik:RadGrid ID="LanguageGrid" runat="server">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="RowClicked" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Language" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="Edit language" /></h3>
    <table class="Form"><tr><td><asp:Label ID="Label5" runat="server" AssociatedControlID="TxtBox_Editing" meta:resourcekey="Label5Resource1" Text="Name" /></td>
        <td><asp:TextBox ID="TxtBox_Editing" runat="server" MaxLength="100" /></td></tr></table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDeleteLanguage" runat="server" CssClass="Button" meta:resourcekey="btnDeleteLanguageResource1" Text="Delete" />
    <asp:LinkButton ID="btnClose" runat="server" CssClass="Button" OnClick="btnClose_Click" meta:resourcekey="btnCloseResource1" Text="Close" />
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="SelectedIndex" runat="server" value="-1" />
<input type="hidden" id="EditIndex" runat="server" value="-1" />
<input type="hidden" id="DeleteIndex" runat="server" value="-1" />
<input type="hidden" id="FromWhere" runat="server" value="-1" />
<input type="hidden" id="Selected_ID" runat="server" />
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
