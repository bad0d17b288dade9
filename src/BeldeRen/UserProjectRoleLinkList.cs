/*
 * Builds in-memory lists of user-to-project role links and changes those links in the database.
 * Most loaders clear the list, run one SQL query on a fresh connection that returns matching
 * USER_PROJECT_ROLE_LINK IDs, wrap each ID in a UserProjectRoleLink under the list's context user,
 * trace any exception and return the count. Constructors and Initialize choose a loader from an
 * option value. The fields m_Project_ID, m_UnitID and m_SelectedVendorUnit carry the project and
 * unit filters that later calls such as Add, IsExisting, Load and LoadByLinkKind read. The Filter
 * methods prune the loaded items in memory, while Add, the Remove overloads and
 * DeleteAllFinancialApprovers write to the database and carry role changes between a project and
 * its parent or linked tenders.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Data;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Collection of UserProjectRoleLink items held in the base class's m_Items list; the loaders
	/// fill it and the Filter methods swap it for a pruned copy.
	/// </summary>
	public class UserProjectRoleLinkList : BeldeRen.BaseClasses.BaseCollection
	{
		/// <summary>
		/// Project the list is bound to. Constructors and most loaders set it, and Add, IsExisting
		/// and Load(RoleType, bool) read it instead of taking a project argument, so it must be set
		/// before those run.
		/// </summary>
		private int m_Project_ID;
        /// <summary>
        /// Unit filter read only by Load(RoleType, bool); 0 means no unit filter. Only the
        /// RoleFilterOption constructor sets it.
        /// </summary>
        private int m_UnitID;

		/// <summary>
		/// Casts the stored entry; an index outside 0..Count-1 throws from the underlying
		/// ArrayList.
		/// </summary>
		public UserProjectRoleLink this[int index]
		{
			get { return (UserProjectRoleLink)m_Items[index]; }
		}

		/// <summary>
		/// Typed wrappers over the base lookups by name or ID; the result is cast to
		/// UserProjectRoleLink.
		/// </summary>
		public UserProjectRoleLink ItemByID(string Name)
		{
			return (UserProjectRoleLink)base.ItemByID(Name);
		}
		public UserProjectRoleLink ItemByID(int ID)
		{
			return (UserProjectRoleLink)base.ItemByID(ID);
		}

		/// <summary>
		/// Creates an empty list for the given context user; a loader must be called to fill it.
		/// </summary>
		public UserProjectRoleLinkList(int UserContextID):base(UserContextID)
		{
		}

        /// <summary>
        /// When Preload is set, loads the project's links for each role selected in OptionFlags,
        /// limited to iBusinessUnit unless it is 0; without Preload the list starts empty.
        /// </summary>
        public UserProjectRoleLinkList(int iUserContextID, int iProjectID, int iBusinessUnit, bool Preload, RoleFilterOption OptionFlags)
            : base(iUserContextID)
        {
            m_Project_ID = iProjectID;
            m_UnitID = iBusinessUnit;
            if (Preload)
            {
                // EnumReader turns the flag value into a list of int values, which the loop maps
                // one by one to a RoleType.
                ArrayList options = EnumReader.GetValuesFromEnum(typeof(RoleFilterOption), (int)OptionFlags);

                foreach (int option in options)
                {
                    // Each case calls Load with ClearPrevious false, so the links of all selected
                    // roles accumulate. For example, OptionFlags = ProjectManager | BidOwner
                    // yields the ProjectManager links followed by the BidOwner links. Values that
                    // match no case are skipped.
                    switch ((RoleFilterOption)option)
                    {
                        case RoleFilterOption.AFERequester:
                            Load(RoleType.AFERequestor, false);
                            break;
                        case RoleFilterOption.AFEApprover:
                            Load(RoleType.AFEApprover, false);
                            break;
                        case RoleFilterOption.AFEReviewer:
                            Load(RoleType.AFEReviewer, false);
                            break;
                        case RoleFilterOption.AFEReviser:
                            Load(RoleType.AFEReviser, false);
                            break;
                        case RoleFilterOption.BidReadOnlyAccess:
                            Load(RoleType.BidReadOnlyAccess, false);
                            break;
                        case RoleFilterOption.VendorAdministrator:
                            Load(RoleType.VendorAdmininstrator, false);
                            break;
                        case RoleFilterOption.SubTrade:
                            Load(RoleType.SubContractor, false);
                            break;
                        case RoleFilterOption.ProjectManager:
                            Load(RoleType.ProjectManager, false);
                            break;
                        case RoleFilterOption.BidWindowAManager:
                            Load(RoleType.BidWindowAManager, false);
                            break;
                        case RoleFilterOption.VendorSalesManager:
                            Load(RoleType.VendorSalesManager, false);
                            break;
                        case RoleFilterOption.BidOwner:
                            Load(RoleType.BidOwner, false);
                            break;
                        case RoleFilterOption.InternalAdmin:
                            Load(RoleType.InternalAdmin, false);
                            break;
                        case RoleFilterOption.InternalReader:
                            Load(RoleType.InternalReader, false);
                            break;
                        case RoleFilterOption.TenderCommitteeMember:
                            Load(RoleType.TenderCommitteeMember, false);
                            break;
                        case RoleFilterOption.PriceComparison:
                            Load(RoleType.PriceComparison, false);
                            break;
                        case RoleFilterOption.InternalCorpAdmin:
                            Load(RoleType.InternalCorpAdmin, false);
                            break;
                        case RoleFilterOption.InternalUser:
                            Load(RoleType.InternalUser, false);
                            break;
                        case RoleFilterOption.Vendor:
                            Load(RoleType.VendorUser, false);
                            break;
                        default:
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Maps each approval type to a role loader and then sorts by ApprovalOrder. AFE and INV
        /// share one loader, and so do open and closed bid submission and the internal bid opening.
        /// An unmatched type returns an empty list.
        /// </summary>
        public static UserProjectRoleLinkList GetApproverList(ApprovalType oApprovalType, int iProjectID, int iUserContextID)
        {
            UserProjectRoleLinkList roles = new UserProjectRoleLinkList(1);
            switch (oApprovalType)
            {
                case ApprovalType.BidAwarding:
                    roles.LoadTeamApproverRoles(iProjectID);
                    break;
                case ApprovalType.Financial:
                    roles.LoadPurchasingApproverRoles(iProjectID);
                    break;
                case ApprovalType.AFE:
                case ApprovalType.INV:
                    roles.LoadAFEApprover(iProjectID);
                    break;
                case ApprovalType.OpenBidSubmission:
                case ApprovalType.ClosedBidSubmission:
                case ApprovalType.BidOpeningInternal:
                    roles.LoadTenderCommitteeRoles(iProjectID);
                    break;
                case ApprovalType.MainDocumentApproval:
                    roles.LoadContentApproverRoles(iProjectID);
                    break;
                case ApprovalType.BidSubmissionBranchManagerApproval:
                    roles.LoadBidSubmissionSalesManagerApproverRoles(iProjectID);
                    break;
                case ApprovalType.BidSubmissionZoneManagerApproval:
                    roles.LoadBidSubmissionBranchManagerApproverRoles(iProjectID);
                    break;
                case ApprovalType.Publication:
                    roles.LoadProjectManagerRoles(iProjectID);
                    break;
                case ApprovalType.ContractAwardApproval:
                    roles.LoadContractAwardApproverRoles(iProjectID);
                    break;
                default:
                    break;
            }
            // Sorting runs after whichever loader was chosen, so every branch, including the empty
            // default, returns its links ordered by ApprovalOrder as the base Sort applies it.
            roles.SortField = "ApprovalOrder";
            roles.Sort();
            return roles;
        }

        /// <summary>
        /// Keeps only the links whose project has at least one vendor unit with a real bid
        /// submission status, judged from a UnitProjectLinkList built per item.
        /// </summary>
        public void FilterNoBids()
        {
            ArrayList arrItems = new ArrayList();
            foreach (UserProjectRoleLink iteminstance in m_Items)
            {
                // A vendor unit list is queried for each item, so the number of database round
                // trips grows with the item count; each list is first narrowed by its own
                // FilterNoBids.
                UnitProjectLinkList vendorUnits = new UnitProjectLinkList(m_UserContextID, iteminstance.ProjectID, false);
                vendorUnits.LoadVendorUnitsByProject();
                vendorUnits.FilterNoBids();
                foreach (UnitProjectLink vendorunit in vendorUnits)
                {
                    // An item is kept as soon as one unit reports a status other than NoIntention
                    // or NotSet; the break keeps it from being added twice.
                    if (iteminstance.BusinessID == iteminstance.BusinessID && vendorunit.SubmissionStatus != BidSubmissionStatus.NoIntention && vendorunit.SubmissionStatus != BidSubmissionStatus.NotSet)
                    {
                        arrItems.Add(iteminstance);
                        break;
                    }
                }

            }
            // The old list is cleared before the field points at the new one, so any other
            // reference to the old ArrayList sees it empty.
            m_Items.Clear();
            m_Items = arrItems;
        }
        /// <summary>
        /// Keeps the first link of each BusinessID in original order; for example BusinessIDs 5, 7,
        /// 5, 9 leave 5, 7, 9. Each item is compared with every kept item, so time grows with the
        /// square of the count.
        /// </summary>
        public void FilterDuplicateUnits()
        {
            ArrayList arrItems = new ArrayList();
            foreach (UserProjectRoleLink iteminstance in m_Items)
            {
                bool exists = false;
                foreach (UserProjectRoleLink compare in arrItems)
                {
                    if (iteminstance.BusinessID == compare.BusinessID)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    arrItems.Add(iteminstance);
                }
            }
            m_Items.Clear();
            m_Items = arrItems;
        }

        /// <summary>
        /// Same first-wins pass keyed on UserID: each user keeps only the earliest of their links
        /// in the current order.
        /// </summary>
        public void FilterDuplicateUsers()
        {
            ArrayList arrItems = new ArrayList();
            foreach (UserProjectRoleLink iteminstance in m_Items)
            {
                bool exists = false;
                foreach (UserProjectRoleLink compare in arrItems)
                {
                    if (iteminstance.UserID == compare.UserID)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    arrItems.Add(iteminstance);
                }
            }
            m_Items.Clear();
            m_Items = arrItems;

        }
        /// <summary>
        /// Keeps the links of unit iUnitID plus all links whose user is not a vendor user, so
        /// vendor users of other units are dropped. User.isVendorUser is queried once per item.
        /// </summary>
        public void FilterOwnAndClientUsers(int iUnitID)
        {
            ArrayList arrItems = new ArrayList();
            foreach (UserProjectRoleLink iteminstance in m_Items)
            {
                if (iUnitID == iteminstance.BusinessID || !User.isVendorUser(iteminstance.UserID))
                {
                    arrItems.Add(iteminstance);
                }
            }
            m_Items.Clear();
            m_Items = arrItems;
        }
        /// <summary>
        /// First-wins pass keyed on RoleID: afterwards each role appears once, held by whichever
        /// link came first.
        /// </summary>
        public void FilterDuplicateRoles()
        {
            ArrayList arrItems = new ArrayList();
            foreach (UserProjectRoleLink iteminstance in m_Items)
            {
                bool exists = false;
                foreach (UserProjectRoleLink compare in arrItems)
                {
                    if (iteminstance.RoleID == compare.RoleID)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    arrItems.Add(iteminstance);
                }
            }
            m_Items.Clear();
            m_Items = arrItems;
        }    
        /// <summary>
        /// Besides the project, stores SelectedVendorUnit in m_SelectedVendorUnit, which
        /// LoadByLinkKind later uses as its vendor unit filter.
        /// </summary>
        public UserProjectRoleLinkList(int UserContextID, int ProjectID, int SelectedVendorUnit, bool Preload, UserProjectRoleLinkOption option):base(UserContextID)
		{
			m_Project_ID = ProjectID;
			m_SelectedVendorUnit = SelectedVendorUnit;
			if(Preload)
			{
                // AssignVendorClassificationProjectManager bypasses Initialize and loads the
                // VendorUser-role links of SelectedVendorUnit and all units below it.
                if (option == UserProjectRoleLinkOption.AssignVendorClassificationProjectManager)
                {
                    LoadProjectManagerRolesByBusinessUnit(ProjectID, SelectedVendorUnit);
                }
                else
                {
                    Initialize(UserContextID, ProjectID, Preload, option);
                }
			}
		}    
		/// <summary>
		/// Leaves m_SelectedVendorUnit at 0, so a VendorProject load through this constructor
		/// matches vendor roles of any unit.
		/// </summary>
		public UserProjectRoleLinkList(int UserContextID, int ProjectID, bool Preload, UserProjectRoleLinkOption option):base(UserContextID)
		{
			m_Project_ID = ProjectID;
			Initialize(UserContextID, ProjectID, Preload, option);
		}
        	
		/// <summary>
		/// Chooses a loader from option. Each named case must equal option exactly, so a value
		/// combining several flags falls through to the default branch.
		/// </summary>
		private void Initialize(int UserContextID, int ProjectID, bool Preload, UserProjectRoleLinkOption option)
		{
			if(Preload)
			{
				switch(option)
				{
					case UserProjectRoleLinkOption.InternalRoles:
						LoadInternalRoles(ProjectID);
						break;
					case UserProjectRoleLinkOption.VendorRolesByLoggedInUser:
						LoadVendorRolesByLoggedInUser(ProjectID);
						break;
					case UserProjectRoleLinkOption.TeamApprovalRoles:
						LoadTeamApproverRoles(ProjectID);
						break;
					case UserProjectRoleLinkOption.BidOpeningApprovalRoles:
						LoadBidOpeningApprovalRoles(ProjectID);
						break;
					case UserProjectRoleLinkOption.AwardApproverRoles:
						LoadAwardApproverRoles(ProjectID);
						break;
                    case UserProjectRoleLinkOption.ContractAwardApproverRoles:
                        LoadContractAwardApproverRoles(ProjectID);
                        break;
                    case UserProjectRoleLinkOption.VendorRoles:
						LoadVendorRoles(ProjectID);
						break;
					case UserProjectRoleLinkOption.NextAFEApproverRole:
						LoadNextAFEApproverRole(ProjectID);
						break;
					case UserProjectRoleLinkOption.AFEApproverRoles:
                        LoadAFEApprover(ProjectID);
						break;
					case UserProjectRoleLinkOption.TenderClassificationRoles:
						LoadTenderCommitteeRoles(ProjectID);
						break;
                    case UserProjectRoleLinkOption.ProjectManagerRoles:
						LoadProjectManagerRoles(ProjectID);
						break;
					case UserProjectRoleLinkOption.PublicationApproverRoles:
						LoadPurchasingApproverRoles(ProjectID);
						break;
                    case UserProjectRoleLinkOption.MainDocumentContentApprovalRoles:
                        LoadContentApproverRoles(ProjectID);
                        break;
                    case UserProjectRoleLinkOption.BidSubmissionBranchManagerRoles:
                        LoadBidSubmissionSalesManagerApproverRoles(ProjectID);
                        break;
                    case UserProjectRoleLinkOption.BidSubmissionZoneManagerRoles:
                        LoadBidSubmissionBranchManagerApproverRoles(ProjectID);
                        break;
					case UserProjectRoleLinkOption.AllUserRoles:
						LoadAllUserRoles(ProjectID);
						break;
                    default:
                        // The default branch loads by link kind only when option carries at least
                        // one of the four kind flags; otherwise the list stays empty. A value such
                        // as AdminProject | EvaluatorProject, when it matches no case, lands here
                        // with both kinds enabled.
                        if ((option & (UserProjectRoleLinkOption.AdminProject | UserProjectRoleLinkOption.ClientProject | UserProjectRoleLinkOption.EvaluatorProject | UserProjectRoleLinkOption.VendorProject)) != 0)
                            LoadByLinkKind(ProjectID, option);
                        break;
				}
			}
		}

		/// <summary>
		/// Vendor unit for LoadByLinkKind's VendorProject kind; 0 turns that unit filter off.
		/// </summary>
		private int m_SelectedVendorUnit;

		/// <summary>
		/// Links of the project of the kinds in option (flags): AdminProject = roles that reach all projects (ROLE.ALLPROJ),
		/// ClientProject = other internal roles of internal users, EvaluatorProject = inspector roles (ROLE.TPI),
		/// VendorProject = vendor roles of the selected vendor unit (of any vendor when none is selected).
		/// </summary>
		public int LoadByLinkKind(int ProjectID, UserProjectRoleLinkOption option)
		{
			// Clearing first means the list holds only the result of this query.
			base.Clear();
			m_Project_ID = ProjectID;
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection(Globals.ConnectionString);
				mySqlCmd.Connection.Open();
				// The four kind tests are OR-ed, so a link appears once even when it fits several
				// kinds. ISNULL makes a missing ALLPROJ, TPI or VENDOR flag count as 0, except in
				// the vendor test, where VENDOR must be exactly 1.
				mySqlCmd.CommandText = "SELECT USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE USER_PROJECT_ROLE_LINK.PROJECT_ID = @ProjectID AND ("
					+ "(@Admin = 1 AND ISNULL(ROLE.ALLPROJ, 0) = 1)"
					+ " OR (@Client = 1 AND ISNULL(ROLE.ALLPROJ, 0) = 0 AND ISNULL(ROLE.TPI, 0) = 0 AND ISNULL(ROLE.VENDOR, 0) = 0 AND UNIT.UNIT_TYPE_ID = 1)"
					+ " OR (@Evaluator = 1 AND ISNULL(ROLE.TPI, 0) = 1)"
					+ " OR (@Vendor = 1 AND ROLE.VENDOR = 1 AND (@VendorUnitID = 0 OR [USER].UNIT_ID = @VendorUnitID)))";
				mySqlCmd.Parameters.AddWithValue("@ProjectID", ProjectID);
				// Each flag bit becomes a 0/1 parameter. For example, option = ClientProject |
				// VendorProject with m_SelectedVendorUnit = 42 gives @Admin 0, @Client 1,
				// @Evaluator 0, @Vendor 1 and @VendorUnitID 42, which selects internal-user client
				// links plus vendor links of unit 42 only.
				mySqlCmd.Parameters.AddWithValue("@Admin", (option & UserProjectRoleLinkOption.AdminProject) != 0 ? 1 : 0);
				mySqlCmd.Parameters.AddWithValue("@Client", (option & UserProjectRoleLinkOption.ClientProject) != 0 ? 1 : 0);
				mySqlCmd.Parameters.AddWithValue("@Evaluator", (option & UserProjectRoleLinkOption.EvaluatorProject) != 0 ? 1 : 0);
				mySqlCmd.Parameters.AddWithValue("@Vendor", (option & UserProjectRoleLinkOption.VendorProject) != 0 ? 1 : 0);
				mySqlCmd.Parameters.AddWithValue("@VendorUnitID", m_SelectedVendorUnit);
				SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();
				while (dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink(dr_UserRoles.GetInt32(0), m_UserContextID));
				}
				dr_UserRoles.Close();
			}
			catch (System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}
	
        /// <summary>
        /// Deletes every AFEApprover link of ProjectID in the database only; loaded items are
        /// untouched, so the list must be reloaded to reflect the change.
        /// </summary>
        public void DeleteAllFinancialApprovers(int ProjectID)
        {
            SqlConnection mySqlConn = new SqlConnection();
            mySqlConn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmdSql = new SqlCommand();
            cmdSql.Connection = mySqlConn;
            // The connection opens outside the try, so a failure to open propagates to the caller,
            // while a failing delete is only traced.
            mySqlConn.Open();
            try
            {
                cmdSql.CommandText = String.Format("DELETE USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = {1}", ProjectID, (int)RoleType.AFEApprover);
                cmdSql.ExecuteNonQuery();
            }
            catch (System.Exception a)
            {
                Debug.Trace(a.Message);
            }
            mySqlConn.Close();
            cmdSql.Dispose();
            mySqlConn.Dispose();
        }

		/// <summary>
		/// Adds to the in-memory list only; nothing is written to the database.
		/// </summary>
		public void Add(UserProjectRoleLink oUserProj)
		{
			m_Items.Add(oUserProj);
		}

        /// <summary>
        /// index must lie in 0..Count; ArrayList.Insert throws outside that range.
        /// </summary>
        public void Insert(UserProjectRoleLink oUserProj, int index)
        {
            m_Items.Insert(index, oUserProj);
        }

		/// <summary>
		/// Creates a RoleID link for UserID on m_Project_ID and returns it. It returns null when
		/// the user's unit type and the role's vendor flag do not pair up, or on any error. An
		/// existing link is returned as is and not added to the list. A new link inherits the
		/// latest ending date of the user's other links on the project, is copied to the parent
		/// project or to linked tenders, and is appended to the list.
		/// </summary>
		public UserProjectRoleLink Add(int UserID, int RoleID)
		{
			SqlConnection mySqlConn = new SqlConnection();
			mySqlConn.ConnectionString = Globals.ConnectionString;
			SqlCommand mySqlCmd = new SqlCommand();
			mySqlCmd.Connection = mySqlConn;
			// Opening happens before the try, so an open failure escapes to the caller instead of
			// producing null.
			mySqlConn.Open();
			
			try
			{
				mySqlCmd.CommandText = string.Format("SELECT UNIT.UNIT_TYPE_ID FROM [USER] INNER JOIN UNIT ON [USER].UNIT_ID = dbo.UNIT.UNIT_ID WHERE ([USER].USER_ID = {0})", UserID);
				// A user with no row makes ExecuteScalar return null, which Convert.ToInt32 turns
				// into 0, so the pairing check below fails and null is returned.
				int UserType = Convert.ToInt32(mySqlCmd.ExecuteScalar());

				mySqlCmd.CommandText = string.Format("SELECT VENDOR FROM ROLE WHERE (ROLE_ID = {0}) ", RoleID);
				int RoleType = Convert.ToInt32(mySqlCmd.ExecuteScalar());

				// Only internal user with non-vendor role, or external user with vendor role,
				// passes; for example a unit type 1 user asking for a role with VENDOR = 1 gets
				// null and nothing is written.
				if ( (UserType == 1 && RoleType == 0) || (UserType == 2 && RoleType == 1) ) /* 1 = Internal, 2 = External */
				{
					mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_ID) FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1} AND ROLE_ID = {2} ", m_Project_ID, UserID, RoleID);

					// A count above zero converts to true. The existing link is served from the
					// list when it is loaded, or fetched fresh otherwise; in both cases the list
					// is left unchanged.
					if (Convert.ToBoolean(mySqlCmd.ExecuteScalar()))
					{
						mySqlCmd.CommandText = string.Format("SELECT USER_PROJECT_ROLE_LINK_ID FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1} AND ROLE_ID = {2} ", m_Project_ID, UserID, RoleID);

						int iExistingID = Convert.ToInt32(mySqlCmd.ExecuteScalar());

						return ItemByID(iExistingID) == null ? new UserProjectRoleLink(iExistingID, this.ContextUserID) : ItemByID(iExistingID);
					}
					else
					{
						mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_ID) FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1}", m_Project_ID, UserID);

						bool bExists = Convert.ToBoolean(mySqlCmd.ExecuteScalar());

						// Default ending; its year is the marker that the inserts below test to
						// decide whether to leave out the ENDING column.
						DateTime EndingDate = new DateTime(2050, 1, 1);
						if (bExists)
						{
							// NULL endings count as the default, so the MAX equals the default
							// whenever any existing link has no ending. For example, links ending
							// on day D1 and a later day D2 give D2, and the new link then ends on
							// D2 at 23:59:00.
							mySqlCmd.CommandText = string.Format("SELECT MAX(ISNULL(ENDING, '1/1/2050')) FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1} ", m_Project_ID, UserID);

							EndingDate = (DateTime)mySqlCmd.ExecuteScalar();
						}	
						// Both dates are assembled as year-month-day without zero padding and
						// paired below with fixed times: 00:01:00 on today's date from
						// Globals.TimeZoneOffSet for the start, and 23:59:00 for the end, both
						// parsed with style 120.
						string EndingDateString = EndingDate.Year + "-" + EndingDate.Month + "-" + EndingDate.Day;
						string StartingDate = Globals.TimeZoneOffSet.Year + "-" + Globals.TimeZoneOffSet.Month + "-" + Globals.TimeZoneOffSet.Day;

						// A vendor user's unit must also have a UNIT_PROJECT_LINK row for the
						// project; AddVendorToUnitLink reuses this open connection.
						if (User.isVendorUser(UserID))
						{
							AddVendorToUnitLink(mySqlConn, m_Project_ID, UserID);
						}
						Project oProject = new Project(m_Project_ID, m_UserContextID);
						// For a project with a parent, the role is also granted on the parent
						// unless the user already holds it there, and a vendor user's unit is
						// linked to the parent as well.
						if (oProject.ParentID > 0)
						{
							if (User.isVendorUser(UserID))
							{
								AddVendorToUnitLink(mySqlConn, oProject.ParentID, UserID);
							}
							mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_ID) FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1} AND ROLE_ID = {2}", oProject.ParentID, UserID, RoleID);

							bExists = Convert.ToBoolean(mySqlCmd.ExecuteScalar());
							if (!bExists)
							{
								// The insert includes ENDING only when an ending other than the
								// default was found; NO_BID starts at 0 and UPDATE_TIME comes from
								// Globals.SqlTimeZoneOffset. The sub-tender and own-project
								// inserts below follow the same rule.
								if (EndingDate.Year == 2050)
								{
									mySqlCmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID,STARTING, NO_BID, UPDATE_USER_ID, UPDATE_TIME) VALUES({0},{1},{2},CONVERT(datetime,'{3}',120), 0,{4}, " + Globals.SqlTimeZoneOffset + ")", UserID, oProject.ParentID, RoleID, StartingDate + " 00:01:00", m_UserContextID);

									mySqlCmd.ExecuteNonQuery();
								}
								else
								{
									mySqlCmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID,STARTING,ENDING, NO_BID, UPDATE_USER_ID, UPDATE_TIME) VALUES({0},{1},{2},CONVERT(datetime,'{3}',120),CONVERT(datetime,'{4}',120), 0,{5}, " + Globals.SqlTimeZoneOffset + ")", UserID, oProject.ParentID, RoleID, StartingDate + " 00:01:00", EndingDateString + " 23:59:00", m_UserContextID);

									mySqlCmd.ExecuteNonQuery();
								}
							}
						}
						else
						{
							// For a top-level project, internal users get the role copied to each
							// linked tender; vendor users get no tender copies.
							if (!User.isVendorUser(UserID))
							{
								Projects oSubProjects = new Projects(m_UserContextID);

								oSubProjects.LoadLinkedTenders(oProject.ID);

								foreach (Project Tender in oSubProjects)
								{
									// Each tender is checked on its own, so tenders that already
									// hold the role for this user are skipped.
									mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_ID) FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1} AND ROLE_ID = {2}", Tender.ID, UserID, RoleID);

									bExists = Convert.ToBoolean(mySqlCmd.ExecuteScalar());
									if (!bExists)
									{
										if (EndingDate.Year == 2050)
										{
											mySqlCmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID,STARTING, NO_BID, UPDATE_USER_ID, UPDATE_TIME) VALUES({0},{1},{2},CONVERT(datetime,'{3}',120), 0,{4}, " + Globals.SqlTimeZoneOffset + ")", UserID, Tender.ID, RoleID, StartingDate + " 00:01:00", m_UserContextID);

											mySqlCmd.ExecuteNonQuery();
										}
										else
										{
											mySqlCmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID,STARTING,ENDING, NO_BID, UPDATE_USER_ID, UPDATE_TIME) VALUES({0},{1},{2},CONVERT(datetime,'{3}',120),CONVERT(datetime,'{4}',120), 0,{5}, " + Globals.SqlTimeZoneOffset + ")", UserID, Tender.ID, RoleID, StartingDate + " 00:01:00", EndingDateString + " 23:59:00", m_UserContextID);

											mySqlCmd.ExecuteNonQuery();
										}
									}
								}
							}
						}
						// This project's own row is inserted after the parent or sub-tender
						// copies. The identity read below must therefore come after this insert.
						if (EndingDate.Year == 2050)
						{
							mySqlCmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID,STARTING, NO_BID, UPDATE_USER_ID, UPDATE_TIME) VALUES({0},{1},{2},CONVERT(datetime,'{3}',120), 0,{4}, " + Globals.SqlTimeZoneOffset + ")", UserID, m_Project_ID, RoleID, StartingDate + " 00:01:00", m_UserContextID);

							mySqlCmd.ExecuteNonQuery();
						}
						else
						{
							mySqlCmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID,STARTING,ENDING, NO_BID, UPDATE_USER_ID, UPDATE_TIME) VALUES({0},{1},{2},CONVERT(datetime,'{3}',120),CONVERT(datetime,'{4}',120), 0,{5}, " + Globals.SqlTimeZoneOffset + ")", UserID, m_Project_ID, RoleID, StartingDate + " 00:01:00", EndingDateString + " 23:59:00", m_UserContextID);

							mySqlCmd.ExecuteNonQuery();
						}
						// The new link's ID is the identity of this project's own insert.
						mySqlCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
						int iID = Convert.ToInt32(mySqlCmd.ExecuteScalar().ToString());
						// The new link is appended so that the return after the finally block
						// picks it up as the last item.
						m_Items.Add(new UserProjectRoleLink(iID, m_UserContextID));
					}
				}
				else
				{
					// Reached when the user's unit type and the role's VENDOR flag do not pair up.
					return null;
				}
			}
			catch(System.Exception a)
			{
				Debug.Trace(a.Message);
				// Any SQL or conversion error is traced and yields null; inserts that already ran
				// before the error stay in the database, since no transaction wraps them.
				return null;
			}
			finally
			{
				mySqlConn.Close();
				mySqlCmd.Dispose();
				mySqlConn.Dispose();
			}
	
			if (m_Items.Count > 0)
			{
				// Returns the link just appended on the insert path.
				return (UserProjectRoleLink)m_Items[m_Items.Count-1];
			}
			else
			{
				return null;
			}
		}
        /// <summary>
        /// Makes sure the user's unit has a UNIT_PROJECT_LINK row for iProjectID. It uses the
        /// caller's open connection and leaves it open. Errors are traced and swallowed, so Add
        /// carries on even if this step fails.
        /// </summary>
        private void AddVendorToUnitLink(SqlConnection SqlConn, int iProjectID, int iUserID)
        {
            SqlCommand mySqlCmd = new SqlCommand();
            mySqlCmd.Connection = SqlConn;
            try
            {
                // INSPECT is set once the approval status of m_Project_ID has reached Awarded;
                // this is the list's project even when iProjectID is its parent. It is cleared
                // again when the user's own unit is the awarded vendor of iProjectID.
                bool inspect = Project.GetApprovalStatus(m_Project_ID) >= ApprovalStatus.Awarded;
                if (Project.GetAwardedVendorID(iProjectID) == User.GetUnitID(iUserID))
                {
                    inspect = false;
                }
                // The existence check includes the INSPECT value, so a unit already linked with
                // the other INSPECT value gets a second row.
                mySqlCmd.CommandText = string.Format("SELECT COUNT (UNIT_PROJECT_LINK_ID) FROM UNIT_PROJECT_LINK WHERE UNIT_ID = (SELECT UNIT_ID FROM [USER] WHERE [USER_ID] = {0}) AND PROJECT_ID = {1} AND INSPECT = {2}", iUserID, iProjectID, inspect ? 1 : 0);
                if (Convert.ToInt32(mySqlCmd.ExecuteScalar()) == 0)
                {
                    mySqlCmd.CommandText = string.Format("SELECT UNIT_ID FROM [USER] WHERE [USER_ID] = {0}", iUserID);
                    int iUnitID = Convert.ToInt32(mySqlCmd.ExecuteScalar());

                    mySqlCmd.CommandText = string.Format("INSERT INTO UNIT_PROJECT_LINK (UNIT_ID, PROJECT_ID, UPDATE_USER_ID, INSPECT) VALUES({0},{1},{2},{3})", iUnitID, iProjectID, m_UserContextID, inspect ? 1 : 0);
                    mySqlCmd.ExecuteNonQuery();
                    // When the project shows pricing comparison during bidding, the new unit gets
                    // a zero TOTALCOST row for each distinct timestamp already in the project's
                    // history, so it has an entry at every recorded point.
                    if(Project.GetOptionShowPricingComparisonAndHistoryDuringBidding(iProjectID))
                    {
                        mySqlCmd.CommandText = string.Format("INSERT INTO TOTALCOST_HISTORY (VENDOR_ID, PROJECT_ID, TOTALCOST, [TIMESTAMP]) " +
                                                            "SELECT DISTINCT {0},{1},0,[TIMESTAMP]\r\n" +
                                                            "FROM         dbo.TOTALCOST_HISTORY\r\n" +
                                                            "WHERE     (PROJECT_ID = {1})", iUnitID, iProjectID);
                        mySqlCmd.ExecuteNonQuery();
                    }
                }

            }
            catch (System.Exception a)
            {
                Debug.Trace(a.Message);
            }
        }

        /// <summary>
        /// Removes each role the user holds on the project, one at a time through the role-based
        /// overload. A failure on one role does not stop the rest but makes the result false.
        /// </summary>
        public static bool Remove(int iUserID, int iProjectID, int iUserContextID)
        {
            UserProjectRoleLinkList roles = new UserProjectRoleLinkList(iUserContextID);
            roles.LoadByUser(iUserID, iProjectID);
            bool retVal = true;
            foreach (UserProjectRoleLink role in roles)
            {
                if(!Remove(iUserID, iProjectID, role.RoleID, iUserContextID))
                {
                    retVal = false;
                }
            }
            return retVal;
        }

		/// <summary>
		/// Deletes the user's RoleID link on the project. Returns false when the project has a
		/// parent and the role is AFEApprover, TenderCommitteeMember, BidWindowAManager or
		/// BidOwner, when the link is not removable, or on error. On a top-level project the same
		/// user and role are also deleted from each child project.
		/// </summary>
		public static bool Remove(int iUserID, int iProjectID, int iRoleID, int iUserContextID)
		{
		
            // FindObject returns null when no link exists; the checks are then skipped and the
            // delete below still runs, affecting no rows.
            UserProjectRoleLink objectToBeDeleted = FindObject(iUserID, iProjectID, iRoleID, iUserContextID);
            Project parent = new Project(iProjectID, iUserContextID);
			if (objectToBeDeleted != null)
            {
                if (parent.ParentID > 0)
                {
                    if (objectToBeDeleted.RoleID == (int)RoleType.AFEApprover
                        || objectToBeDeleted.RoleID == (int)RoleType.TenderCommitteeMember
                        || objectToBeDeleted.RoleID == (int)RoleType.BidWindowAManager
                        || objectToBeDeleted.RoleID == (int)RoleType.BidOwner)
                        return false;
                }
                if (!UserProjectRoleLink.isRemovable(objectToBeDeleted))
                    return false;
                /* Create History Object to retain comments */
                UserProjectRoleLinkHistory hist = objectToBeDeleted.Copy();
                hist.Comments = string.Format("{0} (NOTE: Role deleted on {1} by {2})", hist.Comments, Globals.TimeZoneOffSet.ToString("dd MMM yyyy HH:mm"), User.GetFullName(iUserContextID));
            }

			SqlConnection mySqlConn = new SqlConnection();
			mySqlConn.ConnectionString = Globals.ConnectionString;
			SqlCommand mySqlCmd = new SqlCommand();
			mySqlCmd.Connection = mySqlConn;
			mySqlConn.Open();

			try
			{

				mySqlCmd.CommandText = String.Format("DELETE FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1} AND ROLE_ID={2}", iProjectID, iUserID, iRoleID);

				int retval = mySqlCmd.ExecuteNonQuery();

				// ExecuteNonQuery reports rows affected, so deleting nothing gives 0 and still
				// counts as success here; only a negative value counts as failure.
				if(retval < 0)
				{
					Debug.Trace("Could not remove Role ID " + iRoleID);
					return false;
				}
                // ParentID 0 marks a top-level project. Its child projects lose the same user and
                // role, and those rows get no removability check.
                if (parent.ParentID == 0)
                {
                    mySqlCmd.CommandText = string.Format("SELECT COUNT(PROJECT_ID) FROM PROJECT WHERE PARENT_ID = {0} ", iProjectID);
                    // COUNT comes back as an int, so the direct cast holds.
                    if ((int)mySqlCmd.ExecuteScalar() > 0)
                    {
                        mySqlCmd.CommandText = string.Format("DELETE FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID IN (SELECT PROJECT_ID FROM PROJECT WHERE PARENT_ID = {0} ) AND USER_ID={1} AND ROLE_ID={2}", iProjectID, iUserID, iRoleID);
                        retval = mySqlCmd.ExecuteNonQuery();
                    }
                }
			}
			catch(System.Exception a)
			{
				Debug.Trace(a.Message);
				return false;
			}
			finally
			{
				mySqlConn.Close();
				mySqlCmd.Dispose();
				mySqlConn.Dispose();
			}
	
			return true;
		}
        /// <summary>
        /// Returns the first matching link, or null when none matches or the query fails.
        /// </summary>
        public static UserProjectRoleLink FindObject(int iUserID, int iProjectID, int iRoleID, int iUserContextID)
        {

            SqlConnection mySqlConn = new SqlConnection();
            mySqlConn.ConnectionString = Globals.ConnectionString;
            SqlCommand mySqlCmd = new SqlCommand();
            mySqlCmd.Connection = mySqlConn;
            mySqlConn.Open();

            try
            {

                mySqlCmd.CommandText = String.Format("SELECT TOP 1 USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND USER_ID={1} AND ROLE_ID={2}", iProjectID, iUserID, iRoleID);

                // With no matching row ExecuteScalar returns null, the ToString call throws, and
                // the catch below turns that into a null result.
                int id = Convert.ToInt32(mySqlCmd.ExecuteScalar().ToString());
                return new UserProjectRoleLink(id, iUserContextID);

            }
            catch (System.Exception a)
            {
                Debug.Trace(a.Message);
                return null;
            }
            finally
            {
                mySqlConn.Close();
                mySqlCmd.Dispose();
                mySqlConn.Dispose();
            }
        }

		/// <summary>
		/// Shorthand that also removes matching links on linked tenders.
		/// </summary>
		public static bool Remove(int iUserProjectRoleLinkID, int iUserContextID)
		{
			return Remove(iUserProjectRoleLinkID, iUserContextID, true);
		}
        /// <summary>
        /// Deletes one link by ID after the isRemovable check. With IncludeSubProjects set and a
        /// top-level project, links on each linked tender with the same user and role are removed
        /// first, and their results are ignored. Unlike the role-based overload, a delete that
        /// affects no row returns false.
        /// </summary>
        public static bool Remove(int iUserProjectRoleLinkID, int iUserContextID, bool IncludeSubProjects)
        {
            UserProjectRoleLink objectToBeDeleted = new UserProjectRoleLink(iUserProjectRoleLinkID, iUserContextID);
            if (!UserProjectRoleLink.isRemovable(objectToBeDeleted))
                return false;
            if (IncludeSubProjects && Project.GetParentID(objectToBeDeleted.ProjectID) == 0)
            {
                Projects subtenders = new Projects(iUserContextID);
                subtenders.LoadLinkedTenders(objectToBeDeleted.ProjectID);
                foreach (Project tender in subtenders)
                {
                    UserProjectRoleLinkList subroles = new UserProjectRoleLinkList(iUserContextID);
                    subroles.LoadAllUserRoles(tender.ID);
                    foreach (UserProjectRoleLink role in subroles)
                    {
                        if (role.ProjectID == tender.ID
                            && role.UserID == objectToBeDeleted.UserID
                            && role.RoleID == objectToBeDeleted.RoleID)
                        {
                            // The recursive call runs the same isRemovable check for each tender
                            // link, so a link it refuses stays in place without affecting this
                            // method's result.
                            Remove(role.ID, iUserContextID);
                        }
                    }

                }
            }
            // A history copy gets a deletion note, the current time and the deleting user before
            // the row is deleted.
            UserProjectRoleLinkHistory hist = objectToBeDeleted.Copy();
            hist.Comments = string.Format("{0} (NOTE: Role deleted on {1} by {2})", hist.Comments, Globals.TimeZoneOffSet.ToString("dd MMM yyyy HH:mm"), User.GetFullName(iUserContextID));
            hist.UpdateTime = Globals.TimeZoneOffSet;
            hist.UpdateUserID = iUserContextID;
			SqlConnection mySqlConn = new SqlConnection();
			mySqlConn.ConnectionString = Globals.ConnectionString;
			SqlCommand mySqlCmd = new SqlCommand();
			mySqlCmd.Connection = mySqlConn;
			mySqlConn.Open();

			try
			{
				mySqlCmd.CommandText = "DELETE FROM USER_PROJECT_ROLE_LINK WHERE(USER_PROJECT_ROLE_LINK_ID = " + iUserProjectRoleLinkID.ToString() + ")";

				int retval = mySqlCmd.ExecuteNonQuery();

				// Fewer than one affected row, for example an ID that was already deleted, counts
				// as failure.
				if(retval < 1)
				{
					Debug.Trace("Could not remove Role ID " + iUserProjectRoleLinkID);
					return false;
				}
			}
			catch(System.Exception a)
			{
				Debug.Trace(a.Message);
				return false;
			}
			finally
			{
				mySqlConn.Close();
				mySqlCmd.Dispose();
				mySqlConn.Dispose();
			}
	
			return true;
		}

		/// <summary>
		/// Loads TenderCommitteeMember links of the project whose APPROVE_AWARDING is NULL or 0,
		/// meaning members who have not yet approved the award.
		/// </summary>
		public int LoadAwardApproverRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

                Project oProject = new Project(ProjectID, "");
				
				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1}  AND ISNULL(APPROVE_AWARDING,0) = 0", (int)RoleType.TenderCommitteeMember, m_Project_ID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;

		}
		/// <summary>
		///  return the next AFE Approval Role that must set it's approval
		/// </summary>
		/// <param name="ProjectID"></param>
		/// <returns></returns>
		public int LoadNextAFEApproverRole(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				// Finds the lowest APPROVAL_ORDER among AFEApprover links that are not bypassed
				// and are either not yet finance-approved or on a project whose status equals
				// PendingStatus.OwnerBudget.
				mySqlCmd.CommandText = string.Format("SELECT MIN(APPROVAL_ORDER) FROM USER_PROJECT_ROLE_LINK INNER JOIN PROJECT ON USER_PROJECT_ROLE_LINK.PROJECT_ID = PROJECT.PROJECT_ID WHERE ROLE_ID = {0} AND PROJECT.PROJECT_ID = {1} AND ((ISNULL(APPROVE_FINANCE,0) = 0 AND ISNULL(BY_PASS,0) = 0) OR (PROJECT.APPROVAL_STATUS_ID = {2} AND ISNULL(BY_PASS,0) = 0))", (int)RoleType.AFEApprover, m_Project_ID, (int)PendingStatus.OwnerBudget);
				// When no approver qualifies, MIN returns NULL, Convert.ToInt32 throws on DBNull,
				// and the catch leaves the list empty.
				int iApprover = Convert.ToInt32(mySqlCmd.ExecuteScalar());

				// Loads all AFEApprover links at that order, with no approval or bypass filter.
				// For example, orders 1 (approved) plus 2, 2 and 3 (pending) give minimum 2 and
				// load both order-2 links.
				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {2} AND PROJECT_ID = {0} AND APPROVAL_ORDER = {1}", m_Project_ID, iApprover, (int)RoleType.AFEApprover);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

        /// <summary>
        /// Loads TenderCommitteeMember links that have not approved opening, but only once the
        /// current time from Globals.SqlTimeZoneOffset is past the project's PUBLICATION_TO; before
        /// that the list stays empty. Both datetimes are compared as floats.
        /// </summary>
        public int LoadBidOpeningApprovalRoles(int ProjectID)
        {
            base.Clear();
            m_Project_ID = ProjectID;

            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN PROJECT ON PROJECT.PROJECT_ID = USER_PROJECT_ROLE_LINK.PROJECT_ID WHERE ROLE_ID = {0} AND ISNULL(APPROVE_OPENING, 0) = 0 AND USER_PROJECT_ROLE_LINK.PROJECT_ID = {1} AND CONVERT(float," + Globals.SqlTimeZoneOffset + ") > CONVERT(FLOAT, PUBLICATION_TO)", (int)RoleType.TenderCommitteeMember, m_Project_ID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

                while (dr_UserRoles.Read())
                {
                    m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
                }

                dr_UserRoles.Close();
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return m_Items.Count;
        }

		/// <summary>
		/// Returns true only when the project has BidOwner links, at least one VendorUser link
		/// whose STARTING time has passed, and all BidOwner links have APPROVE_PUBLICATION set. For
		/// example, 3 BidOwner links with 2 approved compare 3 with 2 and give false. Also sets
		/// m_Project_ID.
		/// </summary>
		public bool isPublished(int ProjectID)
		{
			m_Project_ID = ProjectID;
			int PMCount = 0;
			int ApprovedPMCount = 0;
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1}", (int)RoleType.BidOwner, m_Project_ID);
				PMCount = Convert.ToInt32(mySqlCmd.ExecuteScalar());
				// No BidOwner links means false at once; the finally block still closes the
				// connection.
				if (PMCount == 0)
					return false;
				if (PMCount > 0)
				{
					mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {1} AND PROJECT_ID = {0}   AND (ISNULL(STARTING, 0)!= 0 AND CONVERT(float," + Globals.SqlTimeZoneOffset + ") > CONVERT(int,STARTING))", m_Project_ID, (int)RoleType.VendorUser);
					ApprovedPMCount = Convert.ToInt32(mySqlCmd.ExecuteScalar());
                    // Without a started VendorUser link the method returns false; otherwise
                    // ApprovedPMCount is overwritten with the approved BidOwner count used in the
                    // final comparison.
                    if (ApprovedPMCount > 0)
                    {
                        mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1} AND ISNULL(APPROVE_PUBLICATION,0) != 0", (int)RoleType.BidOwner, m_Project_ID);
                        ApprovedPMCount = Convert.ToInt32(mySqlCmd.ExecuteScalar());
                    }
                    else
                    {
                        return false;
                    }
				}
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return PMCount == ApprovedPMCount;

		}
		/// <summary>
		/// Checks the database, not the loaded items, for a link of iUserID with role iRole on
		/// m_Project_ID; errors give false.
		/// </summary>
		public bool IsExisting(int iUserID, int iRole)
		{
            int PMCount = 0;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1} AND USER_ID={2}", iRole, m_Project_ID, iUserID);
                PMCount = Convert.ToInt32(mySqlCmd.ExecuteScalar());
				if (PMCount > 0)
                    return true;

			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return false;
		}

        /// <summary>
        /// True only when BidWindowAManager links exist on the project and all have
        /// APPROVE_PUBLICATION set; with none at all it returns false. Also sets m_Project_ID.
        /// </summary>
        public bool isTeamApproved(int ProjectID)
        {
            m_Project_ID = ProjectID;
            int PMCount = 0;
            int ApprovedPMCount = 0;
            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1}", (int)RoleType.BidWindowAManager, m_Project_ID);
                PMCount = Convert.ToInt32(mySqlCmd.ExecuteScalar());
                if (PMCount == 0)
                    return false;
                if (PMCount > 0)
                {
                    mySqlCmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1} AND ISNULL(APPROVE_PUBLICATION,0) != 0", (int)RoleType.BidWindowAManager, m_Project_ID);
                    ApprovedPMCount = Convert.ToInt32(mySqlCmd.ExecuteScalar());
                }
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return PMCount == ApprovedPMCount;

        }

		/// <summary>
		/// Loads the pending approvers of the current publication stage: BidWindowAManager links
		/// without approval until that team stage is complete, then BidOwner links without
		/// approval.
		/// </summary>
		public int LoadPublicationApprovalRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();
				// isTeamApproved runs twice, each time on its own connection; the two branches
				// exclude each other as long as approvals do not change between the calls.
				if ( !isTeamApproved(ProjectID))
				{
					mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK  WHERE ROLE_ID = {0} AND PROJECT_ID={1} AND ISNULL(APPROVE_PUBLICATION,0) = 0", (int)RoleType.BidWindowAManager,ProjectID);
				}
                if (isTeamApproved(ProjectID))
                {
                    mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK  WHERE ROLE_ID = {0} AND PROJECT_ID={1} AND ISNULL(APPROVE_PUBLICATION,0) = 0", (int)RoleType.BidOwner, ProjectID);
                }
				SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
                mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}
		/// <summary>
		/// Loads all BidWindowAManager links of the project, approved or not; GetApproverList uses
		/// it for BidAwarding and Initialize for TeamApprovalRoles.
		/// </summary>
		public int LoadTeamApproverRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.BidWindowAManager, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;

		}
		/// <summary>
		/// Loads all TenderCommitteeMember links of the project; GetApproverList uses it for bid
		/// submission and internal bid opening, and Initialize for TenderClassificationRoles.
		/// </summary>
		public int LoadTenderCommitteeRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.TenderCommitteeMember, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;

		}

        /// <summary>
        /// Loads vendor-role links of the project. The inner joins keep only links whose user and
        /// unit rows exist, and only the first selected column is read.
        /// </summary>
        public int LoadAllVendorRoles(int ProjectID)
        {
            base.Clear();
            m_Project_ID = ProjectID;

            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID,* FROM USER_PROJECT_ROLE_LINK INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID  WHERE PROJECT_ID={0} AND ROLE.VENDOR = 1", m_Project_ID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

                while (dr_UserRoles.Read())
                {
                    m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
                }

                dr_UserRoles.Close();
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return m_Items.Count;

        }
		/// <summary>
		/// Load all user/project roles that a specific user has
		/// </summary>
		/// <param name="iUserID"></param>
		/// <returns></returns>
		public int LoadByUser(int iUserID, int iProjectID)
		{
			m_Project_ID = iProjectID;

			base.Clear();
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();


				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID WHERE USER_ID = {0} AND  PROJECT_ID = {1} ORDER BY ROLE.NAME ASC", iUserID, iProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Load all user/project roles of a specific role
		/// </summary>
		/// <param name="iRoleID"></param>
		/// <returns></returns>
		public int LoadByRole(int iRoleID)
		{
			base.Clear();
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();


				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0}", iRoleID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

        /// <summary>
        /// Loads the project's links held by users who belong directly to UnitID; units below it
        /// are not included.
        /// </summary>
        public int LoadRolesByUnit(int ProjectID, int UnitID)
        {
            base.Clear();
            m_Project_ID = ProjectID;

            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format(@"SELECT dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID
                FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
                dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN
                dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID
                WHERE (dbo.UNIT.UNIT_ID = {1}) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0})", ProjectID, UnitID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

                while (dr_UserRoles.Read())
                {
                    m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
                }

                dr_UserRoles.Close();
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return m_Items.Count;
        }

		/// <summary>
		/// Returns the list of roles that are project managers
		/// </summary>
		/// <returns></returns>
		public int LoadProjectManagerRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.ProjectManager, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}
        /// <summary>
        /// Loads all ContractAwardApprover links of the project, for both GetApproverList and
        /// Initialize.
        /// </summary>
        public int LoadContractAwardApproverRoles(int ProjectID)
        {
            base.Clear();
            m_Project_ID = ProjectID;

            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.ContractAwardApprover, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

                while (dr_UserRoles.Read())
                {
                    m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
                }

                dr_UserRoles.Close();
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Loads the BidSubmissionBranchManagerApprover links; GetApproverList and Initialize use
        /// it for their branch-manager approval options.
        /// </summary>
        public int LoadBidSubmissionSalesManagerApproverRoles(int ProjectID)
        {
            base.Clear();
            m_Project_ID = ProjectID;

            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.BidSubmissionBranchManagerApprover, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

                while (dr_UserRoles.Read())
                {
                    m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
                }

                dr_UserRoles.Close();
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Loads the BidSubmissionZoneManagerApprover links; GetApproverList and Initialize use it
        /// for their zone-manager approval options.
        /// </summary>
        public int LoadBidSubmissionBranchManagerApproverRoles(int ProjectID)
        {
            base.Clear();
            m_Project_ID = ProjectID;

            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.BidSubmissionZoneManagerApprover, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

                while (dr_UserRoles.Read())
                {
                    m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
                }

                dr_UserRoles.Close();
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Loads all ContentApprover links of the project, used for main document approval.
        /// </summary>
        public int LoadContentApproverRoles(int ProjectID)
        {
            base.Clear();
            m_Project_ID = ProjectID;

            SqlCommand mySqlCmd = new SqlCommand();
            try
            {
                mySqlCmd.Connection = new SqlConnection();
                mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.ContentApprover, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

                while (dr_UserRoles.Read())
                {
                    m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
                }

                dr_UserRoles.Close();
            }
            catch (System.Exception d)
            {
                Debug.Trace(d.Message);
            }
            finally
            {
                mySqlCmd.Connection.Close();
                mySqlCmd.Connection.Dispose();
                mySqlCmd.Dispose();
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Loads all BidOwner links of the project; it serves both the Financial approval type and
        /// the PublicationApproverRoles option.
        /// </summary>
        public int LoadPurchasingApproverRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1}", (int)RoleType.BidOwner, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}
		
		/// <summary>
		/// Loads the AFEApprover links sorted by APPROVAL_ORDER; the second selected column only
		/// serves that ordering.
		/// </summary>
		public int LoadAFEApprover(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID, APPROVAL_ORDER FROM USER_PROJECT_ROLE_LINK WHERE  ROLE_ID = {0} AND PROJECT_ID={1} ORDER BY APPROVAL_ORDER", (int)RoleType.AFEApprover, ProjectID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}
		/// <summary>
		/// Loads non-vendor-role links of users whose unit has UNIT_TYPE_ID 1. VENDOR = 0 leaves
		/// out roles whose VENDOR is NULL, which LoadByLinkKind's client test treats as 0.
		/// </summary>
		public int LoadInternalRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER  JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID  WHERE PROJECT_ID={0} AND ROLE.VENDOR = 0 AND UNIT.UNIT_TYPE_ID = 1", m_Project_ID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;

		}

		/// <summary>
		/// Loads all links of the project regardless of role or user; Remove by link ID uses it to
		/// find matching tender links.
		/// </summary>
		public int LoadAllUserRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK  WHERE PROJECT_ID = {0}", m_Project_ID);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;

		}

		/// <summary>
		/// Load vendor roles of the logged in user's unit and its child units
		/// </summary>
		/// <returns></returns>
		public int LoadVendorRolesByLoggedInUser(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

                // The unit count sizes the array that the next query fills with one TreeItem per
                // unit.
                mySqlCmd.CommandText = "SELECT COUNT(UNIT_ID) FROM UNIT";
                int iNumberOfUnits = Convert.ToInt32(mySqlCmd.ExecuteScalar());
				TreeItem[] arTreeItems = new TreeItem[iNumberOfUnits];
				

                mySqlCmd.CommandText = "SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT";
                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				int iIndex = 0;
				while(dr_UserRoles.Read())
				{
					// GetInt32 on PARENT_UNIT_ID throws on a NULL parent; the catch then leaves
					// the list empty, since nothing has been added yet.
					arTreeItems[iIndex] = new TreeItem(dr_UserRoles.GetInt32(0), dr_UserRoles.GetInt32(1));
					iIndex++;
				}
				dr_UserRoles.Close();
                mySqlCmd.CommandText = "SELECT UNIT_ID FROM [USER] WHERE USER_ID = " + m_UserContextID;
				dr_UserRoles = mySqlCmd.ExecuteReader();

				// Stays 0 when the context user has no row; the list then starts with 0 and
				// gathers units whose parent is 0.
				int iMyUnitID=0;
				while(dr_UserRoles.Read())
				{
					iMyUnitID=dr_UserRoles.GetInt32(0);
				}
				dr_UserRoles.Close();
				string strUnitIDList = iMyUnitID.ToString();

				// strUnitIDList starts with the user's own unit and grows depth-first into the
				// comma list used in the IN clause below.
				GetChildUnits(ref arTreeItems, iMyUnitID, ref strUnitIDList);

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER  JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE PROJECT_ID={0} AND ROLE.VENDOR = 1 AND UNIT.UNIT_ID IN ({1})", m_Project_ID, strUnitIDList);

				dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Loads links on iProjectID of users whose unit has a UNIT_PROJECT_LINK with INSPECT = 1.
		/// Users other than ID 1 are limited to their own business unit, while user ID 1 sees all
		/// units. The method returns nothing, so read Count afterwards.
		/// </summary>
		public void LoadInspectionRoles(int userid, int iProjectID)
		{
			base.Clear();

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
                mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				User oUser = new User(userid, "");
                string strConditional = "";
                if (oUser.ID != 1)
                {
                    strConditional = String.Format(" AND (dbo.UNIT_PROJECT_LINK.UNIT_ID = {0})", oUser.BusinessUnit.ID);
                }

				mySqlCmd.CommandText = string.Format(@"SELECT dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID, dbo.UNIT_PROJECT_LINK.UNIT_ID, dbo.UNIT.NAME
FROM  dbo.UNIT INNER JOIN
dbo.UNIT_PROJECT_LINK ON dbo.UNIT.UNIT_ID = dbo.UNIT_PROJECT_LINK.UNIT_ID INNER JOIN
dbo.[USER] ON dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID INNER JOIN
dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
WHERE     (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.UNIT_PROJECT_LINK.INSPECT = 1) 
{1}", iProjectID, strConditional);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}

		}
		
		/// <summary>
		/// Load vendor roles specifically for the project that is passed into this method
		/// </summary>
		/// <returns></returns>
		public int LoadProjectManagerRolesByBusinessUnit(int ProjectID, int UnitID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = "SELECT COUNT(UNIT_ID) FROM UNIT";
				int iNumberOfUnits = Convert.ToInt32(mySqlCmd.ExecuteScalar());
				TreeItem[] arTreeItems = new TreeItem[iNumberOfUnits];
		

				// Same unit tree build as in LoadVendorRolesByLoggedInUser, starting here from
				// UnitID instead of the context user's unit.
				mySqlCmd.CommandText = "SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT";
				SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				int iIndex = 0;
				while(dr_UserRoles.Read())
				{
					arTreeItems[iIndex] = new TreeItem(dr_UserRoles.GetInt32(0), dr_UserRoles.GetInt32(1));
					iIndex++;
				}
				dr_UserRoles.Close();
				string strUnitIDList = UnitID.ToString();

				GetChildUnits(ref arTreeItems, UnitID, ref strUnitIDList);

				mySqlCmd.CommandText = string.Format("SELECT DISTINCT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE PROJECT_ID={0} AND ROLE_ID = {2} AND UNIT.UNIT_ID IN ({1})", m_Project_ID, strUnitIDList, (int)RoleType.VendorUser);

				dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}
        /// <summary>
        /// One unit and its parent, as read from the UNIT table for the descendant walk in
        /// GetChildUnits.
        /// </summary>
        internal struct TreeItem
        {
            public int ID;
            public int ParentID;
            public TreeItem(int iID, int iParentID)
            {
                ID = iID;
                ParentID = iParentID;

            }
        }
		/// <summary>
		/// Depth-first walk: for each unit whose parent is iCurrentID, it appends that ID and then
		/// that unit's own descendants. For example, units 11 (parent 10), 12 (parent 11) and 13
		/// (parent 10) turn the start list 10 into 10,11,12,13. Each level scans the whole array,
		/// and the parent links must form a tree, since a cycle would recurse without end.
		/// </summary>
		private void GetChildUnits(ref TreeItem[] arTreeItems, int iCurrentID, ref string strUnitIDList)
		{
			for(int i=0; i< arTreeItems.Length; i++)
			{
                if (arTreeItems[i].ParentID == iCurrentID)
				{
                    strUnitIDList += "," + arTreeItems[i].ID.ToString();
                    GetChildUnits(ref arTreeItems, arTreeItems[i].ID, ref strUnitIDList);
				}

			}
		}

		/// <summary>
		/// Load vendor roles specifically for the project that is passed into this method
		/// </summary>
		/// <returns></returns>
		public int LoadVendorRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();


				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID WHERE PROJECT_ID={0} AND ROLE.VENDOR = 1", ProjectID);

				SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Load vendor roles for the vendor unit,this finds the first user of that vendor unit
		/// </summary>
		/// <returns></returns>
		public int LoadVendorUnits(int ProjectID)
		{

			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT COUNT(DISTINCT(UNIT.UNIT_ID)) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID WHERE PROJECT_ID={0} AND ROLE_ID = {1} ", m_Project_ID, (int)RoleType.VendorUser);
				// The array has one slot per distinct unit. 0 marks an empty slot, so a real unit
				// ID of 0 would be indistinguishable from it.
				int[] iUnitIDs = new int[Convert.ToInt32(mySqlCmd.ExecuteScalar())];
                
 
				for (int i = 0;i<iUnitIDs.Length ; i++)
				{
					iUnitIDs[i] = 0;
				}
 
				mySqlCmd.CommandText = string.Format("SELECT UNIT.UNIT_ID, USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID WHERE PROJECT_ID={0} AND ROLE_ID = {1} ", m_Project_ID, (int)RoleType.VendorUser);
 
				SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				int iCount = 0;
				string strLinkIDs = "";
				
				while(dr_UserRoles.Read())
				{
					 // Each row scans the slots: an empty slot takes the unit and records the link
					 // ID, and a matching slot stops the scan. For example, rows (unit 5, link 1),
					 // (5, 2), (8, 3) fill slots 5 and 8 and collect "1, 3".
					 for (int i = 0;i<iUnitIDs.Length ; i++)
					{
						if (iUnitIDs[i] == 0)
						{
							iUnitIDs[i] = (int)dr_UserRoles.GetSqlInt32(0);
							if (iCount == 0)
							{
								strLinkIDs = ((int)dr_UserRoles.GetSqlInt32(1)).ToString();
								iCount++;
							}
							else
							{
								strLinkIDs = strLinkIDs + ", " + ((int)dr_UserRoles.GetSqlInt32(1)).ToString();
								iCount++;
							}
						}
					 	if(iUnitIDs[i] == (int)dr_UserRoles.GetSqlInt32(0))
					 	{
					 		break;
					 	}
					}
				}
				
				dr_UserRoles.Close();              
 
				// The final query is skipped when no links were collected, since it would
				// otherwise have an empty IN list.
				if (strLinkIDs.Length > 0)
				{
					mySqlCmd.CommandText = string.Format("SELECT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE USER_PROJECT_ROLE_LINK_ID IN ({0})", strLinkIDs);
					dr_UserRoles = mySqlCmd.ExecuteReader();

					while(dr_UserRoles.Read())
					{
						m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
					}
					dr_UserRoles.Close();
				}

			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Shouldn't really be here
		/// Finds the Vendor user for the awarded Vendor Unit
		/// if the awarded vendor user has the "project manager" role, 
		/// return the first user with the "project manager" role of the selected vendor
		/// </summary>
		/// <param name="ProjectID"></param>
		/// <returns></returns>
		public int LoadAwardedUnitProjectManagerRoles(int ProjectID)
		{
			base.Clear();
			m_Project_ID = ProjectID;

			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID INNER JOIN PROJECT ON PROJECT.PROJECT_ID = USER_PROJECT_ROLE_LINK.PROJECT_ID WHERE USER_PROJECT_ROLE_LINK.PROJECT_ID={0} AND ROLE_ID = {1} AND VENDOR_UNIT_ID = UNIT.UNIT_ID", m_Project_ID, (int)RoleType.VendorUser);
				
				SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				string strLinkIDs = "";
				while(dr_UserRoles.Read())
				{
					// Only the first row is kept; the loop exits after one read.
					strLinkIDs = dr_UserRoles.GetSqlInt32(0).ToString();
					break;
				}
				dr_UserRoles.Close();              
				mySqlCmd.CommandText = string.Format("SELECT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE USER_PROJECT_ROLE_LINK_ID IN ({0})", strLinkIDs);
				dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}
				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;

		}

		
		/// <summary>
		/// Loads links of one role on m_Project_ID and keeps earlier items unless ClearPrevious is
		/// set; the RoleFilterOption constructor calls it repeatedly with false to build a union of
		/// roles.
		/// </summary>
		internal int Load(RoleType Role, bool ClearPrevious)
		{
			if (ClearPrevious)
				base.Clear();
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

                string strUnitFilter = "";
                // A nonzero m_UnitID adds a unit condition; with 0, links of all units are
                // included.
                if (m_UnitID != 0)
                {
                    strUnitFilter = String.Format(" AND UNIT_ID = {0} ", m_UnitID);
                }

                mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID WHERE ROLE.ROLE_ID = {0} AND  PROJECT_ID = {1} {2} ORDER BY ROLE.NAME ASC", (int)Role, m_Project_ID, strUnitFilter);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}
		/// <summary>
		/// Load all user/project roles that a specific user has
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		internal int Load(int UserID, int ProjectID, bool isVendor)
		{
			base.Clear();
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID WHERE USER_ID = {0} AND  PROJECT_ID = {1} AND VENDOR = {2} ORDER BY ROLE.NAME ASC", UserID, ProjectID, isVendor ? 1: 0);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Load all user/project roles of a project, either vendor or internal roles
		/// </summary>
		/// <param name="ProjectID"></param>
		/// <returns></returns>
		internal int LoadByProject(int ProjectID, bool isVendor)
		{
			base.Clear();
			SqlCommand mySqlCmd = new SqlCommand();
			try
			{
				mySqlCmd.Connection = new SqlConnection();
				mySqlCmd.Connection.ConnectionString = Globals.ConnectionString;
				mySqlCmd.Connection.Open();

				mySqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK.ROLE_ID WHERE PROJECT_ID = {0} AND VENDOR = {1} ORDER BY ROLE.NAME ASC", ProjectID, isVendor? 1: 0);

                SqlDataReader dr_UserRoles = mySqlCmd.ExecuteReader();

				while(dr_UserRoles.Read())
				{
					m_Items.Add(new UserProjectRoleLink((int)dr_UserRoles.GetSqlInt32(0), m_UserContextID));
				}

				dr_UserRoles.Close();
			}
			catch(System.Exception d)
			{
				Debug.Trace(d.Message);
			}
			finally
			{
				mySqlCmd.Connection.Close();
				mySqlCmd.Connection.Dispose();
				mySqlCmd.Dispose();
			}
			return m_Items.Count;
		}

	}
}
