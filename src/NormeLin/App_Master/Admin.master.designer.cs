namespace NormeLin.App_Master
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;

        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;

        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder TopMenu;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TopMenuContentNoLogin;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkHome;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkLogin;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl RegisterDiv;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkRegister;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkContact;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkHelp;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TopMenuContentLoggedIn;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkHome1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkLogout;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkContact1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkHelp1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLink1UserStatus;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkSendEmail;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkSupport1;

        protected global::System.Web.UI.WebControls.Label LabelVersion;

        protected global::System.Web.UI.WebControls.DropDownList dlLanguage;

        protected global::System.Web.UI.HtmlControls.HtmlTable MasterTable;

        protected global::NormeLin.Controls.LeftMenu LeftMenu1;

        protected global::System.Web.UI.WebControls.Label LabelVersionInfo;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonHideMenu;

        protected global::NormeLin.Controls.Breadcrumb Breadcrumb1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder Content;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder TopBanner;
    }
}
