namespace NormeLin
{
    public partial class ParagraphDetailPreviewPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected SharedControls.ParagraphDetailPreview ParagraphDetailPreview1;
    }
}
