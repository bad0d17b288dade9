namespace SharedControls
{
    public partial class SubmissionManager
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Panel PanelNoSubmissionRequired;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Panel PanelSubmissionRequired;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.ImageButton ImageButtonExpand;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonShowHide;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::System.Web.UI.WebControls.Label lblSubmissionRequired;
        protected global::System.Web.UI.WebControls.Panel PanelCurrentSubmissionParent;
        protected global::System.Web.UI.WebControls.Panel PanelCurrentSubmission;
        protected global::System.Web.UI.WebControls.Repeater rptSubmissions;
        protected global::System.Web.UI.WebControls.LinkButton btnSubmitOption;
        protected global::System.Web.UI.WebControls.Panel PanelSubmissionEditor;
        protected global::System.Web.UI.WebControls.Panel PanelSubmission;
        protected global::SharedControls.SubmissionEditor SubmissionEditor1;
        protected global::System.Web.UI.WebControls.Panel PanelSubmissionHistoryParent;
        protected global::SharedControls.SubmissionHistory SubmissionHistory1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdisPopup;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
