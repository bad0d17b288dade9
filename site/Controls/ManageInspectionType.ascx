<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageInspectionType" %>
<%-- Inspection types: the grid (a row click posts "InspectionProtocolGRID|id" through ButtonAction and opens the editor), add, save,
     delete (Delete() asks, then posts DELETE). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function InspectionTypeAction(action) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function InspectionTypeRowClick(sender, args) { InspectionTypeAction('InspectionProtocolGRID|' + args.getDataKeyValue('ID')); }
    function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) InspectionTypeAction('DELETE|'); }
</script>
</telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<p><asp:LinkButton ID="btnAddInspectionType" runat="server" CssClass="Button" OnClick="btnAddInspectionType_Click" meta:resourcekey="btnAddInspectionTypeResource1" Text="Add inspection type" /></p>
<telerik:RadGrid ID="dgInspectionType" runat="server">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="InspectionTypeRowClick" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Inspection type" HtmlEncode="true" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Edit inspection type" /></h3>
    <table class="Form"><tr><td><asp:Label ID="Label3" runat="server" AssociatedControlID="TxtBox_Editing" meta:resourcekey="Label3Resource1" Text="Name" /></td>
        <td><asp:TextBox ID="TxtBox_Editing" runat="server" MaxLength="1000" /></td></tr></table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDelete" runat="server" CssClass="Button" meta:resourcekey="btnDeleteResource1" Text="Delete" />
</asp:Panel>
<input type="hidden" id="SelectedIndex" runat="server" />
<input type="hidden" id="EditIndex" runat="server" />
<input type="hidden" id="DeleteIndex" runat="server" />
<input type="hidden" id="FromWhere" runat="server" />
<input type="hidden" id="Hidden1" runat="server" />
<input type="hidden" id="Selected_ID" runat="server" />
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
</telerik:RadAjaxPanel>
