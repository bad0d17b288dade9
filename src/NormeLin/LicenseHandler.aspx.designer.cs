namespace NormeLin
{
    public partial class LicenseHandler
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
