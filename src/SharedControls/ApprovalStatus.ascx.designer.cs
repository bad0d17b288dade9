namespace SharedControls
{
    public partial class ApprovalStatus
    {
        protected global::Telerik.Web.UI.RadGrid RadGridOutstandingApprovals;
        protected global::Telerik.Web.UI.RadGrid RadGridCompletedApprovals;
        protected global::System.Web.UI.WebControls.Label LabelApprovalStatus;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdApprovalType;
    }
}
