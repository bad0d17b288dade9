namespace NormeLin
{
    public partial class ShowRecommendedSpares
    {
        protected global::System.Web.UI.WebControls.Label lblRecommendedSparesHeading;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel PanelSelectVendor;
        protected global::SharedControls.VendorSelector VendorSelector1;
        protected global::System.Web.UI.WebControls.Panel PanelShowDetails;
        protected global::SharedControls.PartTree PartTree1;
        protected global::System.Web.UI.WebControls.Panel PanelPartEditor;
        protected global::SharedControls.PartEditor PartEditor1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;
        protected global::System.Web.UI.WebControls.LinkButton btnReloadTree;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    }
}
