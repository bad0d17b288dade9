namespace NormeLin
{
    public partial class ShowExecSummaryTable
    {
        protected global::System.Web.UI.WebControls.Label LabelExecutiveSummaryHeading;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::SharedControls.ExecSummaryDetail1 ExecSummaryDetail1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ExecSummaryID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;

        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    }
}
