/*
 * Shows every role available to internal users or to vendors for one user on one project in a
 * Telerik RadGrid, marking which roles the user holds and the access period of each. Initialize
 * stores the user ID, project ID and vendor flag in hidden inputs, and every later handler reads
 * them back from there, so Initialize must run before any postback handler uses the grid. Checking
 * or unchecking a role adds or removes the user's link to that role, then rebinds the grid and
 * emits client script. The change can arrive as an AJAX request, as a command string posted by a
 * button, or as the checkbox's own change event. The script raises a deleted or an updated event,
 * depending on whether any role remains. In edit mode a row shows two calendars for a role's start
 * and end dates, and the item command handler checks them and applies them to one link or to a
 * group of links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;
using Telerik.Web.UI;
using Telerik.Web.UI.GridExcelBuilder;

namespace SharedControls
{
    /// <summary>
    /// Description of ProjectUserRoleDetail.
    /// </summary>
    public partial class ProjectUserRoleDetail : BaseUserControl
    {

        /// <summary>
        /// protected field RadCodeBlock1.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        /// <summary>
        /// protected field RadAjaxPanel1.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;

        /// <summary>
        /// protected field RadGrid1.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::Telerik.Web.UI.RadGrid RadGrid1;

        /// <summary>
        /// protected field hdUserID.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;

        /// <summary>
        /// protected field hdProjectID.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;

        /// <summary>
        /// protected field hdIsVendor.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdIsVendor;

        /// <summary>
        /// protected field ButtonAction.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button ButtonAction;

        /// <summary>
        /// protected field hdButtonAction.
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        /// <summary>
        /// Runs on every request, postbacks included, so the grid always takes the skin chosen by
        /// the base control's Skin method.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadGrid1.Skin = Skin(false, false);
        }

        /// <summary>
        /// Init the value to the rolegrid
        /// </summary>
        /// <param name="iUser"></param>
        /// <param name="iProjectID"></param>
        public void Initialize(int iUser, int iProjectID, bool isVendor)
        {
            // The values live in hidden inputs rather than fields so they survive postbacks;
            // BindGrid and every handler parse them back with Convert, so they must hold parsable
            // numbers and a boolean before any handler runs.
            hdProjectID.Value = iProjectID.ToString();
            hdUserID.Value = iUser.ToString();
            // bool.ToString gives "True" or "False", which Convert.ToBoolean parses back without
            // regard to case.
            hdIsVendor.Value = isVendor.ToString();

            // Passing true closes any row left in edit mode before the fresh data is bound.
            BindGrid(true);
        }

        /// <summary>
        /// Builds a new table with one row per role from Roles and binds it; a row is marked
        /// SELECTED when the user's link list for the project holds that role's ID. All columns are
        /// untyped strings, so SELECTED holds the text "true" or "false", which ItemDataBound later
        /// compares with cell text.
        /// </summary>
        private void BindGrid(bool isClearEditItem)
        {
            int iProjectID = System.Convert.ToInt32(hdProjectID.Value);
            int iUserID = System.Convert.ToInt32(hdUserID.Value);

            // The list is built with the signed-in user's ID from the base control, while the user
            // whose roles are shown comes from the hidden field.
            UserProjectRoleLinkList oUserProjectRoleList = new UserProjectRoleLinkList(this.UserID);
            oUserProjectRoleList.LoadByUser(iUserID, iProjectID);

            DataTable roleTable = new DataTable();
            roleTable.Columns.Add("ID");
            roleTable.Columns.Add("ROLENAME");
            roleTable.Columns.Add("SELECTED");
            roleTable.Columns.Add("ACCESSPERIOD");
            // The vendor flag picks which role set is listed; the first argument is true in every
            // call here.
            Roles roles = new Roles(true, System.Convert.ToBoolean(hdIsVendor.Value), this.UserID);
            foreach (Role role in roles)
            {
                DataRow row = roleTable.NewRow();
                row["ID"] = role.ID.ToString();
                row["ROLENAME"] = role.Name;
                // The non-breaking space entity is the access period shown for roles the user does
                // not hold, so that cell never renders empty.
                row["ACCESSPERIOD"] = "&nbsp;";
                row["SELECTED"] = "false";

                int i;
                // Linear search per role, so the cost is roles times links; the first matching
                // link wins and its access period replaces the placeholder. Example: roles 3, 5
                // and 7 with a single link to role 5 give SELECTED values false, true, false.
                for (i = 0; i < oUserProjectRoleList.Count; i++)
                {
                    if (oUserProjectRoleList[i].RoleID == role.ID)
                    {
                        row["SELECTED"] = "true";
                        row["ACCESSPERIOD"] = oUserProjectRoleList[i].AccessPeriod;
                        break;
                    }
                }
                roleTable.Rows.Add(row);
            }

            int index;
            if (isClearEditItem)
            {
                // Turning Edit off on the existing items before binding keeps a row opened earlier
                // from staying in edit mode after the data changes.
                for (index = 0; index < RadGrid1.Items.Count; index++)
                {
                    RadGrid1.Items[index].Edit = false;
                }
            }

            RadGrid1.DataSource = roleTable;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Expects an argument such as "ITEMCHECKED|5|true": the command, the role ID, and the new
        /// checked state as lowercase text. Any other third part, "True" included, deletes the
        /// role. An unknown command skips straight to the rebind and notification. An ITEMCHECKED
        /// argument must carry all three parts.
        /// </summary>
        protected void RadAjaxPanel1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string strArgument = e.Argument;
            string[] args = strArgument.Split(new char[] { '|' });
            string strCommand = args[0];
            bool isVendor = System.Convert.ToBoolean(hdIsVendor.Value);

            switch (strCommand)
            {
                case "ITEMCHECKED":
                    if (args[2] == "true")
                    {
                        Add(System.Convert.ToInt32(args[1]));
                    }
                    else
                    {
                        Delete(System.Convert.ToInt32(args[1]));
                    }
                    break;

            }
            // Rebinds after the change so the grid shows the new link set before the client is
            // notified.
            BindGrid(true);

            int iProjectID = System.Convert.ToInt32(hdProjectID.Value);
            int iUserID = System.Convert.ToInt32(hdUserID.Value);

            // Reloads the links after Add or Delete to choose the client event. When no link is
            // left, the user has no role on the project, so an alert is shown and a deleted event
            // is raised; otherwise an updated event is raised.
            UserProjectRoleLinkList oUserProjectRoleList = new UserProjectRoleLinkList(this.UserID);
            oUserProjectRoleList.LoadByUser(iUserID, iProjectID);
            if (oUserProjectRoleList.Count == 0)
            {
                // Single quotes in the localized text are escaped because the text is placed
                // inside a single-quoted JavaScript string.
                RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("AlertAccessProject").ToString().Replace("'", "\\'")));
                if (System.Convert.ToBoolean(hdIsVendor.Value))
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnVendorRoleDeleted',['0']); ");
                }
                else
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnUserRoleDeleted',['0']); ");
                }
            }
            else
            {
                if (System.Convert.ToBoolean(hdIsVendor.Value))
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnVendorRoleUpdated',['0']); ");
                }
                else
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnUserRoleUpdated',['0']); ");
                }
            }
        }

        /// <summary>
        /// Same command handling as the AJAX request, but the argument is read from the
        /// hdButtonAction hidden input, which the client fills before the button posts back. The
        /// two handlers must stay in step if the command format changes.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string strArgument = hdButtonAction.Value;
            string[] args = strArgument.Split(new char[] { '|' });
            string strCommand = args[0];
            bool isVendor = System.Convert.ToBoolean(hdIsVendor.Value);

            switch (strCommand)
            {
                case "ITEMCHECKED":
                    if (args[2] == "true")
                    {
                        Add(System.Convert.ToInt32(args[1]));
                    }
                    else
                    {
                        Delete(System.Convert.ToInt32(args[1]));
                    }
                    break;

            }
            BindGrid(true);

            int iProjectID = System.Convert.ToInt32(hdProjectID.Value);
            int iUserID = System.Convert.ToInt32(hdUserID.Value);

            UserProjectRoleLinkList oUserProjectRoleList = new UserProjectRoleLinkList(this.UserID);
            oUserProjectRoleList.LoadByUser(iUserID, iProjectID);
            if (oUserProjectRoleList.Count == 0)
            {
                RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("AlertAccessProject").ToString().Replace("'", "\\'")));
                if (System.Convert.ToBoolean(hdIsVendor.Value))
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnVendorRoleDeleted',['0']); ");
                }
                else
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnUserRoleDeleted',['0']); ");
                }
            }
            else
            {
                if (System.Convert.ToBoolean(hdIsVendor.Value))
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnVendorRoleUpdated',['0']); ");
                }
                else
                {
                    RegisterJavaScript("EventManager.RaiseEvent('OnUserRoleUpdated',['0']); ");
                }
            }
        }

        /// <summary>
        /// Server-side change handler for the checkbox in each row. The role ID is read from the
        /// grid item's cell at index 2, so the column order in the markup must keep the ID there.
        /// </summary>
        protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            bool isVendor = System.Convert.ToBoolean(hdIsVendor.Value);

            CheckBox b = (CheckBox)sender;
            GridDataItem item = (GridDataItem)b.NamingContainer;

            if (b != null)
            {
                if (b.Checked)
                {
                    // The cell text must be a plain integer; a formatted or blank cell makes
                    // Convert throw a FormatException.
                    Add(System.Convert.ToInt32(System.Convert.ToInt32(item.Cells[2].Text)));
                }
                else
                {
                    Delete(System.Convert.ToInt32(System.Convert.ToInt32(item.Cells[2].Text)));
                }
                BindGrid(true);

                int iProjectID = System.Convert.ToInt32(hdProjectID.Value);
                int iUserID = System.Convert.ToInt32(hdUserID.Value);

                UserProjectRoleLinkList oUserProjectRoleList = new UserProjectRoleLinkList(this.UserID);
                oUserProjectRoleList.LoadByUser(iUserID, iProjectID);
                // Same outcome rule as the AJAX handler: an empty link list brings up the access
                // alert and the deleted event, anything else the updated event.
                if (oUserProjectRoleList.Count == 0)
                {
                    RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("AlertAccessProject").ToString().Replace("'", "\\'")));
                    if (System.Convert.ToBoolean(hdIsVendor.Value))
                    {
                        RegisterJavaScript("EventManager.RaiseEvent('OnVendorRoleDeleted',['0']); ");
                    }
                    else
                    {
                        RegisterJavaScript("EventManager.RaiseEvent('OnUserRoleDeleted',['0']); ");
                    }
                }
                else
                {
                    if (System.Convert.ToBoolean(hdIsVendor.Value))
                    {
                        RegisterJavaScript("EventManager.RaiseEvent('OnVendorRoleUpdated',['0']); ");
                    }
                    else
                    {
                        RegisterJavaScript("EventManager.RaiseEvent('OnUserRoleUpdated',['0']); ");
                    }
                }
            }
        }

        /// <summary>
        /// Runs for every grid item, header and edit rows included, so each control lookup is
        /// checked for null; which controls exist depends on the item's type and mode.
        /// </summary>
        protected void RadGrid4_ItemDataBound(object sender, GridItemEventArgs e)
        {
            RadCalendar rc1 = (RadCalendar)e.Item.FindControl("RadCalendar1");
            RadCalendar rc2 = (RadCalendar)e.Item.FindControl("RadCalendar2");
            CheckBox cb = (CheckBox)e.Item.FindControl("CheckBox1");
            LinkButton lk1 = (LinkButton)e.Item.FindControl("btnSaveAllRolesVendor");
            ImageButton ib = (ImageButton)e.Item.FindControl("ImageButton1");
            if (lk1 != null)
            {
                // The save-all link is shown only when the control was initialized for a vendor.
                lk1.Visible = (System.Convert.ToBoolean(hdIsVendor.Value));
            }
            if (cb != null)
            {
                // Cell index 8 is read as the SELECTED column, and its trimmed text must be
                // exactly "true" as written by BindGrid.
                if (e.Item.Cells[8].Text.Trim() == "true")
                {
                    cb.Checked = true;
                }
                else //hide the edit button of unselected rows
                {
                    if (ib != null)
                    {
                        ib.Visible = false;
                    }
                }
            }
            // Both calendars exist only in the edit form, so this block handles the row being
            // edited and expects the checkbox to be present there too.
            if (rc1 != null && rc2 != null)
            {
                rc1.Skin = Skin(false, false);
                rc2.Skin = Skin(false, false);

                //Checked and locked in edit mode
                cb.Checked = true;
                cb.Enabled = false;

                //Bind the role for calendar
                int iRoleID = System.Convert.ToInt32(RadGrid1.MasterTableView.DataKeyValues[e.Item.DataSetIndex]["ID"]);
                int iUserID = System.Convert.ToInt32(hdUserID.Value);
                int iProjectID = System.Convert.ToInt32(hdProjectID.Value);

                // The role ID above comes from the grid's data keys at the item's dataset index,
                // so ID must be one of the data key values. This fetches the single link for this
                // user, project and role.
                UserProjectRoleLink oUserProjectRole = UserProjectRoleLinkList.FindObject(iUserID, iProjectID, iRoleID, this.UserID);

                rc1.FocusedDate = oUserProjectRole.StartDate;
                rc1.SelectedDate = oUserProjectRole.StartDate;

                // An end date of DateTime.MinValue stands for no end date; the calendar then
                // focuses on the Globals.TimeZoneOffSet value, while SelectedDate still receives
                // MinValue.
                if (oUserProjectRole.EndDate == DateTime.MinValue)
                {
                    rc2.FocusedDate = Globals.TimeZoneOffSet;
                }
                else
                {
                    rc2.FocusedDate = oUserProjectRole.EndDate;
                }
                rc2.SelectedDate = oUserProjectRole.EndDate;
            }

            ImageButton imgbtnClose = (ImageButton)e.Item.FindControl("ImageButtonClose");
            if (imgbtnClose != null)
            {
                // The close icon path is built from the page's current theme, so the icon changes
                // with the theme.
                imgbtnClose.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Close24.gif", Page.Theme);

            }
        }

        /// <summary>
        /// Leaves edit mode and rebinds, so calendar changes that were not submitted are dropped.
        /// </summary>
        protected void RadGrid4_CancelCommand(object source, GridCommandEventArgs e)
        {
            e.Item.Edit = false;
            BindGrid(true);
        }

        /// <summary>
        /// Every command needs both calendars, so a command raised from a row without the edit form
        /// returns at once. When an end date is set it must fall strictly after the start: an end
        /// equal to the start brings the equal-date alert, an earlier end the end-before alert, and
        /// nothing changes in either case. After that, CommandName picks the action.
        /// </summary>
        protected void RadGrid4_ItemCommand(object source, GridCommandEventArgs e)
        {
            RadCalendar rc1 = (RadCalendar)e.Item.FindControl("RadCalendar1");
            RadCalendar rc2 = (RadCalendar)e.Item.FindControl("RadCalendar2");

            if (rc1 != null && rc2 != null)
            {
                if (rc2.SelectedDate != DateTime.MinValue)
                {
                    //Don't allow EndDate < StartDate
                    if (rc2.SelectedDate.CompareTo(rc1.SelectedDate) < 0)
                    {
                        Alert(GetLocalResourceObject("AlertEndBefore").ToString());
                        return;
                    }
                        //Don't allow Enddate = StartDate
                    else if (rc2.SelectedDate.CompareTo(rc1.SelectedDate) == 0) 
                    {
                        Alert(GetLocalResourceObject("AlertEndEqual").ToString());
                        return;
                    }
                }
            }
            else
            {
                return;
            }
            //NOEND DATE
            if (e.CommandName == "SetNoEndDate")
            {
                // Only the calendar is cleared here; the stored link changes only when a later
                // update command is posted.
                rc2.SelectedDate = DateTime.MinValue;
                rc2.FocusedDate = Globals.TimeZoneOffSet;

            }
            else if (e.CommandName == "updateonlyvendor")
            {
                // Applies this row's start and end dates to every link in the project's vendor or
                // internal set whose user has the same unit as the edited user. Links for all
                // roles are updated, not only the role of this row.
                int iUserID = System.Convert.ToInt32(hdUserID.Value);
                int iProjectID = System.Convert.ToInt32(hdProjectID.Value);

                UserProjectRoleLinkList roleList = new UserProjectRoleLinkList(this.UserID);
                if (System.Convert.ToBoolean(hdIsVendor.Value))
                {
                    roleList.LoadVendorRoles(iProjectID);
                }
                else
                {
                    roleList.LoadInternalRoles(iProjectID);
                }

                foreach (UserProjectRoleLink roleLink in roleList)
                {
                    // GetUnitID is called twice for each link, once for the link's user and once
                    // for the edited user.
                    if (BeldeRen.User.GetUnitID(roleLink.UserID) == BeldeRen.User.GetUnitID(iUserID))
                    {
                        roleLink.Copy();
                        roleLink.UpdateTime = Globals.TimeZoneOffSet;
                        roleLink.UpdateUserID = this.UserID;
                        roleLink.StartDate = rc1.SelectedDate;
                        roleLink.EndDate = rc2.SelectedDate;
                    }
                }
                // Closes the editor, rebinds, and raises the updated event for the client page.
                e.Item.Edit = false;
                BindGrid(true);
                RaiseUpdateEvent();
            }
            else if (e.CommandName == "updateall" || e.CommandName == "updateonlyuser")
            {
                // updateall applies the dates to every link in the set whatever its user or role;
                // updateonlyuser limits that to the edited user's links, across all of that user's
                // roles.
                int iUserID = System.Convert.ToInt32(hdUserID.Value);
                int iProjectID = System.Convert.ToInt32(hdProjectID.Value);

                UserProjectRoleLinkList roleList = new UserProjectRoleLinkList(this.UserID);
                if (System.Convert.ToBoolean(hdIsVendor.Value))
                {
                    roleList.LoadVendorRoles(iProjectID);
                }
                else
                {
                    roleList.LoadInternalRoles(iProjectID);
                }

                foreach (UserProjectRoleLink roleLink in roleList)
                {
                    if ((e.CommandName == "updateall") || ((e.CommandName == "updateonlyuser") && (roleLink.UserID == iUserID)))
                    {
                        roleLink.Copy();
                        roleLink.UpdateTime = Globals.TimeZoneOffSet;
                        roleLink.UpdateUserID = this.UserID;
                        roleLink.StartDate = rc1.SelectedDate;
                        roleLink.EndDate = rc2.SelectedDate;
                    }
                }
                e.Item.Edit = false;
                BindGrid(true);
                RaiseUpdateEvent();
            }
            else if (e.CommandName == "updateroleuser")
            {
                // Applies the dates to every user's link for this row's role within the vendor or
                // internal set.
                int iUserID = System.Convert.ToInt32(hdUserID.Value);
                int iProjectID = System.Convert.ToInt32(hdProjectID.Value);
                int iRoleID = System.Convert.ToInt32(RadGrid1.MasterTableView.DataKeyValues[e.Item.DataSetIndex]["ID"]);

                UserProjectRoleLinkList roleList = new UserProjectRoleLinkList(this.UserID);
                if (System.Convert.ToBoolean(hdIsVendor.Value))
                {
                    roleList.LoadVendorRoles(iProjectID);
                }
                else
                {
                    roleList.LoadInternalRoles(iProjectID);
                }

                foreach (UserProjectRoleLink roleLink in roleList)
                {
                    if (roleLink.RoleID == iRoleID)
                    {
                        roleLink.Copy();
                        roleLink.StartDate = rc1.SelectedDate;
                        roleLink.EndDate = rc2.SelectedDate;
                        roleLink.UpdateTime = Globals.TimeZoneOffSet;
                        roleLink.UpdateUserID = this.UserID;
                    }
                }
                e.Item.Edit = false;
                BindGrid(true);
                RaiseUpdateEvent();
            }
            else if (e.CommandName == "update")
            {
                // Updates only the single link for this user, project and role. When no link is
                // found the command ends without leaving edit mode or rebinding.
                int iRoleID = System.Convert.ToInt32(RadGrid1.MasterTableView.DataKeyValues[e.Item.DataSetIndex]["ID"]);

                UserProjectRoleLink oUserProjectRole = UserProjectRoleLinkList.FindObject(System.Convert.ToInt32(hdUserID.Value), System.Convert.ToInt32(hdProjectID.Value), iRoleID, this.UserID);

                if (oUserProjectRole == null)
                {
                    return;
                }

                oUserProjectRole.Copy();
                oUserProjectRole.StartDate = rc1.SelectedDate;
                oUserProjectRole.EndDate = rc2.SelectedDate;
                oUserProjectRole.UpdateTime = Globals.TimeZoneOffSet;
                oUserProjectRole.UpdateUserID = this.UserID;
                e.Item.Edit = false;
                BindGrid(true);
                RaiseUpdateEvent();
            }
        }

        /// <summary>
        /// Emits the vendor or user updated event so that listeners on the client page can refresh.
        /// </summary>
        private void RaiseUpdateEvent()
        {
            if (System.Convert.ToBoolean(hdIsVendor.Value))
            {
                RegisterJavaScript("EventManager.RaiseEvent('OnVendorRoleUpdated',['0']); ");
            }
            else
            {
                RegisterJavaScript("EventManager.RaiseEvent('OnUserRoleUpdated',['0']); ");
            }
        }

        protected void RadGrid4_UpdateCommand(object source, GridCommandEventArgs e)
        {

        }

        /// <summary>
        /// Rebinds first with edit items cleared and then marks the clicked item for editing, so
        /// only one row is in edit mode at a time.
        /// </summary>
        protected void RadGrid4_EditCommand(object source, GridCommandEventArgs e)
        {
            BindGrid(true);
            e.Item.Edit = true;
            ImageButton imgbtnClose = (ImageButton)e.Item.FindControl("ImageButtonClose");
            if (imgbtnClose != null)
            {
                imgbtnClose.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Close24.gif", Page.Theme);
            }
        }

        /// <summary>
        /// Removes the link through the list's static Remove; when it returns false, a localized
        /// alert is shown and the grid is rebound by the caller as usual.
        /// </summary>
        private void Delete(int iRoleID)
        {
            int iUserID = System.Convert.ToInt32(hdUserID.Value);
            int iProjectID = System.Convert.ToInt32(hdProjectID.Value);

            if (!UserProjectRoleLinkList.Remove(iUserID, iProjectID, iRoleID, this.UserID))
            {
                RegisterJavaScript(string.Format("alert(\"{0}\");", GetLocalResourceObject("LabelRoleNotDelete").ToString()));
            }
        }

        /// <summary>
        /// The project ID is passed only to LoadByUser, and Add then receives the user and role
        /// IDs, so the load must come before the add.
        /// </summary>
        private void Add(int iRoleID)
        {
            int iUserID = System.Convert.ToInt32(hdUserID.Value);
            int iProjectID = System.Convert.ToInt32(hdProjectID.Value);

            UserProjectRoleLinkList oUserProjectRoleList = new UserProjectRoleLinkList(this.UserID);
            oUserProjectRoleList.LoadByUser(iUserID, iProjectID);

            oUserProjectRoleList.Add(iUserID, iRoleID);
        }
    }
}
