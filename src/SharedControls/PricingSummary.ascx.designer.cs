namespace SharedControls
{
    public partial class PricingSummary
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Panel PanelVendorSelector;
        protected global::SharedControls.VendorSelector VendorSelector1;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.LinkButton btnPrint;
        protected global::System.Web.UI.WebControls.Label lblInfo;
        protected global::System.Web.UI.WebControls.Panel PanelPricing;
        protected global::System.Web.UI.WebControls.Repeater rptDocument;
        protected global::System.Web.UI.WebControls.Panel PanelTotal;
        protected global::System.Web.UI.WebControls.TextBox txtTotal;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ReadOnly;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden3;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button btnHidePanel;
    }
}
