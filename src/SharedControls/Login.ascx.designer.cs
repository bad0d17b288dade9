namespace SharedControls
{
    public partial class Login
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
        protected global::System.Web.UI.WebControls.Panel PanelInfo;
        protected global::System.Web.UI.WebControls.Label lblInfo;
        protected global::System.Web.UI.WebControls.Panel PanelLogin;
        protected global::System.Web.UI.WebControls.Label lblUserAuthenticationHeading;
        protected global::System.Web.UI.WebControls.Label lblLogin;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.Label lblPassword;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.LinkButton btnLogin;
        protected global::System.Web.UI.WebControls.CheckBox cbRememberMe;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonRecoverPassword;
        protected global::System.Web.UI.WebControls.Label lblLoginError;
        protected global::System.Web.UI.WebControls.Panel PanelLicence;
        protected global::System.Web.UI.WebControls.Label LabelLicenseFailureHeading;
        protected global::System.Web.UI.WebControls.Label LabelLicenseFailureInfo;
        protected global::System.Web.UI.WebControls.TextBox TextBoxLicense;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonUpdateLicense;
        protected global::System.Web.UI.WebControls.Panel PanelPasswordRecovery;
        protected global::System.Web.UI.WebControls.Label PasswordRecoveryHeading;
        protected global::System.Web.UI.WebControls.Label LabelRecoveryInfo;
        protected global::System.Web.UI.WebControls.Label LabelPasswordResetHeading;
        protected global::System.Web.UI.WebControls.Label LabelUserNameReset;
        protected global::System.Web.UI.WebControls.TextBox TextboxUserNameReset;
        protected global::System.Web.UI.WebControls.Label LabelEmailReset;
        protected global::System.Web.UI.WebControls.TextBox TextboxEmailReset;
        protected global::Telerik.Web.UI.RadCaptcha RadCaptcha1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonReset;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancel;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.WebControls.Button btnForceLogout;
        protected global::System.Web.UI.WebControls.TextBox txtUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdMode;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdInspectionID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorID;
    }
}
