/*
 * Shows a user's profile in an ASP.NET user control so the person can view it, edit it or
 * register, and saves the result. A caller first runs Initialize, which stores the profile id,
 * unit type and module in hidden fields and then calls Start to load the user, fill the text boxes
 * and bind the status, type, manager, trade and role lists. The save handler reads the same hidden
 * fields back on postback, collects every validation message into one alert, and only then creates
 * or updates the user, optionally resetting and mailing a password. Trade and role checkboxes post
 * a packed string through hdButtonAction, which ButtonAction_Click parses to add or remove links.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.DataProvider;
using BeldeRen.Utils;
using BeldeRen.Notification;

namespace SharedControls {
	/// <summary>
	/// The inherited UserID is treated as the signed-in user, and zero means nobody is signed in,
	/// so the control runs as self-registration. hdUserID holds the profile being shown, which can
	/// differ from UserID when one user edits another.
	/// </summary>
	public class UserProfile : BaseUserControl {
		protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected Telerik.Web.UI.RadNotification ntfUser;
		protected Panel PanelMain;
		protected Panel PanelEditDetails;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected Label lblUserEdit;
		protected Label lblLoginName;
		protected TextBox txtLoginName;
		protected Label lblFirstName;
		protected TextBox txtFirstName;
		protected Label lblLastName;
		protected TextBox txtLastName;
		protected Label lblUserType;
		protected DropDownList drpUserType;
		protected Label lblBUStatus;
		protected DropDownList dlStatus;
		protected Label lblManager;
		protected DropDownList drpManager;
		protected Label Label1;
		protected TextBox txtOldPassword;
		protected Label Label2;
		protected Label LabelRequirements;
		protected TextBox txtNewPassword;
		protected Label Label3;
		protected TextBox txtConfirmPassword;
		protected LinkButton btnSaveChanges_Top;
		protected Label lblEmailOptions;
		protected RadioButton rbMailYes;
		protected RadioButton rbMailNo;
		protected Label lblTitle;
		protected TextBox txtTitle;
		protected Label lblCompany;
		protected TextBox txtCompany;
		protected Label lblDepartment;
		protected TextBox txtDepartment;
		protected Label lblJobTitle;
		protected TextBox txtJobTitle;
		protected Label lblBusAddress1;
		protected TextBox txtBusAddress1;
		protected Label lblBusAddress2;
		protected TextBox txtBusAddress2;
		protected Label lblBusAddress3;
		protected TextBox txtBusAddress3;
		protected Label lblBusCity;
		protected TextBox txtBusCity;
		protected Label lblBusState;
		protected TextBox txtBusState;
		protected Label lblBusPostalCode;
		protected TextBox txtBusPostalCode;
		protected Label lblBusCountry;
		protected TextBox txtBusCountry;
		protected Label lblBusPhone1;
		protected TextBox txtBusPhone1;
		protected Label lblBusinessFax;
		protected TextBox txtBusFax;
		protected Label lblMobilePhone;
		protected TextBox txtMobilePhone;
		protected Label lblEmailAdd1;
		protected TextBox txtEmailAddress1;
		protected Label lblEmailAdd2;
		protected TextBox txtEmailAddress2;
		protected Label lblEmailAdd3;
		protected TextBox txtEmailAddress3;
		protected Label lblWebsite;
		protected TextBox txtWebsite;
		protected System.Web.UI.HtmlControls.HtmlTableRow RowDefaultRoles;
		protected Label LabelDefaultRoles;
		protected Label Roles;
		protected Telerik.Web.UI.RadGrid RadGrid2;
		protected System.Web.UI.HtmlControls.HtmlTableRow RowAcceptConditions;
		protected CheckBox CheckBoxAcceptConditions;
		protected LinkButton btnSaveChanges_Bottom;
		protected Panel PanelTrades;
		protected Label Label4;
		protected Telerik.Web.UI.RadGrid RadGrid1;
		protected Panel PanelRegistrationSuccess;
		protected Label LabelRegistrationSuccess;
		protected Button ButtonAction;

		/// <summary>
		/// The hidden fields carry state between postbacks: Initialize writes them, and Start, the
		/// save handler, the grid binding events and ButtonAction_Click read them back.
		/// hdButtonAction receives an "action|params" string from the checkbox scripts.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitType;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;

		#region Page_Load

		/// <summary>
		/// Runs on every request, so both grids and the notification keep the same skin after AJAX
		/// postbacks.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			RadGrid1.Skin = Skin(false, false);
			RadGrid2.Skin = Skin(false, false);
			ntfUser.Skin =  Skin(false, false);
		}

		#endregion

		#region OnInit

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

		}
		#endregion

		#region Initialize
		/// <summary>
		/// Must run before any postback handler, because the save, grid and action code all read
		/// the hidden fields set here. For example, a visitor with UserID 0 and iUserID 0 gets the
		/// short form: most rows hidden, the accept-conditions row shown and the default roles
		/// hidden.
		/// </summary>
		public void Initialize(int iUserID, bool Added, BusinessUnitType UnitType, bool ReadOnly,string strFrom, ModuleType Product)
		{
			this.hdModuleType.Value=Convert.ToInt32(Product).ToString();
				
			// A caller passing 0 while someone is signed in falls back to the signed-in user's own
			// record.
			if((0 == iUserID) && (0 != this.UserID))
			{
				//reset this userID so to allow user control to display correctly when new record is being saved
				iUserID = this.UserID;
			}

			// Single quotes are escaped so the resource text stays inside the JavaScript string
			// literal; for example, don't becomes don\'t.
			string alertScript = string.Format("alert('{0}');", GetLocalResourceObject("AlertMSGRenameUser").ToString().Replace("'","\\'"));
			
			this.RowAcceptConditions.Visible = false;

			this.PanelEditDetails.Visible = true;
			this.PanelRegistrationSuccess.Visible = false;

			// These must be set before Start, which builds the User and the lists from them.
			this.hdUserID.Value = iUserID.ToString();
			this.hdUnitType.Value = ((int)UnitType).ToString();
			
			Start();
			// The rename warning on blur only appears for a signed-in session whose login does not
			// begin with "Login".
			if(!this.txtLoginName.Text.StartsWith("Login")&&(0 != UserID))
			{	
				this.txtFirstName.Attributes.Add("onblur", alertScript);
				this.txtLastName.Attributes.Add("onblur", alertScript);
			}
			
			if(0 != UserID)
			{
				// The row indexes follow the row order of Table1 in the markup, so adding or
				// removing rows there shifts which fields these lines hide.
				if(iUserID == UserID)
				{
					//I want to edit my details
					this.Table1.Rows[4].Visible = false;
					this.Table1.Rows[5].Visible = false;
					this.Table1.Rows[6].Visible = false;
					this.Table1.Rows[11].Visible = false;

				}
				else
				{
					this.Table1.Rows[6].Visible = false;
					this.Table1.Rows[7].Visible = false;
					this.Table1.Rows[8].Visible = false;
					this.Table1.Rows[9].Visible = false;

					// When another user has just been added, mail is forced to Yes and locked, so
					// the save handler always generates and mails a password for them.
					if(Added)
					{
						rbMailYes.Checked = true;
						rbMailNo.Checked = false;
						rbMailNo.Enabled = false;
					}
				}
			}
			else
			{
				this.Table1.Rows[1].Visible = false;
				this.Table1.Rows[4].Visible = false;
				this.Table1.Rows[5].Visible = false;
				this.Table1.Rows[6].Visible = false;
				this.Table1.Rows[7].Visible = false;
				this.Table1.Rows[8].Visible = false;
				this.Table1.Rows[9].Visible = false;
				this.Table1.Rows[10].Visible = false;
				this.Table1.Rows[11].Visible = false;

				this.RowAcceptConditions.Visible = true;

				this.RowDefaultRoles.Visible = false;
			}		

			// Only ever locks the form; passing false leaves the current editability as it is.
			if(ReadOnly)
			{
				this.setEditableField(ReadOnly);
			}

			// The save buttons start disabled and are enabled only for known callers:
			// "UserProperty" checks the edit permission that matches the unit type (1 or 2), and
			// "UserProfile" always allows saving. Any other strFrom, or another unit type, leaves
			// both buttons disabled.
			if (UserID != 0)
			{
				User ouser = new User(System.Convert.ToInt32(hdUserID.Value),UserID);
				BusinessUnit obu = new BusinessUnit(ouser.UnitID,"");
		
			
			
				bool isEnabled = false;

				switch(strFrom)
				{
					case "UserProperty":
						if(obu.UnitTypeID == 1)
						{
							isEnabled = GroupManager.IsEnable(UserID,Function.UserPropertyEditInOrg,Permisson.Edit);
						}
						else if(obu.UnitTypeID == 2)
						{
							isEnabled = GroupManager.IsEnable(UserID,Function.UserPropertyEditInVendor,Permisson.Edit);
						}
						break;

					case "UserProfile":
						isEnabled = true;
						break;
				}

				this.btnSaveChanges_Top.Enabled =  isEnabled;
				this.btnSaveChanges_Bottom.Enabled = isEnabled;
			}
		}
		#endregion

		#region setEditableField
		/// <summary>
		/// With true, it hides both save buttons and locks every text field, dropdown and mail
		/// option. The password boxes, grids and accept checkbox are not changed.
		/// </summary>
		private void setEditableField(bool b)
		{
			
			this.btnSaveChanges_Bottom.Visible = !b;
			this.btnSaveChanges_Top.Visible = !b;
			this.txtBusAddress1.ReadOnly = b;
			this.txtBusAddress2.ReadOnly = b;
			this.txtBusAddress3.ReadOnly =  b;
			this.txtBusCity.ReadOnly =  b;
			this.txtBusCountry.ReadOnly =  b;
			this.txtBusFax.ReadOnly =  b;
			this.txtBusPhone1.ReadOnly = b;
			this.txtBusPostalCode.ReadOnly =  b;
			this.txtBusState.ReadOnly = b;
			this.txtCompany.ReadOnly =  b;
			this.txtDepartment.ReadOnly = b;
			this.txtEmailAddress1.ReadOnly = b;
			this.txtEmailAddress2.ReadOnly = b;
			this.txtEmailAddress3.ReadOnly = b;
			this.txtFirstName.ReadOnly =  b;
			this.txtJobTitle.ReadOnly = b;
			this.txtLastName.ReadOnly = b;
			this.txtLoginName.ReadOnly = b;
			this.txtMobilePhone.ReadOnly = b;
			this.txtTitle.ReadOnly =  b;
			this.txtWebsite.ReadOnly =  b;
			this.dlStatus.Enabled = !b;
			this.drpManager.Enabled = !b;
			this.drpUserType.Enabled = !b;
			this.rbMailNo.Enabled = !b;
			this.rbMailYes.Enabled = !b;


		}
		#endregion

		#region Start()
		/// <summary>
		/// Loads the user named by hdUserID as seen by UserID and copies its fields into the form,
		/// then binds the lists and the password-requirements text.
		/// </summary>
		private void Start()
		{
			User ouser = new User(System.Convert.ToInt32(hdUserID.Value), UserID);

			this.txtLoginName.Text = ouser.LoginName;
			this.txtLastName.Text = ouser.LastName;
			this.txtFirstName.Text = ouser.FirstName;
			this.txtBusAddress1.Text = ouser.BusinessStreet1;
			this.txtBusAddress2.Text = ouser.BusinessStreet2;
			this.txtBusAddress3.Text = ouser.BusinessStreet3;
			this.txtBusCity.Text = ouser.BusinessCity;
			this.txtBusCountry.Text = ouser.BusinessCountry;
			this.txtBusFax.Text = ouser.BusinessFax;
			this.txtBusPhone1.Text =  ouser.BusinessPhone1;
			this.txtBusPostalCode.Text = ouser.BusinessPostalCode;
			this.txtBusState.Text = ouser.BusinessState;
			this.txtCompany.Text = ouser.Company;

			// For unit type 1, an empty company is shown as the configured company name instead.
			if(System.Convert.ToInt32(hdUnitType.Value) == 1 && ouser.Company == "")
			{
				this.txtCompany.Text = Globals.CompanyName;
			}

			this.txtDepartment.Text = ouser.Department;
			this.txtEmailAddress1.Text = ouser.EmailAddress1;
			this.txtEmailAddress2.Text = ouser.EmailAddress2;
			this.txtEmailAddress3.Text = ouser.EmailAddress3;
			this.txtMobilePhone.Text= ouser.MobilePhone;
			this.txtJobTitle.Text =  ouser.JobTitle;
			this.txtTitle.Text = ouser.Title;
			this.txtWebsite.Text = ouser.Webpage;
		
			//BindStatus			
			dlStatus.DataSource = new StatusList(Convert.ToInt32(hdUserID.Value),true);
			dlStatus.DataTextField = "Name";
			dlStatus.DataValueField = "ID";
			dlStatus.DataBind();
			// If the stored status is not in the bound list, setting SelectedValue throws; the
			// exception is swallowed and the default selection stays.
			try
			{
	
				dlStatus.SelectedValue = ouser.StatusID.ToString() ;
				
			}
			catch
			{
			}
			// The trade grid is shown only for a vendor user inside the ProjectOfficeAdmin module.
			if(ouser.isVendor && System.Convert.ToInt32(hdModuleType.Value)==Convert.ToInt32(ModuleType.ProjectOfficeAdmin))
			{
				BindTrade(ouser.ID);
			}
			else
			{
				this.PanelTrades.Visible = false;
			}

			// This tests the signed-in UserID, not the profile shown, so a vendor editing anyone
			// never sees the default roles.
			if(User.isVendorUser(UserID))
			{
				this.RowDefaultRoles.Visible = false;
			}
			else
			{
				BindDefaultRoles(ouser.isVendor);
			}
			
			// User type and manager lists are bound only for profile ids above 1, so id 0
			// (registration) and id 1 skip them; id 1 also gets these controls locked further
			// down.
			if (Convert.ToInt32(hdUserID.Value) > 1)
			{
				//bind userTypes
				UserTypeList ulist = new UserTypeList((ouser.isVendor)?BusinessUnitType.Vendor:BusinessUnitType.Organisation,true);
				drpUserType.DataSource = ulist;
				drpUserType.DataTextField = "Name";
				drpUserType.DataValueField = "ID";
				drpUserType.DataBind();
				try
				{
					drpUserType.SelectedValue = ouser.UserTypeID.ToString();
				}
				catch
				{
				}
				
				drpManager.Items.Clear();
				Users ubs = new Users(ouser.UnitID,Convert.ToInt32(hdUserID.Value),true);
				ubs.SortField = "Name";
				ubs.SortOrder = BeldeRen.SortOrder.Ascending;
				ubs.Sort();
				drpManager.DataSource = ubs;
				drpManager.DataTextField = "Name";
				drpManager.DataValueField = "ID";
				drpManager.DataBind();

				// The user's own entry is selected and removed so they cannot be their own
				// manager, and then their ParentID is selected. If either id is missing from the
				// list, the exception ends the sequence there, so a missing own id means nothing
				// is removed.
				try
				{
					if(ubs.Count != 0)
					{
						drpManager.SelectedValue = ouser.ID.ToString();	
						drpManager.Items.RemoveAt(drpManager.SelectedIndex);	
						drpManager.SelectedValue = ouser.ParentID.ToString();				
					}
						
				}
				catch
				{
				}
			}
			
			if(ouser.ID == 1)
			{
				dlStatus.Enabled = false;
				drpManager.Enabled = false;
				drpUserType.Enabled = false;
			}

			// The same three policy flags are checked when saving; each enabled rule adds one line
			// ending in <br>, and with no rules the label is hidden.
			StringBuilder strpswrequirementsb = new StringBuilder();
			if(Globals.EnforceMinimumPasswordLength)
			{
				strpswrequirementsb.AppendFormat("{0}<br>",string.Format(GetLocalResourceObject("ErrorPasswordLength").ToString(),Globals.MinimumPasswordLength));
			}
			if(Globals.RequireNonAlphabeticCharacters)
			{
				strpswrequirementsb.AppendFormat("{0}<br>",GetLocalResourceObject("ErrorPasswordNonAlphabetic").ToString());
			}
			if(Globals.RequireUpperLowerCase)
			{
				strpswrequirementsb.AppendFormat("{0}<br>",GetLocalResourceObject("ErrorPasswordUpperLower").ToString());
			}

			if(strpswrequirementsb.Length>0)
			{
				LabelRequirements.Text = strpswrequirementsb.ToString();
			}
			else
			{
				LabelRequirements.Visible=false;
			}
		}
		#endregion

		#region TestPassword
		private bool TestPassword(string strPassword1,string strPassword2,string strUserId)
		{
			string strPass = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strUserId + strPassword1,"SHA1");
			if(strPass != strPassword2)
			{
				return false;
			}
			return true;
		}
		#endregion

		#region BindTrade
		/// <summary>
		/// Binds the whole trade list sorted by name; whether each row is ticked is decided in
		/// RadGrid1_ItemDataBound.
		/// </summary>
		private void BindTrade(int iVendorID)
		{
			TradeList trd = new TradeList();
			trd.SortField = "Name";
			trd.SortOrder = BeldeRen.SortOrder.Ascending;
			trd.Sort();
			RadGrid1.DataSource = trd;
			RadGrid1.DataBind();
		}
		#endregion

		#region BindDefaultRoles
		/// <summary>
		/// Binds only the roles for the vendor or non-vendor side, sorted by name; the ticks and
		/// enabled state come from RadGrid2_ItemDataBound.
		/// </summary>
		private void BindDefaultRoles(bool isVendor)
		{
			Roles rs = new Roles(isVendor, true);
			rs.SortField = "Name";
			rs.SortOrder = BeldeRen.SortOrder.Ascending;
			rs.Sort();

			RadGrid2.DataSource = rs;
			RadGrid2.DataBind();
		}
		#endregion

		#region btnCancel_Click
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Page.Controls.Clear();
		}
		#endregion

		#region btnSaveChanges_Click
		/// <summary>
		/// Validation messages accumulate in sb, each followed by a literal backslash-n so the
		/// alert script shows line breaks. Nothing is saved unless sb is still empty after every
		/// check, including the unit-status check further down.
		/// </summary>
		protected void btnSaveChanges_Bottom_Click(object sender, System.EventArgs e)
		{		
			bool changed = false;
			StringBuilder sb = new StringBuilder();
		
			if (this.txtEmailAddress1.Text.Length <=  0)
			{
				sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrEmailAddress1Empty"));		
			}

			if (this.UserID != 0)
			{
				if (this.txtLoginName.Text == "")
				{
					sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrLoginEmpty"));
				}
			}
			if(this.txtFirstName.Text == "")
			{
				sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrFirstNameEmpty"));
			}
			if(this.txtLastName.Text == "")
			{
				sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrLastNameEmpty"));				
			}
			if(this.txtCompany.Text == "")
			{
				sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrCompanyEmpty"));				
			}
			
			User ouser = new User(System.Convert.ToInt32(hdUserID.Value), this.UserID);

			// Self-registration must use an unused email and company name and tick the terms
			// checkbox.
			if (this.UserID == 0) // no userid
			{
				if(User.EmailExists(this.txtEmailAddress1.Text))
				{
					sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrEmailInUse"));
				}
				if(User.CompanyExists(this.txtCompany.Text))
				{
					sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrCompanyExists"));
				}
				if(!CheckBoxAcceptConditions.Checked)
				{
					sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrAcceptTermsOfUse"));
				}
			}
			else
			{
				if(!ouser.isVendor)
				{
					// The licence limit is checked only for non-vendor users moving from status 2
					// to the selected value "1"; for example, reactivating such a user while the
					// licensed count is reached adds an error.
					if((ouser.StatusID == 2) && (1 == Convert.ToInt32(this.dlStatus.SelectedValue)) && LicenseManager.GetisLicensedUserCountReached())
					{
						sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrUserCountReached"));
					}
				}
				if(ouser.LoginName != this.txtLoginName.Text)
				{
					if(User.LoginExists(this.txtLoginName.Text))
					{
						sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrLoginInUse"));
					}
				}
				
				// The password block runs if any of the three boxes has text, and the else-if
				// chain then reports only the first problem it finds.
				if (this.txtOldPassword.Text.CompareTo("") != 0 || this.txtNewPassword.Text.CompareTo("") != 0 || this.txtConfirmPassword.Text.CompareTo("") != 0)
				{
					if (this.txtOldPassword.Text == "")
					{
						sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrExistingPasswordEmpty"));
						
					}
					else if (this.txtNewPassword.Text == "")
					{
						sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrPasswordEmpty"));
						
					}
					else if (this.txtConfirmPassword.Text == "")
					{
						sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrPasswordConfirmEmpty"));
						
					}
					else if (this.txtNewPassword.Text != this.txtConfirmPassword.Text)
					{						
						sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrPasswordConfirmationFail"));
						
					}
					else
					{
						// The old password is checked by taking the SHA1 hash of the user's id
						// joined to the typed text and comparing it with the stored value; for
						// user 42 and "abc", the hashed input is "42abc".
						string strPass = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(ouser.ID.ToString() + this.txtOldPassword.Text,"SHA1");
						if (ouser.Password != strPass)
						{
							sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrWrongPassword"));						
						}
						else
						{
							//check against policies to see if we should compare it
							Regex r=null;

							//first check password length
							if(Globals.EnforceMinimumPasswordLength)
							{
								if(this.txtConfirmPassword.Text.Length < Globals.MinimumPasswordLength)
								{
									sb.AppendFormat("{0}\\n",string.Format(GetLocalResourceObject("ErrorPasswordLength").ToString(),Globals.MinimumPasswordLength));
								}
							}
							//enforce non alphbetic characters
							
							if(Globals.RequireNonAlphabeticCharacters)
							{
								// Matches any non-word character or digit; "abc1" passes, while
								// "abcdef" and "abc_def" fail, because the underscore counts as a
								// word character.
								r = new Regex(@"\W|\d");
								if(!r.IsMatch(this.txtConfirmPassword.Text))
								{
									sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrorPasswordNonAlphabetic").ToString());

								}
							}
							//enfrorce mix of upper and lower case
							if(Globals.RequireUpperLowerCase)
							{
								// The lookaheads need at least one ASCII lowercase and one ASCII
								// uppercase letter anywhere; "Abc" passes, while "abc" fails.
								r = new Regex(@"^.*(?=.*[a-z])(?=.*[A-Z]).*$");
								if(!r.IsMatch(this.txtConfirmPassword.Text))
								{
									sb.AppendFormat("{0}\\n",GetLocalResourceObject("ErrorPasswordUpperLower").ToString());
								
								}
							}

							// The password is applied only when no message at all has been
							// collected so far, including the name and email checks. Setting
							// changed pushes the expiry date forward below.
							if(sb.Length == 0)
							{
								ouser.Password = this.txtConfirmPassword.Text;
								changed = true;

								this.RegisterJavaScript(string.Format("alert('{0}'); ",GetLocalResourceObject("MsgPasswordChanged").ToString()));
							}
						}
					}
				}			
			}
	
			// Reactivating a user (selected value "1") is refused while their business unit is
			// inactive.
			if(dlStatus.SelectedValue  == "1" && ouser.StatusID==(int)Statuses.Inactive)
			{
				BusinessUnit bu = new BusinessUnit(ouser.UnitID,"");
				if(bu.StatusID == (int)Statuses.Inactive )
				{
					sb.AppendFormat("{0}\\n","This user's unit is inactive. Please make it active before making this user active.");				
				}
			}

			// A header message is placed in front of the list, everything is shown in one alert,
			// and the method returns without saving.
			if(sb.Length >0)
			{
				sb.Insert(0,string.Format("{0}\\n",GetLocalResourceObject("MsgErrorsSaving").ToString()));
				RadAjaxPanel1.Alert(sb.ToString());
				return;
			}
			// When editing, a fresh User is loaded and takes the login name from the form. When
			// registering, a new business unit named after the company is created, and the new
			// user is added to it with the first email address as the login.
			User u = null;
			if(this.UserID != 0)
			{
				//edit
				u = new User(System.Convert.ToInt32(hdUserID.Value), this.UserID);
				u.LoginName = this.txtLoginName.Text;
			}
			else
			{	//add new user
			    //create new Vendor if no companyid
				BusinessUnits bus = new BusinessUnits(2,1,false);
				BusinessUnit bu = bus.Add();
				bu.BusinessName = this.txtCompany.Text;

				Users us = new Users(this.UserID,bu.ID,false);
				u = us.Add();
				u.LoginName = this.txtEmailAddress1.Text;
				
			}
			u.StatusMessage= "";
			u.LastName = this.txtLastName.Text;
			u.FirstName = this.txtFirstName.Text;
			u.JobTitle =  this.txtJobTitle.Text;
			u.Company =this.txtCompany.Text;
			u.Department = this.txtDepartment.Text;
			u.Title =  this.txtTitle.Text;

			u.BusinessStreet1 = this.txtBusAddress1.Text ;
			u.BusinessStreet2 = this.txtBusAddress2.Text ;
			u.BusinessStreet3 = this.txtBusAddress3.Text ;
			u.BusinessCity = this.txtBusCity.Text;
			u.BusinessCountry = this.txtBusCountry.Text;
			u.BusinessFax =  this.txtBusFax.Text ;
			u.BusinessPhone1 = this.txtBusPhone1.Text ;
			u.BusinessPostalCode=  this.txtBusPostalCode.Text ;
			u.BusinessState= this.txtBusState.Text;
			u.MobilePhone = this.txtMobilePhone.Text;

			u.EmailAddress1 = this.txtEmailAddress1.Text; 	
			u.EmailAddress2 = this.txtEmailAddress2.Text; 	
			u.EmailAddress3 =this.txtEmailAddress3.Text; 	
		
			u.Webpage= this.txtWebsite.Text;

			// Status, parent and user type are written only when a signed-in user edits someone
			// else whose id is above 1, so a user's own profile and id 1 keep their stored values.
			if (this.UserID != 0 && Convert.ToInt32(hdUserID.Value)> 1 && (Convert.ToInt32(hdUserID.Value) != this.UserID))
			{
				u.StatusID = Convert.ToInt32(dlStatus.SelectedValue);

				u.ParentID = 1;
				u.UserTypeID = Convert.ToInt32(drpUserType.SelectedValue);
			}
			

			// Runs for mail Yes or for self-registration, and only if the first email address is
			// set. A new password is generated, stored on the user and mailed.
			if(rbMailYes.Checked ||(UserID == 0))
			{
				if(u.EmailAddress1 != null && u.EmailAddress1 != "")
				{
					// reset passwrd
					string passwd= BeldeRen.Application.ResetPassword(u.ID);
					u.Password = passwd;
					changed = true;

					//notify user of passwd
					string subject ="";
					string[] param = new string[2];
					// Both branches send the login name and the new password; only the subject
					// resource differs.
					if(txtLoginName.Text.ToString().StartsWith("Login")  || (UserID != 0))
					{
						subject = GetLocalResourceObject("EmailSubject1.Text").ToString();
						param[0] = u.LoginName;
						param[1] = passwd;	
					}	
					else
					{
						subject = GetLocalResourceObject("EmailSbuject2.Text").ToString();
						param[0] = u.LoginName;
						param[1] = passwd;	
					}	
					// The sender id falls back to 1 when nobody is signed in. A non-empty result
					// from SendOut is treated as a failed send and shown as an alert, while the
					// save itself still goes ahead.
					int i = (0 != UserID)?this.UserID:1;
					string sendresult = TSMail.SendOut(MailTemplate.NewUserMail,i,u.ID,subject,param);
					if(sendresult.CompareTo("") != 0)
					{
						// display error message code

						string strscript1 = string.Format(" alert('{0}'); ", GetLocalResourceObject("AlertMSG.MailFailure").ToString());
						this.RegisterJavaScript(strscript1);
					}
				}
			}	
		
			// With PasswordExpiry set to 90, for example, the new expiry becomes 90 days after
			// Globals.TimeZoneOffSet; zero or less leaves it unchanged.
			if(changed)
			{
				// if changed, reset the password expiry date
				if(Convert.ToInt32(Globals.PasswordExpiry)>0)
				{
				u.PasswordExpire =  Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(Globals.PasswordExpiry));
				}
			}

			//show registration success msg
			if(UserID==0)
			{
				this.PanelEditDetails.Visible= false;
				this.PanelRegistrationSuccess.Visible = true;
			}
			ntfUser.Text = GetStringFromResource("ChangesSaved");
			ntfUser.Show();
			

			// Raises a client-side event carrying the saved user's id for page scripts to react
			// to.
			RegisterJavaScript(string.Format("EventManager.RaiseEvent('OnUserEdited',[{0}]); ",u.ID));
		}
		#endregion

		#region RadGrid1_ItemDataBound
		/// <summary>
		/// Only data rows are handled. chk2 is ticked when a link exists between the trade and the
		/// profile user, and its click posts "ADD|tradeId" through AjaxPostBack.
		/// </summary>
		protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
		{
			if (e.Item.ItemType != Telerik.Web.UI.GridItemType.Item && e.Item.ItemType != Telerik.Web.UI.GridItemType.AlternatingItem)
			{
				return;
			}
		
			Trade otrd = new Trade(((Trade)e.Item.DataItem).ID,"");
			CheckBox c = (CheckBox)e.Item.FindControl("chk2");
			if (c != null)
			{	
				if(Convert.ToInt32(hdUserID.Value) != 0)
				{
					c.Checked = VendorTradeLinkList.IsExist(otrd.ID,Convert.ToInt32(hdUserID.Value));							
				}
				c.Attributes.Add("onclick","return AjaxPostBack(this,'ADD|"+otrd.ID+"');");		
			}			
		}
		#endregion

		#region RadGrid2_ItemDataBound
		/// <summary>
		/// Each role box is ticked when the profile user has that role, with id 0 used when there
		/// is no profile. It is enabled by the signed-in user's edit permission for vendor or
		/// organisation users, and only enabled boxes get the "ADDROLE|roleId,userId" postback
		/// script.
		/// </summary>
		protected void RadGrid2_ItemDataBound(object sender, GridItemEventArgs e)
		{
			if (e.Item.ItemType != Telerik.Web.UI.GridItemType.Item && e.Item.ItemType != Telerik.Web.UI.GridItemType.AlternatingItem)
			{
				return;
			}
		
			Role r = new Role(((Role)e.Item.DataItem).ID,"");
			CheckBox chk = (CheckBox)e.Item.FindControl("chk");
			int i = 0;
			if(Convert.ToInt32(hdUserID.Value) != 0)
			{
				i = Convert.ToInt32(hdUserID.Value);
			}
            if ( chk != null)
            {
            	chk.Checked = UserRoleLinkList.isExist(r.ID,i);
                if(UserID == i)
                {
                	if(User.isVendorUser(UserID))
                    {
						chk.Enabled = GroupManager.IsEnable(UserID,Function.UserPropertyEditInVendor,Permisson.Edit);  
                    }
                    else
                        {
							chk.Enabled = GroupManager.IsEnable(UserID,Function.UserPropertyEditInOrg,Permisson.Edit);   
                        }
                        }
			else if (User.isVendorUser(i))
			{
				chk.Enabled = GroupManager.IsEnable(UserID,Function.UserPropertyEditInVendor,Permisson.Edit);             	
			}
			else
			{
				chk.Enabled = GroupManager.IsEnable(UserID,Function.UserPropertyEditInOrg,Permisson.Edit);   
			}

			if(chk.Enabled)
			{
				chk.Attributes.Add("onclick","return AjaxPostBack(this,'ADDROLE|"+r.ID+","+this.hdUserID.Value+"');");
			}
			}
		}
		#endregion

		/// <summary>
		/// Delegates to the bottom handler, which never reads its arguments, so null is passed.
		/// </summary>
		protected void btnSaveChanges_Top_Click(object sender, EventArgs e)
		{
			btnSaveChanges_Bottom_Click(null,null);
		}

		#region ButtonAction_Click
		/// <summary>
		/// Parses hdButtonAction as "action|a,b[,c]"; a value without "|" makes sp[1] throw. The
		/// flag is parsed as an integer, and any non-zero value means add. For example,
		/// "ADDROLE|7,42,1" adds role 7 to user 42, and "ADD|5,0" removes trade 5 from the profile
		/// user.
		/// </summary>
		protected void ButtonAction_Click(object sender, System.EventArgs e)
		{
			string feedback = hdButtonAction.Value;
			string[]sp = feedback.Split(new char[]{'|'});
			string faction = sp[0];
			string fparam = sp[1];

			string[] pa = fparam.Split(new char[]{','});

			switch(faction)
			{
				case "ADD" :	
					VendorTradeLinkList vl = new VendorTradeLinkList(this.UserID,Convert.ToInt32(pa[0]), Convert.ToInt32(hdUserID.Value));
					
					if(Convert.ToBoolean(Convert.ToInt32(pa[1])))
					{
						vl.Add();
					}
					else 
					{
						VendorTradeLinkList.Delete(Convert.ToInt32(pa[0]),Convert.ToInt32(hdUserID.Value));
					}

					BindTrade(Convert.ToInt32(hdUserID.Value));
					break;

				case "ADDROLE":
					// The permission is checked again on the server against the target user's
					// kind; if it is denied, the action is ignored silently.
					int roleUserID = Convert.ToInt32(pa[1]);
					if(!GroupManager.IsEnable(UserID,User.isVendorUser(roleUserID)?Function.UserPropertyEditInVendor:Function.UserPropertyEditInOrg,Permisson.Edit))
					{
						break;
					}
					UserRoleLinkList f = new UserRoleLinkList(Convert.ToInt32(pa[1]),Convert.ToInt32(pa[0]),true);
				
					if(Convert.ToBoolean(Convert.ToInt32(pa[2])))
					{
						f.Add();
					}
					else 
					{
						// The removal uses the profile id from hdUserID rather than the user id in
						// the posted string.
						UserRoleLinkList.Delete(Convert.ToInt32(pa[0]),Convert.ToInt32(hdUserID.Value));
					}
					break;
			}
		}
		#endregion
	}
}
