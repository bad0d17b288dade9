namespace NormeLin
{
    public partial class ManageApprovals
    {
        protected global::System.Web.UI.WebControls.Label LabelConfigureApprovalHeading;
        protected global::System.Web.UI.WebControls.Label LabelConfigureApprovalInfo;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label LabelOrder;
        protected global::System.Web.UI.WebControls.ListBox ListBoxUsers;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.ImageButton btnAdd;
        protected global::System.Web.UI.WebControls.ImageButton btnRemove;
        protected global::System.Web.UI.WebControls.ListBox ListBoxApprovers;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.ImageButton btnUp;
        protected global::System.Web.UI.WebControls.ImageButton btnDown;
        protected global::System.Web.UI.WebControls.Label lblByPass;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden BusinessUnit_ID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Project_ID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
    }
}
