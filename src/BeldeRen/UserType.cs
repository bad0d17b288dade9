using System;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Data.SqlClient;

namespace BeldeRen
{
	#region UserType Class
	/// <summary>
	/// Summary description for UserType.
	/// </summary>
	public class UserType : BaseObject
	{
        /// <summary>
        /// Holds the TSMaster links, which the first read of LinkListTSMaster loads. The other
        /// LinkList properties each keep their own list.
        /// </summary>
        internal Links m_LinkList;
        private Links m_LinkListTSProject = new Links();
        private Links m_LinkListTSVendor = new Links();
        private Links m_LinkListTSDeliver = new Links();

        #region Constructors
        /// <summary>Default Constructor for UserType class</summary>
        /// <param name="iID">UserType ID</param>
        /// <param name="name">UserType Name</param>
        public UserType(int iID, string name): base(iID, name)
        {
            // The link list starts empty, so the first LinkListTSMaster read loads it from the
            // database.
            m_LinkList = new Links();
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns a bool, indicating if the UserTypeID specified is a Vendor UserType ot not
        /// </summary>
        /// <param name="iUserTypeID">UserType ID to check</param>
        /// <returns>True(UserType is Vendor) : False(UserType is not a Vendor)</returns>
        public static bool isVendor(int iUserTypeID)
        {            
            SqlCommand inCommand = new SqlCommand();
            bool bRV = false;
            try
            {
                inCommand.Connection = new SqlConnection();
                inCommand.Connection.ConnectionString = Globals.ConnectionString;
                inCommand.Connection.Open();
                // ISNULL turns a null VENDOR into 0, which gives false, and any nonzero value
                // gives true. With no matching row ExecuteScalar returns null, which
                // Convert.ToBoolean maps to false. A failed query also returns false.
                inCommand.CommandText = string.Format("SELECT ISNULL(VENDOR,0) AS VENDOR " +
                    "FROM USER_TYPE WHERE USER_TYPE_ID = {0}", iUserTypeID);
                bRV = Convert.ToBoolean(inCommand.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                inCommand.Connection.Close();
                inCommand = null;
            }
            return bRV;
        }
        #endregion
        #region  LinkList Properties
        /// <summary>
        /// Returns a Link Collection for the current UserTypeID for the TSMaster Assembly
        /// </summary>
        public Links LinkListTSMaster
        {
            get
            {
                // The load runs only while the list is empty. An area with no links leaves it
                // empty, so each read queries the database again.
                if (m_LinkList.Count == 0) 
                {    
                    m_LinkList.Load(ID, (int)BusinessUnitType.TSMaster);
                }
                return m_LinkList;
            }
        }
        /// <summary>Indicates whether no UserType record with this ID exists in the database</summary>
        public bool isNull
        {
            get
            {
                SqlCommand inCommand = new SqlCommand();
                int bRV = 0;
                try
                {
                    inCommand.Connection = new SqlConnection();
                    inCommand.Connection.ConnectionString = Globals.ConnectionString;
                    inCommand.Connection.Open();
                    // This runs a query on every read. A failed query leaves bRV at 0, so the
                    // property then reports true.
                    inCommand.CommandText = "SELECT COUNT(USER_TYPE_ID) FROM USER_TYPE " +
                        "WHERE USER_TYPE_ID = " + ID;
                    bRV = Convert.ToInt32(inCommand.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                finally
                {
                    inCommand.Connection.Close();
                    inCommand = null;
                }
                return 0 == bRV;
            }
        } 
        
        /// <summary>
        /// Returns a Link Collection for the current UserTypeID for the TSProject Assembly
        /// </summary>
        public Links LinkListTSProject
        {
            get
            {
                if (m_LinkListTSProject.Count == 0) 
                {    
                    m_LinkListTSProject.Load(ID , (int)BusinessUnitType.TSProject);
                }
                return m_LinkListTSProject;
            }
        }
        /// <summary>
        /// Returns a Link Collection for the current UserTypeID for the TSVendor Assembly
        /// </summary>
        public Links LinkListTSVendor
        {
            get
            {
                if (m_LinkListTSVendor.Count == 0) 
                {    
                    m_LinkListTSVendor.Load(ID , (int)BusinessUnitType.TSVendor);
                }
                return m_LinkListTSVendor;
            }
        }
        /// <summary>
        /// Returns a Link Collection for the current UserTypeID for the TSDeliver Assembly
        /// </summary>
        public Links LinkListTSDeliver
        {
            get
            {
                if (m_LinkListTSDeliver.Count == 0) 
                {    
                    m_LinkListTSDeliver.Load(ID , (int)BusinessUnitType.TSDeliver);
                }
                return m_LinkListTSDeliver;
            }
        }
        #endregion
        

        #region  Properties
        /// <summary>Returns property use to indicate if a UserType is a Vendor UserType</summary>
        public int Vendor
        {
            get
            {
                // Load(UnitType) reads VENDOR 0 as the TSMaster groups and VENDOR 1 as the groups
                // of every other non-TPI unit type.
                return GetIntProperty("VENDOR" , "USER_TYPE");
            }
            set
            {
                UpdateField("VENDOR" , "USER_TYPE" , value);
            }

        }
        /// <summary>Returns the UserType Name</summary>
        public string Name
        {
            get
            {
                return GetStringProperty("NAME", "USER_TYPE");
            }
            set
            {
                UpdateField("NAME", "USER_TYPE", value);
            }
        }

        /// <summary>Returns the UserType TPI flag</summary>
        public int TPI
        {
            get
            {
                return GetIntProperty("TPI", "USER_TYPE");
            }
            set
            {
                UpdateField("TPI", "USER_TYPE", value);
            }
        }

        // Retrieve the UserTypeID from the USER_TYPE table as oppose to the UserTypeLinkID
        /// <summary>Returns the UserType ID</summary>
        public int UserTypeID
        {
            get
            {
                return GetIntProperty("USER_TYPE_ID", "USER_TYPE");
            }
        }

        // Retrieve the UserTypeLinkID and then use it to retrieve the associated UserTypeID      
        public int UserTypeLinkID
        {
            get
            {
                return GetIntProperty("USER_TYPE_LINK_ID", "USER_TYPE_LINK", GetIntProperty("USER_TYPE_ID" , "USER_TYPE" ,ID));
            }
        }
        #endregion
	}
	#endregion
}
