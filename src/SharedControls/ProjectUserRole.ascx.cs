/*
 * Manages which users hold roles on one project. Initialize writes the context user and project
 * IDs into hidden fields, and every later postback handler reads them back and reloads its data
 * from the BeldeRen classes. If the project has no linked unit and is not a master project,
 * Initialize asks for a business unit. Otherwise it shows a user picker and a grid of users who
 * have roles on the project. Choosing a user in ddlUsers runs Add, which copies that user's roles
 * onto the project, rebinds the grid and opens the new user's row for editing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace SharedControls
{
    public class ProjectUserRole : BaseUserControl
    {
        /// <summary>
        /// Set by Add to the user ID of the grid row it opens for editing. This is distinct from
        /// UserID, which the base control supplies and which the load and permission calls use.
        /// </summary>
        int userID;
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected Panel PanelSelectUnit;
        protected Label Label6;
        protected Label Label7;
        protected DropDownList dlAssignUnits;
        protected LinkButton btnAssignUnit;
        protected Panel PanelShowDetails;
        protected HtmlTableRow RowAssignAnyUserCheckbox;
        protected CheckBox ckAssignAnyUser;
        protected HtmlTableRow RowSelectUnit;
        protected Label Label1;
        protected DropDownList ddlUnit;
        protected HtmlTableRow RowUser;
        protected Label Label5;
        protected DropDownList ddlUsers;
        protected HyperLink HlSendInternal;
        protected Telerik.Web.UI.RadGrid RadGrid4;
        protected Panel Panel2;
        protected UserProjectRoleHistory UserProjectRoleHistory1;
        protected Button ButtonAction;
        /// <summary>
        /// Posted value that ButtonAction_Click splits on '|'; only the first part picks the
        /// action.
        /// </summary>
        protected HtmlInputHidden hdButtonAction;
        /// <summary>
        /// Holds the project ID as text. Every handler parses it with Convert.ToInt32, so
        /// Initialize must have set it on an earlier request before any postback handler runs.
        /// </summary>
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden SelectedID;
        protected HtmlInputHidden SortOrder;
        protected HtmlInputHidden SortField;
        /// <summary>
        /// Context user ID as text. Initialize has a parameter with the same name, so it reaches
        /// this field through this.UserContextID.
        /// </summary>
        protected HtmlInputHidden UserContextID;

        /// <summary>
        /// The grid skin is set on every request, whether or not it is a postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            bool PostBack = Page.IsPostBack;
            this.RadGrid4.Skin = Skin(false, false);
            if (this.Page.Theme != null && this.Page.Theme != "")
            {
                string _theme = this.Page.Theme;
            }
        }

        /// <summary>
        /// Chooses one of three layouts. If no unit is linked and the project is a master project,
        /// users can be picked from all units. If no unit is linked and it is not a master project,
        /// the user must first pick a unit. If a unit is linked, users are loaded for that unit.
        /// Each path that shows details binds the user picker and the grid, then narrows
        /// permissions and sets the mail link.
        /// </summary>
        public void Initialize(int UserContextID, int iProjectID)
        {
            hdProjectID.Value = iProjectID.ToString();
            this.UserContextID.Value = UserContextID.ToString();
            // Whether this list is empty is what decides between the branches below.
            BeldeRen.UnitProjectLinkList oUnitProjectLinkList = new BeldeRen.UnitProjectLinkList(UserContextID, iProjectID, true);

            BeldeRen.Users oUsers = null;
            BeldeRen.Roles oRoles = null;
            // Runs after hdProjectID is set, because ShowProjectRoleHistories reads the project ID
            // back from that field.
            ShowProjectRoleHistories();
            BeldeRen.Project ProjectDetails = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
            if (oUnitProjectLinkList.Count == 0)
            {
                //if this is master project, can assign user from all business unit
                if (ProjectDetails.isMaster)
                {
                    PanelSelectUnit.Visible = false;
                    PanelShowDetails.Visible = true;
                    btnAssignUnit.Visible = false;
                    // A vendor context uses different Users and Roles constructor flags and loads
                    // users from the vendor's own UnitID. A non-vendor context loads all internal
                    // users.
                    if (new BeldeRen.User(UserContextID, "").isVendor == false)
                    { oUsers = new BeldeRen.Users(UserContextID, false, false); oUsers.LoadInternalUsers(); oRoles = new BeldeRen.Roles(true, false, UserContextID); }
                    else
                    { oUsers = new BeldeRen.Users(UserContextID, true, false); oUsers.LoadUsers(new BeldeRen.User(UserContextID, "").UnitID, 2); oRoles = new BeldeRen.Roles(true, true, UserContextID); }
                    // Roles are sorted by Name in ascending order before BuildRoleList receives
                    // them.
                    oRoles.SortField = "Name"; oRoles.SortOrder = BeldeRen.SortOrder.Asc; oRoles.Sort();
                    BuildRoleList(oRoles);
                    BuildUserSelectionList(oUsers);
                    BindUserList();
                }
                else
                {
                    // The details panel stays hidden until a unit is assigned through
                    // btnAssignUnit_Click.
                    PanelSelectUnit.Visible = true;
                    PanelShowDetails.Visible = false;
                    dlAssignUnits.DataValueField = "ID"; dlAssignUnits.DataTextField = "Name";
                    BeldeRen.User oUser = new BeldeRen.User(UserContextID, "");
                    BeldeRen.BusinessUnits oBusinessUnits = new BeldeRen.BusinessUnits(oUser.isVendor ? 2 : 1, 1, UserContextID, true);
                    oBusinessUnits.SortField = "Name"; oBusinessUnits.SortOrder = BeldeRen.SortOrder.Asc; oBusinessUnits.Sort();
                    dlAssignUnits.DataSource = oBusinessUnits; dlAssignUnits.DataBind();
                    // Placeholder item with value "0" at index 0.
                    // dlAssignUnits_SelectedIndexChanged treats index 0 as no choice.
                    dlAssignUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("dlAssignUnits.Item.Default").ToString(), "0"));
                    // Kept hidden until a real unit is selected.
                    btnAssignUnit.Visible = false;
                }
            }
            else
            {
                PanelSelectUnit.Visible = false;
                PanelShowDetails.Visible = true;

                BeldeRen.User oUser = new BeldeRen.User(UserContextID, "");
                // A non-vendor context loads users from the project's UnitLinkID. A vendor context
                // loads them from its own UnitID.
                if (oUser.isVendor == false)
                { oUsers = new BeldeRen.Users(UserContextID, false, false); oUsers.LoadUsers(ProjectDetails.UnitLinkID, 1); oRoles = new BeldeRen.Roles(true, false, UserContextID); }
                else
                { oUsers = new BeldeRen.Users(UserContextID, true, false); oUsers.LoadUsers(oUser.UnitID, 2); oRoles = new BeldeRen.Roles(true, true, UserContextID); }

                oRoles.SortField = "Name"; oRoles.SortOrder = BeldeRen.SortOrder.Asc; oRoles.Sort();
                BuildRoleList(oRoles);
                BuildUserSelectionList(oUsers);

                BindUserList();
            }

            // Runs after the picker is bound. It can only turn ddlUsers off, never back on.
            SetPermissions();
            // Checks the item count after BindUserList has filled the grid. An empty grid hides
            // the mail link instead of building it.
            if (RadGrid4.Items.Count > 0)
            {
                // Builds a mailto link addressed to ProjectDetails.UserEmails, with the project
                // name as the subject.
                HlSendInternal.NavigateUrl = String.Format("mailto:{0}?subject={1}", ProjectDetails.UserEmails, ProjectDetails.Name);
            }
            else
            {
                HlSendInternal.Visible = false;
            }
        }

        /// <summary>
        /// If ddlUsers is already disabled, it stays disabled. If it is enabled, RoleManager
        /// decides whether the user has Add permission on ProjResource.
        /// </summary>
        private void SetPermissions()
        {
            if (ddlUsers.Enabled == true)
            {
                ddlUsers.Enabled = BeldeRen.RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.ProjResource, BeldeRen.Permisson.Add);

            }
        }

        private void ShowProjectRoleHistories()
        {
            UserProjectRoleHistory1.SelectedTab(false);
            // The project ID comes from hdProjectID, so that field must be filled before this
            // call.
            UserProjectRoleHistory1.initialize(Convert.ToInt32(hdProjectID.Value), 1, this.UserID, 0);
        }

        /// <summary>
        /// A vendor context gets only the VendorUser links for the project, and any other context
        /// gets All. Both IDs are parsed from the hidden fields.
        /// </summary>
        private BeldeRen.UserProjectRoleLinkList GetUserProjectRoleLinkList()
        {
            BeldeRen.UserProjectRoleLinkList oUserProjectRoleLinkList = null;
            if (new BeldeRen.User(Convert.ToInt32(UserContextID.Value), "").isVendor == false)
            {
                oUserProjectRoleLinkList = new BeldeRen.UserProjectRoleLinkList(Convert.ToInt32(UserContextID.Value), Convert.ToInt32(hdProjectID.Value), true, BeldeRen.UserProjectRoleLinkOption.All);
            }
            else
            {
                oUserProjectRoleLinkList = new BeldeRen.UserProjectRoleLinkList(Convert.ToInt32(UserContextID.Value), Convert.ToInt32(hdProjectID.Value), true, BeldeRen.UserProjectRoleLinkOption.VendorUser);
            }
            return oUserProjectRoleLinkList;
        }
        /// <summary>
        /// Turns off edit mode on the current rows, then loads the users who have a role on the
        /// project. It drops the entry matched by RemoveFromList(1), sorts the list by Name in
        /// ascending order and rebinds the grid.
        /// </summary>
        private void BindUserList()
        {
            BeldeRen.Users oUserAvailableList = new BeldeRen.Users(this.UserID);
            // Clearing Edit on each existing item keeps a row from staying open after the rebind.
            for (int i = 0; i < RadGrid4.Items.Count; i++)
            {
                RadGrid4.Items[i].Edit = false;
            }
            oUserAvailableList.LoadInternalUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value));
            oUserAvailableList.RemoveFromList(1);
            oUserAvailableList.SortField = "Name"; oUserAvailableList.SortOrder = BeldeRen.SortOrder.Asc; oUserAvailableList.Sort();
            RadGrid4.DataSource = oUserAvailableList;
            RadGrid4.DataBind();


        }

        /// <summary>
        /// Rebinds the grid the same way as the parameterless overload. ButtonAction_Click calls it
        /// with 0.
        /// </summary>
        private void BindUserList(int iUserID)
        {
            BeldeRen.Users oUserAvailableList = new BeldeRen.Users(this.UserID);
            for (int i = 0; i < RadGrid4.Items.Count; i++)
            {
                RadGrid4.Items[i].Edit = false;
            }
            oUserAvailableList.LoadInternalUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value));
            oUserAvailableList.RemoveFromList(1);
            oUserAvailableList.SortField = "Name"; oUserAvailableList.SortOrder = BeldeRen.SortOrder.Asc; oUserAvailableList.Sort();
            RadGrid4.DataSource = oUserAvailableList;
            RadGrid4.DataBind();


        }
        /// <summary>
        /// xây dựng danh sách người dùng có thể thêm vào dự án
        /// </summary>
        /// <param name="oUsers"></param>
        private void BuildUserSelectionList(BeldeRen.Users oUsers)
        {
            // The "assign any user" checkbox appears only when the global
            // ShowAssignAnyUserToProject setting is on and the user is not a vendor.
            BeldeRen.User oUser = new BeldeRen.User(this.UserID, "");
            if (BeldeRen.Utils.Globals.ShowAssignAnyUserToProject && !oUser.isVendor)
            {
                RowAssignAnyUserCheckbox.Visible = true;
                RowSelectUnit.Visible = ckAssignAnyUser.Checked;
                // In the unchecked case, BindUserList(oUsers) below makes RowUser visible again.
                // So the user row is hidden only while the checkbox is checked, until a unit is
                // chosen.
                RowUser.Visible = false;
                if (ckAssignAnyUser.Checked)
                {
                    // With the checkbox checked, users are listed only after
                    // ddlUnit_SelectedIndexChanged loads the chosen unit.
                    BindUnitList();
                }
                else
                {
                    BindUserList(oUsers);

                }
            }
            else
            {
                RowAssignAnyUserCheckbox.Visible = false;
                RowSelectUnit.Visible = false;
                RowUser.Visible = true;
                BindUserList(oUsers);
            }
        }
        /// <summary>
        /// Uses the same unit source and placeholder resource as the dlAssignUnits list in
        /// Initialize. Here the unit kind comes from UserID rather than the UserContextID field.
        /// </summary>
        private void BindUnitList()
        {
            BeldeRen.User oUser = new BeldeRen.User(this.UserID, "");
            ddlUnit.DataValueField = "ID"; ddlUnit.DataTextField = "Name";
            BeldeRen.BusinessUnits oBusinessUnits = new BeldeRen.BusinessUnits(oUser.isVendor ? 2 : 1, 1, this.UserID, true);
            oBusinessUnits.SortField = "Name"; oBusinessUnits.SortOrder = BeldeRen.SortOrder.Asc; oBusinessUnits.Sort();
            ddlUnit.DataSource = oBusinessUnits; ddlUnit.DataBind();
            ddlUnit.Items.Insert(0, new ListItem(GetLocalResourceObject("dlAssignUnits.Item.Default").ToString(), "0"));
        }
        /// <summary>
        /// Each user shows as fullNameandUnitName with the user ID as its value. The placeholder
        /// "0" goes at index 0 and is selected, so picking any real user counts as a change and
        /// raises ddlUsers_SelectedIndexChanged.
        /// </summary>
        private void BindUserList(BeldeRen.Users oUsers)
        {
            RowUser.Visible = true;
            ddlUsers.DataTextField = "fullNameandUnitName"; ddlUsers.DataValueField = "ID";
            oUsers.SortField = "Name"; oUsers.SortOrder = BeldeRen.SortOrder.Asc; oUsers.Sort();
            ddlUsers.DataSource = oUsers; ddlUsers.DataBind();
            ddlUsers.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUsers.Item.Default").ToString(), "0"));
            ddlUsers.SelectedIndex = 0;
        }


        /// <summary>
        /// xây dựng danh sách quyền
        /// </summary>
        /// <param name="oRoles"></param>
        private void BuildRoleList(BeldeRen.Roles oRoles)
        {

        }

        /// <summary>
        /// Runs for each grid item. Each block acts only when that item contains the named control,
        /// so header and footer items pass through untouched.
        /// </summary>
        protected void RadGrid4_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            ProjectUserRoleDetail ctlDetail = (ProjectUserRoleDetail)e.Item.FindControl("ProjectUserRoleDetail1");
            if (ctlDetail != null)
            {
                // Reads the ID data key at the item's position in the data source and hands it to
                // the nested detail control along with the project ID.
                int userRoleID = Convert.ToInt32(RadGrid4.MasterTableView.DataKeyValues[e.Item.DataSetIndex]["ID"]);
                ctlDetail.Initialize(userRoleID, Convert.ToInt32(hdProjectID.Value), false);
            }

            ImageButton btnDel = (ImageButton)e.Item.FindControl("ImageButton3");
            if (btnDel != null)
            {
                // Icon paths are built from the current Page.Theme folder.
                btnDel.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete24.gif", Page.Theme);
                // The delete button is enabled only with Add permission on ProjResource. The
                // confirm prompt is attached only when it is enabled, and returning false from it
                // cancels the postback.
                btnDel.Enabled = BeldeRen.RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.ProjResource, BeldeRen.Permisson.Add);
                if (btnDel.Enabled)
                {
                    btnDel.Attributes.Add("onclick", string.Format("return confirm('{0}');", GetLocalResourceObject("AlertMSG.DeleteComfirmation").ToString()));
                }
            }

            ImageButton btnEdit = (ImageButton)e.Item.FindControl("ImageButton1");
            if (btnEdit != null)
            {
                btnEdit.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Properties24.gif", Page.Theme);
                // The permission check runs only while the edit button is visible; a hidden button
                // keeps its current Enabled value.
                if (btnEdit.Visible == true)
                {
                    btnEdit.Enabled = BeldeRen.RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.ProjResource, BeldeRen.Permisson.Add);
                }
            }

            ImageButton btnCancle = (ImageButton)e.Item.FindControl("ImageButton2");
            if (btnCancle != null)
            {
                btnCancle.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Close24.gif", Page.Theme);
            }
        }
        /// <summary>
        /// Xóa nhân viên khỏi dự án
        /// </summary>
        protected void RadGrid4_DeleteCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            // The user ID is read from the text of the fourth cell (index 3), which is the same
            // cell Add matches against.
            int userID = Convert.ToInt32(e.Item.Cells[3].Text);
            bool bRetVal = BeldeRen.UserProjectRoleLinkList.Remove(userID, Convert.ToInt32(hdProjectID.Value), this.UserID);
            if (!bRetVal)
            {
                // Apostrophes in the message are escaped so it does not end the JavaScript string
                // early. The grid is rebound whether or not the removal succeeded.
                RegisterJavaScript(String.Format(@"alert('{0}')", GetLocalResourceObject("LabelCouldNotRemove").ToString().Replace("'", "\\'")));
            }
            BindUserList();
        }

        /// <summary>
        /// Cancel update nhân viên 
        /// </summary>
        protected void RadGrid4_CancelCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            // Redirecting to the raw URL starts a new GET request, which discards the edit state
            // and any posted values.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// quyền của nhân viên
        /// </summary>
        protected void RadGrid4_UpdateCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            // Leaves edit mode and rebinds the grid from the stored links.
            e.Item.Edit = false;
            BindUserList();
        }

        /// <summary>
        /// Loads the same list as BindUserList and assigns it as DataSource without calling
        /// DataBind, then marks the clicked row for editing.
        /// </summary>
        protected void RadGrid4_EditCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            BeldeRen.Users oUserAvailableList = new BeldeRen.Users(this.UserID);
            oUserAvailableList.LoadInternalUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value));
            oUserAvailableList.RemoveFromList(1);
            oUserAvailableList.SortField = "Name"; oUserAvailableList.SortOrder = BeldeRen.SortOrder.Asc; oUserAvailableList.Sort();
            RadGrid4.DataSource = oUserAvailableList;
            e.Item.Edit = true;
            ImageButton btnCancle = (ImageButton)e.Item.FindControl("ImageButton2");
            if (btnCancle != null)
            {
                btnCancle.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Close24.gif", Page.Theme);
            }
        }

        protected void ddlUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new selection in ddlUsers assigns the user straight away, with no separate confirm
            // button.
            Add();
        }
        /// <summary>
        /// Scans the project's role links (filtered by vendor status) and returns true on the first
        /// link that matches both UserID and RoleID. An empty list gives false.
        /// </summary>
        private bool isExisted(int RoleID, int UserID)
        {
            BeldeRen.UserProjectRoleLinkList oUserProjectRoleLinkList = GetUserProjectRoleLinkList();
            foreach (BeldeRen.UserProjectRoleLink oLink in oUserProjectRoleLinkList)
            {
                if (oLink.UserID == UserID && oLink.RoleID == RoleID)
                {
                    return true;
                }
            }
            return false;
        }

        protected void btnAssignUnit_Click(object sender, EventArgs e)
        {
            BeldeRen.UnitProjectLinkList oUnitProjectLinkList = new BeldeRen.UnitProjectLinkList(Convert.ToInt32(UserContextID.Value), Convert.ToInt32(hdProjectID.Value), true);
            // Links the selected unit to the project. Re-running Initialize afterwards finds a
            // non-empty link list and switches to the details layout.
            oUnitProjectLinkList.Add(Convert.ToInt32(dlAssignUnits.SelectedValue));
            Initialize(Convert.ToInt32(UserContextID.Value), Convert.ToInt32(hdProjectID.Value));
            // Asks the browser to run RefreshHistoryUser after the postback.
            RegisterJavaScript("RefreshHistoryUser(); ");
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] arrVal = hdButtonAction.Value.Split('|');
            string _event = arrVal[0];
            // Only the first token matters. For example, "USERROLEUPDATED|x" only refreshes the
            // history. An unknown token does nothing.
            switch (_event)
            {
                case "REFRESHHISTORY":
                    // Reloads the history and the grid the same way as BindUserList, but without
                    // clearing the Edit flags of existing rows first.
                    ShowProjectRoleHistories();
                    BeldeRen.Users oUserAvailableList = new BeldeRen.Users(this.UserID);
                    oUserAvailableList.LoadInternalUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value));
                    oUserAvailableList.RemoveFromList(1);
                    oUserAvailableList.SortField = "Name"; oUserAvailableList.SortOrder = BeldeRen.SortOrder.Asc; oUserAvailableList.Sort();
                    RadGrid4.DataSource = oUserAvailableList;
                    RadGrid4.DataBind();
                    break;
                case "USERROLEUPDATED":
                    UserProjectRoleHistory1.RefreshHistory();
                    break;
                case "USERROLEDELETED":
                    // Clearing EditIndexes before rebinding closes any row that was open for
                    // editing.
                    RadGrid4.EditIndexes.Clear();
                    BindUserList(0);
                    break;
            }
        }

        private void refresh()
        {
            BindUserList();
        }

        protected void dlAssignUnits_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Index 0 is the "0" placeholder, so the assign button appears only for a real unit.
            if (dlAssignUnits.SelectedIndex > 0) { btnAssignUnit.Visible = true; }
            else { btnAssignUnit.Visible = false; }
        }

        /// <summary>
        /// If the selected user already has a role on the project, an alert is shown instead.
        /// Otherwise each of the user's own role links is copied to the project, or role 5 is added
        /// when the user has none. The grid is then rebound with that user's row open. The picker
        /// is reset to the placeholder on both paths.
        /// </summary>
        private void Add()
        {
            int tUserID = 0;
            BeldeRen.Users oUserAvailableList = new BeldeRen.Users(this.UserID);
            oUserAvailableList.LoadInternalUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value));
            oUserAvailableList.RemoveFromList(1);
            foreach (BeldeRen.User oUser in oUserAvailableList)
            {
                if (Convert.ToInt32(ddlUsers.SelectedValue) == oUser.ID)
                {
                    tUserID = oUser.ID;
                    break;
                }
            }
            // tUserID stays 0 only when the selected user was not found among the users who
            // already have a role on the project.
            if (tUserID == 0)
            {
                BeldeRen.UserRoleLinkList oRoleLinkList = new BeldeRen.UserRoleLinkList(Convert.ToInt32(ddlUsers.SelectedValue), true);
                BeldeRen.UserProjectRoleLinkList oUserProjectRoleLinkList = GetUserProjectRoleLinkList();
                // For example, a user with two role links gets two Add calls, one for each RoleID.
                if (oRoleLinkList.Count > 0)
                {
                    foreach (BeldeRen.UserRoleLink oLink in oRoleLinkList)
                    {
                        oUserProjectRoleLinkList.Add(Convert.ToInt32(ddlUsers.SelectedValue), oLink.RoleID);
                    }
                }
                else
                {
                    // SelectedID is reset only on this path, where the user has no role links of
                    // their own.
                    SelectedID.Value = "0";
                    oUserProjectRoleLinkList.Add(Convert.ToInt32(ddlUsers.SelectedValue), 5);
                }
                BindUserList();
                // Finds the newly added user's row by the ID in cell index 3, then reloads and
                // rebinds with that row's Edit flag set, so the row renders open.
                foreach (Telerik.Web.UI.GridItem oGrid in RadGrid4.Items)
                {
                    if (Convert.ToInt32(oGrid.Cells[3].Text) == Convert.ToInt32(ddlUsers.SelectedValue))
                    {
                        BeldeRen.Users oUserAvailableList2 = new BeldeRen.Users(this.UserID);
                        oUserAvailableList2.LoadInternalUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value));
                        oUserAvailableList2.RemoveFromList(1);
                        oUserAvailableList2.SortField = "Name"; oUserAvailableList2.SortOrder = BeldeRen.SortOrder.Asc; oUserAvailableList2.Sort();
                        oGrid.Edit = true;
                        // Records the opened row's user ID in the userID field.
                        userID = Convert.ToInt32(oGrid.Cells[3].Text);
                        RadGrid4.DataSource = oUserAvailableList2;
                        RadGrid4.DataBind();

                        // Stops the loop here because DataBind has just rebuilt RadGrid4.Items.
                        break;
                    }
                }
            }
            else
            {
                RegisterJavaScript("alert('" + String.Format("{0}", GetLocalResourceObject("AlertMSG.AvailableUser").ToString()) + "'); ");
            }
            // Returning to the placeholder means the same user can raise a change event again
            // later.
            ddlUsers.SelectedIndex = 0;
        }
        /// <summary>
        /// Lists the users of the unit picked in ddlUnit. The local UserContextID hides the field
        /// of the same name and is taken from UserID, not from the hidden field.
        /// </summary>
        protected void ddlUnit_SelectedIndexChanged(object sender, EventArgs e)
        {

            int UserContextID = this.UserID;
            BeldeRen.UnitProjectLinkList oUnitProjectLinkList = null;
            oUnitProjectLinkList = new BeldeRen.UnitProjectLinkList(this.UserID, Convert.ToInt32(hdProjectID.Value), true);

            BeldeRen.Users oUsers = null;

            BeldeRen.Project ProjectDetails = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
            oUsers = new BeldeRen.Users(UserContextID, true, false);
            // The selected value is passed as the unit ID; while the placeholder is selected it is
            // "0".
            oUsers.LoadUsers(Convert.ToInt32(ddlUnit.SelectedValue), 2);


            BindUserList(oUsers);

        }
        /// <summary>
        /// Checked shows the unit list. Unchecked repeats Initialize's branch choice, but always
        /// loads users with the non-vendor flags and rebuilds no role list.
        /// </summary>
        protected void ckAssignAnyUser_CheckedChanged(object sender, EventArgs e)
        {

            int UserContextID = this.UserID;
            RowSelectUnit.Visible = ckAssignAnyUser.Checked;
            if (ckAssignAnyUser.Checked)
            {
                BindUnitList();
            }
            else
            {

                // Uses UserID as the context ID, whereas Initialize used the UserContextID field.
                BeldeRen.UnitProjectLinkList oUnitProjectLinkList = new BeldeRen.UnitProjectLinkList(UserContextID, Convert.ToInt32(hdProjectID.Value), true);

                BeldeRen.Users oUsers = null;
                BeldeRen.Project ProjectDetails = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
                if (oUnitProjectLinkList.Count == 0)
                {
                    //if this is master project, can assign user from all business unit
                    if (ProjectDetails.isMaster)
                    {
                        PanelSelectUnit.Visible = false;
                        PanelShowDetails.Visible = true;
                        btnAssignUnit.Visible = false;

                        oUsers = new BeldeRen.Users(UserContextID, false, false); oUsers.LoadInternalUsers();

                    }
                    else
                    {
                        PanelSelectUnit.Visible = true;
                        PanelShowDetails.Visible = false;
                        dlAssignUnits.DataValueField = "ID"; dlAssignUnits.DataTextField = "Name";
                        BeldeRen.User oUser = new BeldeRen.User(UserContextID, "");
                        BeldeRen.BusinessUnits oBusinessUnits = new BeldeRen.BusinessUnits(oUser.isVendor ? 2 : 1, 1, UserContextID, true);
                        oBusinessUnits.SortField = "Name"; oBusinessUnits.SortOrder = BeldeRen.SortOrder.Asc; oBusinessUnits.Sort();
                        dlAssignUnits.DataSource = oBusinessUnits; dlAssignUnits.DataBind();
                        dlAssignUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("dlAssignUnits.Item.Default").ToString(), "0"));
                        btnAssignUnit.Visible = false;
                    }
                }
                else
                {
                    PanelSelectUnit.Visible = false;
                    PanelShowDetails.Visible = true;

                    oUsers = new BeldeRen.Users(UserContextID, false, false); oUsers.LoadUsers(ProjectDetails.UnitLinkID, 1);


                }
                // oUsers is still null on the path that asks for a unit first, so the user picker
                // is left as it was.
                if (oUsers != null)
                {
                    BindUserList(oUsers);
                }

            }
        }
    }
}
