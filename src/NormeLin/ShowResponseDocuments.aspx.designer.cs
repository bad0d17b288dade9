namespace NormeLin
{
    public partial class ShowResponseDocuments
    {
        protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;

        protected global::System.Web.UI.WebControls.Panel PanelMain;

        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;

        protected global::System.Web.UI.WebControls.Label LabelProjectHeading;

        protected global::SharedControls.ResponseDocuments ResponseDocuments1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
    }
}
