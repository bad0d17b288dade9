namespace NormeLin
{
    public partial class Terms
    {
        protected global::System.Web.UI.WebControls.Label LabelTermsHeading;
        protected global::NormeLin.Controls.ContentEditor ContentEditor1;
    }
}
