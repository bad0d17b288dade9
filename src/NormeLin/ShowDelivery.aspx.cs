/*
 * Shows delivery tracking for one project heading, optionally for one vendor. After the login
 * check, and only on the first request, Page_Load reads ProjectID, HeadingID and SelectedVendorID
 * from the query string and shows the heading name. It initializes DeliveryTrackingManager1 only
 * when the project's approval status is one of five allowed states, the heading requires a
 * submission and the vendor passes the result and exclusion checks. In every other case the
 * control is left uninitialized.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using NormeLin.App_Data;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;
namespace NormeLin
{
    public class ShowDelivery : NormeLin.App_Data.BasePage
    {
        protected HtmlForm form1;
        protected RadScriptManager RadScriptManager2;
        protected SharedControls.EventManager EventManager1;
        protected Label lblHeadingName;
        protected SharedControls.HelpControl HelpControl1;
        protected SharedControls.DeliveryTrackingManager DeliveryTrackingManager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            if (!IsPostBack)
            {
                // Both IDs are required; without either, the page renders with nothing filled in.
                // Convert.ToInt32 throws FormatException for non-numeric values.
                if (Request.QueryString["ProjectID"] != null && Request.QueryString["HeadingID"] != null)
                {
                    // A missing vendor ID becomes 0.
                    int selectedVendorID = Request.QueryString["SelectedVendorID"] == null ? 0 : Convert.ToInt32(Request.QueryString["SelectedVendorID"]);
                    int headingID = Convert.ToInt32(Request.QueryString["HeadingID"]);
                    int projectID = Convert.ToInt32(Request.QueryString["ProjectID"]);

                    Heading myHeading = new Heading(headingID, UserID);
                    lblHeadingName.Text = myHeading.Name;

                    Project myProject = new Project(projectID, UserID);
                    // Any other status returns early, after the heading name has already been
                    // shown.
                    switch (myProject.ApprovalStatus)
                    {
                        case ApprovalStatus.ActiveTender:
                        case ApprovalStatus.ClosedTender:
                        case ApprovalStatus.PendingApproval:
                        case ApprovalStatus.PendingEvaluation:
                        case ApprovalStatus.Completed:
                            break;

                        default:
                            return;
                    }
                    if (myHeading.SubmissionRequired == true)
                    {
                        if (myProject.ProjectTypeID == (int)ProjectType.Reverse)
                        {
                            // A reverse project shows tracking only for a successful bid result
                            // and when Exclude is 0 or equals the vendor ID; for example, Exclude
                            // 7 passes for vendor 7 but not for vendor 5.
                            if (myProject.BidResult == BidResult.Successful && (myHeading.Exclude == 0 || myHeading.Exclude == selectedVendorID))
                            {
                                DeliveryTrackingManager1.Initialize(projectID, headingID, selectedVendorID, WorkingMode.None, true);
                            }
                        }
                        else
                        {
                            // Compares the enum's underlying values, so which of the allowed
                            // statuses pass depends on their declared order relative to
                            // PendingEvaluation.
                            if (myProject.ApprovalStatus >= ApprovalStatus.PendingEvaluation)
                            {
                                // A vendor found unsuccessful on this project gets no tracking
                                // view.
                                if (BusinessUnit.isUnsuccessful(myProject.ID, selectedVendorID) == true)
                                {
                                    return;
                                }
                                if (myHeading.Exclude == 0 || myHeading.Exclude == selectedVendorID)
                                {
                                    DeliveryTrackingManager1.Initialize(projectID, headingID, selectedVendorID, WorkingMode.None, true);
                                }
                            }
                        }
                    }
                }
            }
        }        
    }
}
