<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.UserProfile" %>
<%-- A user's profile: name, login, type, status, manager, password (under the password rules), contact details,
     default roles (check boxes post "ADDROLE|role,user,checked" through ButtonAction) and, for vendors, trades. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function AjaxPostBack(chk, arg) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = arg + ',' + (chk.checked ? 1 : 0);
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
        return true;
    }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfUser" runat="server" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelEditDetails" runat="server">
<table id="Table1" runat="server" class="Form">
  <tr><td colspan="2"><h3><asp:Label ID="lblUserEdit" runat="server" Text="User details" /></h3></td></tr>
  <tr><td><asp:Label ID="lblLoginName" runat="server" Text="Login name *" /></td><td><asp:TextBox ID="txtLoginName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblFirstName" runat="server" Text="First name *" /></td><td><asp:TextBox ID="txtFirstName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblLastName" runat="server" Text="Last name *" /></td><td><asp:TextBox ID="txtLastName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblUserType" runat="server" Text="User type" /></td><td><asp:DropDownList ID="drpUserType" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBUStatus" runat="server" Text="Status" /></td><td><asp:DropDownList ID="dlStatus" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblManager" runat="server" Text="Manager" /></td><td><asp:DropDownList ID="drpManager" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label1" runat="server" Text="Current password" /></td><td><asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" /></td></tr>
  <tr><td><asp:Label ID="Label2" runat="server" Text="New password" /></td><td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /><br /><asp:Label ID="LabelRequirements" runat="server" CssClass="Info" /></td></tr>
  <tr><td><asp:Label ID="Label3" runat="server" Text="Confirm the new password" /></td><td><asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" /></td></tr>
  <tr><td></td><td><asp:LinkButton ID="btnSaveChanges_Top" runat="server" CssClass="Button" OnClick="btnSaveChanges_Top_Click" Text="Save changes" /></td></tr>
  <tr><td><asp:Label ID="lblEmailOptions" runat="server" Text="Send a new password by e-mail" /></td><td>
    <asp:RadioButton ID="rbMailYes" runat="server" GroupName="MailOptions" Text="Yes" /> <asp:RadioButton ID="rbMailNo" runat="server" GroupName="MailOptions" Text="No" Checked="true" /></td></tr>
  <tr><td><asp:Label ID="lblTitle" runat="server" Text="Title" /></td><td><asp:TextBox ID="txtTitle" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblCompany" runat="server" Text="Company *" /></td><td><asp:TextBox ID="txtCompany" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblDepartment" runat="server" Text="Department" /></td><td><asp:TextBox ID="txtDepartment" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblJobTitle" runat="server" Text="Job title" /></td><td><asp:TextBox ID="txtJobTitle" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusAddress1" runat="server" Text="Address" /></td><td><asp:TextBox ID="txtBusAddress1" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusAddress2" runat="server" Text="" /></td><td><asp:TextBox ID="txtBusAddress2" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusAddress3" runat="server" Text="" /></td><td><asp:TextBox ID="txtBusAddress3" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusCity" runat="server" Text="City" /></td><td><asp:TextBox ID="txtBusCity" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusState" runat="server" Text="State" /></td><td><asp:TextBox ID="txtBusState" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusPostalCode" runat="server" Text="Postal code" /></td><td><asp:TextBox ID="txtBusPostalCode" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusCountry" runat="server" Text="Country" /></td><td><asp:TextBox ID="txtBusCountry" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusPhone1" runat="server" Text="Phone" /></td><td><asp:TextBox ID="txtBusPhone1" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblBusinessFax" runat="server" Text="Fax" /></td><td><asp:TextBox ID="txtBusFax" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblMobilePhone" runat="server" Text="Mobile" /></td><td><asp:TextBox ID="txtMobilePhone" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblEmailAdd1" runat="server" Text="E-mail *" /></td><td><asp:TextBox ID="txtEmailAddress1" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblEmailAdd2" runat="server" Text="E-mail 2" /></td><td><asp:TextBox ID="txtEmailAddress2" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblEmailAdd3" runat="server" Text="E-mail 3" /></td><td><asp:TextBox ID="txtEmailAddress3" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblWebsite" runat="server" Text="Website" /></td><td><asp:TextBox ID="txtWebsite" runat="server" /></td></tr>
  <tr id="RowDefaultRoles" runat="server"><td><asp:Label ID="LabelDefaultRoles" runat="server" Text="Default roles" /> <asp:Label ID="Roles" runat="server" /></td><td>
    <telerik:RadGrid ID="RadGrid2" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid2_ItemDataBound">
      <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false" ShowHeader="false">
        <Columns>
          <telerik:GridTemplateColumn UniqueName="Check"><ItemTemplate><asp:CheckBox ID="chk" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
          <telerik:GridBoundColumn DataField="Name" UniqueName="Name" />
        </Columns>
      </MasterTableView>
    </telerik:RadGrid></td></tr>
  <tr id="RowAcceptConditions" runat="server"><td></td><td><asp:CheckBox ID="CheckBoxAcceptConditions" runat="server" Text="I accept the terms of use" /> (<a href="Terms.aspx" target="_blank">terms of use</a>)</td></tr>
  <tr><td></td><td><asp:LinkButton ID="btnSaveChanges_Bottom" runat="server" CssClass="Button" OnClick="btnSaveChanges_Bottom_Click" Text="Save changes" /></td></tr>
</table>
<asp:Panel ID="PanelTrades" runat="server">
  <h3><asp:Label ID="Label4" runat="server" Text="Trades" /></h3>
  <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid1_ItemDataBound">
    <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false" ShowHeader="false">
      <Columns>
        <telerik:GridTemplateColumn UniqueName="Check"><ItemTemplate><asp:CheckBox ID="chk2" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
        <telerik:GridBoundColumn DataField="Name" UniqueName="Name" />
      </Columns>
    </MasterTableView>
  </telerik:RadGrid>
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelRegistrationSuccess" runat="server" Visible="false">
  <asp:Label ID="LabelRegistrationSuccess" runat="server" Text="Thank you for registering. Your login name and password have been sent to your e-mail address." />
</asp:Panel>
</asp:Panel>
</telerik:RadAjaxPanel>
<div style="display:none">
  <asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" />
  <input type="hidden" id="hdButtonAction" runat="server" />
</div>
<input type="hidden" id="hdUserID" runat="server" />
<input type="hidden" id="hdUnitType" runat="server" />
<input type="hidden" id="hdModuleType" runat="server" />
