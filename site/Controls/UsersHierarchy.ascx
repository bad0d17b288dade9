<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.UsersHierarchy" %>
<%-- Business units (master rows) with their users (detail table "Users"); add, edit and delete through the grid's edit forms. --%>
<script type="text/javascript">
    function UserLimitation() { alert('<%= GetStringFromResource("ErrUserCountReached") %>'); return false; }
    function SetActiveUser(dd) { if (dd.value == '1') { alert('<%= GetStringFromResource("ErrUserCountReached") %>'); dd.value = '2'; } return false; }
</script>
<asp:HiddenField ID="hdAccessType" runat="server" />
<telerik:RadGrid ID="RadGrid2" runat="server" AutoGenerateColumns="false"
    OnNeedDataSource="RadGrid2_NeedDataSource" OnDetailTableDataBind="RadGrid2_DetailTableDataBind" OnItemDataBound="RadGrid2_ItemDataBound"
    OnItemCommand="RadGrid2_ItemCommand" OnUpdateCommand="RadGrid2_UpdateCommand" OnInsertCommand="RadGrid2_InsertCommand"
    OnDeleteCommand="RadGrid2_DeleteCommand" OnPreRender="RadGrid2_PreRender">
  <MasterTableView Name="BusinessUnits" DataKeyNames="ID" CommandItemDisplay="Top" AutoGenerateColumns="false" HierarchyLoadMode="ServerOnDemand">
    <Columns>
      <telerik:GridBoundColumn UniqueName="UnitName" DataField="Name" HeaderText="Business unit" />
      <telerik:GridBoundColumn UniqueName="UnitStatus" DataField="Status" HeaderText="Status" />
      <telerik:GridTemplateColumn UniqueName="Tools" HeaderText="">
        <ItemTemplate>
          <asp:ImageButton ID="ImageButtonEdit" runat="server" CommandName="Edit" AlternateText="Edit" />
          <asp:ImageButton ID="ImageButtonDelete" runat="server" CommandName="Delete" AlternateText="Delete" />
        </ItemTemplate>
      </telerik:GridTemplateColumn>
    </Columns>
    <EditFormSettings EditFormType="Template">
      <FormTemplate>
        <table class="Form">
          <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" Width="300" /></td></tr>
          <tr><td>Status</td><td><asp:DropDownList ID="ddlUnitStatus" runat="server" /></td></tr>
          <tr><td></td><td>
            <asp:LinkButton ID="btnUpdate" runat="server" CommandName='<%# Container is Telerik.Web.UI.GridEditFormInsertItem ? "PerformInsert" : "Update" %>' Text="Save" />
            <asp:LinkButton ID="btnCancel" runat="server" CommandName="Cancel" CausesValidation="false" Text="Cancel" /></td></tr>
        </table>
      </FormTemplate>
    </EditFormSettings>
    <DetailTables>
      <telerik:GridTableView Name="Users" DataKeyNames="ID" CommandItemDisplay="Top" AutoGenerateColumns="false" AllowPaging="true">
        <Columns>
          <telerik:GridBoundColumn UniqueName="Name" DataField="Name" HeaderText="Name" />
          <telerik:GridBoundColumn UniqueName="LoginName" DataField="LoginName" HeaderText="Login" />
          <telerik:GridBoundColumn UniqueName="Department" DataField="Department" HeaderText="Department" />
          <telerik:GridBoundColumn UniqueName="AccessType" DataField="UserType" HeaderText="User type" />
          <telerik:GridBoundColumn UniqueName="Status" DataField="Status" HeaderText="Status" />
          <telerik:GridTemplateColumn UniqueName="UserTools" HeaderText="">
            <ItemTemplate>
              <asp:ImageButton ID="ImageButtonEdit" runat="server" CommandName="Edit" AlternateText="Edit" />
              <asp:ImageButton ID="ImageButtonDelete" runat="server" CommandName="Delete" AlternateText="Delete" />
            </ItemTemplate>
          </telerik:GridTemplateColumn>
        </Columns>
        <EditFormSettings EditFormType="Template">
          <FormTemplate>
            <table class="Form">
              <tr><td>Login name</td><td><asp:TextBox ID="txtLoginName" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("LoginName")) %>' /></td></tr>
              <tr><td>First name *</td><td><asp:TextBox ID="txtFirstName" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("FirstName")) %>' /></td></tr>
              <tr><td>Last name *</td><td><asp:TextBox ID="txtLastName" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("LastName")) %>' /></td></tr>
              <tr id="trUserType" runat="server"><td>User type</td><td><asp:DropDownList ID="drpUserType" runat="server" /></td></tr>
              <tr id="trStatus" runat="server"><td>Status</td><td><asp:DropDownList ID="dlStatus" runat="server" /></td></tr>
              <tr id="trManager" runat="server"><td>Manager</td><td><asp:DropDownList ID="drpManager" runat="server" /></td></tr>
              <tr id="trOldPassword" runat="server"><td>Current password</td><td><asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" /></td></tr>
              <tr id="trNewPassword" runat="server"><td>New password</td><td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /> <asp:Label ID="LabelRequirements" runat="server" CssClass="Info" /></td></tr>
              <tr id="trComfirmPassword" runat="server"><td>Confirm password</td><td><asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" /></td></tr>
              <tr id="trResetPassword" runat="server"><td>Send a new password by e-mail</td><td>
                <asp:RadioButton ID="rbMailYes" runat="server" GroupName="Mail" Text="Yes" /> <asp:RadioButton ID="rbMailNo" runat="server" GroupName="Mail" Text="No" Checked="true" /></td></tr>
              <tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("Title")) %>' /></td></tr>
              <tr><td>Company *</td><td><asp:TextBox ID="txtCompany" runat="server" /></td></tr>
              <tr><td>Department</td><td><asp:TextBox ID="txtDepartment" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("Department")) %>' /></td></tr>
              <tr><td>Job title</td><td><asp:TextBox ID="txtJobTitle" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("JobTitle")) %>' /></td></tr>
              <tr><td>Address</td><td><asp:TextBox ID="txtBusAddress1" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessStreet1")) %>' /><br />
                <asp:TextBox ID="txtBusAddress2" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessStreet2")) %>' /><br />
                <asp:TextBox ID="txtBusAddress3" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessStreet3")) %>' /></td></tr>
              <tr><td>City</td><td><asp:TextBox ID="txtBusCity" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessCity")) %>' /></td></tr>
              <tr><td>State</td><td><asp:TextBox ID="txtBusState" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessState")) %>' /></td></tr>
              <tr><td>Postal code</td><td><asp:TextBox ID="txtBusPostalCode" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessPostalCode")) %>' /></td></tr>
              <tr><td>Country</td><td><asp:TextBox ID="txtBusCountry" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessCountry")) %>' /></td></tr>
              <tr><td>Phone</td><td><asp:TextBox ID="txtBusPhone1" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessPhone1")) %>' /></td></tr>
              <tr><td>Fax</td><td><asp:TextBox ID="txtBusFax" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("BusinessFax")) %>' /></td></tr>
              <tr><td>Mobile</td><td><asp:TextBox ID="txtMobilePhone" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("MobilePhone")) %>' /></td></tr>
              <tr><td>E-mail *</td><td><asp:TextBox ID="txtEmailAddress1" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("EmailAddress1")) %>' /></td></tr>
              <tr><td>E-mail 2</td><td><asp:TextBox ID="txtEmailAddress2" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("EmailAddress2")) %>' /></td></tr>
              <tr><td>E-mail 3</td><td><asp:TextBox ID="txtEmailAddress3" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("EmailAddress3")) %>' /></td></tr>
              <tr><td>Website</td><td><asp:TextBox ID="txtWebsite" runat="server" Text='<%# Container.DataItem == null ? "" : Convert.ToString(Eval("Webpage")) %>' /></td></tr>
              <tr><td></td><td>
                <asp:LinkButton ID="btnUpdate" runat="server" CommandName='<%# Container is Telerik.Web.UI.GridEditFormInsertItem ? "PerformInsert" : "Update" %>' Text="Save" />
                <asp:LinkButton ID="btnCancel" runat="server" CommandName="Cancel" CausesValidation="false" Text="Cancel" /></td></tr>
            </table>
          </FormTemplate>
        </EditFormSettings>
      </telerik:GridTableView>
    </DetailTables>
  </MasterTableView>
</telerik:RadGrid>
