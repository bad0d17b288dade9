namespace NormeLin
{
    public partial class BusinessUnitList
    {
        protected global::System.Web.UI.WebControls.Label LabelUserListHeading;
        protected global::System.Web.UI.WebControls.HiddenField hdUnitID;
        protected global::System.Web.UI.WebControls.HiddenField hdAddedUserID;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Panel PanelUnitTree;
        protected global::SharedControls.BusinessUnitTree Businessunittree1;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.Panel PanelUser;
        protected global::SharedControls.UserList UserList1;
        protected global::System.Web.UI.WebControls.Panel PanelUserDetail;
        protected global::SharedControls.UserProfile UserProfile1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    }
}
