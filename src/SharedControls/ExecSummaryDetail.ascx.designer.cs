namespace SharedControls
{
    public partial class ExecSummaryDetail1
    {
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadTab TabDetail;
        protected global::Telerik.Web.UI.RadTab TabHistory;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::SharedControls.ExecSummary ExecSummary1;
        protected global::Telerik.Web.UI.RadPageView PageView2;
        protected global::SharedControls.ExecSummaryHistory ExecSummaryHistory1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden UserContextID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ExecSummaryID;
    }
}
