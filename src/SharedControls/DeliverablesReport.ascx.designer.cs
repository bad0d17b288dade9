namespace SharedControls
{
    public partial class DeliverablesReport
    {
        protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;

        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.Panel PanelMain;

        protected global::System.Web.UI.WebControls.Panel PanelProjectDocuments;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;

        protected global::System.Web.UI.WebControls.Table tbProjectTotal;

        protected global::System.Web.UI.WebControls.Panel PanelDetail;

        protected global::System.Web.UI.WebControls.CheckBox ckOnlySHortlist;

        protected global::System.Web.UI.WebControls.Label LabelDocumentName;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
    }
}
