/*
 * Keeps an in-memory collection of UserType objects read from the USER_TYPE table, and adds and
 * deletes groups in that table. Every load method clears the collection, opens its own connection
 * from Globals.ConnectionString, runs one query, adds a UserType built from each row's ID and
 * NAME, and returns the item count. The vendor filter in m_vendor is shared by Add, Load() and the
 * LoadTS...UserType methods; setVendor changes it but does not reload, so a load must follow.
 * Errors inside the try blocks are passed to Debug.Trace and swallowed, so callers see an empty or
 * partial list, a null from Add, or false from Remove and isRemoveable.
 */
using System;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Data.SqlClient;

namespace BeldeRen
{
	#region UserTypeList
	/// <summary>  Descibes a UserTypeList object. A collection of User Types.</summary>
	public class UserTypeList : BaseCollection
	{
        /// <summary>
        /// Set only by the constructor that takes an Application; the other constructors leave it
        /// null.
        /// </summary>
        private Application m_pApplication;
        /// <summary>
        /// Each LoadTS... method sets this to the business unit it queried, before the query runs.
        /// </summary>
        private int TS_Index;

        /// <summary>Returns a UserType object from the collection</summary>
        public new UserType this[int index]
        {
            get
            {
                // The cast holds because every method here that adds to m_Items adds a UserType.
                return (UserType)m_Items[index];
            }
        }

        /// <summary>
        /// Returns a UserType object, given its name
        /// </summary>
        /// <see cref="BeldeRen.BaseClasses.BaseCollection.ItemByID(string)"/>
        /// <param name="Name">UserType Name</param>
        /// <returns>Returns a UserType object</returns>
        public new UserType ItemByID(string Name)
        {
            // A null result from the base lookup stays null through the cast, since casting a null
            // reference gives null.
            return (UserType)base.ItemByID(Name);
        }
        /// <summary>
        /// Returns a UserType object, given its ID
        /// </summary>
        /// <see cref="BeldeRen.BaseClasses.BaseCollection.ItemByID(int)"/>
        /// <param name="ID">UserType ID</param>
        /// <returns>Returns a UserType object</returns>
        public new UserType ItemByID(int ID)
        {
            return (UserType)base.ItemByID(ID);
        }

        /// <summary>
        /// A negative value means no vendor filter in Load() and Add(). The LoadTS...UserType
        /// methods write the value straight into their query, so with the default of -1 they ask
        /// for VENDOR = -1; call setVendor before them.
        /// </summary>
        private int m_vendor = -1;

        #region Constructors
        /// <summary>UserTypeList Constructor that takes an Application</summary>
		public UserTypeList(Application pApplication)
		{
			// Nothing is loaded here, so the list starts empty until a load method is called.
			m_pApplication = pApplication;
		}
        /// <summary>
        /// UserType Constructor that takes a Business Unit Tye and a boolean a argument, 
        /// Used to Load a UserTypeList
        /// </summary>
        /// <param name="UnitType">Business Unit Type</param>
        /// <param name="Preload">Bool to Indicate if Preload</param>
        public UserTypeList(BusinessUnitType UnitType, bool Preload)
        {
            // When Preload is false the list stays empty and the caller chooses the load later.
            if(Preload)
            {
                Load(UnitType);
            }
        }
        /// <summary>Default Constructor, loads the UserTypes into the UserTypeList</summary>
        public UserTypeList()
        {
            // Field initializers run before this body, so m_vendor is still -1 and every USER_TYPE
            // row is loaded with no filter.
            Load();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Adds a new UserType to the database and the UserTypeList and returns it
        /// </summary>
        /// <returns>Returns the latest Inserted Item</returns>
        public UserType Add()
        {
            // create command
            SqlConnection objConnection = new SqlConnection();
            // The connection is opened before the try block, so a failure to open escapes Add as
            // an exception instead of being traced.
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            // open connection
            objConnection.Open();
            // Stays false unless the insert, the identity read and the append all succeed, which
            // is what makes Add return null on failure.
            bool bAdded = false;
            try
            {
                // With no vendor filter set, the VENDOR column is left out of the insert;
                // otherwise the new row takes m_vendor, e.g. setVendor(1) makes it a vendor group.
                if (m_vendor < 0)
                {
                    // INTERFACE_ID 0 is accepted by every LoadTS... query, so the new group shows
                    // up under every business unit whose vendor condition it meets.
                    objCommand.CommandText = "INSERT INTO USER_TYPE (NAME, INTERFACE_ID) " +
                        "VALUES('A New User Group'," + 0 + ")";
                }
                else
                {
                    objCommand.CommandText = "INSERT INTO USER_TYPE (NAME, VENDOR, INTERFACE_ID) " +
                        "VALUES('A New User Group'," + m_vendor + "," +
                        0 + ")";
                }
                // The same command and open connection are reused for the insert and the identity
                // read that follows it.
                objCommand.ExecuteNonQuery();

                // @@IDENTITY returns the last identity value produced on this connection, which is
                // the ID of the row inserted just above.
                objCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int LastUserTypeID = 
                    Convert.ToInt32(objCommand.ExecuteScalar().ToString());
                // Add a new USerType object to the list, but don't load it fully
                m_Items.Add(new UserType(LastUserTypeID, "A New User Group"));
                bAdded = true;
            }
            catch (Exception ex)
            {
                // The command text is traced first so the statement that failed, insert or
                // identity read, can be told apart.
                Debug.Trace(objCommand.CommandText);
                Debug.Trace(ex.Message);
            }
            // This runs after a caught exception as well as after success, because the catch does
            // not return.
            objConnection.Close();
            objCommand = null;
            objConnection = null;
            // The method returns null when the new group could not be added.
            if ( !bAdded ) 
                return null;
            // The new item is the last one because it was appended just above.
            return (UserType) m_Items[m_Items.Count-1];
        }

        #region LoadVariants
        /// <summary>
        /// Sets the VENDOR value used by Add, Load() and the LoadTS...UserType methods. It does not
        /// reload the list; e.g. setVendor(0) followed by Load() reads only rows WHERE VENDOR = 0.
        /// </summary>
        public void setVendor(int i)
        {
            m_vendor = i;
        }

        #endregion

        /// <summary>Returns a Bool indicating if the UserType specifies can be removed</summary>
        /// <param name="iID">UserTypeID</param>
        /// <returns>True(UserType can be removed) : False(UserType can not be removed)</returns>
        public bool isRemoveable(int iID)
        {
            // Holds a count of reasons the group cannot be removed; the method returns true only
            // when it is still zero at the end.
            int i=0;
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
             try
            {                
                // A locked row gives a count of 1 or more, which skips the other checks and makes
                // the method return false.
                objCommand.CommandText = string.Format("SELECT COUNT (USER_TYPE_ID) " +
                    "from USER_TYPE WHERE USER_TYPE_ID = {0} AND LOCK = 1", iID);
                i = Convert.ToInt32(objCommand.ExecuteScalar());

                // Links and users are counted only when the group is not locked.
                if ( i == 0 )
                {
                    // check to see if sub-links exist
                    objCommand.CommandText = string.Format("SELECT COUNT (USER_TYPE_LINK_ID) " +
                        "from USER_TYPE_LINK where USER_TYPE_ID = {0}", iID);
                    i = Convert.ToInt32(objCommand.ExecuteScalar());
                    // now check links
                    objCommand.CommandText = string.Format("SELECT COUNT (USER_ID) " +
                        "from [USER] where USER_TYPE_ID = {0}", iID);
                    // The link and user counts are summed; e.g. 2 links and 0 users give i = 2, so
                    // the group is reported as not removable.
                    i += Convert.ToInt32(objCommand.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(objCommand.CommandText);
                Debug.Trace(ex.Message);
                // Any error is treated as in use, so a failed check never allows a delete.
                i = 1;
            }
            objConnection.Close();
            objCommand = null;
            objConnection = null;
            // Convert.ToBoolean on an int is true for any non-zero value. An ID with no USER_TYPE
            // row gives counts of 0, 0 and 0 and is reported as removable.
            return !Convert.ToBoolean(i);
        }
        /// <summary>
        /// Removes the Specified User Group from the database and the UserTypeList
        /// </summary>
        /// <param name="iID">UserType ID</param>
        /// <returns>True(Item was removed) : False(Item was not removed)</returns>
        public bool Remove(int iID)
        {
            // isRemoveable, called below, opens a second connection of its own while this one is
            // open.
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            // open connection
            objConnection.Open();

            bool bDone = false;
            try
            {
                // The in-use check runs before the DELETE, so locked groups and groups with links
                // or users are never deleted.
                if (isRemoveable(iID))
                {
                    objCommand.CommandText = "DELETE FROM USER_TYPE WHERE(USER_TYPE_ID = " + iID.ToString() + ")";
                    // ExecuteNonQuery returns the number of rows affected; 0 means no row had this
                    // ID.
                    int iDone = objCommand.ExecuteNonQuery();
                    if (iDone == 1)
                    {                        
                        // nuke our list object
                        Clear();
                        // The whole in-memory list was emptied just above, not only the removed
                        // item, so callers must run a load again to see the remaining groups.
                        bDone = true;
                    }
                    else
                    {
                        // Success and both failure branches leave status in m_StatusMessage, but
                        // an exception leaves it unchanged and Remove returns false.
                        m_StatusMessage = string.Format("Could not remove ID {0} - a database error occured", iID);                        
                    }                  
                }
                else
                {
                    m_StatusMessage = string.Format("Could not remove ID {0} - It is in use", iID);                    
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(objCommand.CommandText);
                Debug.Trace(ex.Message);
            }
            objConnection.Close();
            objCommand = null;
            objConnection = null;
            return bDone;            
        }

        #region TSMaster UserType Load
        /// <summary>Loads all of the TSMaster UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int LoadTSMasterAllInternalUserTypes()
        {
            // Clearing first makes each load replace the collection rather than add to it.
            Clear();
            SqlCommand objCommand = new SqlCommand();
            TS_Index = (int)BusinessUnitType.TSMaster;
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // USER_TYPE_ID > 1 leaves out IDs 0 and 1, INTERFACE_ID 0 marks groups shared by
                // all units, and VENDOR = 0 is fixed here, so m_vendor is ignored. TOP 100 PERCENT
                // returns every matching row.
                objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                    "FROM USER_TYPE WHERE USER_TYPE_ID > 1 " +
                    "AND (INTERFACE_ID = " + (int)BusinessUnitType.TSMaster + 
                    " OR INTERFACE_ID = 0) AND VENDOR = 0 ";
                // Column 0 is USER_TYPE_ID and column 1 is NAME, in the order the SELECT lists
                // them.
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value , dr.GetString(1)));
                }
                // The reader is closed before the finally block closes its connection.
                dr.Close();

            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            // If an exception stops the read loop, this count includes the rows added before the
            // failure.
            return m_Items.Count;
        }
        #endregion

        #region TSProject UserType Load
        /// <summary>Loads all of the TSProject UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int LoadTSProjectAllInternalUserTypes()
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            TS_Index = (int)BusinessUnitType.TSProject;
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // The same query as the TSMaster version, with the TSProject value as the unit's
                // INTERFACE_ID.
                objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                    "FROM USER_TYPE WHERE USER_TYPE_ID > 1 " +
                    "AND (INTERFACE_ID = " + (int)BusinessUnitType.TSProject +
                    " OR INTERFACE_ID = 0) AND VENDOR = 0 ";
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value, dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }
        #endregion

        #region TSDeliver UserType Load
        /// <summary>Loads all of the TSDeliver UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int LoadTSDeliverAllInternalUserTypes()
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            TS_Index = (int)BusinessUnitType.TSDeliver;
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // The same query as the TSMaster version, with the TSDeliver value as the unit's
                // INTERFACE_ID.
                objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                    "FROM USER_TYPE WHERE USER_TYPE_ID > 1 " + 
                    "AND (INTERFACE_ID = " + (int)BusinessUnitType.TSDeliver +
                    " OR INTERFACE_ID = 0) AND VENDOR = 0 ";
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value, dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }
        #endregion

        #region TSMaster UserType Load
        /// <summary>Loads all of the TSMaster UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int LoadTSMasterUserType()
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            TS_Index = (int)BusinessUnitType.TSMaster;
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // Unlike LoadTSMasterAllInternalUserTypes, VENDOR is matched against m_vendor;
                // e.g. after setVendor(1) this returns vendor groups with the TSMaster interface
                // or interface 0.
                objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                    "FROM USER_TYPE WHERE USER_TYPE_ID > 1 " + 
                    "AND (INTERFACE_ID = " + (int)BusinessUnitType.TSMaster + 
                    "  OR INTERFACE_ID = 0) AND VENDOR = " + m_vendor;
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value , dr.GetString(1)));
                }
                dr.Close();

            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }
        #endregion

        #region TSProject UserType Load
        /// <summary>Loads all of the TSProject UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int LoadTSProjectUserType()
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            TS_Index = (int)BusinessUnitType.TSProject;
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // As in LoadTSMasterUserType, the VENDOR condition takes m_vendor, here with the
                // TSProject interface value.
                objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                    "FROM USER_TYPE WHERE USER_TYPE_ID > 1 " +
                    "AND (INTERFACE_ID = " + (int)BusinessUnitType.TSProject + 
                    " OR INTERFACE_ID = 0) AND VENDOR = " + m_vendor;
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value, dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }
        #endregion

        #region TSVendor UserType Load
        /// <summary>Loads all of the TSVendor UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int LoadTSVendorUserType()
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            TS_Index = (int)BusinessUnitType.TSVendor;
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // This is the only unit query without USER_TYPE_ID > 1, so IDs 0 and 1 are
                // included when their interface and vendor values match.
                objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                    "FROM USER_TYPE WHERE " +
                    "(INTERFACE_ID = " + (int)BusinessUnitType.TSVendor + 
                    " OR INTERFACE_ID = 0) " + 
                    "AND VENDOR = " + m_vendor;
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value ,dr.GetString(1)));
                }
                dr.Close();

            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }
        #endregion

        #region TSDeliver UserType Load
        /// <summary>Loads all of the TSDeliver UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int LoadTSDeliverUserType()
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            TS_Index = (int)BusinessUnitType.TSDeliver;
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // As in LoadTSMasterUserType, the VENDOR condition takes m_vendor, here with the
                // TSDeliver interface value.
                objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                    "FROM USER_TYPE WHERE USER_TYPE_ID > 1 " +
                    "AND (INTERFACE_ID = " + (int)BusinessUnitType.TSDeliver + 
                    " OR INTERFACE_ID = 0) AND VENDOR = " + m_vendor;
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value ,dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }
        #endregion

        /// <summary>Loads all of the UserTypes in the database into the UserTypeList</summary>
        /// <returns>Item Count</returns>
        public int Load()
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // With no vendor filter every row is read, including IDs 0 and 1, and INTERFACE_ID
                // is not checked at all.
                if (m_vendor < 0)
                {
                    objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME FROM USER_TYPE";
                }
                else
                {
                    objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME FROM USER_TYPE WHERE VENDOR = " + m_vendor;
                }
                
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value ,dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Loads all of the UserTypes in the database into the UserTypeList if it matches the
        /// specified Unit Passed in
        /// </summary>
        /// <param name="UnitType">Business Unit Type</param>
        /// <returns>Item Count</returns>
        public int Load(BeldeRen.BusinessUnitType UnitType)
        {
            Clear();
            SqlCommand objCommand = new SqlCommand();            
            try
            {
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();
                // TPI selects on the TPI flag alone and ignores VENDOR; no branch here checks
                // INTERFACE_ID.
                if (UnitType == BusinessUnitType.TPI)
                {
                    objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                        "FROM USER_TYPE WHERE USER_TYPE_ID > 1 " +
                        "AND TPI = 1";
                }
                else
                {
                    // TSMaster maps to VENDOR = 0 and every other non-TPI unit maps to VENDOR = 1;
                    // e.g. Load(BusinessUnitType.TSProject) returns only vendor groups with an ID
                    // above 1.
                    objCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_ID, NAME " +
                        "FROM USER_TYPE WHERE USER_TYPE_ID > 1 AND VENDOR = " + 
                        (UnitType == BusinessUnitType.TSMaster ? "0" : "1");
                }
                SqlDataReader dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new UserType(dr.GetSqlInt32(0).Value ,dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                objCommand.Connection.Close();
                objCommand = null;
            }
            return m_Items.Count;
        }

        
        #endregion
	}
    #endregion
}
