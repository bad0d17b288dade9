namespace NormeLin
{
    public partial class PricingPrintPreview
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.HyperLink HlPrint;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
