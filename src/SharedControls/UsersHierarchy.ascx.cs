/*
 * Drives a two-level Telerik grid: the top rows are business units and the nested "Users" table
 * lists each unit's users. Initialize must run first, because it stores the access mode in
 * ViewState; every later handler reads it back through AccessType to choose columns, buttons and
 * data. NeedDataSource and DetailTableDataBind load units and users sorted by name, and
 * ItemDataBound fills edit forms and sets buttons from permissions and status. Insert, Update and
 * Delete pick their branch from the owning table's name. UpdateUserDetail does the validating and
 * saving for both user insert and user update.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BeldeRen;
using BeldeRen.Utils;
using Telerik.Web.UI;
using System.IO;
using System.Web.Security;

namespace SharedControls
{
    public partial class UsersHierarchy : BaseUserControl
    {
        /// <summary>
        /// Runs on every request, so the skin and the add-button captions are set again on each
        /// postback. DetailTables[0] is the nested table whose add button is labelled with the
        /// AddNewUser text.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadGrid2.Skin = Skin();
            RadGrid2.MasterTableView.CommandItemSettings.AddNewRecordText = GetStringFromResource("AddNewUnit");
            RadGrid2.MasterTableView.DetailTables[0].CommandItemSettings.AddNewRecordText = GetStringFromResource("AddNewUser");
        }

        /// <summary>
        /// Rebind makes the grid ask for data again through RadGrid2_NeedDataSource, which reflects
        /// units or users changed since the last bind.
        /// </summary>
        public void RefreshGrid()
        {
            RadGrid2.Rebind();
        }

        /// <summary>
        /// Reads the mode stored by Initialize from ViewState, so it survives postbacks.
        /// Convert.ToInt32 turns a missing entry (null) into 0, so before Initialize runs this
        /// returns 0 and matches none of the named modes unless one of them equals 0.
        /// </summary>
        private int AccessType
        {
            get { return Convert.ToInt32(ViewState["AccessType"]); }
        }

        /// <summary>
        /// Must be called before the grid's events rely on AccessType. The mode is written both to
        /// the hidden field for client script and to ViewState for server handlers. The DataBind at
        /// the end starts the first load through NeedDataSource. The iUserID argument is not used
        /// here.
        /// </summary>
        public void Initialize(int iUserID, BusinessUnitType UnitType)
        {
            hdAccessType.Value = ((int)UnitType).ToString();
            ViewState["AccessType"] = (int)UnitType;

            switch (UnitType)
            {
                // All User Access
                case BusinessUnitType.Companies:
                    // In the all-users mode nothing can be added at either level, filtering and
                    // the Tools column are hidden, and the unit-name header is reused as a search
                    // caption.
                    RadGrid2.MasterTableView.CommandItemSettings.ShowAddNewRecordButton = false;
                    RadGrid2.MasterTableView.DetailTables[0].CommandItemSettings.ShowAddNewRecordButton = false;
                    RadGrid2.MasterTableView.AllowFilteringByColumn = false;
                    RadGrid2.Columns.FindByUniqueName("Tools").Visible = false;
                    RadGrid2.Columns.FindByUniqueName("UnitName").HeaderText = GetStringFromResource("Search");
                    break;
                // Reseller Access
                case BusinessUnitType.ResellerAdmins:
                // Reseller Unit Access
                case BusinessUnitType.ResellerClients:
                    // ResellerAdmins falls through to the shared reseller branch, so this check
                    // hides only the unit-level add button for that one mode. Both reseller modes
                    // then lose the Department and AccessType columns of the users table.
                    if (UnitType == BusinessUnitType.ResellerAdmins)
                    {
                        RadGrid2.MasterTableView.CommandItemSettings.ShowAddNewRecordButton = false;
                    }
                    RadGrid2.MasterTableView.DetailTables[0].Columns.FindByUniqueName("Department").Visible = false;
                    RadGrid2.MasterTableView.DetailTables[0].Columns.FindByUniqueName("AccessType").Visible = false;
                    break;
                // Customer Access
                case BusinessUnitType.Customers:
                    // Customers keeps the grid as declared in markup.
                    break;
            }
        
            // Applies to the nested users table only; the unit table keeps its own page size.
            RadGrid2.MasterTableView.DetailTables[0].PageSize = 10;
            RadGrid2.DataBind();
        }

        /// <summary>
        /// One handler serves both grid levels; the owning table's Name tells a user row from a
        /// unit row. The key comes from the row's "ID" data key and is cast straight to Int32, so
        /// that key must hold an int.
        /// </summary>
        protected void RadGrid2_UpdateCommand(object source, GridCommandEventArgs e)
        {
            GridEditableItem editedItem = e.Item as GridEditableItem;
            Int32 iEntityID = (Int32)editedItem.OwnerTableView.DataKeyValues[editedItem.ItemIndex]["ID"];
            if("Users".Equals(e.Item.OwnerTableView.Name))
            {
                UpdateUserDetail(editedItem, iEntityID, e);
            }
            else // BusinessUnits
            {
                BusinessUnit bu = new BusinessUnit(iEntityID);

                TextBox txtName = (TextBox)editedItem.FindControl("txtName");

                // An empty name cancels the command, so the grid keeps the row in edit mode and
                // the user can correct it.
                if(string.IsNullOrEmpty(txtName.Text))
                {
                    Alert(GetStringFromResource("CompanyCannotEmpty"));
                    e.Canceled = true;
                    return;
                }

                DropDownList ddlUnitStatus = (DropDownList)editedItem.FindControl("ddlUnitStatus");

                // Name and status are assigned onto the loaded BusinessUnit; no separate save call
                // follows in this handler.
                bu.Name = txtName.Text;
                bu.StatusID = Convert.ToInt32(ddlUnitStatus.SelectedValue);

                Alert(GetStringFromResource("ItemUpdated"));
            }
        }

        /// <summary>
        /// Shared by update and insert: insert creates the user first and passes its new ID here.
        /// All validation errors are gathered into one message; if any exist the command is
        /// cancelled and nothing is copied. The controls are found by ID inside the edit template,
        /// so renaming a template control breaks the cast or the later use.
        /// </summary>
        protected void UpdateUserDetail(GridEditableItem editedItem, int iUserID, GridCommandEventArgs e)
        {
            TextBox txtEmailAddress1 = (TextBox)editedItem.FindControl("txtEmailAddress1");
            TextBox txtLoginName = (TextBox)editedItem.FindControl("txtLoginName");
            TextBox txtFirstName = (TextBox)editedItem.FindControl("txtFirstName");
            TextBox txtLastName = (TextBox)editedItem.FindControl("txtLastName");
            TextBox txtOldPassword = (TextBox)editedItem.FindControl("txtOldPassword");
            TextBox txtNewPassword = (TextBox)editedItem.FindControl("txtNewPassword");
            TextBox txtConfirmPassword = (TextBox)editedItem.FindControl("txtConfirmPassword");
            TextBox txtJobTitle = (TextBox)editedItem.FindControl("txtJobTitle");
            TextBox txtCompany = (TextBox)editedItem.FindControl("txtCompany");
            TextBox txtDepartment = (TextBox)editedItem.FindControl("txtDepartment");
            TextBox txtTitle = (TextBox)editedItem.FindControl("txtTitle");
            TextBox txtBusAddress1 = (TextBox)editedItem.FindControl("txtBusAddress1");
            TextBox txtBusAddress2 = (TextBox)editedItem.FindControl("txtBusAddress2");
            TextBox txtBusAddress3 = (TextBox)editedItem.FindControl("txtBusAddress3");
            TextBox txtBusCity = (TextBox)editedItem.FindControl("txtBusCity");
            TextBox txtBusCountry = (TextBox)editedItem.FindControl("txtBusCountry");
            TextBox txtBusFax = (TextBox)editedItem.FindControl("txtBusFax");
            TextBox txtBusPhone1 = (TextBox)editedItem.FindControl("txtBusPhone1");
            TextBox txtBusPostalCode = (TextBox)editedItem.FindControl("txtBusPostalCode");
            TextBox txtBusState = (TextBox)editedItem.FindControl("txtBusState");
            TextBox txtMobilePhone = (TextBox)editedItem.FindControl("txtMobilePhone");
            TextBox txtEmailAddress2 = (TextBox)editedItem.FindControl("txtEmailAddress2");
            TextBox txtEmailAddress3 = (TextBox)editedItem.FindControl("txtEmailAddress3");
            TextBox txtWebsite = (TextBox)editedItem.FindControl("txtWebsite");
            DropDownList dlStatus = (DropDownList)editedItem.FindControl("dlStatus");
            DropDownList drpUserType = (DropDownList)editedItem.FindControl("drpUserType");
            RadioButton rbMailYes = (RadioButton)editedItem.FindControl("rbMailYes");
            bool isChanged = false;

            StringBuilder sbError = new StringBuilder();

            // Validation
            //
            if (txtEmailAddress1.Text.Length <= 0)
            {
                // The verbatim string makes each entry end in a backslash followed by n, not a
                // real line break.
                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrEmailAddress1Empty"));
            }
            // The login name is required only when UserID is non-zero; with UserID 0 an empty
            // login passes this check.
            if (UserID != 0 && txtLoginName.Text == "")
            {
                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrLoginEmpty"));
            }
            if (txtFirstName.Text == "")
            {
                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrFirstNameEmpty"));
            }
            if (txtLastName.Text == "")
            {
                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrLastNameEmpty"));
            }
            if (txtCompany.Text == "")
            {
                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrCompanyEmpty"));
            }

            // The stored record is loaded so the form can be compared with it: login, password
            // hash, status and unit come from here.
            User temp = new User(iUserID, UserID);

            //Check if user number is exceeded
            if (!temp.isVendor && temp.StatusID == 2 && Convert.ToInt32(dlStatus.SelectedValue) == (int)BeldeRen.Statuses.Active
                && LicenseManager.GetisLicensedUserCountReached())
            {
                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrUserCountReached"));
            }

            // Uniqueness is checked only when the login is changed, so keeping one's own login
            // never matches the record itself.
            if (temp.LoginName != txtLoginName.Text)
            {
                if (User.LoginExists(txtLoginName.Text))
                {
                    sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrLoginInUse"));
                }
            }

            // Password update
            if (txtOldPassword.Text.CompareTo("") != 0 ||
                txtNewPassword.Text.CompareTo("") != 0 ||
                txtConfirmPassword.Text.CompareTo("") != 0)
            {

                // Any one filled password field starts the whole change. The else-if chain reports
                // one problem at a time in this order: old, new, confirmation, then mismatch.
                if (txtOldPassword.Text == "")
                {
                    sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrExistingPasswordEmpty"));
                }
                else if (txtNewPassword.Text == "")
                {
                    sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrPasswordEmpty"));
                }
                else if (txtConfirmPassword.Text == "")
                {
                    sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrPasswordConfirmEmpty"));
                }
                else if (txtNewPassword.Text != txtConfirmPassword.Text)
                {
                    sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrPasswordConfirmationFail"));
                }
                else
                {

                    // The stored value is compared with a SHA1 hash of the user's ID joined to the
                    // typed old password. For user 42 and password "abc", the hashed input is
                    // "42abc".
                    string sOldPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(temp.ID.ToString() + txtOldPassword.Text, "SHA1");

                    if (temp.Password != sOldPassword)
                    {
                        sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrWrongPassword"));
                    }
                    else
                    {
                        Regex r = null;

                        // The policy checks run on the confirmation text, which by this point
                        // equals the new password.
                        if (Globals.EnforceMinimumPasswordLength
                            && txtConfirmPassword.Text.Length < Globals.MinimumPasswordLength)
                        {
                            sbError.AppendFormat(@"{0}\n", string.Format(GetLocalResourceObject("ErrorPasswordLength").ToString(), Globals.MinimumPasswordLength));
                        }

                        if (Globals.RequireNonAlphabeticCharacters)
                        {
                            // Passes when the password has a digit or a non-word character.
                            // "abcdef" fails and "abc1" passes; an underscore counts as a word
                            // character, so "abc_" fails.
                            r = new Regex(@"\W|\d");

                            if (!r.IsMatch(txtConfirmPassword.Text))
                            {
                                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrorPasswordNonAlphabetic").ToString());
                            }
                        }

                        if (Globals.RequireUpperLowerCase)
                        {
                            // The two lookaheads need at least one lowercase and one uppercase
                            // ASCII letter: "Abc" passes and "abc" fails.
                            r = new Regex(@"^.*(?=.*[a-z])(?=.*[A-Z]).*$");

                            if (!r.IsMatch(txtConfirmPassword.Text))
                            {
                                sbError.AppendFormat(@"{0}\n", GetLocalResourceObject("ErrorPasswordUpperLower").ToString());
                            }
                        }

                        // The password is set only if no error of any kind has been gathered so
                        // far, including the field checks made before the password block.
                        if (sbError.Length == 0)
                        {
                            temp.Password = txtConfirmPassword.Text;
                            isChanged = true;

                            RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("MsgPasswordChanged").ToString()));
                        }
                    }
                }
            }

            //Check if Unit is Active
            BusinessUnit bu;
            // Reactivating a user whose stored status is Inactive, with the literal value "1"
            // chosen, is refused while that user's own unit is still Inactive.
            if (dlStatus.SelectedValue == "1" && temp.StatusID == (int)Statuses.Inactive)
            {
                bu = new BusinessUnit(temp.UnitID);
                if (bu.StatusID == (int)Statuses.Inactive)
                {
                    sbError.AppendFormat(@"{0}\n", GetStringFromResource("UserUnitInactive"));
                }
            }
            // Output message and exit
            if (sbError.Length > 0)
            {
                // A heading line is put before the gathered errors. Cancelling keeps the form
                // open, and on insert it also makes the caller remove the just-created user.
                sbError.Insert(0, string.Format(@"{0}\n", GetLocalResourceObject("MsgErrorsSaving").ToString()));
                Alert(sbError.ToString());
                e.Canceled = true;
                return;
            }

            // A new User instance is loaded, and all following assignments go to this instance
            // rather than to the one used for validation.
            temp = new User(iUserID, UserID);
            temp.LoginName = txtLoginName.Text;
            temp.StatusMessage = "";

            temp.LastName = txtLastName.Text;
            temp.FirstName = txtFirstName.Text;
            temp.JobTitle = txtJobTitle.Text;
            temp.Company = txtCompany.Text;
            temp.Department = txtDepartment.Text;
            temp.Title = txtTitle.Text;
            temp.BusinessStreet1 = txtBusAddress1.Text;
            temp.BusinessStreet2 = txtBusAddress2.Text;
            temp.BusinessStreet3 = txtBusAddress3.Text;
            temp.BusinessCity = txtBusCity.Text;
            temp.BusinessCountry = txtBusCountry.Text;
            temp.BusinessFax = txtBusFax.Text;
            temp.BusinessPhone1 = txtBusPhone1.Text;
            temp.BusinessPostalCode = txtBusPostalCode.Text;
            temp.BusinessState = txtBusState.Text;
            temp.MobilePhone = txtMobilePhone.Text;
            temp.EmailAddress1 = txtEmailAddress1.Text;
            temp.EmailAddress2 = txtEmailAddress2.Text;
            temp.EmailAddress3 = txtEmailAddress3.Text;
            temp.Webpage = txtWebsite.Text;

            // Status, manager and user type are applied only when UserID is non-zero, the record's
            // ID is above 1, and the record is not UserID's own. ParentID is always set to 1 here,
            // whatever is chosen in the manager list.
            if (UserID != 0 && iUserID > 1 && iUserID != UserID)
            {
                temp.StatusID = Convert.ToInt32(dlStatus.SelectedValue);
                temp.ParentID = 1;
                temp.UserTypeID = Convert.ToInt32(drpUserType.SelectedValue);
            }

            // A reset is mailed when "mail yes" is checked or when UserID is 0, and only if the
            // first e-mail address is filled in. It replaces any password typed above and marks
            // the password as changed.
            if (rbMailYes.Checked || UserID == 0)
            {
                if (temp.EmailAddress1 != null && temp.EmailAddress1 != "")
                {
                    string sPassword = BeldeRen.Application.ResetPassword(temp.ID);
                    temp.Password = sPassword;
                    isChanged = true;
                    string sSubject = "";
                    string[] msgBody = new string[2];
                    // The subject resource depends on the login starting with "Login" or UserID
                    // being non-zero. Both branches send the same body: login name, then the
                    // generated password.
                    if (txtLoginName.Text.ToString().StartsWith("Login") || UserID != 0)
                    {
                        sSubject = GetLocalResourceObject("EmailSubject1.Text").ToString();
                        msgBody[0] = temp.LoginName;
                        msgBody[1] = sPassword;
                    }
                    else
                    {
                        sSubject = GetLocalResourceObject("EmailSbuject2.Text").ToString();
                        msgBody[0] = temp.LoginName;
                        msgBody[1] = sPassword;
                    }
                    // With UserID 0 the mail is sent on behalf of ID 1.
                    int userID = UserID != 0 ? UserID : 1;
                    string sMailError = TSMail.SendOut(MailTemplate.VendorPasswordReset, userID, temp.ID, sSubject, msgBody);

                    // Any non-empty result from SendOut counts as a mail failure. It only shows an
                    // alert; the profile is still saved and reported as saved.
                    if (sMailError.CompareTo("") != 0)
                    {
                        string script = string.Format(" alert('{0}'); ",
                                GetLocalResourceObject("AlertMSG.MailFailure").ToString());
                        RegisterJavaScript(script);
                    }
                }
            }

            // An expiry is set only after a typed or mailed password change and when
            // PasswordExpiry is positive. For example, "90" gives Globals.TimeZoneOffSet plus 90
            // days.
            if (isChanged && Convert.ToInt32(Globals.PasswordExpiry) > 0)
            {
                temp.PasswordExpire = Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(Globals.PasswordExpiry));
            }
        
            Alert(GetStringFromResource("ProfileSaved"));
        }

        protected void RadGrid2_ItemCommand(object source, GridCommandEventArgs e)
        {
        }

        /// <summary>
        /// For users, a blank user is created in the parent unit first, so UpdateUserDetail has an
        /// ID to validate and fill.
        /// </summary>
        protected void RadGrid2_InsertCommand(object source, GridCommandEventArgs e)
        {
            GridEditableItem editedItem = e.Item as GridEditableItem;
            if ("Users".Equals(e.Item.OwnerTableView.Name))
            {
                GridDataItem parentItem = editedItem.OwnerTableView.ParentItem;
                // The unit comes from the "ID" data key of the parent row that owns this nested
                // users table.
                int iBusinessUnitID = Convert.ToInt32(parentItem.OwnerTableView.DataKeyValues[parentItem.ItemIndex]["ID"].ToString());

                Users u = new Users(UserID, iBusinessUnitID, false);
                User u1 = u.Add();

                UpdateUserDetail(editedItem, u1.ID, e);
                // A refused form leaves no half-made user behind.
                if (e.Canceled) u.Remove(u1.ID);
            }
            else // BusinessUnits
            {
                TextBox txtName = (TextBox)editedItem.FindControl("txtName");

                if (string.IsNullOrEmpty(txtName.Text))
                {
                    Alert(GetStringFromResource("CompanyCannotEmpty"));
                    e.Canceled = true;
                    return;
                }

                // The mode stored by Initialize is passed as both type arguments of the new unit
                // collection; the new unit then receives the typed name.
                int iAccessType = AccessType;

                BusinessUnits buc = new BusinessUnits(UserID, iAccessType, iAccessType, 1, ShowOrder.ShowAll, true);

                BusinessUnit bu = buc.Add();
                bu.Name = txtName.Text;
            
                Alert(GetStringFromResource("ItemSaved"));
            }
        }

        /// <summary>
        /// Called for every grid item, so it branches on the item kind. Command rows get their add
        /// buttons, edit forms get their lists filled, and normal data rows get their edit and
        /// delete buttons set.
        /// </summary>
        protected void RadGrid2_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridCommandItem)
            {
                // Both add buttons are shown only with Create permission on the Vendors function.
                // The null check covers command rows that lack either button.
                bool isEnable = GroupManager.IsEnable(UserID, (int)Function.Vendors, (int)Permisson.Create);
                GridCommandItem commandItem = (GridCommandItem)e.Item;
                Button addNewRecordButton = (Button)commandItem.FindControl("AddNewRecordButton");
                LinkButton initInsertButton = (LinkButton)commandItem.FindControl("InitInsertButton");
                if (addNewRecordButton != null && initInsertButton != null)
                {
                    addNewRecordButton.Visible = isEnable;
                    initInsertButton.Visible = isEnable;
                    // For example, with RegUser 5 and 6 active users, adding a user in
                    // ResellerAdmins mode first runs the client function UserLimitation, whose
                    // return value decides whether the postback goes ahead.
                    if (AccessType == (int)BusinessUnitType.ResellerAdmins
                        && "Users".Equals(e.Item.OwnerTableView.Name)
                        && Globals.RegUser > 0 && Users.GetActiveUserCount(UserAccess.Maximum) >= Globals.RegUser + 1)
                    {
                        addNewRecordButton.Attributes.Add("onclick", "return UserLimitation();");
                        initInsertButton.Attributes.Add("onclick", "return UserLimitation();");
                    }
                }
            }

            if ((e.Item is GridEditableItem) && e.Item.IsInEditMode)
            {
                GridEditableItem editedItem = e.Item as GridEditableItem;

                if ("Users".Equals(e.Item.OwnerTableView.Name))
                {
                    GridDataItem parentItem = editedItem.OwnerTableView.ParentItem;
                    int iBusinessUnitID = Convert.ToInt32(parentItem.OwnerTableView.DataKeyValues[parentItem.ItemIndex]["ID"].ToString());
                    int iUserID = 0;
                    bool exp = false;
                    // An insert form has no data key, so the lookup throws. exp then marks a new
                    // user and iUserID stays 0, which loads User(0) below.
                    try
                    {
                        iUserID = (Int32)editedItem.OwnerTableView.DataKeyValues[editedItem.ItemIndex]["ID"];
                    }
                    catch
                    {
                        exp = true;
                    }

                    BusinessUnit bu = new BusinessUnit(iBusinessUnitID);
                    User user = new User(iUserID);
                    DropDownList drpUserType = (DropDownList)editedItem.FindControl("drpUserType");
                    DropDownList drpManager = (DropDownList)editedItem.FindControl("drpManager");
                    DropDownList dlStatus = (DropDownList)editedItem.FindControl("dlStatus");
                    // Above the licensed count the status list gets a client check through
                    // SetActiveUser; the status row itself is hidden just below.
                    if (Globals.RegUser > 0 && Users.GetActiveUserCount(UserAccess.Maximum) >= Globals.RegUser + 1)
                    {
                        dlStatus.Attributes.Add("OnChange", "return SetActiveUser(this);");
                    }
                    RadioButton rbMailYes = (RadioButton)editedItem.FindControl("rbMailYes");
                    RadioButton rbMailNo = (RadioButton)editedItem.FindControl("rbMailNo");
                    TextBox txtLoginName = (TextBox)editedItem.FindControl("txtLoginName");
                    TextBox txtFirstName = (TextBox)editedItem.FindControl("txtFirstName");
                    TextBox txtLastName = (TextBox)editedItem.FindControl("txtLastName");

                    HtmlTableRow trUserType = (HtmlTableRow)editedItem.FindControl("trUserType");
                    HtmlTableRow trStatus = (HtmlTableRow)editedItem.FindControl("trStatus");
                    trStatus.Visible = false;
                    HtmlTableRow trManager = (HtmlTableRow)editedItem.FindControl("trManager");
                    HtmlTableRow trResetPassword = (HtmlTableRow)editedItem.FindControl("trResetPassword");
                    HtmlTableRow trOldPassword = (HtmlTableRow)editedItem.FindControl("trOldPassword");
                    HtmlTableRow trNewPassword = (HtmlTableRow)editedItem.FindControl("trNewPassword");
                    HtmlTableRow trComfirmPassword = (HtmlTableRow)editedItem.FindControl("trComfirmPassword");

                    TextBox txtBusinessUnitName = (TextBox)editedItem.FindControl("txtCompany");
                    // The company box always shows the parent unit's name, which then satisfies
                    // the company check in UpdateUserDetail.
                    txtBusinessUnitName.Text = bu.Name;

                    string rename = string.Format("alert('{0}'); this.focus(); this.select()", GetStringFromResource("AlertMSGRenameUser"));
                    
                    // For an existing user whose login does not start with "Login", and when
                    // UserID is non-zero, editing first or last name shows the rename warning and
                    // reselects the field.
                    if (!exp && !txtLoginName.Text.StartsWith("Login") && UserID != 0)
                    {
                        txtFirstName.Attributes.Add("onchange", rename);
                        txtLastName.Attributes.Add("onchange", rename);
                    }

                    // Own information display
                    // Other users's information display
                    if (iUserID == this.UserID)
                    {
                        trUserType.Visible = false;
                        trManager.Visible = false;
                        trResetPassword.Visible = false;
                    }
                    else
                    {
                        trManager.Visible = false;
                        trOldPassword.Visible = false;
                        trNewPassword.Visible = false;
                        trComfirmPassword.Visible = false;

                        // A new user must be mailed a password: "yes" is forced and "no" is
                        // disabled.
                        if (exp)
                        {
                            rbMailYes.Checked = true;
                            rbMailNo.Checked = false;
                            rbMailNo.Enabled = false;
                        }
                    }

                    dlStatus.DataSource = new StatusList(user.ID, true);
                    dlStatus.DataTextField = "Name";
                    dlStatus.DataValueField = "ID";
                    dlStatus.DataBind();
                    // Setting SelectedValue to a value that is not in the bound list throws, so a
                    // stored status missing from the list leaves the default selection.
                    try
                    {
                        dlStatus.SelectedValue = user.StatusID.ToString();
                    }
                    catch { }

                    // User types come from the parent unit's type, so the choices follow the unit
                    // rather than the user.
                    UserTypeList typeList = new UserTypeList(bu.UnitType, true);
                    drpUserType.DataSource = typeList;
                    drpUserType.DataTextField = "Name";
                    drpUserType.DataValueField = "ID";
                    drpUserType.DataBind();
                    try
                    {
                        drpUserType.SelectedValue = user.UserTypeID.ToString();
                    }
                    catch { }

                    // populate manager pull down
                    drpManager.Items.Clear();

                    Users users = new Users(user.UnitID, user.ID, true);
                    users.SortField = "Name";
                    users.SortOrder = SortOrder.Ascending;
                    users.Sort();
                    drpManager.DataSource = users;
                    drpManager.DataTextField = "Name";
                    drpManager.DataValueField = "ID";
                    drpManager.DataBind();
                    try
                    {
                        // The user's own entry is first selected and removed so nobody can be
                        // their own manager. Then the stored parent is selected; if that value is
                        // absent, the exception is swallowed.
                        if (users.Count != 0)
                        {
                            drpManager.SelectedValue = user.ID.ToString();
                            drpManager.Items.RemoveAt(drpManager.SelectedIndex);
                            drpManager.SelectedValue = user.ParentID.ToString();
                        }
                    }
                    catch { }

                    // The built-in user cannot be changed
                    if (user.ID == 1)
                    {
                        dlStatus.Enabled = false;
                        drpManager.Enabled = false;
                        drpUserType.Enabled = false;
                    }

                    // Built from the same Globals flags that UpdateUserDetail checks, so the
                    // listed rules match the checks applied on save. With no rule enabled, the
                    // label is hidden.
                    Label LabelRequirements = (Label)editedItem.FindControl("LabelRequirements");
                    StringBuilder reqs = new StringBuilder();
                    if (Globals.EnforceMinimumPasswordLength)
                    {
                        reqs.AppendFormat("{0}<br>", string.Format(GetStringFromResource("ErrorPasswordLength"), Globals.MinimumPasswordLength));
                    }
                    if (Globals.RequireNonAlphabeticCharacters)
                    {
                        reqs.AppendFormat("{0}<br>", GetStringFromResource("ErrorPasswordNonAlphabetic"));
                    }
                    if (Globals.RequireUpperLowerCase)
                    {
                        reqs.AppendFormat("{0}<br>", GetStringFromResource("ErrorPasswordUpperLower"));
                    }
                    if (reqs.Length > 0)
                    {
                        LabelRequirements.Text = reqs.ToString();
                    }
                    else
                    {
                        LabelRequirements.Visible = false;
                    }
                }
                else
                {
                    // BusinessUnit
                    DropDownList ddlUnitStatus = (DropDownList)editedItem.FindControl("ddlUnitStatus");
                    // The unit status list is built from UserID, not from the unit being edited.
                    ddlUnitStatus.DataSource = new StatusList(UserID, true);
                    ddlUnitStatus.DataTextField = "Name";
                    ddlUnitStatus.DataValueField = "ID";
                    ddlUnitStatus.DataBind();

                    try
                    {
                        // On an insert form this key lookup throws, and the catch shows the
                        // placeholder name instead. Any other failure inside this block ends up in
                        // that catch too.
                        int iUnitID = (Int32)editedItem.OwnerTableView.DataKeyValues[editedItem.ItemIndex]["ID"];
                        BusinessUnit bu = new BusinessUnit(iUnitID);
                        TextBox txtName = (TextBox)editedItem.FindControl("txtName");
                        txtName.Text = bu.Name;
                        ddlUnitStatus.SelectedValue = bu.StatusID.ToString();

                        // Units 1 and 2 keep their status fixed here; their edit button is also
                        // hidden further down.
                        if (bu.ID == 1 || bu.ID == 2)
                        {
                            ddlUnitStatus.Enabled = false;
                        }
                    }
                    catch
                    {
                        TextBox txtName = (TextBox)editedItem.FindControl("txtName");
                        txtName.Text = GetStringFromResource("EnterCompanyName");
                    }
                }
            }

            // delete user or business unit
            if (e.Item.ItemType == GridItemType.AlternatingItem
                || e.Item.ItemType == GridItemType.Item
                || e.Item.ItemType == GridItemType.SelectedItem)
            {
                // Only real data rows reach this point, so every one of them has a data key to
                // read.
                int iEntityID = Convert.ToInt32(e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex]["ID"].ToString());

                // Edit button
                ImageButton imbEdit = (ImageButton)e.Item.FindControl("ImageButtonEdit");
                if (imbEdit != null)
                {
                    if ("BusinessUnits".Equals(e.Item.OwnerTableView.Name) && (iEntityID == 1 || iEntityID == 2))
                    {
                        imbEdit.Visible = false;
                    }
                    else
                    {
                        imbEdit.Visible = true;
                        imbEdit.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Edit24.gif", this.Page.Theme);
                        imbEdit.Enabled = GroupManager.IsEnable(UserID, Function.Vendors, Permisson.Edit);
                    }
                }

                // Setting data for ALL USERS access level
                if ("Users".Equals(e.Item.OwnerTableView.Name) == false && AccessType == (int)BusinessUnitType.Companies
                    && e.Item is GridDataItem)
                {
                    GridDataItem editdata = (GridDataItem)e.Item;
                    // Replaces the text of cell index 3 on unit rows in the all-users mode, so
                    // this depends on the grid's column order.
                    editdata.Cells[3].Text = GetStringFromResource("All");
                }

                ImageButton imbDelete = (ImageButton)e.Item.FindControl("ImageButtonDelete");
                if (imbDelete != null)
                {
                    // The delete button is shown only with Delete permission, and it is hidden for
                    // users or units that are already Inactive.
                    bool isLog = true;
                    imbDelete.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Delete24.gif", this.Page.Theme);
                    imbDelete.Enabled = GroupManager.IsEnable(UserID, (int)Function.Vendors, (int)Permisson.Delete);
                    if (imbDelete.Enabled)
                    {
                        if ("Users".Equals(e.Item.OwnerTableView.Name))
                        {
                            // The resource text is placed inside a single-quoted JavaScript string
                            // in the confirm dialog.
                            imbDelete.Attributes.Add("onClick", "JavaScript:return confirm('" + GetStringFromResource("DeleteUserConfirm") + "');");

                            // if user is inactive do not show delete
                            User u = new User(iEntityID);
                            if (u.StatusID == (int)Statuses.Inactive)
                            {
                                isLog = false;
                            }
                        }
                        else
                        {
                            imbDelete.Attributes.Add("onClick", "JavaScript:return confirm('" + GetStringFromResource("DeleteUnitConfirm") + "');");

                            BusinessUnit bu = new BusinessUnit(iEntityID);
                            if (bu.StatusID == (int)Statuses.Inactive)
                            {
                                isLog = false;
                            }
                        }
                        imbDelete.Visible = isLog;
                    }
                    else
                    {
                        imbDelete.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Users are never removed here: apart from IDs 1 and 3 they are only set Inactive. A unit
        /// that still has users is refused with an alert; otherwise it is removed when the
        /// collection allows it, or else set Inactive.
        /// </summary>
        protected void RadGrid2_DeleteCommand(object source, GridCommandEventArgs e)
        {
            int iEnityID = Convert.ToInt32(((GridDataItem)e.Item).OwnerTableView.DataKeyValues[e.Item.ItemIndex]["ID"].ToString());
            GridEditableItem editedItem = e.Item as GridEditableItem;

            if ("Users".Equals(e.Item.OwnerTableView.Name))
            {
                GridDataItem parentItem = editedItem.OwnerTableView.ParentItem;

                User u = new User(iEnityID);

                Users us = new Users(iEnityID, u.UnitID, true);

                if (u.ID != 1 && u.ID != 3)
                {
                    u.StatusID = (int)Statuses.Inactive;

                    Alert(GetStringFromResource("UserDeleted"));
                }
            }
            else
            {
                BusinessUnit bu = new BusinessUnit(iEnityID);

                BusinessUnit thisUnitParent = new BusinessUnit(bu.ParentID);

                BusinessUnits buc = new BusinessUnits(thisUnitParent.ID, UserID, true);
                Users uc = new Users(UserID, bu.ID, true);
                // Returning here leaves the unit untouched whenever at least one user is still
                // listed under it.
                if (uc.Count > 0)
                {
                    RegisterJavaScript("alert('" + GetStringFromResource("LabelErrorMsg.DeleteUnit") + "');"); return;
                }

                if (buc.isRemovable(iEnityID))
                {
                    buc.Remove(iEnityID);
                }
                else
                {
                    bu.StatusID = (int)Statuses.Inactive;
                    Alert(GetStringFromResource("SetUnitInactive"));
                }
            }
        }

        /// <summary>
        /// In the reseller modes the sub-units of the stored type are loaded. In Companies or
        /// Customers mode the list holds only unit 1. The result is then sorted by name.
        /// </summary>
        protected void RadGrid2_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            BusinessUnits buc = new BusinessUnits(UserID, false);
            if (AccessType != (int)BusinessUnitType.Companies && AccessType != (int)BusinessUnitType.Customers)
            {
                buc.LoadAllSubUnits(AccessType);
            }
            else
            {
                BusinessUnit tmp = new BusinessUnit(1);
                buc.m_Items.Add(tmp);
            }
            buc.SortField = "Name";
            buc.SortOrder = SortOrder.Ascending;
            buc.Sort();

            RadGrid2.DataSource = buc;
        }

        /// <summary>
        /// When exactly one unit row is shown, outside ResellerClients mode, it is expanded and its
        /// header, filter, expand column and Tools column are hidden, so its users appear as if
        /// they were the top level.
        /// </summary>
        protected void RadGrid2_PreRender(object sender, EventArgs e)
        {
            if (AccessType != (int)BusinessUnitType.ResellerClients
                && RadGrid2.MasterTableView.Items.Count == 1)
            {
                RadGrid2.MasterTableView.Items[0].Expanded = true;
                RadGrid2.MasterTableView.ExpandCollapseColumn.Visible = false;
                RadGrid2.MasterTableView.AllowFilteringByColumn = false;
                RadGrid2.MasterTableView.ShowHeader = false;
                RadGrid2.Columns.FindByUniqueName("Tools").Visible = false;
            }
        }

        /// <summary>
        /// Runs whenever a unit row is expanded. The nested table gets the users of that unit, read
        /// from the parent row's "ID" data key.
        /// </summary>
        protected void RadGrid2_DetailTableDataBind(object source, GridDetailTableDataBindEventArgs e)
        {
            GridDataItem dataItem = e.DetailTableView.ParentItem;
            int iUnitID = Convert.ToInt32(dataItem.OwnerTableView.DataKeyValues[dataItem.ItemIndex]["ID"].ToString());

            Users users = null;
            if (AccessType != (int)BusinessUnitType.Companies)
            {
                users = new Users(UserID, iUnitID, false, true);
            }
            else // All User Access: every user of the system is listed.
            {
                // Unit 0 with LoadAllUsersByStatus(true) ignores the expanded row's unit.
                users = new Users(UserID, 0, false, false);
                users.LoadAllUsersByStatus(true);
            }
            users.SortField = "Name";
            users.SortOrder = SortOrder.Ascending;
            users.Sort();

            e.DetailTableView.DataSource = users;
        }
    }
}
