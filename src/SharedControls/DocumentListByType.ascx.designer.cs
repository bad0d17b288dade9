namespace SharedControls
{
    public partial class DocumentListByType
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;

        protected global::System.Web.UI.WebControls.Repeater rptDocumentList;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden LanguageID;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
