<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.Login" %>
<%-- Login, password recovery and (for root) the licence key panel. The hidden buttons are clicked from script:
     ButtonAction (Enter in a field), btnForceLogout (ForceLogout(id): take over the session of a user signed in elsewhere). --%>
<telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
<script type="text/javascript">
    window.elreNoLogin = {
        userIdField: '<%= txtUserID.ClientID %>',
        forceLogoutButton: '<%= btnForceLogout.UniqueID %>',
        forceLogoutQuestion: '<%= GetStringFromResource("ForceLogoutQuestion") %>',
        exceededUserLicense: '<%= GetStringFromResource("ExceededUserLicense") %>'
    };
</script>
</telerik:RadCodeBlock>
<div class="Login">
<asp:Panel ID="PanelInfo" runat="server" CssClass="InfoBox">
    <asp:Label ID="lblInfo" runat="server" meta:resourcekey="lblInfoResource1" Text="The default language, currency or time zone is not set yet: the administrator completes them in the setup wizard after logging in." />
</asp:Panel>
<asp:Panel ID="PanelLogin" runat="server">
    <h2><asp:Label ID="lblUserAuthenticationHeading" runat="server" meta:resourcekey="lblUserAuthenticationHeadingResource1" Text="User authentication" /></h2>
    <table class="Form">
        <tr><td><asp:Label ID="lblLogin" runat="server" AssociatedControlID="txtUserName" meta:resourcekey="lblLoginResource1" Text="Login name" /></td>
            <td><asp:TextBox ID="txtUserName" runat="server" MaxLength="100" autocomplete="username" /></td></tr>
        <tr><td><asp:Label ID="lblPassword" runat="server" AssociatedControlID="txtPassword" meta:resourcekey="lblPasswordResource1" Text="Password" /></td>
            <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="100" autocomplete="current-password" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbRememberMe" runat="server" meta:resourcekey="cbRememberMeResource1" Text="Remember my login name" /></td></tr>
        <tr><td></td><td><asp:LinkButton ID="btnLogin" runat="server" CssClass="Button" OnClick="btnLogin_Click" CausesValidation="false" meta:resourcekey="btnLoginResource1" Text="Log in" />
            &nbsp;<asp:LinkButton ID="LinkButtonRecoverPassword" runat="server" OnClick="LinkButtonRecoverPassword_Click" CausesValidation="false" meta:resourcekey="LinkButtonRecoverPasswordResource1" Text="Forgot your password?" /></td></tr>
    </table>
</asp:Panel>
<p><asp:Label ID="lblLoginError" runat="server" CssClass="Error" EnableViewState="false" /></p>
<asp:Panel ID="PanelLicence" runat="server" CssClass="InfoBox">
    <h3><asp:Label ID="LabelLicenseFailureHeading" runat="server" meta:resourcekey="LabelLicenseFailureHeadingResource1" Text="Licence" /></h3>
    <p><asp:Label ID="LabelLicenseFailureInfo" runat="server" meta:resourcekey="LabelLicenseFailureInfoResource1" Text="Enter the licence key you received to continue." /></p>
    <asp:TextBox ID="TextBoxLicense" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
    <br /><asp:LinkButton ID="LinkButtonUpdateLicense" runat="server" CssClass="Button" OnClick="LinkButtonUpdateLicense_Click" CausesValidation="false" meta:resourcekey="LinkButtonUpdateLicenseResource1" Text="Update licence" />
</asp:Panel>
<asp:Panel ID="PanelPasswordRecovery" runat="server">
    <h2><asp:Label ID="PasswordRecoveryHeading" runat="server" meta:resourcekey="PasswordRecoveryHeadingResource1" Text="Password recovery" /></h2>
    <p><asp:Label ID="LabelRecoveryInfo" runat="server" meta:resourcekey="LabelRecoveryInfoResource1" Text="Enter your login name and e-mail address: a new password is sent to that address." /></p>
    <h3><asp:Label ID="LabelPasswordResetHeading" runat="server" meta:resourcekey="LabelPasswordResetHeadingResource1" Text="Reset password" /></h3>
    <table class="Form">
        <tr><td><asp:Label ID="LabelUserNameReset" runat="server" AssociatedControlID="TextboxUserNameReset" meta:resourcekey="LabelUserNameResetResource1" Text="Login name" /></td>
            <td><asp:TextBox ID="TextboxUserNameReset" runat="server" MaxLength="100" /></td></tr>
        <tr><td><asp:Label ID="LabelEmailReset" runat="server" AssociatedControlID="TextboxEmailReset" meta:resourcekey="LabelEmailResetResource1" Text="E-mail address" /></td>
            <td><asp:TextBox ID="TextboxEmailReset" runat="server" MaxLength="200" /></td></tr>
        <tr><td></td><td><telerik:RadCaptcha ID="RadCaptcha1" runat="server" CaptchaTextBoxLabel="Type the code shown" /></td></tr>
        <tr><td></td><td><asp:LinkButton ID="LinkButtonReset" runat="server" CssClass="Button" OnClick="LinkButton1_Click" meta:resourcekey="LinkButtonResetResource1" Text="Send new password" />
            &nbsp;<asp:LinkButton ID="LinkButtonCancel" runat="server" OnClick="LinkButtonCancel_Click" CausesValidation="false" meta:resourcekey="LinkButtonCancelResource1" Text="Cancel" /></td></tr>
    </table>
</asp:Panel>
<div style="display:none">
    <asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" UseSubmitBehavior="false" />
    <asp:Button ID="btnForceLogout" runat="server" OnClick="Button1_Click" CausesValidation="false" UseSubmitBehavior="false" />
    <asp:TextBox ID="txtUserID" runat="server" />
    <input type="hidden" id="hdMode" runat="server" />
    <input type="hidden" id="hdProjectID" runat="server" />
    <input type="hidden" id="hdUserID" runat="server" />
    <input type="hidden" id="hdHeadingID" runat="server" />
    <input type="hidden" id="hdInspectionID" runat="server" />
    <input type="hidden" id="hdVendorID" runat="server" />
</div>
</div>
