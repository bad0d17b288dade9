/*
 * Backs a page for composing a correspondence message and posting it to a chosen group of project
 * users. On the first request, Page_Load copies the query-string context into hidden fields. It
 * then fills the recipient drop-down, where each item's value is a comma-separated list of user
 * IDs built by the GetAllUsersToReceiveCorrespondence overloads. Choosing an item lists the
 * recipients' names and may show the vendor selector. Posting saves one or more correspondence
 * records with any uploaded files, then e-mails the recipients along a path chosen by module type.
 * Every handler after the first load reads the hidden fields and the drop-down values rather than
 * the query string.
 */
namespace SharedControls
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Globalization;	
	using System.Threading;
	using System.Data.SqlClient;
	using System.Collections;
	using System.Text;
	using BeldeRen;
	using BeldeRen.BaseClasses;
	using BeldeRen.Utils;
	using Telerik.Web.UI;

	/// <summary>
	/// Page class: login is required on every load, and the culture comes from the SelLang cookie
	/// before any control is built.
	/// </summary>
	public class MessengerFrame : BasePage
	{

		/// <summary>
		/// Formats the AlertMaxFileUpload resource with Globals.MaxFileUploadSize, so that resource
		/// text needs a {0} placeholder for the size.
		/// </summary>
		protected string GetStringForFileSize
		{
			get
			{ 
				return string.Format(GetStringFromResource("AlertMaxFileUpload"), Globals.MaxFileUploadSize);
			}
		}

		#region Web Form Designer generated code

		/// <summary>
		/// Fields bound to controls declared in the markup; ASP.NET matches each field to a control
		/// by its ID, so renaming a field without renaming the control breaks the binding.
		/// </summary>
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected Telerik.Web.UI.RadScriptManager RadScriptManager1;
		protected HelpControl HelpControl1;
		protected System.Web.UI.WebControls.Panel PanelMain;
		protected System.Web.UI.WebControls.Label Label1;
		protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
		protected System.Web.UI.WebControls.Panel PanelSelectors;
		protected System.Web.UI.WebControls.DropDownList dlReceiveList;
		protected System.Web.UI.WebControls.Panel PanelShowVendorSelector;
		protected System.Web.UI.WebControls.DropDownList dlVendorSelector;
		protected System.Web.UI.HtmlControls.HtmlTableRow RowSelectedUsers;
		protected System.Web.UI.WebControls.Label LabelSelectedUsers;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Panel RowCC;
		protected System.Web.UI.WebControls.Button ButtonShowUserCCPopup;
		protected System.Web.UI.WebControls.TextBox txtCC;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Button ButtonShowUserBCCPopup;
		protected System.Web.UI.WebControls.TextBox txtBCC;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtSubject;
		protected System.Web.UI.WebControls.Label Label4;
		protected Telerik.Web.UI.RadUpload RadUpload1;
		protected System.Web.UI.HtmlControls.HtmlInputFile file1;
		protected Telerik.Web.UI.RadProgressArea RadProgressArea1;
		protected Telerik.Web.UI.RadProgressManager RadProgressManager1;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected Telerik.Web.UI.RadEditor RadEditor1;
		protected System.Web.UI.WebControls.LinkButton btnPostMessage;
		protected System.Web.UI.WebControls.CheckBox ckSaveClose;
		/// <summary>
		/// These hidden inputs carry the page context (heading, inspection, mode, module, project,
		/// user, document, vendor, unit) from the first load into the postbacks, where every
		/// handler reads them.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdInspectionID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;
		/// <summary>
		/// Set to "true" on every postback, before the early return in Page_Load.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Uploaded;
		protected System.Web.UI.HtmlControls.HtmlInputHidden SavePath;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitID;
		protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
		protected Telerik.Web.UI.RadWindow UserListDialog;

		#endregion

		#region Page Events

		/// <summary>
		/// Order matters: the login check comes first, then the control skins, and only the first
		/// load builds the form.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			RequireLogin();
			this.RadUpload1.Skin = Skin(false, false);
			this.HelpControl1.Initialize(false, "MessengerFrame");
			this.RadProgressArea1.Skin = Skin(false, false);
			this.RadEditor1.Skin = Skin(false, false);
			this.RadWindowManager1.Skin = Skin(false, false);

			// Postbacks skip all the setup below, so the recipient items, the subject and the
			// hidden values from the first load must survive the round trip.
			if (Page.IsPostBack)
			{
				Uploaded.Value = "true";
				return;	//if postback
			}

			HttpCookie objCookie = Request.Cookies["SelLang"];
			if (objCookie != null)
			{
				string strLanguage = objCookie.Value;
			}

			// Stays hidden until a recipient selection fills LabelSelectedUsers.
			RowSelectedUsers.Visible = false;

			//Initialize RadEditor Image Manager
			ImageManagerSettings();

			//INITIALIZE VIEWS
			if(Request.QueryString["WorkingMode"] != null && Request.QueryString["ModuleType"] != null &&
				Request.QueryString["ProjectID"] != null && Request.QueryString["DocumentID"] != null &&
				Request.QueryString["HeadingID"] != null && Request.QueryString["UserID"] != null &&
				Request.QueryString["UnitID"] != null && Request.QueryString["SelectedVendoriD"] != null &&
				Request.QueryString["InspectionID"] != null)
			{
				//VIEW
				this.hdHeadingID.Value = Request.QueryString["HeadingID"];
				// Reached only when all nine query keys are present; otherwise no hidden field,
				// recipient item or submit hook is set and the form stays empty.
				this.hdInspectionID.Value = Request.QueryString["InspectionID"];
				hdProjectID.Value = Request.QueryString["ProjectID"];
				hdDocumentID.Value = Request.QueryString["DocumentID"];
				hdWorkingMode.Value = Request.QueryString["WorkingMode"];
				hdModuleType.Value = Request.QueryString["ModuleType"];
				// The sender's ID comes from the logged-in user; the UserID query value only has
				// to be present.
				hdUserID.Value = Convert.ToString(this.UserID);
				User oUser = new User(Convert.ToInt32(hdUserID.Value), string.Empty);
				hdUnitID.Value = Request.QueryString["UnitID"];
				// The save-and-close checkbox shows only when isPopup parses as true, and it
				// restores the choice that ckSaveClose_CheckedChanged stored in the session; an
				// isPopup value that is not a boolean makes Convert.ToBoolean throw.
				if (Request.QueryString["isPopup"] != null)
				{
					this.ckSaveClose.Visible = Convert.ToBoolean(Request.QueryString["isPopup"]);
					if (Convert.ToBoolean(Request.QueryString["isPopup"]))
					{
						this.ckSaveClose.Checked = Convert.ToBoolean(Session["SaveClose"]);
					}
				}
				else
				{
                    this.ckSaveClose.Visible = false;
				}
				// A vendor user opened with SelectedVendorID=0 is treated as writing about their
				// own unit: for a vendor user of unit 12, hdSelectedVendorID becomes "12"; in
				// every other case the query value is kept.
				if (Convert.ToInt32(Request.QueryString["SelectedVendorID"]) == 0 && oUser.isVendor)
				{
					hdSelectedVendorID.Value = oUser.BusinessUnit.ID.ToString();
				}
				else
				{
					hdSelectedVendorID.Value = Request.QueryString["SelectedVendorID"];
				}

				// An empty project name is replaced by the LabelAllProjects text, which is
				// appended to every subject set below.
				Project oProj = new Project(Convert.ToInt32(hdProjectID.Value), string.Empty);
				string strProjName = oProj.Name == "" ? this.GetLocalResourceObject("LabelAllProjects").ToString() : oProj.Name;
				// The placeholder item has value "0"; the click handler refuses to post while it
				// is selected, and the selection handler lists no names for it.
				dlReceiveList.Items.Add(new ListItem(this.GetLocalResourceObject("dlReceiveList.Item.Default").ToString(), "0"));

				// Needs hdSelectedVendorID to be set already; the panel starts hidden and only
				// dlReceiveList_SelectedIndexChanged shows it.
				this.BindVendorSelector();
				PanelShowVendorSelector.Visible = false;

				// GENERAL and TS_REMINSPECTION get the full standard lists, and TS_PROJECTMANAGER
				// gets only the customer team; any other module type is left with no subject and
				// only the placeholder item.
				switch((ModuleType)Convert.ToInt32(Request.QueryString["ModuleType"]))
				{
					case ModuleType.GENERAL:
						//main page
						this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.SystemMSG").ToString() + " " + strProjName;
						this.AddStandardLists(oUser);
						break;
					case ModuleType.TS_PROJECTMANAGER:
						//project manager
						this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.InternalMSG").ToString() + " " + strProjName;
						this.AddCustomerTeam(dlReceiveList, oUser);
						break;
					case ModuleType.TS_REMINSPECTION:
						//remote inspection
						switch((WorkingMode)Convert.ToInt32(this.hdWorkingMode.Value))
						{
							// The remote inspection subject prefix depends on the working mode;
							// every mode except VIEW_TEAM_INBOX builds the full standard lists.
							case WorkingMode.VIEW_INBOX:
								this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.ResponseMSG").ToString() + " " + strProjName;
								this.AddStandardLists(oUser);
								break;								
							case WorkingMode.VIEW_DOCUMENT:
								this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.Correspondence").ToString() + " " + strProjName;
								this.AddStandardLists(oUser);
								break;								
							case WorkingMode.VIEW_EVALUATION:
								this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.Evaluation").ToString() + " " + strProjName;
								this.AddStandardLists(oUser);
								break;								
							case WorkingMode.VIEW_NEGOTIATE:
								this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.Negitiation").ToString() + " " + strProjName;
								this.AddStandardLists(oUser);
								break;								
							// The team inbox mirrors the project manager module: an internal
							// subject and only the customer team.
							case WorkingMode.VIEW_TEAM_INBOX:
								this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.InternalMSG").ToString() + " " + strProjName;
								this.AddCustomerTeam(dlReceiveList, oUser);
								break;								
							case WorkingMode.VIEW_WCCI:
								this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.InternalMSG").ToString() + " " + strProjName;
								this.AddStandardLists(oUser);
								break;								
							// An unknown working mode falls back to the document correspondence
							// subject and the standard lists.
							default:
								this.txtSubject.Text = this.GetLocalResourceObject("txtSubject.Text.Correspondence").ToString() + " " + strProjName;
								this.AddStandardLists(oUser);
								break;
						}
						break;
				}

				// The client-side OnSubmitMessage runs before the postback, and returning false
				// from it cancels the post.
				this.btnPostMessage.Attributes.Add("onClick", "return OnSubmitMessage()");
			}
		}

		/// <summary>
		/// Runs before Page_Load. The UI culture selects the resource strings, and
		/// CreateSpecificCulture turns a neutral name such as "de" into a specific one such as
		/// "de-DE" for formatting; a cookie value that is not a culture name makes these calls
		/// throw.
		/// </summary>
		protected override void InitializeCulture()
		{
			string strCurLanguage = string.Empty;
			HttpCookie objCookie = Request.Cookies["SelLang"];
			if (objCookie != null && objCookie.Value != null)
			{
				strCurLanguage = objCookie.Value;
				Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(strCurLanguage);
				Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(strCurLanguage);
			}

			base.InitializeCulture();
		}

		#endregion

		#region Helper Functions

		/// <summary>
		/// When a vendor is set, an item reading "regarding &lt;unit name&gt;" with the unit ID as
		/// its value comes first and is selected by default; the "0" default item always follows.
		/// With hdSelectedVendorID "12", the items are [LabelRegarding with the unit's name, "12"]
		/// and [default, "0"].
		/// </summary>
		private void BindVendorSelector()
		{
			if (Convert.ToInt32(hdSelectedVendorID.Value) != 0)
			{
				BeldeRen.BusinessUnit oUnit = new BusinessUnit(Convert.ToInt32(hdSelectedVendorID.Value), string.Empty);
				this.dlVendorSelector.Items.Add(new ListItem(string.Format(this.GetLocalResourceObject("LabelRegarding").ToString(), oUnit.Name), oUnit.ID.ToString()));
			}
			this.dlVendorSelector.Items.Add(new ListItem(this.GetLocalResourceObject("dlVendorSelector.Item.Default").ToString(), "0"));
		}

		/// <summary>
		/// Items are added in a fixed order: customer team, then vendor team, then all vendors and
		/// shortlisted vendors for non-vendor senders before award, then one TPI team per linked
		/// unit after award.
		/// </summary>
		private void AddStandardLists(User oUser)
		{
			this.AddCustomerTeam(this.dlReceiveList, oUser);
			this.AddVendorTeam(this.dlReceiveList, oUser);

			Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), UserID);

			if (!oUser.isVendor)
			{
				// Depends on the declared order of ApprovalStatus values, because both comparisons
				// here use < and >= against CONTRACT_AWARDED.
				if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.CONTRACT_AWARDED)
				{
					this.AddAllVendors(dlReceiveList);

					if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.WCCI_PENDING)
					{
						this.AddShortlistedVendors(dlReceiveList);
					}					
				}			
			}

			if (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.CONTRACT_AWARDED)
			{
				// Loads the TPI units linked to the project and adds one recipient item per unit;
				// AddTPITeam skips a unit that has no recipients.
				UnitProjectLinkList oTPIUnit = new UnitProjectLinkList(1, Convert.ToInt32(hdProjectID.Value), false);
				oTPIUnit.LoadTPIUnitByProject();
				foreach (UnitProjectLink oTPI in oTPIUnit)
				{
					this.AddTPITeam(this.dlReceiveList, oUser, oTPI.UnitID);
				}
			}
		}

		/// <summary>
		/// Adds an item whose value is the single user ID "1", leaving it out when the sender
		/// already has ID 1 so nobody is offered themselves.
		/// </summary>
		private void AddAdministrator(DropDownList oList)
		{
			if (Convert.ToInt32(this.hdUserID.Value) != 1)
			{
				oList.Items.Add(new ListItem(this.GetLocalResourceObject("LabelAdmin").ToString(), "1"));
			}
		}

		/// <summary>
		/// The item text takes CompanyName from CheckDBStruct and picks a resource by whether the
		/// sender is a vendor; the item is left out when no customer user other than the sender
		/// would receive it.
		/// </summary>
		private void AddCustomerTeam(DropDownList oList, User oUser)
		{
			string users = GetAllUsersToReceiveCorrespondence(Convert.ToInt32(hdProjectID.Value), false);
			CheckDBStruct oCheckDB =  new CheckDBStruct((int)ModuleType.TS_REMINSPECTION, string.Empty);
			string strTeamText = oUser.isVendor ? (oCheckDB.CompanyName + " " + this.GetLocalResourceObject("LabelCorrespondenceTeam").ToString()) : (oCheckDB.CompanyName + " " + this.GetLocalResourceObject("LabelTeamCorrespondence").ToString());
			if (users != string.Empty)
			{
				oList.Items.Add(new ListItem(strTeamText, users));
			}
		}

		/// <summary>
		/// Lists every vendor recipient on the project, filtered as the bool overload does for the
		/// sender's role; an empty list adds no item.
		/// </summary>
		private void AddAllVendors(DropDownList oList)
		{
			string strUsers = GetAllUsersToReceiveCorrespondence(Convert.ToInt32(hdProjectID.Value), true);
			if (strUsers != string.Empty)
			{
				oList.Items.Add(new ListItem(this.GetLocalResourceObject("LabelAllVendor").ToString(), strUsers));
			}
		}

		/// <summary>
		/// Adds one item that holds every shortlisted vendor user except the sender, or nothing
		/// when there are none.
		/// </summary>
		private void AddShortlistedVendors(DropDownList oList)
		{
			string strUsers = GetShortlistedUsers(Convert.ToInt32(hdProjectID.Value));
			if (strUsers != string.Empty)
			{
				oList.Items.Add(new ListItem(this.GetLocalResourceObject("LabelAllShortlistedVendors").ToString(), strUsers));
			}
		}

		/// <summary>
		/// If the sender is a vendor or a TPI user of this project and belongs to this TPI unit,
		/// the label uses the sender's own unit name; otherwise it uses the TPI unit's name.
		/// </summary>
		private void AddTPITeam(DropDownList oList, User oUser, int iTPIUnitID)
		{
			BusinessUnit oTPI = new BusinessUnit(iTPIUnitID, string.Empty);
			string users = GetAllUsersToReceiveCorrespondence(Convert.ToInt32(hdProjectID.Value), iTPIUnitID);
			string strTeamText = ((oUser.isVendor || BeldeRen.User.isTPIUser(oUser.ID, Convert.ToInt32(hdProjectID.Value))) && oUser.UnitID == iTPIUnitID) ? string.Format(this.GetLocalResourceObject("LabelTpiTeam").ToString(), oUser.UnitName) : string.Format(this.GetLocalResourceObject("LabelTpiCorrespondTeam").ToString(), oTPI.Name);
			if (users != string.Empty)
			{
				oList.Items.Add(new ListItem(strTeamText, users));
			}
		}

		/// <summary>
		/// Builds the team for the vendor in hdSelectedVendorID and adds nothing when that unit is
		/// of customer type; the label follows the same own-unit rule as AddTPITeam.
		/// </summary>
		private void AddVendorTeam(DropDownList oList, User oUser)
		{
			BusinessUnit oUnit = new BusinessUnit(Convert.ToInt32(hdSelectedVendorID.Value), string.Empty);

			if (oUnit.UnitTypeID != (int)BusinessUnitType.CUSTOMER)
			{
				string users = GetAllUsersToReceiveCorrespondence(Convert.ToInt32(hdProjectID.Value), oUnit.ID);
				string strTeamText = ((oUser.isVendor || BeldeRen.User.isTPIUser(oUser.ID, Convert.ToInt32(hdProjectID.Value))) && oUser.UnitID == oUnit.ID) ? string.Format("{0} {1}", oUser.UnitName, this.GetLocalResourceObject("LabelCorrespond").ToString()) : string.Format("{0} {1}", oUnit.Name, this.GetLocalResourceObject("LabelCorrespondenceTeam").ToString());
				if (users != string.Empty)
				{
					oList.Items.Add(new ListItem(strTeamText, users));
				}
			}
		}

		/// <summary>
		/// Puts the customer and vendor recipients together under one project members item.
		/// </summary>
		private void AddInternalAndExternalTeam(DropDownList oList)
		{
			string users = GetAllUsersToReceiveCorrespondence(Convert.ToInt32(hdProjectID.Value));
			if (users != string.Empty)
			{
				oList.Items.Add(new ListItem(this.GetLocalResourceObject("LabelProjectMembers").ToString(), users));
			}
		}
		
		/// <summary>
		/// Joins the two lists with a comma only when both are non-empty: "4,7" and "" give "4,7",
		/// "" and "9" give "9", and "4,7" and "9" give "4,7,9". An ID that appears in both lists
		/// appears twice.
		/// </summary>
		private string GetAllUsersToReceiveCorrespondence(int iProjectID)
		{
			StringBuilder sb = new StringBuilder();
			string strCustomerUsers = GetAllUsersToReceiveCorrespondence(iProjectID, false);
			string strVendorUsers = GetAllUsersToReceiveCorrespondence(iProjectID, true);
			if (strCustomerUsers.Length == 0)
			{
				if (strVendorUsers.Length != 0)
				{
					sb.Append(strVendorUsers);
				}
			}
			else
			{
				sb.Append(strCustomerUsers);
				if (strVendorUsers.Length != 0)
				{
					sb.AppendFormat(",{0}", strVendorUsers);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// iProjectID only decides whether to load at all; the load itself reads hdProjectID and
		/// hdHeadingID.
		/// </summary>
		private string GetAllUsersToReceiveCorrespondence(int iProjectID, int iVendorID)
		{
			Users oProjectMembers = new Users(Convert.ToInt32(hdUserID.Value));
			if (iProjectID != 0)
			{
				oProjectMembers.LoadUsersToReceiveCorrespondence(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdHeadingID.Value), iVendorID);
			}
			int iLoopCount = 0;
			StringBuilder sb = new StringBuilder();

			User oCurrentUser = new User(Convert.ToInt32(hdUserID.Value), string.Empty);
			// Leaves out the sender and uses iLoopCount so commas go only between IDs, giving
			// "4,7,9" and never a leading or trailing comma.
			foreach (User oUser in oProjectMembers)
			{
				if (oUser.ID != oCurrentUser.ID)
				{
					if (iLoopCount == 0)
					{
						sb.Append(oUser.ID);
					}
					else
					{
						sb.AppendFormat(",{0}", oUser.ID);
					}
					iLoopCount++;
				}				
			}
			return sb.ToString();
		}

		/// <summary>
		/// For the vendor list, a vendor sender gets only colleagues from their own business unit,
		/// while a non-vendor sender gets every vendor recipient; the customer list is everyone
		/// except the sender.
		/// </summary>
		private string GetAllUsersToReceiveCorrespondence(int iProjectID, bool isVendor)
		{
			Users oProjectMembers = new Users(Convert.ToInt32(hdUserID.Value));
			if (iProjectID != 0)
			{
				oProjectMembers.LoadUsersToReceiveCorrespondence(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdHeadingID.Value), isVendor);
			}
			int iLoopCount = 0;
			StringBuilder sb = new StringBuilder();

			User oCurrentUser = new User(Convert.ToInt32(hdUserID.Value), string.Empty);
			foreach (User oUser in oProjectMembers)
			{
				if (oUser.ID != oCurrentUser.ID)
				{
					if (isVendor)
					{
						// For a vendor sender in unit 12, only loaded users whose business unit ID
						// is also 12 are kept.
						if (oCurrentUser.isVendor)
						{
							if (oCurrentUser.BusinessUnit.ID == oUser.BusinessUnit.ID && oUser.ID != oCurrentUser.ID)
							{
								if (iLoopCount == 0)
								{
									sb.Append(oUser.ID);
								}
								else
								{
									sb.AppendFormat(",{0}", oUser.ID);
								}
								iLoopCount++;
							}
						}
						else
						{
							if (oUser.ID != oCurrentUser.ID)
							{
								if (iLoopCount == 0)
								{
									sb.Append(oUser.ID);
								}
								else
								{
									sb.AppendFormat(",{0}", oUser.ID);
								}
								iLoopCount++;
							}
						}
					}
					else
					{
						if (oUser.ID != oCurrentUser.ID)
						{
							if (iLoopCount == 0)
							{
								sb.Append(oUser.ID);
							}
							else
							{
								sb.AppendFormat(",{0}", oUser.ID);
							}
							iLoopCount++;
						}
					}
				}							
			}
			return sb.ToString();
		}

		/// <summary>
		/// Loads every vendor user when iProjectID is 0, otherwise the vendor users with a role on
		/// hdProjectID; it keeps users whose unit is shortlisted and who are not the sender, joined
		/// with commas.
		/// </summary>
		private string GetShortlistedUsers(int iProjectID)
		{
			Users oVendors = new Users(Convert.ToInt32(hdUserID.Value));
			User oUser = new User(Convert.ToInt32(hdUserID.Value), string.Empty);
			if (iProjectID == 0)
			{
				oVendors.LoadAllVendorUsers();
			}
			else
			{
				oVendors.LoadUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value), true);
			}
			int iLoopCount = 0;
			StringBuilder sb = new StringBuilder();

			foreach (User oItem in oVendors)
			{
				if (BusinessUnit.isShortlisted(iProjectID, oItem.UnitID) && oItem.ID != Convert.ToInt32(hdUserID.Value))
				{
					if (iLoopCount == 0)
					{
						sb.Append(oItem.ID);
					}
					else
					{
						sb.AppendFormat(",{0}", oItem.ID);
					}
					iLoopCount++;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Same load as GetShortlistedUsers, without the shortlist filter: every loaded vendor user
		/// except the sender, joined with commas.
		/// </summary>
		private string GetAllVendorUsers(int iProjectID)
		{
			Users oVendors = new Users(Convert.ToInt32(hdUserID.Value));
			User oUser = new User(Convert.ToInt32(hdUserID.Value), string.Empty);
			if (iProjectID == 0)
			{
				oVendors.LoadAllVendorUsers();
			}
			else
			{
				oVendors.LoadUsersWithRoleOnProject(Convert.ToInt32(hdProjectID.Value), true);
			}
			int iLoopCount = 0;
			StringBuilder sb = new StringBuilder();

			foreach (User oItem in oVendors)
			{
				if (oItem.ID != Convert.ToInt32(hdUserID.Value))
				{
					if (iLoopCount == 0)
					{
						sb.Append(oItem.ID);
					}
					else
					{
						sb.AppendFormat(",{0}", oItem.ID);
					}
					iLoopCount++;
				}
			}

			return sb.ToString();
		}

		#endregion
		
		/// <summary>
		/// Standard Web Forms hook: the component setup runs before the base OnInit raises Init.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{

		}

		/// <summary>
		/// Picks the editor toolbar file by the MAIL_ENHANCEMENTS feature, limiting the editor to
		/// Design mode when that feature is off, then points the image manager at a per-user
		/// folder.
		/// </summary>
		private void ImageManagerSettings()
		{	
			if (Globals.isProductFeature(ProductFeatures.MAIL_ENHANCEMENTS))
			{
				this.RadEditor1.ToolsFile = "~/RadControls/Editor/MailToolsFile.xml";
			}
			else
			{
				this.RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
				this.RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
			}

			//Security settings (Base Path and MaxUploadFileSize) 	
			string imgDestPath = String.Format("{0}/Correspondence/{1}", Globals.EditorImagesPath, this.UserID); 

			// The folder is <EditorImagesPath>/Correspondence/<UserID>, and it is applied only
			// when PathOnDisk returns a non-empty path; otherwise the image manager keeps its
			// default paths and limit. The upload, delete and view paths are all set to the same
			// folder, with an upload size limit of 2048000.
			if (Globals.PathOnDisk(this.Page.ResolveUrl(imgDestPath)) != "")
			{
				this.RadEditor1.ImageManager.UploadPaths = new string[] {imgDestPath};
				this.RadEditor1.ImageManager.DeletePaths = new string[] {imgDestPath};
				this.RadEditor1.ImageManager.ViewPaths = new string[] {imgDestPath};
				this.RadEditor1.ImageManager.MaxUploadFileSize = 2048000;
			}
		}

		/// <summary>
		/// create new correspondence
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnPostMessage_Click(object sender, System.EventArgs e)
		{
			// Runs in this order: check that a recipient is chosen, build the header text, save
			// the correspondence, attach the files, send mail by module, and in finally always
			// notify the parent frame and clear the form.
			string sMsg; 

			// While the placeholder is selected, only an alert is registered; nothing is saved or
			// sent and the form is not cleared.
			if(dlReceiveList.SelectedValue == "0")
			{
				sMsg = string.Format("<SCRIPT>alert('{0}');</SCRIPT>", this.GetLocalResourceObject("LabelAlertMSG.ValidReceiver").ToString());
				RegisterJavaScript(sMsg);
			}
			else
			{
				// The panel state is taken before the panel is hidden, because the subject suffix
				// below depends on whether the vendor selector was showing.
				bool isVendorListVisible = this.PanelShowVendorSelector.Visible;
				this.PanelShowVendorSelector.Visible = false;
				bool bVendor = true;

				// Only lists with more than one ID are checked. bVendor turns false as soon as one
				// listed user is a vendor user, and then the header leaves out the names label:
				// for "4,9" with user 9 a vendor, the header is just the item text.
				if(dlReceiveList.SelectedValue.IndexOf(',') != -1)
				{
					string[] arUser = dlReceiveList.SelectedValue.Split(',');
					foreach (string sUser in arUser)
					{
						if(BeldeRen.User.isVendorUser(Convert.ToInt32(sUser)))
						{
							bVendor = false;
							break;
						}
					}
				}
                
				string sPostMsg = string.Format("{0}<br>{1}<br>",dlReceiveList.Items[dlReceiveList.SelectedIndex].Text, LabelSelectedUsers.Text) ;
				if(!bVendor)
				{
					sPostMsg = string.Format("{0}<br>",dlReceiveList.Items[dlReceiveList.SelectedIndex].Text);
				}
				
				try
				{
					string sTraceResult = "";
					string sCompleted = "";
					// The all-vendors case is found by comparing the item text with the current
					// culture's LabelAllVendor resource.
					if (dlReceiveList.SelectedItem.Text == this.GetLocalResourceObject("LabelAllVendor").ToString())
					{
						sCompleted = "ALL_VENDORS";
					}

					string strOriginalFileName = string.Empty;
					// Registered while sTraceResult is still empty, so the parent's FileUploaded
					// receives '' whatever files follow.
					string scriptString = "<script>try{parent.Messenger.FileUploaded('" + sTraceResult + "');}catch(e){alert(e.description);}</script>";					
					RegisterStartupScript("completed",scriptString);

					string strSubject = this.txtSubject.Text;
					// The selected vendor's text is added in parentheses only when neither the
					// sender nor the recipients are vendor users and the vendor selector was
					// visible.
					if (!BeldeRen.User.isVendorUser(Convert.ToInt32(this.UserID)) && !IsVendorlist(this.dlReceiveList.SelectedValue.ToString()))
					{
						strSubject = string.Format("{0}", this.txtSubject.Text);
						if (isVendorListVisible)
						{
							strSubject += string.Format(" ({0})", this.dlVendorSelector.SelectedItem.Text);
						}
					}
					this.hdUserID.Value = Convert.ToString(this.UserID);
					// LabelMailMessage takes four values: {0} the header, {1} the encoded CC text,
					// {2} the encoded subject, and {3} the editor HTML inserted as it is.
					string strMessage = string.Format(this.GetLocalResourceObject("LabelMailMessage").ToString(), sPostMsg, HttpUtility.HtmlEncode(this.txtCC.Text), HttpUtility.HtmlEncode(strSubject), this.RadEditor1.Html);

					//send  correspondence to user
					string[] strUserList = this.dlReceiveList.SelectedValue.Split (',');
					// Add returns NameValue pairs, each holding a unit ID in ID and a new
					// correspondence ID in iValue; GetCorrespondID and the attachment loop below
					// read them that way.
					Correspondences oCorrespondence = new Correspondences(Convert.ToInt32(this.hdUserID.Value), Convert.ToInt32(this.hdUnitID.Value), Convert.ToInt32(this.hdHeadingID.Value), Convert.ToInt32(this.hdInspectionID.Value), Convert.ToInt32(this.hdProjectID.Value), true);
					ArrayList unitsCorrespondIDs = oCorrespondence.Add(Convert.ToInt32(this.hdHeadingID.Value), strUserList, Convert.ToInt32(this.hdProjectID.Value), this.isPublicViewMessage(Convert.ToInt32(this.hdUserID.Value), strUserList), strMessage, sCompleted, Convert.ToInt32(this.dlVendorSelector.SelectedValue), Convert.ToInt32(this.hdInspectionID.Value));
					
					//attach files
					if(RadUploadContext.Current.UploadedFiles.Count > 0)
					{
						// Each upload is read into memory once, and the same byte array is then
						// attached to every correspondence.
						ArrayList arrFileBytes = new ArrayList();
						for (int i=0; i<(int)RadUploadContext.Current.UploadedFiles.Count;i++)
						{
							byte[] fileBuff;
							fileBuff = new byte[RadUploadContext.Current.UploadedFiles[i].InputStream.Length];
							RadUploadContext.Current.UploadedFiles[i].InputStream.Read (fileBuff,0, (int)RadUploadContext.Current.UploadedFiles[i].InputStream.Length);
							arrFileBytes.Add(fileBuff);
						}

						// Each correspondence record gets every uploaded file.
						foreach (NameValue nv in unitsCorrespondIDs)
						{
							Correspondence oCorrespond = new Correspondence(nv.iValue, string.Empty);
							for (int i=0; i<arrFileBytes.Count; i++)
							{
								// Apostrophes are removed from the client's file name, and the
								// cleaned name is kept as the original name of the attachment.
								sTraceResult = RadUploadContext.Current.UploadedFiles[i].GetName();
								sTraceResult = sTraceResult.Replace("'",""); // for knowing the source traceability part.
								strOriginalFileName = sTraceResult; // for knowing the source traceability part.
								Heading oHeading = null;
								// For remote inspection modules the stored name becomes
								// name_headingID_nextID plus the extension: "report.pdf" under
								// heading 35 with next ID 880 becomes "report_35_880.pdf".
								// GetNextCorrespondID is called once per file for each
								// correspondence.
								if ((ModuleType)Convert.ToInt32(hdModuleType.Value) == ModuleType.TS_REMINSPECTION
									|| (ModuleType)Convert.ToInt32(hdModuleType.Value) == ModuleType.IG_REMINSPECTION)
								{
									oHeading = new Heading(Convert.ToInt32(this.hdHeadingID.Value), this.UserID);
									sTraceResult = RadUploadContext.Current.UploadedFiles[i].GetNameWithoutExtension() + "_" + oHeading.ID + "_" + BeldeRen.Application.GetNextCorrespondID() + RadUploadContext.Current.UploadedFiles[i].GetExtension();
									sTraceResult = sTraceResult.Replace("'","");
								}
								BeldeRen.Attachment oCorrespondAttachment = oCorrespond.CorrespondAttachments.Add(strOriginalFileName, sTraceResult);
								oCorrespondAttachment.AttachFile = (byte[])(arrFileBytes[i]);
								oCorrespondAttachment.ContentType = RadUploadContext.Current.UploadedFiles[i].ContentType;
							}
						}
					}

					// TS modules mail through the per-unit correspondence list, and every other
					// module uses the general sender.
					switch((ModuleType)Convert.ToInt32(this.hdModuleType.Value))
					{
						case ModuleType.GENERAL: 
							SendGeneralMessage();
							break;
						case ModuleType.TS_PROJECTMANAGER:
						case ModuleType.TS_REMINSPECTION:
							SendTSProjectCorrespondMessage(oCorrespondence.CorrespondenceList);
							break;
						default:
							SendGeneralMessage();
							break;
					}
				}
				catch (Exception ex)
				{
					// Backslashes become slashes and apostrophes are escaped so the exception text
					// cannot end the JavaScript string early; the resource prefix comes first
					// because of {1}{0}.
					string sMsg1 = string.Format("alert('{1}{0}');", ex.Message.Replace("\\","/").Replace("'", "\\'"), this.GetLocalResourceObject("LabelAlertMSG.Error").ToString());
					Page.ClientScript.RegisterStartupScript(this.GetType(), "error", sMsg1, true);
				}
				finally
				{
					// Runs after success and after failure alike, so the parent is always told the
					// post finished and the recipient, editor, names, CC and BCC fields are reset.
					string strMessage = "parent.Messenger.OnMessagePosted();";
					Page.ClientScript.RegisterStartupScript(this.GetType(), "strMessage", strMessage, true);
					this.dlReceiveList.SelectedIndex = 0;
					this.RadEditor1.Content = "";
					this.LabelSelectedUsers.Text = "";
					this.txtBCC.Text = "";
					this.txtCC.Text = "";
				}
			}
		}

		/// <summary>
		/// True when the recipients cross the vendor line relative to the sender: a vendor sending
		/// to any non-vendor, or a non-vendor sending to any vendor. A non-vendor sending to two
		/// non-vendors gives false.
		/// </summary>
		private bool isPublicViewMessage(int iCurrentUser, string[] arSendList)
		{
			bool bPublicView = false;
			User oCurrentUser = new User(iCurrentUser, string.Empty);
			if (oCurrentUser.isVendor)
			{
				for (int i=0; i<arSendList.Length;i++)
				{
					User oChkUser = new User(Convert.ToInt32(arSendList[i]), string.Empty);
					if (!oChkUser.isVendor)
					{
						bPublicView = true;
						break;
					}
				}
			}
			else
			{
				for (int i=0; i<arSendList.Length; i++)
				{
					User oChkUser = new User(Convert.ToInt32(arSendList[i]), string.Empty);
					if (oChkUser.isVendor)
					{
						bPublicView = true;
						break;
					}
				}
			}	

			return bPublicView;
		}

		/// <summary>
		/// Sends one mail per ID in the selected value. Project, document, heading and sender are
		/// loaded once; the subject is HTML-encoded, but CC and BCC are passed as typed.
		/// </summary>
		private void SendGeneralMessage()
		{
			string strUserList = this.dlReceiveList.SelectedValue.ToString();
			string[] arUserList = strUserList.Split(',');

			Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), string.Empty);
			Document oDocument = new Document(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdUserID.Value), Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
			Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(hdUserID.Value));
			User oUserFrom = new User(Convert.ToInt32(hdUserID.Value), string.Empty);
			
			for (int iUser=0; iUser < arUserList.Length; iUser ++)
			{
				User oUserTo = new User(Convert.ToInt32(arUserList[iUser]), string.Empty);
				TSMail.SendCorrespondence(oUserTo, oUserFrom, this.txtCC.Text, this.txtBCC.Text, HttpUtility.HtmlEncode(txtSubject.Text), RadEditor1.Content, oProject, oDocument, oHeading);
			}
		}

		/// <summary>
		/// Counts the units with UNIT_TYPE_ID 2 that own any of the listed users and returns true
		/// when the count is non-zero.
		/// </summary>
		private bool IsVendorlist(string UserList)
		{
			SqlConnection objDBCon = new SqlConnection(Globals.ConnectionString);
			objDBCon.Open();
			SqlCommand dbCmd = new SqlCommand();
			bool isVendor = false;

			try
			{
				dbCmd.Connection = objDBCon;
				string[] arUserIDs = UserList.Split(',');
				// The leading "0" keeps the IN list from ever being empty: "4,9" gives
				// IN(0,@UserID0,@UserID1), with each ID bound as an integer parameter.
				StringBuilder sbParams = new StringBuilder("0");
				for (int i = 0; i < arUserIDs.Length; i++)
				{
					string strParamName = "@UserID" + i;
					sbParams.AppendFormat(",{0}", strParamName);
					dbCmd.Parameters.AddWithValue(strParamName, Convert.ToInt32(arUserIDs[i]));
				}
				dbCmd.CommandText = string.Format("SELECT COUNT(UNIT_ID) FROM UNIT WHERE UNIT_TYPE_ID = 2 AND UNIT_ID IN (SELECT UNIT_ID FROM [USER] WHERE USER_ID IN({0})) ", sbParams.ToString());
				// The COUNT result is converted to bool, so any non-zero count means true.
				isVendor = Convert.ToBoolean(dbCmd.ExecuteScalar());
			}
			catch (Exception ex)
			{
				// On a query error the error is traced and false is returned, so callers treat the
				// list as having no vendors.
				Debug.Trace(string.Format(this.GetLocalResourceObject("LabelError").ToString(), ex.Message, dbCmd.CommandText));
			}
			objDBCon.Close();
			objDBCon.Dispose();
			dbCmd.Dispose();

			return isVendor;
		}

		/// <summary>
		/// Mails each recipient, then sends copies depending on the direction of the message.
		/// Exceptions are traced and swallowed here, so a mail failure does not reach the alert in
		/// btnPostMessage_Click and stops the sends still left.
		/// </summary>
		private void SendTSProjectCorrespondMessage(ArrayList UnitsCorrespondIDs)
		{
			try
			{
				string strUserList = this.dlReceiveList.SelectedValue.ToString();
				string[] arUserList = strUserList.Split(',');

				Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), string.Empty);
				Document oDocument = new Document(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdUserID.Value), Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
				Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(hdUserID.Value));
				User oUserFrom = new User(Convert.ToInt32(hdUserID.Value), string.Empty);
				Inspection oInspection = new Inspection(Convert.ToInt32(this.hdInspectionID.Value), string.Empty, this.UserID);

				string sSubject = this.txtSubject.Text;
				if (!oUserFrom.isVendor && !this.IsVendorlist(this.dlReceiveList.SelectedValue.ToString()))
				{
					sSubject = string.Format("{0} ({1})", this.txtSubject.Text, this.dlVendorSelector.SelectedItem.Text);
				}
				for (int iUser=0; iUser < arUserList.Length; iUser ++)
				{
					User oUserTo = new User(Convert.ToInt32(arUserList[iUser]), string.Empty);
					if(Convert.ToInt32(hdInspectionID.Value) == 0)
					{
						// A recipient's correspondence ID is looked up by their vendor unit ID, or
						// by unit ID 1 for non-vendor users; an inspection ID of 0 selects the
						// heading overload.
						TSMail.SendCorrespondence(oUserTo, oUserFrom, this.txtCC.Text, this.txtBCC.Text, HttpUtility.HtmlEncode(txtSubject.Text), RadEditor1.Content, oProject, oDocument, oHeading, this.GetCorrespondID(oUserTo.isVendor ? oUserTo.BusinessUnit.ID : 1, UnitsCorrespondIDs), "");
					}
					else
					{
						TSMail.SendCorrespondence(oUserTo, oUserFrom, this.txtCC.Text, this.txtBCC.Text, HttpUtility.HtmlEncode(txtSubject.Text), RadEditor1.Content, oProject, oDocument, oInspection, this.GetCorrespondID(oUserTo.isVendor ? oUserTo.BusinessUnit.ID : 1, UnitsCorrespondIDs), "");
					}
					// A 200 ms pause follows each send, so ten recipients add at least two seconds
					// to the request.
					System.Threading.Thread.Sleep(200);
				}

				// When a non-vendor writes to vendors, every CC candidate who has
				// RESPOND_TO_TENDER on the heading gets one copy per unit correspondence, labelled
				// with that unit's business name.
				if (!oUserFrom.isVendor && this.IsVendorlist(this.dlReceiveList.SelectedValue.ToString()))
				{
					//get All user to notify
					ArrayList arUserToNotify = TSMail.GetUsersToCCMail(oProject.ID, oHeading.ID, oUserFrom, false);

					//loop and send correspondence to appropriate users
					for (int iUser=0; iUser<arUserToNotify.Count;iUser++)
					{
						if (RoleManager.IsEnable(((User)arUserToNotify[iUser]).ID, oHeading.ID, Permisson.RESPOND_TO_TENDER))
						{
                            foreach (NameValue nv in UnitsCorrespondIDs)
                            {
                                if (Convert.ToInt32(hdInspectionID.Value) == 0)
                                {
                                    TSMail.SendCorrespondenceCopy(((User)arUserToNotify[iUser]), oUserFrom, this.txtCC.Text, this.txtBCC.Text, HttpUtility.HtmlEncode(txtSubject.Text), RadEditor1.Content, oProject, oDocument, oHeading, this.GetCorrespondID(nv.ID, UnitsCorrespondIDs), BusinessUnit.GetBusinessName(nv.ID));
                                }
                                else
                                {
                                    TSMail.SendCorrespondenceCopy(((User)arUserToNotify[iUser]), oUserFrom, this.txtCC.Text, this.txtBCC.Text, HttpUtility.HtmlEncode(txtSubject.Text), RadEditor1.Content, oProject, oDocument, oInspection, this.GetCorrespondID(nv.ID, UnitsCorrespondIDs), BusinessUnit.GetBusinessName(nv.ID));
                                }
                                System.Threading.Thread.Sleep(200);
                            }
						}
					}
				}
				else if (oUserFrom.isVendor && !this.IsVendorlist(this.dlReceiveList.SelectedValue.ToString()))
				{
					//get All user to notify
					ArrayList arUserToNotify = TSMail.GetUsersToCCMail(oProject.ID, oHeading.ID, oUserFrom, true);
	    
					//loop and send correspondence to appropriate users
					for (int iUser=0; iUser<arUserToNotify.Count;iUser++)
					{
						if (RoleManager.IsEnable(((User)arUserToNotify[iUser]).ID, oHeading.ID, Permisson.RESPOND_TO_TENDER))
						{
							if(Convert.ToInt32(hdInspectionID.Value) == 0)
							{
								TSMail.SendCorrespondenceCopy(((User)arUserToNotify[iUser]), oUserFrom, this.txtCC.Text, this.txtBCC.Text, HttpUtility.HtmlEncode(txtSubject.Text), RadEditor1.Content, oProject, oDocument, oHeading, ((NameValue)UnitsCorrespondIDs[0]).iValue, Globals.CompanyName);
							}
							else
							{
								TSMail.SendCorrespondenceCopy(((User)arUserToNotify[iUser]), oUserFrom, this.txtCC.Text, this.txtBCC.Text, HttpUtility.HtmlEncode(txtSubject.Text), RadEditor1.Content, oProject, oDocument, oInspection, ((NameValue)UnitsCorrespondIDs[0]).iValue, Globals.CompanyName);
							}
							System.Threading.Thread.Sleep(200);
						}
					}
				}
			}
			catch(Exception ex)
			{
				Debug.Trace(string.Format("MAIL SEND ERROR: {0}", ex.Message));
			}
		}

		/// <summary>
		/// return correspond ID from unit
		/// </summary>
		/// <param name="iUnitID"></param>
		/// <param name="arUnitCorrespondIDs"></param>
		/// <returns></returns>
		private int GetCorrespondID(int iUnitID, ArrayList arUnitCorrespondIDs)
		{
			foreach (NameValue nv in arUnitCorrespondIDs)
			{
				if (nv.ID == iUnitID)
				{
					return nv.iValue;
				}
			}

			throw new Exception(string.Format("{1}{0}", iUnitID, this.GetLocalResourceObject("LabelCorrespondNotFound").ToString()));
		}

		/// <summary>
		/// Rebuilds the recipient names on every selection change. Here bVendor turns true when any
		/// listed ID is not a vendor user, and it controls whether the vendor selector appears.
		/// </summary>
		protected void dlReceiveList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LabelSelectedUsers.Text = "";
			string strUserList = this.dlReceiveList.SelectedValue.ToString();
			string[] arUserList = strUserList.Split(',');
			bool bVendor = false;
			foreach (string sUser in arUserList)
			{
				if (!BeldeRen.User.isVendorUser(Convert.ToInt32(sUser)))
				{
					bVendor = true;
					break;
				}
			}

			// The vendor selector shows only when the list contains a non-vendor user, the sender
			// is not a vendor, and a vendor is set in hdSelectedVendorID.
			if (bVendor && !BeldeRen.User.isVendorUser(Convert.ToInt32(this.hdUserID.Value)) && Convert.ToInt32(hdSelectedVendorID.Value) != 0)
			{
				PanelShowVendorSelector.Visible = true;
            }
			else
			{
				PanelShowVendorSelector.Visible = false;
            }


			// Names are joined with ", ", and vendor users are shown as FullName(UnitName), for
			// example "A, B(U)" when B is a vendor user in unit U.
			if(this.dlReceiveList.SelectedValue != "0")
			{
                foreach (string sUser in arUserList)
				{
					if(LabelSelectedUsers.Text =="")
					{						
						if (BeldeRen.User.isVendorUser(Convert.ToInt32(sUser)))
						{
							LabelSelectedUsers.Text += string.Format("{0}({1})", BeldeRen.User.GetFullName(Convert.ToInt32(sUser)), BusinessUnit.GetName(BeldeRen.User.GetUnitID(Convert.ToInt32(sUser))));
						}
						else
						{
							LabelSelectedUsers.Text += BeldeRen.User.GetFullName(Convert.ToInt32(sUser));
						}
					}
					else
					{
						if (BeldeRen.User.isVendorUser(Convert.ToInt32(sUser)))
						{
							LabelSelectedUsers.Text += string.Format(", {0}({1})", BeldeRen.User.GetFullName(Convert.ToInt32(sUser)), BusinessUnit.GetName(BeldeRen.User.GetUnitID(Convert.ToInt32(sUser))));
						}
						else
						{
							LabelSelectedUsers.Text += string.Format(", {0}", BeldeRen.User.GetFullName(Convert.ToInt32(sUser)));
						}
					}
				}
			}

			// The names row is visible exactly when the label has text, which includes the case
			// where the placeholder is chosen and the label is cleared.
			if(this.LabelSelectedUsers.Text != "")
			{
				this.RowSelectedUsers.Visible = true;
			}
			else
			{
				this.RowSelectedUsers.Visible = false;
			}
		}						

						
		/// <summary>
		/// Stores the choice in the session, where Page_Load restores it on the next first load
		/// opened with isPopup=true.
		/// </summary>
		protected void ckSaveClose_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Session["SaveClose"] = this.ckSaveClose.Checked;
		}
	}
}
