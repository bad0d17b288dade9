namespace NormeLin
{
    public partial class ShowPricing
    {
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;

        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;

        protected global::System.Web.UI.WebControls.LinkButton btnEditRates;

        protected global::System.Web.UI.WebControls.Label LabelSelectCurrency;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListCurrency;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonPrintPreview;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonPrintPreviewCompare;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonShowVendorReports;

        protected global::SharedControls.PricingSummaryTable PricingSummaryTable1;

        protected global::System.Web.UI.WebControls.Panel PanelMainTender;

        protected global::SharedControls.PricingVendorTable PricingVendorTable1;

        protected global::System.Web.UI.WebControls.Panel PanelSubPricingComparison;

        protected global::System.Web.UI.WebControls.Repeater rptSubPricingComparison;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
