namespace NormeLin
{
    public partial class ShowUOMSetting
    {
        protected global::System.Web.UI.WebControls.Label LabelSettingsHeading;

        protected global::SharedControls.HelpControl HelpControl1;

        protected global::SharedControls.ManageUOM ManageUOM1;
    }
}
