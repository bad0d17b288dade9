/*
 * Decides whether a project heading's delivery-tracking panel is shown for one unit and, if it is,
 * initializes the embedded tracking editor and its history with the same project, heading and
 * unit. Initialize stores those IDs and the working mode in hidden fields. When the editor reports
 * a save on a later postback, the handler reruns Initialize from those fields to refresh both
 * children, raises DeliveryTrackingSaved to the host and can emit a script that closes the window.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;

namespace SharedControls
{
    public partial class DeliveryTrackingManager : BaseUserControl
    {
        public event OnChangeEventHandler DeliveryTrackingSaved;

        /// <summary>
        /// Raises DeliveryTrackingSaved only when a handler is attached.
        /// </summary>
        protected virtual void OnDeliveryTrackingSaved(ChangeEventArgs e)
        {
            if (DeliveryTrackingSaved != null) DeliveryTrackingSaved(this, e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void DeliveryTracking1_DeliveryTrackingSaved(object sender, ChangeEventArgs e)
        {
            // Re-initializing before raising the event gives the editor and history the saved
            // data, and the four-argument overload keeps the popup flag already held in hdisPopup.
            this.Initialize(Convert.ToInt32(hdProjectID.Value),
                             Convert.ToInt32(hdHeadingID.Value),
                             Convert.ToInt32(hdUnitID.Value),
                             (WorkingMode)Convert.ToInt32(hdWorkingMode.Value));
            OnDeliveryTrackingSaved(new ChangeEventArgs());
            // A missing SaveClose session entry converts to false, so no closing script is
            // registered then.
            if(Convert.ToBoolean(Session["SaveClose"]) == true)
            {
                this.RegisterJavaScript("RadWindowCloseAfterSaved();");
            }
        }

        /// <summary>
        /// Records popup mode in hdisPopup, which the other overload reads and which is reused when
        /// a save re-initializes the control.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, int iUnitID, WorkingMode workingMode, bool bPopup)
        {
            hdisPopup.Value = bPopup.ToString();
            Initialize(iProjectID, iHeadingID, iUnitID, workingMode);
        }

        public void Initialize(int iProjectID, int iHeadingID, int iUnitID, WorkingMode workingMode)
        {
            hdHeadingID.Value = iHeadingID.ToString();
            hdProjectID.Value = iProjectID.ToString();
            hdUnitID.Value = iUnitID.ToString();
            hdWorkingMode.Value = ((int)workingMode).ToString();

            Heading oHeading = new Heading(iHeadingID, UserID);
            Responses oResponses = new Responses(iProjectID, iHeadingID, iUnitID, true, UserID);
            Project oProject = new Project(iProjectID, UserID);

            // A heading that needs no submission and has no responses returns here, leaving
            // PanelTrackDelivery's visibility as it was.
            if (oHeading.SubmissionRequired == false && oResponses.Count == 0)
            {
                return;
            }

            // Type 3 projects show tracking only when BidResult is Intent; other types need an
            // ApprovalStatus of Awarded or later and a mode other than CompletedProject.
            if (oProject.ProjectTypeID == 3)
            {
                if (oProject.BidResult == BidResult.Intent)
                {
                    // An Exclude of 0 shows the heading to every unit, while a non-zero value
                    // shows it only to the unit with that ID.
                    if (oHeading.Exclude == 0 || oHeading.Exclude == iUnitID)
                    {
                        PanelTrackDelivery.Visible = true;
                        // The length check keeps Convert.ToBoolean away from an empty string,
                        // which would throw FormatException when no popup flag was set.
                        if (hdisPopup.Value.Length > 0 && Convert.ToBoolean(hdisPopup.Value))
                        {
                            DeliveryTracking1.Initialize(iProjectID, iHeadingID, iUnitID, Convert.ToBoolean(hdisPopup.Value));
                        }
                        else
                        {
                            DeliveryTracking1.Initialize(iProjectID, iHeadingID, iUnitID);
                        }
                        DeliveryTrackingHistory1.Initialize(iProjectID, iHeadingID, iUnitID);
                    }
                    else
                    {
                        PanelTrackDelivery.Visible = false;
                    }
                }
                else
                {
                    PanelTrackDelivery.Visible = false;
                }
            }
            else if (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Awarded && workingMode != WorkingMode.CompletedProject)
            {
                // If the session's selected vendor is unsuccessful on this project, the panel is
                // hidden and neither child is initialized.
                if (Session["SelectedVendorID"] != null 
                    && BusinessUnit.isUnsuccessful(oProject.ID, Convert.ToInt32(Session["SelectedVendorID"])) == true)
                {
                    PanelTrackDelivery.Visible = false;
                    return;
                }
                if (oHeading.Exclude == 0 || oHeading.Exclude == iUnitID)
                {
                    PanelTrackDelivery.Visible = true;
                    if (hdisPopup.Value.Length > 0  && Convert.ToBoolean(hdisPopup.Value))
                    {
                        DeliveryTracking1.Initialize(iProjectID, iHeadingID, iUnitID, Convert.ToBoolean(hdisPopup.Value));
                    }
                    else
                    {
                        DeliveryTracking1.Initialize(iProjectID, iHeadingID, iUnitID);
                    }
                    DeliveryTrackingHistory1.Initialize(iProjectID, iHeadingID, iUnitID);
                }
                else
                {
                    PanelTrackDelivery.Visible = false;
                }
            }
            else
            {
                PanelTrackDelivery.Visible = false;
            }
        }
    }
}
