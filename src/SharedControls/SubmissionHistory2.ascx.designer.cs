namespace SharedControls
{
    public partial class SubmissionHistory2
    {
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel PanelContents;
        protected global::System.Web.UI.WebControls.Label lblNeg_His;
        protected global::System.Web.UI.WebControls.Repeater rptNegotiate;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCurrentID;
    }
}
