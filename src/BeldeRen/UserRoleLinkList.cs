using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// Collection of UserRoleLink items, built from the link IDs each load query returns.
    /// </summary>
    public class UserRoleLinkList : BaseCollection
    {
        /// <summary>
        /// Set only by the three-argument constructor. Add inserts this value,
        /// so in any other instance it inserts role 0.
        /// </summary>
        private int m_RoleID;


        public UserRoleLink this[int index]
        {
            get { return (UserRoleLink)m_Items[index]; }
        }

        public new UserRoleLink ItemByID(string Name)
        {
            return (UserRoleLink)base.ItemByID(Name);
        }

        public new UserRoleLink ItemByID(int ID)
        {
            return (UserRoleLink)base.ItemByID(ID);
        }


        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="UserContextID">User context</param>
        public UserRoleLinkList(int UserContextID)
            : base(UserContextID)
        {
            m_UserContextID = UserContextID;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="iUserContextID">User context...computer who is running this code</param>
        /// <param name="Preload">Preload, yes or no</param>
        public UserRoleLinkList(int iUserContextID, bool Preload)
            : base(iUserContextID)
        {
            // LoadRoleByUser filters on m_UserContextID, so the context ID is treated as the user
            // whose roles are loaded. Without Preload the list stays empty.
            if (Preload)
            {
                m_UserContextID = iUserContextID;
                LoadRoleByUser();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="iUserContextid"></param>
        /// <param name="iRoleID"></param>
        /// <param name="Preload"></param>
        public UserRoleLinkList(int iUserContextid, int iRoleID, bool Preload)         
        {
            // Both fields are assigned whether or not Preload is set.
            m_UserContextID = iUserContextid;
            m_RoleID = iRoleID;
            if (Preload)
            {
                // Loads every user's link for the role, not only the context user's.
                LoadUserByUserRole(iRoleID);
            }
        }

        #region public methods... loadroles

        /// <summary>
        /// Loads all roles for a business unit
        /// </summary>
        /// <param name="iUnitID"></param>
        /// <returns></returns>
        public int LoadRoleByBusinessUnit(int iUnitID)
        {
            // Clear previous items, if any
            this.Clear();

            // Create the command            
            SqlCommand comm = new SqlCommand();

            // Open is inside the try, so connection and query errors are both traced and
            // swallowed. The returned count may reflect an empty or partial load, and 0 does not
            // distinguish "no rows" from failure.
            try
            {
                // Create a new database connection
                comm.Connection = new SqlConnection();
                // get the connection string
                comm.Connection.ConnectionString = Globals.ConnectionString;
                // Open the connection
                comm.Connection.Open();

                // Set up the sql query
                comm.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ROLE_LINK_ID FROM USER_ROLE_LINK " + 
                                                " WHERE USER_ID IN (SELECT USER_ID FROM [USER] WHERE UNIT_ID = {0})", iUnitID);

                // Execute the query, retrieving the returned table
                SqlDataReader dr = comm.ExecuteReader();

                // read each of the returned records
                while (dr.Read())
                {
                    // add the record ID to the collection...
                    m_Items.Add(new UserRoleLink((int)dr.GetSqlInt32(0), m_UserContextID));                    
                }
                dr.Close();
            }
            catch (Exception exc)
            {
                // Send out any error    
                Debug.Trace(exc.Message);               
            }
            finally
            {
                // close the database connection
                comm.Connection.Close();
                // get rid of the db object
                comm = null;                
            }
            
            // Return results.
            return m_Items.Count;
        }

        /// <summary>
        /// Loads all roles by user ID
        /// </summary>
        /// <returns></returns>
        public int LoadRoleByUser()
        {
            // Clear previous items, if any
            this.Clear();

            // Create the command            
            SqlCommand comm = new SqlCommand();

            // Same pattern, filtered to m_UserContextID as the user.
            try
            {
                // Create a new database connection
                comm.Connection = new SqlConnection();
                // get the connection string
                comm.Connection.ConnectionString = Globals.ConnectionString;
                // Open the connection
                comm.Connection.Open();

                // Set up the sql query
                comm.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ROLE_LINK_ID FROM USER_ROLE_LINK " +
                                                " WHERE USER_ID ={0}", m_UserContextID);

                // Execute the query, retrieving the returned table
                SqlDataReader dr = comm.ExecuteReader();

                // read each of the returned records
                while (dr.Read())
                {
                    // add the record ID to the collection...
                    m_Items.Add(new UserRoleLink((int)dr.GetSqlInt32(0), m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception exc)
            {
                // Send out any error    
                Debug.Trace(exc.Message);
            }
            finally
            {
                // close the database connection
                comm.Connection.Close();
                // get rid of the db object
                comm = null;
            }

            // Return results.
            return m_Items.Count;
        }

        /// <summary>
        /// Loads all user by roleID
        /// </summary>
        /// <param name="iRoleID"></param>
        /// <returns></returns>
        public int LoadUserByUserRole(int iRoleID)
        {
            // Clear previous items, if any
            this.Clear();

            // Create the command            
            SqlCommand comm = new SqlCommand();

            // Same pattern, filtered by role across all users.
            try
            {
                // Create a new database connection
                comm.Connection = new SqlConnection();
                // get the connection string
                comm.Connection.ConnectionString = Globals.ConnectionString;
                // Open the connection
                comm.Connection.Open();

                // Set up the sql query
                comm.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ROLE_LINK_ID FROM USER_ROLE_LINK " +
                                                " WHERE ROLE_ID ={0}", iRoleID);

                // Execute the query, retrieving the returned table
                SqlDataReader dr = comm.ExecuteReader();

                // read each of the returned records
                while (dr.Read())
                {
                    // add the record ID to the collection...
                    m_Items.Add(new UserRoleLink((int)dr.GetSqlInt32(0), m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception exc)
            {
                // Send out any error    
                Debug.Trace(exc.Message);
            }
            finally
            {
                // close the database connection
                comm.Connection.Close();
                // get rid of the db object
                comm = null;
            }

            // Return results.
            return m_Items.Count;
        }
                        

        #endregion


        /// <summary>
        /// Deletes Object
        /// </summary>
        /// <param name="RoleID">ID of the role</param>
        /// <param name="UserID">ID of the user</param>
        /// <returns>True if OK, false otherwise.</returns>
        public static bool Delete(int RoleID, int UserID)
        {
            // Returns true only when exactly one row is deleted. If duplicate assignments exist,
            // all of them are removed and the result is false.
            bool isDeleted = false;
            SqlConnection DBConn = new SqlConnection();
            DBConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand SQLCmd = new SqlCommand();
            SQLCmd.Connection = DBConn;
            // Open is outside the try, so connection failures propagate unwrapped. Query failures
            // are rethrown with the SQL text as the message and the original exception as the
            // inner one.
            DBConn.Open();
            
            try
            {
                string CmdTxt;

                CmdTxt = "DELETE FROM USER_ROLE_LINK WHERE USER_ID = " + UserID + " AND ROLE_ID = " + RoleID;

                SQLCmd.CommandText = CmdTxt;
                int iRecAffected = SQLCmd.ExecuteNonQuery();
                
                if (iRecAffected == 1)
                {
                    isDeleted = true;
                }
                else
                {
                    isDeleted = false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(SQLCmd.CommandText, ex);
            }
            DBConn.Close();
            SQLCmd = null;
            DBConn = null;
            return isDeleted;
        }


        /// <summary>
        /// Is role already assigned to user?
        /// </summary>
        /// <param name="iRoleID"></param>
        /// <param name="iUserID"></param>
        /// <returns></returns>
        public static bool isExist(int iRoleID, int iUserID)
        {
            // Any error is traced and reported as "not assigned". Duplicate links still count as
            // assigned.
            int iValue = 0;

            // Create the command            
            SqlCommand comm = new SqlCommand();

            try
            {
                // Create a new database connection
                comm.Connection = new SqlConnection();
                // get the connection string
                comm.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                // Open the connection
                comm.Connection.Open();

                // Set up the sql query
                comm.CommandText = string.Format("SELECT COUNT(USER_ROLE_LINK_ID) FROM USER_ROLE_LINK WHERE ROLE_ID = {0} " +
                                                    "AND USER_ID = {1} ", iRoleID, iUserID);

                // Execute the query, retrieving the returned table
                iValue = Convert.ToInt32(comm.ExecuteScalar());

                // Is the value greater than 0?
                if (iValue > 0)
                {
                    // Yes, so exists
                    return true;
                }
            }
            catch (Exception exc)
            {
                // Send out any error    
                Debug.Trace(exc.Message);
            }
            finally
            {
                // close the database connection
                comm.Connection.Close();
                // get rid of the db object
                comm = null;
            }

            // Don't exist
            return false;
        }

        #region private member functions


        /// <summary>
        /// Deletes a link by its own ID. Returns false both when no row matched and when the query
        /// failed. Only a failure to open the connection throws.
        /// </summary>
        public static bool Remove(int iUserRoleLinkID)
        {
            SqlConnection DBConn = new SqlConnection();
            DBConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand SQLCmd = new SqlCommand();
            SQLCmd.Connection = DBConn;
            DBConn.Open();
            try
            {
                SQLCmd.CommandText = "DELETE FROM USER_ROLE_LINK WHERE(USER_ROLE_LINK_ID = " + iUserRoleLinkID.ToString() + ")";

                int iRecAffected = SQLCmd.ExecuteNonQuery();
                if (iRecAffected < 1)
                {
                    Debug.Trace("Could not remove item ID " + iUserRoleLinkID);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
                return false;
            }
            finally
            {
                DBConn.Close();
                SQLCmd.Dispose();
                DBConn.Dispose();
            }
            return true;
        }



        /// <summary>Add a user-role link to the db</summary>
        /// <returns></returns>
        public UserRoleLink Add()
        {
            // Open a connection to the db
            SqlConnection DBConn = new SqlConnection();
            DBConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand SQLCmd = new SqlCommand();
            SQLCmd.Connection = DBConn;

            DBConn.Open();
            try
            {
                // The stored role and the context user form the new assignment.
                SQLCmd.CommandText = string.Format("INSERT INTO USER_ROLE_LINK (ROLE_ID, USER_ID) " +
                                                   "VALUES({0}, {1})", m_RoleID, m_UserContextID);
                SQLCmd.ExecuteNonQuery();

                // The new ID is the insert's identity, read on the same connection.
                SQLCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";

                int iNewOrderID = Convert.ToInt32(SQLCmd.ExecuteScalar().ToString());

                m_Items.Add(new UserRoleLink(iNewOrderID, m_UserContextID));
            }
            catch (Exception ex)
            {
                // Errors are kept in m_StatusMessage rather than thrown.
                m_StatusMessage = ex.Message + ": " + SQLCmd.CommandText;
                DBConn.Close();
                return null;
            }
            DBConn.Close();
            SQLCmd = null;
            DBConn = null;
            // Returns the new link, the last item in the list.
            if (m_Items.Count <= 0)
                return null;
            else
                return (UserRoleLink)m_Items[this.m_Items.Count - 1];
        }

        #endregion
    }
}
