namespace NormeLin
{
    public partial class UserProfileEditor
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label LabelUserProfileHeading;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::System.Web.UI.WebControls.Label LabelCompulsoryItems;
        protected global::System.Web.UI.WebControls.LinkButton btnUserLog;
        protected global::SharedControls.UserProfile UserProfile1;
    }
}
