using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen {
	/// <summary>
	/// Every punch list in the table, loaded when the collection is built.
	/// </summary>
	public class PunchLists : BaseCollection {
		public new PunchList this[int index] {
			get { return (PunchList) m_Items[index]; }
		}
		public new PunchList ItemByID(string Name) {
			return (PunchList) base.ItemByID(Name);
		}
		public new PunchList ItemByID(int ID) {
			return (PunchList) base.ItemByID(ID);
		}
		public PunchLists() {
			Load();
		}

		/// <summary>
		/// Errors are traced, not thrown, so a failed load leaves a partial or empty list.
		/// </summary>
		public int Load() {
			//	clear existing item list from memory
			base.Clear();
			//	load data from the database
			SqlCommand cmd = new SqlCommand();
			try {
				//	open the connection
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				//	build the sql select query
				cmd.CommandText = "SELECT TOP 100 PERCENT PUNCHLIST_ID, NAME FROM PUNCHLIST";

				//	create the datareader
				SqlDataReader myReader = cmd.ExecuteReader();

				//	iterate through the records
				while (myReader.Read()) {

					//	add a new of this object into the memory
					//	get the required parameters and fill them in
					m_Items.Add(new PunchList(
						(int) myReader.GetSqlInt32(0),
						myReader.GetString(1)));
				}

				//	remember to close the reader
				myReader.Close();
			}
			catch (Exception ex) {
				Debug.Trace(ex.Message);
			}
			finally {
				cmd.Connection.Close();
				cmd = null;
			}
			//	return the number of items loaded
			return m_Items.Count;
		}

		/// <summary>
		/// On failure the error is traced, and null is returned.
		/// </summary>
		public PunchList Add() {
			//	insert a new item into the database 
			//	use this when the object is being created
			//
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();

			try {
				cmd.CommandText = "INSERT INTO PUNCHLIST (NAME) VALUES ('" +
					Globals.GetBasePageString("PunchList.New").Replace("'", "''") +	"')";
				cmd.ExecuteNonQuery();
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int I = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				m_Items.Add(new PunchList(I, Globals.GetBasePageString("PunchList.New")));
			}
			catch (Exception ex) {
				Debug.Trace(cmd.CommandText);
				Debug.Trace(ex.Message);
				conn.Close();
				return null;
			}

			conn.Close();
			cmd = null;
			conn = null;

			if (m_Items.Count > 0)
				return (PunchList) m_Items[m_Items.Count - 1];
			else
				return null; ;
		}
		/// <summary>
		/// The counts start at -1 so that a failed query never adds up to zero. A failure sets the
		/// first count back to -1, so -1 + -1 = -2 gives false even when the first query had found
		/// 1 and the second failed.
		/// </summary>
		public bool isRemoveable(int iID) {
			int iInspectionCount = -1;
			int iInspectionHistoryCount = -1;
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();

			try {
				cmd.CommandText = "SELECT COUNT(INSPECTION_ID) FROM INSPECTION WHERE PUNCHLIST_ID = "
					+ iID.ToString();
				iInspectionCount = Convert.ToInt32(cmd.ExecuteScalar());
				cmd.CommandText = "SELECT COUNT(INSPECTION_HISTORY_ID) FROM INSPECTION_HISTORY WHERE PUNCHLIST_ID = "
					+ iID.ToString();
				iInspectionHistoryCount = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch (Exception ex) {
				Debug.Trace(cmd.CommandText);
				Debug.Trace(ex.Message);
				iInspectionCount = -1;
			}

			conn.Close();
			cmd = null;
			conn = null;

			return ((iInspectionCount + iInspectionHistoryCount) == 0 ? true : false);
		}
		/// <summary>
		/// Does not call isRemoveable itself, so check first when usage must block the delete.
		/// </summary>
		public void Remove(int iID) {
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();

			try {
				cmd.CommandText = "DELETE PUNCHLIST WHERE PUNCHLIST_ID = " + iID.ToString();
				int iRows = cmd.ExecuteNonQuery();
				// The list is cleared rather than reloaded, so call Load before reading it again.
				if (iRows == 1)
					base.Clear();
				else
					m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
			}
			catch (Exception ex) {
				Debug.Trace(cmd.CommandText);
				Debug.Trace(ex.Message);
			}

			conn.Close();
			cmd = null;
			conn = null;
			return;
		}
	}
}
