namespace NormeLin
{
    public partial class Administration
    {
        protected global::System.Web.UI.WebControls.Label LabelAdministrationHeading;
        protected global::NormeLin.Controls.ContentEditor ContentEditor1;
    }
}
