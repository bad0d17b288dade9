namespace SharedControls
{
    public partial class VendorSubProjectsStatus
    {
        protected global::System.Web.UI.WebControls.Label LabelLinkInfo;
        protected global::Telerik.Web.UI.RadGrid RadGridLinkedTenders;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
    }
}
