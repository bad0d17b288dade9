using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils; // addded for the trace

namespace BeldeRen
{
	/// <summary>
	/// Collection of history records for a reminder.
	/// </summary>
	public class ReminderHistories:BaseCollection
	{
		// Fields 
		private int Reminder_ID;

		/// <summary>
		/// Indexer for the collection
		/// </summary>
		public ReminderHistory this[int index]
		{			
			get 
			{
				return(ReminderHistory)m_Items[index];
			}
		}

		public ReminderHistory ItemByID( string Name )
		{
			return(ReminderHistory) base.ItemByID(Name);
		}
			
		
		public ReminderHistory ItemByID( int ID )
		{
			return(ReminderHistory) base.ItemByID(ID);
		}

		/// <summary>
		/// With Preload set, the history list is read from the database immediately.
		/// </summary>
		public ReminderHistories( int ReminderID, int UserContextID, bool Preload ) : base(UserContextID)
		{
			Reminder_ID=ReminderID;
			if( Preload )
			{
				Load();
			}
		}

		/// <summary>
		/// Copies the current reminder into a new history record and adds it to the collection
		/// </summary>
		/// <returns>Returns the history record that was added to the collection</returns>
		public ReminderHistory Add()
		{
			// Create and set up the connection
			SqlConnection con = new SqlConnection();
			con.ConnectionString=Globals.ConnectionString;
			SqlCommand dbComm = new SqlCommand();
			dbComm.Connection=con;
			// Opened outside the try, so a connection failure propagates to the caller.
			con.Open();

			// save a copy in history 

			int HistoryID=0;

			try
			{
				string SQLString;

				// Copy data to history 
				SQLString="INSERT INTO REMINDER_HISTORY (NAME, DESCRIPTION, REMINDER_ID, COMPONENT_ID, HEADING_ID, INSPECTION_ID, PROJECT_ID, ALARM_TIME, DUE_DATE,"; 
				SQLString+=" REPEAT_INTERVAL_DAYS, COMPLETED, ROLE_ID, USER_ID, CREATOR_ID, CREATE_DATE, ACCEPTANCE, STATUS, NOTES, ATTACHMENT, PENALTY, PERCENTAGE_COMP, RELATIVE_DAYS,RELATIVE_ALARM_DAYS, UPDATE_DATE, UPDATE_USER_ID, ";
				SQLString+=" CONTRACT_RELATED, VENDOR_ROLE_ID, VENDOR_ID, ISPUBLIC, LAST_SENT ) ";
				SQLString+="(SELECT NAME, DESCRIPTION, REMINDER_ID, COMPONENT_ID, HEADING_ID, INSPECTION_ID, PROJECT_ID, ALARM_TIME , DUE_DATE,";
				SQLString+=" REPEAT_INTERVAL_DAYS, COMPLETED, ROLE_ID, USER_ID, CREATOR_ID, CREATE_DATE, ACCEPTANCE, STATUS, NOTES, ATTACHMENT, PENALTY, PERCENTAGE_COMP, RELATIVE_DAYS,RELATIVE_ALARM_DAYS, UPDATE_DATE, UPDATE_USER_ID , ";
				SQLString+=" CONTRACT_RELATED, VENDOR_ROLE_ID, VENDOR_ID, ISPUBLIC, LAST_SENT ";
				// Copies the reminder's current row in a single INSERT…SELECT. The column lists on
				// both sides must stay in the same order.
				SQLString+=" FROM REMINDER WHERE REMINDER_ID = " + this.Reminder_ID + ")";
				dbComm.CommandText = SQLString;
				dbComm.ExecuteNonQuery();

				// The new history id is the identity of this insert.
				SQLString = "SELECT @@IDENTITY AS MAXVAL";
				dbComm.CommandText = SQLString;
				HistoryID=  System.Convert.ToInt32(dbComm.ExecuteScalar().ToString());
				// Added under the name "New Reminder", not the reminder's own name, until the list
				// is reloaded.
				m_Items.Add(new ReminderHistory(HistoryID , "New Reminder"));
			}
			catch(Exception ex)
			{
				// Errors are kept in m_StatusMessage and not thrown. In that case nothing is
				// added, and the method returns the previous last item or null.
				this.m_StatusMessage = dbComm.CommandText + " " + ex;
			}
			finally
			{
				con.Close();
				con.Dispose();
			}
			// end copy in history

			// copy the linked records in the history tables ..
			if(HistoryID>0)
			{
				// User links are copied only after a history row exists, using a separate load
				// that runs after this connection is closed.
				ReminderUserLinkList RemUserLink = new ReminderUserLinkList(this.m_UserContextID, this.Reminder_ID, true);
				foreach(ReminderUserLink o in RemUserLink)
				{
					o.Copy(HistoryID);
				}
			}// end copy in history

			return m_Items.Count>0 ? (ReminderHistory)m_Items[m_Items.Count-1] : null;
		}

		/// <summary>
		/// Load from the database all the history records for the reminder
		/// </summary>				
		public int Load()
		{	
			// Empty the list
			Clear();
			
			SqlCommand comm = new SqlCommand();
			
			try
			{
				comm.Connection =  new SqlConnection();
				comm.Connection.ConnectionString = Globals.ConnectionString;
				comm.Connection.Open();                   
				// Newest history first.
				comm.CommandText = string.Format("SELECT REMINDER_HISTORY_ID, NAME FROM REMINDER_HISTORY WHERE REMINDER_ID={0} ORDER BY UPDATE_DATE DESC", Reminder_ID);
				SqlDataReader dr = comm.ExecuteReader();
				
				while (dr.Read())
				{
					m_Items.Add(new ReminderHistory((int)dr.GetSqlInt32(0), dr.GetString(1)));
				}

				dr.Close();
				dr = null;
			}
			catch(Exception ex)
			{
				// Errors are only traced, so the returned count may be 0 or partial.
				Debug.Trace(ex.Message);
			}
			finally
			{
				comm.Connection.Close();
				comm = null;
			}
			return m_Items.Count;
		}		
	}
}
