/*
 * Project wraps one PROJECT row, keyed by the base object's ID. Its properties read and write
 * single columns through the inherited GetXProperty and UpdateField helpers, and its other
 * properties and static helpers run scalar SQL against related tables. Each of those queries opens
 * its own SqlConnection from Globals.ConnectionString, traces any exception through Debug.Trace
 * and returns a default value instead of throwing. CopyToHistory and Delete each come in two
 * overloads: the public one owns a serializable transaction and delegates to the one taking a
 * SqlCommand, so callers can run the work inside their own transaction. The static HasAccess and
 * CanView decide visibility from the user, the project's status and the user's dated role links.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Text;

namespace BeldeRen
{
	public partial class Project : BeldeRen
		.BaseClasses.BaseObject
	{
		#region Instance Variables

		//Manages the status that the project is currently in, typically used for the dates related to the various status date portions of the process.
		internal StatusManager m_StatusManager;
		/// <summary>
		/// Created on first read by the Attachments property and reloaded there while it stays
		/// empty.
		/// </summary>
		internal Attachments m_Attachments;
		private int m_SelectedVendorID = 0;
		#endregion

		#region Constructors
		public Project(int iProjectID, string name, int iUserContextID) : base(iProjectID, name, iUserContextID)
		{
			m_UserContextID = iUserContextID;
			// Every constructor builds its own StatusManager over this instance, and the
			// StatusManager property returns it without a null check, so any new constructor must
			// do the same.
			m_StatusManager = new StatusManager(this);
			
		}

		public Project(int iProjectID, int iUserContextID) : base(iProjectID, iUserContextID)
		{
			m_UserContextID = iUserContextID;
			m_StatusManager = new StatusManager(this);
		}
        /// <summary>
        /// Chains to the name overload with an empty name; neither of these two sets
        /// m_UserContextID, so it keeps whatever the base constructor leaves, and UserEmails and
        /// Delete pass that value on.
        /// </summary>
        public Project(int iProjectID) : this(iProjectID, "") { }
        public Project(int iProjectID, string Name)
            : base(iProjectID, Name)
        {
            m_StatusManager = new StatusManager(this);
        }
		#endregion

		#region Properties

		public StatusManager StatusManager
		{
			get
			{
				return m_StatusManager;
			}
		}

		/// <summary>
		/// Like TenderID, PublicVisibilityDate, isOpenTender and RFxTypeID, this is a thin wrapper
		/// over one PROJECT column; every get goes back through the base helper instead of a local
		/// field.
		/// </summary>
		public string Description
		{
			get
			{
				return GetStringProperty("DESCRIPTION", "PROJECT");
			}
			set
			{
				UpdateField("DESCRIPTION", "PROJECT", value);
			}
		}

		/// <summary>
		/// Builds a comma-separated string of the first email address of each user in the project's
		/// internal roles, after FilterDuplicateUsers has run on the loaded list. A project with no
		/// such users yields an empty string.
		/// </summary>
		public string UserEmails
		{
			get
			{
				UserProjectRoleLinkList userList = new UserProjectRoleLinkList(m_UserContextID);
				userList.LoadInternalRoles(ID);
				StringBuilder linksEmails = new StringBuilder();
				userList.FilterDuplicateUsers();
				// iFirst counts the addresses already appended, so a comma goes before every
				// address but the first: three users give "a,b,c" with no trailing comma.
				int iFirst = 0;
				foreach (UserProjectRoleLink roleLink in userList)
				{
					if (iFirst > 0)
					{
						linksEmails.Append(",");
					}
					linksEmails.Append(User.GetEmailAddress1(roleLink.UserID));
					iFirst++;
				}
				return linksEmails.ToString();
			}
		}

		public string TenderID
		{
			get
			{
				return GetStringProperty("TENDER_ID", "PROJECT");
			}
			set
			{
				UpdateField("TENDER_ID", "PROJECT", value);
			}
		}

		public DateTime PublicVisibilityDate
		{
			get
			{
				return GetDateProperty("DATE_VISIBLE", "PROJECT");
			}
			set
			{
				UpdateField("DATE_VISIBLE", "PROJECT", value);
			}
		}
		
		public bool isOpenTender
		{
			get
			{

				return GetBoolProperty("OPEN_TENDER", "PROJECT");
			}
			set
			{
				UpdateField("OPEN_TENDER", "PROJECT", value);
			}
		}

		#endregion

		#region static methods
        /// <summary>
        /// Counts PROJECT rows with this ID whose MASTER is 1 for ProjectType.RFT and 0 for any
        /// other type, so an ID that exists with the other MASTER value still gives false.
        /// </summary>
        public static bool GetIsValidID(int iProjectID,ProjectType type)
        {
            bool bOpenTender = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM PROJECT WHERE PROJECT_ID = {0} AND MASTER = {1}",
                                                iProjectID,
                                                type == ProjectType.RFT ? 1 : 0);
                // Convert.ToBoolean maps the count to a flag: 0 gives false and any positive count
                // gives true.
                bOpenTender = Convert.ToBoolean(cmd.ExecuteScalar() );

            }
            catch (Exception ex)
            {
                // A failed query is only traced, so callers get false and cannot tell it apart
                // from an ID that does not match.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return bOpenTender;
        
        }
        /// <summary>
        /// True when the project has at least one PROJECT_CURRENCY row; a failed query gives false.
        /// </summary>
        public static bool GetIsForeignCurrencySupported(int iProjectID)
        {
            bool isForeign = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0}", iProjectID);
                isForeign = Convert.ToBoolean(cmd.ExecuteScalar());

            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return isForeign;

        }
		/// <summary>
		/// ISNULL turns a NULL OPEN_TENDER into 0. When no row matches, ExecuteScalar returns null,
		/// which Convert.ToBoolean turns into false.
		/// </summary>
		public static bool GetIsOpenTender(int iProjectID)
		{
			bool bOpenTender = false;
			SqlCommand cmd = new SqlCommand();
			try 
			{
				cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = String.Format(@"SELECT ISNULL(OPEN_TENDER,0) FROM PROJECT WHERE PROJECT_ID = {0} ",iProjectID);
				bOpenTender = Convert.ToBoolean(cmd.ExecuteScalar() );

			}
			catch (Exception ex)
			{
                Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return bOpenTender;
		}


		/// <summary>
		/// True when at least one PROJECT row names this project in PARENT_ID.
		/// </summary>
		public static bool GetHasSubProjects(int iProjectID)
		{
			bool bGetHasSubProjects = false;
			SqlCommand cmd = new SqlCommand();
			try 
			{
				cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM PROJECT WHERE PARENT_ID = {0} ",iProjectID);
				bGetHasSubProjects = Convert.ToBoolean(cmd.ExecuteScalar() );

			}
			catch (Exception ex)
			{
                Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return bGetHasSubProjects;
		}

		/// <summary>
		/// Here EXCLUDE holds a unit ID. A heading counts when EXCLUDE is above 1, is not the
		/// awarded vendor, and is another unit linked to the project with SUBMISSION_STATUS 0 or 2.
		/// For example, with awarded vendor 42, a heading with EXCLUDE 57 counts when unit 57 is
		/// linked with status 2, while EXCLUDE 42 or 1 never counts.
		/// </summary>
		public static bool GetHasExcludedItemsForOtherVendors(int iProjectID, int iAwardedVendorID)
		{
			bool bGetHasExcludedItems = false;
			SqlCommand cmd = new SqlCommand();
			try 
			{
				cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM HEADING WHERE PROJECT_ID = {0} AND EXCLUDE > 1 AND EXCLUDE <> {1} AND EXCLUDE IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0} AND UNIT_ID <> {1} AND SUBMISSION_STATUS IN (0,2))",iProjectID,iAwardedVendorID);
				bGetHasExcludedItems = Convert.ToBoolean(cmd.ExecuteScalar() );

			}
			catch (Exception ex)
			{
                Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return bGetHasExcludedItems;
		}

		/// <summary>
		/// True when any heading of the project has EXCLUDE equal to exactly this vendor's ID; no
		/// link or submission status is checked.
		/// </summary>
		public static bool GetHasExcludedItemsForSpecificVendor(int iProjectID, int iVendorID)
		{
			bool bGetHasExcludedItems = false;
			SqlCommand cmd = new SqlCommand();
			try 
			{
				cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM HEADING WHERE PROJECT_ID = {0} AND EXCLUDE = {1}",iProjectID,iVendorID);
				bGetHasExcludedItems = Convert.ToBoolean(cmd.ExecuteScalar() );

			}
			catch (Exception ex)
			{
                Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return bGetHasExcludedItems;
		}

		#endregion
		
		#region Instance Methods

		/// <summary>
		/// The first read creates the collection with (this, true). Later reads call
		/// LoadProjectAttachments again whenever the collection is empty, so a project without
		/// attachments queries again on every read.
		/// </summary>
		public Attachments Attachments
		{
			get
			{
				if(m_Attachments == null)
				{
					m_Attachments = new Attachments(this, true);
				}
				else if (m_Attachments.Count == 0)
				{
					m_Attachments.LoadProjectAttachments(this.ID);
				}
				return m_Attachments;
	
			}
		}
		public int RFxTypeID
		{
			get
			{
				return GetIntProperty("RFX_TYPE_ID","PROJECT");
			}
			set
			{
				UpdateField("RFX_TYPE_ID", "PROJECT", value);
			}
		}
		/// <summary>
		/// Reads RFX_TYPE_ID from PROJECT, then uses it as the key to read NAME from RFX_TYPE, so
		/// each read costs two lookups.
		/// </summary>
		public string RFxType
		{
			get
			{
				return GetStringProperty("NAME","RFX_TYPE",GetIntProperty("RFX_TYPE_ID","PROJECT"));
			} 
		}
		/// <summary>
		/// Reads MASTER for the project. A missing row gives null, which converts to false. A NULL
		/// MASTER comes back as DBNull, which Convert.ToBoolean rejects with an exception that the
		/// catch turns into false.
		/// </summary>
		public static bool isTemplate(int iProjectID)
		{
			bool bGetIsTemplate = false;
			SqlCommand cmd = new SqlCommand();
			try 
			{
				cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = String.Format(@"SELECT MASTER FROM PROJECT WHERE PROJECT_ID = {0} ",iProjectID);
				bGetIsTemplate = Convert.ToBoolean(cmd.ExecuteScalar() );

			}
			catch (Exception ex)
			{
                Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return bGetIsTemplate;
		}

		/// <summary>
		/// True when at least one heading of the project has both DEL_DATE and REQ_DATE_DAYS set; a
		/// failed query leaves the count at 0 and gives false.
		/// </summary>
		public bool HasDelivery
		{
			get 
			{
				int iHasDelivery = 0;
				SqlCommand cmd = new SqlCommand();
				try 
				{
					cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
					cmd.Connection.Open();
                    cmd.CommandText = String.Format("SELECT COUNT(*) FROM HEADING WHERE PROJECT_ID={0} AND DEL_DATE IS NOT NULL AND REQ_DATE_DAYS IS NOT NULL", ID);
					iHasDelivery = Convert.ToInt32(cmd.ExecuteScalar() );

				}
				catch (Exception ex)
				{
                    Debug.Trace(ex.Message);
				}
				finally
				{
					cmd.Connection.Close();
					cmd = null;
				}
				if (iHasDelivery > 0) return true;
				return false;

				
			}
		}
		/// <summary>
		/// Owns the whole unit of work: it opens a connection, starts a serializable transaction,
		/// copies the row through the command overload, and commits. Any exception rolls back and
		/// is rethrown unchanged, and the connection is closed in every case.
		/// </summary>
		public ProjectHistory CopyToHistory()
		{
			SqlConnection 	conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
			SqlCommand		cmd = new SqlCommand();
			cmd.Connection = conn;

			conn.Open();
			SqlTransaction  txn = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = txn;
			ProjectHistory  newObject = null;
			try 
			{
				newObject = CopyToHistory(cmd);
				cmd.Transaction.Commit();
			}
			catch 
			{
				cmd.Transaction.Rollback();
				throw;
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
			}

            return newObject;
		}
		/// <summary>
		/// The caller must pass a command whose connection is open, and whose transaction is set if
		/// it has one. It copies this project's PROJECT row into PROJECT_HISTORY, with PROJECT_ID
		/// landing in TRACK_ID. INSERT ... SELECT maps columns by position, so the two column lists
		/// must keep the same order and length.
		/// </summary>
		public ProjectHistory CopyToHistory(SqlCommand cmd)
		{
			ProjectHistory newObject = null;
			try
			{
				StringBuilder	sb = new StringBuilder();
				sb.Append("INSERT INTO [dbo].[PROJECT_HISTORY]");
				sb.Append(" ([TRACK_ID],[NAME],[PROJECT_STATUS_ID],[MASTER],[VENDOR_UNIT_ID]");
				sb.Append(",[AWARDED_DATE],[PUBLICATION_FROM],[PUBLICATION_TO]");
				sb.Append(",[CURRENCY_ID],[APPROVAL_STATUS_ID],[USER_ID]");
				sb.Append(",[CREATE_DATE],[CLASS_ID],[UPDATE_USER_ID],[UPDATE_TIME],[TA_STATUS],[AFE_STATUS] , ");
				sb.Append(" TA_START, AFE_START, TA_END, AFE_END, PA_START, PA_END, OPEN_BID_END, TECH_NEG_END,  ");
				sb.Append(" FIN_NEG_END, AWARD_APP_END, SUP_AFE_START, SUP_AFE_END, PA_STATUS, AFE_BYPASS_START, AFE_BYPASS_END, ESTIMATED_COST, NO_OF_UNITS, CON_PREP_END, ITEM_TYPE_ID, CAT_ID, AWARDED_COST, EXCHANGE_RATE,RFX_TYPE_ID, OPEN_TENDER, TENDER_ID, DESCRIPTION, DATE_VISIBLE, ");
				sb.Append(" OPTION1,OPTION2,OPTION3,OPTION4,OPTION5,OPTION6,OPTION7,OPTION8,OPTION9,OPTION10,OPTION11,OPTION12,OPTION13,OPTION14,OPTION15,OPTION16,OPTION17,OPTION18,OPTION19,OPTION20,OPTION21,OPTION22,OPTION23,OPTION24,OPTION25,OPTION26,OPTION27,OPTION28,OPTION29,OPTION30, BASE_LANGUAGE_ID, PROJECT_TYPE_ID, BID_VALIDITY_PERIOD, DISCOUNT, TAXPERCENTAGE, TAXNAME, TAXINCLUSIVE, SUBMIT_BY_DATE,\tSUBMITTED_ON_DATE, SUBMITTED_BY, DECISION_BY, BID_RESULT_DATE, BID_RESULT, CA_STATUS, CA_START,\tCA_END, BSA_STATUS, BSA1_STATUS, BSA_START, BSA1_START, BSA_END, BSA1_END, PSA_STATUS, PSA_START, PSA_END, AA_STATUS, AA_START, AA_END, PARENT_ID) ");

				sb.Append(" SELECT ");
				sb.Append("[PROJECT_ID],[NAME],[PROJECT_STATUS_ID],[MASTER],[VENDOR_UNIT_ID]");
				sb.Append(",[AWARDED_DATE],[PUBLICATION_FROM],[PUBLICATION_TO]");
				sb.Append(",[CURRENCY_ID],[APPROVAL_STATUS_ID],[USER_ID]");
				sb.Append(",[CREATE_DATE],[CLASS_ID],[UPDATE_USER_ID],[UPDATE_TIME],[TA_STATUS],[AFE_STATUS] , ");
				sb.Append(" TA_START, AFE_START, TA_END, AFE_END, PA_START, PA_END, OPEN_BID_END, TECH_NEG_END, ");
				sb.Append(" FIN_NEG_END, AWARD_APP_END, SUP_AFE_START, SUP_AFE_END, PA_STATUS, AFE_BYPASS_START, AFE_BYPASS_END, ESTIMATED_COST, NO_OF_UNITS, CON_PREP_END, ITEM_TYPE_ID, CAT_ID, AWARDED_COST, EXCHANGE_RATE,RFX_TYPE_ID, OPEN_TENDER, TENDER_ID, DESCRIPTION, DATE_VISIBLE, ");
				sb.Append(" OPTION1,OPTION2,OPTION3,OPTION4,OPTION5,OPTION6,OPTION7,OPTION8,OPTION9,OPTION10,OPTION11,OPTION12,OPTION13,OPTION14,OPTION15,OPTION16,OPTION17,OPTION18,OPTION19,OPTION20,OPTION21,OPTION22,OPTION23,OPTION24,OPTION25,OPTION26,OPTION27,OPTION28,OPTION29,OPTION30, BASE_LANGUAGE_ID, PROJECT_TYPE_ID, BID_VALIDITY_PERIOD, DISCOUNT, TAXPERCENTAGE, TAXNAME, TAXINCLUSIVE, SUBMIT_BY_DATE,\tSUBMITTED_ON_DATE, SUBMITTED_BY, DECISION_BY, BID_RESULT_DATE, BID_RESULT, CA_STATUS, CA_START,\tCA_END, BSA_STATUS, BSA1_STATUS, BSA_START, BSA1_START, BSA_END, BSA1_END, PSA_STATUS, PSA_START, PSA_END, AA_STATUS, AA_START, AA_END, PARENT_ID ");
				sb.Append(" FROM [dbo].[PROJECT]");
				// When no PROJECT row has this ID, nothing is inserted, and the identity read that
				// follows does not describe a new snapshot.
				sb.AppendFormat(" WHERE PROJECT_ID={0}",ID);
				cmd.CommandText = sb.ToString();
				cmd.ExecuteNonQuery();

				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				// The new snapshot is identified by the insert's identity. This read must therefore
				// run on the same command and transaction as the insert above, with no other insert
				// in between.
				int iProjectHistoryID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				
				// Only the new history ID is passed on, with an empty name; the snapshot's columns
				// are not loaded into the object here.
				newObject = new ProjectHistory(iProjectHistoryID, "");
				
			}
			catch(Exception ex)
			{
				// Wraps the error with the SQL text that was running, so the message shows whether
				// the insert or the identity read failed. The public overload then rolls back.
				throw new Exception(cmd.CommandText, ex);
			}

			return newObject;
		}
		
		#region PurchasingApproved Status
		/// <summary>
		/// Returns false when the project has no ROLE_ID 11 links. It also returns false when any
		/// ROLE_ID 6 link still has a NULL APPROVE_PUBLICATION. Otherwise it is true only when
		/// every ROLE_ID 11 link has APPROVE_PUBLICATION set. For example, 3 such links with 2
		/// approved give 3 against 2, so false.
		/// </summary>
		public bool isPurchasingApproved
		{
			get
			{
				int iEvaluators = 0;
				int iPurchasing = 0;
				SqlCommand cmd = new SqlCommand();
				try 
				{
					cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
					cmd.Connection.Open();

					cmd.CommandText = String.Format(@"SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 11 AND PROJECT_ID = {0}",ID);
					iEvaluators = Convert.ToInt32(cmd.ExecuteScalar());

					// These early returns sit inside the try, so the finally block still closes
					// the connection.
					if (iEvaluators == 0) return false;
					if (iEvaluators > 0)
					{
						cmd.CommandText = String.Format(@"SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 6 AND PROJECT_ID = {0} AND ISNULL(APPROVE_PUBLICATION,0) = 0",ID);
						iPurchasing = Convert.ToInt32(cmd.ExecuteScalar());
						if (iPurchasing == 0)
						{
							cmd.CommandText = String.Format(@"SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 11 AND PROJECT_ID = {0} AND ISNULL(APPROVE_PUBLICATION,0) != 0",ID);
							iPurchasing = Convert.ToInt32(cmd.ExecuteScalar());
						}
						else
						{
							return false;
						}
					}

				}
				catch (Exception ex)
				{
                    Debug.Trace(ex.Message);
				}
				finally
				{
					cmd.Connection.Close();
					cmd = null;
				}
				return (iEvaluators == iPurchasing);
			}
			
			
		}

		#endregion

		/// <summary>
		/// Commits only when Delete(cmd) reports success and rolls back when it returns false. An
		/// exception rolls back too and is rethrown wrapped with the last SQL text, so the caller
		/// sees which statement failed.
		/// </summary>
		public bool Delete()
		{
			bool bDelete = false;
			SqlCommand cmd = new SqlCommand();
			try
			{
				SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;
				cmd.Connection = conn;
				conn.Open();
				SqlTransaction txn = cmd.Connection.BeginTransaction(IsolationLevel.Serializable); 
				cmd.Transaction = txn ;
				bDelete = Delete(cmd);
				if (bDelete == true)
					cmd.Transaction.Commit();
				else
					cmd.Transaction.Rollback();

			}
			catch (Exception ex)
             {
                cmd.Transaction.Rollback();
                 throw new Exception(cmd.CommandText, ex);

            }
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
			}
			return bDelete;
		}

        /// <summary>
        /// Runs inside the caller's command and transaction. It removes the project's documents one
        /// by one, then deletes its PARAGRAPH and PARAGRAPH_GROUP rows. It returns false at the
        /// first document that fails to remove, and the public overload then rolls back everything
        /// done so far.
        /// </summary>
        internal bool Delete(SqlCommand cmd)
		{
			
			try
			{
				//delete all documents and paragraphs of the project
				Documents oDocuments = new Documents(ID, m_UserContextID);
				oDocuments.Load(ID, cmd);
				// The IDs are copied into an array first, so the removal loop does not iterate
				// over the collection it is removing from.
				int[]	iDocumentArray = new Int32[oDocuments.Count];
				int		ii = 0;
				
				foreach (Document tempDocument in oDocuments)
				{
					iDocumentArray[ii] = tempDocument.ID;
					ii++;
				}
				
				for (int i = 0; i < iDocumentArray.Length; i++)
				{
					if (!oDocuments.Remove(iDocumentArray[i], cmd))
						return false;
				}

				cmd.CommandText = String.Format("DELETE FROM PARAGRAPH WHERE PROJECT_ID = {0}",ID);
				cmd.ExecuteNonQuery();
				cmd.CommandText = String.Format("DELETE FROM PARAGRAPH_GROUP WHERE PROJECT_ID = {0}",ID);
				cmd.ExecuteNonQuery();
			}
			catch
			{
				// A bare throw keeps the original stack trace and leaves the rollback to the owner
				// of the transaction.
				throw;
			}
			return true;
		}
		#region Approval Status Dates
		
		/// <summary>
		/// Create date of the specific project
		/// </summary>
		public DateTime CreateDate
		{
			get 
			{
				// Unlike most column properties here, this passes ID explicitly to the base
				// helper.
				return GetDateProperty("CREATE_DATE", "PROJECT", ID);
			}
		}

        public DateTime CompleteTeamApprovalDate
		{
			get
			{
                SqlCommand cmd = new SqlCommand();
                
                try
                {
                    // The connection object is created before the status check, so the finally
                    // block's Close always has an object. When the process is not complete, the
                    // connection is never opened and the default is returned.
                    cmd.Connection = new SqlConnection();   
                    if (this.TeamApprovalProcess == status.COMPLETE)
                    {
                        
                        cmd.Connection.ConnectionString = Globals.ConnectionString;
                        cmd.Connection.Open();
                        // Takes the latest APPROVE_PUBLICATION among ROLE_ID 6 links. With no such
                        // rows, MAX yields NULL, the DateTime cast throws, and the catch falls
                        // through to the Globals.TimeZoneOffSet return.
                        cmd.CommandText = String.Format(@"SELECT MAX(APPROVE_PUBLICATION) FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND ROLE_ID = 6 AND APPROVE_PUBLICATION IS NOT NULL",ID);
                        DateTime dt = (DateTime)cmd.ExecuteScalar();
                        if (dt == DateTime.MinValue)
                        {
                            return Globals.TimeZoneOffSet; 
                        }
                        else
                        {
                            return dt; 
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                
				return Globals.TimeZoneOffSet;
			}
		}

        public DateTime CompletePurchasingDate
		{
			get
			{
				SqlCommand cmd = new SqlCommand();
				
				try 
				{
					cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
					cmd.Connection.Open();
					// The date is read only when no ROLE_ID 11 link is missing
					// APPROVE_PUBLICATION; pending approvals, or a failed query, give
					// Globals.TimeZoneOffSet instead.
					cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND ROLE_ID=11 AND APPROVE_PUBLICATION IS NULL",ID);
					int iResult = (int) cmd.ExecuteScalar();
					if (iResult == 0)
					{
						// Globals.SqlTimeZoneOffset is spliced in as a SQL expression, so a
						// project with no ROLE_ID 11 links gets that fallback from ISNULL instead
						// of NULL.
						cmd.CommandText = String.Format(@"SELECT ISNULL(MAX(APPROVE_PUBLICATION)," + Globals.SqlTimeZoneOffset + @") FROM dbo.USER_PROJECT_ROLE_LINK WHERE PROJECT_ID={0} AND ROLE_ID=11 AND APPROVE_PUBLICATION IS NOT NULL",ID);
						return (DateTime)cmd.ExecuteScalar();
					}
				}
				catch (Exception ex)
				{
                    Debug.Trace(ex.Message);
				}
				finally
				{
					cmd.Connection.Close();
					cmd = null;
				}
				
				return Globals.TimeZoneOffSet;
			}
		}

		/// <summary>
		/// Takes the earlier of two minima: current ROLE_ID 6 links and history rows with ROLE_ID
		/// 3. The outer MIN skips a NULL side. When both are NULL, the cast throws and the method
		/// returns DateTime.MinValue.
		/// </summary>
		public DateTime GetFirstTeamApprovalDate()
		{
			SqlCommand cmd = new SqlCommand();
				
			try 
			{
				cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = String.Format(@"SELECT MIN(APPROVE_PUBLICATION) FROM (SELECT MIN(APPROVE_PUBLICATION) AS APPROVE_PUBLICATION FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID=6 AND PROJECT_ID = {0} 
	                                                    UNION 
		                                                SELECT MIN(APPROVE_PUBLICATION)AS APPROVE_PUBLICATION FROM USER_PROJECT_ROLE_LINK_HISTORY WHERE ROLE_ID=3 AND PROJECT_ID = {0}) AS TEMP",ID);
				return (DateTime)cmd.ExecuteScalar();
				
			}
			catch (Exception ex)
			{
                Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
				
			return DateTime.MinValue;
		}

		/// <summary>
		/// Same shape as GetFirstTeamApprovalDate, but over APPROVE_FINANCE with ROLE_ID 3 in both
		/// the current and history link tables.
		/// </summary>
		public DateTime GetFirstAfeDate()
		{
			SqlCommand cmd = new SqlCommand();
				
			try 
			{
				cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = String.Format(@"SELECT MIN(APPROVE_FINANCE) FROM (SELECT MIN(APPROVE_FINANCE) AS APPROVE_FINANCE FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID=3 AND PROJECT_ID = {0} 
	                                                    UNION 
		                                                SELECT MIN(APPROVE_FINANCE)AS APPROVE_FINANCE FROM USER_PROJECT_ROLE_LINK_HISTORY WHERE ROLE_ID=3 AND PROJECT_ID = {0}) AS TEMP",ID);
				return (DateTime)cmd.ExecuteScalar();
				
			}
			catch (Exception ex)
			{
                Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
				
			return DateTime.MinValue;
		}
		/// <summary>
		/// Fills TA_START and AFE_START only while they are unset (MinValue) and the matching
		/// status is COMPLETE, so later calls never overwrite a recorded start. A failed lookup
		/// writes MinValue, which leaves the field eligible on the next call.
		/// </summary>
		public void UpdateTaAndAfeStart()
		{
			if (TAStartDate == DateTime.MinValue && TAStatus == status.COMPLETE)
			{
				UpdateField("TA_START","PROJECT",GetFirstTeamApprovalDate());
			}
			if (AFEStartDate == DateTime.MinValue && AFEStatus == status.COMPLETE)
			{
				UpdateField("AFE_START","PROJECT",GetFirstAfeDate());
			}
		}
		#endregion General Dates

		#region View Project Data

		public DateTime DateOpens
		{
			get
			{
				SqlCommand cmd = new SqlCommand();
				
				try 
				{
					int iCurrentApprovalStatusID = ApproveStatusID;
					cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
					cmd.Connection.Open();
					// Counts this project's history snapshots (TRACK_ID) whose APPROVAL_STATUS_ID
					// is above 6; this count only matters for the first branch below.
					cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM dbo.PROJECT_HISTORY WHERE TRACK_ID={0} AND APPROVAL_STATUS_ID>6",ID);
					int iResult = (int) cmd.ExecuteScalar();
					// At RELEASED_AWAITING_FINAL_RELEASE_COMPLETE, with no later snapshot, the
					// project's own UpdateTime is the opening date. Beyond that status, the
					// earliest snapshot with APPROVAL_STATUS_ID 6 is used, falling back to
					// Publication_from. Any lower status, or an error, gives DateTime.MinValue.
					if (iCurrentApprovalStatusID == (int) ProjectStatusType.RELEASED_AWAITING_FINAL_RELEASE_COMPLETE && iResult==0)
					{
						return UpdateTime;
					}
					else if (iCurrentApprovalStatusID > (int) ProjectStatusType.RELEASED_AWAITING_FINAL_RELEASE_COMPLETE)
					{
						cmd.CommandText = String.Format(@"SELECT ISNULL(MIN(UPDATE_TIME)," + Globals.SqlTimeZoneOffset + @") FROM dbo.PROJECT_HISTORY WHERE TRACK_ID={0} AND APPROVAL_STATUS_ID=6",ID);
						DateTime dTT = (DateTime)cmd.ExecuteScalar();
						if (dTT == DateTime.MinValue)
						{
							return Publication_from;
						}
						else
						{
							return dTT;
						}
					}
				}
				catch (Exception ex)
				{
                    Debug.Trace(ex.Message);
				}
				finally
				{
					cmd.Connection.Close();
					cmd = null;
				}
			
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// DateClosed and DateOpened are plain aliases for the publication window's end and start.
		/// </summary>
		public DateTime DateClosed
		{
			get 
			{
				return Publication_To;
			}
		}
		public DateTime DateOpened
		{
			get 
			{
				return Publication_from;
			}
		}

        #region Permission Rights

        /// <summary>
        /// The checks run in order and the first match decides. Restored archives grant access
        /// through the user's unit link to the vendor copy. Vendor users are refused before release
        /// without reading any role link. The awarded vendor's unit is allowed. Only then is a
        /// currently valid role link required.
        /// </summary>
        public static bool HasAccess(int iUserID, int iProjectID)
        {

            if (iUserID == 1)//TENDERSystemUser
            {
                return true;
            }

            if (GetStatus(iProjectID) == ProjectStatusType.ARCHIVED_RESTORED && HasUnitLinkAccessToVendorCopy(iProjectID, User.GetUnitID(iUserID)))
            {
                return true;
            }

            if (User.isVendorUser(iUserID) && GetApprovalStatus(iProjectID) < (ApprovalStatus)ProjectStatusType.RELEASED_AWAITING_FINAL_RELEASE_COMPLETE) //don't proceed to check role link's validity
            {
                return false;
            }

            // The iUserID != 0 guard keeps user 0 from passing this check through whatever unit
            // GetUnitID reports for it.
            if (iUserID != 0 && User.GetUnitID(iUserID) == GetAwardedVendorID(iProjectID))
            {
                return true;
            }

            UserProjectRoleLinkList oUserProjectRoles = new UserProjectRoleLinkList(iUserID);
            oUserProjectRoles.LoadByUser(iUserID, iProjectID);

            // From FINAL_RELEASED on, FilterNoBids runs for every user here, while CanView applies
            // it only to vendor users.
            if (GetApprovalStatus(iProjectID) >= (ApprovalStatus)ProjectStatusType.FINAL_RELEASED)
            {
                oUserProjectRoles.FilterNoBids();
            }

            foreach (UserProjectRoleLink oUserProjectRoleLink in oUserProjectRoles)
            {
                if (oUserProjectRoleLink.UserID == iUserID) 
                {
                    // A link is valid when StartDate is set and not after Globals.TimeZoneOffSet,
                    // and EndDate is unset (MinValue) or not before it. A link that started
                    // earlier with no end date passes; one with an unset StartDate never does.
                    if (oUserProjectRoleLink.StartDate != DateTime.MinValue && Globals.TimeZoneOffSet >= oUserProjectRoleLink.StartDate)
                    {
                        if (oUserProjectRoleLink.EndDate == DateTime.MinValue || oUserProjectRoleLink.EndDate >= Globals.TimeZoneOffSet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        //Awarded vendors should still be able to view even though their role link's period_to < DateTime.Now
        public static bool CanView(int iUserID, int iProjectID)
        {

            // Differs from HasAccess in three ways. The awarded-vendor check comes before any
            // status gate. Vendor users may view open tenders before FINAL_RELEASED without a role
            // link. FilterNoBids applies only to vendor users.
            if (iUserID == 1)//TENDERSystemUser
            {
                return true;
            }

            if (GetStatus(iProjectID) == ProjectStatusType.ARCHIVED_RESTORED && HasUnitLinkAccessToVendorCopy(iProjectID, User.GetUnitID(iUserID)))
            {
                return true;
            }

            if (iUserID != 0 && User.GetUnitID(iUserID) == GetAwardedVendorID(iProjectID))
                {
                    return true;
                }

            //check open tender
            if (User.isVendorUser(iUserID) && GetApprovalStatus(iProjectID) < (ApprovalStatus)ProjectStatusType.FINAL_RELEASED && GetIsOpenTender(iProjectID)) //don't check role link, then return true
            {
                return true;
            }


            // Reaching this point, the user has no shortcut, and access again depends on a role
            // link valid at Globals.TimeZoneOffSet, as in HasAccess.
            UserProjectRoleLinkList oUserProjectRoles = new UserProjectRoleLinkList(iUserID);
            oUserProjectRoles.LoadByUser(iUserID, iProjectID);

            if (User.isVendorUser(iUserID) && GetApprovalStatus(iProjectID) >= (ApprovalStatus)ProjectStatusType.FINAL_RELEASED)
            {
                oUserProjectRoles.FilterNoBids();
            }

            foreach (UserProjectRoleLink oUserProjectRoleLink in oUserProjectRoles)
            {
                if (oUserProjectRoleLink.UserID == iUserID)
                {
                    if (oUserProjectRoleLink.StartDate != DateTime.MinValue && Globals.TimeZoneOffSet >= oUserProjectRoleLink.StartDate)
                    {
                        if (oUserProjectRoleLink.EndDate == DateTime.MinValue || oUserProjectRoleLink.EndDate >= Globals.TimeZoneOffSet)
                        {
                            return true;
                        }
                    }    
                }
            }
            return false;
        }
        public bool HasAccess(int iUserID)
        {
            // Instance shortcut for the static check, using this project's ID.
            return HasAccess(iUserID, base.ID);
        }
        #endregion
        /// <summary>
        /// Counts CORRESPOND rows with DONE=0 whose VENDOR_ID is the user's unit and whose heading
        /// belongs to this project. The user is loaded only to get that unit, and any failure
        /// returns 0.
        /// </summary>
        public int GetUnopenedCorrespondence(int iUserID)
        {
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                StringBuilder sb = new StringBuilder();
                User oUser = new User(iUserID, "");
                sb.AppendFormat(@"SELECT COUNT(*) FROM dbo.CORRESPOND WHERE DONE=0 AND VENDOR_ID={0}", oUser.UnitID);
                sb.Append(" AND HEADING_ID IN (SELECT HEADING_ID FROM HEADING");
                sb.AppendFormat(" WHERE PROJECT_ID={0})", ID);

                cmd.CommandText = sb.ToString();

                // COUNT(*) comes back as an int, so the direct cast holds without Convert.
                int iCount = (int)cmd.ExecuteScalar();

                return iCount;
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return 0;
        }
		#endregion

        #endregion
    }
}
