/*
 * Shows, for one project and one approval type, which approvers are still outstanding and which
 * have finished, in two Telerik grids, and lets the viewer e-mail a reminder to an outstanding
 * approver. Initialize must run first: it binds both grids, sets up the outstanding grid's first
 * two columns, and stores the approval type in the hidden hdApprovalType field. Each outstanding
 * row's reminder link carries that row's UserID, set during data binding. When the link is
 * clicked, the ItemCommand handler reads that ID back with the stored approval type and the
 * ProjectID query-string value, picks a mail template, and reports the outcome in a browser alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class ApprovalStatus : BaseUserControl
    {
        /// <summary>
        /// Runs on every request, postbacks included, so both grids always take the skin supplied
        /// by the base control.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadGridOutstandingApprovals.Skin = base.Skin();
            RadGridCompletedApprovals.Skin = base.Skin();
        }

        /// <summary>
        /// Sends a reminder to the approver whose row link was clicked. The recipient ID comes from
        /// the CommandArgument filled in by RadGridOutstandingApprovals_ItemDataBound. The approval
        /// type comes from the hidden field written by Initialize, so this handler depends on
        /// Initialize having run on an earlier request.
        /// </summary>
        protected void RadGridOutstandingApprovals_ItemCommand(object source, GridCommandEventArgs e)
        {
            //Send Notification to the concerned user

            int iRecipientID = Convert.ToInt32(((CommandEventArgs)(e)).CommandArgument);
            string strOperatingDate = "";
            // A one-slot argument array passed to SendOut; only some templates get it filled, and
            // the AFE and bid-opening mails pass null instead.
            string[] strArrArguments = new string[1];
            // Default subject. Most cases overwrite it, while the bid-submission and content cases
            // pass their own subject straight to SendOut.
            string strSubject = this.GetLocalResourceObject("LabelMsg.Reminder").ToString();
            string strMessage = "";
            // Loaded here for its SubmitByDate and Name, which the bid-submission and content
            // cases read.
            Project oProject = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), "");
            // The stored approval type selects the mail template, the subject resource and the
            // template argument.
            switch ((ApprovalType)Convert.ToInt32(this.hdApprovalType.Value))
            {
                case ApprovalType.TechnicalApproval:
                    // Technical and purchase reminders pass the project's opening date as the
                    // template's single argument, formatted as day, abbreviated month and
                    // four-digit year. The subject resource gets the project name in its
                    // placeholder.
                    strArrArguments[0] = Project.GetOpeningDate(Convert.ToInt32(Request.QueryString["ProjectID"])).ToString("dd MMM yyyy");
                    strSubject = string.Format(this.GetLocalResourceObject("LabelMsg.TeamApproval").ToString(), Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"])));
                    strMessage = TSMail.SendOut(MailTemplate.TechnicalApproval__ApproveRejectByInitiator, UserID, iRecipientID, strSubject, strArrArguments);
                    break;
                case ApprovalType.PurchaseApproval:
                    strArrArguments[0] = Project.GetOpeningDate(Convert.ToInt32(Request.QueryString["ProjectID"])).ToString("dd MMM yyyy");
                    strSubject = string.Format(this.GetLocalResourceObject("LabelMsg.PurchasingApproval").ToString(), Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"])));
                    strMessage = TSMail.SendOut(MailTemplate.PurchaseApproval__ApproveRejectByPurchaseManager, UserID, iRecipientID, strSubject, strArrArguments);
                    break;
                case ApprovalType.AFEApproval:
                    strSubject = string.Format(this.GetLocalResourceObject("LabelMsg.OutstandingAFE").ToString(), Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"])));
                    strMessage = TSMail.SendOut(MailTemplate.WaitingOnYourApprovalAFE__ApproveRejectAFEByInitator, UserID, iRecipientID, strSubject, null);
                    break;
                case ApprovalType.BidOpeningApproval:
                    strSubject = string.Format(this.GetLocalResourceObject("LabelMsg.BidOpeningApproval").ToString(), Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"])));
                    strMessage = TSMail.SendOut(MailTemplate.BidOpening, UserID, iRecipientID, strSubject, null);
                    break;
                case ApprovalType.AwardApproval:
                    // Award and supplementary AFE reminders both use the general message template,
                    // with the body text taken from a resource string.
                    strArrArguments[0] = this.GetLocalResourceObject("LabelMsg.ApproveAwardingProject").ToString();
                    strSubject = string.Format(this.GetLocalResourceObject("LabelMsg.AwardApproval").ToString(), Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"])));
                    strMessage = TSMail.SendOut(MailTemplate.GeneralMessage, UserID, iRecipientID, strSubject, strArrArguments);
                    break;
                case ApprovalType.AFESupplementaryApproval:
                    strArrArguments[0] = this.GetLocalResourceObject("LabelMsg.ApprovalSupplementaryAFE").ToString();
                    strSubject = string.Format(this.GetLocalResourceObject("LabelMsg.SupplementaryAFEApproval").ToString(), Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"])));
                    strMessage = TSMail.SendOut(MailTemplate.GeneralMessage, UserID, iRecipientID, strSubject, strArrArguments);
                    break;
                case ApprovalType.BidSubmissionBySalesManager:
                case ApprovalType.BidSubmissionByBranchManager:
                    // DateTime.MinValue means no submit-by date is set, so the argument falls back
                    // to the ASAP wording instead of a dated deadline.
                    if (oProject.SubmitByDate != DateTime.MinValue)
                        strOperatingDate = string.Format(GetLocalResourceObject("ApproveBidSubmissionBy").ToString(), oProject.SubmitByDate.ToString("dd MMM yyyy"));
                    else
                        strOperatingDate = GetLocalResourceObject("ApproveBidSubmissionASAP").ToString();

                    strArrArguments[0] = strOperatingDate;
                    // The subject is built here from oProject.Name, not from strSubject.
                    strMessage = TSMail.SendOut(MailTemplate.BidSubmission__ApproveRejectByManager, UserID, iRecipientID, string.Format(this.GetLocalResourceObject("LabelBidSubmissionApproval").ToString(), oProject.Name), strArrArguments);
                    break;
                case ApprovalType.ContentApproval:
                    // Follows the same date-or-ASAP rule as the bid-submission cases, using the
                    // content wording.
                    if (oProject.SubmitByDate != DateTime.MinValue)
                        strOperatingDate = string.Format(GetLocalResourceObject("ApproveContentBy").ToString(), oProject.SubmitByDate.ToString("dd MMM yyyy"));
                    else
                        strOperatingDate = GetLocalResourceObject("ApproveContentASAP").ToString();

                    strArrArguments[0] = strOperatingDate;
                    strMessage = TSMail.SendOut(MailTemplate.Content__ApproveRejectByManager, UserID, iRecipientID, string.Format(this.GetLocalResourceObject("LabelContentApproval").ToString(), oProject.Name), strArrArguments);
                    break;

            }

            // When SendOut returns no text, the sent alert is shown; any returned text selects the
            // error alert instead.
            if (strMessage == "")
            {
                // The resource text acts as the format string, and the recipient's full name fills
                // its placeholder. Single quotes in both are escaped so they cannot close the
                // JavaScript string literal early.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "mailSent", string.Format("alert('" + this.GetLocalResourceObject("LabelMsg.NotificationMailSent").ToString().Replace("'", "\\'") + "')", Convert.ToString(User.GetFullName(iRecipientID)).Replace("'", "\\'")), true);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "mailSent", string.Format("alert('" + this.GetLocalResourceObject("LabelMst.ErrorSendingNotification").ToString().Replace("'", "\\'") + "')", Convert.ToString(User.GetFullName(iRecipientID)).Replace("'", "\\'")), true);
            }
        }

        /// <summary>
        /// Prepares both grids for one approval type and project; bAnyStatus is passed straight to
        /// the outstanding-approvals query. projectPriceReq is computed only for a project whose
        /// parent ID is 0, so for child projects it stays false. For example, a top-level project
        /// whose TAStatus is Approved, initialized for TechnicalApproval, shows column 1 and the
        /// "user must approve" header.
        /// </summary>
        public void Initialize(ApprovalType Approval, int iProjectID, bool bAnyStatus)
        {
            bool projectPriceReq = false;
            int projectID = Project.GetParentID(iProjectID);

            if (projectID == 0)
            {
                Project project = new Project(iProjectID, this.UserID);

                // For most types the flag is true once that stage's status is Approved; both AFE
                // types share AFEStatus.
                switch (Approval)
                {
                    case ApprovalType.ContentApproval:
                        projectPriceReq = (project.ContentApprovalStatus == status.Approved);
                        break;
                    case ApprovalType.BidSubmissionBySalesManager:
                        projectPriceReq = (project.BidSubmissionApprovalBySalesManagerStatus == status.Approved);
                        break;
                    case ApprovalType.BidSubmissionByBranchManager:
                        projectPriceReq = (project.BidSubmissionApprovalByBranchManagerStatus == status.Approved);
                        break;
                    case ApprovalType.TechnicalApproval:
                        projectPriceReq = (project.TAStatus == status.Approved);
                        break;
                    case ApprovalType.PurchaseApproval:
                        projectPriceReq = (project.PAStatus == status.Approved);
                        break;
                    case ApprovalType.AFEApproval:
                    case ApprovalType.AFESupplementaryApproval:
                        projectPriceReq = (project.AFEStatus == status.Approved);
                        break;
                    case ApprovalType.BidOpeningApproval:
                        // Bid-opening and award flags instead require the project to be in that
                        // approval process, with that process not yet Completed.
                        projectPriceReq = (project.ApprovalStatus == BeldeRen.ApprovalStatus.BidOpeningApprovalProcess &&
                                            project.BidOpeningApprovalProcess != status.Completed);
                        break;
                    case ApprovalType.AwardApproval:
                        projectPriceReq = (project.ApprovalStatus == BeldeRen.ApprovalStatus.AwardApprovalProcess &&
                                            project.AwardApprovalProcess != status.Completed);
                        break;
                }
            }

            // Column 1 is shown only when projectPriceReq is true, and the header of column 0
            // switches to match.
            RadGridOutstandingApprovals.Columns[1].Visible = projectPriceReq;
            
            if (projectPriceReq)
            {
                RadGridOutstandingApprovals.Columns[0].HeaderText = this.GetLocalResourceObject("LabelUserMustApprove").ToString();
            }
            else
            {
                RadGridOutstandingApprovals.Columns[0].HeaderText = this.GetLocalResourceObject("LabelApprovers").ToString();
            }

            bool HasReviewers = false;
            // Stored for postbacks, because RadGridOutstandingApprovals_ItemCommand reads it to
            // choose the reminder template.
            hdApprovalType.Value = ((int)Approval).ToString();
            DataSet ds = Project.GetOutstandingApprovals(Approval, iProjectID, bAnyStatus);
            // A grid is bound only when the first table has rows; an empty result, or a DataSet
            // with no tables, hides that grid instead.
            if (ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
            {
                RadGridOutstandingApprovals.DataSource = ds;
                RadGridOutstandingApprovals.DataBind();
                HasReviewers = true;
            }
            else
            {
                RadGridOutstandingApprovals.Visible = false;
            }

            ds = Project.GetCompletedApprovals(Approval, iProjectID);
            if (ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
            {
                RadGridCompletedApprovals.DataSource = ds;
                RadGridCompletedApprovals.DataBind();
                HasReviewers = true;
            }
            else
            {
                RadGridCompletedApprovals.Visible = false;
            }

            // The status label is shown only when neither grid had rows, so a message stands in
            // place of the two hidden grids.
            if (HasReviewers == false)
            {
                LabelApprovalStatus.Visible = true;
            }
            else
            {
                LabelApprovalStatus.Visible = false;
            }
        }

        /// <summary>
        /// Only data and alternating rows get a reminder argument; header and footer rows are
        /// skipped. The row's UserID value becomes the CommandArgument that ItemCommand parses as
        /// the recipient.
        /// </summary>
        protected void RadGridOutstandingApprovals_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                // Assumes the first control in the SendReminder column is a LinkButton; the cast
                // throws otherwise.
                LinkButton lbReminder = (LinkButton)item["SendReminder"].Controls[0];
                lbReminder.CommandArgument = DataBinder.Eval(e.Item.DataItem, "UserID").ToString();
            }
        }

        protected void RadGridCompletedApprovals_NeedDataSource(object source, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
        }
    }
}
