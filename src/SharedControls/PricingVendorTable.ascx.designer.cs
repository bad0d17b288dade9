namespace SharedControls
{
    public partial class PricingVendorTable
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.WebControls.HiddenField Selected_ID;
    }
}
