<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectVendorRole" %>
<%@ Register TagPrefix="uc" TagName="ProjectUserRoleDetail" Src="~/Controls/ProjectUserRoleDetail.ascx" %>
<%@ Register TagPrefix="uc" TagName="UserProjectRoleHistory" Src="~/Controls/UserProjectRoleHistory.ascx" %>
<%@ Register TagPrefix="uc" TagName="VendorAccessSummary" Src="~/Controls/VendorAccessSummary.ascx" %>
<%-- The vendors of a tender: pick a vendor unit (or panel/trade), then a vendor user; RadGrid4 cells from [2]: name, user ID (Cells[3]), unit.
     The vendor's roles open in the row's edit mode (ProjectUserRoleDetail); its client events post ButtonAction. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    (function () {
        function post(action) {
            document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
            __doPostBack('<%= ButtonAction.UniqueID %>', '');
        }
        EventManager.AddListener('OnVendorRoleUpdated', function () { post('USERROLEUPDATED'); });
        EventManager.AddListener('OnVendorRoleDeleted', function () { post('USERROLEDELETED'); });
    })();
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelVendorAccessSummary" runat="server"><uc:VendorAccessSummary ID="VendorAccessSummary1" runat="server" /></asp:Panel>
<asp:Panel ID="PanelManageVendors" runat="server">
<asp:Panel ID="PanelAddVendor" runat="server">
    <asp:Label ID="Label6" runat="server" Text="Add a vendor" /><asp:Label ID="LabelTPI" runat="server" Text="Add a third party" />
    <asp:Panel ID="PanelSelectByPanelAndTrade" runat="server">
        <asp:RadioButton ID="rbtUnit" runat="server" GroupName="VendorBy" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtUnit_CheckedChanged" Text="Vendor" />
        <asp:RadioButton ID="rbtPanel" runat="server" GroupName="VendorBy" AutoPostBack="true" OnCheckedChanged="rbtPanel_CheckedChanged" Text="Panel" />
        <asp:RadioButton ID="rbtTrade" runat="server" GroupName="VendorBy" AutoPostBack="true" OnCheckedChanged="rbtTrade_CheckedChanged" Text="Trade" />
    </asp:Panel>
    <asp:DropDownList ID="ddlUnits" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUnits_SelectedIndexChanged" />
    <asp:Panel ID="Panel2" runat="server">
    <asp:Panel ID="PanelUser" runat="server">
        <asp:Label ID="Label1" runat="server" AssociatedControlID="ddlUsers" Text="Vendor user" />
        <asp:DropDownList ID="ddlUsers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUsers_SelectedIndexChanged1" />
    </asp:Panel>
    </asp:Panel>
</asp:Panel>
<telerik:RadGrid ID="RadGrid4" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid4_ItemDataBound" OnDeleteCommand="RadGrid4_DeleteCommand"
    OnEditCommand="RadGrid4_EditCommand" OnUpdateCommand="RadGrid4_UpdateCommand" OnCancelCommand="RadGrid4_CancelCommand">
    <MasterTableView DataKeyNames="ID" EditMode="InPlace">
        <Columns>
            <telerik:GridBoundColumn DataField="fullName" HeaderText="Vendor user" ReadOnly="true" />
            <telerik:GridBoundColumn DataField="ID" HeaderText="ID" ReadOnly="true" Display="false" />
            <telerik:GridBoundColumn DataField="UnitName" HeaderText="Vendor" ReadOnly="true" />
            <telerik:GridTemplateColumn HeaderText="Roles">
                <ItemTemplate></ItemTemplate>
                <EditItemTemplate><uc:ProjectUserRoleDetail ID="ProjectUserRoleDetail1" runat="server" /></EditItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn>
                <ItemTemplate><asp:ImageButton ID="ImageButton1" runat="server" CommandName="Edit" AlternateText="Roles" CausesValidation="false" />
                    <asp:ImageButton ID="ImageButton3" runat="server" CommandName="Delete" AlternateText="Remove" CausesValidation="false" /></ItemTemplate>
                <EditItemTemplate><asp:ImageButton ID="ImageButton2" runat="server" CommandName="Cancel" AlternateText="Close" CausesValidation="false" /></EditItemTemplate>
            </telerik:GridTemplateColumn>
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<uc:UserProjectRoleHistory ID="UserProjectRoleHistory1" runat="server" />
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="SelectedID" runat="server" value="0" />
<input type="hidden" id="SortOrder" runat="server" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="UserContextID" runat="server" value="0" />
