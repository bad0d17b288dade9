/*
 * Shows, on request, a sortable history of user-project-role links for a project in a Telerik
 * grid, with the visible columns depending on the kind of history. initialize stores the project,
 * unit type, user context and default sort in hidden inputs and collapses the detail panel.
 * Nothing is loaded until btnShowHistories_Click opens the panel or a sort command rebinds it.
 * BindHistory picks which user ID to query by whether UserUnitTypeID is zero, and
 * RadGrid1_ItemDataBound asks ReturnGridMode for a mode that decides which columns to hide.
 * SelectedTab sets isVendorHist, which only ReturnGridMode reads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
namespace SharedControls
{
    public class UserProjectRoleHistory : BaseUserControl
    {
        /// <summary>
        /// A plain field, so it is false again on every request; SelectedTab has to be called in
        /// the same request, before the grid binds, for the vendor mode to apply.
        /// </summary>
        protected bool isVendorHist = false;
        protected Panel PanelMain;
        protected LinkButton btnShowHistories;
        protected LinkButton btnClose;
        protected Panel PanelHistoryDetail;
        protected RadGrid RadGrid1;
        protected HtmlInputHidden hdUserContextID;
        protected HtmlInputHidden SortField;
        protected HtmlInputHidden SortOrder;
        /// <summary>
        /// Drives both the query in BindHistory and the mode in ReturnGridMode; when it is "0" the
        /// history is read for SelectedUserID instead of hdUserContextID.
        /// </summary>
        protected HtmlInputHidden UserUnitTypeID;
        protected HtmlInputHidden SelectedUserID;
        protected HtmlInputHidden hdProjectID;
        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Set from the global ShowHistory setting only on the first load; initialize later
                // makes it visible regardless, and the show and close handlers toggle it.
                btnShowHistories.Visible = BeldeRen.Utils.Globals.ShowHistory;
            }
            RadGrid1.Skin = Skin(false, true);
        } 
        #endregion
        #region Public Methods
        public void SelectedTab(bool VendorHist)
        {
            isVendorHist = VendorHist;
        }
        public void initialize(int iProjectID, int iUserUnitTypeID, int iUserContextID, double Width)
        {
            // A Width of 0 leaves the grid's width as declared; any other value sets it in pixels.
            if (Width != 0) RadGrid1.Width = new Unit(Width, UnitType.Pixel);
            hdProjectID.Value = iProjectID.ToString();
            UserUnitTypeID.Value = iUserUnitTypeID.ToString();
            hdUserContextID.Value = iUserContextID.ToString();
            // Default order is newest first: UpdateTime descending, stored as the integer of
            // BeldeRen.SortOrder.
            SortOrder.Value = ((int)BeldeRen.SortOrder.Descending).ToString();
            SortField.Value = "UpdateTime";
            // Starts collapsed, with the history not yet loaded.
            PanelHistoryDetail.Visible = false;
            btnShowHistories.Visible = true;
            btnClose.Visible = false;
        }
        /// <summary>
        /// Follows the current panel state: if the close button shows, the panel is open and is
        /// rebound; otherwise it is collapsed again. Both handlers ignore their arguments, so null
        /// is passed.
        /// </summary>
        public void RefreshHistory()
        {
            if (btnClose.Visible)
            {
                btnShowHistories_Click(null, null);
            }
            else
            {
                btnClose_Click(null, null);
            }
        }
        #endregion
        #region Private Methods
        private void BindHistory()
        {
            BeldeRen.UserProjectRoleLinkHistories pHist = null;
            // Compares the raw text with "0"; e.g. "2" queries the histories of hdUserContextID
            // for unit type 2, while "0" queries those of SelectedUserID.
            if (UserUnitTypeID.Value != "0")
            {
                pHist = new BeldeRen.UserProjectRoleLinkHistories(Convert.ToInt32(hdUserContextID.Value), Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(UserUnitTypeID.Value), true);
            }
            else
            {
                pHist = new BeldeRen.UserProjectRoleLinkHistories(Convert.ToInt32(SelectedUserID.Value), Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(UserUnitTypeID.Value), true);
            }
            // The stored sort is applied before binding, so a sort command only needs to update
            // the hidden inputs and call this method.
            pHist.SortField = SortField.Value;
            pHist.SortOrder = (BeldeRen.SortOrder)Convert.ToInt32(SortOrder.Value);
            pHist.Sort();
            RadGrid1.DataSource = pHist;
            RadGrid1.DataBind();
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Hides only the panel; unlike btnClose_Click it leaves both buttons as they are.
        /// </summary>
        protected void CloseHistory()
        {
            PanelHistoryDetail.Visible = false;
        }
        #endregion
    
        #region RadGrid1 Event Handlers
        /// <summary>
        /// Opens the detail panel, swaps the show button for the close button and loads the grid;
        /// RefreshHistory also calls this to rebind.
        /// </summary>
        protected void btnShowHistories_Click(object sender, EventArgs e)
        {
            PanelHistoryDetail.Visible = true;
            btnClose.Visible = true;
            btnShowHistories.Visible = false;
            BindHistory();
        }
        protected void RadGrid1_SortCommand(object source, GridSortCommandEventArgs e)
        {
            SortField.Value = e.SortExpression;
            // Stores the numeric value of Telerik's GridSortOrder, which BindHistory casts
            // straight to BeldeRen.SortOrder.
            SortOrder.Value = ((int)e.NewSortOrder).ToString();
            BindHistory();
        }
        protected void Hidden2_ServerChange(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Runs for every bound item, so the hiding and renaming below repeat on each one. Columns
        /// are matched by header text, so the resource strings must equal the headers the grid
        /// shows.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            string gridMode = ReturnGridMode();

            string[] hideColumnHeaders;
         
            // E.g. UserUnitTypeID "1" gives PROJECTROLE, which hides the columns headed by
            // resources 1, 3, 4 and 14 plus "Shortlisted" and "Added to Shortlist on".
            switch (gridMode)
            {
                case "PROJECTROLE":
                    hideColumnHeaders = new string[] {
                        GetLocalResourceObject("GridBoundColumnResource1.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource3.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource4.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource14.HeaderText").ToString(),
                        "Shortlisted",
                        "Added to Shortlist on" };

                    break;
                case "PROJECTVENDORROLE":
                    hideColumnHeaders = new string[] {
                        GetLocalResourceObject("GridBoundColumnResource3.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource4.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource8.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource9.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource10.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource11.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource12.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource13.HeaderText").ToString() };
                    break;
                case "VENDORPROGRESS":
                    hideColumnHeaders = new string[] {
                        GetLocalResourceObject("GridBoundColumnResource3.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource4.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource8.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource9.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource10.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource11.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource12.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource13.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource14.HeaderText").ToString(),
                        "Shortlisted",
                        "Added to Shortlist on" };
                    break;
                case "USERPROGRESS":
                    hideColumnHeaders = new string[] {
                        GetLocalResourceObject("GridBoundColumnResource1.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource3.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource4.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource8.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource9.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource10.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource11.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource12.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource13.HeaderText").ToString(),
                        GetLocalResourceObject("GridBoundColumnResource14.HeaderText").ToString(),
                        "Shortlisted",
                        "Added to Shortlist on"  };
                    break;
                default:
                    // With only an empty string in the list, the loop hides just the columns whose
                    // header text is empty.
                    hideColumnHeaders = new string[] { "" };
                    break;
            }

            foreach (Telerik.Web.UI.GridColumn c in RadGrid1.Columns)
            {
                // Stops at the first matching header; a column hidden here stays hidden for the
                // rest of the request.
                for (int i = 0; i < hideColumnHeaders.Length; i++)
                {
                    if (c.HeaderText == hideColumnHeaders[i].ToString())
                    {
                        c.Visible = false;
                        break;
                    }
                }

                // In vendor-role mode the column headed by resource 2 is relabelled with
                // LabelVendorName; once renamed its header no longer matches, so later items leave
                // it alone.
                if (gridMode == "PROJECTVENDORROLE" && c.HeaderText == GetLocalResourceObject("GridBoundColumnResource2.HeaderText").ToString())
                {
                    c.HeaderText = GetLocalResourceObject("LabelVendorName").ToString();
                }
            }
        }

        protected void RadGrid1_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
        } 
        #endregion

        /// <summary>
        /// Collapses the history and restores the show button without rebinding the grid.
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            btnShowHistories.Visible = true;
            btnClose.Visible = false;
            PanelHistoryDetail.Visible = false;
        }

        /// <summary>
        /// UserUnitTypeID 1 gives PROJECTROLE and any other non-zero value gives PROJECTVENDORROLE;
        /// for 0, isVendorHist chooses VENDORPROGRESS or USERPROGRESS. The hidden value must parse
        /// as an integer, or Convert.ToInt32 throws.
        /// </summary>
        protected string ReturnGridMode()
        {
            if (Convert.ToInt32(UserUnitTypeID.Value) != 0)
            {
                if (Convert.ToInt32(UserUnitTypeID.Value) == 1)
                {
                    return "PROJECTROLE";
                }
                else
                {
                    return "PROJECTVENDORROLE";
                }
            }
            else
            {
                if (isVendorHist)
                {
                    return "VENDORPROGRESS";
                }
                else
                {
                    return "USERPROGRESS";
                }
            }
        }
    }
}
