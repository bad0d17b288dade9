/*
 * Shows the approval progress of the project named by the ProjectID query value, along with the
 * submission status of its linked vendor units. On first load, the vendor list is sorted by
 * business name and bound to the grid. Every approval panel is then hidden and shown again only
 * for approval types the project requires. Column sorting reloads the list and alternates between
 * ascending and descending through the Sort hidden field, the only state this page keeps between
 * postbacks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SharedControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ShowProjectProgressStatus : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set, along with the login check, on every request, postbacks included.
            Level = 3;
            RequireLogin();
            if (!this.Page.IsPostBack)
            {
                // A missing ProjectID converts to 0; a non-numeric one throws.
                int _projectID = Convert.ToInt32(Request.QueryString["ProjectID"]);

                UnitProjectLinkList _UnitProjectLinkList = new UnitProjectLinkList(
                    UserID,
                    _projectID,
                    false
                    );
                _UnitProjectLinkList.LoadVendorUnitsByProject();
                _UnitProjectLinkList.SortField = "BusinessName";
                _UnitProjectLinkList.Sort();

                RadGrid2.DataSource = _UnitProjectLinkList;
                RadGrid2.DataBind();

                // if Approval Flags are not properly set, hide all
                PanelPublicationTAApproval.Visible = false;
                PanelPublicationPAApproval.Visible = false;
                PanelAFEApproval.Visible = false;
                PanelBidOpeningApproval.Visible = false;
                PanelAwardApproval.Visible = false;
                PanelSupplementaryAFEApproval.Visible = false;

                // Each panel is shown and its status control initialized only when the matching
                // per-project option is set, so a project that needs no approvals shows none of
                // these panels.
                if (Project.GetOptionRequirePublicationApprovalTA(_projectID))
                {
                    PanelPublicationTAApproval.Visible = true;
                    ApprovalStatusPublicationTA.Initialize(ApprovalType.PublicationApprovalTA,
                                                           _projectID, true);
                }

                if (Project.GetOptionRequirePublicationApprovalPA(_projectID))
                {
                    PanelPublicationPAApproval.Visible = true;
                    ApprovalStatusPublicationPA.Initialize(ApprovalType.PublicationApprovalPA,
                                                           _projectID, true);
                }

                if (Project.GetOptionRequireAFEApproval(_projectID))
                {
                    PanelAFEApproval.Visible = true;
                    ApprovalStatusAFEApproval.Initialize(ApprovalType.AFEApproval,
                                                         _projectID, true);
                }
                if (Project.GetOptionRequireBidOpeningApproval(_projectID))
                {
                    ApprovalStatusBidOpeningApproval.Initialize(ApprovalType.BidOpeningApproval,
                                                                _projectID, true);
                    PanelBidOpeningApproval.Visible = true;
                }

                
                if (Project.GetOptionRequireAwardApproval(_projectID))
                {
                    PanelAwardApproval.Visible = true;
                    ApprovalStatusAwardApproval.Initialize(ApprovalType.AwardApproval,
                                                           _projectID, true);
                }

                // Supplemental AFE
                if (Project.GetApprovalStatus(_projectID) >= BeldeRen.ApprovalStatus.Awardapproved)
                {
                    // Reached only when the project's status is at or past Awardapproved in the
                    // ApprovalStatus ordering. The supplementary panel also needs the AFE option,
                    // and it is the one status control initialized with false as its last
                    // argument.
                    if (Project.GetOptionRequireAFEApproval(_projectID) == true)
                    {
                        PanelSupplementaryAFEApproval.Visible = true;
                        ApprovalStatusSupplementaryAFE.Initialize(ApprovalType.SupplementaryAFE, _projectID, false );
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the list on every sort click instead of keeping it between postbacks. When Sort
        /// holds "1", the order is descending and "2" is stored. Otherwise, including the empty
        /// first value, the order is ascending and "1" is stored. All columns share this toggle, so
        /// sorting one column and then another gives ascending and then descending.
        /// </summary>
        protected void RadGrid2_SortCommand(object source, Telerik.Web.UI.GridSortCommandEventArgs e)
        {
            UnitProjectLinkList _UnitProjectLinkList = new UnitProjectLinkList(
                    UserID,
                    Convert.ToInt32(Request.QueryString["ProjectID"]),
                    false
                    );
            _UnitProjectLinkList.LoadVendorUnitsByProject();
            _UnitProjectLinkList.SortField = e.SortExpression;
            if (Sort.Value == "1")
            {
                _UnitProjectLinkList.SortOrder = SortOrder.DESC;
                Sort.Value = "2";
            }
            else
            {
                _UnitProjectLinkList.SortOrder = SortOrder.ASC;
                Sort.Value = "1";
            }
            _UnitProjectLinkList.Sort();
            RadGrid2.DataSource = _UnitProjectLinkList;
            RadGrid2.DataBind();
        }
    }
}
