/*
 * Shows a vendor user status pie charts for one project, choosing which charts appear from the
 * project's approval status. On first load all three panels are hidden, and only a vendor user
 * with a ProjectID query value can have any of them shown. Each binder makes its panel visible and
 * fills its chart with data for the current user's business unit, titled from a local resource.
 */
using System;
using System.Web;
using NormeLin.Controls;
using BeldeRen;
using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ShowVendorBidReport: App_Data.BasePage
    {
        #region Page's Events

        /// <summary>
        /// Handles the Page Load event.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;
            RequireLogin();
            HelpControl1.Initialize(false);

            // Panels are hidden before the status decides which to show, so a status not listed in
            // the switch leaves the page without charts.
            if (Page.IsPostBack == false)
            {
                PanelVendorSubmissionStatus.Visible = false;
                PanelVendorNegotiationStatus.Visible = false;
                PanelVendorBidCompliance.Visible = false;

                // Non-vendor users get the page with every panel hidden.
                if (BeldeRen.User.isVendorUser(UserID))
                {
                    if (Request.QueryString["ProjectID"] != null)
                    {
                        int l_iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);

                        // Xuatban and Dadatbao show the submission status chart; Dapheduyet shows
                        // compliance and negotiation; Dadonghomr, Dadonghoth, Dadonghomr2 and
                        // Dadonghoth2 show compliance only.
                        switch (Project.GetApprovalStatus(l_iProjectID))
                        {
                            case ApprovalStatus.Xuatban:
                            case ApprovalStatus.Dadatbao:
                                BindVendorSubmissionStatusReport(l_iProjectID);
                                break;

                            case ApprovalStatus.Dapheduyet:
                                BindBidBidComplianceReport(l_iProjectID);
                                BindBidEvaluationStatusReport(l_iProjectID);
                                break;

                            case ApprovalStatus.Dadonghomr:
                            case ApprovalStatus.Dadonghoth:
                            case ApprovalStatus.Dadonghomr2:
                            case ApprovalStatus.Dadonghoth2:
                                BindBidBidComplianceReport(l_iProjectID);
                                break;
                        }
                    }
                }
            }
        }

        #endregion 

        #region Function

        ///
        /// Bind data for vendor submission status report
        ///
        /// <param name="iProjectID"></param>
        private void BindVendorSubmissionStatusReport(int iProjectID)
        {
            PanelVendorSubmissionStatus.Visible = true;
            // Data is limited to the unit that User.GetUnitID returns for the current user, as in
            // the other two binders.
            PieChartVendorSubmissionStatus.Initialize(Project.GetVendorSubmissionStatus(iProjectID, UserID, BeldeRen.User.GetUnitID(UserID)),
                GetLocalResourceObject("VendorBidSubmissionStatus").ToString());
        }

        ///
        /// Bind data for vendor bid evaluation status report
        ///
        /// <param name="iProjectID"></param>
        private void BindBidEvaluationStatusReport(int iProjectID)
        {
            PanelVendorNegotiationStatus.Visible = true;
            PieChartVendorNegotiationStatus.Initialize(Project.GetVendorNegotiationStatus(iProjectID, UserID, BeldeRen.User.GetUnitID(UserID)),
                GetLocalResourceObject("BidNegotiationStatus").ToString());
        }

        ///
        /// Bind data for vendor bid compliance report
        ///
        /// <param name="iProjectID"></param>
        private void BindBidBidComplianceReport(int iProjectID)
        {
            PanelVendorBidCompliance.Visible = true;
            PieChartVendorBidCompliance.Initialize(Project.GetVendorBidCompliance(iProjectID, UserID, BeldeRen.User.GetUnitID(UserID)),
                GetLocalResourceObject("BidCompliance").ToString());
        }

        #endregion


    }
}
