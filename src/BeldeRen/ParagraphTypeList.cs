using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Security.Principal;
using System.Security;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	///BeldeRen - This code provides a paragraph type collection class
	/// </summary>
	public class ParagraphTypeList : BaseCollection 
	{
		private int m_GroupID = 0;
		private int m_ProjectID = 0;

		private bool m_Delivery = true;

		// selected filter display

		private ParagraphTreeFilter m_Filter = ParagraphTreeFilter.UsersMyselfParagraphs; 
		/// <summary>
		/// Role ID handed to every ParagraphType a load method builds; 0 until setRole is called.
		/// </summary>
		private int roleID;
		public int m_FilterStatus = 0; //all statuses

		/// <summary>
		/// Property that passes back a specific paragraph in the colleciton
		/// </summary>
		public ParagraphType this[ int index ]
		{
			get 
			{
				return (ParagraphType)m_Items[index];
			}
		}

		public ParagraphType ItemByID(string Name)
		{
			return (ParagraphType)base.ItemByID(Name);
		}

		public ParagraphType ItemByID(int ID)
		{
			return (ParagraphType)base.ItemByID(ID);
		}


		/// <summary>
		/// Class constructor where you specify a group parent ID and if you want to preload the collection.
		/// </summary>
		public ParagraphTypeList(int iUserContextID, int iGroupID, int iProjectID, ParagraphTreeFilter Filter, bool isDelivery, bool Preload)
			: base(iUserContextID)
		{
			m_GroupID = iGroupID;
			m_ProjectID = iProjectID;
			m_Filter = Filter;
			m_Delivery = isDelivery;

			// This constructor loads through Load, which honours isDelivery.
			if(Preload)
			{
				Load();
			}
		}

		/// <summary>
		/// Class constructor where you specify the paragraph parent ID, but don't load the collection.
		/// </summary>
		public ParagraphTypeList(int iUserContextID, int iGroupID, int iProjectID) : base(iUserContextID)
		{
			m_GroupID = iGroupID;
			m_ProjectID = iProjectID;
		}


		/// <summary>
		/// Class constructor where you specify the paragraph parent ID, FilterStatus but don't load the collection.
		/// </summary>
		public ParagraphTypeList(int iUserContextID, int iGroupID, int iProjectID,int iFilterStatus) : base(iUserContextID)
		{
			m_GroupID = iGroupID;
			m_ProjectID = iProjectID;
			m_FilterStatus = iFilterStatus;
			
			// Status 0 stands for all statuses, so nothing is preloaded then and the list stays
			// empty until a load method is called.
			if (m_FilterStatus > 0)
			{				
				LoadFilter();
			}
		}

		/// <summary>
		/// Class constructor where you specify the paragraph parent ID and preload the collection.
		/// </summary>
		public ParagraphTypeList(int iUserContextID, int iGroupID, int iProjectID, ParagraphTreeFilter Filter, bool Preload)
			: base(iUserContextID)
		{
			m_GroupID = iGroupID;
			m_ProjectID = iProjectID;
			m_Filter = Filter;
			// LoadAll ignores the delivery flag, so m_Delivery keeps its default of true without
			// affecting what is loaded.
			if(Preload)
			{
				LoadAll();
			}
		}

		/// <summary>
		/// Class constructor which loads the base paragraph type with only the base type ID
		/// </summary>
		public ParagraphTypeList(int iUserContextID) : base(iUserContextID)
		{
			m_GroupID = 0;
			m_ProjectID =0;
		}

		/// <summary>
		/// Assigns the paragraph type to this group in the database and adds it into the
		/// existing collection of paragraph types.
		/// </summary>
		/// <param name="oParagraphType">A Valid Paragraph type object.</param>
		/// <returns>True if the paragraph type was sucessfully added</returns>
		public bool Add(ParagraphType oParagraphType)
		{
			SqlConnection cn = new SqlConnection();
			cn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cn;
			
			// Open sits outside the try, so a connection failure propagates as is instead of
			// returning false.
			cn.Open();
			bool bRetVal = false;

			
			try
			{
                
      			// Success means the UPDATE ran. The number of rows changed is not checked, so the
      			// item is added even if no row has that ID.
      			cmd.CommandText = string.Format("UPDATE PARAGRAPH_TYPE SET PARAGRAPH_GROUP_ID = {0} WHERE PARAGRAPH_TYPE_ID = {1}", m_GroupID, oParagraphType.ID);
				cmd.ExecuteNonQuery();
				m_Items.Add(oParagraphType);
				bRetVal = true;

			}
			catch(Exception Exp)
			{
				string msg = Exp.Message;
				// Any failure of the UPDATE yields false and leaves m_Items unchanged; the finally
				// block still closes the connection.
				return false;
			}
			finally
			{				
				cmd.Connection.Close();
			}
			return bRetVal;

		}

		#region lookup of the imported paragraph type
        /// <summary>
        /// Searches for a Special Paragraph Type that we will use to store and manage Paragraph Types that are 
        /// not included the CSI Masterformat. 
        /// </summary>
        /// <param name="strParName"></param>
        /// <param name="iContextUserID"></param>
        /// <returns></returns>
        public static ParagraphType SearchParagraphTypeByName(string strParName, int iContextUserID)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;

            try   // this paragraph type may not exist
            {
                cmd.Connection.Open();
                // The lookup is by the fixed name "Imported type". When no row matches,
                // ExecuteScalar returns null and Convert.ToInt32 turns that into 0, so a
                // ParagraphType with ID 0 comes back rather than null.
                cmd.CommandText = string.Format("SELECT PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE WHERE [NAME]='{0}'", "Imported type");
                int iParagraphTypeID = Convert.ToInt32(cmd.ExecuteScalar());

                // create a new instance and return it
                return new ParagraphType( iParagraphTypeID, iContextUserID);
            }
            catch (Exception)
            {
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            // Null is reached only when opening, querying or building the ParagraphType threw; the
            // exception itself is dropped.
            return null;
        }
		#endregion
		/// <summary>
		/// Adds a new paragraph type to the database and adds it into the
		/// existing collection of paragraph types.
		/// </summary>
		/// <returns>The paragraph type that was added</returns>
		public ParagraphType Add()
		{

			SqlConnection cn = new SqlConnection();
			cn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cn;
		
			cn.Open();
			
			try
			{
                int deliver = (m_ProjectID == 0) ? 0 : 1;

				// DELIVER is 0 while m_ProjectID is 0 and 1 for any other value. Single quotes in
				// the localized name are doubled so it stays one SQL string literal; the in-memory
				// item below keeps the name as looked up.
				cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_TYPE (NAME, DELIVER, PARAGRAPH_GROUP_ID) VALUES('" + Globals.GetBasePageString("ParagraphType.New").Replace("'", "''") + "', {0},{1} )",deliver, m_GroupID);
				cmd.ExecuteNonQuery();
				// The new row's ID is the insert's identity, read once the insert has run.
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iParagraphTypeID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				m_Items.Add(new ParagraphType(iParagraphTypeID, Globals.GetBasePageString("ParagraphType.New")));

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}

			cn.Close();
			cmd = null;
			cn = null;


			// Count is at least 1 here, since a failed insert throws before this point, so the
			// item returned is the one just added.
			if (m_Items.Count > 0)
				return (ParagraphType)m_Items[m_Items.Count - 1];
			else
				return null;
		}

		/// <summary>
		/// Adds a delivery type paragraph to the database and to the collection (need to separate
		/// these because of role based permissions).
		/// </summary>
		/// <returns></returns>
		public ParagraphType TSDeliverAdd()
		{

			SqlConnection cn = new SqlConnection();
			cn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cn;
			cn.Open();
			try
			{
				// Unlike Add(), DELIVER is always 1 here, whatever m_ProjectID holds.
				cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_TYPE (NAME, DELIVER, PARAGRAPH_GROUP_ID) VALUES('{0}', 1,{1})", Globals.GetBasePageString("ParagraphType.New").Replace("'", "''"), m_GroupID );
				cmd.ExecuteNonQuery();
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iParagraphTypeID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				

				m_Items.Add(new ParagraphType(iParagraphTypeID,Globals.GetBasePageString("ParagraphType.New")));

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			cn.Close();
			cmd = null;
            cn = null;

			if (m_Items.Count > 0)
				return (ParagraphType)m_Items[m_Items.Count - 1];
			else
				return null;
		}

        /// <summary>
        /// used by TreeList to determine if a Paragraph Type needs a remove button added to it or not.
        /// </summary>
        /// <param name="iID"></param>
        /// <returns></returns>
		public bool isRemoveable(int iID)
		{
			SqlConnection cn = new SqlConnection();
			cn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cn;
			
			cn.Open();
			bool bRetVal = false;

			try
			{
                // IDs 1 and 2 are never reported removable, whether or not any paragraph uses
                // them; only IDs above 2 reach the usage count.
                if (iID > 2)
                {
					cmd.CommandText = string.Format("SELECT COUNT(PARAGRAPH_TYPE_ID) FROM PARAGRAPH WHERE PARAGRAPH_TYPE_ID = {0}", iID);
					int iNumRow = Convert.ToInt32(cmd.ExecuteScalar());
					
					// A type counts as unused only when no PARAGRAPH row points at it;
					// PARAGRAPH_DETAIL rows are not consulted here.
					if(iNumRow == 0)
					{
						//if the paragraph type isn't being used, then we will allow it to be removed
						bRetVal = true;
					}
				}
			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}

			cn.Close();
			cmd = null;
            cn = null;

			return bRetVal;
		}
		/// <summary>
		/// Removes a paragraph type from the database based on its ID.  Will not remove the 
		/// type if paragraphs have been assigned to it.
		/// </summary>
		/// <param name="iID">A paragraph type id that exists.</param>
		/// <returns>True if the paragraph type was removed from the database.</returns>
		public bool Remove(int iID)
		{
			bool bRetVal = false;

			if (isRemoveable(iID))
			{
				SqlConnection cn = new SqlConnection();
				cn.ConnectionString = Globals.ConnectionString;
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = cn;
				
				cn.Open();
				
				try
				{
					cmd.CommandText = "DELETE FROM PARAGRAPH_TYPE WHERE(PARAGRAPH_TYPE_ID = " + 
						iID.ToString() + ")";
						
					int iResult = cmd.ExecuteNonQuery();

					// Exactly one deleted row counts as success. Zero rows leaves the collection
					// as it is and sets m_StatusMessage with the ID appended.
					if(iResult == 1)
					{
						// On success the whole in-memory collection is emptied, not just the
						// removed entry, so callers must load again before reading items.
						Clear();
						bRetVal = true;
					}
					else
					{
						m_StatusMessage= Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
					}
				}
				catch(Exception Exp)
				{
					throw new Exception(cmd.CommandText, Exp);
				}

				cn.Close();
				cmd = null;
               cn = null;

			}
			else
			{
				// No connection is opened and m_StatusMessage is left unchanged when the type is
				// still in use or its ID is 2 or less.
				return false; // was not removeable
			}

			return bRetVal;
		}

		/// <summary>
		/// Loads the master paragraph collection from the database
		/// </summary>
		/// <returns>The number of paragraph types loaded</returns>
		public int Load()
			{
			// Clearing first makes each load replace the collection rather than append to it.
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();
			  try
				{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				switch(m_Filter)
				{

					case ParagraphTreeFilter.ALL:
					case ParagraphTreeFilter.Library:
					case ParagraphTreeFilter.UserRights:
					case ParagraphTreeFilter.AllParagraphs:
						// Convert.ToInt32 of the bool gives 1 or 0, so m_Delivery true yields
						// "DELIVER = 1". Load restricts every filter except
						// UserScheduledParagraphs to that one DELIVER value, where LoadAll never
						// does.
						cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = {0} AND DELIVER = {1}",
							m_GroupID, Convert.ToInt32(m_Delivery).ToString());
						break;   

					// This filter takes status and specialist from PARAGRAPH_DETAIL, while
					// ProjectMySensitivity takes them from PARAGRAPH.
					case ParagraphTreeFilter.WorkinOnParagraphs:
						StringBuilder sbstrqry = new StringBuilder();
						sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, NAME");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE");
						sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0}) AND ( DELIVER = {1}) AND PARAGRAPH_TYPE_ID IN(",m_GroupID,Convert.ToInt32(m_Delivery).ToString());
						sbstrqry.Append(" (SELECT DISTINCT dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE INNER JOIN");
						sbstrqry.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID INNER JOIN");
						sbstrqry.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID");
						sbstrqry.AppendFormat(" WHERE (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0}) AND ",m_ProjectID);
						sbstrqry.AppendFormat(" (dbo.PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0})))",ContextUserID);
						cmd.CommandText = sbstrqry.ToString();
						break;

					case ParagraphTreeFilter.ProjectMySensitivity:
						sbstrqry = new StringBuilder();

						sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, NAME");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE");
						sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0}AND DELIVER = {1}) AND PARAGRAPH_TYPE_ID IN(",m_GroupID,Convert.ToInt32(m_Delivery).ToString());
						sbstrqry.Append(" (SELECT DISTINCT dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID ");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE INNER JOIN ");
						sbstrqry.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID INNER JOIN ");
						sbstrqry.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
						sbstrqry.AppendFormat(" WHERE (dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0}) AND ",m_ProjectID);
						sbstrqry.AppendFormat(" (dbo.PARAGRAPH.SPECIALIST_USER_ID = {0}))) ",m_UserContextID);
						cmd.CommandText =sbstrqry.ToString();
						break;

					case ParagraphTreeFilter.UsersMyselfParagraphs:
						sbstrqry = new StringBuilder();
						 sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM dbo.PARAGRAPH_TYPE ");
						 sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0}) AND (DELIVER={1}) AND (PARAGRAPH_TYPE_ID IN  ",m_GroupID,Convert.ToInt32(m_Delivery).ToString());
						 sbstrqry.Append(" (SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH ON PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH_DETAIL ON PARAGRAPH_DETAIL.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID  ");
                         sbstrqry.AppendFormat(" WHERE ((PARAGRAPH.SPECIALIST_USER_ID = {0}) OR (PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0})) ", ContextUserID); 
                         sbstrqry.AppendFormat(" AND (PARAGRAPH.PROJECT_ID = {0}))) ",m_ProjectID);
						 cmd.CommandText = sbstrqry.ToString();
						break;

					case ParagraphTreeFilter.UserScheduledParagraphs:
						 sbstrqry = new StringBuilder();
						 sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM dbo.PARAGRAPH_TYPE ");
						 sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0}) AND (PARAGRAPH_TYPE_ID IN  ",m_GroupID);
						 sbstrqry.Append(" (SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH ON PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH_DETAIL ON PARAGRAPH_DETAIL.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID  ");
						//inner join so we aren't pulling garbage
						sbstrqry.Append(" INNER JOIN  FREQUENCY ON PARAGRAPH.FREQUENCY_ID = FREQUENCY.FREQUENCY_ID ");
						  sbstrqry.AppendFormat(" WHERE (PARAGRAPH.SPECIALIST_USER_ID = {0}) ",ContextUserID ); 
						  // Only paragraphs outside any project (PROJECT_ID = 0) whose review
						  // period has run out are kept. CONVERT(float, datetime) in SQL Server
						  // gives days, so the difference is the days since UPDATE_TIME, rounded.
						  // For example, PERIOD 30 and an update 45.4 days ago gives 45, and 30 <
						  // 45 includes it. A PERIOD of 0 or below never matches.
						  // Globals.SqlTimeZoneOffset is pasted in as SQL text, so it must be a
						  // valid SQL expression.
						  sbstrqry.AppendFormat(" AND (PARAGRAPH.PROJECT_ID = 0) AND FREQUENCY.PERIOD < ROUND(CONVERT(float," + Globals.SqlTimeZoneOffset + ") - CONVERT(float,PARAGRAPH.UPDATE_TIME),0) AND FREQUENCY.PERIOD > 0)) ");
						cmd.CommandText = sbstrqry.ToString();
						break;

					// the library tree's other filters: the types holding a paragraph the filter selects
					case ParagraphTreeFilter.OWNER:
					case ParagraphTreeFilter.DETAIL_APPROVAL:
					case ParagraphTreeFilter.FINAL_APPROVAL:
					case ParagraphTreeFilter.SCHEDULED_REVIEWS:
						cmd.CommandText = "SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM PARAGRAPH_TYPE INNER JOIN PARAGRAPH ON PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID"
							+ " WHERE PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = @GroupID AND PARAGRAPH_TYPE.DELIVER = @Deliver AND " + Paragraphs.FilterCondition(cmd, m_Filter, m_ProjectID, ContextUserID);
						cmd.Parameters.AddWithValue("@GroupID", m_GroupID);
						cmd.Parameters.AddWithValue("@Deliver", Convert.ToInt32(m_Delivery));
						break;

					default:
						cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = {0} AND DELIVERY={1} ",
							m_GroupID, Convert.ToInt32(m_Delivery).ToString() );
						break;
				}
					
				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					// Each type gets the roleID set through setRole, or 0 if it was never called.
					// A NULL ID or NAME makes the reader throw, and the catch rethrows with the
					// SQL text.
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();
					

				}
				catch(Exception Exp)
				{
					// The SQL text becomes the message of the new exception, with the original
					// kept as the inner exception.
					throw new Exception(cmd.CommandText, Exp);
				}
			finally
			{
				// Runs after a failure too, so the connection is closed on every path out of the
				// try.
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;
		}   

		/// <summary>
		/// Loads All of the Occurances of a Paragraph Type for the given project /project setup context. 
		/// </summary>
		/// <returns>The number of paragraph types loaded</returns>
		public int LoadAll()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

			    //NOTE: we ignore the delivery flag here
		        switch(m_Filter)
				{

					case ParagraphTreeFilter.AllParagraphs:
						cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = {0} ",
							m_GroupID);
						break;   
					case ParagraphTreeFilter.WorkinOnParagraphs:

						StringBuilder sbstrqry = new StringBuilder();

						sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, NAME");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE");
						sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0})  AND PARAGRAPH_TYPE_ID IN(",m_GroupID);
						sbstrqry.Append(" (SELECT DISTINCT dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE INNER JOIN");
						sbstrqry.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID INNER JOIN");
						sbstrqry.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID");
						sbstrqry.AppendFormat(" WHERE (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0}) AND ",m_ProjectID);
						sbstrqry.AppendFormat(" (dbo.PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0})))",ContextUserID);
						cmd.CommandText =sbstrqry.ToString();
						break;

					case ParagraphTreeFilter.ProjectMySensitivity:
						sbstrqry = new StringBuilder();

						sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, NAME");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE");
						sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0}) AND PARAGRAPH_TYPE_ID IN(",m_GroupID);
						sbstrqry.Append(" (SELECT DISTINCT dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID ");
						sbstrqry.Append(" FROM dbo.PARAGRAPH_TYPE INNER JOIN ");
						sbstrqry.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID INNER JOIN ");
						sbstrqry.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
						sbstrqry.AppendFormat(" WHERE (dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0}) AND ",m_ProjectID);
						// In LoadAll this filter also requires a PARAGRAPH_DETAIL row with
						// PARAGRAPH_STATUS_ID 2, which Load does not.
						sbstrqry.AppendFormat(" (dbo.PARAGRAPH.SPECIALIST_USER_ID = {0}) AND (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 2))) ",m_UserContextID);
						cmd.CommandText =sbstrqry.ToString();

						break;


					case ParagraphTreeFilter.UsersMyselfParagraphs:

						sbstrqry = new StringBuilder();

						 sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM dbo.PARAGRAPH_TYPE ");
						 sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0}) AND (PARAGRAPH_TYPE_ID IN  ",m_GroupID);
						 sbstrqry.Append(" (SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH ON PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH_DETAIL ON PARAGRAPH_DETAIL.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID  ");
						 sbstrqry.AppendFormat(" WHERE ((PARAGRAPH.SPECIALIST_USER_ID = {0}) OR (PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0})) ",ContextUserID); 
						 sbstrqry.AppendFormat(" AND (PARAGRAPH.PROJECT_ID = {0}))) ",m_ProjectID);
						 cmd.CommandText =sbstrqry.ToString();
						break;

					case ParagraphTreeFilter.UserScheduledParagraphs:

						sbstrqry = new StringBuilder();

						 sbstrqry.Append(" SELECT DISTINCT PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM dbo.PARAGRAPH_TYPE ");
						 sbstrqry.AppendFormat(" WHERE (PARAGRAPH_GROUP_ID = {0}) AND (PARAGRAPH_TYPE_ID IN  ",m_GroupID);
						 sbstrqry.Append(" (SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH ON PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID  ");
						 sbstrqry.Append(" INNER JOIN PARAGRAPH_DETAIL ON PARAGRAPH_DETAIL.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID  ");
						 //inner join so we aren't pulling garbage
						sbstrqry.Append(" INNER JOIN  FREQUENCY ON PARAGRAPH.FREQUENCY_ID = FREQUENCY.FREQUENCY_ID ");
						 sbstrqry.AppendFormat(" WHERE (PARAGRAPH.SPECIALIST_USER_ID = {0}) ",ContextUserID ); 
						 // Same schedule test as in Load: PERIOD must be positive and smaller than
						 // the rounded days since UPDATE_TIME, and only paragraphs with PROJECT_ID
						 // = 0 count.
						 sbstrqry.AppendFormat(" AND (PARAGRAPH.PROJECT_ID = 0) AND FREQUENCY.PERIOD < ROUND(CONVERT(float," + Globals.SqlTimeZoneOffset + ") - CONVERT(float,PARAGRAPH.UPDATE_TIME),0) AND FREQUENCY.PERIOD > 0)) ");
						 cmd.CommandText =sbstrqry.ToString();
						 break;
					 default:
                        cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = {0} ",
                            m_GroupID);
						break;
				}

				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}	

			//return the number of loaded paragraph types
			return m_Items.Count;
		}   

		/// <summary>
		/// Special query to return distinct paragraph types used in a list to fill a filter dropdownlist. 
		/// </summary>
		/// <returns></returns>
		public int LoadFilter()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

		try
		{
			cmd.Connection = new SqlConnection();
			cmd.Connection.ConnectionString = Globals.ConnectionString;
			cmd.Connection.Open();

			// union query to get primary status paragraph types as well as detail status paragraph types
			cmd.CommandText = "SELECT DISTINCT PARAGRAPH.PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM PARAGRAPH " +
						 "INNER JOIN PARAGRAPH_TYPE ON PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID = PARAGRAPH.PARAGRAPH_TYPE_ID WHERE PARAGRAPH.PARAGRAPH_ID  IN " +
						 "(SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PARAGRAPH_STATUS_ID = " + m_FilterStatus + " AND PROJECT_ID = " +m_ProjectID +
						 " UNION SELECT PARAGRAPH_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_STATUS_ID = " + m_FilterStatus + ")";

		
			// The project restriction applies to the PARAGRAPH half of the UNION only. A
			// PARAGRAPH_DETAIL row with the status brings in its paragraph's type whatever the
			// project.
			SqlDataReader drdr = cmd.ExecuteReader();
			while(drdr.Read())
			{
				m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
			}
			drdr.Close();

		}
		catch(Exception Exp)
		{
			throw new Exception(cmd.CommandText, Exp);
		}
		finally
		{
			cmd.Connection.Close();//close the connection
			cmd= null;
		}	

		//return the number of loaded paragraph types
		return m_Items.Count;
		}   
		
		/// <summary>
		/// Special Query to get a list of paragraph types that the user has information that needs
		/// attention and is pending approval.  This does not apply to scheduled reviews.
		/// </summary>
		/// <returns></returns>
		public int LoadApproval()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();
		
			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				//get all paragraph types where the user is the specialist and the the project is 
				//in the pending state.
				cmd.CommandText = "SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM PARAGRAPH_TYPE INNER JOIN " +
					 "PARAGRAPH ON  PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID " +
					 "WHERE PARAGRAPH.PARAGRAPH_STATUS_ID = 1 AND PARAGRAPH.PROJECT_ID = 0 AND PARAGRAPH.SPECIALIST_USER_ID = " + 
					 base.ContextUserID;
		
			
				// Only the user's own paragraphs outside any project with PARAGRAPH_STATUS_ID 1
				// count; PARAGRAPH_DETAIL is not joined, so detail rows play no part.
				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}	

			//return the number of loaded paragraph types
			return m_Items.Count;
		}   

		/// <summary>
		/// Special Query to get a list of paragraph types that the user has information that needs
		/// attention and is member of a scheduled review.
		/// </summary>
		/// <returns></returns>
		public int LoadScheduledReviews()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();
		
			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				//get all paragraph types where the user is the specialist and the review 
				//period has elapsed.
				cmd.CommandText = "SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, PARAGRAPH_TYPE.NAME FROM PARAGRAPH_TYPE INNER JOIN " +
                    "PARAGRAPH ON  PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID " +
                    "INNER JOIN FREQUENCY ON FREQUENCY.FREQUENCY_ID = PARAGRAPH.FREQUENCY_ID " +
					"WHERE FREQUENCY.PERIOD < ROUND(CONVERT(float," + Globals.SqlTimeZoneOffset + ") - CONVERT(float,PARAGRAPH.UPDATE_TIME),0) AND " +
					"FREQUENCY.PERIOD > 0 AND PARAGRAPH.PROJECT_ID = 0 AND PARAGRAPH.SPECIALIST_USER_ID = " + base.ContextUserID;
		
			
				// The query keeps types of the user's paragraphs with PROJECT_ID = 0 whose
				// positive FREQUENCY.PERIOD is below the rounded days since UPDATE_TIME, measured
				// from the Globals.SqlTimeZoneOffset expression. A paragraph with no matching
				// FREQUENCY row drops out through the inner join.
				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}	

			//return the number of loaded paragraph types
			return m_Items.Count;
		}   

		#region TS SPECIFIC FUNCTIONLITY
		/// <summary>
		/// Loads all paragraphs that are project words
		/// </summary>
		/// <returns>The # of Paragraphs loaded</returns>
		public int TSProjectLoad()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				// TOP 100 PERCENT without ORDER BY imposes no order; rows come back in whatever
				// order the server picks.
				cmd.CommandText = "SELECT TOP 100 PERCENT PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE WHERE DELIVER = 0";
					
				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();
					

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;

		}   
		/// <summary>
		/// Loads all paragraphs that are delivery words
		/// </summary>
		/// <returns>The # of Paragraphs loaded</returns>
		public int TSDeliverLoad()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();	

				cmd.CommandText = "SELECT TOP 100 PERCENT PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE WHERE DELIVER = 1";
					
				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();
					

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;
		}

		public void setRole(int roleID)
		{
			// The role is only read when a load method builds items, so it has to be set before
			// loading to reach them; items already loaded keep their old role.
			this.roleID = roleID;
		}


		/// <summary>
		/// Loads all deliver paragraphs that the specified user has permissions to see 
		/// in any project
		/// </summary>
		/// <returns>The # of Paragraphs loaded</returns>
		public int TSDeliverLoadByRole()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();	

				// Without DISTINCT a type appears once per matching role link and project role of
				// the user, so the list can hold the same type more than once.
				cmd.CommandText =" SELECT TOP 100 PERCENT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE" +
					" INNER JOIN ROLE_PARAGRAPH_TYPE_LINK ON ROLE_PARAGRAPH_TYPE_LINK.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID " + 
					" INNER JOIN USER_PROJECT_ROLE_LINK ON USER_PROJECT_ROLE_LINK.ROLE_ID = ROLE_PARAGRAPH_TYPE_LINK.ROLE_ID " +
					" WHERE DELIVER = 1 AND USER_ID = " + base.ContextUserID;

				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();
					

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;
		}
		
		/// <summary>
		/// Loads all deliver paragraphs that the specified user has permissions to see 
		/// in the specified project
		/// </summary>
		/// <returns>The # of Paragraphs loaded</returns>
		public int TSDeliverLoadByProjectRole(int iProjectID)
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();	

				// DISTINCT keeps each type once even when several of the user's roles in the
				// project grant it.
				cmd.CommandText ="SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE"+ 
					" INNER JOIN ROLE_PARAGRAPH_TYPE_LINK ON ROLE_PARAGRAPH_TYPE_LINK.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID "+  
					" INNER JOIN USER_PROJECT_ROLE_LINK ON USER_PROJECT_ROLE_LINK.ROLE_ID = ROLE_PARAGRAPH_TYPE_LINK.ROLE_ID "+
					" WHERE DELIVER = 1 AND USER_ID = " + base.ContextUserID + " AND PROJECT_ID = " + iProjectID;

				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();
					

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;
		}
		
		/// <summary>
		/// Loads all types that the user has permissions to see - 
		/// both deliver and non-deliver.
		/// </summary>
		/// <returns>The # of Paragraphs loaded</returns>
		public int ParagraphByRole(int iProjectID)
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();	

				// No DISTINCT here, so a type granted through several roles of the user in the
				// project is listed once per role link.
				cmd.CommandText = "SELECT TOP 100 PERCENT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE" +
					" INNER JOIN ROLE_PARAGRAPH_TYPE_LINK ON ROLE_PARAGRAPH_TYPE_LINK.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID " + 
					" INNER JOIN USER_PROJECT_ROLE_LINK ON USER_PROJECT_ROLE_LINK.ROLE_ID = ROLE_PARAGRAPH_TYPE_LINK.ROLE_ID " +
					" WHERE USER_ID = " + base.ContextUserID + " AND PROJECT_ID = " + iProjectID ;

				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();
					

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;
		}

		/// <summary>
		/// Used for the filtering to load up paragraph types that the user
		/// has permissions to see through a role.
		/// </summary>
		/// <returns>Number of Paragraph Types</returns>
		public int TSProjectLoadByRole()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();	

				
				// Covers every project the user has a role in, with no DELIVER restriction and no
				// DISTINCT, so repeated types are possible.
				cmd.CommandText =" SELECT TOP 100 PERCENT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE" +
					" INNER JOIN ROLE_PARAGRAPH_TYPE_LINK ON ROLE_PARAGRAPH_TYPE_LINK.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID " + 
					" INNER JOIN USER_PROJECT_ROLE_LINK ON USER_PROJECT_ROLE_LINK.ROLE_ID = ROLE_PARAGRAPH_TYPE_LINK.ROLE_ID " +
					" WHERE USER_ID = " + base.ContextUserID;


					SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1), roleID)); 
				}
				drdr.Close();
					

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;
		}
		/// <summary>
		/// Loads all paragraph types
		/// </summary>
		/// <returns>The # of Paragraphs loaded</returns>
		public int TSMasterLoad()
		{
			Clear();//clear out the collection first
			SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				cmd.CommandText = "SELECT TOP 100 PERCENT PARAGRAPH_TYPE_ID, NAME FROM PARAGRAPH_TYPE";
					
				SqlDataReader drdr = cmd.ExecuteReader();
				while(drdr.Read())
				{
					// Items here are built with the two-argument constructor, so roleID is not
					// passed to them.
					m_Items.Add(new ParagraphType((int)drdr.GetSqlInt32(0), drdr.GetString(1))); 
				}
				drdr.Close();
					

			}
			catch(Exception Exp)
			{
				throw new Exception(cmd.CommandText, Exp);
			}
			finally
			{
				cmd.Connection.Close();//close the connection
				cmd= null;
			}		

			//return the number of loaded paragraph types
			return m_Items.Count;
		}
		#endregion
	}
}
