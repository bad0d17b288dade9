/*
 * Lets a user manage which vendor users hold roles on one project. The user picks a vendor unit,
 * panel or trade in ddlUnits, then one user or all matching users in ddlUsers, and each chosen
 * user gets project roles that are listed in RadGrid4. Initialize must run first: it stores the
 * project and context user IDs in hidden fields, which every later postback handler reads back,
 * and binds the vendor list by project type and, for tenders, by approval status. Add assigns the
 * roles, may copy pricing to the vendor's unit, and rebinds the grid with the new row in edit
 * mode. Grid commands and the hidden ButtonAction postback refresh the grid, the access summary
 * and the role history.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public class ProjectVendorRole : BaseUserControl
    {
        /// <summary>
        /// Set from the grid's fourth cell in Add and RadGrid4_EditCommand, and read by
        /// RadGrid4_ItemDataBound to pick the user for ProjectUserRoleDetail. It is a plain field,
        /// so it only keeps a value within the request that set it; it is distinct from the UserID
        /// member used elsewhere.
        /// </summary>
        private int userID;

        protected RadCodeBlock RadCodeBlock1;
        protected System.Web.UI.WebControls.Panel PanelVendorAccessSummary;
        protected VendorAccessSummary VendorAccessSummary1;
        protected System.Web.UI.WebControls.Panel PanelManageVendors;
        protected System.Web.UI.WebControls.Panel PanelAddVendor;
        protected Label Label6;
        protected Label LabelTPI;
        protected System.Web.UI.WebControls.Panel PanelSelectByPanelAndTrade;
        protected RadioButton rbtUnit;
        protected RadioButton rbtPanel;
        protected RadioButton rbtTrade;
        protected DropDownList ddlUnits;
        protected System.Web.UI.WebControls.Panel Panel2;
        protected System.Web.UI.WebControls.Panel PanelUser;
        protected Label Label1;
        protected DropDownList ddlUsers;
        protected RadGrid RadGrid4;
        protected UserProjectRoleHistory UserProjectRoleHistory1;
        protected Button ButtonAction;
        protected HtmlInputHidden hdButtonAction;
        /// <summary>
        /// Carries the project ID across postbacks; every handler converts it with Convert.ToInt32,
        /// so it must hold a number once Initialize has run.
        /// </summary>
        protected HtmlInputHidden hdProjectID;
        /// <summary>
        /// Holds the ID of the last role link that Add created, or "0" when Add made none.
        /// </summary>
        protected HtmlInputHidden SelectedID;
        protected HtmlInputHidden SortOrder;
        protected HtmlInputHidden SortField;
        /// <summary>
        /// Carries the context user ID from Initialize to Add and GetUserProjectRoleLinkList, where
        /// it is passed to the UserProjectRoleLinkList constructor.
        /// </summary>
        protected HtmlInputHidden UserContextID;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The grid skin is set on every load, postbacks included, so it does not rely on view
            // state.
            RadGrid4.Skin = Skin(false, false);
        }

        /// <summary>
        /// Entry point for the host page; it must be called before any postback handler runs,
        /// because they all read the hidden fields written here.
        /// </summary>
        public void Initialize(int UserContextID, int ProjectID, ModuleType moduleType)
        {
            Project project = new Project(ProjectID, UserContextID);

            // The hidden fields are written before ShowHistory and the bind methods run, because
            // both read hdProjectID.Value.
            this.UserContextID.Value = UserContextID.ToString();
            hdProjectID.Value = ProjectID.ToString();

            ShowHistory();

            // Appendix projects share the contract binding; any other project type leaves the
            // vendor list unbound.
            switch ((ProjectType)project.ProjectTypeID)
            {

                case ProjectType.Tender:
                    BindTender(project);
                    break;
                case ProjectType.Quote:
                    BindQuote(project);
                    break;
                case ProjectType.Contract:
                    BindContract(project);
                    break;
                case ProjectType.Appendix:
                    BindContract(project);
                    break;
            }
        }

        /// <summary>
        /// Fills ddlUnits by approval status. Below FinalBidPending it lists every vendor unit and
        /// shows the unit/panel/trade radio buttons. At or above Submitted it lists the awarded
        /// vendor and, with the GC portal feature, every other unit as a third party. Between the
        /// two it lists bidding units with their submission status. All three branches hide the
        /// radio buttons except the first.
        /// </summary>
        private void BindTender(Project oProject)
        {
            // The label text depends on project type; a type other than Quote or Tender leaves
            // Label1 as set in markup.
            if(oProject.ProjectTypeID == (int)ProjectType.Quote)
            {
                Label1.Text=GetLocalResourceObject("Label1Resource2").ToString();
            }
            else if (oProject.ProjectTypeID == (int)ProjectType.Tender)
            {
                Label1.Text = GetLocalResourceObject("Label1Resource3").ToString();
            }

            if (oProject.ApprovalStatus < (BeldeRen.ApprovalStatus)TenderStatus.FinalBidPending)
            {
                BusinessUnits units = new BusinessUnits((int)BusinessUnitType.Vendor, 1, this.UserID, true);
                units.SortField = "Name";
                units.Sort();

                ddlUnits.DataTextField = "Name"; ddlUnits.DataValueField = "ID";
                ddlUnits.DataSource = units;
                ddlUnits.DataBind();


                // The default entry has value "0", which ddlUnits_SelectedIndexChanged treats as
                // no selection and answers by hiding PanelUser.
                ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUnits.Item.Default").ToString(), "0"));
                ddlUnits.SelectedIndex = 0;

                Label6.Visible = true;
                LabelTPI.Visible = false;

                rbtPanel.Visible = true;
                rbtTrade.Visible = true;
                rbtUnit.Visible = true;
            }

            else if (oProject.ApprovalStatus >= (BeldeRen.ApprovalStatus)TenderStatus.Submitted)
            {
                // Each NameValue pairs a unit ID with its display text, so the list binds through
                // the same Name/ID fields as BusinessUnits.
                ArrayList bidTable = new ArrayList();
                BusinessUnits units = new BusinessUnits((int)BusinessUnitType.Vendor, 1, this.UserID, true);
                units.SortField = "Name";
                units.Sort();
                int iSelectedVendorID = oProject.VendorUnitID;

                if (Globals.isProductFeature(ProductFeatures.GCConstructionPortal))
                {
                    foreach (BusinessUnit unit in units)
                    {
                        // The awarded vendor is skipped here because it is inserted separately
                        // below with its own label.
                        if (unit.ID != iSelectedVendorID)
                        {           
                            bidTable.Add(new NameValue(unit.ID, string.Format(GetLocalResourceObject("LabelThirdParty").ToString(), unit.Name)));
                        }
                    }
                }

                ddlUnits.DataTextField = "Name";
                ddlUnits.DataValueField = "ID";
                ddlUnits.DataSource = bidTable;
                ddlUnits.DataBind();
                // A project with no awarded vendor (VendorUnitID 0) gets no awarded entry.
                if (iSelectedVendorID != 0)
                {
                    ddlUnits.Items.Insert(0, new ListItem(string.Format(GetLocalResourceObject("AwardedVendor").ToString(), oProject.VendorUnitName), iSelectedVendorID.ToString()));
                }
                
                // Both branches insert at index 0 after the awarded entry, so the final order is
                // default "0", then the awarded vendor, then the third parties. Without the portal
                // feature the list holds only the default and, when present, the awarded vendor.
                if (Globals.isProductFeature(ProductFeatures.GCConstructionPortal))
                {
                    ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUnits.Item.Default1").ToString(), "0"));
                    LabelTPI.Visible = true;
                    Label6.Visible = false;
                }
                else
                {
                    ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUnits.Item.Default").ToString(), "0"));
                    LabelTPI.Visible = false;
                    Label6.Visible = true;
                }


                ddlUnits.SelectedIndex = 0;
                rbtPanel.Visible = false;
                rbtTrade.Visible = false;
                rbtUnit.Visible = false;
            }
            else
            {
                // Reached when the status is at or above FinalBidPending but below Submitted.
                ArrayList oNoBidList = new ArrayList();
                UnitProjectLinkList unitProjects = new UnitProjectLinkList(this.UserID, oProject.ID, false);
                unitProjects.LoadVendorUnitsByProject();
                unitProjects.FilterNoBids();

                unitProjects.SortField = "BusinessName";
                unitProjects.Sort();
                
                foreach (UnitProjectLink unitProject in unitProjects)
                {
                    // Display text is "BusinessName (submission string)", for example "Acme (text
                    // from GetSubmissionString)", with the unit ID as the value.
                    oNoBidList.Add(new NameValue(unitProject.UnitID, string.Format("{0} ({1})", unitProject.BusinessName, BeldeRen.Application.GetSubmissionString(unitProject))));
                }

                ddlUnits.DataTextField = "Name";
                ddlUnits.DataValueField = "ID";
                ddlUnits.DataSource = oNoBidList;
                ddlUnits.DataBind();
                ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUnits.Item.Default").ToString(), "0"));
                ddlUnits.SelectedIndex = 0;

                rbtPanel.Visible = false;
                rbtTrade.Visible = false;
                rbtUnit.Visible = false;
                LabelTPI.Visible = false;
                // In this branch Label6 keeps its visibility but its text is cleared.
                Label6.Text = "";
            }

            PanelUser.Visible = false;
            BuildRoleList();
            // The sort fields are reset to FirstName, ascending as 1, whenever a project is bound.
            this.SortOrder.Value = 1.ToString();
            this.SortField.Value = "FirstName";
            BindUserList(0);
            ShowHistory();
            SetPermissions();
        }

        /// <summary>
        /// A quote has one vendor, so that vendor is preselected and the unit dropdown is hidden.
        /// Its users are loaded into ddlUsers at once, without waiting for a ddlUnits change.
        /// </summary>
        private void BindQuote(Project oProject)
        {
            LabelTPI.Visible = false;
            Label6.Visible = false;

            this.PanelSelectByPanelAndTrade.Visible = false;
            // The item is inserted at index 0 without clearing, so any items already in ddlUnits
            // stay after it.
            ddlUnits.Items.Insert(0, new ListItem(string.Format("{0}", oProject.VendorUnitName), oProject.VendorUnitID.ToString()));
            ddlUnits.SelectedValue = oProject.VendorUnitID.ToString();
            ddlUnits.Visible = false;
            
            BuildRoleList();
            this.SortOrder.Value = 1.ToString();
            this.SortField.Value = "FirstName";
            BindUserList(0);
            // ddlUnits.SelectedValue is the vendor ID set just above, so ddlUsers gets that
            // vendor's users.
            BindUserSelection(Convert.ToInt32(ddlUnits.SelectedValue));
            ShowHistory();
            SetPermissions();

            // ddlUsers always holds the default "0" entry, so more than one item means at least
            // one vendor user can be chosen.
            if (ddlUsers.Items.Count > 1)
            {
                PanelUser.Visible = true;
            }
            else { PanelUser.Visible = false; }
            
        }

        /// <summary>
        /// A contract shows the default "0" entry above the awarded vendor, so the user must choose
        /// the vendor before PanelUser appears.
        /// </summary>
        private void BindContract(Project oProject)
        {
            LabelTPI.Visible = false;
            Label6.Visible = false;

            this.PanelSelectByPanelAndTrade.Visible = false;
            ddlUnits.Items.Insert(0, new ListItem(string.Format("{0}", oProject.VendorUnitName), oProject.VendorUnitID.ToString()));
            ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUnits.Item.Default3").ToString(), "0"));
            ddlUnits.SelectedIndex = 0;
            PanelUser.Visible = false;
            BuildRoleList();
            this.SortOrder.Value = 1.ToString();
            this.SortField.Value = "FirstName";
            BindUserList(0);
            ShowHistory();
            SetPermissions();
        }

        /// <summary>
        /// Rebinds ddlUnits after the Unit radio button is chosen. It uses the same status rules as
        /// BindTender, except that at or above Submitted it lists bidding units after
        /// FilterUnsuccessful instead of the awarded vendor and third parties.
        /// </summary>
        private void BindUnit()
        {
            // Reads the project from the hidden field because it runs on a postback, after
            // Initialize's arguments are gone.
            Project project = new Project(Convert.ToInt32(hdProjectID.Value), this.userID);

            if (ddlUnits.Items.Count > 0)
            {
                ddlUnits.Items.Clear();
            }
            if (project.ApprovalStatus < (BeldeRen.ApprovalStatus)TenderStatus.FinalBidPending)
            {
                BusinessUnits units = new BusinessUnits((int)BusinessUnitType.Vendor, 1, this.userID, true);
                units.SortField = "Name";
                units.Sort();

                ddlUnits.DataTextField = "Name"; ddlUnits.DataValueField = "ID";
                ddlUnits.DataSource = units;
                ddlUnits.DataBind();
                ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUnits.Item.Default").ToString(), "0"));
                ddlUnits.SelectedIndex = 0;
            }
            else
            {
                ArrayList oBidTable = new ArrayList();
                UnitProjectLinkList oBidList = new UnitProjectLinkList(this.userID, Convert.ToInt32(hdProjectID.Value), false);
                oBidList.LoadVendorUnitsByProject();
                // At or above Submitted the bid list is filtered with FilterUnsuccessful; between
                // FinalBidPending and Submitted it uses FilterNoBids, as BindTender does.
                if (project.ApprovalStatus >= (BeldeRen.ApprovalStatus)TenderStatus.Submitted)
                {
                    oBidList.FilterUnsuccessful();
                }
                else
                {
                    oBidList.FilterNoBids();
                }

                oBidList.SortField = "BusinessName";
                oBidList.Sort();

                foreach (UnitProjectLink oVendorBidList in oBidList)
                {
                    oBidTable.Add(new NameValue(oVendorBidList.UnitID,
                        string.Format("{0} ({1})", oVendorBidList.BusinessName,
                        BeldeRen.Application.GetSubmissionString(oVendorBidList))));
                }

                ddlUnits.DataTextField = "Name";
                ddlUnits.DataValueField = "ID";
                ddlUnits.DataSource = oBidTable;
                ddlUnits.DataBind();
                ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUnits.Item.Default").ToString(), "0"));
                ddlUnits.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Replaces the ddlUnits contents with all panels sorted by name, so the ddlUnits selection
        /// carries a panel ID that ddlUnits_SelectedIndexChanged passes to VendorPanelLinkList.
        /// </summary>
        private void BindPanel()
        {
           if (ddlUnits.Items.Count > 0)
           {
               ddlUnits.Items.Clear();
           }

           Project project = new Project(Convert.ToInt32(hdProjectID.Value), this.userID);

           PanelList panelList = new PanelList();
           panelList.SortField = "Name";
           panelList.SortOrder = BeldeRen.SortOrder.Asc;
           panelList.Sort();

           ddlUnits.DataTextField = "Name";
           ddlUnits.DataValueField = "ID";
           ddlUnits.DataSource = panelList;
           ddlUnits.DataBind();
           ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectPanel").ToString(), "0"));
           ddlUnits.SelectedIndex = 0;
        }

        /// <summary>
        /// Replaces the ddlUnits contents with all trades sorted by name, so
        /// ddlUnits_SelectedIndexChanged receives a trade ID when rbtTrade is checked.
        /// </summary>
        private void BindTrade()
        {
            if (ddlUnits.Items.Count > 0)
            {
                ddlUnits.Items.Clear();
            }

            Project project = new Project(Convert.ToInt32(hdProjectID.Value), this.userID);

            TradeList tradeList = new TradeList();
            tradeList.SortField = "Name";
            tradeList.SortOrder = BeldeRen.SortOrder.Asc;
            tradeList.Sort();

            ddlUnits.DataTextField = "Name";
            ddlUnits.DataValueField = "ID";
            ddlUnits.DataSource = tradeList;
            ddlUnits.DataBind();
            ddlUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectTrade").ToString(),"0"));
            ddlUnits.SelectedIndex = 0;
        }

        /// <summary>
        /// Can only narrow access: a dropdown already disabled stays disabled, and an enabled one
        /// keeps working only if the user may modify vendors in project administration.
        /// </summary>
        private void SetPermissions()
        {
            if (ddlUnits.Enabled == true)
            {
                ddlUnits.Enabled = RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdProjectID.Value),
                                                BeldeRen.Function.VendorInProjectAdministration,
                                                BeldeRen.Permisson.Modify);
            }
        }

        protected void ShowHistory()
        {
            UserProjectRoleHistory1.SelectedTab(true);
            // The history control is initialized for the project stored in hdProjectID, with the
            // Admin module type and a final argument of 0.
            UserProjectRoleHistory1.initialize(Convert.ToInt32(hdProjectID.Value), (int)ModuleType.Admin, UserID, 0);
        }

        /// <summary>
        /// Every caller in this file passes 0 as the vendor ID.
        /// </summary>
        private void BindUserList(int iVendorID)
        {
            Users users = new Users(UserID);

            // Edit mode is cleared on existing rows first, so the rebind does not leave a row open
            // for editing.
            for (int iRow = 0; iRow < RadGrid4.Items.Count; iRow++)
            {
                RadGrid4.Items[iRow].Edit = false;
            }

            users.LoadVendorUsersWithRoleOnProject(iVendorID, Convert.ToInt32(hdProjectID.Value));
            // The list is always sorted by UnitName ascending here.
            users.SortField = "UnitName";
            users.SortOrder = BeldeRen.SortOrder.Asc;
            users.Sort();

            RadGrid4.DataSource = users;
            RadGrid4.DataBind();

            // The access summary is reinitialized after each grid bind, so the two views show the
            // same assignments.
            VendorAccessSummary1.Initialize(Convert.ToInt32(hdProjectID.Value));
        }

        private void BuildRoleList()
        { }

        /// <summary>
        /// Replaces ddlUsers with the users of one vendor unit, sorted by name, with the default
        /// "0" entry first; the quote binding uses it.
        /// </summary>
        private void BindUserSelection(int iVendorUnitID)
        {
            ddlUsers.Items.Clear();

            Users units = new Users(1);

            units.LoadVendorUsers(iVendorUnitID);

            ddlUsers.DataTextField = "Name";
            ddlUsers.DataValueField = "ID";

            units.SortField = "Name";
            units.SortOrder = BeldeRen.SortOrder.Asc;
            units.Sort();

            ddlUsers.DataSource = units;
            ddlUsers.DataBind();

            ddlUsers.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUsers.Item.Default").ToString(), "0"));
            ddlUsers.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds ddlUsers from the ddlUnits choice; what the choice means depends on which radio
        /// button is checked. Panel and trade mode list the linked vendor users plus an "ALL"
        /// entry; unit mode lists the unit's users. If no radio button is checked, only the default
        /// entry remains.
        /// </summary>
        protected void ddlUnits_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (ddlUsers.Items.Count > 0) { ddlUsers.Items.Clear(); }
            // A value of 0, the default entry, hides the user panel instead of loading users.
            if (Convert.ToInt32(ddlUnits.SelectedValue) > 0)
            {
                if (rbtPanel.Checked == true)
                {
                    VendorPanelLinkList panelLinks = new VendorPanelLinkList(this.userID, Convert.ToInt32(ddlUnits.SelectedValue), true);
                    panelLinks.SortField = "VendorUnitName";
                    panelLinks.SortOrder = BeldeRen.SortOrder.Asc;
                    panelLinks.Sort();

                    ddlUsers.DataTextField = "VendorWithUnit";
                    ddlUsers.DataValueField = "VendorID";

                    ddlUsers.DataSource = panelLinks;
                    ddlUsers.DataBind();
                    // The "ALL" entry goes in first and the default entry is then inserted above
                    // it, giving the order default "0", "ALL", then the users.
                    ddlUsers.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAddAll").ToString(), "ALL"));
                }
                if (rbtTrade.Checked == true)
                {
                    VendorTradeLinkList tradeLinks = new VendorTradeLinkList(this.userID, Convert.ToInt32(ddlUnits.SelectedValue), true);
                    tradeLinks.SortField = "VendorUnitName";
                    tradeLinks.SortOrder = BeldeRen.SortOrder.Asc;
                    tradeLinks.Sort();

                    ddlUsers.DataTextField = "VendorWithUnit";
                    ddlUsers.DataValueField = "VendorID";

                    ddlUsers.DataSource = tradeLinks;
                    ddlUsers.DataBind();
                    ddlUsers.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAddAll").ToString(), "ALL"));
                }
                if (rbtUnit.Checked == true)
                {
                    Users units = new Users(1);

                    units.LoadVendorUsers(Convert.ToInt32(ddlUnits.SelectedValue));

                    ddlUsers.DataTextField = "Name";
                    ddlUsers.DataValueField = "ID";

                    units.SortField = "Name";
                    units.SortOrder = BeldeRen.SortOrder.Asc;
                    units.Sort();

                    ddlUsers.DataSource = units;
                    ddlUsers.DataBind();
                }

                // Unit mode gets only this default entry; panel and trade mode also keep "ALL"
                // just below it.
                ddlUsers.Items.Insert(0, new ListItem(GetLocalResourceObject("ddlUsers.Item.Default").ToString(), "0"));
                ddlUsers.SelectedIndex = 0;
                PanelUser.Visible = true;
            }
            else
            {
                PanelUser.Visible = false;
            }
        }

        /// <summary>
        /// Assigns project roles to one vendor user, whose user ID arrives as iVendorID. A user who
        /// already has a role on the project is refused with an alert. Otherwise roles are created,
        /// pricing may be copied to the user's unit, and the grid is rebound with the new row in
        /// edit mode.
        /// </summary>
        private void Add(int iVendorID)
        {
            int iVendorUserID = 0;

            Users users = new Users(UserID);
            // Loads every vendor user who already holds a role on the project, across all vendors
            // (vendor ID 0), to detect a duplicate.
            users.LoadVendorUsersWithRoleOnProject(0, Convert.ToInt32(hdProjectID.Value));

            foreach (User user in users)
            {
                if (iVendorID == user.ID)
                {
                    iVendorUserID = user.ID;
                    break;
                }
            }

            // iVendorUserID stays 0 only when the user had no role yet, so only new users get
            // roles.
            if (iVendorUserID == 0)
            {
                SelectedID.Value = "0";

                UserProjectRoleLinkList userProjectRoleList =
                    new UserProjectRoleLinkList(Convert.ToInt32(UserContextID.Value),
                        Convert.ToInt32(hdProjectID.Value), true, UserProjectRoleLinkOption.VendorOnly);

                // From Submitted onward a new vendor user gets the single VendorUser role, unless
                // the user belongs to the awarded vendor.
                bool assignAsVendorRole = Project.GetApprovalStatus(Convert.ToInt32(hdProjectID.Value)) >= (BeldeRen.ApprovalStatus)TenderStatus.Submitted;

                // Vendors in awarded status should be assigned the proper role
                if (Project.GetAwardedVendorID(Convert.ToInt32(hdProjectID.Value)) == User.GetUnitID(iVendorID))
                {
                    assignAsVendorRole = false;
                }

                UserProjectRoleLink role = null;

                // Each role branch stamps the updater, update time and a start date equal to the
                // project's opening date, but only when an opening date is set (not
                // DateTime.MinValue) and the add returned a role.
                if (assignAsVendorRole)
                {
                    role = userProjectRoleList.Add(iVendorID, (int)BeldeRen.Role.VendorUser);

                    if (Project.GetOpeningDate(Convert.ToInt32(hdProjectID.Value)) != DateTime.MinValue && role != null)
                    {
                        role.UpdateUserID = this.UserID;
                        role.UpdateTime = Globals.TimeZoneOffSet;
                        role.StartDate = Project.GetOpeningDate(Convert.ToInt32(hdProjectID.Value));
                    }
                }
                else
                {
                    //Set Existing User Role in case if they are sales person, permission, detailer etc
                    UserRoleLinkList userRoles = new UserRoleLinkList(iVendorID, true);
                    if (userRoles.Count > 0)
                    {
                        foreach (UserRoleLink Role in userRoles)
                        {
                            // One project role link is added per existing role of the user, so
                            // role ends up as the last one added and SelectedID points to it.
                            role = userProjectRoleList.Add(iVendorID, Role.RoleID);
                            if (Project.GetOpeningDate(Convert.ToInt32(hdProjectID.Value)) != DateTime.MinValue && role != null)
                            {
                                role.UpdateUserID = this.UserID;
                                role.UpdateTime = Globals.TimeZoneOffSet;
                                role.StartDate = Project.GetOpeningDate(Convert.ToInt32(hdProjectID.Value));
                            }    
                        }
                    }
                    else
                    {
                        // A user with no roles of their own falls back to TeamMember.
                        role = userProjectRoleList.Add(iVendorID, (int)BeldeRen.Role.TeamMember);
                        if (Project.GetOpeningDate(Convert.ToInt32(hdProjectID.Value)) != DateTime.MinValue && role != null)
                        {
                            role.UpdateUserID = this.UserID;
                            role.UpdateTime = Globals.TimeZoneOffSet;
                            role.StartDate = Project.GetOpeningDate(Convert.ToInt32(hdProjectID.Value));
                        }
                    }
                    



                }

                if (role != null)
                    SelectedID.Value = role.ID.ToString();

                this.SortField.Value = "ID";
                this.SortOrder.Value = 1.ToString();
                // Rebinding here puts the new user's row in the grid, so the loop below can find
                // it.
                BindUserList(0);

                ///////////////////////////////////////////Copy Pricing To All Scopes//////////////////////////

                int iUserID = this.UserID;
                int iVendorUnitID = User.GetUnitID(iVendorID);
                int iProjectID = Convert.ToInt32(hdProjectID.Value);
                Project oProject = new Project(iProjectID, iUserID);
                // Pricing is copied only for Scope headings that have no pricing yet for the
                // user's unit. Each run copies the pricings whose VendorUnitID is 1 onto that
                // heading and assigns the copies to the user's unit.
                if (oProject.HasPricing)
                {
                    Headings headings = new Headings(iUserID);
                    headings.Load(oProject);
                    foreach (Heading heading in headings)
                    {
                        if (heading.HeadingTypeID == (int)HeadingType.Scope)
                        {
                            if (Pricings.HasForVendor(iProjectID, heading.ID, iVendorUnitID) == false)
                            {
                                // The project's pricings are reloaded for every heading that needs
                                // a copy.
                                Pricings pricingsForPrimeVendor = new Pricings(iProjectID, iUserID, true);
                                foreach (Pricing pricingForPrimeVendor in pricingsForPrimeVendor)
                                {
                                    if (pricingForPrimeVendor.VendorUnitID == 1)//Model it after Prime vendor 
                                    {

                                        Pricing newPricing = pricingForPrimeVendor.Copy(oProject.ID, heading.ID);
                                        newPricing.VendorUnitID = iVendorUnitID;
                                    }
                                }
                            }
                        }
                    }
                }

                // Finds the grid row whose fourth cell holds the new user's ID. It sets userID so
                // RadGrid4_ItemDataBound initializes the role detail for that user, then rebinds
                // and notifies client script of the vendor count and project ID. Only the first
                // matching row is handled.
                foreach (GridItem item in RadGrid4.Items)
                {
                    if (Convert.ToInt32(item.Cells[3].Text) == iVendorID)
                    {
                        Users LatestVendors = new Users(UserID);
                        LatestVendors.LoadVendorUsersWithRoleOnProject(0, Convert.ToInt32(hdProjectID.Value));

                        item.Edit = true;
                        userID = Convert.ToInt32(item.Cells[3].Text);
                        LatestVendors.SortField = "UnitName";
                        LatestVendors.SortOrder = BeldeRen.SortOrder.Asc;
                        LatestVendors.Sort();

                        RadGrid4.DataSource = LatestVendors;
                        RadGrid4.DataBind();

                        RegisterJavaScript(string.Format("EventManager.RaiseEvent('OnVendorRoleAdded',[{0},{1}]);", LatestVendors.Count, hdProjectID.Value));
                        break;
                    }
                }
            }
            else
            {
                
                // The duplicate branch only alerts. The message is JavaScript-encoded so a name
                // with quotes does not break the script.
                User vendor = new User(iVendorID, "");
                RegisterJavaScript("alert('" + HttpUtility.JavaScriptStringEncode(string.Format(GetLocalResourceObject("LabelRoleAlreadyAssigned").ToString(), vendor.fullName)) + "'); ");
            }

            // Resets the user dropdown to its default entry so the same choice is not applied
            // again, and refreshes the summary on both branches.
            ddlUsers.SelectedIndex = 0;
            VendorAccessSummary1.Initialize(Convert.ToInt32(hdProjectID.Value));
        }

        /// <summary>
        /// Runs for each bound grid item. It initializes the role detail control with the userID
        /// field, so only the row set by Add or EditCommand gets a specific user, and gates the
        /// delete and edit buttons on modify permission.
        /// </summary>
        protected void RadGrid4_ItemDataBound(object sender, GridItemEventArgs e)
        {
            ProjectUserRoleDetail ucProjectRoleDetail = (ProjectUserRoleDetail)e.Item.FindControl("ProjectUserRoleDetail1");
            if (ucProjectRoleDetail != null)
            {
                ucProjectRoleDetail.Initialize(userID,
                    Convert.ToInt32(hdProjectID.Value), true);
            }

            ImageButton btnDelete = (ImageButton)e.Item.FindControl("ImageButton3");
            if (btnDelete != null)
            {
                // Permission is checked only for visible buttons; a hidden button keeps the
                // Enabled value from markup.
                if (btnDelete.Visible == true)
                {
                    btnDelete.Enabled = RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdProjectID.Value),
                                                    BeldeRen.Function.VendorInProjectAdministration,
                                                    BeldeRen.Permisson.Modify);
                }

                // The confirmation prompt is attached only when deleting is allowed.
                if (btnDelete.Enabled == true)
                {
                    btnDelete.Attributes.Add("onclick", string.Format("return confirm('{0}');", GetLocalResourceObject("AlertMSG.DelationConfirm").ToString()));
                }
            }

            ImageButton btnEdit = (ImageButton)e.Item.FindControl("ImageButton1");
            if (btnEdit != null)
            {
                if (btnEdit.Visible == true)
                {
                    btnEdit.Enabled = RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdProjectID.Value),
                                                    BeldeRen.Function.VendorInProjectAdministration,
                                                    BeldeRen.Permisson.Modify);
                }
            }
        }

        /// <summary>
        /// Removes the project roles of the user in the row's fourth cell. On failure it registers
        /// the LabelCouldNotRemove resource text as client script. It rebinds the grid and summary
        /// either way.
        /// </summary>
        protected void RadGrid4_DeleteCommand(object source, GridCommandEventArgs e)
        {
            int iVendorID = Convert.ToInt32(e.Item.Cells[3].Text);

            new User(iVendorID, "");

            if (!UserProjectRoleLinkList.Remove(iVendorID, Convert.ToInt32(hdProjectID.Value), UserID))
            {
                RegisterJavaScript(GetLocalResourceObject("LabelCouldNotRemove").ToString());
            }

            BindUserList(0);
            VendorAccessSummary1.Initialize(Convert.ToInt32(hdProjectID.Value));
        }

        /// <summary>
        /// Chooses the role-link scope from the context user: a non-vendor gets BuilderAndVendor
        /// links for the project, a vendor gets AccessOnlyForCurrentUser.
        /// </summary>
        private UserProjectRoleLinkList GetUserProjectRoleLinkList()
        {
            UserProjectRoleLinkList userProjectRoleLinkList = null;

            User user = new User(Convert.ToInt32(UserContextID.Value), "");

            if (!user.isVendor)
            {
                userProjectRoleLinkList = new UserProjectRoleLinkList(Convert.ToInt32(UserContextID.Value),
                    Convert.ToInt32(hdProjectID.Value), true,
                    UserProjectRoleLinkOption.BuilderAndVendor);
            }
            else
            {
                userProjectRoleLinkList = new UserProjectRoleLinkList(Convert.ToInt32(UserContextID.Value),
                    Convert.ToInt32(hdProjectID.Value), true,
                    UserProjectRoleLinkOption.AccessOnlyForCurrentUser);
            }
            return userProjectRoleLinkList;
        }

        protected void RadGrid4_CancelCommand(object source, GridCommandEventArgs e)
        {
            // Rebinding through BindUserList clears every row's edit flag, which closes the
            // editor.
            BindUserList(0);
        }

        protected void RadGrid4_UpdateCommand(object source, GridCommandEventArgs e)
        {}

        /// <summary>
        /// Sets the grid's data source without calling DataBind. It stores the row's user ID in
        /// userID and marks the row for editing, so the next ItemDataBound initializes the detail
        /// control for that user.
        /// </summary>
        protected void RadGrid4_EditCommand(object source, GridCommandEventArgs e)
        {
            Users users = new Users(UserID);
            users.LoadVendorUsersWithRoleOnProject(0, Convert.ToInt32(hdProjectID.Value));
            users.SortField = "UnitName";
            users.SortOrder = BeldeRen.SortOrder.Asc;
            users.Sort();

            RadGrid4.DataSource = users;
            userID = Convert.ToInt32(e.Item.Cells[3].Text);
            e.Item.Edit = true;
        }

        /// <summary>
        /// Client script drives this handler through the hidden hdButtonAction field, shaped as
        /// "ACTION|..."; only the part before the first '|' is used. An empty or unknown action
        /// does nothing.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string action = hdButtonAction.Value;
            string[] temp = action.Split('|');
            switch (temp[0])
            {
                case "USERROLEUPDATED":
                    VendorAccessSummary1.Initialize(Convert.ToInt32(hdProjectID.Value));
                    UserProjectRoleHistory1.RefreshHistory();
                    break;

                case "USERROLEDELETED":
                    VendorAccessSummary1.Initialize(Convert.ToInt32(hdProjectID.Value));
                    // Edit indexes are cleared before rebinding, so the deleted user's row does
                    // not stay in edit mode.
                    RadGrid4.EditIndexes.Clear();
                    BindUserList(0);
                    break;
                case "HISTORYREFRESH":
                    UserProjectRoleHistory1.RefreshHistory();
                    break;
            }
        }

        /// <summary>
        /// Each radio handler rebinds ddlUnits for its mode and hides PanelUser, because ddlUsers
        /// still holds choices from the previous mode.
        /// </summary>
        protected void rbtUnit_CheckedChanged(object sender, System.EventArgs e)
        {
            BindUnit();
            PanelUser.Visible = false;
        }

        protected void rbtPanel_CheckedChanged(object sender, System.EventArgs e)
        {
            BindPanel();
            PanelUser.Visible = false;
        }

        protected void rbtTrade_CheckedChanged(object sender, System.EventArgs e)
        {
            BindTrade();
            PanelUser.Visible = false;
        }

        /// <summary>
        /// "ALL" adds every vendor user linked to the selected panel or trade, calling Add once per
        /// link, so each one rebinds the grid and may register its own script. Otherwise a nonzero
        /// user ID is added alone, and the default "0" entry does nothing.
        /// </summary>
        protected void ddlUsers_SelectedIndexChanged1(object sender, EventArgs e)
        {
            if (ddlUsers.SelectedValue == "ALL")
            {
                if (rbtPanel.Checked == true)
                {
                    VendorPanelLinkList panelLinks = new VendorPanelLinkList(this.userID, Convert.ToInt32(ddlUnits.SelectedValue), true);
                    foreach (VendorPanelLink panelLink in panelLinks)
                    {
                        Add(panelLink.VendorID);
                    }
                }
                if (rbtTrade.Checked == true)
                {
                    VendorTradeLinkList tradeLinks = new VendorTradeLinkList(this.userID, Convert.ToInt32(ddlUnits.SelectedValue), true);
                    foreach (VendorTradeLink tradeLink in tradeLinks)
                    {
                        Add(tradeLink.VendorID);
                    }
                }
            }
            else
            {
                if (Convert.ToInt32(ddlUsers.SelectedValue) != 0)
                {
                    Add(Convert.ToInt32(ddlUsers.SelectedValue));
                }
            }
        }
    }
}
