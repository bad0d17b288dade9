<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectUserRoleDetail" %>
<%-- The roles of one user (or vendor) on a tender: tick a role to give it, edit its access period. Cells: [2] role ID, [8] SELECTED (columns from [2]: ID, role, tick, period, calendars, buttons, SELECTED). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server" OnAjaxRequest="RadAjaxPanel1_AjaxRequest">
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid4_ItemDataBound" OnItemCommand="RadGrid4_ItemCommand"
    OnEditCommand="RadGrid4_EditCommand" OnUpdateCommand="RadGrid4_UpdateCommand" OnCancelCommand="RadGrid4_CancelCommand">
    <MasterTableView DataKeyNames="ID" EditMode="InPlace">
        <Columns>
            <telerik:GridBoundColumn DataField="ID" HeaderText="ID" ReadOnly="true" Display="false" />
            <telerik:GridBoundColumn DataField="ROLENAME" HeaderText="Role" ReadOnly="true" />
            <telerik:GridTemplateColumn HeaderText="Given">
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox1_CheckedChanged" /></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></EditItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridBoundColumn DataField="ACCESSPERIOD" HeaderText="Access period" ReadOnly="true" />
            <telerik:GridTemplateColumn HeaderText="From / to">
                <ItemTemplate></ItemTemplate>
                <EditItemTemplate><telerik:RadCalendar ID="RadCalendar1" runat="server" /> <telerik:RadCalendar ID="RadCalendar2" runat="server" />
                    <asp:LinkButton ID="LinkButtonNoEnd" runat="server" CommandName="SetNoEndDate" Text="No end date" CausesValidation="false" /></EditItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn>
                <ItemTemplate><asp:ImageButton ID="ImageButton1" runat="server" CommandName="Edit" AlternateText="Edit" CausesValidation="false" /></ItemTemplate>
                <EditItemTemplate>
                    <asp:LinkButton ID="btnSaveRole" runat="server" CommandName="updateroleuser" Text="Save" CausesValidation="false" />
                    <asp:LinkButton ID="btnSaveAllRolesVendor" runat="server" CommandName="updateonlyvendor" Text="Save for the vendor" CausesValidation="false" />
                    <asp:ImageButton ID="ImageButtonClose" runat="server" CommandName="Cancel" AlternateText="Close" CausesValidation="false" /></EditItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridBoundColumn DataField="SELECTED" HeaderText="Selected" ReadOnly="true" Display="false" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
</telerik:RadAjaxPanel>
<input type="hidden" id="hdUserID" runat="server" value="0" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdIsVendor" runat="server" value="false" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
