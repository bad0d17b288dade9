namespace SharedControls
{
    public partial class DocumentList
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::Telerik.Web.UI.RadGrid RadGridDocumentList;

        protected global::System.Web.UI.WebControls.Label LabelNoAccess;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Validate;
    }
}
