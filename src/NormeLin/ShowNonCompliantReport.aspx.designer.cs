namespace NormeLin
{
    public partial class ShowNonCompliantReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;
    }
}
