namespace NormeLin
{
    public partial class ShowDeliverablesList
    {
        protected global::System.Web.UI.WebControls.Label LabelHeading;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::SharedControls.DeliverablesList DeliverablesList1;
    }
}
