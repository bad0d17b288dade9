namespace SharedControls
{
    public partial class HelpControl
    {
        protected global::System.Web.UI.WebControls.Image imgHelp;

        protected global::Telerik.Web.UI.RadToolTipManager RadToolTipManager1;
    }
}
