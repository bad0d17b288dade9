namespace SharedControls
{
    public partial class DocumentPreview
    {
        protected global::System.Web.UI.WebControls.Label lblHeadingDetail;
        protected global::Telerik.Web.UI.RadCalendar RadCalendar1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdShowSettings;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdShowExclusion;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
