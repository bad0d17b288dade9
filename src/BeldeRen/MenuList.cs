/*
 * Keeps the MENU rows of one interface as Menu objects and keeps the table and the list in step.
 * Load reads the menus of an interface, narrowed to a vendor when setVendor was called with zero
 * or more; the two-argument form also passes a role ID and this list to every Menu it builds. Add
 * inserts a placeholder row and appends it, and Remove deletes a row and empties the list. Each
 * call opens and closes its own connection; query errors are caught and go to Debug.Trace or
 * m_StatusMessage, but a failure to open the connection in Add or Remove reaches the caller.
 */
using System; 
using System.Data;
using System.Web;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// Summary description for MenuList.
    /// </summary>
	public class MenuList : BaseCollection 
	{
        //*****************************************

        //   Variables andconstructors

        //*****************************************
		int m_RoleID;
        /// <summary>
        /// Returns the item at index cast to Menu; both Load overloads and Add store only Menu
        /// objects here.
        /// </summary>
        public new Menu this[int index] 
        {
            get
            {
                return (Menu)m_Items[index];
            }
        }
        public new Menu ItemByID(string Name) 
        {
            return (Menu)base.ItemByID(Name);
        }
        public new Menu ItemByID(int ID) 
        {
            return (Menu)base.ItemByID(ID);
        }

        public MenuList(int iContextUserID) : base(iContextUserID) 
        { 
        }
		/// <summary>
		/// A value below zero means no vendor filter; Load adds a VENDOR condition only for zero or
		/// more, so setVendor must be called before Load to take effect.
		/// </summary>
		private int vendor = -1;

		public void setVendor(int i) { vendor = i; }

		/// <summary>
		/// Holds the interface ID of the latest Load call; both overloads set it before querying.
		/// </summary>
		public int interface_ID;

		/// <summary>
		/// Replaces the list with the menus of one interface and returns how many were read. Clear
		/// runs first, so after a failed query the list is empty or partly filled and the count
		/// reflects that; the error only goes to Debug.Trace. With vendor 7 and interface 3 the
		/// filter is VENDOR = 7 AND INTERFACE_ID = 3.
		/// </summary>
		internal int Load(int interfaceID) 
		{
			interface_ID = interfaceID;

			Clear();
            SqlCommand command = new SqlCommand();

            try
            {
  
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();

				SqlDataReader reader;

				if (vendor < 0)
					command.CommandText = @"SELECT TOP 100 PERCENT MENU_ID, NAME FROM MENU WHERE INTERFACE_ID = " + interfaceID;
				else
					command.CommandText = @"SELECT TOP 100 PERCENT MENU_ID, NAME FROM MENU WHERE VENDOR = " + vendor + " AND INTERFACE_ID = " + interfaceID;

                reader = command.ExecuteReader();
                while (reader.Read()) 
                {
                    // A NULL in either column throws on the cast or in GetString and ends the loop
                    // through the catch.
                    m_Items.Add( new Menu( (int)reader.GetSqlInt32(0), reader.GetString(1)));
                } 
                reader.Close();
            }
            catch (Exception ex)
            {
				Debug.Trace(ex.Message);
			}
            finally
            {
                command.Connection.Close();
                command = null;
            }

            return m_Items.Count;
		}

        /// <summary>
        /// Works like Load(int), but stores roleID in m_RoleID and passes it with this list to each
        /// Menu. The role is not part of the query: the left outer join with ROLE_MENU_LINK gives
        /// one row per link, and DISTINCT folds a menu linked to several roles back into one
        /// MENU_ID and NAME pair.
        /// </summary>
        internal int Load(int roleID, int interfaceID) 
        {
            Clear();

            m_RoleID = roleID;
            interface_ID = interfaceID;

            SqlCommand command = new SqlCommand();

            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                System.Text.StringBuilder buffer = new System.Text.StringBuilder();
                command.Connection.Open();

                if (vendor < 0)
				{
					buffer.Append(" SELECT DISTINCT");
					buffer.Append(" dbo.MENU.MENU_ID, dbo.MENU.NAME ");
					buffer.Append(" FROM dbo.MENU LEFT OUTER JOIN");
					buffer.Append(" dbo.ROLE_MENU_LINK ON dbo.MENU.MENU_ID = dbo.ROLE_MENU_LINK.MENU_ID WHERE MENU.INTERFACE_ID = " + interfaceID);
				}
                else
				{
					buffer.Append(" SELECT DISTINCT");
					buffer.Append(" dbo.MENU.MENU_ID, dbo.MENU.NAME ");
					buffer.Append(" FROM dbo.MENU LEFT OUTER JOIN");
					buffer.Append(" dbo.ROLE_MENU_LINK ON dbo.MENU.MENU_ID = dbo.ROLE_MENU_LINK.MENU_ID WHERE VENDOR = " + vendor + " AND MENU.INTERFACE_ID =" + interfaceID);
				}

                command.CommandText = buffer.ToString();

                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read()) 
                {
                    m_Items.Add( new BeldeRen.Menu( (int)reader.GetSqlInt32(0), reader.GetString(1), m_RoleID, this));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
				// Here the error is not traced; its message and the SQL text are kept in
				// m_StatusMessage for the caller.
				m_StatusMessage = ex.Message + " " + command.CommandText;
			}
            finally
            {
                command.Connection.Close();
                command = null;
            }

            return m_Items.Count;
        }
  

        //*****************************************
        //
        //          Add
        //
        //*****************************************

        public Menu Add()
        {
            // Inserts a MENU row with fixed placeholder NAME and TEXT and appends it as a Menu.
            // SELECT @@IDENTITY runs on the same open connection right after the INSERT, which is
            // what lets it return the new row's ID. The Menu is built without the role and owning
            // list that Load(int, int) supplies.
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
		
            SqlCommand command = new SqlCommand();
            command.Connection = connection;	
            // Opened outside the try, so a connection failure propagates instead of returning
            // null.
            connection.Open();
            try
            { 
                command.CommandText = @"INSERT INTO MENU(NAME, TEXT) VALUES('A NEW MENU NAME', 'A NEW TEXT')";        
                command.ExecuteNonQuery();
                command.CommandText = @"SELECT @@IDENTITY AS MAXVAL";
                int iID = System.Convert.ToInt32(command.ExecuteScalar().ToString());
                m_Items.Add( new Menu(iID, "A NEW MENU NAME"));
            }
            catch (Exception ex)
            {
				Debug.Trace(ex.Message);
				connection.Close();
				return null;
			}
            connection.Close();
            command = null;
            connection = null;
            // On failure null is returned. Otherwise this returns the newly appended menu.
            if (m_Items.Count > 0)
				return (Menu)m_Items[m_Items.Count-1];
            else
                return null;
        }
          
        //*****************************************
        //
        //          Remove
        //
        //*****************************************
        public void Remove( int iID)
        {

            // Deletes the MENU row with the given ID. When exactly one row is deleted the whole
            // in-memory list is cleared, not just that item, so callers must Load again to see the
            // remaining menus. Any other count leaves the list as it is and stores the text from
            // Globals.GetBasePageString followed by the ID.
            SqlConnection  connection = new System.Data.SqlClient.SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;	
            connection.Open();


            try
            {     
                command.CommandText = @"DELETE FROM MENU WHERE(MENU_ID = "  + iID.ToString() + ")";        
                int iResult = command.ExecuteNonQuery();

                if( iResult == 1)
                    this.Clear();
                else
                    m_StatusMessage = "" + BeldeRen.Utils.Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
            }

            catch (Exception ex)
            {
				// The error is traced and also kept in m_StatusMessage; the list is not changed.
				Debug.Trace(ex.Message);
				m_StatusMessage = ex.Message;
			}

            connection.Close();
            command = null;
            connection = null;
        }
 
    }
}
