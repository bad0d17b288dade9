namespace NormeLin
{
    public partial class ShowManageFrequency
    {
        protected global::System.Web.UI.WebControls.Label LabelSettingsHeading;

        protected global::SharedControls.ManageFrequency ManageFrequency1;
    }
}
