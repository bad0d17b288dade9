using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Contains a section of a document containing the request for submissions
	/// </summary>
	public partial class Heading : BaseObject
	{
		/// <summary>
		/// Completed headings
		/// </summary>
		internal HeadingHistories m_HeadingHistories;
		/// <summary>
		/// These are subheadings.
		/// </summary>
		internal Headings m_SubHeadings;
		/// <summary>
		/// These are practices.
		/// </summary>
		private Paragraphs m_Paragraphs;
		/// <summary>
		/// This is a practice name.
		/// </summary>
		private string paragraph_name;
		/// <summary>
		/// These are submissions.
		/// </summary>
		private Responses m_Responses;
		/// <summary>
		/// Vendor UnitID
		/// </summary>
		private int m_UnitID;
		/// <summary>
		/// These are attached files.
		/// </summary>
		private Attachments m_Attachments;
		/// <summary>
		/// Attachments Directory
		/// </summary>
		private string m_Dir;
		/// <summary>
		/// Inspections required prior to part fabrication
		/// </summary>
		private InspectionList m_InspectionList;

        private int m_LanguageContext;
#if ORIGINAL_PLACEHOLDER // these 16 members are implemented in the other Heading pieces
		/// <summary>
		/// This is where subheadings end up.
		/// </summary>
		public Headings SubHeadings
		{
			get {return this.m_SubHeadings;}
		}

		/// <summary>
		/// These headings have been through some type of action.
		/// </summary>
		public HeadingHistories HeadingHistories
		{
			get {return this.m_HeadingHistories;}
		}

		/// <summary>
		/// These are usually procedures. You can think of these as
		/// attachments, in fact they are implemented that way. Paragraphs
		/// are really just cool HTML templates.
		/// </summary>
		public Paragraphs Paragraphs
		{
			get {return this.m_Paragraphs;}
		}

		/// <summary>
		/// DO they want it over there?
		/// </summary>
		public DateTime ReqDate
		{
			get;set;
		}

		/// <summary>
		/// The day we wnat all forgein train sets r
		/// humping nicey on our tcks.
		/// </summary>
		public DateTime ReqComDate
		{
			get;set;
		}

		/// <summary>
		/// What is this called?
		/// </summary>
		public string Name
		{
			get;set;
		}

		/// <summary>
		/// This is optional. if it is entered instead of date.
		/// </summary>
		public int ReqDeliveryDays
		{
			get;set;
		}

		/// <summary>
		/// Opt.
		/// </summary>
		public int ReqCommissionDays
		{
			get;set;
		}

		public bool ReqDateShow
		{
			get;set;
		}

		public bool ReqComDateShow
		{
			get;set;
		}

		/// <summary>
		/// Vendor Quote?
		/// </summary>
		public bool VendorPriceReq
		{
			get;set;
		}

		/// <summary>
		/// We don't know our daddy.
		/// </summary>
		public int ParentID
		{
			get;set;
		}

		/// <summary>
		/// Where did you find this?
		/// </summary>
		public int ProjectID
		{
			get;set;
		}


		/// <summary>
		/// These are attachments from the user.
		/// </summary>
		public Responses Responses
		{
			get {return this.m_Responses;}
		}

		/// <summary>
		/// True if We Want Them To Say Something. This is overridable,
		/// although not exposed in the UI.
		/// </summary>
		public bool ResponseRequired
		{
			get;set;
		}

		/// <summary>
		/// True if we want them to pick compliance. This is overridable,
		/// although not exposed in the UI.
		/// </summary>
		public bool ComplianceSelectRequired
		{
			get;set;
		}
#endif

		public Heading(int ID) : this(ID, "") { }
		/// <summary>
		/// Opens the heading without a user context, as Heading(ID) does; the caller asks RoleManager
		/// for the permission it names.
		/// </summary>
		public Heading(int ID, Permisson permission) : this(ID, "") { }
		/// <summary>
		/// Constructor
		/// </summary>
		public Heading(int ID, string Name ) : base(ID, Name)
		{
			m_HeadingHistories	= new HeadingHistories(this.m_UserContextID);
			m_SubHeadings		= new Headings(this.m_UserContextID);
			// Uses this.ID, which the base constructor has already set by this point.
			m_Paragraphs		= new Paragraphs(this.ID);
			m_Responses			= new Responses(this.m_UserContextID);
			m_InspectionList	= new InspectionList();
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		public Heading(int ID, int iUserContextID) : base(ID, iUserContextID)
		{
			m_HeadingHistories	= new HeadingHistories(this.m_UserContextID);
			m_SubHeadings		= new Headings(this.m_UserContextID);
			m_Paragraphs		= new Paragraphs(this.ID);
			m_Responses			= new Responses(this.m_UserContextID);
			m_InspectionList	= new InspectionList();
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		public Heading(int ID, string Name, SqlCommand cmd ) : base(ID, Name)
		{
			m_HeadingHistories	= new HeadingHistories(this.m_UserContextID);
			m_SubHeadings		= new Headings(this.m_UserContextID);
			m_Paragraphs		= new Paragraphs(this.ID);
			m_Responses			= new Responses(this.m_UserContextID);
			m_InspectionList	= new InspectionList();
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		public Heading(int ID, int iUserContextID, SqlCommand cmd) : base(ID, iUserContextID)
		{
			m_HeadingHistories	= new HeadingHistories(this.m_UserContextID);
			m_SubHeadings		= new Headings(this.m_UserContextID);
			m_Paragraphs		= new Paragraphs(this.ID);
			m_Responses			= new Responses(this.m_UserContextID);
			m_InspectionList	= new InspectionList();
		}

		/// <summary>
		/// For Multi-Language Support
		/// </summary>
		public int LanguageContextID
		{
			get {return this.m_LanguageContext;}
			set {this.m_LanguageContext = value;}
		}

		public static bool HasDeliveryRequirement(int iHeadingID)
		{
            // Returns true for every heading ID; the argument is not read.
            return true;
		}

		public static bool HasCommissioningRequirement(int iHeadingID)
		{
			// Returns true for every heading ID; the argument is not read.
			return true;
		}

		public static bool isChild(int iParentHeading, int iChildHeading)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT COUNT(HEADING_ID) FROM HEADING WHERE HEADING_ID = {0} AND HEADING_ID IN(SELECT HEADING_ID FROM GetSubHeadings({1}))", iChildHeading, iParentHeading);
			
			// COUNT returns an int, and any nonzero value means the child ID is among the rows
			// GetSubHeadings returns for the parent.
			bool isSubHeading			= Convert.ToBoolean(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return isSubHeading;
		}

		public static int GetProjectID(int iHeadingID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
			
			// No matching heading gives 0; a NULL PROJECT_ID comes back as DBNull and
			// Convert.ToInt32 throws.
			int iProjectID				= Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return iProjectID;
		}

		public static bool GetHasVendorResponses(int iHeadingID, int VendorID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = {0} AND VENDOR_ID = {1}", iHeadingID, VendorID);
			
			bool bHasResponse			= Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
			cmd.Connection.Close();
			return bHasResponse;
		}

		public static bool GetHasVendorResponseHistory(int iHeadingID, int VendorID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT COUNT(RESPONSE_HISTORY_ID) FROM RESPONSE_HISTORY WHERE HEADING_ID = {0} AND VENDOR_ID = {1}", iHeadingID, VendorID);
			
			bool bHasResponse			= Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
			cmd.Connection.Close();
			return bHasResponse;
		}

		public static bool GetHasVendorAcceptExclusion(int iHeadingID, int VendorID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT COUNT(HEADING_EXCLUDE_ID) FROM HEADING_EXCLUDE WHERE HEADING_ID = {0} AND VENDOR_ID = {1} AND ISNULL(ACCEPTED, 0) <> 0", iHeadingID, VendorID);
			
			bool bHasResponse			= Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
			cmd.Connection.Close();
			return bHasResponse;
		}

		public static DateTime GetVendorAcceptExclusionDate(int iHeadingID, int VendorID)
		{
			// Both this method and GetVendorAcceptExclusionUser check for an accepted exclusion
			// first. A vendor without one gets MinValue here and 0 there, with no second query.
			if (GetHasVendorAcceptExclusion(iHeadingID, VendorID))
			{
				SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
				SqlCommand cmd				= new SqlCommand();
				cmd.Connection				= conn;
				cmd.Connection.Open(); 
				cmd.CommandText				= string.Format("SELECT  ISNULL(ACCEPTED_DATE,'1/1/1970') FROM HEADING_EXCLUDE WHERE HEADING_ID = {0} AND VENDOR_ID = {1}", iHeadingID, VendorID);
			
				DateTime dDate				= Convert.ToDateTime(cmd.ExecuteScalar());
				cmd.Connection.Close();
				// The query replaces a null ACCEPTED_DATE with 1/1/1970, and this maps that back
				// to DateTime.MinValue. Any stored date in 1970 is also reported as MinValue.
				if (dDate.Year == 1970)
				{
					return DateTime.MinValue;
				}
				return dDate;
			}
			return DateTime.MinValue;
		}

		public static int GetVendorAcceptExclusionUser(int iHeadingID, int VendorID)
		{
			if (GetHasVendorAcceptExclusion(iHeadingID, VendorID))
			{
				SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
				SqlCommand cmd				= new SqlCommand();
				cmd.Connection				= conn;
				cmd.Connection.Open(); 
				// ACCEPTED holds the accepting user's ID, as written by SetVendorAcceptExclusion.
				// A nonzero value therefore both marks the exclusion as accepted and names the
				// user.
				cmd.CommandText				= string.Format("SELECT  ISNULL(ACCEPTED,0) FROM HEADING_EXCLUDE WHERE HEADING_ID = {0} AND VENDOR_ID = {1}", iHeadingID, VendorID);
			
				int iUser				= Convert.ToInt32(cmd.ExecuteScalar());
				cmd.Connection.Close();
				return iUser;
			}
			return 0;
		}

		public static int GetSubmissionCount(int iHeadingID, int iVendorID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT  COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = {0} AND VENDOR_ID = {1}", iHeadingID, iVendorID);
			
			int iList					= Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return iList;
		}

		public static int GetExclude(int iHeadingID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT  ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
			
			int iList					= Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return iList;
		}

		public static int GetLinkedParagraphCount(int iHeadingID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT  COUNT(PARAGRAPH_ID) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0}", iHeadingID);
			
			int iList					= Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return iList;
		}

		public static void SetVendorAcceptExclusion(int iHeadingID, int VendorID, int iUserID)
		{
			// The existence check only counts rows with a nonzero ACCEPTED. A call with iUserID 0
			// therefore writes a row that the next call does not see, and that call inserts
			// another. ACCEPTED_DATE is the SQL expression in Globals.SqlTimeZoneOffset, evaluated
			// by the server.
			if (!GetHasVendorAcceptExclusion(iHeadingID, VendorID))
			{
				SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
				SqlCommand cmd				= new SqlCommand();
				cmd.Connection				= conn;
				cmd.Connection.Open(); 
				cmd.CommandText				= string.Format(@"INSERT INTO [dbo].[HEADING_EXCLUDE] ([HEADING_ID] ,[VENDOR_ID] ,[ACCEPTED] ,[ACCEPTED_DATE])
                VALUES ({0} ,{1} ,{2} ," + Globals.SqlTimeZoneOffset + ")", iHeadingID, VendorID, iUserID);
			
				cmd.ExecuteNonQuery();
				cmd.Connection.Close();
			}
		}

		public static int GetMaxCScore(int iHeadingID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			// ISNULL turns a NULL POINTS into 0, and a missing heading also gives 0.
			cmd.CommandText				= string.Format("SELECT ISNULL(POINTS,0) FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
			
			int iMaxC					= Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return iMaxC;
		}

		public static int GetParentID(int iHeadingID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
			
			// ExecuteScalar returns null when no heading has this ID, and Convert.ToInt32 turns
			// that into 0. A NULL PARENT_ID comes back as DBNull instead, and Convert.ToInt32
			// throws on it.
			int iParentID				= Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return iParentID;
		}

		public static int GetMaxTScore(int iHeadingID)
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open(); 
			cmd.CommandText				= string.Format("SELECT ISNULL(T_MAX,0) FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
			
			int iMaxT					= Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return iMaxT;
		}

		public bool HasSubmissions(SqlCommand cmd)
		{
			cmd.CommandText				= string.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = {0}", ID);
			
			// The caller owns the command and its open connection, and CommandText is overwritten
			// here. Responses from every vendor are counted, and any nonzero count is true.
			return Convert.ToBoolean(cmd.ExecuteScalar());
		}

		public bool HasSubmissions()
		{
			SqlConnection conn			= new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd				= new SqlCommand();
			cmd.Connection				= conn;
			cmd.Connection.Open();

			bool bHasSubmissions		= HasSubmissions(cmd);

			cmd.Connection.Close();
			return bHasSubmissions;
		}

		public bool SubmissionRequired
		{
			get
			{
				// With no linked paragraphs nothing is required, whatever the other flags say.
				// Each date check counts only when its Show flag is set and either a date or a
				// nonzero day count was entered.
				if (this.Paragraphs.Count == 0)
				{
					return false;	// you can't submit if there is nothing to submit on!
				}
				if (this.ComplianceSelectRequired)
				{
					return true;
				}
				if (this.ResponseRequired)
				{
					return true;
				}
				if (this.VendorPriceReq)
				{
					return true;
				}
				if (this.ReqDateShow)
				{
					if (this.ReqDate != DateTime.MinValue || this.ReqDeliveryDays != 0)
					{
						return true;
					}
				}
				if (this.ReqComDateShow)
				{
					if (this.ReqComDate != DateTime.MinValue || this.ReqCommissionDays != 0)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool HasSubmission
		{
			get
			{
				// Reads the loaded Responses collection rather than the database; any nonzero
				// count is true.
				return Convert.ToBoolean(this.Responses.Count);
			}
		}
	
		/// <summary>
		/// Returns collection of Inspection objects.
		/// </summary>
		public InspectionList InspectionList
		{
			get 
			{
				// Loads only while the list is empty, so a heading with no inspections queries
				// again on every access.
				if (m_InspectionList.Count == 0)
				{
					m_InspectionList.LoadByHeading(this.ID);
				}
				return m_InspectionList;
			}
		}

		/// <summary>
		/// Returns collection of HeadingPart objects.
		/// </summary>
		public Parts Parts
		{
			get 
			{
				// Builds and loads a new collection on every access, so each read of the property
				// runs the load again.
				Parts oParts				= new Parts(this.m_UserContextID);
				oParts.LoadByHeading(this.ID);
				return oParts;
			}
		}

		/// <summary>
		/// Returns collection of Paragraph objects.
		/// </summary>
		public Paragraphs Procedures
		{
			get 
			{
				Paragraphs oParagraphs		= new Paragraphs();
				// A new collection is loaded on every access, as with Parts.
				oParagraphs.LoadProcedureByHeading(this.ID);
				return oParagraphs;
			}
		}

		public int DocumentID
		{
			get {return GetDocumentID(this.ID);}
		}

		public static int GetDocumentID(int iHeadingID)
		{
			Heading oHeading			= new Heading(iHeadingID, "");
			if (oHeading.ParentID == 0)
			{
				return iHeadingID;
			}
			
			// Recurses on ParentID until it is 0, and returns the ID of that heading; a heading
			// whose ParentID is 0 returns its own ID.
			return GetDocumentID(oHeading.ParentID);
			
		}

		public bool IsInspectionOrPartLinked
		{				
			get 
			{
				SqlCommand sqlCMD			= new SqlCommand();
				sqlCMD.Connection			= new SqlConnection();
				sqlCMD.Connection.ConnectionString = Globals.ConnectionString;
				sqlCMD.Connection.Open();
				sqlCMD.CommandText			= String.Format("SELECT COUNT(*) FROM INSPECTION WHERE HEADING_ID={0} ", ID ); 
				int iCount					= Convert.ToInt32(sqlCMD.ExecuteScalar());
				// Returns true when the heading has no inspections at all. When it has
				// inspections, it returns true only if at least one part is linked as well, so
				// false means inspections exist with no part linked.
				if(iCount >0)
				{
					sqlCMD.CommandText		= String.Format("SELECT COUNT(*) FROM HEADING_PART_LINK WHERE HEADING_ID={0} ", ID ); 
					iCount					= Convert.ToInt32(sqlCMD.ExecuteScalar());
					if (iCount >0)
					{
						sqlCMD.Connection.Close();
						return true;
					}
				}
				else
				{
					sqlCMD.Connection.Close();
					return true;
				}
		
				sqlCMD.Connection.Close();
				sqlCMD						= null;
				return false;
			}
		}

		//used to generate text in email to help manufacturer pages
		public bool HasUnreadCorrespondence(User oUser, ref System.Text.StringBuilder sb, int iLevel, bool isVendor, SqlCommand sqlCMD)
		{
			int iStart					= sb.Length;
			if (isVendor)
			{
				sqlCMD.CommandText		= String.Format("SELECT count(CORRESPOND_ID) FROM dbo.CORRESPOND WHERE DONE=0 AND HEADING_ID={0}  AND VENDOR_ID=(SELECT UNIT_ID FROM [USER] WHERE USER_ID={1})", ID , oUser.ID ); 
			}
			else
			{
				//fix for not showing purchaser message.
				sqlCMD.CommandText		= String.Format("SELECT count(CORRESPOND_ID) FROM dbo.CORRESPOND WHERE DONE=0 AND HEADING_ID={0}  AND VENDOR_ID=1 AND UPDATE_USER_ID <> {1}", ID , oUser.ID ); 
			}
			// Any nonzero count of messages with DONE = 0 counts as unread. Vendors match on their
			// own unit, while other users match rows with VENDOR_ID 1 that they did not update
			// themselves.
			bool bHas					= Convert.ToBoolean(sqlCMD.ExecuteScalar());

			if (bHas)
			{
				sb.Append(this.GetLevel(iLevel));
				sb.AppendFormat("<font color=red>{0}</font>", this.Name);
				sb.Append("<BR>\n");
				return true;
			} 
			else
			{
				sb.Append(this.GetLevel(iLevel));
				sb.Append(this.Name);
				sb.Append("<BR>\n");
				iLevel++;
				foreach (Heading oHeading in this.SubHeadings)
				{
					// Recursion stops at the first subheading with unread messages. Later siblings
					// are never visited, and the outline ends with that heading shown in red.
					if (oHeading.HasUnreadCorrespondence( oUser, ref sb, iLevel, isVendor, sqlCMD))
					{
						return true;
					}
				}
				// When no heading in this branch has unread messages, the outline lines this
				// branch wrote are removed; lines written before it, the ancestors' included, stay.
				// HasOptionsToAccept has no such reset.
				sb.Length	= iStart;
				return false;

			}
		}

		internal string GetLevel(int iLevel)
		{
			StringBuilder sb			= new StringBuilder();
			// The loop runs iLevel + 1 times, so level 0 gives one "&nbsp;&nbsp;\t" before the
			// dash and level 2 gives three.
			for(int i = 0; i <= iLevel; i++)
			{
				sb.Append("&nbsp;&nbsp;\t");
			}
			sb.Append("-");
			return sb.ToString();

		}

		//used to generate text in email to help manufacturer pages
		public bool HasOptionsToAccept(User oUser, ref System.Text.StringBuilder sb, int iLevel, bool isVendor, SqlCommand sqlCMD)
		{
			bool bHas					= false;

			sqlCMD.CommandText			= String.Format("SELECT COUNT(*) FROM RESPONSE WHERE HEADING_ID = {0}", ID );
			int iCount					= Convert.ToInt32(sqlCMD.ExecuteScalar());

			if (iCount>0)
			{
				// Branches on oUser.isVendor, not on the isVendor parameter; the parameter is only
				// handed on to the recursive calls.
				if (oUser.isVendor)
				{
					// A vendor whose unit already has an accepted response for this heading is
					// never flagged. Only when none is accepted does the next query look for
					// unaccepted responses that meet three conditions. They were updated by users
					// outside the vendor's unit, have SUBMISSION_STATUS 2 or 4, and belong to a
					// unit linked to the heading's project.
					sqlCMD.CommandText		= String.Format(@"SELECT count(RESPONSE_ID) FROM dbo.RESPONSE WHERE ISNULL(ACCEPT, 0) <> 0 AND HEADING_ID={0} 
                                                        AND VENDOR_ID= {1}", ID, oUser.UnitID );
					int iHas				= Convert.ToInt32(sqlCMD.ExecuteScalar());
					if  (iHas == 0)
					{
						//Verify the existance of a submission created by a Dev vendor user
						sqlCMD.CommandText		= String.Format(@"SELECT COUNT(RESPONSE_ID) FROM dbo.RESPONSE 
                        INNER JOIN UNIT_PROJECT_LINK ON UNIT_PROJECT_LINK.UNIT_ID = RESPONSE.VENDOR_ID
                        INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                        WHERE ISNULL(ACCEPT, 0) = 0 AND RESPONSE.HEADING_ID = {0} 
                        AND RESPONSE.VENDOR_ID = {1} AND RESPONSE.UPDATE_USER_ID NOT IN (SELECT USER_ID FROM [USER] WHERE UNIT_ID = {1})
                        AND UNIT_ID = {1} AND SUBMISSION_STATUS IN (2,4)
                        AND UNIT_PROJECT_LINK.PROJECT_ID = HEADING.PROJECT_ID", ID, oUser.UnitID );
						bHas					= Convert.ToBoolean(sqlCMD.ExecuteScalar());
					}
				}
				else
				{
					//Check if normal
					sqlCMD.CommandText		= String.Format(@"SELECT DISTINCT UNIT_ID FROM  UNIT_PROJECT_LINK 
                    INNER JOIN RESPONSE ON RESPONSE.VENDOR_ID = UNIT_PROJECT_LINK.UNIT_ID
                    INNER JOIN HEADING ON RESPONSE.HEADING_ID = HEADING.HEADING_ID
                    WHERE  UNIT_PROJECT_LINK.PROJECT_ID = HEADING.PROJECT_ID AND 
                    RESPONSE.HEADING_ID = {0} AND 
                    SUBMISSION_STATUS IN (2,4)", ID );
					ArrayList UnitsLst		= new ArrayList();
					// The unit IDs are collected and the reader closed before the loop, because
					// the loop runs further commands on the same command and connection. A
					// SqlConnection cannot run another command while a data reader is still open
					// on it.
					SqlDataReader sqlDr		= sqlCMD.ExecuteReader();
					while (sqlDr.Read())
					{
						UnitsLst.Add(sqlDr.GetInt32(0));
					}
					sqlDr.Close();

					foreach (int UnitID in UnitsLst)
					{
						sqlCMD.CommandText		= String.Format(@"SELECT count(*) FROM dbo.RESPONSE WHERE ISNULL(ACCEPT, 0) <> 0 AND HEADING_ID={0} 
                                                        AND VENDOR_ID= {1}", ID, UnitID. ToString() );
						int iHas				= Convert.ToInt32(sqlCMD.ExecuteScalar());
					
						if  (iHas == 0)
						{
							//Verify the existance of a submission created by a Dev vendor user
							sqlCMD.CommandText		= String.Format(@"SELECT count(*) FROM dbo.RESPONSE WHERE ISNULL(ACCEPT, 0) = 0 AND HEADING_ID={0} 
                                                        AND VENDOR_ID= {1} AND UPDATE_USER_ID IN (SELECT USER_ID FROM [USER] WHERE UNIT_ID = {1})", ID, UnitID.ToString() );
							bHas					= Convert.ToBoolean(sqlCMD.ExecuteScalar());
							if (bHas)
							{
								break;
							}
						}
					}
					
				}
		
			}

			if (bHas)
			{
				sb.Append(this.GetLevel(iLevel));
				sb.AppendFormat("<font color=red>{0}</font>", this.Name);
				sb.Append("<BR>\n");
				return true;
			} 
			else
			{
				sb.Append(this.GetLevel(iLevel));
				sb.Append(this.Name);
				sb.Append("<BR>\n");
				iLevel++;
				foreach (Heading oHeading in this.SubHeadings)
				{
					if (oHeading.HasOptionsToAccept( oUser, ref sb, iLevel, isVendor, sqlCMD))
					{
						return true;
					}
				}
				return false;
			}	
		}
		public bool IsPartLinked(int iPartID)
		{				
			SqlCommand sqlCMD			= new SqlCommand();
			sqlCMD.Connection			= new SqlConnection();
			sqlCMD.Connection.ConnectionString = Globals.ConnectionString;
			sqlCMD.Connection.Open();
			sqlCMD.CommandText			= String.Format("SELECT COUNT(*) FROM HEADING_PART_LINK WHERE PART_ID = {0} AND HEADING_ID={1} ", iPartID , ID ); 
			int iCount					= Convert.ToInt32(sqlCMD.ExecuteScalar());
			sqlCMD.Connection.Close();
			sqlCMD						= null;
			if(iCount ==0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		public bool IsProcedureLinked(int iProcedureID)
		{				
			SqlCommand sqlCMD			= new SqlCommand();
			sqlCMD.Connection			= new SqlConnection();
			sqlCMD.Connection.ConnectionString = Globals.ConnectionString;
			sqlCMD.Connection.Open();
			sqlCMD.CommandText			= String.Format("SELECT COUNT(*) FROM PARAGRAPH_HEADING_LINK WHERE PARAGRAPH_ID = {0} AND HEADING_ID={1} ", iProcedureID , ID ); 
			int iCount					= Convert.ToInt32(sqlCMD.ExecuteScalar());
			sqlCMD.Connection.Close();
			sqlCMD						= null;
			if(iCount ==0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		public bool LinkPart(int iPartID)
		{
			SqlConnection	objConn		= new SqlConnection(Globals.ConnectionString);
			SqlCommand sqlCMD			= new SqlCommand();
			sqlCMD.Connection			= objConn;
	
			objConn.Open();
				
			try
			{
				sqlCMD.CommandText		= String.Format("INSERT INTO HEADING_PART_LINK(PART_ID,HEADING_ID) VALUES({0},{1})", iPartID, ID );
				sqlCMD.ExecuteNonQuery();
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			catch
			{
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			// Returns true whether or not the insert succeeded, because database errors are caught
			// here and not passed on. UnLinkPart, LinkProcedure and UnLinkProcedure behave the
			// same way.
			return true;
		}
		public bool UnLinkPart(int iPartID)
		{
			SqlConnection	objConn		= new SqlConnection(Globals.ConnectionString);
			SqlCommand sqlCMD			= new SqlCommand();
			sqlCMD.Connection			= objConn;
	
			objConn.Open();
				
			try
			{
				sqlCMD.CommandText		= String.Format("DELETE HEADING_PART_LINK WHERE PART_ID={0} AND HEADING_ID={1}", iPartID, ID);
				sqlCMD.ExecuteNonQuery();
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			catch
			{
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			return true;
		}
		public bool LinkProcedure(int iParagraphID, int iCreateUserID)
		{
			SqlConnection	objConn		= new SqlConnection(Globals.ConnectionString);
			SqlCommand sqlCMD			= new SqlCommand();
			sqlCMD.Connection			= objConn;
	
			objConn.Open();
				
			try
			{
				// Every new link gets ORDER_OF 1, and UPDATE_TIME is the SQL expression in
				// Globals.SqlTimeZoneOffset.
				sqlCMD.CommandText		= String.Format("INSERT INTO PARAGRAPH_HEADING_LINK(PARAGRAPH_ID,HEADING_ID,USER_ID,UPDATE_TIME,ORDER_OF) VALUES({0},{1},{2}," + Globals.SqlTimeZoneOffset + ",1)", iParagraphID, ID , iCreateUserID);
				sqlCMD.ExecuteNonQuery();
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			catch
			{
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			return true;
		}
		public bool UnLinkProcedure(int iParagraphID)
		{
			SqlConnection	objConn		= new SqlConnection(Globals.ConnectionString);
			SqlCommand sqlCMD			= new SqlCommand();
			sqlCMD.Connection			= objConn;
	
			objConn.Open();
				
			try
			{
				sqlCMD.CommandText		= String.Format("DELETE PARAGRAPH_HEADING_LINK WHERE PARAGRAPH_ID={0} AND HEADING_ID={1}", iParagraphID, ID);
				sqlCMD.ExecuteNonQuery();
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			catch
			{
				sqlCMD.Connection.Close();
				objConn.Close();
				sqlCMD					= null;
				objConn					= null;
			}
			return true;
		}
		/// <summary>
		/// These are documents.
		/// </summary>
		public Attachments Attachments
		{
			get
			{
				// The first access builds the collection through the constructor; later accesses
				// reload only while it is empty.
				if (m_Attachments == null)
				{
					m_Attachments = new Attachments(this, true);
				}
				else if (m_Attachments.Count == 0)
				{
					m_Attachments.LoadHeadingAttachments(ID);

				}
				return m_Attachments;
			}
		}

		/// <summary>
		/// This is the root directory where we will stick attachments.
		/// </summary>
		public string AttachmentsDirectory
		{
			get {return this.m_Dir;}
			set {this.m_Dir = value;}
		}

		/// <summary>
		/// Adds the heading, complete with all completed responses, to
		/// the HeadingHistories since it is not being pending any longer.
		/// </summary>
		public HeadingHistory AddToHistory()
		{
			// Headings of projects at Approved status or later go to the delivery history; all
			// others go to the ordinary history.
			if (Project.GetApprovalStatus(this.ProjectID) >= ApprovalStatuses.Approved)
			{
				return this.m_HeadingHistories.AddDeliveryHistory(this);
			}
			return this.m_HeadingHistories.Add(this);
		}

		/// <summary>
		/// Returns the current ture response from a heading.
		/// </summary>
		public Response getDetailReponse(int UnitID)
		{
			Response oResponse			= null;
			SqlCommand sqlCMD			= new SqlCommand();
			try
			{
				sqlCMD.Connection		= new SqlConnection();
				sqlCMD.Connection.ConnectionString = Globals.ConnectionString;
				sqlCMD.Connection.Open();

				sqlCMD.CommandText		= String.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE ISNULL(ACCEPT, 0) > 0 AND HEADING_ID = {0} AND PROJECT_ID = {1} AND VENDOR_ID = {2} ", ID, ProjectID, UnitID );
				int iCount				= Convert.ToInt32(sqlCMD.ExecuteScalar());
				// An accepted response (ACCEPT above 0) wins; otherwise the row whose
				// RESPONSE_OPTION is 'Default' is used. If several rows match, the last one read
				// is returned. With no rows the result is null, and on an error it is also null,
				// with StatusMessage holding the command text and message.
				if (iCount >0)
				{
					sqlCMD.CommandText	= String.Format("SELECT RESPONSE_ID , [TEXT] FROM RESPONSE WHERE ISNULL(ACCEPT, 0) > 0 AND HEADING_ID = {0} AND PROJECT_ID = {1} AND VENDOR_ID = {2} ", ID, ProjectID, UnitID );
				}
				else
				{
					sqlCMD.CommandText	= String.Format("SELECT RESPONSE_ID , [TEXT] FROM RESPONSE WHERE RESPONSE_OPTION LIKE 'Default' AND HEADING_ID = {0} AND PROJECT_ID = {1} AND VENDOR_ID = {2} ", ID, ProjectID, UnitID );
				}
				SqlDataReader oReader	= sqlCMD.ExecuteReader();
				while (oReader.Read())
				{
					//we can't assume this for multilanguage springs, it may
					//need a second option for language context.
					oResponse			= new Response((int)oReader.GetSqlInt32(0), oReader.GetString(1));
				}
				oReader.Close();
			}
			catch (Exception ex)
			{
				base.StatusMessage		= sqlCMD.CommandText + " " + ex.Message;
			}
			finally
			{
				sqlCMD.Connection.Close();
				sqlCMD = null;
			}

			return oResponse;
		}

		/// <summary>
		/// Gets Practices based on query
		/// </summary>
		public Paragraph[] getParagraphs()
		{
			Paragraph[] oParagraphs;
			SqlCommand sqlCMD			= new SqlCommand();
			sqlCMD.Connection			= new SqlConnection();
			sqlCMD.Connection.ConnectionString = Globals.ConnectionString;
			sqlCMD.Connection.Open();

			// Find the statistics.
			sqlCMD.CommandText			= " SELECT COUNT(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID) FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID WHERE dbo.PARAGRAPH.PROJECT_ID = 0 AND dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = " + ID;
			// The array is sized by the count query. Both queries must keep the same join and
			// filter (PROJECT_ID = 0) for the rows read to fit it.
			oParagraphs					= new Paragraph[Convert.ToInt32(sqlCMD.ExecuteScalar())];
			
			sqlCMD.CommandText			= " SELECT  dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID, dbo.PARAGRAPH.NAME FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID WHERE dbo.PARAGRAPH.PROJECT_ID = 0 AND dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = " + ID + " ORDER BY SORT_ORDER ASC " ;
			SqlDataReader oReader		= sqlCMD.ExecuteReader();
			int i						= 0;
			while (oReader.Read())
			{
				oParagraphs[i]			= new Paragraph((int)oReader.GetSqlInt32(0), this.m_UserContextID);
				i						= i + 1;
			}
			oReader.Close();
			sqlCMD.Connection.Close();
			sqlCMD						= null;
			return oParagraphs;
		}
	}
}
