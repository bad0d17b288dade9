namespace SharedControls
{

    public partial class PricingSummaryTable
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.Panel PanelVendorSelector;

        protected global::SharedControls.VendorSelector VendorSelector1;

        protected global::System.Web.UI.WebControls.Panel PanelMain;

        protected global::System.Web.UI.WebControls.Panel PanelPricing;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.WebControls.Panel PanelSubTenders;

        protected global::System.Web.UI.WebControls.Label lblSubPricing;

        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;

        protected global::System.Web.UI.WebControls.Label LabelOverAllTotal;

        protected global::System.Web.UI.WebControls.Label lblTotalPricingTenders;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCurrencyID;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
