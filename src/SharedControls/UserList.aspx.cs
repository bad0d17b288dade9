/*
 * Lists the users of one unit in a paged, sortable grid with a text search, and lets each row's
 * detail area be expanded or collapsed. Initialize stores the unit, resets the search, fills the
 * Sort By list from the user table's columns and loads the list. Every later event handler creates
 * a fresh Provider and calls LoadUserList again, which reads the current sort, page size, page
 * index and search text from the controls. The expand or collapse choice is kept in session so it
 * survives reloads. RowDataBound applies that choice to each row and expands the row of a
 * just-added user.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using BeldeRen.DataProvider;

namespace SharedControls
{
    /// <summary>
    /// This is the user list control which allows the user to search for users and 
    /// display them.  This control was designed for the admin user interface so that 
    /// admin users can search for users and view basic information about them.
    /// Each user row has a detail area that can be expanded or collapsed.
    /// Users are filtered by the unit passed to Initialize.
    /// </summary>
    public partial class UserList : BaseUserControl
    {
        /// <summary>
        /// Zero means no user was just added. The field is not kept in view state, so it must be
        /// set again on each request that needs it.
        /// </summary>
        private int _AddedUserID = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The ID of the unit passed to Initialize, kept in view state between postbacks.
        /// </summary>
        private int UnitID
        {
            get
            {
                // Returns 0 until Initialize has stored a unit in view state.
                object value = ViewState["UnitID"];
                return value == null ? 0 : (int)value;
            }
            set
            {
                ViewState["UnitID"] = value;
            }
        }

        /// <summary>
        /// The ID of the user that was just added.  This is used to keep the detail root
        /// for this user expanded after the user was added. This is just a normal get set property.
        /// </summary>
        public int AddedUserID
        {
            get
            {
                return _AddedUserID;
            }
            set
            {
                _AddedUserID = value;
            }
        }
        /// <summary>
        /// This function serves as the primary means to interact with the control.  It resets the
        /// search box, stores the unit ID and shows the simple search panel.  Then the page size of the
        /// grid is set, the user log link is wired up, the Sort By select element is populated and
        /// LoadUserList is called to fill the grid.
        /// </summary>
        /// <param name="iUnitID">The ID of the unit to show users for.</param>
        public void Initialize(int iUnitID)
        {

            // The whole search panel stays hidden while the control is reset and is made visible
            // again only after the list has loaded.
            PanelUserSearch.Visible = false;
            TextBoxSearch.Text = "";
            hdUnitID.Value = iUnitID.ToString();
            UnitID = iUnitID;
            PanelAdvancedSearch.Visible = false;
            PanelSimpleSearch.Visible = true;
            // The grid page size follows the page size list, so the grid and the count label agree
            // from the first load.
            GridViewUserResults.PageSize = Convert.ToInt32(dlPageSize.SelectedValue);
            // For unit 7 the link runs return ShowUserLog(0, 7); the first argument is always 0
            // here.
            btnUsersLog.Attributes.Add("Onclick", String.Format("JavaScript:return ShowUserLog({0}, {1});", 0, iUnitID));
            Provider dp = new Provider();
            // BindSortFilter must run before LoadUserList because LoadUserList reads
            // dlSortBy.SelectedValue from the rebuilt list.
            BindSortFilter(dp);
            LoadUserList(dp);
            PanelUserSearch.Visible = true;
        }

        /// <summary>
        /// This function populates the "Sort By" select element with the columns of the
        /// user table.
        /// </summary>
        /// <param name="dp">Data provider connection object.</param>
        protected void BindSortFilter(Provider dp)
        {
            // Clearing first keeps repeated Initialize calls from adding duplicate entries.
            dlSortBy.Items.Clear();
            foreach (DataColumn dc in dp.Data.Users.Columns)
            {
                // Each column name serves both as the local resource key for its label and as the
                // item value passed on as the sort field, so every column needs a matching
                // resource entry.
                dlSortBy.Items.Add(new ListItem(GetLocalResourceObject(dc.ColumnName).ToString(), dc.ColumnName));

            }
        }

        /// <summary>
        /// LoadUserList searches for users based on several criteria like sort field, page size and search text.
        /// </summary>
        /// <param name="dp">Data provider connection object.</param>
        protected void LoadUserList(Provider dp)
        {
            // The page index passed to the provider comes from the hdPageIndex hidden field, while
            // the count label below uses the grid's own PageIndex.
            dp.LoadUsersByUnit(
            UnitID,
            dlSortBy.SelectedValue,
            Convert.ToInt32(dlPageSize.SelectedValue),
            Convert.ToInt32(hdPageIndex.Value),
            TextBoxSearch.Text,
            UserID);

            GridViewUserResults.DataSource = dp.Data.Users;
            GridViewUserResults.DataBind();
            // With no rows, the sort and expand/collapse controls are hidden and a not-found text
            // is shown instead of a range.
            if (dp.Data.Users.Count == 0)
            {
                LabelDisplayCount.Text = GetLocalResourceObject("LabelDisplayCountResource1.NotFoundText").ToString();
                LabelSort.Visible = false;
                dlSortBy.Visible = false;
                btnCollapse.Visible = false;
                btnExpand.Visible = false;


            }
            else
            {

                // Example: page index 2 with a page size of 10 gives a range of 20 to 30. If only
                // 25 users are loaded, the end is cut to 25 and the label receives 21, 25 and 25.
                int startRange = Convert.ToInt32(GridViewUserResults.PageIndex) * Convert.ToInt32(dlPageSize.SelectedValue);
                int EndRange = (Convert.ToInt32(GridViewUserResults.PageIndex) + 1) * Convert.ToInt32(dlPageSize.SelectedValue);

                if (dp.Data.Users.Count < EndRange)
                {
                    EndRange = dp.Data.Users.Count;
                }

                LabelDisplayCount.Text = string.Format(GetLocalResourceObject("LabelDisplayCountResource1.Text").ToString(), startRange + 1, EndRange, dp.Data.Users.Count);

                // These controls are shown again here because an earlier empty result may have
                // hidden them.
                btnCollapse.Visible = true;
                btnExpand.Visible = true;
                LabelSort.Visible = true;
                dlSortBy.Visible = true;
            }
        }

        /// <summary>
        /// This function sets up the detail area of each user row.  It wires up the expand image
        /// and the user name link to toggle the detail area and shows it expanded or collapsed
        /// depending on the stored state and on the user that was just added.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected void GridViewTenderResults_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                int iUserID = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "User_ID"));

                HtmlTable tbDetail = (HtmlTable)e.Row.FindControl("tbDetail");
                tbDetail.Attributes.Add("style", "display:none");

                ImageButton imgExpand = (ImageButton)e.Row.FindControl("imgExpand");
                // The expand image and the user name link run the same client-side ShowDetail call
                // with the client IDs of the detail table and the image, so either one toggles the
                // same row.
                imgExpand.Attributes.Add("onclick",
                    String.Format("JavaScript:return ShowDetail('{0}', '{1}');", tbDetail.ClientID, imgExpand.ClientID));

                LinkButton nameLink = (LinkButton)e.Row.FindControl("btnUserName");
                nameLink.Attributes.Add("onclick",
                 String.Format("JavaScript:return ShowDetail('{0}', '{1}');", tbDetail.ClientID, imgExpand.ClientID));

                // Only the exact string false collapses rows; any other stored value expands them.
                // With nothing in session, rows start collapsed.
                if (Session["UserDetail"] != null)
                {
                    if (Session["UserDetail"].ToString() == "false")
                    {
                        tbDetail.Style.Add("display", "none");
                        imgExpand.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme);
                        imgExpand.AlternateText = GetLocalResourceObject("btnExpandResource1.Text").ToString();

                    }
                    else
                    {
                        tbDetail.Style.Add("display", "");
                        imgExpand.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", Page.Theme);
                        imgExpand.AlternateText = GetLocalResourceObject("btnCollapseResource1.Text").ToString();
                    }
                }
                else
                {
                    tbDetail.Style.Add("display", "none");
                    imgExpand.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme);
                    imgExpand.AlternateText = GetLocalResourceObject("btnExpandResource1.Text").ToString();
                }

                // This runs last, so the row of a just-added user is expanded even when the stored
                // state says collapsed.
                if (AddedUserID != 0 && iUserID == AddedUserID)
                {
                    tbDetail.Style.Add("display", "");
                    imgExpand.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", Page.Theme);
                    imgExpand.AlternateText = GetLocalResourceObject("btnCollapseResource1.Text").ToString();
                }

            }
        }

        protected void btnAdvancedSearch_Click(object sender, EventArgs e)
        {
            // Only reveals the advanced panel; the list is not reloaded.
            PanelAdvancedSearch.Visible = true;
        }


        /// <summary>
        /// This is triggered by the change event in the sort by drop down list. It changes the sort 
        /// to whatever the user selects.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected void dlSortBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            Provider dp = new Provider();
            // Reloading picks up the new dlSortBy.SelectedValue; the grid page index is left
            // unchanged.
            LoadUserList(dp);
        }
        /// <summary>
        /// This is triggered by the change event in the page size drop down list. It changes the size of the pages
        /// and reloads the user list control.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected void dlPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // PageSize is updated before the reload, so the grid and the range in the count label
            // both use the new size.
            GridViewUserResults.PageSize = Convert.ToInt32(dlPageSize.SelectedValue);
            Provider dp = new Provider();
            LoadUserList(dp);
        }

        /// <summary>
        /// This is triggered by the page changing event in the grid view user results data grid.  It moves to the
        /// selected page and reloads the user list control.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected void GridViewUserResults_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid does not move to the new page by itself when this event is handled, so the
            // new index is set before reloading.
            GridViewUserResults.PageIndex = e.NewPageIndex;
            Provider dp = new Provider();
            LoadUserList(dp);
        }

        /// <summary>
        /// This is triggered by the click event on the simple search button.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event arguments</param>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            Provider dp = new Provider();
            // A new search starts at the first page, so its results are not shown from a page left
            // over from an earlier search.
            GridViewUserResults.PageIndex = 0;
            LoadUserList(dp);
        }

        /// <summary>
        /// This is triggered by the expand all button.  It causes the detail
        /// areas of all users to be expanded.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected void btnExpand_Click(object sender, EventArgs e)
        {
            // The value is stored in session, so it applies to every row on this load and on later
            // loads for the rest of the session unless changed. Rebinding through LoadUserList
            // lets RowDataBound apply it.
            Session["UserDetail"] = "true";
            LoadUserList(new Provider());
        }

        /// <summary>
        /// This is triggered by the collapse all button.  It causes the detail
        /// areas of all users to collapse.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected void btnCollapse_Click(object sender, EventArgs e)
        {
            // Mirror of btnExpand_Click; RowDataBound treats this exact value as collapsed.
            Session["UserDetail"] = "false";
            LoadUserList(new Provider());
        }
    }
}
