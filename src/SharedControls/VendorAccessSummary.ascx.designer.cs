namespace SharedControls
{
    public partial class VendorAccessSummary
    {
        protected global::System.Web.UI.WebControls.Label LabelVendorAccess;

        protected global::Telerik.Web.UI.RadGrid dgTendersVendor;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
    }
}
