namespace SharedControls
{
    public partial class PricingResponseItem
    {
        protected global::System.Web.UI.WebControls.Repeater rptPricingItem;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorUnitID;
    }
}
