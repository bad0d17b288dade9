namespace NormeLin
{
    public partial class ShowPricingComparisonReport
    {
        protected global::System.Web.UI.WebControls.Label LabelPricingInformationHeading;
        protected global::System.Web.UI.WebControls.Label LabelSelected2;
        protected global::System.Web.UI.WebControls.Panel PanelMainTender;
        protected global::SharedControls.EvaluationReport EvaluationReport1;
    }
}
