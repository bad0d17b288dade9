/*
 * Keeps an in-memory list of ITEM_TYPE rows and writes changes straight to the database, with each
 * call opening and closing its own connection. The constructor fills the list once through Load,
 * Add inserts a row and appends the matching ItemType, isRemoveable decides whether a type may go,
 * and Remove deletes by ID. Errors raised inside the try blocks of Add, isRemoveable and Remove
 * land in m_StatusMessage, while Load only traces them.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class ItemTypeList: BaseCollection
	{
		public ItemType this[int index]
		{
			get { return (ItemType) m_Items[index]; }
		}

		public ItemType ItemByID(string Name)
		{
			return (ItemType) base.ItemByID(Name);
		}

		public ItemType ItemByID(int ID)
		{
			return (ItemType) base.ItemByID(ID);
		}
		 
		public ItemTypeList()
		{
            this.Load();
		}
        
		/// <summary>
		/// Rebuilds the list from every ITEM_TYPE row. Any exception is only traced, so a failed
		/// query leaves the list empty or holding the rows read before the failure, and the
		/// returned count reflects that.
		/// </summary>
		private int Load()
		{
			Clear();

			SqlCommand dbCommand  = new SqlCommand();
			
			try 
			{
				dbCommand.Connection = new SqlConnection();
				dbCommand.Connection.ConnectionString = Globals.ConnectionString;
				dbCommand.Connection.Open();

				dbCommand.CommandText = string.Format("SELECT TOP 100 PERCENT ITEM_TYPE_ID,NAME FROM ITEM_TYPE");
				SqlDataReader dbRead = dbCommand.ExecuteReader();
				while (dbRead.Read())
				{
                    m_Items.Add(new ItemType((int)dbRead.GetSqlInt32(0), (string)dbRead.GetSqlString(1)));
				}
				dbRead.Close();
			}
			catch(Exception err)
			{
                Debug.Trace(err.Message);
			}
			finally
			{
				dbCommand.Connection.Close();
				dbCommand = null;     
			}

			return m_Items.Count;
		}

		/// <summary>
		/// Inserts a row named with the localized default text. The new ID is the insert's identity,
		/// read right after the insert. If the insert fails, null is returned.
		/// </summary>
		public ItemType Add()
		{
			SqlConnection dbConnection =  new SqlConnection();
			dbConnection.ConnectionString = Globals.ConnectionString;
			
			SqlCommand dbCommand  = new SqlCommand();
			dbCommand.Connection = dbConnection;
			
			dbConnection.Open();

			try 
			{
                // Doubling single quotes keeps the localized name from ending the SQL string
                // literal early.
                dbCommand.CommandText = "INSERT INTO ITEM_TYPE (NAME) VALUES('" + Globals.GetBasePageString("ItemType.New").Replace("'", "''")+ "')";
				dbCommand.ExecuteNonQuery();
				// Kept on the same open connection, because closing it between the two commands
				// would lose the session value that @@IDENTITY depends on.
				dbCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iNewID = Convert.ToInt32(dbCommand.ExecuteScalar().ToString());
                // The cached item gets the unescaped text, which is the value the database now
                // stores.
                m_Items.Add(new ItemType(iNewID, Globals.GetBasePageString("ItemType.New")));
			}
			catch (Exception err)
			{
				m_StatusMessage = err.Message + ": " + dbCommand.CommandText;
				dbConnection.Close();
				return null;
			}
			
			dbConnection.Close();
			
			dbCommand = null;
			dbConnection = null;

			// After a successful insert the new item is the last element, since it was just
			// appended.
			if (m_Items.Count > 0)
			{
				return (ItemType)m_Items[m_Items.Count-1];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns true only when more than one type exists and no PROJECT row uses this ID. With a
		/// single type the answer is false at once. With several types and 2 projects using the ID,
		/// iReturn is 2, so the answer is false. If either query throws, iReturn stays -1 and the
		/// answer is false.
		/// </summary>
		public bool isRemoveable(int iID)
		{
            int iReturn = -1;

            SqlConnection dbConnection = new SqlConnection();
            dbConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand dbCommand = new SqlCommand();
            dbCommand.Connection = dbConnection;
            dbConnection.Open();

            try
            {
                dbCommand.CommandText = "SELECT COUNT(ITEM_TYPE_ID) FROM ITEM_TYPE";
                int iTypes = Convert.ToInt32(dbCommand.ExecuteScalar());
                
                if (iTypes == 1)
                {
                    dbConnection.Close();
                    return false;
                }
                
                dbCommand.CommandText = string.Format("SELECT COUNT(ITEM_TYPE_ID) FROM PROJECT WHERE ITEM_TYPE_ID = {0}", iID.ToString());
                iReturn = Convert.ToInt32(dbCommand.ExecuteScalar());
            }
            catch (Exception err)
            {
                m_StatusMessage = err.Message + " " + dbCommand.CommandText;
            }

            dbConnection.Close();   
            dbCommand = null;
            dbConnection = null;

            if (iReturn == 0) 
                return true;
            else
                return false;
		}

		/// <summary>
		/// Deletes the row with this ID. When exactly one row is deleted, the whole cached list is
		/// cleared rather than pruned; Load is private and runs only from the constructor, so fresh
		/// contents need a new ItemTypeList. Zero rows or an error leave a message in
		/// m_StatusMessage.
		/// </summary>
		public void Remove(int iID)
		{
			SqlConnection dbConnection =  new SqlConnection();
			dbConnection.ConnectionString = Globals.ConnectionString;
			
			SqlCommand dbCommand  = new SqlCommand();
			dbCommand.Connection = dbConnection;
			
			dbConnection.Open();

			try 
			{
				dbCommand.CommandText = "DELETE FROM ITEM_TYPE WHERE(ITEM_TYPE_ID = " + iID.ToString() + ")";
				int rowCount = dbCommand.ExecuteNonQuery();
				if (rowCount == 1)
                {
                    this.Clear();
                }
				else
				{
					m_StatusMessage = Convert.ToString(HttpContext.GetGlobalResourceObject("BasePage","AttchmentGroupNotRemove")) + " " + iID;
				}
			}
			catch (Exception err)
			{
				m_StatusMessage = err.Message + ": " + dbCommand.CommandText;
			}		
 
			
            dbConnection.Close();
            
            dbCommand = null;
			dbConnection = null;
		} 
	}

}
