/*
 * Keeps an in-memory list of rows from EXEC_SUMMARY_HISTORY and creates new history rows by
 * copying a row of EXEC_SUMMARY into that table. Load and Load(int) clear the list and refill it
 * with every history row for one TRACKID. Each item carries the history id, with UPDATE_USER_ID as
 * its name. AddExecSummaryHistory and Add first insert the copy in the database, then read back
 * the new identity and append a matching item. Each method opens its own connection from
 * Globals.ConnectionString and rethrows failures with the SQL text as the message.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;




namespace BeldeRen
{
	public class ExecSummaryHistories : BaseCollection
	{
		/// <summary>
		/// Set by Load(int) and read by Add, which matches it against EXEC_SUMMARY_ID.
		/// </summary>
		private int TrackID;
		/// <summary>
		/// Set only through setTrackID and read only by the parameterless Load; Load(int) leaves it
		/// alone.
		/// </summary>
		private int trackID;
		/// <summary>
		/// Casts the item the base list holds at that position.
		/// </summary>
		public ExecSummaryHistory this[int index]
		{
			get
			{
				return ((ExecSummaryHistory)m_Items[index]);
			}
		}

		/// <summary>
		/// Both overloads pass the lookup to BaseCollection and only cast the result.
		/// </summary>
		public ExecSummaryHistory ItemByID(string Name)
		{
			return (ExecSummaryHistory)base.ItemByID(Name);
		}
		public ExecSummaryHistory ItemByID(int ID)
		{
			return (ExecSummaryHistory)base.ItemByID(ID);
		}
		
		public ExecSummaryHistories() 
		{

		}
		/// <summary>
		/// Copies the listed columns, HEADING_ID and DESCRIPTION included, from the EXEC_SUMMARY
		/// row with the summary's ID into a new history row. It then appends an item named after
		/// the summary and linked to this collection, so that item's RollBack can read
		/// ContextUserID.
		/// </summary>
		public ExecSummaryHistory AddExecSummaryHistory(ExecSummary oExecSummary)
		{
			
			SqlConnection connection = new SqlConnection();
			connection.ConnectionString = Globals.ConnectionString;

			SqlCommand command = new SqlCommand(); 
			command.Connection = connection;
			connection.Open();
			try
			{
				command.CommandText = String.Format("INSERT INTO EXEC_SUMMARY_HISTORY (TRACKID, PROJECT_ID, HEADING_ID, VERSION_ID,UPDATE_TIME,UPDATE_USER_ID, DESCRIPTION, TENDER_PROCESS, REVIEW, CLARIFIED, FINAL_RESULT, RECOMMENDATION) " +
					" SELECT TRACKID , PROJECT_ID, HEADING_ID, VERSION_ID, UPDATE_TIME, UPDATE_USER_ID, DESCRIPTION, TENDER_PROCESS, REVIEW, CLARIFIED, FINAL_RESULT, RECOMMENDATION FROM EXEC_SUMMARY WHERE EXEC_SUMMARY_ID = {0}", oExecSummary.ID);
				command.ExecuteNonQuery();
				// The last identity value generated on this connection is taken as the id of the row just
				// inserted.
				command.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iID = Convert.ToInt32(command.ExecuteScalar().ToString());
  
				m_Items.Add(new ExecSummaryHistory(iID,oExecSummary.Name,this));
			}
			catch (Exception e)
			{
				// The wrapper's message is the SQL of the step that failed, either the insert or
				// the identity query, and the original error is kept as the inner exception.
				throw new Exception(command.CommandText,e);
			}
			connection.Close();
			command = null;
			connection = null;

			// An item was just appended, so this returns that new item.
			if(m_Items.Count > 0)
				return (ExecSummaryHistory)m_Items[m_Items.Count - 1];
			else
				return null;
		}
		
		/// <summary>
		/// Does the same copy as AddExecSummaryHistory without HEADING_ID and DESCRIPTION, matched
		/// on the TrackID field that Load(int) stored. The appended item has an empty name and no
		/// owning collection.
		/// </summary>
		public ExecSummaryHistory Add()
		{
			
			SqlConnection connection = new SqlConnection();
			connection.ConnectionString = Globals.ConnectionString;

			SqlCommand command = new SqlCommand(); 
			command.Connection = connection;
			connection.Open();
			try
			{
				command.CommandText = String.Format("INSERT INTO EXEC_SUMMARY_HISTORY (TRACKID, PROJECT_ID, VERSION_ID,UPDATE_TIME,UPDATE_USER_ID, TENDER_PROCESS, REVIEW, CLARIFIED, FINAL_RESULT, RECOMMENDATION) " +
					" SELECT TRACKID , PROJECT_ID, VERSION_ID, UPDATE_TIME, UPDATE_USER_ID, TENDER_PROCESS, REVIEW, CLARIFIED, FINAL_RESULT, RECOMMENDATION FROM EXEC_SUMMARY WHERE EXEC_SUMMARY_ID = {0}", TrackID);
				command.ExecuteNonQuery();
				command.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iID = Convert.ToInt32(command.ExecuteScalar().ToString());
  
				m_Items.Add(new ExecSummaryHistory(iID,""));
			}
			catch (Exception e)
			{
				throw new Exception(command.CommandText, e);
			}
			connection.Close();
			command = null;
			connection = null;

			if(m_Items.Count > 0)
				return (ExecSummaryHistory)m_Items[m_Items.Count - 1];
			else
				return null;
		}

		/// <summary>
		/// Must be called before the parameterless Load, which loads nothing while this value is
		/// zero or negative.
		/// </summary>
		public void setTrackID(int id) 
		{
			this.trackID = id;
		}

		/// <summary>
		/// Returns the item count. When trackID is not above zero, no query runs, the list stays
		/// empty and 0 is returned.
		/// </summary>
		public int Load()
		{
			base.Clear();

			SqlCommand command = new SqlCommand(); 
			
			try
			{

				command.Connection = new SqlConnection();
				command.Connection.ConnectionString = Globals.ConnectionString;
				command.Connection.Open();
				if(trackID > 0)
				{
					command.CommandText = String.Format("SELECT TOP 100 PERCENT EXEC_SUMMARY_HISTORY_ID,UPDATE_USER_ID, UPDATE_TIME FROM EXEC_SUMMARY_HISTORY WHERE TRACKID = {0}", trackID);
					SqlDataReader attributes = command.ExecuteReader();
									
					
					while (attributes.Read())
					{
						// UPDATE_USER_ID becomes the item's name as a decimal string, so user 42
						// gives "42". UPDATE_TIME is selected but never read.
						m_Items.Add(new ExecSummaryHistory(attributes.GetInt32(0),attributes.GetInt32(1).ToString(),this));
					}
					attributes.Close ();
				}
			}			
			catch (Exception e)
			{
				throw new Exception(command.CommandText, e);
			}
			finally
			{
				// Runs on success and on failure, so the connection opened in the try is closed
				// either way.
				command.Connection.Close();
				command = null;
			}

			return m_Items.Count;
		}

		/// <summary>
		/// Unlike Load(), this queries even for zero or negative ids. It also records the id in the
		/// TrackID field for a later Add.
		/// </summary>
		public int Load(int TrackID)
		{
			base.Clear();

			SqlCommand command = new SqlCommand(); 
			this.TrackID = TrackID;
			try
			{

				command.Connection = new SqlConnection();
				command.Connection.ConnectionString = Globals.ConnectionString;
				command.Connection.Open();

                command.CommandText = String.Format("SELECT TOP 100 PERCENT EXEC_SUMMARY_HISTORY_ID, UPDATE_USER_ID, UPDATE_TIME FROM EXEC_SUMMARY_HISTORY" +" WHERE TRACKID = {0}",TrackID);
				SqlDataReader attributes = command.ExecuteReader();
									
				while (attributes.Read())
				{
					// GetSqlInt32 cast to int gives the same value as GetInt32 for a non-null id.
					m_Items.Add(new ExecSummaryHistory((int)attributes.GetSqlInt32(0), attributes.GetInt32(1).ToString(), this));
				}
				attributes.Close ();
			
			}			
			catch (Exception e)
			{
				throw new Exception(command.CommandText,e);
			}
			finally
			{
				command.Connection.Close();
				command = null;
			}

			return m_Items.Count;
		}
	}
}
