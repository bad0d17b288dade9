namespace NormeLin
{
    public partial class Privacy
    {
        protected global::System.Web.UI.WebControls.Label LabelPrivacyHeading;
        protected global::NormeLin.Controls.ContentEditor ContentEditor1;
    }
}
