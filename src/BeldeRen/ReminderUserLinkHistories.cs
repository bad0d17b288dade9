using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	/// Collection of the REMINDER_USER_LINK rows for one reminder history entry, with one item per
	/// linked user.
	/// </summary>
	public class ReminderUserLinkHistories:BaseCollection
	{
        int m_ReminderHistoryID = 0;
        int m_UserID = 0;
		#region constructors/destructors

		public ReminderUserLinkHistories(int UserContextID):base(UserContextID)
		{
		}

        /// <summary>
        /// With Preload false the collection stays empty. This constructor does not store the
        /// history ID.
        /// </summary>
        public ReminderUserLinkHistories(int iUserContextID, int iReminderHistoryID, bool Preload) : base(iUserContextID)
		{	
            if (Preload)
			{
                LoadUserByReminder(iReminderHistoryID);	
			}
		}

        /// <summary>
        /// Sets the context user directly instead of passing it to a base constructor, stores the
        /// IDs, and always loads.
        /// </summary>
        public ReminderUserLinkHistories(int iUserContextid, int iReminderHistoryID,int iUserID)
		{
            m_UserContextID = iUserContextid;
            m_ReminderHistoryID = iReminderHistoryID;
            m_UserID = iUserID;
            LoadUserByReminder(iReminderHistoryID);
		}
		#endregion
        #region Indexers

        public ReminderUserLinkHistory this[int index]
		{
			get
			{
                return (ReminderUserLinkHistory)m_Items[index];
			}
		}

        public ReminderUserLinkHistory ItemByID(string Name)
		{
            return (ReminderUserLinkHistory)base.ItemByID(Name);
		}

        public ReminderUserLinkHistory ItemByID(int ID)
		{
            return (ReminderUserLinkHistory)base.ItemByID(ID);
		}
        #endregion
        
        /// <summary>
        /// Clears the collection and reloads it. There is no ORDER BY, so item order is whatever
        /// the server returns. Errors are only traced, and the count read so far is returned.
        /// </summary>
        public int LoadUserByReminder(int iReminderHistoryID)
		{
			this.Clear();
            
			//Instantiate a SqlCommand object, supply it with a SELECT SQL statement that 
			//operates against the database, and supply it with the connection 
			//string to the local instance of SQL.

			//NOTE: do not use this method to set a source for a DataGrid. Instead us the
			//      method provided above the populate a DataSet.

			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;

				cmd.Connection.Open();

                cmd.CommandText = string.Format(@"SELECT TOP 100 PERCENT REMINDER_USER_LINK_ID FROM REMINDER_USER_LINK  
                                                     WHERE REMINDER_HISTORY_ID ={0} ", iReminderHistoryID);

				SqlDataReader dr = cmd.ExecuteReader();

				while (dr.Read()) 
				{
                    m_Items.Add(new ReminderUserLinkHistory((int)dr.GetSqlInt32(0), m_UserContextID));
				}
				dr.Close();

			}
			catch (Exception excp)
			{
                Debug.Trace(excp.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
            return m_Items.Count;
        }
    }
}
