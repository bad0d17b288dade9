namespace NormeLin
{
    public partial class About
    {
        protected global::System.Web.UI.WebControls.Label LabelAboutHeading;
        protected global::NormeLin.Controls.ContentEditor ContentEditor1;
    }
}
