/*
 * Shows a messenger and its message history for one heading of a tender. On a first GET carrying
 * ProjectID and HeadingID, it maps the tender's approval status to a working mode and updates the
 * session's "SelectedVendorID", which the pricing page also reads. It then shows the heading name,
 * may hide the messenger panel, and initializes both controls for the first matching case: a
 * master tender, a vendor user, a non-vendor in a later status with a selected vendor, or everyone
 * else. After a message is sent, the page either closes its window or reloads itself.
 */
using System;
using NormeLin.App_Data;
using BeldeRen;
using BeldeRen.Utils;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;
using Telerik.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace NormeLin
{
    public partial class ShowMessenger : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.RequireLogin();

            // A postback, or a request lacking either ID, leaves both controls uninitialized.
            if (!IsPostBack && Request.QueryString["ProjectID"] != null && Request.QueryString["HeadingID"] != null)
            {
                int iHeadingID = Convert.ToInt32(Request.QueryString["HeadingID"]); // heading id
                int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]); // tender id

                WorkingMode WorkingMode;
                
                //Determine Working mode
                BeldeRen.Project oTender = new Project(iProjectID, "");
                // Awarded and the three closing statuses all map to AFTERAWARDEDVENDOR. Any status
                // not listed falls back to BACK_OFFICE.
                switch (oTender.ApprovalStatus)
                {
                    case ApprovalStatus.Preparation:
                    case ApprovalStatus.RevisionRequest:
                    case ApprovalStatus.Revision:
                    case ApprovalStatus.ReviewRequest:
                    case ApprovalStatus.Addendum:
                        WorkingMode = WorkingMode.BACK_OFFICE;
                        break;
                    case ApprovalStatus.Review:
                    case ApprovalStatus.Approval:
                    case ApprovalStatus.Bidding:
                        WorkingMode = WorkingMode.BIDDING;
                        break;
                    case ApprovalStatus.Reviewing:
                        WorkingMode = WorkingMode.REVIEWING;
                        break;
                    case ApprovalStatus.Awarded:
                        WorkingMode = WorkingMode.AFTERAWARDEDVENDOR;
                        break;
                    case ApprovalStatus.Closing:
                    case ApprovalStatus.CloseRequest:
                    case ApprovalStatus.Closed:
                        WorkingMode = WorkingMode.AFTERAWARDEDVENDOR;
                        break;
                    default:
                        WorkingMode = WorkingMode.BACK_OFFICE;
                        break;
                }

                //Get selected Vendor
                //If there is no Vendor in the url keep the existing session value

                BeldeRen.User oUser = new BeldeRen.User(this.UserID, "");

                //Rewrite session "SelectedVendorID" from approval onwards or when the tender is canceled
                if (oTender.ApprovalStatus >= ApprovalStatus.Approval || oTender.Status == ProjectStatusType.Canceled)
                {
                    // From Approval onward (by enum order), or on a canceled tender, a vendor user
                    // is pinned to their own business unit whatever the query says. Other users
                    // can still switch vendor through the query.
                    if (!oUser.isVendor)
                    {
                        if (Request.QueryString["SelectedVendorID"] != null)
                        {
                            Session["SelectedVendorID"] = Request.QueryString["SelectedVendorID"];
                        }
                    }
                    else
                    {
                        Session["SelectedVendorID"] = oUser.BusinessUnit.ID.ToString();
                    }
                }
                else
                {
                    // Before that point anyone can set the vendor from the query. Without a query
                    // value, the earlier session value stays.
                    if (Request.QueryString["SelectedVendorID"] != null)
                    {
                        Session["SelectedVendorID"] = Request.QueryString["SelectedVendorID"];
                    }
                }

                // Get heading
                BeldeRen.Heading oHeading = new Heading(iHeadingID, this.UserID);
                this.lblHeadingName.Text = oHeading.Name;

                // Get document ID
                int iDocumentID = oHeading.DocumentID;

                //Hide Messenger if tender is in Cancel mode
                if (oTender.Status == ProjectStatusType.Canceled || BusinessUnit.isUnsuccessful(iProjectID, Convert.ToInt32(Session["SelectedVendorID"])))
                {
                    // Only the panel is hidden; the controls below are still initialized. The
                    // unsuccessful check uses the session vendor, which converts to 0 when none is
                    // set.
                    this.PanelMessenger.Visible = false;
                }

                //Initialize messenger
                if (oTender.isMaster)
                {
                    // A master tender uses the plain page module with the user's own unit and
                    // returns before the vendor and status branches. Its history gets oUser.UnitID
                    // rather than BusinessUnit.ID.
                    this.Messenger1.Initialize(
                    ModuleType.PAGE,
                    WorkingMode,
                    iProjectID,
                    iDocumentID,
                    iHeadingID,
                        oUser.BusinessUnit.ID,
                    oUser.ID,
                                    0,
                                    0,
                                    true);

					this.MessageHistory1.Initialize(
					iProjectID,
					iHeadingID,
						oUser.ID, //user
						oUser.UnitID ,//user's business unit
						WorkingMode,
						false,
						0);

                    return;
                }

                // A vendor user always messages as their own business unit, under the vendor page
                // module.
                if (oUser.isVendor)
                {
                    this.Messenger1.Initialize(
                    ModuleType.PAGE_VENDOR,
                    WorkingMode,
                    iProjectID,
                    iDocumentID,
                    iHeadingID,
                    oUser.BusinessUnit.ID,
                    oUser.ID,
                        0,
                        0,
                        true);
                    //Initialize History
                    this.MessageHistory1.Initialize(
                        iProjectID,
                        iHeadingID,
                        oUser.ID,
                        oUser.BusinessUnit.ID,
                        WorkingMode,
                        false,
                        0);

                    return;
                }

                // adm
                switch (oTender.ApprovalStatus)
                {
                    // In these statuses a non-vendor acts for the selected vendor. With no session
                    // value, neither control is initialized.
                    case ApprovalStatus.Addendum:
                    case ApprovalStatus.Review:
                    case ApprovalStatus.Approval:
                    case ApprovalStatus.Bidding:
                    case ApprovalStatus.Reviewing:
                    case ApprovalStatus.Awarded:
                    case ApprovalStatus.Closing:
                    case ApprovalStatus.CloseRequest:
                    case ApprovalStatus.Closed:
                        //without a selected vendor no messenger is shown
                        if (Session["SelectedVendorID"] == null)
                        {
                            return;
                        }

                        // The session string, e.g. "42", becomes 42. It is passed to the messenger
                        // both as the unit and as the eighth argument, and to the history as the
                        // unit.
                        int iSelectedVendorID = Convert.ToInt32(Session["SelectedVendorID"]);
                        this.Messenger1.Initialize(
                            ModuleType.PAGE_VENDOR,
                            WorkingMode,
                            iProjectID,
                            iDocumentID,
                            iHeadingID,
                            iSelectedVendorID,
                            oUser.ID,
                            iSelectedVendorID,
                            0,
                            true);
                        //Initialize History
                        this.MessageHistory1.Initialize(
                            iProjectID,
                            iHeadingID,
                            oUser.ID,
                            iSelectedVendorID,
                            WorkingMode,
                            false,
                            0);
                        return;
                }

                // The remaining statuses (Preparation, RevisionRequest, Revision, ReviewRequest
                // and any unlisted one) initialize both controls with the non-vendor user's own
                // business unit.
                this.Messenger1.Initialize(
                    ModuleType.PAGE_VENDOR,
                    WorkingMode,
                    iProjectID,
                    iDocumentID,
                    iHeadingID,
                    oUser.BusinessUnit.ID,
                    oUser.ID,
                    0,
                    0,
                    true);
                //Initialize History
                this.MessageHistory1.Initialize(
                    iProjectID,
                    iHeadingID,
                    oUser.ID,
                    oUser.BusinessUnit.ID,
                    WorkingMode,
                    false,
                    0);
            }

        }

        /// <summary>
        /// Reads the session flag "SaveClose", which converts to false when unset. When it is true,
        /// client script closes the window. Otherwise a redirect to the same URL makes a fresh GET,
        /// so Page_Load's first-load branch rebuilds the controls.
        /// </summary>
        protected void Messenger1_CorrespondenceSent(object sender, ChangeEventArgs e)
        {
            //hide the messenger if save&close
            if (Convert.ToBoolean(this.Session["SaveClose"]))
            {
                //close window
                this.RegisterJavaScript("RadWindowCloseAfterSaved();");
            }
            else
            {
                Response.Redirect(this.Request.RawUrl);
            }
        }
    }
}
