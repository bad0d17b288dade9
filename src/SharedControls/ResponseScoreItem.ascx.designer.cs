namespace SharedControls
{
    public partial class ResponseScoreItem
    {
        protected global::System.Web.UI.WebControls.Repeater rptScoreItem;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorUnitID;
    }
}
