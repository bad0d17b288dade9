/*
 * Shows one heading of a project, given by the HeadingID and ProjectID query values. It sets up
 * SubmissionManager1 in a working mode chosen from the project's approval status and whether the
 * user is a vendor user. For non-vendor users on a closed project it also shows a checkbox that
 * records the selected vendor in the heading's Exclude value. InitializeControls runs on the first
 * load, after a response is accepted and after the checkbox changes, so the page always reflects
 * the stored state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

//NormeLin specific classes
using BeldeRen;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;

namespace NormeLin
{
    /// <summary>
    /// Summary description for ShowNegotiation.
    /// </summary>
	public partial class ShowNegotiation : App_Data.BasePage 
	{
        /// <summary>
        /// Reinitializing after a response is accepted refreshes both the manager and the exclude
        /// panel from the updated data.
        /// </summary>
        protected void SubmissionManager1_ResponseAccepted(object sender, ChangeEventArgs e)
        {
            InitializeControls();
        }

        protected void InitializeControls()
        {
            if (Request.QueryString["ProjectID"] != null && Request.QueryString["HeadingID"] != null)
            {
                // A missing SelectedVendorID becomes 0, which also keeps the exclude panel hidden.
                int iVendorID = Request.QueryString["SelectedVendorID"] == null ? 0 : Convert.ToInt32(Request.QueryString["SelectedVendorID"]);
                int iHeadingID = Convert.ToInt32(Request.QueryString["HeadingID"]);
                int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);

                Heading oHeading = new Heading(iHeadingID, UserID);
                lblHeadingName.Text = oHeading.Name;
                Project oProject = new Project(iProjectID, UserID);

                // Reopened and Retracted open standard submission only for vendor users. Invited,
                // Closed, OneTin, OneTinar and Tinar open owner review for any user. In both
                // groups a heading without SubmissionRequired leaves SubmissionManager1
                // uninitialized. Any other status opens vendor negotiation, but only for a vendor
                // user while the project is in negotiations and the heading has responses.
                switch (oProject.ApprovalStatus)
                {
                    case ApprovalStatus.Reopened:
                    case ApprovalStatus.Retracted:
                        if (BeldeRen.User.isVendorUser(UserID))
                        {
                            if (oHeading.SubmissionRequired)
                            {
                                this.SubmissionManager1.Initialize(oProject.ID, iHeadingID, iVendorID, WorkingMode.StandardSubmission, true);
                            }
                        }
                        break;
                    case ApprovalStatus.Invited:
                    case ApprovalStatus.Closed:
                    case ApprovalStatus.OneTin:
                    case ApprovalStatus.OneTinar:
                    case ApprovalStatus.Tinar:
                        if (oHeading.SubmissionRequired)
                        {
                            this.SubmissionManager1.Initialize(oProject.ID, iHeadingID, iVendorID, WorkingMode.OneTinOwnerReview, true);
                        }
                        break;
                    default:
                        oHeading.SelectedVendorUnitID = iVendorID;
                        if (oProject.Status == ProjectStatusType.InNegotiations && BeldeRen.User.isVendorUser(UserID) && oHeading.Responses.Count > 0)
                        {
                            this.SubmissionManager1.Initialize(oProject.ID, iHeadingID, iVendorID, WorkingMode.VendorNegotiation, true);
                        }
                        break;
                }

                // The panel appears only when all four conditions hold. For example, a non-vendor
                // viewing vendor 12 on a Closed project without sub-projects sees it, while the
                // same request on an Invited project hides it.
                if (iVendorID > 0 && !BeldeRen.User.isVendorUser(UserID) && !Project.GetHasSubProjects(oHeading.ProjectID) && oProject.ApprovalStatus == ApprovalStatus.Closed)
                {
                    this.PanelExclude.Visible = true;
                    this.lblExclude.Text = string.Format("Award this item to: {0}", HttpUtility.HtmlEncode(BusinessUnit.GetBusinessName(iVendorID)));
                    this.chkExclude.Enabled = RoleManager.IsEnable(UserID, oHeading.ProjectID, Function.EvaluationExclude, Permisson.Update);
                    // The box starts checked only when the heading's Exclude equals this vendor.
                    this.chkExclude.Checked = oHeading.Exclude == iVendorID ? true : false;
                }
                else
                {
                    this.PanelExclude.Visible = false;
                }
            }
        }
       
        protected void Page_Load(object sender, System.EventArgs e)
		{
			// verify if this a valid login. If not kick him out.
			RequireLogin();
 
			if (!IsPostBack )
			{
                InitializeControls();
			}          
		}

        /// <summary>
        /// Checking stores the selected vendor in the heading's Exclude, and unchecking stores 0.
        /// If anything throws, the checkbox is flipped back and the label gets a note that the
        /// change could not be saved.
        /// </summary>
        protected void chkExclude_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Heading oHeading = new Heading(Convert.ToInt32(Request.QueryString["HeadingID"]), this.UserID);

                if (this.chkExclude.Checked)
                {
                    oHeading.Exclude = Convert.ToInt32(Request.QueryString["SelectedVendorID"]);
                }
                else
                {
                    oHeading.Exclude = 0;
                }

                this.InitializeControls();
            }
            catch
            {
                this.chkExclude.Checked = !this.chkExclude.Checked;
                this.lblExclude.Text += " (the change could not be saved)";
            }
        }
    }
}
