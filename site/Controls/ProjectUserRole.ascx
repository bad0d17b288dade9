<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectUserRole" %>
<%@ Register TagPrefix="uc" TagName="ProjectUserRoleDetail" Src="~/Controls/ProjectUserRoleDetail.ascx" %>
<%@ Register TagPrefix="uc" TagName="UserProjectRoleHistory" Src="~/Controls/UserProjectRoleHistory.ascx" %>
<%-- The buyer users of a tender and their roles. Cells of RadGrid4 from [2]: name, user ID (Cells[3]), unit. The role detail
     (ProjectUserRoleDetail) opens in the row's edit mode; its client events post ButtonAction with hdButtonAction = EVENT. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    (function () {
        function post(action) {
            document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
            __doPostBack('<%= ButtonAction.UniqueID %>', '');
        }
        window.RefreshHistoryUser = function () { };
        EventManager.AddListener('OnUserRoleUpdated', function () { post('USERROLEUPDATED'); });
        EventManager.AddListener('OnUserRoleDeleted', function () { post('USERROLEDELETED'); });
    })();
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelSelectUnit" runat="server">
    <asp:Label ID="Label6" runat="server" Text="The tender has no department yet." />
    <asp:Label ID="Label7" runat="server" AssociatedControlID="dlAssignUnits" Text="Department" />
    <asp:DropDownList ID="dlAssignUnits" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlAssignUnits_SelectedIndexChanged" />
    <asp:LinkButton ID="btnAssignUnit" runat="server" OnClick="btnAssignUnit_Click" CausesValidation="false" Text="Assign" />
</asp:Panel>
<asp:Panel ID="PanelShowDetails" runat="server">
    <table class="Form">
        <tr id="RowAssignAnyUserCheckbox" runat="server"><td colspan="2"><asp:CheckBox ID="ckAssignAnyUser" runat="server" AutoPostBack="true" OnCheckedChanged="ckAssignAnyUser_CheckedChanged" Text="Assign any user" /></td></tr>
        <tr id="RowSelectUnit" runat="server"><td><asp:Label ID="Label1" runat="server" AssociatedControlID="ddlUnit" Text="Unit" /></td>
            <td><asp:DropDownList ID="ddlUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUnit_SelectedIndexChanged" /></td></tr>
        <tr id="RowUser" runat="server"><td><asp:Label ID="Label5" runat="server" AssociatedControlID="ddlUsers" Text="Add user" /></td>
            <td><asp:DropDownList ID="ddlUsers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUsers_SelectedIndexChanged" /></td></tr>
    </table>
    <asp:HyperLink ID="HlSendInternal" runat="server" Text="Mail the team" />
    <telerik:RadGrid ID="RadGrid4" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid4_ItemDataBound" OnDeleteCommand="RadGrid4_DeleteCommand"
        OnEditCommand="RadGrid4_EditCommand" OnUpdateCommand="RadGrid4_UpdateCommand" OnCancelCommand="RadGrid4_CancelCommand">
        <MasterTableView DataKeyNames="ID" EditMode="InPlace">
            <Columns>
                <telerik:GridBoundColumn DataField="fullName" HeaderText="User" ReadOnly="true" />
                <telerik:GridBoundColumn DataField="ID" HeaderText="ID" ReadOnly="true" Display="false" />
                <telerik:GridBoundColumn DataField="UnitName" HeaderText="Unit" ReadOnly="true" />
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
</asp:Panel>
<asp:Panel ID="Panel2" runat="server"><uc:UserProjectRoleHistory ID="UserProjectRoleHistory1" runat="server" /></asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="SelectedID" runat="server" value="0" />
<input type="hidden" id="SortOrder" runat="server" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="UserContextID" runat="server" value="0" />
