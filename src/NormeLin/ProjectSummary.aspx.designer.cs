namespace NormeLin
{
    public partial class ProjectSummary
    {
        protected global::SharedControls.EventManager EventManager1;
        protected global::System.Web.UI.WebControls.Label lblAdminTaskHeading;
        protected global::System.Web.UI.WebControls.HyperLink HlPrint;
        protected global::System.Web.UI.WebControls.Image Image2;
        protected global::System.Web.UI.WebControls.Panel PnlVendor;
        protected global::SharedControls.ProjectVendorSummary ProjectVendorSummary1;
        protected global::System.Web.UI.WebControls.Panel PnlInternal;
        protected global::SharedControls.ProjectSummaryChart ProjectsSummaryChart1;
    }
}
