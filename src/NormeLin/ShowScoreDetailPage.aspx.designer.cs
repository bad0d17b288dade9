namespace NormeLin
{
    public partial class ShowScoreDetailPage
    {
        protected global::System.Web.UI.WebControls.Label LabelUserProfileHeading;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::SharedControls.EvaluateBids EvaluateBids1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    }
}
