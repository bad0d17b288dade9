namespace SharedControls
{
    public partial class VendorProjectStatus
    {
        protected global::System.Web.UI.WebControls.Panel PanelSubmission;
        protected HelpControl HelpControl1;
        protected VendorSubProjectsStatus VendorSubProjectsStatus1;
        protected global::System.Web.UI.WebControls.Label lblSubmittedDate;
        protected global::System.Web.UI.WebControls.Label lblProjStartingDate;
        protected global::System.Web.UI.WebControls.Label lblProjClosingDate;
        protected global::System.Web.UI.WebControls.Label lblProjSubmitDate;
        protected global::System.Web.UI.WebControls.LinkButton btnSubmitTender;
        protected global::System.Web.UI.WebControls.LinkButton btnSubmitNoBid;
        protected global::System.Web.UI.WebControls.Panel PanelApprove;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtBPassword;
        protected global::System.Web.UI.WebControls.LinkButton btnApprove;
        protected global::System.Web.UI.WebControls.LinkButton btnClose;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden isBidding;
    }
}
