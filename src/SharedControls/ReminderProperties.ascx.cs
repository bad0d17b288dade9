/*
 * Lists, creates, edits, deletes and rolls back reminders that belong to a heading, project or
 * inspection, inside a page that hosts this user control. One Initialize overload opens a single
 * reminder straight into the editor, and the other shows the reminder grid. InitPage resolves the
 * project ID and InitEditor fills the assignment drop-downs, so both must run before Edit.
 * Postback handlers do not keep in-memory state: they rebuild the owner and reminder from the
 * hidden fields ObjectType, ObjectID, UserContextID, Project_ID, SelectedID and SelectedHistID.
 * Client script posts commands through hdButtonAction as "COMMAND|argument", and
 * ButtonAction_Click dispatches them. Save, delete, rollback and each user-link change first call
 * Add on a ReminderHistories built for the current reminder.
 */
namespace SharedControls
{
    #region Namespaces

    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Threading;

    using Telerik.Web.UI;

    using BeldeRen;
    using BeldeRen.BaseClasses;
    using BeldeRen.Utils;

    #endregion

    public partial class ReminderProperties : BaseUserControl
    {


        #region Properties

        /// <summary>
        /// Stands for "no date". Every date check in this control compares against it, so a
        /// reminder date equal to DateTime.MinValue counts as unset and its label shows "-".
        /// </summary>
        protected DateTime DateNull = DateTime.MinValue;

        /// <summary>
        /// Plain field, so it does not survive a postback. Each handler that needs a reminder list
        /// builds a new one inside the same request.
        /// </summary>
        private ReminderList oReminderList;

        #endregion

        #region Page Events

        /// <summary>
        /// Runs on every request, postbacks included. Skins, picker cultures and theme icon URLs
        /// are therefore reapplied each time, while the history button and the delete confirmations
        /// are set only on the first load.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            ReminderGrid.Skin = Skin(false, false);
            RadDatePicker1.Skin = Skin(false, false);
            RadDatePicker1.Calendar.Skin = Skin(false, false);
            RadDatePicker2.Skin = Skin(false, false);
            RadDatePicker2.Calendar.Skin = Skin(false, false);
            RadGrid1.Skin = Skin(false, false);
            RadGrid2.Skin = Skin(false, false);
            RadgridReminderHistory.Skin = Skin(false, true);

            // The pickers read and show dates in the request thread's culture, the same culture
            // whose number format feeds the client key filters in InitEditor.
            RadDatePicker1.Culture = Thread.CurrentThread.CurrentCulture;
            RadDatePicker2.Culture = Thread.CurrentThread.CurrentCulture;

            // Icon paths are built from Page.Theme, so each button image comes from the active
            // theme's treeicons folder, for example
            // ~/App_Themes/{theme}/img/icons/treeicons/Save24.gif.
            btnSaveChange1.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Save24.gif", Page.Theme);
            btnClose1.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Close24.gif", Page.Theme);
            btnDelete1.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete24.gif", Page.Theme);

            btnSaveChange.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Save24.gif", Page.Theme);
            btnClose.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Close24.gif", Page.Theme);
            btnDelete.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete24.gif", Page.Theme);

            btnRollBack.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Left24.gif", Page.Theme);
            btnCloseHist.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Close24.gif", Page.Theme);

            
            // Web control attributes are kept in view state, so the confirm handlers added here
            // stay on the delete buttons after later postbacks.
            if (!Page.IsPostBack)
            {
                btnReminderHistory.Visible = Globals.ShowHistory;

                User cUser = new User(UserID, "");
                bool isVendor = cUser.isVendor;
                 // The handler returns the result of confirm(). Choosing Cancel returns false, and
                 // the image button does not post back.
                 btnDelete.Attributes.Add("onClick", "return confirm('" + GetLocalResourceObject("LabelMsg.DeleteReminder").ToString() + "')");
                 btnDelete1.Attributes.Add("onClick", "return confirm('" + GetLocalResourceObject("LabelMsg.DeleteReminder").ToString() + "')");
                }
            }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Turns the owner object into a project ID and stores it in Project_ID before InitEditor
        /// runs, because InitEditor and most later methods convert that hidden value. For example,
        /// a Heading whose ProjectID is 42 stores "42", and a Project stores its own ID.
        /// </summary>
        private void InitPage(BaseObject obj)
        {
            PanelHistoryMain.Visible = false;
            int ProjectID = 0;

            // The switch matches the exact runtime type name. Any other type leaves ProjectID at
            // 0, and 0 is what gets written to Project_ID.
            switch (obj.GetType().ToString())
            {
                case "BeldeRen.Heading":
                    Heading objHeading = (Heading)obj;
                    ProjectID = objHeading.ProjectID;
                    break;
                case "BeldeRen.Project":
                    Project objProject = (Project)obj;
                    ProjectID = objProject.ID;
                    break;
                case "BeldeRen.Inspection":
                    Inspection i = (Inspection)obj;
                    ProjectID = i.ProjectID;
                    break;
            }
            Project_ID.Value = ProjectID.ToString();
            InitEditor();
        }

        /// <summary>
        /// Fills four assignment drop-downs: internal users, internal roles, vendor roles and
        /// vendors. A vendor user only sees vendor roles and vendors from their own unit. Each list
        /// ends with a placeholder of value "0" at index 0. The method also sets labels by project
        /// type and attaches client handlers to the numeric boxes and to the mode switches.
        /// </summary>
        private void InitEditor()
        {
            // Two separate lists are loaded, because one is reduced to distinct users and the
            // other to distinct roles, and each is sorted on the field it shows.
            UserProjectRoleLinkList roleLinkList = GetUserProjectRoleLinkList(false);
            roleLinkList.SortField = "fullName";
            roleLinkList.SortOrder = BeldeRen.SortOrder.ASC;
            roleLinkList.Sort();
            roleLinkList.FilterDuplicateUsers();
            ddlUsers.DataTextField = "fullName";
            ddlUsers.DataValueField = "UserID";
            ddlUsers.DataSource = roleLinkList;
            ddlUsers.DataBind();
            // Value "0" marks "nothing chosen". btnSaveChange_Click only copies a selected value
            // greater than 0 onto the reminder, so leaving the placeholder keeps the reminder's
            // stored role or user.
            ddlUsers.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelMsg.SelectUser").ToString(), "0"));
            ddlUsers.SelectedIndex = 0;

            UserProjectRoleLinkList roleList = GetUserProjectRoleLinkList(false);
            roleList.SortField = "RoleName";
            roleList.SortOrder = BeldeRen.SortOrder.ASC;
            roleList.Sort();
            roleList.FilterDuplicateRoles();
            ddlRoles.DataTextField = "RoleName";
            ddlRoles.DataValueField = "RoleID";
            ddlRoles.DataSource = roleList;
            ddlRoles.DataBind();
            ddlRoles.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelMsg.SelectRole").ToString(), "0"));
            ddlRoles.SelectedIndex = 0;

            // Sorted by RoleName so that equal role names sit next to each other, which the
            // duplicate skip in the vendor branch below relies on.
            UserProjectRoleLinkList vendorLinkRoleList = GetUserProjectRoleLinkList(true);
            vendorLinkRoleList.FilterDuplicateRoles();
            vendorLinkRoleList.SortField = "RoleName";
            vendorLinkRoleList.SortOrder = BeldeRen.SortOrder.ASC;
            vendorLinkRoleList.Sort();

            // For a vendor user, a role is kept only when the user on that link is in the same
            // unit as the current user. Unit IDs are compared through BeldeRen.User.GetUnitID and
            // a User built for each entry.
            if (BeldeRen.User.isVendorUser(UserID))
            {
                int i = 0;
                string roleName = string.Empty;

                foreach (UserProjectRoleLink current in vendorLinkRoleList)
                {
                    BeldeRen.User tempUser = new BeldeRen.User(current.UserID, "");
                    if (BeldeRen.User.GetUnitID(UserID) == tempUser.UnitID)
                    {
                        // Only the last inserted name is remembered. Because the list is sorted by
                        // RoleName, duplicates are adjacent: roles A, A, B insert A at 0 and B at
                        // 1.
                        if (current.RoleName != roleName)
                        {
                            ListItem item = new ListItem(current.RoleName, current.RoleID.ToString());
                            // Inserting at the running index i appends in sorted order. The
                            // placeholder inserted at index 0 later shifts these entries down by
                            // one.
                            ddlVendorRoles.Items.Insert(i, item);
                            roleName = current.RoleName;
                            i++;
                        }
                    }
                }
            }
            else
            {
                // Non-vendor users get every vendor role from the list through normal data
                // binding.
                ddlVendorRoles.DataTextField = "RoleName";
                ddlVendorRoles.DataValueField = "RoleID";
                vendorLinkRoleList.FilterDuplicateRoles();
                ddlVendorRoles.DataSource = vendorLinkRoleList;
                ddlVendorRoles.DataBind();
            }

            // The vendor users are loaded once for the project held in Project_ID and feed both
            // branches below.
            Users vendorUserList = new Users(this.UserID);
            vendorUserList.LoadVendorUsersWithRoleOnProject(0, System.Convert.ToInt32(Project_ID.Value));

            // The same unit filter as for vendor roles: a vendor user only sees vendors whose
            // UnitID equals their own.
            if (BeldeRen.User.isVendorUser(UserID))
            {
                int i = 0;

                foreach (User current in vendorUserList)
                {
                    if (BeldeRen.User.GetUnitID(UserID) == current.UnitID)
                    {
                        ListItem item = new ListItem(current.fullNameandUnitName, current.ID.ToString());
                        ddlVendors.Items.Insert(i, item);
                        i++;
                    }
                }
            }
            else
            {
                ddlVendors.DataTextField = "fullNameandUnitName";
                ddlVendors.DataValueField = "ID";
                ddlVendors.DataSource = vendorUserList;
                ddlVendors.DataBind();
            }

            ListItem item1 = new ListItem();
            // For project type 3, Label37 and the vendor placeholder get one set of resource
            // texts. Other types also change Label12 and use the alternative texts.
            if (Project.GetProjectTypeID(Convert.ToInt32(Project_ID.Value)) == 3)
            {
                this.Label37.Text = GetLocalResourceObject("Label37Resource1.Text").ToString();
                item1 = new ListItem(GetLocalResourceObject("LabelMsg.SelectVendor").ToString(), "0");
            }
            else
            {
                this.Label12.Text = GetLocalResourceObject("Label12Resource1.Text2").ToString();
                this.Label37.Text = GetLocalResourceObject("LabelMsg.SelectVendorToRemind").ToString();
                item1 = new ListItem(GetLocalResourceObject("LabelMsg.SelectVendor1").ToString(), "0");
            }
            // The placeholders are added after both the vendor and non-vendor branches, so each
            // stays at index 0 whichever path filled the list.
            ddlVendorRoles.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelMsg.SelectRole").ToString(), "0"));
            ddlVendorRoles.SelectedIndex = 0;

            ddlVendors.Items.Insert(0, item1);

            this.RowAlarmDate.Visible = true;
            this.Row13.Visible = true;

            // The client filter vNumbers receives the culture's currency decimal separator. Only
            // txtPenalty passes true as the second argument. Server-side, the other boxes are
            // still parsed with Convert.ToInt32 when saving.
            txtPercentageCompleted.Attributes.Add("onKeyPress", "javascript:return vNumbers('" + System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + "',false, false,this.value, event)");
            txtRelativeDays.Attributes.Add("onKeyPress", "javascript:return vNumbers('" + System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + "',false, false,this.value, event)");
            txtExDays.Attributes.Add("onKeyPress", "javascript:return vNumbers('" + System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + "',false, false,this.value, event)");
            txtPenalty.Attributes.Add("onKeyPress", "javascript:return vNumbers('" + System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + "',true, false,this.value, event)");
            txtRepeatInternalDays.Attributes.Add("onKeyPress", "javascript:return vNumbers('" + System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + "',false, false,this.value, event)");
            // Both item date panels start hidden. They are only shown when a grid row with dates
            // is selected through RADGRID1ROWSELECTED or RADGRID2ROWSELECTED.
            PanelDateGrid1.Visible = false;
            PanelDateGrid2.Visible = false;
            // These client functions run when the user switches between relative and calendar
            // mode, or between contract and delivery.
            this.RelativeDays.Attributes.Add("onclick", "RelativeDaysCHK_Click();");
            this.CalendarDate.Attributes.Add("onclick", "CalendarCHK_Click();");
            this.rbtContract.Attributes.Add("onclick", "rbtContract_Click();");
            this.rbtDelivery.Attributes.Add("onclick", "rbtDelivery_Click();");
            string sRemoveMessage = string.Format("javascript:if(confirm('" + this.GetStringFromResource("Label.RemoveAttachment") + "'))AttachmentToRemove();");
        }

        /// <summary>
        /// Direct-edit entry point. hdShowGrid "false" makes btnClose_Click call the client Close()
        /// instead of returning to a grid. ObjectID and ObjectType are set before InitPage, and
        /// InitPage runs before Edit, because Edit reads Project_ID and selects values in the
        /// drop-downs InitPage fills.
        /// </summary>
        public void Initialize(BaseObject obj, int UserContextID, int ReminderID)
        {
            hdShowGrid.Value = "false";
            ObjectID.Value = obj.ID.ToString();
            ObjectType.Value = obj.GetType().ToString();
            this.UserContextID.Value = UserContextID.ToString();
            InitPage(obj);
            SelectedID.Value = ReminderID.ToString();
            RowReminderGrid.Visible = false;
            Reminder r = new Reminder(ReminderID, "");
            Edit(r);
        }

        /// <summary>
        /// Grid entry point. The grid is bound from the passed object directly, so the hidden
        /// ObjectID and ObjectType values written afterwards are only needed by later postbacks
        /// through GetObject. The editor stays hidden until a row is clicked or a reminder is
        /// added.
        /// </summary>
        public void Initialize(BaseObject obj, int UserContextID)
        {
            this.UserContextID.Value = UserContextID.ToString();
            InitPage(obj);
            RowReminderGrid.Visible = true;

            BindGrid(obj);

            PanelEdit.Visible = false;

            ObjectID.Value = obj.ID.ToString();
            ObjectType.Value = obj.GetType().ToString();
            this.UserContextID.Value = UserContextID.ToString();
        }

        /// <summary>
        /// Binds the reminders of the given owner with the logged-in UserID, whereas refresh and
        /// btnAddReminder_Click build their lists with the UserContextID hidden value.
        /// </summary>
        private void BindGrid(BaseObject obj)
        {
            ReminderList reminderList = new ReminderList(obj, this.UserID, true, Convert.ToInt32(Project_ID.Value));
            ReminderGrid.DataSource = reminderList;
            ReminderGrid.DataBind();
        }

        /// <summary>
        /// Creates the reminder through ReminderList.Add and stores its ID in SelectedID. Every
        /// later save, delete or history action reloads the reminder from SelectedID.
        /// </summary>
        protected void btnAddReminder_Click(object sender, System.EventArgs e)
        {
            PanelHistoryMain.Visible = false;
            RowReminderGrid.Visible = false;
            oReminderList = new ReminderList(GetObject(), Convert.ToInt32(UserContextID.Value), true, Convert.ToInt32(Project_ID.Value));
            Reminder r = oReminderList.Add();
            SelectedID.Value = r.ID.ToString();
            Edit(r);
        }

        /// <summary>
        /// Base date for every relative-day calculation: the project's SubmitByDate for project
        /// type 3, otherwise its AwardedDate. If that date is base day D, RelativeDays 10 gives a
        /// due date of D+10 when saving. Edit hides relative mode when this returns DateNull.
        /// </summary>
        protected DateTime GetDateToRelative()
        {
            DateTime dtTemp = DateNull;
            Project pj = new Project(Convert.ToInt32(Project_ID.Value), "");
            if (Project.GetProjectTypeID(Convert.ToInt32(Project_ID.Value)) == 3)
            {
                dtTemp = pj.SubmitByDate;
            }
            else
            {
                dtTemp = pj.AwardedDate;
            }
            return dtTemp;
        }

        /// <summary>
        /// Copies a reminder into the editor. It picks relative or calendar layout from
        /// RelativeDays, derives the alarm offset, fills the pickers, shows or hides fields by
        /// project type, reselects stored assignments, and fills audit labels, user lists,
        /// attachments and item grids. Callers must have run InitPage first.
        /// </summary>
        private void Edit(Reminder reminder)
        {
            PanelEdit.Visible = true;
            // The role and user lists are reset to their placeholders first, so a stored ID that
            // cannot be selected below leaves the placeholder rather than the previous reminder's
            // choice.
            ddlRoles.SelectedIndex = 0;
            ddlUsers.SelectedIndex = 0;
            PanelEdit.Visible = true;
            txtName.Text = reminder.Name;
            txtDescription.Text = reminder.Description;
            txtRepeatInternalDays.Text = reminder.RepeatIntervalDays.ToString();
            txtPercentageCompleted.Text = reminder.PercentageCompleted.ToString();
            txtPenalty.Text = reminder.Penalty.ToString();
            this.txtNotes.Text = reminder.Notes;
            this.btnReminderHistory.Text = GetLocalResourceObject("btnReminderHistoryResource1.Text").ToString();
            new Project(Convert.ToInt32(Project_ID.Value), "");
            // Without a base date, relative days would count from DateTime.MinValue, so the
            // relative option is hidden.
            if (this.GetDateToRelative() == this.DateNull)
            {
                this.RelativeDays.Visible = false;
            }
            // A non-zero RelativeDays selects relative layout. A reminder saved with 0 relative
            // days opens in calendar layout. isContractRelated then picks the contract or the
            // delivery view.
            if (reminder.RelativeDays != 0)
            {
                this.RelativeDays.Checked = true;
                this.CalendarDate.Checked = false;
                this.Row10.Visible = false;
                this.RowAlarmDate.Visible = false;
                this.DateRow.Visible = false;
                if (!reminder.isContractRelated)
                {
                    this.ShowRelativeDelivery();
                }
                else
                {
                    this.ShowRelativeContract();
                }
            }
            else
            {

                this.RelativeDays.Checked = false;
                this.CalendarDate.Checked = true;
                this.Row11.Visible = false;
                this.Row13.Visible = false;
                this.RowAlarmDate.Visible = true;
                this.DateRow.Visible = true;
                this.Row10.Visible = false;
                this.Row15.Visible = false;
                this.Row16.Visible = false;
            }
            // The same stored number fills the contract box and the delivery due box, because both
            // modes save their offset into RelativeDays.
            this.txtRelativeDays.Text = Convert.ToString(reminder.RelativeDays);
            this.txtDueDel.Text = Convert.ToString(reminder.RelativeDays);
            // With an alarm date, the offset shown is whole days from the base date, truncated by
            // TimeSpan.Days: alarm at D+5 12:00 shows 5. Without one, the stored RelativeAlarmDays
            // is shown.
            if (reminder.AlarmTime != DateNull)
            {
                TimeSpan ExDays1 = reminder.AlarmTime.Subtract(this.GetDateToRelative());
                this.txtExDays.Text = ExDays1.Days.ToString();
            }
            else
            {
                this.txtExDays.Text = Convert.ToString(reminder.RelativeAlarmDays);
            }




            // Unset alarm and due dates fall back to Globals.TimeZoneOffSet, so the pickers always
            // open on a concrete date. Calendar-mode saves then take whatever the picker holds.
            if (reminder.AlarmTime != System.DateTime.MinValue && reminder.AlarmTime != this.DateNull)
            {
                RadDatePicker2.FocusedDate = reminder.AlarmTime;
                RadDatePicker2.SelectedDate = reminder.AlarmTime;
            }
            else
            {
                this.RadDatePicker2.FocusedDate = Globals.TimeZoneOffSet;
                this.RadDatePicker2.SelectedDate = Globals.TimeZoneOffSet;
            }

            if (reminder.DueDate != System.DateTime.MinValue && reminder.DueDate != this.DateNull)
            {
                RadDatePicker1.FocusedDate = reminder.DueDate;
                RadDatePicker1.SelectedDate = reminder.DueDate;
            }
            else
            {
                this.RadDatePicker1.FocusedDate = Globals.TimeZoneOffSet;
                this.RadDatePicker1.SelectedDate = Globals.TimeZoneOffSet;
            }
          
            // Completed is stored as a date. DateTime.MinValue means not completed.
            this.ckCompleted.Checked = reminder.Completed.CompareTo(System.DateTime.MinValue) == 0 ? false : true;
            // Project type 3 hides the note, attachment, penalty, public, acceptance and
            // assignment rows. Their values are not loaded into the form for that type.
            if (Project.GetProjectTypeID(Convert.ToInt32(Project_ID.Value)) == 3)
            {
                RowNote.Visible = false;
                RowAttachment.Visible = false;
                RowPenalty.Visible = false;
                RowPublic.Visible = false;
                RowAcceptance.Visible = false;
                RowUser.Visible = false;
                RowUserRole.Visible = false;
                RowCustomer.Visible = false;
                RowCustomerRole.Visible = false;
            }
            else
            {
                RowNote.Visible = true;
                RowAttachment.Visible = true;
                RowPenalty.Visible = true;
                RowPublic.Visible = true;
                RowAcceptance.Visible = true;
                RowUser.Visible = true;
                RowUserRole.Visible = true;
                RowCustomer.Visible = true;
                RowCustomerRole.Visible = true;
                ckPublic.Checked = reminder.isPublic;
                // Setting DropDownList.SelectedValue to a value not in the list throws
                // ArgumentOutOfRangeException. Each assignment is wrapped so that a role, user or
                // vendor no longer offered keeps the current selection instead of failing the
                // page.
                try
                {
                    if (reminder.RoleID > 0)
                        this.ddlRoles.SelectedValue = reminder.RoleID.ToString();
                    else
                        this.ddlRoles.SelectedIndex = 0;
                }
                catch
                { }
                try
                {

                    if (reminder.UserID > 0)
                        this.ddlUsers.SelectedValue = reminder.UserID.ToString();
                    else
                        this.ddlUsers.SelectedIndex = 0;
                }
                catch
                { }
                try
                {
                    if (reminder.VendorRoleID > 0)
                        this.ddlVendorRoles.SelectedValue = reminder.VendorRoleID.ToString();
                    else
                        this.ddlVendorRoles.SelectedIndex = 0;
                }
                catch
                { }
                try
                {
                    if (reminder.VendorID > 0)
                        this.ddlVendors.SelectedValue = reminder.VendorID.ToString();
                    else
                        this.ddlVendors.SelectedIndex = 0;
                }
                catch
                { }

                // Acceptance is stored as the localized text written by btnSaveChange_Click. Text
                // equal to the "Accepted" resource checks Accepted, any other non-empty text
                // checks Rejected, and empty text leaves both radio buttons as they were.
                if (reminder.Acceptance.Length > 0)
                {
                    if (reminder.Acceptance.CompareTo(GetLocalResourceObject("LabelMsg.Accepted").ToString()) == 0)
                        this.Accepted.Checked = true;
                    else
                        this.Rejected.Checked = true;
                }
            }

            // Rebinds the candidate users and the users linked to this reminder, whose ID is
            // already in SelectedID.
            this.BindUserLists();

            // Audit labels look up user names by ID and format dates as "dd MMM yyyy" in the
            // current culture. Dates equal to DateNull show "-".
            lblDetail1.Text = GetLocalResourceObject("LabelMsg.CreatedBy").ToString() + " " + new User(reminder.CreatorID, "").Name;

            string date = (reminder.CreateDate != DateNull) ? reminder.CreateDate.ToString("dd MMM yyyy") : "-";
            lblDetail2.Text = GetLocalResourceObject("LabelMsg.CreatedOn").ToString() + " " + date;

            lblDetail5.Text = GetLocalResourceObject("LabelMsg.UpdatedBy").ToString() + " " + new User(reminder.UpdateUserID, "").Name;
            date = (reminder.UpdateDate != DateNull) ? reminder.UpdateDate.ToString("dd MMM yyyy") : "-";
            lblDetail6.Text = GetLocalResourceObject("LabelMsg.UpdatedOn").ToString() + " " + date;

            date = (reminder.LastSent != DateNull) ? reminder.LastSent.ToString("dd MMM yyyy") : "-";
            lblDetail3.Text = GetLocalResourceObject("LabelMsg.LastSent").ToString() + " " + date;

            date = (reminder.Completed != DateNull) ? reminder.Completed.ToString("dd MMM yyyy") : "-";
            lblDetail4.Text = GetLocalResourceObject("LabelMsg.CompletedOn").ToString() + " " + date;
        
            // Attachments are loaded for this reminder ID before binding. The uploader gets the
            // same ID and this control's ClientID.
            reminder.Attachments.LoadReminderAttachments(reminder.ID);
            rptAttachments.DataSource = reminder.Attachments;
            rptAttachments.DataBind();
            FileUploader1.Initialize(reminder.ID, GetLocalResourceObject("LabelUploadFile").ToString(),this.ClientID, AttachmentType.ReminderAttachment);
            this.BindItemstoGrid();
        }

        /// <summary>
        /// Links the user chosen in ListBoxUsers to the reminder in SelectedID. The existing links
        /// are checked first, and a duplicate only triggers the LabelUserInList message. Otherwise
        /// a history entry is added before the link, and the linked list is rebound.
        /// </summary>
        protected void btnAdd_Click(object sender, System.EventArgs e)
        {
            if (ListBoxUsers.SelectedIndex > -1)
            {
                // The list is built with the selected user's ID, and the loop below checks whether
                // any returned link already has that UserID.
                ReminderUserLinkList reminderUserLinkList = new ReminderUserLinkList(this.UserID, Convert.ToInt32(SelectedID.Value), Convert.ToInt32(ListBoxUsers.SelectedValue));
                bool infoExists = false;

                foreach (ReminderUserLink cRPLink in reminderUserLinkList)
                {
                    if (Convert.ToInt32(ListBoxUsers.SelectedValue) == cRPLink.UserID)
                    {
                        infoExists = true;
                        break;
                    }
                }

                if (!infoExists)
                {
                    ReminderHistories cReminderHistories = new ReminderHistories(Convert.ToInt32(SelectedID.Value), this.UserID, true);
                    cReminderHistories.Add();
                    reminderUserLinkList.Add();

                    this.BindReminderUserLinkList();
                }
                else
                {
                    this.RegisterJavaScript(GetLocalResourceObject("LabelUserInList").ToString());
                }
            }
        }

        /// <summary>
        /// Removes the link selected in ListBoxReminderUserLink. Its value is the link ID, not the
        /// user ID. A history entry is added first. A false result from ReminderUserLinkList.Remove
        /// shows the LabelCannotDelete message. In every case the list is rebound and Remove is
        /// disabled until another link is selected.
        /// </summary>
        protected void btnRemove_Click(object sender, System.EventArgs e)
        {
            if (ListBoxReminderUserLink.SelectedIndex > -1)
            {
                User pUser = new User(this.UserID, "");
                BusinessUnit bUnit = pUser.BusinessUnit;
                Project objProject = new Project(Convert.ToInt32(Project_ID.Value), this.UserID);
                if (ListBoxReminderUserLink.SelectedIndex != -1)
                {
                    ReminderHistories cReminderHistories = new ReminderHistories(Convert.ToInt32(SelectedID.Value), this.UserID, true);
                    cReminderHistories.Add();
                    bool isDeleted = ReminderUserLinkList.Remove(Convert.ToInt32(ListBoxReminderUserLink.SelectedValue));
                    if (!isDeleted)
                        this.RegisterJavaScript(GetLocalResourceObject("LabelCannotDelete").ToString());
                }
                this.BindReminderUserLinkList();
                btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Keeps the two list boxes exclusive: picking a candidate enables Add, clears the
        /// linked-user selection and disables Remove.
        /// </summary>
        protected void ListBoxUsers_SelectedIndexChanged1(object sender, System.EventArgs e)
        {
            btnAdd.Enabled = true;
            ListBoxReminderUserLink.SelectedIndex = -1;
            btnRemove.Enabled = false;
        }

        /// <summary>
        /// Vendor users get roles through LoadVendorRolesByLoggedInUser, others through
        /// LoadAllUserRoles, both for the project in Project_ID. The list box value is UserID,
        /// which btnAdd_Click links. DataBind runs after Sort, so the list box shows the order Sort
        /// leaves in the same list object.
        /// </summary>
        private void BindUserLists()
        {
            Project cProject = new Project(Convert.ToInt32(Project_ID.Value), "");
            UserProjectRoleLinkList userProjectRoleLinkList = new UserProjectRoleLinkList(this.UserID);
            if (BeldeRen.User.isVendorUser(UserID))
                userProjectRoleLinkList.LoadVendorRolesByLoggedInUser(cProject.ID);
            else
                userProjectRoleLinkList.LoadAllUserRoles(cProject.ID);
            userProjectRoleLinkList.FilterDuplicateUsers();
            ListBoxUsers.DataSource = userProjectRoleLinkList;
            ListBoxUsers.DataTextField = "fullNameWithCompany";
            ListBoxUsers.DataValueField = "UserID";

            userProjectRoleLinkList.SortOrder = BeldeRen.SortOrder.ASC;
            userProjectRoleLinkList.SortField = "fullName";
            userProjectRoleLinkList.Sort();

            ListBoxUsers.DataBind();
            this.BindReminderUserLinkList();
        }

        /// <summary>
        /// The mirror of ListBoxUsers_SelectedIndexChanged1: picking a linked user enables Remove,
        /// clears the candidate selection and disables Add.
        /// </summary>
        protected void ListBoxReminderUserLink_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnAdd.Enabled = false;
            ListBoxUsers.SelectedIndex = -1;
            btnRemove.Enabled = true;
        }

        /// <summary>
        /// Shows the users linked to the reminder in SelectedID. The value field is the link ID,
        /// which btnRemove_Click passes to ReminderUserLinkList.Remove.
        /// </summary>
        private void BindReminderUserLinkList()
        {
            ReminderUserLinkList reminderUserLinkList = new ReminderUserLinkList(this.UserID, Convert.ToInt32(SelectedID.Value), true);
            ListBoxReminderUserLink.DataSource = reminderUserLinkList;
            ListBoxReminderUserLink.DataTextField = "fullNameWithCompany";
            ListBoxReminderUserLink.DataValueField = "ID";
            ListBoxReminderUserLink.DataBind();
        }

        /// <summary>
        /// Returns a new list on each call for the project in Project_ID, using the UserContextID
        /// hidden value. isVendor only switches the option between AllUsers and
        /// VendorRolesForBLUnit.
        /// </summary>
        private UserProjectRoleLinkList GetUserProjectRoleLinkList(bool isVendor)
        {
            UserProjectRoleLinkList cPRoleList = null;
            if (!isVendor)
            {
                cPRoleList = new UserProjectRoleLinkList(Convert.ToInt32(UserContextID.Value), Convert.ToInt32(Project_ID.Value), true, UserProjectRoleLinkOption.AllUsers);
                
            }
            else
            {
                cPRoleList = new UserProjectRoleLinkList(Convert.ToInt32(UserContextID.Value), Convert.ToInt32(Project_ID.Value), true, UserProjectRoleLinkOption.VendorRolesForBLUnit);
            }

            return cPRoleList;
        }

        /// <summary>
        /// Does the same as ListBoxUsers_SelectedIndexChanged1: enables Add, clears the linked-user
        /// selection and disables Remove.
        /// </summary>
        protected void ListBoxReminderUserLink_SelectedIndexChanged1(object sender, System.EventArgs e)
        {
            btnAdd.Enabled = true;
            ListBoxReminderUserLink.SelectedIndex = -1;
            btnRemove.Enabled = false;
        }


        /// <summary>
        /// One item list feeds both grids. RadGrid1 rows set HGrid1, which the due-date part of a
        /// delivery save uses. RadGrid2 rows set HGrid2, which the alarm part uses.
        /// </summary>
        private void BindItemstoGrid()
        {
            HeadingHierarchies HC = GetItemHeading();
            RadGrid1.DataSource = HC;
            RadGrid1.DataBind();

            RadGrid2.DataSource = HC;
            RadGrid2.DataBind();
        }

        /// <summary>
        /// Rebuilds the owner on postback from the hidden type name and ID. An unmatched type name
        /// returns null, and that null is what the ReminderList constructors in this control
        /// receive. Inspection takes a different constructor form than Heading and Project.
        /// </summary>
        private BeldeRen.BaseClasses.BaseObject GetObject()
        {
            BeldeRen.BaseClasses.BaseObject obj = null;

            switch (ObjectType.Value)
            {
                case "BeldeRen.Heading":
                    obj = new Heading(Convert.ToInt32(ObjectID.Value), Convert.ToInt32(UserContextID.Value));
                    break;

                case "BeldeRen.Project":
                    obj = new Project(Convert.ToInt32(ObjectID.Value), Convert.ToInt32(UserContextID.Value));
                    break;

                case "BeldeRen.Inspection":
                    obj = new Inspection(Convert.ToInt32(ObjectID.Value), "", this.UserID);
                    break;
            }
            return obj;
        }

        /// <summary>
        /// Rebinds the grid for the owner rebuilt from the hidden fields and returns both
        /// assignment drop-downs to their placeholders.
        /// </summary>
        private void refresh()
        {
            ReminderList reminderList = new ReminderList(GetObject(), Convert.ToInt32(UserContextID.Value), true, Convert.ToInt32(Project_ID.Value));
            ReminderGrid.DataSource = reminderList;
            ReminderGrid.DataBind();
            this.ddlUsers.SelectedIndex = 0;
            this.ddlRoles.SelectedIndex = 0;
        }



        /// <summary>
        /// The button's own text is the toggle state: text equal to the open label shows the
        /// history panel, and any other text hides it. Edit resets the text to the open label, so
        /// opening another reminder starts closed. Histories are sorted newest UpdateDate first.
        /// </summary>
        protected void btnReminderHistory_Click(object sender, System.EventArgs e)
        {
            if (this.btnReminderHistory.Text == GetLocalResourceObject("btnReminderHistoryResource1.Text").ToString())
            {
                this.btnReminderHistory.Text = GetLocalResourceObject("CloseHistory").ToString();
                this.PanelHistoryMain.Visible = true;
                this.PanelHistory.Visible = false;
                ReminderHistories reminderHistories = new ReminderHistories(Convert.ToInt32(SelectedID.Value), Convert.ToInt32(UserContextID.Value), true);
                reminderHistories.SortField = "UpdateDate";
                reminderHistories.SortOrder = BeldeRen.SortOrder.DESC;
                reminderHistories.Sort();
                // With no history, the grid is hidden and Label22 shows the NoHistory text instead
                // of an empty grid.
                if (reminderHistories.Count == 0)
                {
                    this.Label22.Text = GetLocalResourceObject("LabelMsg.NoHistory").ToString();
                    this.RadgridReminderHistory.Visible = false;
                }
                else
                {
                    this.RadgridReminderHistory.Visible = true;
                    this.Label22.Text = GetLocalResourceObject("LabelMsg.History").ToString();
                    this.RadgridReminderHistory.DataSource = reminderHistories;
                    RadgridReminderHistory.DataBind();
                }
            }
            else
            {
                this.PanelHistoryMain.Visible = false;
                this.btnReminderHistory.Text = GetLocalResourceObject("btnReminderHistoryResource1.Text").ToString();
            }
        }

        /// <summary>
        /// Fills the read-only history panel. The snapshot is loaded from SelectedHistID, while the
        /// ReminderHistID argument keys the user-link history. ButtonAction_Click passes
        /// SelectedHistID for both.
        /// </summary>
        private void EditHistory(int ReminderHistID)
        {
            PanelHistory.Visible = true;
            ReminderHistory history = new ReminderHistory(Convert.ToInt32(SelectedHistID.Value), "");
            this.txtNameHist.Text = history.Name;
            this.txtDescriptionHist.Text = history.Description;
            this.txtRepeatIntervalDaysHist.Text = history.RepeatIntervalDays.ToString();
            this.txtPercentageCompletedHist.Text = history.PercentageCompleted.ToString();
            this.txtRelativeDaysHist.Text = history.RelativeDays.ToString();
            string date = (history.DueDate != DateNull) ? history.DueDate.ToString("dd MMM yyyy") : "-";
            this.txtDueDate.Text = date;
            // Unlike Edit, the offset here counts days from the alarm to the due date: due D+10
            // and alarm D+7 show 3. Without an alarm, the stored RelativeAlarmDays is shown.
            if (history.AlarmTime != System.DateTime.MinValue)
            {
                TimeSpan ExDays1 = history.DueDate.Subtract(history.AlarmTime);
                this.txtExDaysHist.Text = ExDays1.Days.ToString();
            }
            else
            {
                this.txtExDaysHist.Text = Convert.ToString(history.RelativeAlarmDays);
            }
            date = (history.AlarmTime != DateNull) ? history.AlarmTime.ToString("dd MMM yyyy") : "-";
            this.txtAlarmDate.Text = date;
            this.ckCompletedHist.Checked = history.Completed.CompareTo(System.DateTime.MinValue) == 0 ? false : true;

            lblDetail1Hist.Text = GetLocalResourceObject("LabelMsg.CreatedBy").ToString() + " " + new User(history.CreatorID, "").Name;
            string date1 = (history.CreateDate != DateNull) ? history.CreateDate.ToString("dd MMM yyyy") : "-";
            lblDetail2Hist.Text = GetLocalResourceObject("LabelMsg.CreatedOn").ToString() + " " + date1;
            string date2 = (history.LastSent != DateNull) ? history.LastSent.ToString("dd MMM yyyy") : "-";
            lblDetail3Hist.Text = GetLocalResourceObject("LabelMsg.LastSent").ToString() + " " + date2;
            string date3 = (history.Completed != DateNull) ? history.Completed.ToString("dd MMM yyyy") : "-";
            lblDetail4Hist.Text = GetLocalResourceObject("LabelMsg.CompletedOn").ToString() + " " + date3;

            // Mirrors Edit: project type 3 hides the note, penalty, acceptance, public and
            // assignment rows, and only other types load those values.
            if (Project.GetProjectTypeID(Convert.ToInt32(Project_ID.Value)) == 3)
            {
                this.RowHisNote.Visible = false;                
                this.RowHisPenalty.Visible = false;
                this.RowHisAcceptance.Visible = false;
                this.RowHisPublic.Visible = false;
                this.RowHisUserRole.Visible = false;
                this.RowHisUser.Visible = false;
                this.RowHisCustomer.Visible = false;
                this.RowHisCustomerRole.Visible = false;
            }
            else
            {
                this.RowHisNote.Visible = true;                
                this.RowHisPenalty.Visible = true;
                this.RowHisAcceptance.Visible = true;
                this.RowHisPublic.Visible = true;
                this.RowHisUserRole.Visible = true;
                this.RowHisUser.Visible = true;
                this.RowHisCustomer.Visible = true;
                this.RowHisCustomerRole.Visible = true;
                // Names are resolved by constructing Role and User objects from the stored IDs,
                // and the Role variable is reused for the vendor role.
                Role Role = new Role(history.RoleID, "");
                User user = new User(history.UserID, "");
                lblRoleHist.Text = Role.Name;
                lblUserHist.Text = user.fullName;

                Role = new Role(history.VendorRoleID, "");                
                if (Project.GetProjectTypeID(Convert.ToInt32(Project_ID.Value)) == 3)
                {
                    this.Label39.Text = GetLocalResourceObject("Label39Resource1.Text").ToString();                    
                    this.Label40.Text = GetLocalResourceObject("Label40Resource.Text").ToString(); ;
                }
                else
                {
                    this.Label39.Text = GetLocalResourceObject("Label39Resource1.Text1").ToString();
                    this.Label40.Text = GetLocalResourceObject("Label40Resource1.Text1").ToString(); ;
                }
                lblVendorRoleHist.Text = Role.Name;
                user = new User(history.VendorID, "");
                lblVendorHist.Text = user.fullName;

                // The users linked at the time of this snapshot, sorted by the same display field
                // the live list uses.
                ReminderUserLinkHistories list = new ReminderUserLinkHistories(UserID, ReminderHistID, true);

                list.SortOrder = BeldeRen.SortOrder.ASC;
                list.SortField = "fullNameWithCompany";
                list.Sort();
                

                rptReminderUserLinkHist.DataSource = list;
                rptReminderUserLinkHist.DataBind();

                txtPenaltyHist.Text = history.Penalty.ToString();
                txtNotesHist.Text = history.Notes;
                ckPublicHist.Checked = history.isPublic;
                lbl_AcceptanceHist.Text = history.Acceptance;

                // The attachment row is shown only when the snapshot has attachments.
                if (history.Attachments.Count > 0)
                {
                    rptAttachmentHistory.DataSource = history.Attachments;
                    rptAttachmentHistory.DataBind();
                    RowHisAttachment.Visible = true;
                }
                else
                {
                    RowHisAttachment.Visible = false;
                }
            }
        }

      
        private void Accepted_Rejected(string str, bool b)
        {

        }

        /// <summary>
        /// Calendar layout: shows the due and alarm date rows and hides every relative-day row and
        /// both item date panels.
        /// </summary>
        protected void ShowCalendar()
        {
            this.Row13.Visible = false;
            this.RowAlarmDate.Visible = true;
            this.DateRow.Visible = true;
            this.Row11.Visible = false;
            this.Row10.Visible = false;
            this.Row15.Visible = false;
            this.Row16.Visible = false;
            this.PanelDateGrid1.Visible = false;
            this.PanelDateGrid2.Visible = false;
        }

        /// <summary>
        /// Relative layout with contract preselected. ButtonAction_Click follows it with the
        /// contract or delivery view that matches the stored reminder.
        /// </summary>
        protected void ShowReLativeDays()
        {
            this.RowAlarmDate.Visible = false;
            this.DateRow.Visible = false;
            this.Row13.Visible = true;
            this.Row11.Visible = true;
            this.rbtContract.Checked = true;
            this.Row15.Visible = false;
            this.Row16.Visible = false;
        }

        /// <summary>
        /// Contract view: rows Row11 and Row13 are shown for the offset boxes, and the delivery
        /// rows and item date panels are hidden.
        /// </summary>
        protected void ShowRelativeContract()
        {
            this.Row15.Visible = false;
            this.Row16.Visible = false;
            this.Row11.Visible = true;
            this.Row13.Visible = true;
            this.rbtDelivery.Checked = false;
            this.rbtContract.Checked = true;
            this.PanelDateGrid1.Visible = false;
            this.PanelDateGrid2.Visible = false;
        }

        /// <summary>
        /// Delivery view: shows Row15 and Row16 with the item grids. The item date panels stay as
        /// they are until a grid row selection sets them.
        /// </summary>
        protected void ShowRelativeDelivery()
        {
            this.Row15.Visible = true;
            this.Row16.Visible = true;
            this.Row11.Visible = false;
            this.Row13.Visible = false;
            this.rbtContract.Checked = false;
            this.rbtDelivery.Checked = true;
        }

        /// <summary>
        /// Runs for data rows only. The remove link's handler asks for confirmation, passes the
        /// attachment ID, the hdRemoveAttachmentList client ID, the row div and the "to be deleted"
        /// text to AddAttachmentToRemove, and returns false so nothing navigates. The IDs gathered
        /// there are removed from the reminder by btnSaveChange_Click.
        /// </summary>
        protected void rptAttachments_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem ||
            e.Item.ItemType == ListItemType.SelectedItem)
            {

                HtmlGenericControl AttachmentDiv;
                HyperLink hlRemoveLink;
                AttachmentDiv = (HtmlGenericControl)e.Item.FindControl("AttachmentDiv");
                hlRemoveLink = (HyperLink)e.Item.FindControl("hlRemoveLink");
                // Placeholder {3} is the confirm text and {4} the status text, so the format
                // arguments are not in placeholder order: ID, field, div, confirm text, status
                // text.
                string onclicktext = "javascript:if(confirm('{3}')) AddAttachmentToRemove('{0}','{1}','{2}', '{4}'); return false;";
                string  onclicktext1 = string.Format(onclicktext, ((Attachment)e.Item.DataItem).ID, hdRemoveAttachmentList.ClientID, AttachmentDiv.ClientID, GetLocalResourceObject("Label.RemoveAttachment").ToString(), GetLocalResourceObject("Label.ToBeDeleted").ToString());
                hlRemoveLink.Attributes.Add("onClick",onclicktext1);
                hlRemoveLink.Attributes.Add("onClick", onclicktext1); 
                HyperLink hl = (HyperLink)e.Item.FindControl("Hyperlink1");
                // The download link is the resolved ~/controls path, a slash, then the
                // attachment's Url.
                hl.NavigateUrl = string.Format("{0}/{1}", Page.ResolveUrl("~/controls"), ((Attachment)e.Item.DataItem).Url);
                hl.Text = ((Attachment)e.Item.DataItem).Name;
            }
        }
        

        #endregion

        #region Control Events

        /// <summary>
        /// Writes the form onto the reminder in SelectedID after adding a history entry. Empty
        /// numeric boxes become 0, and non-numeric text makes Convert throw FormatException.
        /// Relative mode derives dates from the base date or from a selected item. Calendar mode
        /// takes the picker dates. Completion, visibility, assignments, acceptance and pending
        /// attachment removals follow, and then the editor and grid are rebound.
        /// </summary>
        protected void btnSaveChange_Click(object sender, ImageClickEventArgs e)
        {
            // A percentage outside 0 to 100 resets the box to "0" and returns before anything else
            // runs, so nothing else from the form is applied on that click.
            if(this.txtPercentageCompleted.Text!="")
            {
                if(Convert.ToInt32(this.txtPercentageCompleted.Text)>100 ||Convert.ToInt32(this.txtPercentageCompleted.Text)<0)
                {
                    this.txtPercentageCompleted.Text = "0";
                    return;
                }
            }
            Reminder reminder = new Reminder(Convert.ToInt32(SelectedID.Value), "");
            ReminderHistories cReminderHistories = new ReminderHistories(reminder.ID, Convert.ToInt32(UserContextID.Value), true);
            cReminderHistories.Add();
            Project objProject = new Project(Convert.ToInt32(Project_ID.Value), this.UserID);
            reminder.Name = this.txtName.Text;
            reminder.Notes = txtNotes.Text;
            reminder.UpdateDate = Globals.TimeZoneOffSet;
            reminder.UpdateUserID = UserID;

            reminder.Description = this.txtDescription.Text;
            reminder.RepeatIntervalDays = this.txtRepeatInternalDays.Text != "" ? Convert.ToInt32(this.txtRepeatInternalDays.Text) : 0;
            reminder.Penalty = this.txtPenalty.Text != "" ? Convert.ToDecimal(this.txtPenalty.Text) : 0;
            reminder.PercentageCompleted = this.txtPercentageCompleted.Text != "" ? Convert.ToInt32(this.txtPercentageCompleted.Text) : 0;
            // Relative contract mode counts from the base date: with base D, ExDays 5 and
            // RelativeDays 30, the alarm is D+5 and the due date is D+30. An empty ExDays keeps
            // the existing alarm.
            if (this.RelativeDays.Checked)
            {
                if (this.rbtContract.Checked)
                {
                    if (this.txtExDays.Text != "")
                    {
                        reminder.AlarmTime = this.GetDateToRelative().AddDays(Convert.ToInt32(this.txtExDays.Text));
                        reminder.RelativeAlarmDays = Convert.ToInt32(this.txtExDays.Text);
                    }
                    reminder.RelativeDays = this.txtRelativeDays.Text != "" ? Convert.ToInt32(this.txtRelativeDays.Text) : 0;
                    reminder.DueDate = this.GetDateToRelative().AddDays(Convert.ToDouble(reminder.RelativeDays));
                    reminder.isContractRelated = true;
                }
                else if (this.rbtDelivery.Checked)
                {
                    // Delivery mode reads dates from the item chosen in a grid. HGrid2 selects the
                    // item for the alarm and HGrid1 the item for the due date. "-1" means no row
                    // was chosen and only raises an alert.
                    HeadingHierarchies cHHC = this.GetItemHeading();
                    HeadingHierarchy cHH = null;
                    reminder.isContractRelated = false;
                    if (this.txtRemDel.Text.Length != 0)
                    {

                        if (this.HGrid2.Value != "-1")
                        {
                            cHH = cHHC[Convert.ToInt32(this.HGrid2.Value)];
                            if (this.rbtRemDel.Checked)
                            {
                                // "-" marks an item with no date. A dated item gives item date
                                // plus txtRemDel days. Otherwise a non-zero day count gives base
                                // plus item days plus txtRemDel: ReqDelDays 20 and txtRemDel -3
                                // put the alarm at base D+17. With neither, the alarm is
                                // unchanged.
                                if (cHH.ReqDelDate != "-")
                                {
                                    reminder.RelativeDays = this.txtRemDel.Text != "" ? Convert.ToInt32(this.txtRemDel.Text) : 0;
                                    reminder.AlarmTime = Convert.ToDateTime(cHH.ReqDelDate).AddDays(Convert.ToDouble(reminder.RelativeDays));
                                }
                                else if (cHH.ReqDelDays != 0)
                                {
                                    reminder.RelativeDays = this.txtRemDel.Text != "" ? Convert.ToInt32(this.txtRemDel.Text) : 0;
                                    reminder.AlarmTime = this.GetDateToRelative().AddDays(Convert.ToDouble(cHH.ReqDelDays + reminder.RelativeDays));
                                }
                            }
                            else if (this.rbtRemCom.Checked)
                            {
                                if (cHH.ReqComDate != "-")
                                {
                                    reminder.RelativeDays = this.txtRemDel.Text != "" ? Convert.ToInt32(this.txtRemDel.Text) : 0;
                                    reminder.AlarmTime = Convert.ToDateTime(cHH.ReqComDate).AddDays(Convert.ToDouble(reminder.RelativeDays));
                                }
                                else if (cHH.ReqComDays != 0)
                                {
                                    reminder.RelativeDays = this.txtRemDel.Text != "" ? Convert.ToInt32(this.txtRemDel.Text) : 0;
                                    reminder.AlarmTime = this.GetDateToRelative().AddDays(Convert.ToDouble(cHH.ReqComDays + reminder.RelativeDays));
                                }
                            }
                        }
                        else
                        {
                            this.Alert(GetLocalResourceObject("PleaseSelectDate").ToString());
                        }
                    }
                    // The due-date block runs after the alarm block. When both boxes are filled,
                    // RelativeDays ends up holding txtDueDel's value.
                    if (this.txtDueDel.Text.Length != 0)
                    {

                        if (this.HGrid1.Value != "-1")
                        {
                            cHH = cHHC[Convert.ToInt32(HGrid1.Value)];
                            if (rbtDueDel.Checked)
                            {
                                if (cHH.ReqDelDate != "-")
                                {
                                    reminder.RelativeDays = System.Convert.ToInt32(txtDueDel.Text);
                                    reminder.DueDate = Convert.ToDateTime(cHH.ReqDelDate).AddDays(Convert.ToDouble(reminder.RelativeDays));
                                }
                                else if (cHH.ReqDelDays != 0)
                                {
                                    reminder.RelativeDays = System.Convert.ToInt32(txtDueDel.Text);
                                    reminder.DueDate = this.GetDateToRelative().AddDays(Convert.ToDouble(cHH.ReqDelDays + reminder.RelativeDays));
                                }
                            }
                            else if (this.rbtDueCom.Checked)
                            {
                                if (cHH.ReqComDate != "-")
                                {
                                    reminder.RelativeDays = System.Convert.ToInt32(txtDueDel.Text);
                                    reminder.DueDate = Convert.ToDateTime(cHH.ReqComDate).AddDays(Convert.ToDouble(reminder.RelativeDays));
                                }
                                else if (cHH.ReqComDays != 0)
                                {
                                    reminder.RelativeDays = System.Convert.ToInt32(txtDueDel.Text);
                                    reminder.DueDate = this.GetDateToRelative().AddDays(Convert.ToDouble(cHH.ReqComDays + reminder.RelativeDays));
                                }
                            }
                        }
                        else
                        {
                            this.Alert(GetLocalResourceObject("PleaseSelectDueDate").ToString());
                        }
                    }
                }
            }
            else
            {
                if (this.CalendarDate.Checked)
                {

                    // SelectedDate is a nullable DateTime. The alarm is only taken when both
                    // pickers hold a date.
                    if (RadDatePicker1.SelectedDate != null)
                    {
                        reminder.DueDate = (DateTime)RadDatePicker1.SelectedDate;
                    }
                    if (RadDatePicker2.SelectedDate != null && RadDatePicker1.SelectedDate != null)
                    {
                        reminder.AlarmTime = (DateTime)RadDatePicker2.SelectedDate;
                    }
                }
            }
           
            // A checked box stamps Completed with Globals.TimeZoneOffSet on every save, even when
            // the reminder was already completed. Unchecking stores DateNull.
            if (this.ckCompleted.Checked)
            {
                reminder.Completed = Globals.TimeZoneOffSet;
            }
            else
            {
                reminder.Completed = DateNull;
            }
            if (this.ckPublic.Checked)
            {
                reminder.isPublic = true;
            }
            else
            {
                reminder.isPublic = false;
            }

            // Only values above 0 are applied, so the placeholder "0" leaves the reminder's
            // current role, user, vendor role or vendor in place.
            if (Convert.ToInt32(ddlRoles.SelectedValue) > 0) {
                reminder.RoleID = Convert.ToInt32(ddlRoles.SelectedValue);
                }

            if (Convert.ToInt32(ddlUsers.SelectedValue) > 0) {
                reminder.UserID = Convert.ToInt32(ddlUsers.SelectedValue);
                }

            if (Convert.ToInt32(ddlVendorRoles.SelectedValue) > 0) {
                reminder.VendorRoleID = Convert.ToInt32(ddlVendorRoles.SelectedValue);
                }

            if (Convert.ToInt32(ddlVendors.SelectedValue) > 0) {
                reminder.VendorID = Convert.ToInt32(ddlVendors.SelectedValue);
                }

            // Acceptance is stored as the localized Accepted or Rejected resource text. With
            // neither radio checked, the stored value is left alone.
            if (Accepted.Checked || Rejected.Checked)
            {
                if (Accepted.Checked) {
                    reminder.Acceptance = GetLocalResourceObject("LabelMsg.Accepted").ToString();
                }
                else
                {
                    reminder.Acceptance = GetLocalResourceObject("LabelMsg.Rejected").ToString();
                }

            }

            // The hidden field holds comma-separated attachment IDs, for example "12,15". Each is
            // removed, and the field is cleared so the next save does not remove them again.
            if (this.hdRemoveAttachmentList.Value != "")
            {
                string[] IDList = this.hdRemoveAttachmentList.Value.Split(',');
                foreach (string ID in IDList)
                {
                    reminder.Attachments.Remove(Convert.ToInt32(ID));
                }
                hdRemoveAttachmentList.Value = "";
            }
            // Edit redraws the form from the updated object, and BindGrid refreshes the list for
            // the owner rebuilt from the hidden fields.
            PanelHistoryMain.Visible = false;        
            this.Edit(reminder);
            this.BindGrid(this.GetObject());
        }

        /// <summary>
        /// hdShowGrid decides what closing means: "true" returns to the refreshed grid, "false"
        /// runs the client Close(). Convert.ToBoolean accepts only "true" or "false", ignoring
        /// case.
        /// </summary>
        protected void btnClose_Click(object sender, ImageClickEventArgs e)
        {
            PanelEdit.Visible = false;
            if (Convert.ToBoolean(hdShowGrid.Value))
            {
                this.RowReminderGrid.Visible = true;
                BindGrid(this.GetObject());
            }
            else
            {
                this.RegisterJavaScript("Close()");
            }
            this.PanelHistoryMain.Visible = false;
        }

        /// <summary>
        /// Adds a history entry before removing the reminder through a freshly built ReminderList,
        /// then reuses btnClose_Click to hide the editor and show the grid or close.
        /// </summary>
        protected void btnDelete_Click(object sender, ImageClickEventArgs e)
        {
            Reminder reminder = new Reminder(Convert.ToInt32(SelectedID.Value), "");
            oReminderList = new ReminderList(GetObject(), Convert.ToInt32(UserContextID.Value), true, Convert.ToInt32(Project_ID.Value));
            ReminderHistories cReminderHistories = new ReminderHistories(reminder.ID, Convert.ToInt32(UserContextID.Value), true);
            cReminderHistories.Add();
            oReminderList.Remove(reminder.ID);
            btnClose_Click(sender, e);
        }

        /// <summary>
        /// The current state is added to history first, then the snapshot in SelectedHistID is
        /// rolled back. The reminder is reloaded into the editor and the grid is rebound.
        /// </summary>
        protected void btnRollBack_Click(object sender, ImageClickEventArgs e)
        {
            ReminderHistories cRHistories = new ReminderHistories(Convert.ToInt32(SelectedID.Value), Convert.ToInt32(UserContextID.Value), true);
            cRHistories.Add();
            ReminderHistory rHistory = new ReminderHistory(Convert.ToInt32(SelectedHistID.Value), " ");
            rHistory.Rollback();
            this.Edit(new Reminder(Convert.ToInt32(SelectedID.Value), " "));
            this.PanelHistoryMain.Visible = false;
            BindGrid(this.GetObject());
        }

        protected void btnCloseHist_Click(object sender, ImageClickEventArgs e)
        {
            PanelHistory.Visible = false;
        }


        /// <summary>
        /// Handles commands posted by client script in hdButtonAction as "COMMAND|argument".
        /// "RADGRID1ROWSELECTED|7" yields command RADGRID1ROWSELECTED and argument "7". The command
        /// is upper-cased before matching. The reminder, project and list are loaded for every
        /// command, even ones that do not use them.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string ButtonAction = hdButtonAction.Value;
            string []ActionParam = ButtonAction.Split('|');

            string CommandText = ActionParam[0];
            Reminder reminder =new Reminder(Convert.ToInt32(SelectedID.Value), "");
            Project objProject = new Project(reminder.ProjectID, this.UserID);
            oReminderList = new ReminderList(GetObject(), Convert.ToInt32(UserContextID.Value), true, Convert.ToInt32(Project_ID.Value));

            switch (CommandText.ToUpper())
            {
                // Opens the reminder in SelectedID and marks its grid row selected by its ID key.
                case "REMINDERGRID" :
                    this.Edit(reminder);
                    ((Telerik.Web.UI.GridDataItem)this.ReminderGrid.MasterTableView.FindItemByKeyValue("ID", reminder.ID)).Selected = true;
                    PanelHistoryMain.Visible = false;
                    break;

                case "REMINDERHISTGRID":
                    this.EditHistory(Convert.ToInt32(SelectedHistID.Value));
                    
                    break;

                // Switching to relative layout restores the stored contract or delivery choice
                // instead of always showing contract.
                case "SHOWRELATIVEDAYS":
                    this.ShowReLativeDays();
                    if (!reminder.isContractRelated)
                    {
                        ShowRelativeDelivery();
                    }
                    else
                    {
                        ShowRelativeContract();
                    }
                    break;

                case "SHOWCALENDAR":
                    this.ShowCalendar();
                    break;

                case "SHOWCONTRACT":
                    this.ShowRelativeContract();
                    break;

                case "SHOWDELIVERY":
                    this.ShowRelativeDelivery();
                    break;

                case "REFRESHAFTERSAVE":
                    this.refresh();
                    break;

                // An item with no dates and no day counts hides the panel. Otherwise the panel is
                // shown and the item's ID goes into HGrid1 for the due-date part of the next save.
                case "RADGRID1ROWSELECTED":
                    HeadingHierarchies cHHC = this.GetItemHeading();
                    HeadingHierarchy cHH=  cHHC[Convert.ToInt32(ActionParam[1])];
                    if(cHH.ReqDelDate=="-" && cHH.ReqComDate=="-"  && cHH.ReqComDays ==0 && cHH.ReqDelDays ==0)
                    {
                        this.PanelDateGrid1.Visible =false;
                    }
                    else
                    {
                       
                         this.PanelDateGrid1.Visible =true;
                          HGrid1.Value= cHH.ID.ToString();
                    }
                     
                   
                    break;

                // Rebinds only when the reloaded reminder has attachments, so an empty result
                // leaves the repeater's previous rows.
                case "REFRESHATTACHMENT":
                    if (reminder.Attachments.Count > 0)
                    {
                        rptAttachments.DataSource = reminder.Attachments;
                        rptAttachments.DataBind();
                    }
                    break;

                // Besides storing the item ID in HGrid2, this pre-fills txtRemDel by reversing the
                // save formula. With base D, ReqDelDays 20 and alarm D+17, it shows 17 - 20 = -3,
                // which a save turns back into D+17.
                case "RADGRID2ROWSELECTED":
                    HeadingHierarchies cHHC1 = this.GetItemHeading();
                    HeadingHierarchy cHH1 = cHHC1[Convert.ToInt32(ActionParam[1])];
                    if (cHH1.ReqComDate == "-" && cHH1.ReqDelDate == "-" && cHH1.ReqDelDays == 0 && cHH1.ReqComDays == 0)
                    {
                        this.PanelDateGrid2.Visible = false;
                    }
                    else
                    {
                        this.PanelDateGrid2.Visible = true;
                        this.HGrid2.Value = cHH1.ID.ToString();
                        if (this.rbtRemDel.Checked)
                        {
                            if (cHH1.ReqDelDate != "-")
                            {
                                TimeSpan diff = reminder.AlarmTime.Subtract(Convert.ToDateTime(cHH1.ReqDelDate));
                                this.txtRemDel.Text = diff.Days.ToString();
                            }
                            else
                            {
                                if (cHH1.ReqDelDays != 0)
                                {
                                    TimeSpan diff = reminder.AlarmTime.Subtract(this.GetDateToRelative());
                                    int noOfdays = diff.Days - cHH1.ReqDelDays;
                                    this.txtRemDel.Text = noOfdays.ToString();
                                }
                                else
                                {
                                    this.txtRemDel.Text = "0";
                                }
                            }
                        }
                        else
                        {
                            if (this.rbtRemCom.Checked)
                            {
                                if (cHH1.ReqComDate != "-")
                                {
                                    TimeSpan diff = reminder.AlarmTime.Subtract(Convert.ToDateTime(cHH1.ReqComDate));
                                    this.txtRemDel.Text = diff.Days.ToString();
                                }
                                else
                                {
                                    if (cHH1.ReqComDays != 0)
                                    {
                                        TimeSpan diff = reminder.AlarmTime.Subtract(this.GetDateToRelative());
                                        int noOfdays = diff.Days - cHH1.ReqComDays;
                                        this.txtRemDel.Text = noOfdays.ToString();
                                    }
                                    else
                                    {
                                        this.txtRemDel.Text = "0";
                                    }
                                }
                            }
                        }

                    }
                    break;

                case "REMOVEATTACHMENT" :
                     break;
                  default:
                    break;

            }
        }

        /// <summary>
        /// Builds a new item list on each call. A vendor user passes their UnitID and gets
        /// LoadDeliveryList. Everyone else passes 0 and gets LoadHeadinglist. The grids, the save
        /// and the row-selection commands each call this separately.
        /// </summary>
        private HeadingHierarchies GetItemHeading()
        {
            User user=new User(this.UserID, "");
            int UnitID=0;
            if (user.isVendor) UnitID = user.UnitID;
            HeadingHierarchies HC = new HeadingHierarchies(Convert.ToInt32(Project_ID.Value),UserID,UnitID);
            if(UnitID!=0)
            {
                HC.LoadDeliveryList();
            }
            else  HC.LoadHeadinglist();
            return HC;
        }
      
        protected  void RadioButton2_CheckedChanged(object sender, EventArgs e)
        {
           
        }
         /// <summary>
         /// Data rows only. The completion icon file name comes from each history entry's
         /// CompletedImg, placed in the active theme's treeicons folder.
         /// </summary>
         protected void RadgridReminderHistory_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
         {
             if (e.Item.ItemType == Telerik.Web.UI.GridItemType.AlternatingItem || e.Item.ItemType == Telerik.Web.UI.GridItemType.Item || e.Item.ItemType == Telerik.Web.UI.GridItemType.SelectedItem)
             {
                 Image imgCompletedHis = (Image)e.Item.FindControl("imgCompletedHis");
                 imgCompletedHis.ImageUrl = string.Format("~/App_Themes/{1}/img/icons/treeicons/{0}", ((ReminderHistory)e.Item.DataItem).CompletedImg, Page.Theme);
             }
         }
        

       
       
        /// <summary>
        /// Records in hdSelectedIndex the index of the row whose ID key matches SelectedID. Items
        /// with index -1 are skipped. Data rows also get their completion icon and are marked
        /// selected when they hold the current reminder.
        /// </summary>
        protected void ReminderGrid_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (this.ReminderGrid.MasterTableView.DataKeyValues.Count != 0)
            {
                if (e.Item.ItemIndex != -1)
                {
                    if (((Hashtable)this.ReminderGrid.MasterTableView.DataKeyValues[e.Item.ItemIndex])["ID"].ToString() == SelectedID.Value)
                    {
                        hdSelectedIndex.Value = e.Item.ItemIndex.ToString();

                    }
                }
            }
            if (e.Item.ItemType == Telerik.Web.UI.GridItemType.AlternatingItem || e.Item.ItemType == Telerik.Web.UI.GridItemType.Item || e.Item.ItemType == Telerik.Web.UI.GridItemType.SelectedItem)
            {
                Image imgCompleted = (Image)e.Item.FindControl("imgCompleted");

                imgCompleted.ImageUrl = string.Format("~/App_Themes/{1}/img/icons/treeicons/{0}", ((Reminder)e.Item.DataItem).CompletedImg, Page.Theme);
                
                if (((Reminder)e.Item.DataItem).ID == Convert.ToInt32(SelectedID.Value))
                {
                    ((Telerik.Web.UI.GridItem)e.Item).Selected = true;
                }
            }
        }

        protected void btnRemoveAttachment_Click(object sender, EventArgs e)
        {
          
        }


        /// <summary>
        /// On a row click, the row's ID data key is the reminder ID. It is stored in SelectedID so
        /// later saves and history actions target it, and the reminder opens in the editor with the
        /// history panel hidden.
        /// </summary>
        protected void ReminderGrid_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
           
            if (e.CommandName == "RowClick" && e.Item is Telerik.Web.UI.GridDataItem )
            {
                e.Item.Selected = true;

                int ProjectId = Convert.ToInt32(((System.Collections.Hashtable)e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["ID"]);

                this.SelectedID.Value = ProjectId.ToString();
                Reminder reminder = new Reminder(ProjectId, "");
                this.Edit(reminder);
                this.PanelHistoryMain.Visible = false;
            }
        }
        #endregion
    }
}
