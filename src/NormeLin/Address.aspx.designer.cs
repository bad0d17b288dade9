namespace NormeLin
{
    public partial class Address
    {
        protected global::System.Web.UI.WebControls.Label LabelAddressHeading;
        protected global::NormeLin.Controls.ContentEditor ContentEditor1;
    }
}
