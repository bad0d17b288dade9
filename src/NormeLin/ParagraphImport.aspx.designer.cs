namespace NormeLin
{
    public partial class ParagraphImport
    {
        protected global::System.Web.UI.WebControls.HyperLink hlDownloadSample;

        protected global::SharedControls.FileUploader FileUploader1;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.Label LabelErrorList;

        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
