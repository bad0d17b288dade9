namespace SharedControls
{
    public partial class UserTypeTree
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadTreeView tvwUserType;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu RadMenu1;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu RadMenu2;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
