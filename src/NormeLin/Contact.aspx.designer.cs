namespace NormeLin
{
    public partial class Contact
    {
        protected global::System.Web.UI.WebControls.Label LabelContactHeading;

        protected global::NormeLin.Controls.ContentEditor ContentEditor1;
    }
}
