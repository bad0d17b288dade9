namespace SharedControls
{
    public partial class PasswordConfirm
    {
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Panel PanelLogin;
        protected System.Web.UI.WebControls.Label lblPassword;
        protected System.Web.UI.WebControls.TextBox txtPassword;
        protected System.Web.UI.WebControls.LinkButton btnLogin;
        protected System.Web.UI.WebControls.Label lblLoginError;
    }
}
