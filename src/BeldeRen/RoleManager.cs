/*
 * Answers permission questions by counting rows in FUNCTION_ROLE_RIGHTS that match a function
 * number and a permission number for the roles a user holds in a project at the current moment.
 * Each public check builds a SQL string that filters that project's USER_PROJECT_ROLE_LINK rows by
 * date. It runs the string with ExecuteScalar on a newly opened connection and reports true when
 * the count is above zero. Heading-based checks first look up the heading's project and type
 * through helper queries. They then derive the function number from the heading type and the
 * project's approval status. The Function and Permisson enums supply the numbers written into
 * those queries, and many alias names share one value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// All checks are static, and each one opens and closes its own connections, so no state is
	/// shared between calls and no call order is required.
	/// </summary>
	public class RoleManager
	{
		public RoleManager()
		{
		}

		/// <summary>
		/// Checks a fixed Function member against a project. Example: user 7, project 12,
		/// Function.Pricing and Permisson.Edit produce FUNCTION_ID = 10020 AND PERMISSION = 3, with
		/// the role subquery limited to project 12 and user 7. Any matching rights row makes the
		/// result true.
		/// </summary>
		public static bool IsEnable(int iUserID, int iProjectID, Function function, Permisson permission)
		{
			// User 1 skips the query and gets true for every permission except CCMail. CCMail is
			// always looked up, so user 1 receives it only when one of their roles grants it.
			if ( iUserID != 1 || permission == Permisson.CCMail ) // assume that system admin with id 1 has all permission
			{
				bool returnValue = false;
				// Each call creates a new connection from Globals.ConnectionString; nothing is
				// cached between checks.
				System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
				// Open runs before the try block, so a failure to connect is not caught here and
				// reaches the caller.
				oConn.Open();
				SqlCommand cmd = new SqlCommand();

				try
				{
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS");
					// The subquery keeps role links whose STARTING is at or before the moment
					// taken from Globals.TimeZoneOffSet and whose ENDING is either NULL or at or
					// after it; both bounds are inclusive. The project and user IDs are formatted
					// straight into the text. The moment is written in yyyyMMdd HH:mm:ss form for
					// CONVERT.
					strSQL.AppendFormat(" WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "'))", iProjectID, iUserID);
					// Enum members are cast to their numbers, so aliases such as Permisson.View
					// and Permisson.Show produce the same PERMISSION = 1 filter.
					strSQL.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", (int)function, (int)permission);
					int iCount=0;
					cmd.Connection = oConn;
					cmd.CommandText = strSQL.ToString();					
     				// COUNT always returns one row, so the scalar here is a non-negative integer.
     				iCount = Convert.ToInt32(cmd.ExecuteScalar());
					if (iCount>0) 
					{						
						returnValue = true;
					}
					
				}
				catch (Exception ex)
				{
					// Any query failure is logged together with the SQL text, and the method then
					// falls through to return false.
					Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
				}
				finally
				{
					// Closing in finally runs on both the success path and the error path. Setting
					// the variables to null only drops the local references.
					oConn.Close();
					oConn = null;
					cmd = null;
				}
				// Stays false unless the count query succeeded and returned a positive count.
				return returnValue;
			}
			else return true;
		}

		/// <summary>
		/// Reads the heading's type. For a missing heading, ExecuteScalar returns null, which
		/// Convert.ToInt32 turns into 0. A failed query also leaves the result at 0.
		/// </summary>
		private static int GetHeadingTypeID(int iHeadingID)
		{
			System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
			oConn.Open();
			int iHeadingTypeID=0;
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = oConn;
				cmd.CommandText = string.Format("SELECT HEADING_TYPE_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);

				iHeadingTypeID = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch (Exception ex)
			{
				Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
			}
			finally
			{
				oConn.Close();
				oConn = null;
				cmd = null;
			}

			return iHeadingTypeID;
		}


		/// <summary>
		/// Reads the project's approval status. A NULL column, a missing project and a failed query
		/// all yield 0, so callers cannot tell these cases apart.
		/// </summary>
		private static int GetProjectApprovalStatusID(int iProjectID)
		{
			System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
			oConn.Open();
			int iProjectApprovalStatusID=0;
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = oConn;
				// ISNULL maps a NULL status to 0, so GetFunctionID then adds nothing for the
				// status.
				cmd.CommandText = string.Format("SELECT ISNULL(APPROVAL_STATUS_ID,0) FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
				iProjectApprovalStatusID = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch (Exception ex)
			{
				Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
			}
			finally
			{
				oConn.Close();
				oConn = null;
				cmd = null;
			}

			return iProjectApprovalStatusID;
		}

		/// <summary>
		/// Looks up the project that owns a heading, returning 0 for an unknown heading or a failed
		/// query.
		/// </summary>
		private static int GetProjectID(int iHeadingID)
		{
			System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
			oConn.Open();
			int iProjectID=0;
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = oConn;
				cmd.CommandText = string.Format("SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);

				iProjectID = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch (Exception ex)
			{
				Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
			}
			finally
			{
				oConn.Close();
				oConn = null;
				cmd = null;
			}

			return iProjectID;
		}

		/// <summary>
		/// In this variant the caller supplies the project, so only the heading type is looked up.
		/// The function number comes from GetFunctionID rather than from a Function member.
		/// </summary>
		public static bool IsEnable(int iUserID, int iHeadingID, Permisson permission,int iProjectID)
		{
			// Same user-1 rule as the Function overload, including the CCMail exception.
			if ( iUserID != 1 || permission == Permisson.CCMail ) // assume that system admin with id 1 has all permission
			{
				bool returnValue = false;
				System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
				oConn.Open();
				SqlCommand cmd = new SqlCommand();			
				// GetHeadingTypeID opens and closes its own connection while oConn is already
				// open, so two connections are held at once for a moment.
				int iHeadingTypeID =GetHeadingTypeID(iHeadingID);
				
				try
				{
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS");
					strSQL.AppendFormat(" WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND  ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "'))", iProjectID, iUserID);
                    // GetFunctionID runs its approval-status query here, while the string is being
                    // built, before the main count query executes.
                    strSQL.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", GetFunctionID(iProjectID,iHeadingTypeID), (int)permission);
					int iCount=0;
					cmd.Connection = oConn;
					cmd.CommandText = strSQL.ToString();					
     				// This is the count of matching rights rows; any value above zero grants the
     				// permission.
     				iCount = Convert.ToInt32(cmd.ExecuteScalar());
					if (iCount>0) 
					{						
						returnValue = true;
					}					
				}
				catch (Exception ex)
				{
					Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
				}
				finally
				{
					oConn.Close();
					oConn = null;
					cmd = null;
				}
				return returnValue;
			}
			else return true;
		}
		/// <summary>
		/// Reports whether every Edit right the user holds on the heading's function is matched by
		/// an OnlyEdit right. Unlike the IsEnable checks, user 1 gets false here.
		/// </summary>
		public static bool EditableItemsOnlyPermission(int iUserID, int iHeadingID)
		{
			// There is no CCMail exception here, because the permissions checked are fixed to Edit
			// and OnlyEdit.
			if ( iUserID != 1 )// assume that system admin with id 1 has all permission
			{
				bool returnValue = false;
				System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
				oConn.Open();
				SqlCommand cmd = new SqlCommand();
				// Both lookups work from the heading alone. For an unknown heading, project 0 and
				// type 0 go into the query.
				int iProjectID = GetProjectID(iHeadingID);
				int iHeadingTypeID =GetHeadingTypeID(iHeadingID);
				
				try
				{
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS");
					strSQL.AppendFormat(" WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND  ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "'))", iProjectID, iUserID);
                    strSQL.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", GetFunctionID(iProjectID,iHeadingTypeID), Convert.ToInt32(Permisson.Edit));
					int iCountEdit=0;
					int iCountEditOnly=0;
					cmd.Connection = oConn;
					cmd.CommandText = strSQL.ToString();					
					// The first count is of rights rows that grant Edit (3).
					iCountEdit = Convert.ToInt32(cmd.ExecuteScalar());
					// With no Edit right, the answer is false and the second query is skipped.
					if (iCountEdit>0)
					{
						strSQL = new StringBuilder();
						strSQL.Append("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS");
						strSQL.AppendFormat(" WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND  ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "'))", iProjectID, iUserID);
						strSQL.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", GetFunctionID(iProjectID,iHeadingTypeID), Convert.ToInt32(Permisson.OnlyEdit));
						cmd.CommandText = strSQL.ToString();					
						// The second query reuses the same command and open connection. It counts
						// OnlyEdit (5) rows for the same roles and function.
						iCountEditOnly = Convert.ToInt32(cmd.ExecuteScalar());
						// Equal counts mean each Edit grant is paired with an OnlyEdit grant.
						// Example: 2 Edit rows and 2 OnlyEdit rows give true, while 2 and 1 give
						// false. More OnlyEdit rows than Edit rows also gives false.
						if (iCountEdit == iCountEditOnly) returnValue = true;
						else returnValue = false;
					}
					else returnValue = false;
				}
				catch (Exception ex)
				{
					// On failure the result stays false, including when the first query succeeded
					// and the second failed.
					Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
				}
				finally
				{
					oConn.Close();
					oConn.Dispose();
					cmd.Dispose();
				}
				return returnValue;
			}
			else return false;
		}
		/// <summary>
		/// This heading-based check takes the project from the heading itself, so the function
		/// number uses that project's approval status.
		/// </summary>
		public static bool IsEnable(int iUserID, int iHeadingID, Permisson permission)
		{
			if ( iUserID != 1 || permission == Permisson.CCMail ) // assume that system admin with id 1 has all permission
			{
				bool returnValue = false;
				System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
				oConn.Open();
				SqlCommand cmd = new SqlCommand();
				// The project and the type are read before the try block, each through its own
				// connection.
				int iProjectID = GetProjectID(iHeadingID);
				int iHeadingTypeID =GetHeadingTypeID(iHeadingID);
				
				try
				{
			 	
                    StringBuilder strSQL = new StringBuilder();
					strSQL.Append("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS");
					strSQL.AppendFormat(" WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND  ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "'))", iProjectID, iUserID);
                    strSQL.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", GetFunctionID(iProjectID,iHeadingTypeID), (int)permission);
					int iCount=0;
					cmd.Connection = oConn;
					cmd.CommandText = strSQL.ToString();					
					// Any count above zero grants the permission; a failed query leaves false.
					iCount = Convert.ToInt32(cmd.ExecuteScalar());
					if (iCount>0) 
					{						
						returnValue = true;
					}
					
				}
				catch (Exception ex)
				{
					Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
				}
				finally
				{
					// This method disposes the connection and the command in finally instead of
					// setting them to null.
					oConn.Close();
					oConn.Dispose();
					cmd.Dispose();
				}
				return returnValue;
			}
			else return true;
		}

		/// <summary>
		/// Check for a heading type the caller already knows. The function number is
		/// GetFunctionID(project, type), so no heading lookup happens and only the approval status
		/// is queried.
		/// </summary>
		public static bool IsEnable(int iUserID, int iProjectID, int iHeadingTypeID, Permisson permission)
		{
			if ( iUserID != 1 || permission == Permisson.CCMail ) // assume that system admin with id 1 has all permission
			{
				bool returnValue = false;
				System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
				oConn.Open();
				SqlCommand cmd = new SqlCommand();
				
				try
				{
			 	
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS");
					strSQL.AppendFormat(" WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND  ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "') )", iProjectID, iUserID);
					// With iHeadingTypeID 0, the function number reduces to the approval status
					// alone, for example 2.
					strSQL.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", GetFunctionID(iProjectID,iHeadingTypeID), (int)permission);
					int iCount=0;
					cmd.Connection = oConn;
					cmd.CommandText = strSQL.ToString();					
					iCount = Convert.ToInt32(cmd.ExecuteScalar());
					if (iCount>0) 
					{						
						returnValue = true;
					}
				}
				catch (Exception ex)
				{
					Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
				}
				finally                 
				{
					oConn.Close();
					oConn = null;
					cmd = null;
				}
				return returnValue;
			}
			else return true;
		}		

		/// <summary>
		/// Builds the function number as heading type times 100 plus the project's approval status.
		/// Example: type 3 with status 2 gives 302, and type 5 with status 0 gives 500. The two
		/// parts stay separate only while the status is below 100.
		/// </summary>
		private static int GetFunctionID(int iProjectID, int iHeadingTypeID)
		{
			//iHeadingTypeID * 100 + iProjectApprovalStatusID
			int iFunctionID=0;
			// This opens a separate connection on each call, so every check that uses it makes one
			// extra query.
			int iProjectApprovalStatusID = GetProjectApprovalStatusID(iProjectID);
			iFunctionID = iHeadingTypeID * 100 + iProjectApprovalStatusID;
             
			return iFunctionID;
		}
		// Get all roles of user in specified project
		private static ArrayList GetAllUserRoles(int iUserID, int iProjectID)
		{
			// Collects each distinct active role ID for the user in the project, using the same
			// date window as the count queries. On error the list holds whatever was read before
			// the failure, which may be nothing.
			ArrayList alUserRoles = new ArrayList();
			SqlCommand cmd = new SqlCommand();
			try
			{
				// The connection is created and opened inside try, so a failure to open is caught
				// and logged here.
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString =  Globals.ConnectionString;
				cmd.Connection.Open();
                // DISTINCT removes role IDs that repeat across several active links for the same
                // user and project.
                cmd.CommandText = string.Format("SELECT DISTINCT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND  ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "')", iProjectID, iUserID);
				SqlDataReader dr = cmd.ExecuteReader();
				while (dr.Read()) 
				{
					// GetInt32 expects ROLE_ID to be an int column; each value is boxed into the
					// ArrayList.
					alUserRoles.Add(dr.GetInt32(0));
				}	
				dr.Close();
				}
			catch(Exception ex1)
			{
				Debug.Trace(ex1.Message);
			}
			finally
			{
				// Closes the connection on both the success path and the error path.
				cmd.Connection.Close();
				cmd = null;
			}
			return alUserRoles;
		}
	
		/// <summary>
		/// Check for the fixed heading type 5 in the given project. The function number is 500 plus
		/// the approval status, so status 3 gives 503.
		/// </summary>
		public static bool IsSpareEnable(int iUserID, int iProjectID, Permisson permission)
		{
			if ( iUserID != 1 || permission == Permisson.CCMail ) // assume that system admin with id 1 has all permission
			{
				bool returnValue = false;
				System.Data.SqlClient.SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
				oConn.Open();
				SqlCommand cmd = new SqlCommand();

				try
				{
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS");
					strSQL.AppendFormat(" WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND USER_ID={1} AND  ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss") + "'))) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= CONVERT(DATETIME,'" + Globals.TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss")+ "'))", iProjectID, iUserID);
					// The literal 5 is passed as the heading type, so this check never looks up a
					// heading.
					strSQL.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", GetFunctionID(iProjectID,5), (int)permission);
					int iCount=0;
					cmd.Connection = oConn;
					cmd.CommandText = strSQL.ToString();					
					// Any count above zero grants the permission; errors leave false.
					iCount = Convert.ToInt32(cmd.ExecuteScalar());
					if (iCount>0) 
					{						
						returnValue = true;
					}
				}
				catch (Exception ex)
				{
					Debug.Trace(string.Format("Error: {0} occured after attempting {1}", ex.Message, cmd.CommandText));
				}
				finally
				{
					oConn.Close();
					oConn = null;
					cmd = null;
				}
				return returnValue;
			}
			else return true;
		}
	}
	//*************************************************************
	//if add new item have to check query
	//*************************************************************

	public enum Function 
	{
		/// <summary>
		/// These numbers are stored as FUNCTION_ID and passed directly by IsEnable(user, project,
		/// Function, permission). They mostly rise from 10001, but several are set out of order.
		/// </summary>
		Project=10001,
		SetupUserTypesAndPermissions=10003,
		SetupProjectRolesAndPermissions=10004,
		SetupLanguages=10005,
		UserManagement=10006,
		VendorManagement=10007,
		TpiManagement=10008,
		MyItems=10009,
		EditAllItems=10010,
		DetailApproval=10011,
		GeneralApproval=10012,
		ManageReports=10013,
		RunReports=10014,
		TenderDocument=10015,
		SpecificationDocument=10016,
		Hidden=10017,
		WhereUsePart=10018,
		Consumable=10019,
		Pricing=10020,
		AFE=10021,
		Inspections=10022,
		NonCompliance=10023,
		UserReport=10024,
		EditProfile=10025,
		ManageInspectionTypes=10026,
		ManageFrequencies=10027,
		ManageCurrencies=10028,
		ManageTemplates=10029,


        
		#region Vendor
				/// <summary>
				/// Members 10030 to 10033. Two of these numbers are reused further down by
				/// ManagePanels and ManageTrades.
				/// </summary>
				Overview=10030,
				Status=10031,
				ApprovalSubmissionStatus =10032,
				VendorProjectStatus=10033,
		#endregion
		
		#region Internal
				ManageUser=10034,
				AssignUsers=10035,
				AssignVendors=10036,
				SubmissionStatistics=10037,
                VendorShortList = 10038,
                NonCompliant = 10039,
                Score = 10040,
                NegotiationProgress = 10041,
                PricingComparison = 10042,
                ExcutiveSummary = 10043,
                DeliveryProgress = 10044,
				Reminder = 10045,
				ReminderInternal = 10046,
				ReminderVendor = 10047,
				Available = 10048,
				TeamApproval = 10049,
				AFEinProcess = 10050,
				AwaitingPublication = 10051,
				Published = 10052,
				TenderClosedBidsAwaitingOpening = 10053,
				BidsOpenEvaluating = 10054,
				Negotiating = 10055,
				TenderCommitteeApprovingWinningBid = 10056,
				Awarded = 10057,
				VariationOrderAFE = 10058,
                Templates = 10059,
                ChangeStatus = 10060,
				StartTeamApproval = 10061,
                ManageAFE = 10062,
				ReOpenNegotiation = 10064,
				SelectWinningBid=10165,
				SetContractStartDate = 10066,
				CreateSupplementaryAFEInBudget = 10067,
				CreateSupplementaryAFEOverBudget = 10068,
				SetPublicationDate = 10069,
                SendInvitationToTenderToVendor = 10070,
                ScheduledReviews = 10071,
                ManagePunchlist = 10072,
                ManageInspectionTemplate = 10073,
                Attachments = 10074,
                Deliverables = 10075,
                SetProjectCurrency = 10076,
                AssignTpi = 10077,
                GenericEmail = 10078,

				
				//Setup
				UserOnlineList =10079,
				ManageCompanySetting =10080,
				ManageCategory =10085,
			    CatItemtypeEstimateUnit =10086,
			    ManageUOM =10088,
			    ManageCOMMODITY =10149,
				ManageSettingReport =10089,
				ManageInspections =10090,
				UpdatePunchlistStatus =10153,
				ManageTechnicalBidEvaluations =10091,
				ManageCommercialBidEvaluations =10092,
				AcceptAndNegotiate =10152,
			    UnopenedCorrespondence =10093,
				OptionNeedAccepted =10094,
				ManageRFxTypes=10095,
				ManageItemTypes=10097,
			    ManageDocumentTypes =10154,
				ManageLinkedTenders =10155,
				ManageItemParameter=10160,
				CombineEvaluationReport=10161,
				ResponseComparison=10162,
				ViewCommericalVendorResponse=10163,
				ViewTechnicalVendorResponse=10164,
				ManageCommercialInformation=10167,

				//owners
				ShowTimeLine =10098,
				ShowVendorReports =10099,
				EditName =10100,
				EditID =10101,
				EditDepartment =10102,
				EditCategory =10103,
				EditItemType =10104,
				EditRFxType =10105,
				EditParticipation =10106,
				EditPublicationDates =10107,
				EditProjectVisibilityDate =10108,
				EditProjectSubmitByDate =10147,
				EditProjectExpectResultByDate =10148,
				EditAuthenticatedUserOptions =10109,
				EditDisclosureOptions =10110,
				EditApprovalOptions =10111,
				EditProjectCosting =10112,
				EditProjectCurrency =10113,
				EditProjectDescription =10114,
				EditAdditionalLanguages =10137,
				ReOrderDocuments=10139,

				EditPricingItem=10150,
				EditPriceDiscount=10151,

				ManageInternalUserRoles =10115,
				ManageVendorUserRoles =10116,
				ManageTPIUserRoles =10117,
                StartFinancialApproval = 10118,
                StartPublicationApproval = 10119,
				StartContentApproval=10140,
				StartBidSubmissionApproval=10141,
				StartProjectStartApproval=10142,
				StartContractAwardApproval=10143,
				SetBidSubmissionDate=10144,
				SetBidResult=10145,
				ShowBidPricing =10146,
                SendInvitationsToVendors = 10120,
                PublishTender = 10121,
                OpenBids = 10122,
				ShortlistVendors=10123,
                SetFinNegEndDate = 10133,
				SetTechNegEndDate = 10134,
				SendEmailToUnsuccessfulBidders = 10135,
                MakeTemplateAvailable = 10138,
                ObtainSupplementaryAFE = 10125,
                RecoverArchivedTender = 10126,
                SetTenderCompletedStatus = 10132,
                RestartPreparation = 10127,
				GenerateTenderDocuments = 10128,
                VendorSubmitBid = 10129,
                NotifyProjectItemDelivery = 10082,
                NotifySystemMessages = 10083,
                NotifyUnopenedCorrespondence = 10130,
                NotifyOptionNeedAccepted = 10131,
				NotifyOpenInspections=10166,
                EditVendorSubmission = 10084,
                /// <summary>
                /// ManagePanels and ManageTrades reuse 10031 and 10032, the numbers of Status and
                /// ApprovalSubmissionStatus. Each pair therefore compares equal and selects the
                /// same FUNCTION_ID rows.
                /// </summary>
                ManagePanels = 10031,
                ManageTrades = 10032,
                CompareTenders = 10136,

				EditPageContent = 10168,
				EditMailTemplates = 10169,

		#endregion

		#region Cost Database
				/// <summary>
				/// The cost database members fill the 10156 to 10159 range between other members.
				/// </summary>
				EditCostDatabase = 10156,
				ViewCostReports = 10157,
				ManageCostDBItems = 10158,
				ManageCostDBItemParameters = 10159,
		#endregion
				// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
				CanScoreTender = Score,
				CloseOpenInspections = 10171,
				OPTIONS = 10172,
				TechnicalEvaluationHeadingAcceptanceView = 10173,
				AM_UsTy_ViewLimitName = 10174,
				APManagePanelsEdit = 10175,
				APManagePanelsView = 10176,
				AddAttachment = 10177,
				Attachment = Attachments,
				AttributeManagement = 10178,
				AttributeManagementWorkflow = 10179,
				BidCategory = 10180,
				BidEvaluation = 10181,
				BidInquiry = 10182,
				BidResponsePlace = 10183,
				BidStatusEdit = 10184,
				BidSubmissionResponseAccept = 10185,
				BidTimelineView = 10186,
				CategoryAll = 10187,
				ChecklistLibrary = 10188,
				CloseInspectionItem = 10189,
				CommodityLibrary = 10190,
				Dates = 10191,
				DeferOrCancelTender = 10192,
				DeliverableLibrary = 10193,
				DeliveryStatusView = 10194,
				DocumentContent_MenuItem = 10195,
				Documents = 10196,
				EVALUATION_AUTOSCORE_PRICE = 10197,
				EVALUATION_AUTOSCORE_TECH = 10198,
				EditReportAwardCheapest = 10199,
				EditRoles = SetupProjectRolesAndPermissions,
				ErrorHide = 10201,
				ErrorRecover = 10202,
				EvaluationExclude = 10203,
				FORWARD_EMAIL = 10204,
				FrmBC_BL_Currency = 10205,
				FrmBC_BL_PunchList = 10206,
				FunctionAccessDefinitions = 10207,
				FunctionItemTypes = ManageItemTypes,
				FunctionManageUsers = ManageUser,
				GeneralNotesCategory = 10210,
				HeadingRevision_SubmissionContent = 10211,
				HeadingRevision_SubmissionPrice = 10212,
				InstructionLibrary = 10213,
				LibraryByReference = 10214,
				LibraryFunction = 10215,
				MAIL_TAB = 10216,
				MANAGE_FORWARD_OPTION = 10217,
				MaintenanceLookupTables = 10218,
				ManageInspectionType = ManageInspectionTypes,
				ManageItemParameters = ManageItemParameter,
				ManagePanel = ManagePanels,
				ManageSetting = ManageCompanySetting,
				MasterDocument_MenuItem = 10220,
				MonthlyReport = 10221,
				MsgSendMail = GenericEmail,
				MsgUserStatus = 10223,
				NotificationManagement = 10224,
				NotificationManagementEditTemplate = 10225,
				NotificationManagementScanningTemplate = 10226,
				NotificationScanningTemplates = 10227,
				NotificationScanningTemplates_EditTemplates = 10228,
				OpenTender = 10229,
				OrganizationFrequency = 10230,
				PMTaskLibrary = 10231,
				PROJECTENABLESCORING = 10232,
				PROJECTENABLESUBMISSIONOFFERACCEPTION = 10233,
				PROJECTENABLETECHNICALSCORE = 10234,
				PROJECTENABLEVENDORCONTENTASSESSMENT = 10235,
				PROJECTENABLEVENDORPRICEASSESSMENT = 10236,
				PROJECTS_GENERATE_DOCUMENT_PACK = GenerateTenderDocuments,
				ParagraphDetailPropertiesFunction = 10238,
				ParagraphLibrary = 10239,
				ParagraphLibraryArchive = 10240,
				ParagraphLibraryForParagraphSpecialist = 10241,
				ParagraphLibraryImport = 10242,
				ParagraphLibraryUnused = 10243,
				ParagraphLibraryWithoutObjective = 10244,
				PrepareDeliverablesList = 10245,
				PrepareExecSummary = 10246,
				ProcedureLibrary = 10247,
				ProjResource = 10248,
				ProjectComparison = CompareTenders,
				ProjectEdit = EditAllItems,
				ProjectEditApprovalOptions = EditApprovalOptions,
				ProjectEditCategory = EditCategory,
				ProjectEditCost = EditProjectCosting,
				ProjectEditCurrency = EditProjectCurrency,
				ProjectEditDepartment = EditDepartment,
				ProjectEditDescription = EditProjectDescription,
				ProjectEditItemType = EditItemType,
				ProjectEditOpenClose = 10258,
				ProjectEditOptions = 10259,
				ProjectEditProjectCode = EditID,
				ProjectEditProjectDates = 10261,
				ProjectEditProjectName = EditName,
				ProjectEditPublicDisclosureOptions = EditDisclosureOptions,
				ProjectEditPublicVisibilityDate = EditProjectVisibilityDate,
				ProjectEditRFTType = EditRFxType,
				ProjectInspectionItemsTab = 10266,
				ProjectMenuLanguage = 10267,
				ProjectParagraphs = 10268,
				ProjectPricingEdit = EditPricingItem,
				ProjectRecover = RecoverArchivedTender,
				ProjectStatusInitiateAFE = StartFinancialApproval,
				ProjectStatusInitiatePublication = StartPublicationApproval,
				ProjectStatusInitiateSupplementaryAFE = ObtainSupplementaryAFE,
				ProjectTimestampDocument = 10274,
				Project_Management_UOM = ManageUOM,
				Publish = PublishTender,
				QuantityCategory = 10277,
				Response = 10278,
				ResponsePricing = 10279,
				ReturnTenderPrep = RestartPreparation,
				SCRIPT_MANAGE_DOCUMENT_TYPE = 10281,
				SETTINGS_RFP_Submissions_Pricing = 10282,
				SETTINGS_RFP_Submissions_View = 10283,
				ScopeOfWorkCategory = 10284,
				SelectWinner = SelectWinningBid,
				SendMailUser = GenericEmail,
				SendVendorEmail = 10287,
				SetCompletedStatus = SetTenderCompletedStatus,
				SetReminder = Reminder,
				SetStartDate = SetContractStartDate,
				ShortList = ShortlistVendors,
				ShowInspectionList = Inspections,
				ShowPricingIneprocess = 10293,
				SparePartsLibrary = 10294,
				SpecificationImport = 10295,
				Standard_Paragraph_Approval = 10296,
				Standard_Paragraph_Maintenance = 10297,
				TI_TenderSubmitLimitName = 10298,
				TS_STATUS_EDIT = 10299,
				TS_STATUS_EDIT_DOCUMENT = 10300,
				Technical = 10301,
				TemplateRFTEditLanguageSupport = 10302,
				UnitPriceList = 10303,
				UserPropertyEditInOrg = 10304,
				UserPropertyEditInVendor = 10305,
				VENDOR_ACCEPT_REQUIREMENTS = 10306,
				VSEnableEditDueDate = 10307,
				VendorBidSubmission = VendorSubmitBid,
				VendorInProjectAdministration = 10309,
				VendorManageTrade = ManageTrades,
				VendorManageVendor = VendorManagement,
				Vendors = VendorManagement,
				ViewBidSubmissionContent = 10313,
				ViewBidSubmissionPricing = 10314,
				ViewSubmissionsContent = 10315,
				ViewSubmissionsPrice = 10316,
				WorkTabAttachments = 10317,
				WorkTabProjectDetails = 10318,
				WorkflowActionRouting = 10319,
				WorkflowActionsManagement = 10320,
				ManageCurrency = ManageCurrencies,
				ManageFrequency = ManageFrequencies,
				ManageInspectionTemplates = ManageInspectionTemplate,
				ManageItemType = ManageItemTypes,
				ManageDocumentType = ManageDocumentTypes,
				ManageLanguages = SetupLanguages,
				ManageRFX = ManageRFxTypes,
				ManageSettings = ManageCompanySetting,
				ManageVendors = VendorManagement,
				ManagePunchLists = ManagePunchlist,
				ManageCostDatabase = EditCostDatabase,
				CostDatabaseReports = ViewCostReports,
				ManageCostDBItemParams = ManageCostDBItemParameters,
				EditEmailTemplates = EditMailTemplates,
				EditContent = EditPageContent,
				Projects = Project,
				UserTypes = SetupUserTypesAndPermissions,
				UserRoles = SetupProjectRolesAndPermissions,
				CustomReports = ManageReports,
				ManageLibrary = 10321,
				CompanyLibrary = 10322,
				PublicLibrary = 10323,
				SystemLibrary = 10324,
				UserLibrary = 10325

	}
	
	//*************************************************************
	//if add new item have to check Comparison
	//*************************************************************

	public enum Permisson 
	{
		/// <summary>
		/// These numbers are written into the PERMISSION filter of every count query. Edit and
		/// OnlyEdit are the pair that EditableItemsOnlyPermission compares, and CCMail is the one
		/// value that user 1 does not bypass.
		/// </summary>
		Show = 1,
		Add = 2,
		Edit = 3,
		Delete = 4,
		OnlyEdit=5,
		CCMail=6,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		CorrespondenceReceive = 7,
		/// <summary>
		/// Because aliases share numbers, a check for an alias grants exactly what a check for its
		/// target grants. Read, View and Access all query PERMISSION = 1.
		/// </summary>
		DOCUMENT_READ = Show,
		Edit_Compliance = 9,
		Edit_Document = Edit,
		Enable = 11,
		Open = 12,
		OwnerReceiveTransmittalsWFromVendor = 13,
		RESPOND = 14,
		Read = Show,
		ReadContent = Show,
		Response = 17,
		Send = 18,
		Submission = 19,
		SubmitVendor = 20,
		View = Show,
		Write = Edit,
		vendorView = Show,
		AddPermisson = Add,
		Addable = Add,
		Administrate = 26,
		AllowUse = 27,
		AllowView = Show,
		CanAdd = Add,
		CanDelete = Delete,
		CanEdit = Edit,
		CanView = Show,
		Change = Edit,
		ConfigureBOQ = 34,
		Create = Add,
		Creative = Add,
		DeletePermisson = Delete,
		Deleteable = Delete,
		Deletive = Delete,
		EditHeadingContent = 40,
		EditPermisson = Edit,
		Editable = Edit,
		Execute = 43,
		ExecuteOrApprove = 44,
		Full = 45,
		FullControl = 46,
		HasPermission = 47,
		Insert = Add,
		ItemAdd = Add,
		ItemDelete = Delete,
		ItemSave = Edit,
		List = Show,
		MAIL_STATUS_READ = 53,
		Manager = 54,
		Member = 55,
		Modify = Edit,
		READ = Show,
		RESPOND_TO_TENDER = 57,
		ReadOnly = Show,
		Reader = Show,
		Right = 60,
		UPDATE = Edit,
		Update = Edit,
		Updative = Edit,
		VIEW = Show,
		WRITE = Edit,
		canDelete = Delete,
		canEdit = Edit,
		canView = Show,
		Access = Show,
		VISIBLE = Show
	}
}
