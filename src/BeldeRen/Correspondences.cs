/*
 * Reads rows of the CORRESPOND table into the inherited item list and inserts new ones. The
 * constructors store a filter of target unit, heading, inspection and project in fields, and Load
 * then runs the vendor or customer loader for the user context. Each loader clears the items and
 * builds one SELECT whose WHERE clause is several OR-joined branches. It wraps each returned ID in
 * a Correspondence, adding the done flag, update user and vendor when m_Cache is set. The
 * document-scoped overloads run one such query per permitted Document and append all results,
 * while Add writes one row per distinct receiving unit and records the new IDs in
 * CorrespondenceList.
 */
namespace BeldeRen
{
	using System;
	using System.Web;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections;
	using System.Data.SqlTypes;
    using BeldeRen.BaseClasses;
    using BeldeRen.Utils;
    using System.Text;
    using System.Text.RegularExpressions;
	
	/// <summary>
	/// Typed view over BaseCollection's m_Items: every loader here adds only Correspondence
	/// objects, which is what lets the indexer and ItemByID overloads cast without checks.
	/// </summary>
	public class Correspondences : BeldeRen.BaseClasses.BaseCollection 
	{
		/// <summary>
		/// Replaced as a whole by every Add call, including one that fails partway; it starts empty
		/// and no loader touches it.
		/// </summary>
		private ArrayList m_CorrespondenceList = new ArrayList();

		/// <summary>
		/// The (unit, correspondence id) NameValue pairs of the last Add.
		/// </summary>
		public ArrayList CorrespondenceList
		{
			get { return m_CorrespondenceList; }
		}

		/// <summary>
		/// Set only by the filter constructors. With the one-argument constructor it stays 0, so
		/// every query matches INSPECTION_ID = 0.
		/// </summary>
		private int m_InspectionID;
		/// <summary>
		/// 0 selects the "all vendors" branches, and any other value names one unit. The
		/// document-scoped customer loader also treats 1 as its own case. It is internal, so code
		/// in the same assembly can set it before calling Load.
		/// </summary>
		internal int m_ToUnitID = 0;
		internal int m_HeadingID = 0;
        /// <summary>
        /// When true, loaders use the Correspondence constructor fed from reader columns 2 to 4;
        /// when false, only the ID (and, for vendors, the user) is passed.
        /// </summary>
        internal bool m_Cache = false;
        internal int m_ProjectID = 0;


        /// <summary>
        /// Casts the stored item; the cast holds because only Correspondence objects are ever added
        /// by this class.
        /// </summary>
        public Correspondence this[int index]
        {
            get
            {
                return (Correspondence)m_Items[index];
            }
        }

        /// <summary>
        /// Delegates the name lookup to the base collection and casts the result.
        /// </summary>
        public Correspondence ItemByID(string Name)
        {
            return (Correspondence) base.ItemByID(Name);
        }

        /// <summary>
        /// Same as the name overload, keyed by integer ID.
        /// </summary>
        public Correspondence ItemByID(int ID)
        {
            return (Correspondence) base.ItemByID(ID);
        }

        /// <summary>
        /// Leaves every filter field at 0 and caching off, so the caller must pick a loader or set
        /// the internal fields first.
        /// </summary>
        public Correspondences(int iUserContext) : base (iUserContext)
        {
        }
        /// <summary>
        /// Fields are assigned before Load runs because Load and the loaders it calls read them;
        /// m_Cache stays false here.
        /// </summary>
        public Correspondences(int iSendUserID, int iToUnitID, int iHeadingID, int iInspectionID, int iProjectID, bool Preload) : base (iSendUserID)
        {
            m_InspectionID = iInspectionID;
            m_ToUnitID = iToUnitID;
            m_HeadingID = iHeadingID;
            m_ProjectID = iProjectID;
            if (Preload) Load();
        }

        /// <summary>
        /// Same as the previous constructor but also sets m_Cache before the optional Load, so
        /// preloaded items use the cached-column constructor.
        /// </summary>
        public Correspondences(int iSendUserID, int iToUnitID, int iHeadingID, int iInspectionID, int iProjectID, bool Preload, bool Cache) : base(iSendUserID)
        {
            m_InspectionID = iInspectionID;
            m_ToUnitID = iToUnitID;
            m_HeadingID = iHeadingID;
            m_Cache = Cache;
            m_ProjectID = iProjectID;

            if (Preload) Load();
        }

        /// <summary>
        /// Overwrites m_ToUnitID and m_ProjectID, so a later Load reuses them. The connection opens
        /// before the try, so a failed Open reaches the caller, while query errors are only traced.
        /// SELECT DISTINCT works within one query, so a row matched under several documents is
        /// added once per document.
        /// </summary>
        public int LoadCustomerCorrespondence(int iVendorID, int ProjectID, string strKeyword)
        {
            m_ToUnitID = iVendorID;
            m_ProjectID = ProjectID;
            base.Clear();
            SqlCommand r = new SqlCommand();
            r.Connection = new SqlConnection();
            r.Connection.ConnectionString = Globals.ConnectionString;
            r.Connection.Open();

            try
            {
                // The keyword is bound once as @Keyword and stays on the reused command for every
                // document's query. A null keyword throws inside the try, is traced, and the
                // method returns 0 because the items were already cleared.
                string match = "";

                if (strKeyword.Length > 0)
                {
                    // AND binds tighter than OR, so this fragment is appended to every branch
                    // below rather than once at the end; placed once it would filter only the last
                    // branch.
                    match = " AND dbo.CORRESPOND.TEXT LIKE('%' + @Keyword + '%') ";
                    r.Parameters.AddWithValue("@Keyword", strKeyword);
                }

                // Vendor users get an empty list and a count of 0.
                if (!User.isVendorUser(m_UserContextID))
                {
                    Documents dList = new Documents(ProjectID, m_UserContextID, true);
                    foreach (Document d in dList)
                    {
                        // Only documents where the user holds this permission produce a query; the
                        // rest are skipped.
                        if (RoleManager.IsEnable(m_UserContextID, d.ID, Permisson.OwnerReceiveTransmittalsWFromVendor))
                        {
                            StringBuilder sb = new StringBuilder();
                            // Column order is relied on by the reader: 0 is the ID, 2 the done
                            // flag (ISNULL makes it never null), 3 the update user and 4 the
                            // vendor. HEADING_ID is selected because SQL Server requires ORDER BY
                            // columns in the select list of a SELECT DISTINCT.
                            sb.Append(" SELECT DISTINCT dbo.CORRESPOND.CORRESPOND_ID, dbo.CORRESPOND.UPDATE_TIME, ISNULL(dbo.CORRESPOND.DONE, 0), " +
                                                     " dbo.CORRESPOND.UPDATE_USER_ID, dbo.CORRESPOND.VENDOR_ID, dbo.CORRESPOND.HEADING_ID ");
                            sb.Append(" FROM dbo.CORRESPOND WHERE ");
                            // First branch: rows written by users of type-1 units under the
                            // document's sub-headings for this inspection, with the vendor
                            // condition chosen by m_ToUnitID. Every branch but the last ends in OR
                            // so the pieces chain into one predicate.
                            if (m_ToUnitID != 0)
                            {
                                if (m_ToUnitID == 1)
                                {
                                    // Unit 1 matches any type-1 vendor; the {1} argument is passed
                                    // but unused by this format.
                                    sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) {3} OR ", d.ID, m_ToUnitID, m_InspectionID, match);
                                }
                                else if (Project.GetApprovalStatus(ProjectID) >= ApprovalStatus.Approved)
                                {
                                    sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {1} OR VENDOR_ID IN (SELECT  UNIT_ID FROM dbo.UNIT_PROJECT_LINK WHERE (INSPECT = 1) AND (PROJECT_ID = {3}))) {4} OR ", d.ID, m_ToUnitID, m_InspectionID, ProjectID, match);
                                }
                                else
                                {
                                    sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {1}) {3} OR ", d.ID, m_ToUnitID, m_InspectionID, match);
                                }
                            }
                            else
                            {
                                sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {1}) {2} OR ", d.ID, m_InspectionID, match);
                            }

                            // Second branch, only for a unit above 1: rows with VENDOR_ID 1
                            // written by that unit's users, plus users of inspect-linked units
                            // once the project is approved. For unit 1 nothing is appended, so the
                            // first branch's OR joins straight to the third.
                            if (m_ToUnitID > 1)
                            {
                                if (Project.GetApprovalStatus(ProjectID) >= ApprovalStatus.Approved)
                                {
                                    sb.AppendFormat(" (UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) OR UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID IN (SELECT  UNIT_ID FROM dbo.UNIT_PROJECT_LINK WHERE (INSPECT = 1) AND (PROJECT_ID = {3})))) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({1}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = 1) {4} OR ", m_ToUnitID, d.ID, m_InspectionID, ProjectID, match);
                                }
                                else
                                {
                                    sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({1}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = 1) {3} OR ", m_ToUnitID, d.ID, m_InspectionID, match);
                                }
                            }
                            else if (m_ToUnitID == 0) // Send Transmittals to All Vendors
                            {
                                // Used when m_ToUnitID is 0: rows with VENDOR_ID 1 written by
                                // users of type-2 units on this project whose role link is not
                                // marked NO_BID = 1. The embedded line breaks are only whitespace
                                // to SQL.
                                sb.AppendFormat(" UPDATE_USER_ID IN(SELECT DISTINCT \r\n                                " +
                                                "dbo.[USER].USER_ID FROM  dbo.[USER] INNER JOIN\r\n                                " +
                                                "dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN\r\n                                " +
                                                "dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID\r\n                                " +
                                                "WHERE (ISNULL(dbo.USER_PROJECT_ROLE_LINK.NO_BID, 0) <> 1) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {2})) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {1}) AND (VENDOR_ID = 1) {3} OR ", d.ID, m_InspectionID, ProjectID, match);
                            }

                            // Third branch, for a unit above 1: type-1 rows tagged with this unit
                            // in RELEVANT_BUSINESSUNIT_ID or with no tag at all. Rows tagged for
                            // another unit are left out; the second line carries no trailing OR
                            // because it closes the WHERE.
                            if (m_ToUnitID > 1)
                            {
                                sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) AND (RELEVANT_BUSINESSUNIT_ID = {1}) {3} OR", d.ID, m_ToUnitID, m_InspectionID, match);
                                sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {1}) AND (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) AND (ISNULL(RELEVANT_BUSINESSUNIT_ID,0) = 0) {2} ", d.ID, m_InspectionID, match);
                            }
                            else
                            {
                                sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({0}))) AND (INSPECTION_ID = {1}) AND (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) {2} ", d.ID, m_InspectionID, match);
                            }
                            // Sorts by heading first, then newest first.
                            sb.Append(" ORDER BY  dbo.CORRESPOND.HEADING_ID, dbo.CORRESPOND.UPDATE_TIME DESC");

                            r.CommandText = sb.ToString();

                            // The reader must be closed before the next document's ExecuteReader
                            // on the same connection. If an exception escapes mid-read, closing
                            // the connection in the finally block ends it.
                            SqlDataReader myReader = r.ExecuteReader();

                            while (myReader.Read())
                            {
                                if (this.m_Cache)
                                {
                                    // Columns 3 and 4 are converted without a null check, so a
                                    // DBNull there throws InvalidCastException. The catch below
                                    // then stops the load and keeps the rows added so far.
                                    m_Items.Add(new Correspondence(myReader.GetInt32(0), "", Convert.ToInt32(myReader.GetValue(2)), Convert.ToInt32(myReader.GetValue(3)), Convert.ToInt32(myReader.GetValue(4))));
                                }
                                else
                                {
                                    m_Items.Add(new Correspondence(myReader.GetInt32(0), ""));
                                }
                            }
                            myReader.Close();
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Errors are only traced, so the returned count reflects whatever was loaded
                // before the failure.
                Debug.Trace(ee.Message);
            }
            finally
            {
                r.Connection.Close();
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Heading-scoped customer loader used by Load. It reads every filter from the fields,
        /// matches HEADING_ID exactly rather than sub-headings, and has no keyword or per-document
        /// permission check.
        /// </summary>
        public int LoadCustomerCorrespondence()
		{
            base.Clear();
            SqlCommand r = new SqlCommand();
			
			try
			{
                r.Connection = new SqlConnection();
                r.Connection.ConnectionString = Globals.ConnectionString;
                r.Connection.Open();
				// The user is loaded inside the try, so a failure here is traced and the method
				// returns 0.
				User oUser = new User(m_UserContextID, "");				
				
				if (!oUser.isVendor)
				{
                    StringBuilder sb = new StringBuilder();
                    // HEADING_ID is not selected because ordering is by time only.
                    sb.Append(" SELECT DISTINCT dbo.CORRESPOND.CORRESPOND_ID, dbo.CORRESPOND.UPDATE_TIME, ISNULL(dbo.CORRESPOND.DONE, 0), " +
                                              " dbo.CORRESPOND.UPDATE_USER_ID, dbo.CORRESPOND.VENDOR_ID ");
                    sb.Append(" FROM dbo.CORRESPOND WHERE ");
                    // Unlike the document overload, any nonzero m_ToUnitID, including 1, takes the
                    // named-unit path.
                    if (m_ToUnitID != 0)
                    {
                        if (Project.GetApprovalStatus(m_ProjectID) >= ApprovalStatus.Approved)
                        {
                            sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID = {0}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {1} OR VENDOR_ID IN (SELECT  UNIT_ID FROM dbo.UNIT_PROJECT_LINK WHERE (INSPECT = 1) AND (PROJECT_ID = {3}))) OR ", m_HeadingID, m_ToUnitID, m_InspectionID, m_ProjectID);
                        }
                        else
                        {
                            sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID = {0}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {1}) OR ", m_HeadingID, m_ToUnitID, m_InspectionID);
                        }
                    }
                    else
                    {
                        sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID = {0}) AND (INSPECTION_ID = {1}) OR ", m_HeadingID, m_InspectionID);
                    }

                    // Any nonzero unit gets the second branch here; 0 falls to the all-vendors
                    // branch below.
                    if (m_ToUnitID != 0)
                    {
                        if (Project.GetApprovalStatus(m_ProjectID) >= ApprovalStatus.Approved)
                        {
                            sb.AppendFormat(" (UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) OR UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID IN (SELECT  UNIT_ID FROM dbo.UNIT_PROJECT_LINK WHERE (INSPECT = 1) AND (PROJECT_ID = {3})))) AND (HEADING_ID = {1}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = 1) OR ", m_ToUnitID, m_HeadingID, m_InspectionID, m_ProjectID);
                        }
                        else
                        {
                            sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID = {1}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = 1) OR ", m_ToUnitID, m_HeadingID, m_InspectionID);
                        }
                    }
                    else // Send Transmittals to All Vendors
                    {
                        sb.AppendFormat(" UPDATE_USER_ID IN(SELECT DISTINCT \r\n                        " + 
                                        "dbo.[USER].USER_ID FROM  dbo.[USER] INNER JOIN\r\n                        " +
                                        "dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN\r\n                        " +
                                        "dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID\r\n                        " +
                                        "WHERE (ISNULL(dbo.USER_PROJECT_ROLE_LINK.NO_BID, 0) <> 1) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {2})) AND (HEADING_ID = {0}) AND (INSPECTION_ID = {1}) AND (VENDOR_ID = 1) OR ", m_HeadingID, m_InspectionID, m_ProjectID);
                    }

                    // Same split on RELEVANT_BUSINESSUNIT_ID as in the document overload, applied
                    // to every nonzero unit.
                    if (m_ToUnitID != 0)
                    {
                        sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID = {0}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) AND (RELEVANT_BUSINESSUNIT_ID = {1}) OR", m_HeadingID, m_ToUnitID, m_InspectionID);
                        sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID = {0}) AND (INSPECTION_ID = {1}) AND (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) AND (ISNULL(RELEVANT_BUSINESSUNIT_ID,0) = 0) ", m_HeadingID, m_InspectionID);
                    }
                    else
                    {
                        sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1) AND (HEADING_ID = {0}) AND (INSPECTION_ID = {1}) AND (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) ", m_HeadingID, m_InspectionID);
                    }
                    sb.Append(" ORDER BY dbo.CORRESPOND.UPDATE_TIME DESC");

                    r.CommandText = sb.ToString();

                    SqlDataReader myReader = r.ExecuteReader();
				
					while (myReader.Read())
					{
                        if (this.m_Cache)
                        {
                            m_Items.Add(new Correspondence(myReader.GetInt32(0), "", Convert.ToInt32(myReader.GetValue(2)), Convert.ToInt32(myReader.GetValue(3)), Convert.ToInt32(myReader.GetValue(4))));
                        }
                        else
                        {
                            m_Items.Add(new Correspondence(myReader.GetInt32(0), ""));
                        }
					}
					myReader.Close();
				}
			}
			catch (Exception ee)
			{
				Debug.Trace(ee.Message);
			}
			finally
			{
                // The connection is created first inside the try, so it is always set when this
                // runs.
                r.Connection.Close();
			}
			
			return m_Items.Count;
		}

        /// <summary>
        /// Loads the rows whose ATTACHMENT is 'ALL_VENDORS' and whose VENDOR_ID equals the largest
        /// VENDOR_ID among such rows in the project's headings. Each item is built with the extra
        /// argument 1. Nothing is returned, so callers read the collection's count.
        /// </summary>
        public void LoadCorrespondenceSentToAllVendors(int iProjectID)
        {
            base.Clear();

            SqlCommand r = new SqlCommand();

            try
            {
                r.Connection = new SqlConnection();
                r.Connection.ConnectionString = Globals.ConnectionString;
                r.Connection.Open();

                // If no row qualifies, MAX yields NULL, the equality is never true, and the list
                // stays empty.
                r.CommandText = string.Format("SELECT CORRESPOND_ID FROM CORRESPOND WHERE ATTACHMENT = 'ALL_VENDORS' \r\n                " +
                                              "AND VENDOR_ID = (SELECT MAX(VENDOR_ID) FROM CORRESPOND WHERE ATTACHMENT = 'ALL_VENDORS' AND HEADING_ID IN (SELECT HEADING_ID FROM HEADING WHERE PROJECT_ID = {0})) \r\n                " +
                                              "ORDER BY CORRESPOND_ID", iProjectID);

                SqlDataReader myReader = r.ExecuteReader();

                while (myReader.Read())
                {
                    m_Items.Add(new Correspondence(myReader.GetInt32(0), "", 1));
                }
                myReader.Close();
            }
            catch (Exception ee)
            {
                Debug.Trace(ee.Message);
            }
            finally
            {
                r.Connection.Close();
            }
        }

        /// <summary>
        /// Vendor counterpart of the document-scoped customer loader; non-vendor users get an empty
        /// list. The connection opens only inside the vendor branch, which is why the finally block
        /// checks it for null.
        /// </summary>
        public void LoadVendorCorrespondence(int iVendorUnitID, int iProjectID, string strKeyword)
        {
            base.Clear();

            SqlCommand r = new SqlCommand();

            try
            {
                string match = "";

                if (strKeyword.Length > 0)
                {
                    match = " AND dbo.CORRESPOND.TEXT LIKE('%' + @Keyword + '%') ";
                    r.Parameters.AddWithValue("@Keyword", strKeyword);
                }

                if (User.isVendorUser(m_UserContextID))
                {
                    r.Connection = new SqlConnection();
                    r.Connection.ConnectionString = Globals.ConnectionString;
                    r.Connection.Open();

                    // One query per permitted document, appended to the same list as in the
                    // customer overload.
                    Documents dList = new Documents(iProjectID, m_UserContextID, true);
                    foreach (Document d in dList)
                    {
                        if (RoleManager.IsEnable(m_UserContextID, d.ID, Permisson.OwnerReceiveTransmittalsWFromVendor))
                        {
                      
                            StringBuilder sb = new StringBuilder();
                            sb.Append(" SELECT DISTINCT dbo.CORRESPOND.CORRESPOND_ID, dbo.CORRESPOND.UPDATE_TIME, ISNULL(dbo.CORRESPOND.DONE, 0), " +
                                                     " dbo.CORRESPOND.UPDATE_USER_ID, dbo.CORRESPOND.VENDOR_ID, dbo.CORRESPOND.HEADING_ID ");
                            sb.Append(" FROM dbo.CORRESPOND WHERE ");
                            // Three branches: the vendor's own users writing with the vendor as
                            // VENDOR_ID, the vendor's users writing to another VENDOR_ID, and
                            // other users writing with the vendor as VENDOR_ID.
                            sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({1}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {0}) {3} OR", iVendorUnitID, d.ID, m_InspectionID, match);
                            sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({1}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID <> {0}) {3} OR", iVendorUnitID, d.ID, m_InspectionID, match);
                            sb.AppendFormat(" UPDATE_USER_ID NOT IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings({1}))) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {0}) {3}", iVendorUnitID, d.ID, m_InspectionID, match);
                            sb.Append(" ORDER BY  dbo.CORRESPOND.HEADING_ID, dbo.CORRESPOND.UPDATE_TIME DESC");

                            r.CommandText = sb.ToString();

                            SqlDataReader myReader = r.ExecuteReader();

                            while (myReader.Read())
                            {
                                if (this.m_Cache)
                                {
                                    // The user context is passed through to each Correspondence in
                                    // both the cached and plain forms.
                                    m_Items.Add(new Correspondence(myReader.GetInt32(0), "", Convert.ToInt32(myReader.GetValue(2)), Convert.ToInt32(myReader.GetValue(3)), Convert.ToInt32(myReader.GetValue(4)), m_UserContextID));
                                }
                                else
                                {
                                    m_Items.Add(new Correspondence(myReader.GetInt32(0), "", m_UserContextID));
                                }
                            }
                            myReader.Close();
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                Debug.Trace(ee.Message);
            }
            finally
            {
                if (r.Connection != null) r.Connection.Close();
            }
        }

        /// <summary>
        /// Heading-scoped vendor loader used by Load. The three branches match the document
        /// overload but use the user's business unit and an exact HEADING_ID, with no keyword.
        /// </summary>
        public void LoadVendorCorrespondence()
		{
            base.Clear();
            SqlCommand r = new SqlCommand();
			
			try
			{
                r.Connection = new SqlConnection();
                r.Connection.ConnectionString = Globals.ConnectionString;
                r.Connection.Open();
				User oUser = new User(m_UserContextID, "");				
				
				if (oUser.isVendor)
				{
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" SELECT DISTINCT dbo.CORRESPOND.CORRESPOND_ID, dbo.CORRESPOND.UPDATE_TIME, ISNULL(dbo.CORRESPOND.DONE, 0), " +
                                              " dbo.CORRESPOND.UPDATE_USER_ID, dbo.CORRESPOND.VENDOR_ID ");
                    sb.Append(" FROM dbo.CORRESPOND WHERE ");
                    // oUser.BusinessUnit.ID fills {0} in all three branches, so the vendor side is
                    // always the current user's own unit.
                    sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID = {1}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {0}) OR", oUser.BusinessUnit.ID, m_HeadingID, m_InspectionID);

                    sb.AppendFormat(" UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID = {1}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID <> {0}) OR", oUser.BusinessUnit.ID, m_HeadingID, m_InspectionID);
                    sb.AppendFormat(" UPDATE_USER_ID NOT IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0}) AND (HEADING_ID = {1}) AND (INSPECTION_ID = {2}) AND (VENDOR_ID = {0})", oUser.BusinessUnit.ID, m_HeadingID, m_InspectionID);
                    sb.Append(" ORDER BY dbo.CORRESPOND.UPDATE_TIME DESC");

                    r.CommandText = sb.ToString();

                    SqlDataReader myReader = r.ExecuteReader();
					
					while (myReader.Read())
					{
                        if (this.m_Cache)
                        {
                            m_Items.Add(new Correspondence(myReader.GetInt32(0), "", Convert.ToInt32(myReader.GetValue(2)), Convert.ToInt32(myReader.GetValue(3)), Convert.ToInt32(myReader.GetValue(4)), oUser.ID));
                        }
                        else
                        {
                            m_Items.Add(new Correspondence(myReader.GetInt32(0), "", oUser.ID));
                        }
					}
					myReader.Close();
				}
			}
			catch (Exception ee)
			{
				Debug.Trace(ee.Message);
			}
			finally
			{
				r.Connection.Close();
			}
		}

		/// <summary>
		/// Picks the loader by the user's vendor status. Both loaders check that status again
		/// themselves, and the count is read here because LoadVendorCorrespondence returns nothing.
		/// </summary>
		public int Load()
		{
			User u = new User(m_UserContextID,"");
			if (u.isVendor)
			{
				LoadVendorCorrespondence();
			}
			else
			{
				LoadCustomerCorrespondence();
			}
			return m_Items.Count;
		}
		
		/// <summary>
		/// Inserts one CORRESPOND row per distinct receiving unit and returns (unit, new ID)
		/// NameValue pairs, which it also stores in CorrespondenceList. Entries of receiverList
		/// must be user IDs in numeric text. A non-numeric entry throws before any insert, and the
		/// caller gets an empty list.
		/// </summary>
		public ArrayList Add(int iHeadingID, string[] receiverList, int iProjectID, bool isPublicView, string strText, string AttachmentFilename, int iSelectedVendorID, int iInspectionID)
		{
			ArrayList al = new ArrayList();
            ArrayList UpdatedCorrespondenceIDList = new ArrayList();

            SqlConnection con = new SqlConnection();
            con.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
			con.Open();
			try
			{
				// Collapses receivers to their distinct units in first-seen order. Example: users
				// in units 5, 5 and 7 give al = [5, 7].
				for (int i=0;i<receiverList.Length;i++)
				{
					User receiver = new User(System.Convert.ToInt32(receiverList[i]), "");
					int UnitID = receiver.UnitID;
                    bool isReceiverUserVendor = receiver.isVendor;
					bool bFresh = true;
					
					foreach (int itemp in al)
					{
						if (itemp == UnitID)
						{
							bFresh = false;
							break;
						}					
					}
					if (bFresh)
					{
						al.Add(UnitID);
					}
				}

				StringBuilder vendors = new StringBuilder();
				// Joins the units as "5,7" for the IN lists below; no trailing comma is written.
				for (int i=0;i<al.Count;i++)
				{
					if (i<al.Count-1)
						vendors.AppendFormat("{0},", al[i]);
					else
						vendors.Append(al[i]);
				}

				ArrayList customers = new ArrayList();
				ArrayList target = new ArrayList();

				// An empty receiver list skips classification, target stays empty, and nothing is
				// inserted.
				if (vendors.Length > 0)
				{
                    SqlCommand sqlCmd = new SqlCommand();
                    sqlCmd.Connection = new SqlConnection(Globals.ConnectionString);
                    sqlCmd.Connection.Open();
                    // Type-1 units go into customers and type-2 units into target. Units of any
                    // other type are dropped, and target follows the database's row order.
                    sqlCmd.CommandText = String.Format("SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1 AND UNIT_ID IN ({0})",vendors.ToString());
                    SqlDataReader myReader = sqlCmd.ExecuteReader();

                    while (myReader.Read()) customers.Add(myReader.GetInt32(0));
                    myReader.Close();

                    sqlCmd.CommandText = String.Format("SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 2 AND UNIT_ID IN ({0})",vendors.ToString());
					myReader = sqlCmd.ExecuteReader();

					while (myReader.Read()) target.Add(myReader.GetInt32(0));
					myReader.Close();
					sqlCmd.Connection.Close();
				}

				// All type-1 receivers share one row sent to unit 1. Example: type-1 units 3 and 4
				// plus type-2 unit 7 give target [7, 1], so two rows are inserted.
				if (customers.Count > 0)
				{
					target.Add(1);
				}

				User u = new User(m_UserContextID, "");
				// The text stays HTML, since the <br> lines of its head are parsed back. Script tags in any
				// letter case become text, and event-handler attributes inside a tag are renamed.
				string strMessage = Regex.Replace(strText, @"<(/?\s*script)", "&lt;$1", RegexOptions.IgnoreCase);
				// Example: <div onclick="f()"> becomes <div data-onclick="f()">. The lookbehinds
				// require an open tag with balanced quotes before the match, so text such as "on="
				// inside a quoted value or outside any tag is left alone.
				strMessage = Regex.Replace(strMessage, @"(?<=<[a-z][^>""']*(?:(?:""[^""]*""|'[^']*')[^>""']*)*)(?<=[\s/""'])on(?=[a-z]+\s*=)", "data-on", RegexOptions.IgnoreCase);
				for (int i=0;i<target.Count;i++)
				{
					BusinessUnit b = new BusinessUnit((int)target[i],"");

                    // Each row's text is prefixed with the target unit's name, e.g. "(Unit
                    // A)<br>Hello".
                    string finalString = String.Format("({0})<br>{1}",b.Name, strMessage);

                    // The command is reused on every pass, so the parameters are cleared before
                    // being rebound.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@Text", finalString);
                    cmd.Parameters.AddWithValue("@Attachment", AttachmentFilename);
                    // Placeholders: {0} heading, {1} sender, {2} target unit as VENDOR_ID, {3}
                    // public flag, {4} selected vendor as RELEVANT_BUSINESSUNIT_ID, {5}
                    // inspection. SqlTimeZoneOffset is spliced in as the UPDATE_TIME expression.
                    cmd.CommandText = String.Format("INSERT INTO CORRESPOND (HEADING_ID, [TEXT], PUBLICVIEW, UPDATE_USER_ID, UPDATE_TIME, VENDOR_ID, ATTACHMENT, RELEVANT_BUSINESSUNIT_ID, INSPECTION_ID) " +
                                                                             "VALUES({0},@Text,{3},{1}," + Globals.SqlTimeZoneOffset + ",{2},@Attachment,{4},{5}); SELECT SCOPE_IDENTITY()",
                                                                             iHeadingID,
                                                                             m_UserContextID,
                                                                             target[i],
                                                                             isPublicView ? 1 : 0,
                                                                             iSelectedVendorID,
                                                                             iInspectionID);

					// SCOPE_IDENTITY() returns a numeric value, hence the conversion to int.
					int CorrespondID = System.Convert.ToInt32(cmd.ExecuteScalar());
					UpdatedCorrespondenceIDList.Add(new NameValue((int)target[i], CorrespondID));

					// Only the row sent to the sender's own vendor unit is rewritten with its text
					// encrypted; rows for other units keep the text as inserted. Open, update and
					// close run on this same connection, because an opened symmetric key belongs
					// to the session.
					if (u.isVendor && u.UnitID == b.ID)
					{

                        StringBuilder builder = new StringBuilder();
                        builder.Append("OPEN SYMMETRIC KEY SecureSymmetricKey ");
                        builder.Append(" DECRYPTION BY PASSWORD = N'<symmetric-key-password>';");
                        cmd.CommandText = builder.ToString();
                        cmd.ExecuteNonQuery();

						// Dont do encryption if the text is not available.
                        if (finalString != "") cmd.CommandText = String.Format("UPDATE [{0}] SET [{1}] = dbo.EncryptLob(Key_GUID('SecureSymmetricKey'), @Text) WHERE {0}_ID = {2} ", "CORRESPOND", "TEXT", CorrespondID);                        
                        // finalString always starts with "(", so the condition holds and this runs
                        // the UPDATE, which reuses the @Text parameter bound for this row.
                        cmd.ExecuteNonQuery();

                        builder = new StringBuilder();
                        builder.Append("CLOSE SYMMETRIC KEY SecureSymmetricKey;");
                        cmd.CommandText = builder.ToString();
                        cmd.ExecuteNonQuery();
					}

				}
			}
			catch(Exception e)
			{
				// An exception ends the loop; rows already inserted stay in the table and in the
				// returned list.
				Debug.Trace(e.Message);
			}
			con.Close();
			cmd = null;
			con = null;
			// Runs even after a failure, so CorrespondenceList mirrors exactly what was inserted.
			m_CorrespondenceList = UpdatedCorrespondenceIDList;
			return UpdatedCorrespondenceIDList;
		}
	}

}
