/*
 * Loads inspection items, or their history rows, from SQL Server into the inherited m_Items list,
 * and adds or deletes items. Each load method clears the list and opens its own connection. It
 * reads only the first column of each row as an item ID and returns the resulting count. Most
 * queries switch between INSPECTION_ITEM and INSPECTION_ITEM_HISTORY on m_IsHistory. The fields
 * set by the constructors and LoadByProjectID decide which rows a load selects and which
 * inspection and project Add writes, so they must be set before Add.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class InspectionItemList : BaseCollection
	{
		#region Properties
		/// <summary>
		/// Inspection whose items are read by Load and LoadOnlyUncompleted when not in history
		/// mode; Add also writes it as INSPECTION_ID.
		/// </summary>
		int m_InspectionID;
		/// <summary>
		/// Set only by LoadByProjectID and written by Add as PROJECT_ID, so it stays 0 until a
		/// project load has run.
		/// </summary>
		int m_ProjectID;
		/// <summary>
		/// Used as the TRACKID for the history queries in Load and LoadOnlyUncompleted.
		/// </summary>
		int m_InspectionItemID;
		/// <summary>
		/// When true, loads read INSPECTION_ITEM_HISTORY newest first and skip the trailing -1
		/// item; LoadHistory sets it and nothing clears it.
		/// </summary>
		bool m_IsHistory;
		#endregion

		#region Constructor
		/// <summary>
		/// m_IsHistory stays false, so this loads the live items of the inspection plus the
		/// trailing -1 item.
		/// </summary>
		public InspectionItemList(int iInspectionID, int iUserContextID)
		{
 			m_InspectionID = iInspectionID;
			m_UserContextID = iUserContextID;
 			Load();
		}
		/// <summary>
		/// Loads nothing, so the caller must run one of the public load methods; m_IsHistory stays
		/// false.
		/// </summary>
		public InspectionItemList(int iUserContextID)
		{
			m_UserContextID = iUserContextID;
		}
		
		public InspectionItemList(int iInspectionID, int iUserContextID, bool OnlyUncompleted, bool isHistory)
		{
			m_IsHistory = isHistory;
			m_InspectionID = iInspectionID;
			// The one ID serves as INSPECTION_ID for live rows and as TRACKID for history rows, so
			// isHistory decides which table it matches.
			m_InspectionItemID = iInspectionID;
			m_UserContextID = iUserContextID;
			// OnlyUncompleted adds COMPLETED <> 1 only in live mode; in history mode both branches
			// run the same history query.
			if(OnlyUncompleted)
				LoadOnlyUncompleted();
			else
				Load();
		}

		/// <summary>
		/// With isHistory true, this loads the history rows whose TRACKID is inspectionItemID;
		/// m_InspectionID is left at 0 for a live load.
		/// </summary>
		public InspectionItemList(int inspectionItemID, int iUserContextID, bool isHistory)
		{
			m_IsHistory = isHistory;
			m_InspectionItemID = inspectionItemID;
			m_UserContextID = iUserContextID;
			Load();
		}
		#endregion

		#region Indexer
		/// <summary>
		/// Casts the stored element, so an element that is not an InspectionItem throws
		/// InvalidCastException.
		/// </summary>
		public new InspectionItem this[int index]
		{
			get { return (InspectionItem)m_Items[index]; }
		}
		#endregion

		#region Data Access
		/// <summary>
		/// Works like Load, but in live mode it keeps only rows with COMPLETED &lt;&gt; 1; under
		/// SQL comparison rules, rows with a NULL COMPLETED are excluded as well.
		/// </summary>
		private int LoadOnlyUncompleted()
		{
			Clear();
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection  = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				if(!this.m_IsHistory)
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_ID,DESCRIPTION FROM INSPECTION_ITEM WHERE INSPECTION_ID={0} AND COMPLETED <> 1", m_InspectionID);
				else
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_HISTORY_ID,DESCRIPTION FROM INSPECTION_ITEM_HISTORY WHERE TRACKID={0} ORDER BY UPDATE_DATE DESC", this.m_InspectionItemID);
				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					m_Items.Add(new InspectionItem(reader.GetSqlInt32(0).Value, "", this.m_IsHistory));
				}
				// In live mode an extra item with ID -1 is appended after the rows, so the count
				// is one more than the rows found; for example, 4 open items return 5.
				if(!this.m_IsHistory)
					m_Items.Add(new InspectionItem(-1, "", this.m_IsHistory));
				reader.Close();
			}
			catch(Exception ex)
			{
				// Errors are only traced, and the method still returns the count of the items
				// added before the failure.
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Restricts rows to oFilter.ProjectID and appends oFilter.Filter, whose text starts with "
		/// AND" when it is not empty; no -1 item is added here.
		/// </summary>
		public int LoadByFilter(InspectionListFilter oFilter )
		{
			Clear();
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection  = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				if(!this.m_IsHistory)
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_ID,DESCRIPTION FROM INSPECTION_ITEM WHERE PROJECT_ID = {0} {1}",oFilter.ProjectID, oFilter.Filter);
				else
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_HISTORY_ID,DESCRIPTION FROM INSPECTION_ITEM_HISTORY WHERE PROJECT_ID = {0} {1} ORDER BY UPDATE_DATE DESC",oFilter.ProjectID, oFilter.Filter);
				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
                    m_Items.Add(new InspectionItem(reader.GetSqlInt32(0).Value,"",this.m_IsHistory));
				}
				reader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// iProjectID is stored before the query runs, so a later Add writes this project even if
		/// the query fails.
		/// </summary>
		public int LoadByProjectID(int iProjectID )
		{
			Clear();
			m_ProjectID = iProjectID;
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection  = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				if(!this.m_IsHistory)
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_ID,DESCRIPTION FROM INSPECTION_ITEM WHERE PROJECT_ID = {0}",iProjectID);
				else
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_HISTORY_ID,DESCRIPTION FROM INSPECTION_ITEM_HISTORY WHERE PROJECT_ID = {0} ORDER BY UPDATE_DATE DESC",iProjectID);
				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					m_Items.Add(new InspectionItem(reader.GetSqlInt32(0).Value, "", this.m_IsHistory));
				}
				reader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Loads the history rows tracking iInspectionItemID, newest first, and always flags the
		/// items as history.
		/// </summary>
		public int LoadHistory(int iInspectionItemID )
		{
			Clear();
			// Stays true afterwards, so later loads on this instance also read history rows.
			this.m_IsHistory = true;
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection  = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_HISTORY_ID,DESCRIPTION FROM INSPECTION_ITEM_HISTORY WHERE TRACKID={0} ORDER BY UPDATE_DATE DESC", iInspectionItemID);
				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					m_Items.Add(new InspectionItem(reader.GetSqlInt32(0).Value, "", true));
				}
				reader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Reads the items of m_InspectionID in live mode, or the history rows with TRACKID
		/// m_InspectionItemID in history mode.
		/// </summary>
		private int Load()
		{
			Clear();
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection  = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				if(!this.m_IsHistory)
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_ID,DESCRIPTION FROM INSPECTION_ITEM WHERE INSPECTION_ID={0}", m_InspectionID);
				else
					cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ITEM_HISTORY_ID,DESCRIPTION FROM INSPECTION_ITEM_HISTORY WHERE TRACKID={0} ORDER BY UPDATE_DATE DESC", this.m_InspectionItemID);
				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					m_Items.Add(new InspectionItem(reader.GetSqlInt32(0).Value, "", this.m_IsHistory));
				}
				if(!this.m_IsHistory)
					m_Items.Add(new InspectionItem(-1, "", this.m_IsHistory));
				reader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Joins INSPECTION and INSPECTION_ITEM to collect each item whose inspection has the given
		/// type; it always reads the live table, while m_IsHistory still sets the item flag and
		/// decides on the -1 item.
		/// </summary>
		public int LoadByInspectionType(int inspectionTypeID)
		{
			Clear();
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection  = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				StringBuilder sb = new StringBuilder();
				sb.Append("SELECT B.INSPECTION_ITEM_ID FROM INSPECTION A,INSPECTION_ITEM B");
				sb.Append(" WHERE A.INSPECTION_ID=B.INSPECTION_ID AND A.INSPECTION_TYPE_ID={0}");
				cmd.CommandText = string.Format(sb.ToString(), inspectionTypeID);

				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					m_Items.Add(new InspectionItem(reader.GetSqlInt32(0).Value, "", this.m_IsHistory));
				}
				if(!this.m_IsHistory)
					m_Items.Add(new InspectionItem(-1, "", this.m_IsHistory));
				reader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Inserts a row for m_InspectionID and m_ProjectID, with m_UserContextID as both updater
		/// and creator and Globals.SqlTimeZoneOffset placed into the SQL as the expression for both
		/// dates, then appends the new item and returns it.
		/// </summary>
		public InspectionItem Add()
		{
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			// The connection is opened outside the try, so a connection failure throws to the
			// caller instead of returning null.
			conn.Open();

			try 
			{
                cmd.CommandText = string.Format("INSERT INTO INSPECTION_ITEM (INSPECTION_ID,UPDDATE_USER_ID,UPDATE_DATE, CREATOR_ID, CREATED_DATE, PROJECT_ID) VALUES({0},{1}, " + Globals.SqlTimeZoneOffset + ", {1}, " + Globals.SqlTimeZoneOffset + ", {2}); SELECT SCOPE_IDENTITY()",m_InspectionID, m_UserContextID, m_ProjectID);

				// The new item's ID is the identity value generated by this insert.
				Int32 iMax = Convert.ToInt32(cmd.ExecuteScalar().ToString());

				// Uses the constructor without a history flag, unlike the load methods.
				m_Items.Add(new InspectionItem(iMax, ""));
			}
			catch(Exception ex)
			{
				// The command text is traced before the message so the failing INSERT can be seen
				// next to its error.
				Debug.Trace(cmd.CommandText);
				Debug.Trace(ex.Message);
				conn.Close();
				return null;
			}
			
			conn.Close();
			cmd = null;
			conn = null;

			// If the insert fails, null is returned above.
			if(m_Items.Count > 0)
			{
				// Add appends at the end, so the last element is the item just inserted.
				return (InspectionItem)m_Items[m_Items.Count - 1];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Deletes one item and its linked rows from the database; the in-memory list is left
		/// unchanged.
		/// </summary>
		public void Remove(int inspectionItemID)
		{
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();

			try 
			{
				// Link rows tied to the item's history go first, then the item's own links, then
				// its history rows, and finally the item, so link rows are removed before the rows
				// they name.
				string sql = "DELETE ITEM_PROPERTY_DATA_LINK ";
				sql += " WHERE INSPECTION_ITEM_HISTORY_ID IN (";
				sql +=	" SELECT INSPECTION_ITEM_HISTORY_ID FROM INSPECTION_ITEM_HISTORY WHERE TRACKID="+inspectionItemID.ToString()+")";
				cmd.CommandText = sql;
				cmd.ExecuteNonQuery();

				cmd.CommandText = string.Format("DELETE ITEM_PROPERTY_DATA_LINK WHERE INSPECTION_ITEM_ID={0}", inspectionItemID);
				cmd.ExecuteNonQuery();

				cmd.CommandText = string.Format("DELETE INSPECTION_ITEM_HISTORY WHERE TRACKID={0}", inspectionItemID);
				cmd.ExecuteNonQuery();

				cmd.CommandText = string.Format("DELETE INSPECTION_ITEM WHERE INSPECTION_ITEM_ID={0}", inspectionItemID);
				cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				// Each delete is its own statement, so when one fails the earlier deletes stay
				// applied; the rethrown exception carries the failing SQL as its message.
				throw new Exception(cmd.CommandText,ex);
			}
			finally
			{
				conn.Close();
			}
		}
		#endregion
	}
}
