namespace NormeLin
{
    public partial class ShowEvaluationCombine
    {
        protected global::SharedControls.EvaluationReport EvaluationReport1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    }
}
