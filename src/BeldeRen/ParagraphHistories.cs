/*
 * Keeps a list of paragraph history records from PARAGRAPH_HISTORY and creates new ones by copying
 * a PARAGRAPH row. Load(int) clears the list, stores the track ID and reads that track's history
 * rows. Add then uses the stored ID to find the PARAGRAPH row by PARAGRAPH_ID, snapshot it into
 * PARAGRAPH_HISTORY and append the new item. Load(int) must therefore run before Add; until it
 * does, the track ID is zero and Add returns null. Load() reads every history row, does not change
 * the track ID, and records failures in the status message instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class ParagraphHistories : BeldeRen.BaseClasses.BaseCollection
	{ 
		public			ParagraphHistory this[int index] { get { return (ParagraphHistory)this.m_Items[index]; } }
		public			ParagraphHistory ItemByID(string Name) { return (ParagraphHistory)base.ItemByID(Name); }
		public			ParagraphHistory ItemByID(int ID) { return (ParagraphHistory)base.ItemByID(ID); }

		/// <summary>
		/// Set only by Load(int). While it is zero, Add inserts nothing and returns null.
		/// </summary>
		private		int TrackID;

		public ParagraphHistories() 
		{
		}


		/// <summary>
		/// Inserts a copy of the PARAGRAPH row whose PARAGRAPH_ID equals TrackID, taking the listed
		/// columns one for one. It then appends an item for the new row with an empty name and no
		/// parent collection. Returns null when no track is set or when no row matched.
		/// </summary>
		public ParagraphHistory Add() 
		
		{
			if (TrackID!=0)
			{
				SqlConnection DBConn = new SqlConnection();
				DBConn.ConnectionString = Globals.ConnectionString;
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = DBConn;
				ParagraphHistory added = null;
				DBConn.Open();
				try 
				{
					cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_HISTORY (TRACKID, NAME, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, UPDATE_USER_ID, VERSION_ID, FREQUENCY_ID, EDITABLE, PROJECT_ID, PARAGRAPH_STATUS_ID, UPDATE_TIME, COST_TO, TIME_TO, CUSTOM1,CUSTOM2, CUSTOM3, CUSTOM4, CUSTOM5, CUSTOM6, CUSTOM7, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID) SELECT TRACKID, NAME, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, UPDATE_USER_ID, VERSION_ID, FREQUENCY_ID, EDITABLE, PROJECT_ID, PARAGRAPH_STATUS_ID, UPDATE_TIME, COST_TO, TIME_TO, CUSTOM1,CUSTOM2, CUSTOM3, CUSTOM4, CUSTOM5, CUSTOM6, CUSTOM7, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID FROM PARAGRAPH WHERE PARAGRAPH_ID = {0}", TrackID);
					// If no paragraph matched, nothing was inserted and no item is added.
					if (cmd.ExecuteNonQuery() > 0)
					{
						// The new history ID is this insert's identity, read on the same connection.
						cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
						int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
						added = new ParagraphHistory(iID,"");
						m_Items.Add(added);
					}
				} 
				catch(Exception Ex)
				{
                    // Rethrows with the SQL text that was running as the message and the original
                    // error as the inner exception.
                    throw new Exception(cmd.CommandText,Ex);
				}
				DBConn.Close();

				cmd = null;
				DBConn = null;
				return added;
			}
			return null;
		}


		/// <summary>
		/// The parameter hides the field, so the field is set through this. Reads ID and name for
		/// each history row of the track and returns the count. Failures are rethrown with the SQL
		/// text.
		/// </summary>
		public int Load (int TrackID) 
		{
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			this.TrackID = TrackID;
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open(); 
				// TOP 100 PERCENT does not limit the rows. With no ORDER BY, rows come in whatever
				// order the server returns them.
				sqlCommand.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_HISTORY_ID, NAME FROM PARAGRAPH_HISTORY WHERE TRACKID = {0}", TrackID); 
				SqlDataReader registry = sqlCommand.ExecuteReader();
				while(registry.Read())
				{
					// Items loaded here keep a reference back to this collection, unlike the ones
					// Add creates.
					m_Items.Add(new ParagraphHistory(registry.GetSqlInt32(0).Value, registry.GetString(1),this));
				}
				registry.Close();
			}
			catch (Exception Ex)
			{
				throw new Exception(sqlCommand.CommandText,Ex);
			}
			finally
			{
				sqlCommand.Connection.Close(); 
				sqlCommand = null;
			}
			return this.m_Items.Count;
		}


		/// <summary>
		/// A failure goes into m_StatusMessage, and the method returns the number of rows read
		/// before it.
		/// </summary>
		public int Load () 
		{
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open(); 
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT PARAGRAPH_HISTORY_ID, NAME FROM PARAGRAPH_HISTORY";
				SqlDataReader registry = sqlCommand.ExecuteReader();
				while(registry.Read())
				{
					m_Items.Add(new ParagraphHistory(registry.GetSqlInt32(0).Value, registry.GetString(1),this));
				}
				registry.Close();
			}
			catch (Exception objException)
			{
				m_StatusMessage = objException.Message;
			}
			finally
			{
				sqlCommand.Connection.Close(); 
				sqlCommand = null;
			}
			return m_Items.Count;
		}
	}
}
