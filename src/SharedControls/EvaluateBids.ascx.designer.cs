namespace SharedControls
{
    public partial class EvaluateBids
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDocID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
    }
}
