namespace SharedControls
{
    public partial class UserList
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdPageIndex;
        protected global::System.Web.UI.WebControls.HiddenField hdUnitID;
        protected global::System.Web.UI.WebControls.Panel PanelUserSearch;
        protected global::System.Web.UI.WebControls.Panel PanelSimpleSearch;
        protected global::System.Web.UI.WebControls.Label LabelTenderSearch;
        protected global::System.Web.UI.WebControls.TextBox TextBoxSearch;
        protected global::System.Web.UI.WebControls.LinkButton btnSearch;
        protected global::System.Web.UI.WebControls.Panel PanelAdvancedSearch;
        protected global::System.Web.UI.WebControls.LinkButton btnUsersLog;
        protected global::System.Web.UI.WebControls.Label LabelDisplayCount;
        protected global::System.Web.UI.WebControls.Label LabelPageSize;
        protected global::System.Web.UI.WebControls.DropDownList dlPageSize;
        protected global::System.Web.UI.WebControls.Label LabelSort;
        protected global::System.Web.UI.WebControls.DropDownList dlSortBy;
        protected global::System.Web.UI.WebControls.LinkButton btnExpand;
        protected global::System.Web.UI.WebControls.LinkButton btnCollapse;
        protected global::System.Web.UI.WebControls.GridView GridViewUserResults;
    }
}
