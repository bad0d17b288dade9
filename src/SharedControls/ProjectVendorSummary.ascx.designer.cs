namespace SharedControls
{
    public partial class ProjectVendorSummary
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected global::System.Web.UI.WebControls.HiddenField hdOrder;
        protected global::System.Web.UI.WebControls.HiddenField hdFieldSort;
    }
}
