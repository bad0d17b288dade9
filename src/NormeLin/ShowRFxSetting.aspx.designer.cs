namespace NormeLin
{
    public partial class ShowRFxSetting
    {
        protected global::System.Web.UI.WebControls.Label LabelSettingsHeading;

        protected global::SharedControls.HelpControl HelpControl1;

        protected global::SharedControls.ManageRFx ManageRFx1;
    }
}
