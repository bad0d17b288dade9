/*
 * Keeps an in-memory list of FREQUENCY rows (ID and name) and wraps the SQL Server statements that
 * fill it, extend it and delete from it. The parameterless constructor fills the list at once
 * through Load, while the constructor taking an Application only stores it and leaves the list
 * empty. Add appends the row it inserts, but Remove clears the whole list after a successful
 * delete, so the list stays empty until Load runs again. Every method opens and closes its own
 * connection built from Globals.ConnectionString.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	/// Collection of frequencies.
	/// </summary>
	public class Frequencies : BaseCollection
	{
		/// <summary>
		/// Set only by the constructor that takes an Application; null otherwise.
		/// </summary>
		internal Application freq_Application = null;

		public Frequency this[int index]
		{
			get{return (Frequency)m_Items[index];}
		}
		public Frequency ItemByID(string Name)
		{
			return (Frequency)base.ItemByID(Name);
		}

		public Frequency ItemByID(int ID)
		{
			return (Frequency)base.ItemByID(ID);
		}

		public Frequencies()
		{
			Load();
		}

		public Frequencies(Application app)
		{
			this.freq_Application = app;
		}

		/// <summary>
		/// Returns the number of rows held afterwards; a database error is only traced and leaves
		/// the rows read before it, possibly none, because the list was cleared first.
		/// </summary>
		internal int Load()
		{
			Clear();
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				cmd.CommandText = "SELECT TOP 100 PERCENT FREQUENCY_ID, NAME FROM FREQUENCY";
				SqlDataReader dr = cmd.ExecuteReader();
				
				while (dr.Read())
				{
					// Column 0 is read as SqlInt32 and cast, so a NULL ID throws, ends the loop
					// and lands in the catch.
					m_Items.Add(new Frequency((int)dr.GetSqlInt32(0), dr.GetString(1)));
				}
				dr.Close();

			}
			catch(Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}

		public Frequency Add()
		{
			// Creating connection and command objects
			SqlConnection cnn = new SqlConnection();
			cnn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cnn;
			cnn.Open();

			// Execute command
			try
			{
				// Single quotes in the localized default name are doubled so the text stays one
				// SQL string literal.
				cmd.CommandText = "INSERT INTO FREQUENCY (NAME) VALUES('" + Globals.GetBasePageString("Frequency.New").ToString().Replace("'","''") + "')";
				cmd.ExecuteNonQuery();

				// @@IDENTITY is read on the same open connection right after the insert to get the
				// new row's ID.
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

				m_Items.Add(new Frequency(iID, Globals.GetBasePageString("Frequency.New").ToString()));
			}
			catch(Exception e)
			{
				Debug.Trace(cmd.CommandText);
				Debug.Trace(e.Message);
				cnn.Close();
				return null;
			}

			cnn.Close();
			cmd = null; cnn = null;

			// After a failed insert null was returned above.
			if (m_Items.Count > 0)
				return (Frequency)m_Items[m_Items.Count - 1];
			else
				return null;
		}

		/// <summary>
		/// Returns true only when both count queries succeed and no PARAGRAPH or PARAGRAPH_HISTORY
		/// row refers to the ID; for example ID 9 with 0 and 0 rows gives 0 + 0 = 0 and true, while
		/// 2 paragraph rows give false.
		/// </summary>
		public bool isRemoveable(int iID)
		{
			int iCountParagraph = -1;
			int iCountParagraphHis = -1;
			// Creating connection and command objects
			SqlConnection cnn = new SqlConnection();
			cnn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cnn;
			cnn.Open();

			// Execute command
			try
			{
				cmd.CommandText = "SELECT COUNT(FREQUENCY_ID) FROM FREQUENCY";
				int i = Convert.ToInt32(cmd.ExecuteScalar());

                // IDs below 7 are never removable, whatever their reference counts.
                if (iID < 7)
                {
                    cnn.Close();
                    return false;
                }

				cmd.CommandText = string.Format("SELECT COUNT(PARAGRAPH_ID) FROM PARAGRAPH WHERE FREQUENCY_ID = {0}",iID.ToString());
				iCountParagraph = Convert.ToInt32(cmd.ExecuteScalar());

				cmd.CommandText = string.Format("SELECT COUNT(PARAGRAPH_HISTORY_ID) FROM PARAGRAPH_HISTORY WHERE FREQUENCY_ID = {0}",iID.ToString());
                iCountParagraphHis = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch(Exception e)
			{
				Debug.Trace(cmd.CommandText);
				Debug.Trace(e.Message);
				iCountParagraph = -1;
			}

			cnn.Close();
			cmd = null; 
			cnn = null;

			// Both counts start at -1, and a failed query sets the first back to -1, so the sum
			// is -2 and the result is false.
			return ((iCountParagraph + iCountParagraphHis) == 0);
		}

		public void Remove(int iID)
		{
			// Creating connection and command objects
			SqlConnection cnn = new SqlConnection();
			cnn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cnn;
			cnn.Open();
			// Execute command
			try
			{
				cmd.CommandText = "DELETE FROM FREQUENCY WHERE(FREQUENCY_ID = " + iID.ToString() + ")";

				int i = cmd.ExecuteNonQuery();
				// Exactly one deleted row empties the list; any other count leaves the list as it
				// was and sets m_StatusMessage with the ID appended.
				if(i == 1)
					Clear();
				else
					m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
			}
			catch(Exception e)
			{
				Debug.Trace(cmd.CommandText);
				Debug.Trace(e.Message);
			}

			cnn.Close();
			cmd = null; 
			cnn = null;
		}
	}
}
