/*
 * Shows a vendor's submission status and publication dates for one tender, and lets the vendor
 * submit a bid or a no-bid after confirming a password. Initialize stores the user and project IDs
 * in hidden fields and view state, which ContextUserID and ContextProjectID read back on later
 * postbacks, then decides which submit buttons show. A submit button opens PanelApprove and
 * records the choice in the hidden isBidding field. btnApprove_Click then checks the password,
 * sets the bid status on the tender and any selected sub-tenders, and reloads the page. A bid is
 * first validated across the tender, its included linked tenders and their documents.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class VendorProjectStatus : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            HelpControl1.Initialize(true, "VPSHelp");
        }

        private int ContextUserID
        {
            // Convert.ToInt32 of a missing view state entry gives 0, so this reads 0 until
            // Initialize has run.
            get { return Convert.ToInt32(ViewState["ContextUserID"]); }
        }

        private int ContextProjectID
        {
            get { return Convert.ToInt32(ViewState["ContextProjectID"]); }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="iUserContextID"></param>
        /// <param name="iProjectID"></param>
        public void Initialize(int iUserContextID, int iProjectID)
        {
            hdUserID.Value = iUserContextID.ToString();
            hdProjectID.Value = iProjectID.ToString();
            ViewState["ContextUserID"] = iUserContextID;
            // View state must be set before ShowSubmission, which reads the IDs back through the
            // properties.
            ViewState["ContextProjectID"] = iProjectID;
            ShowSubmission();
            PanelApprove.Visible = false;
            // Load default project
            Project oDefaultProject = new Project(iProjectID, iUserContextID);
            // Rule: only open tenders approved for publishing can be submitted.
            if (oDefaultProject.Status == ProjectStatusType.Open && oDefaultProject.ApprovalStatus == BeldeRen.ApprovalStatus.ApprovedForPublish)
            {
                btnSubmitNoBid.Visible = true;
                btnSubmitTender.Visible = true;
            }
            else
            {
                btnSubmitNoBid.Visible = false;
                btnSubmitTender.Visible = false;
            }

            // Only a top-level tender (ParentID 0) can show linked sub-tenders and the submit
            // buttons; a child tender hides both, overriding the status check above.
            if (oDefaultProject.ParentID == 0)
            {
                Projects oProjects = new Projects(iUserContextID);
                oProjects.LoadLinkedTenders(iProjectID);

                // When linked tenders exist the sub-tender list is shown, and while the parent is
                // unsubmitted each linked tender's status is set back to NoResponse on every
                // Initialize call.
                if (oProjects.Count > 0)
                {
                    VendorSubProjectsStatus1.Visible = true;
                    VendorSubProjectsStatus1.Initialize(iUserContextID, iProjectID);

                    // Reset submit status
                    if (!oDefaultProject.isSubmitted)
                        foreach (Project oSubProject in oProjects)
                            oSubProject.BidSubmitStatus = BidSubmissionStatus.NoResponse;
                }
                else
                {
                    VendorSubProjectsStatus1.Visible = false;
                }
            }
            else
            {
                VendorSubProjectsStatus1.Visible = false;
                btnSubmitNoBid.Visible = false;
                btnSubmitTender.Visible = false;
            }

            new CheckDBStruct(2, "");
            new User(iUserContextID, "");
            // Runs last so it can only narrow what the status checks allowed.
            SetPermissions(oDefaultProject);
        }

        /// <summary>
        /// Set permissions
        /// </summary>
        private void SetPermissions(Project oProject)
        {
            // Buttons are only ever disabled here, never re-enabled; both use the Read permission
            // on the tender submit function for this project.
            if (btnSubmitNoBid.Enabled)
                btnSubmitNoBid.Enabled = RoleManager.IsEnable(this.UserID, oProject.ID, Function.TI_TenderSubmitLimitName, Permisson.Read);
            if (btnSubmitTender.Enabled)
                btnSubmitTender.Enabled = RoleManager.IsEnable(this.UserID, oProject.ID, Function.TI_TenderSubmitLimitName, Permisson.Read);
        }

        /// <summary>
        /// Initialize, optionally as information only
        /// </summary>
        /// <param name="iUserContextID"></param>
        /// <param name="iProjectID"></param>
        /// <param name="InfoOnly"></param>
        public void Initialize(int iUserContextID, int iProjectID, bool InfoOnly)
        {
            // Runs the full Initialize first, then hides the submit buttons and approval panel so
            // the control only shows status.
            Initialize(iUserContextID, iProjectID);
            if (InfoOnly)
            {
                btnSubmitNoBid.Visible = false;
                btnSubmitTender.Visible = false;
                PanelApprove.Visible = false;
            }
        }

        /// <summary>
        /// Show tender status information
        /// </summary>
        private void ShowSubmission()
        {
            Project oProject = new Project(ContextProjectID, ContextUserID);
            // Past PublishForVendor the label switches to the contract date and shows AwardedDate,
            // or "-" when it is DateTime.MinValue. Otherwise text and colour follow
            // BidSubmitStatus; for example, NonResponse shows the no-bid message with
            // BidSubmitDate in red.
            if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.PublishForVendor)
            {
                lblSubmittedDate.Text = GetLocalResourceObject("LabelContractDate").ToString();
                if (oProject.AwardedDate == DateTime.MinValue)
                    lblProjSubmitDate.Text = "-";
                else
                    lblProjSubmitDate.Text = oProject.AwardedDate.ToString("dd MMM yyyy");
            }
            else
            {
                if (oProject.BidSubmitStatus == BidSubmissionStatus.NoResponse)
                {
                    lblProjSubmitDate.Text = GetLocalResourceObject("LabelNeedToSubmit").ToString();
                    lblProjSubmitDate.CssClass = "elreNo_RedText";
                }
                else if (oProject.BidSubmitStatus == BidSubmissionStatus.Accept
                 || oProject.BidSubmitStatus == BidSubmissionStatus.Revised
                 || oProject.BidSubmitStatus == BidSubmissionStatus.ConfirmedRevBQ)
                {
                    lblProjSubmitDate.Text = string.Format(GetLocalResourceObject("LabelBidSubmitted").ToString(),
                        oProject.BidSubmitDate.ToString("dd MMM yyyy"));
                    lblProjSubmitDate.CssClass = "BodyTextSmaller";
                }
                else if (oProject.BidSubmitStatus == BidSubmissionStatus.NonResponse)
                {
                    lblProjSubmitDate.Text = string.Format(GetLocalResourceObject("LabelNoBidSubmitted").ToString(),
                        oProject.BidSubmitDate.ToString("dd MMM yyyy"));
                    lblProjSubmitDate.CssClass = "elreNo_RedText";
                }
                else
                {
                    lblProjSubmitDate.Text = "-";
                    lblProjSubmitDate.CssClass = "BodyTextSmaller";
                }
            }
            // Set Date
            lblProjStartingDate.Text = oProject.Publication_FromString;
            lblProjClosingDate.Text = oProject.Publication_ToString;
        }

        /// <summary>
        /// Approve project status
        /// </summary>
        protected void btnApprove_Click(object sender, EventArgs e)
        {
            Project oProject = new Project(ContextProjectID, ContextUserID);
            User oUser = new User(ContextUserID, "");
            // The stored password is compared with the SHA1 hash of the user ID followed by the
            // typed text; for user 42 and "pw" the hashed input is "42pw". On a mismatch an alert
            // shows and nothing changes.
            string strPass = FormsAuthentication.HashPasswordForStoringInConfigFile(ContextUserID.ToString() + txtBPassword.Text, "SHA1");
            string strPass2 = oUser.Password;
            if (strPass2.CompareTo(strPass) != 0)
            {
                RegisterJavaScript("alert('" + GetLocalResourceObject("LabelPasswordIncorrect").ToString() + "'); ");
                return;
            }

            // The submit buttons set isBidding to "Bid" or "NoBid"; any other value, such as "-1"
            // after btnClose, leaves the status untouched.
            if (this.isBidding.Value == "NoBid")
            {
                oProject.BidSubmitStatus = BidSubmissionStatus.NonResponse;
            }
            if (this.isBidding.Value == "Bid")
            {
                oProject.BidSubmitStatus = BidSubmissionStatus.Accept;
            }
            ShowSubmission();

            // let the sub-tender to submit
            if (VendorSubProjectsStatus1.Visible)
            {
                // getSelectedSubTenders returns a comma list of project IDs; each goes through
                // int.Parse, so a non-numeric entry throws before the redirect.
                if (VendorSubProjectsStatus1.getSelectedSubTenders().Length > 0)
                {
                    string strSubSelected = VendorSubProjectsStatus1.getSelectedSubTenders();
                    string[] arrSelected = strSubSelected.Split(',');
                    foreach (string oEach in arrSelected)
                        ProjectSubmission(int.Parse(oEach));
                }
            }
            // Ends the request by redirecting to the same URL, so the page loads again.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Projec tsubmit
        /// </summary>
        private void ProjectSubmission(int iProjectID)
        {
            // Applies the same isBidding rule as btnApprove_Click to one sub-tender, loaded for
            // the context user.
            Project oProject = new Project(iProjectID, ContextUserID);
            if (this.isBidding.Value == "NoBid")
            {
                oProject.BidSubmitStatus = BidSubmissionStatus.NonResponse;
            }
            if (this.isBidding.Value == "Bid")
            {
                oProject.BidSubmitStatus = BidSubmissionStatus.Accept;
            }
        }

        /// <summary>
        /// Project submit validation
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        private bool ProjectSubmit_Validation(int iProjectID)
        {
            // Depth-first: each linked tender that the user's unit includes in its bid is
            // validated first, recursively, and the first failure stops everything before this
            // tender's own documents are checked.
            Projects oProjectsTmp = new Projects(UserID);
            oProjectsTmp.LoadLinkedTenders(iProjectID);
            foreach (Project oProj in oProjectsTmp)
            {
                if (UnitProjectLink.GetIncludeInBid(oProj.ID, User.GetUnitID(UserID)))
                {
                    if (!ProjectSubmit_Validation(oProj.ID))
                    {
                        return false;
                    }
                }
            }

            Project oProject = new Project(iProjectID, ContextUserID);
            Documents oDocs = new Documents(oProject.ID, ContextUserID, true);
            User oUser = new User(ContextUserID, "");
            ValidateError iError = ValidateError.NoError;
            bool bRevCfm = false;
            foreach (Document oDoc in oDocs)
            {
                // Only documents the context user can read are validated, and each one gets the
                // user's unit so validation uses that vendor's responses.
                if (RoleManager.IsEnable(oUser.ID, oDoc.ID, Permisson.Read))
                {
                    oDoc.SelectedVendorUnitID = oUser.UnitID;
                    iError = oDoc.GetValidation(ValidateOption.IncludePriceValidation
                        | ValidateOption.IncludeRevisionFromPriceChange
                        | ValidateOption.IncludeRevisionFromAttachment);
                    // The first failing document stops validation with one alert naming the
                    // tender, the reason and the document. Names go through JsEncode and the
                    // reason has its newlines escaped, so all of them fit inside the single-quoted
                    // alert string.
                    if (iError != ValidateError.NoError)
                    {
                        string strScript = string.Format(
                            "alert('{0}'); ",
                            string.Format(GetLocalResourceObject("LabelNotReadyForSubmission").ToString(),
                            JsEncode(oProject.Name),
                            BeldeRen.Application.GetValidationMessage(iError).Replace("\n", "\\n"),
                            JsEncode(oDoc.Name)));
                        RegisterJavaScript(strScript);
                        return false;
                    }
                    // A zero price does not block submission; it raises a single warning once all
                    // documents have passed.
                    if (oDoc.HasResponseWithZeroInPrice(oUser.UnitID))
                        bRevCfm = true;
                }
            }
            if (bRevCfm)
                Alert(GetLocalResourceObject("WarningZeroInPrice").ToString());

            return true;
        }

        /// <summary>
        /// Escapes text for a quoted JavaScript string. Backslashes come first so the escapes added
        /// afterwards are not doubled, then quotes, CR/LF, and angle brackets as \x3c/\x3e;
        /// O'Neil&lt;b&gt; becomes O\'Neil\x3cb\x3e. Null gives an empty string.
        /// </summary>
        private static string JsEncode(string s)
        {
            if (s == null)
                return string.Empty;
            return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3c").Replace(">", "\\x3e");
        }


        /// <summary>
        /// Close approve panel
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            // "-1" matches neither "Bid" nor "NoBid", so an approve without a new choice sets no
            // status.
            this.isBidding.Value = "-1";
            this.PanelApprove.Visible = false;
        }

        protected void btnSubmitTender_Click(object sender, EventArgs e)
        {
            // Validation runs before the panel opens, so a failing tender never reaches the
            // password step; the no-bid path skips it.
            if (!ProjectSubmit_Validation(ContextProjectID))
            {
                return;
            }

            Projects oProjectsTmp = new Projects(UserID);
            oProjectsTmp.LoadLinkedTenders(ContextProjectID);
            bool bSelect = false;
            // When linked tenders exist, at least one must be included in the unit's bid,
            // otherwise an alert shows and the panel stays closed; a tender with no links skips
            // this check.
            if (oProjectsTmp.Count > 0)
            {
                foreach (Project oProj in oProjectsTmp)
                {
                    if (UnitProjectLink.GetIncludeInBid(oProj.ID, User.GetUnitID(UserID)))
                    {
                        bSelect = true;
                        break;
                    }
                }
                if (!bSelect)
                {
                    RegisterJavaScript("alert('" + GetLocalResourceObject("LabelNoSubtendersSelected").ToString() + "'); ");
                    return;
                }
            }
            Label2.Text = GetLocalResourceObject("PleaseEnterPassword").ToString(); ;
            this.PanelApprove.Visible = true;
            this.isBidding.Value = "Bid";
        }


        protected void btnSubmitNoBid_Click(object sender, EventArgs e)
        {
            Label2.Text = GetLocalResourceObject("EnterToWithdraw").ToString(); ;
            this.isBidding.Value = "NoBid";
            this.PanelApprove.Visible = true;
        }
    }
}
