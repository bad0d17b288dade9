/*
 * Shows a project's inspection items, with the project taken from the ProjectID query string and
 * filtered by equipment, punch list and status dropdowns. Both views, the grid and the punch list
 * report, are built from GetFilter, which reads the dropdowns' current values. The dropdowns must
 * therefore be filled before anything is bound. Changing a dropdown rebinds whichever panel is
 * visible, and LinkButtonPrintReport switches between the two panels. Client-side windows report
 * back through hdButtonAction and a postback of ButtonAction, which either reloads the equipment
 * list or rebinds the grid.
 */
using System;

//NormeLin specific classes
using BeldeRen;
using BeldeRen.Utils;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;

using Telerik.Web.UI;

namespace NormeLin
{
    /// <summary>
    /// Summary description for InspectionManager.
    /// </summary>
    public partial class InspectionManager : App_Data.BasePage
    {    
        /// <summary>
        /// Skins are set on every request, but the dropdowns and grid are built only on the first
        /// load. A UserID of 0 sends the user to login.aspx instead.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;
            RequireLogin();


            this.RadGrid1.Skin = base.Skin(false, false);
            this.RadWindowManager1.Skin  = base.Skin(false, false);

            if (!Page.IsPostBack)
            {
                PanelViewReport.Visible = false;
                if (UserID != 0)
                {
                    // The three lists load before BindGrid because GetFilter converts each
                    // dropdown's selected value to an integer.
                    LoadPunchList();
                    LoadInspectionStatus();
                    LoadEquipmentList();

                    RowEquipmentConfiguration.Visible = false;

                    BindGrid();
                }
                else
                {
                    Response.Redirect ( "login.aspx");
                }
            }
        }

        /// <summary>
        /// Rebuilds the equipment dropdown for the query-string project, sorted by name, with an
        /// "All" entry of -1 at the top. It clears the items first because it also runs again after
        /// equipment is edited.
        /// </summary>
        private void LoadEquipmentList()
        {
            ddlEquipment.Items.Clear();

            EquipmentList oEquipmentList = new EquipmentList(Convert.ToInt32 ( Request.QueryString["ProjectID"]), this.UserID);
            oEquipmentList.SortField = "Name";
            oEquipmentList.SortOrder = SortOrder.Ascending;
            oEquipmentList.Sort ();

            ddlEquipment.DataSource = oEquipmentList;
            ddlEquipment.DataValueField = "ID";
            ddlEquipment.DataTextField = "Name";
            ddlEquipment.DataBind ();

            System.Web.UI.WebControls.ListItem liAll = new System.Web.UI.WebControls.ListItem(this.GetLocalResourceObject("LabelMsg.All").ToString(), "-1");
            ddlEquipment.Items.Insert(0, liAll);
        }

        /// <summary>
        /// Fills the punch list dropdown sorted by name, with an "All" entry at the top whose value
        /// is 0, not the -1 used for equipment and status.
        /// </summary>
        private void LoadPunchList()
        {
            PunchLists oPunchLists = new PunchLists();
            
            oPunchLists.SortField = "Name";
            oPunchLists.SortOrder = SortOrder.Ascending;
            oPunchLists.Sort ();

            ddlPunchList.DataSource = oPunchLists;
            ddlPunchList.DataValueField = "ID";
            ddlPunchList.DataTextField = "Name";
            ddlPunchList.DataBind ();

            System.Web.UI.WebControls.ListItem liAll = new System.Web.UI.WebControls.ListItem(this.GetLocalResourceObject("LabelMsg.All").ToString(), "0");
            ddlPunchList.Items.Insert(0, liAll);
        }

        private void LoadInspectionStatus()
        {
            //Clear DropDownList
            ddlStatus.Items.Clear();

            //Add Items
            ddlStatus.Items.Insert(0, new System.Web.UI.WebControls.ListItem (GetLocalResourceObject ("LabelCompleted").ToString(), "1"));
            // Each insert goes to index 0, so the items end up in reverse order of insertion: All
            // (-1), Open (0), Completed (1).
            ddlStatus.Items.Insert (0, new System.Web.UI.WebControls.ListItem (GetLocalResourceObject ("LabelOpen").ToString(), "0"));
            ddlStatus.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("LabelAll").ToString(), "-1"));
        }

        /// <summary>
        /// Returns true at once for user ID 1. Otherwise it looks for a role link of that user on
        /// the project whose start date is before the current offset time and whose end date is
        /// after it. A non-vendor needs only such a link. A vendor also needs the project's
        /// approval status to be Invited or later in the enum's integer order, so a vendor with a
        /// current link on a project below Invited gets false.
        /// </summary>
        private bool GetProjectRoleLink(Project oProject, int iUserID, bool isVendor)
        {
            if (iUserID == 1) { return true; }

            UserProjectRoleLinkList oList = new UserProjectRoleLinkList(this.UserID);
            oList.LoadByUser(iUserID, oProject.ID);

            foreach (UserProjectRoleLink oPrl in oList)
            {
                if (oPrl.UserID == iUserID)
                {
                    // is it valid link?
                    if (Globals.TimeZoneOffSet > oPrl.StartDate && oPrl.EndDate > Globals.TimeZoneOffSet)
                    {
                        if (isVendor)
                        {
                            if ((int)oProject.ApprovalStatus >= (int)ApprovalStatus.Invited)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the items matching the current dropdown filter and binds them to RadGrid1. Paging
        /// and the closing of the edit window also refresh the grid through this method.
        /// </summary>
        private void BindGrid()
        {
            InspectionItemList oIml = new InspectionItemList(this.UserID);
            oIml.LoadByFilter(GetFilter());

            this.RadGrid1.DataSource = oIml;
            this.RadGrid1.DataBind ();

        }

        /// <summary>
        /// All three selection handlers rebind only the visible panel. The hidden panel is bound
        /// again when LinkButtonPrintReport_Click switches to it.
        /// </summary>
        protected void ddlEquipment_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.PanelViewGrid.Visible)
                BindGrid();
            else
                BindReport();
        }

        protected void ddlPunchList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.PanelViewGrid.Visible)
                BindGrid ();
            else
                BindReport();
        }

        protected void ddlStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.PanelViewGrid.Visible)
                 BindGrid();
            else
                BindReport();     
        }


        /// <summary>
        /// Opening shows the configuration row for the query-string project. Closing redirects to
        /// the same URL, so the page loads fresh and its first-load path rebuilds the dropdowns and
        /// grid.
        /// </summary>
        protected void btnEQConfiguration_Click(object sender, EventArgs e)
        {
            if (!RowEquipmentConfiguration.Visible)
            {
                RowEquipmentConfiguration.Visible = true;             

                EquipmentProperties1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));
                this.btnEQConfiguration.Text  = this.GetLocalResourceObject("LabelClose").ToString();
            }
            else
            {
                RowEquipmentConfiguration.Visible = false;
                this.btnEQConfiguration.Text = this.GetLocalResourceObject("btnEQConfigurationResource1.Text").ToString();

                Response.Redirect(Request.RawUrl);
            }
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // hdButtonAction must hold "ACTION|values" with a bar, since result[1] is read. The
            // part before the bar picks the action, so "EDITWINDOWCLOSE|12" rebinds the grid.
            string[] result = (this.hdButtonAction.Value ).Split('|');
            string[] values = ( result[ 1]).Split(',');
            string action = (result[0]);
           
            switch (action)
            {
                case "EQUIPMENTEDITTED":
                    LoadEquipmentList();
                    break;
                case "EDITWINDOWCLOSE":
                    this.BindGrid();
                    break;
                default:
                    break;
            }       
        }

        protected void RadGrid1_PageIndexChanged(object source, GridPageChangedEventArgs e)
        {
            this.BindGrid();
        }

        private void BindReport()
        {
            // The report gets the same filter as the grid, so both views show the same selection.
            Reports.PunchlistReport oReport = new NormeLin.Reports.PunchlistReport(Convert.ToInt32 ( Request.QueryString["ProjectID"]), this.GetFilter ());
            this.ReportViewer1.Report = oReport;
        }

        /// <summary>
        /// Builds the filter from the three dropdowns and the ProjectID query string. The "All"
        /// entries pass through unchanged as -1, 0 and -1.
        /// </summary>
        private InspectionListFilter GetFilter()
        {
            InspectionListFilter oFilter = new InspectionListFilter();
            oFilter.EquipmentID = Convert.ToInt32(this.ddlEquipment.SelectedValue);
            oFilter.PunchlistID = Convert.ToInt32(this.ddlPunchList.SelectedValue);
            oFilter.StatusID = Convert.ToInt32(this.ddlStatus.SelectedValue);
            oFilter.ProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
            return oFilter;
        }

        protected void LinkButtonPrintReport_Click(object sender, EventArgs e)
        {
            if (this.PanelViewReport.Visible)
            {
                this.PanelViewReport.Visible = false;
                this.PanelViewGrid.Visible = true;
                this.LinkButtonPrintReport.Text = this.GetLocalResourceObject("LinkButtonPrintReportResource1.Text").ToString();
                BindGrid();
            }
            else
            {
                this.PanelViewReport.Visible = true;
                this.PanelViewGrid.Visible = false;
                BindReport();

                this.LinkButtonPrintReport.Text = this.GetLocalResourceObject("LabelCloseReport").ToString();                
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "RowClick")
            {
                //Fetch the clicked item using the Index property of CommandEventArgs class
                int iClickedIndex = e.Item.ItemIndex;
                // The clicked row is found by its item index in RadGrid1.Items, and its "ID" data
                // key is passed to the client-side EditInspectionItem.
                GridDataItem oClicked = (GridDataItem)(RadGrid1.Items[iClickedIndex]);

                if (oClicked != null)
                {
                    int iInspectionID = Convert.ToInt32(oClicked.GetDataKeyValue("ID"));
                    // Delay opening the window for one second to ensure full postback finished
                    RegisterJavaScript(String.Format("window.setTimeout('EditInspectionItem({0})', 1000)", iInspectionID));
                }
            }   
        }

    }
}
