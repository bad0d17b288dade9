/*
 * Loads, counts, creates and deletes rows of the SQL Server USER table, and holds the results as a
 * list of User objects. Each Load method first clears the list. It then opens its own connection
 * from Globals.ConnectionString, builds SQL text (mostly by string formatting), adds one User per
 * returned row and returns the new count. Most methods catch failures and write the exception
 * message followed by the failing SQL to StatusMessage, leaving a partial or empty list. Several
 * loaders filter by unit type, by project role links whose STARTING and ENDING bracket
 * Globals.SqlTimeZoneOffset, or by a unit hierarchy walked through the nested TreeItem struct.
 */
namespace BeldeRen
{
    using System;
    using System.Data.SqlClient;
    using System.Text;
    using System.Web.Security;
    using BeldeRen;
    using BeldeRen.BaseClasses;
    using BeldeRen.Utils;

    /// <summary>
    /// A list of User objects kept in the base collection's m_Items. Constructors choose what to
    /// load: either at once when a Preload flag is set, or later through one of the public Load
    /// methods. The context user ID held by the base drives the loaders that depend on who is
    /// looking. UnitID, set by some constructors, is the unit that Add() creates users in and that
    /// the unit-based loaders read.
    /// </summary>
    public class Users : BaseCollection
    {
        /// <summary>
        /// Business unit of the last LoadAllUsers(bool) or LoadUsers call; LoadUsers also starts
        /// the parent walk from it.
        /// </summary>
        private int m_BusinessUnitID;
        private int status;
        private int project_ID;
        /// <summary>
        /// Unit type passed to LoadUsers. GetParentUnits reads it, so it must be set before the
        /// walk. With 2, the walk stops before adding a parent whose ID is 1.
        /// </summary>
        private int unitType_id;
        /// <summary>
        /// Unit for Add() and for the unit-based loaders; it stays 0 when the constructor used
        /// takes no unit.
        /// </summary>
        private int UnitID;

        /// <summary>
        /// Casts the stored entry at that position to User; the index goes straight to m_Items.
        /// </summary>
        public User this[int index]
        {
            get
            {
                return (User) this.m_Items[index];
            }
        }

        /// <summary>
        /// Looks up by the string key the base collection matches on, cast to User.
        /// </summary>
        public User ItemByID(string Name)
        {
            return (User) base.ItemByID(Name);
        }

        /// <summary>
        /// Same lookup, by numeric ID.
        /// </summary>
        public User ItemByID(int ID)
        {
            return (User) base.ItemByID(ID);
        }

        /// <summary>
        /// Stores the context only; nothing is loaded and UnitID stays 0.
        /// </summary>
        public Users(int iUserContextID)
        {
            this.m_UserContextID = iUserContextID;
        }

        /// <summary>
        /// Sets the unit without loading, so that Add() can create users in it.
        /// </summary>
        public Users(int iUserContextID, int UnitID)
        {
            this.m_UserContextID = iUserContextID;
            this.UnitID = UnitID;
        }

        /// <summary>
        /// With Preload, fills the list with the unit's users at once.
        /// </summary>
        public Users(int iUserContextID, int iUnitID, bool Preload) : base(iUserContextID)
        {
            this.UnitID = iUnitID;
            if (Preload)
            {
                this.LoadUsersByUnit(iUnitID);
            }
        }

        /// <summary>
        /// Same as the next constructor, with Preload set to true.
        /// </summary>
        public Users(int iUserContextID, int iUnitID, int iShowInactive) : this(iUserContextID, iUnitID, iShowInactive, true) { }
        public Users(int iUserContextID, int iUnitID, int iShowInactive, bool Preload) : base(iUserContextID)
        {
            this.UnitID = iUnitID;
            if (Preload)
            {
                // Maps the integer flag: 1 shows inactive users too, while 2 and any other value
                // show only active ones.
                bool bShowInactive = false;
                switch (iShowInactive)
                {
                    case 1:
                        bShowInactive = true;
                        break;

                    case 2:
                        bShowInactive = false;
                        break;
                }
                this.LoadUsersByStatus(bShowInactive);
            }
        }

        public Users(int iUserContextID, int iUnitID, bool bShowInactive, bool Preload) : base(iUserContextID)
        {
            this.UnitID = iUnitID;
            if (Preload)
            {
                this.LoadUsersByStatus(bShowInactive);
            }
        }

        /// <summary>
        /// The int here is a user type ID, not a context ID. With preload, the list holds the users
        /// of that type, and no context ID is passed to the base.
        /// </summary>
        public Users(int UserTypeID, bool preload)
        {
            if (preload)
            {
                this.LoadByUserType(UserTypeID);
            }
        }

        /// <summary>
        /// With Preload, loads the users in the units the context user may view; see
        /// LoadAllUsers(bool).
        /// </summary>
        public Users(int iUserContextID, bool isVendor, bool Preload) : base(iUserContextID)
        {
            if (Preload)
            {
                this.LoadAllUsers(isVendor);
            }
        }

        public void setProjectID(int projectID)
        {
            this.project_ID = projectID;
        }

        /// <summary>
        /// Adds to the in-memory list only; nothing is written to the database.
        /// </summary>
        public void Add(User oUser)
        {
            this.m_Items.Add(oUser);
        }

        /// <summary>
        /// Places the user at the given position in memory only; index rules are those of
        /// m_Items.Insert.
        /// </summary>
        public void Insert(User oUser, int index)
        {
            this.m_Items.Insert(index, oUser);
        }

        /// <summary>
        /// Creates a new user row in the unit held by UnitID and appends a User for it. The steps
        /// run in order on one connection: read the unit's type, pick a matching user type, insert
        /// with a placeholder login, read the new identity, then set the real login and password
        /// from that ID.
        /// </summary>
        public User Add()
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            try
            {
                SqlDataReader reader;
                // If no UNIT row has this ID, the loop below never runs and the default unit type
                // applies.
                command.CommandText = "SELECT UNIT_TYPE_ID FROM UNIT WHERE UNIT_ID = " + this.UnitID;
                reader = command.ExecuteReader();
                // The unit type defaults to 1 if the unit has no row; with several rows, the last
                // one read wins.
                int unitType = 1;
                while (reader.Read())
                {
                    unitType = reader.GetInt32(0);
                }
                reader.Close();
                // Unit type 1 asks for a user type with VENDOR = 0, and any other unit type asks
                // for VENDOR = 1. TOP 1 without ORDER BY takes whichever matching row the server
                // returns first.
                command.CommandText = string.Format("SELECT TOP 1 USER_TYPE_ID FROM USER_TYPE WHERE VENDOR = {0}", (unitType == 1) ? 0 : 1);
                int userType = Convert.ToInt32(command.ExecuteScalar());
                // Placeholder values are login 'name', status 1, empty first and last names, and
                // password '0' from the fourth format argument. The UPDATE below replaces the
                // login and password once the ID is known.
                command.CommandText = string.Format("INSERT INTO [USER] (LOGIN,UNIT_ID,STATUS_ID,USER_TYPE_ID, FIRSTNAME, LASTNAME,PASSWORD,PERS_NO,APPROVAL,PARENT_USER_ID) VALUES('{0}',{1},1,{2},'','','{3}','0',1,1)", new object[] { "name", this.UnitID, userType, 0 });
                command.ExecuteNonQuery();
                // The new row's ID is the insert's own identity, read on the same command.
                command.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int newUserID = Convert.ToInt32(command.ExecuteScalar());
                string name = "Login" + newUserID.ToString();
                // Login and password are set only after the insert because both come from the new
                // USER_ID. For example, ID 57 gives login "Login57" and a password column holding
                // the SHA1 hex digest of "57" followed by a random password that no one is told, so
                // no password signs in (the digest of "57" alone is that of an empty password) until
                // one is mailed.
                command.CommandText = string.Format("UPDATE [USER] SET LOGIN = '{0}' , PASSWORD = '{1}' WHERE USER_ID = {2}", name, FormsAuthentication.HashPasswordForStoringInConfigFile(newUserID.ToString() + StrongPassword.Generate(), "SHA1"), newUserID);
                command.ExecuteNonQuery();
                // The User is built from the new ID with an empty name; what it loads beyond that
                // is up to the User class.
                User newUser = new User(newUserID, "");
                this.m_Items.Add(newUser);
            }
            catch (Exception ex)
            {
                // CommandText is replaced before each step, so the SQL in the message is the
                // statement that threw.
                this.StatusMessage = ex.Message + " " + command.CommandText;
                connection.Close();
                return null;
            }
            connection.Close();
            command = null;
            connection = null;
            // On success this is the user just added. If a statement failed, StatusMessage holds
            // the error and the SQL, and the result is null.
            if (this.m_Items.Count > 0)
            {
                return (User) this.m_Items[this.m_Items.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Counts active users for UserAccess.Internal.
        /// </summary>
        public static int GetActiveUserCount()
        {
            return GetActiveUserCount(UserAccess.Internal);
        }

        /// <summary>
        /// Counts users with STATUS_ID 1 whose unit's UNIT_TYPE_ID equals the integer value of
        /// Access. The result is 0 when no connection string is set or when the query throws,
        /// because the catch is empty. Opening the connection happens before the try, so an error
        /// there reaches the caller.
        /// </summary>
        public static int GetActiveUserCount(UserAccess Access)
        {
            int Count = 0;
            if (Globals.ConnectionString != null)
            {
                SqlConnection connection = new SqlConnection();
                connection.ConnectionString = Globals.ConnectionString;
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                connection.Open();
                try
                {
                    command.CommandText = string.Format("SELECT COUNT(*) FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE [USER].STATUS_ID = 1 AND UNIT.UNIT_TYPE_ID = {0}", (int) Access);
                    Count = Convert.ToInt32(command.ExecuteScalar());
                }
                catch (Exception)
                {
                }
                finally
                {
                    connection.Close();
                    command = null;
                    connection = null;
                }
            }
            return Count;
        }

        /// <summary>
        /// Returns true only when none of the listed tables refers to the user in any of the
        /// checked columns. If a query throws, the result is false, and StatusMessage holds the
        /// error and the failing SQL.
        /// </summary>
        public bool isRemovable(int iID)
        {
            // Starts true and turns false at the first table that refers to the user.
            bool isRemove = true;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            // Open runs before the try, so a failure to connect throws to the caller rather than
            // returning false.
            connection.Open();
            try
            {
                // The ID is formatted once and reused as {0} in every query below.
                string Tempstring = iID.ToString();
                // This first check always runs.
                command.CommandText = string.Format("SELECT COUNT(COMPONENT_ID) FROM COMPONENT WHERE USER_ID = {0}", Tempstring);
                if (Convert.ToInt32(command.ExecuteScalar()) > 0)
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(COMPONENT_KIT_LINK_ID) FROM COMPONENT_KIT_LINK WHERE USER_ID = {0}", Tempstring);
                // The && short-circuits, so once isRemove is false the later ExecuteScalar calls
                // are skipped and no more queries reach the server. CommandText is still
                // reassigned at each step, so after an early hit it ends up holding the last
                // query's text.
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(COMPONENT_TYPE_ID) FROM COMPONENT_TYPE WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(COMPONENT_VIEW_ID) FROM COMPONENT_VIEW WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(CORRESPOND_ID) FROM CORRESPOND WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(COUNTRY_ID) FROM COUNTRY WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(EQUIPMENT_ID) FROM EQUIPMENT WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(EXEC_SUMMARY_ID) FROM EXEC_SUMMARY WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(EXEC_SUMMARY_HISTORY_ID) FROM EXEC_SUMMARY_HISTORY WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(FAILURE_ID) FROM FAILURE WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(FAILURE_SYMPTOM_LINK_ID) FROM FAILURE_SYMPTOM_LINK WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(FAILURESET_ID) FROM FAILURESET WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(FAILURESET_COMPONENT_ID) FROM FAILURESET_COMPONENT WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(FAILURESET_COMPONENT_LINK_ID) FROM FAILURESET_COMPONENT_LINK WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(FAILURESET_TEST_ID) FROM FAILURESET_TEST WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(FAILURESET_TESTORDER_ID) FROM FAILURESET_TESTORDER WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(HEADING_ID) FROM HEADING WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(HEADING_HISTORY_ID) FROM HEADING_HISTORY WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                // Tables with more than one user column are matched with OR, so the user counts as
                // referenced through any of them. {0} appears twice, and both take the same ID.
                command.CommandText = string.Format("SELECT COUNT(INSPECTION_ID) FROM INSPECTION WHERE PROJECT_MGR_ID = {0} OR CREATOR_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(INSPECTION_HISTORY_ID) FROM INSPECTION_HISTORY WHERE PROJECT_MGR_ID = {0} OR CREATOR_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(INSPECTION_ITEM_ID) FROM INSPECTION_ITEM WHERE UPDDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(INSPECTION_ITEM_HISTORY_ID) FROM INSPECTION_ITEM_HISTORY WHERE UPDDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(ITEM_PROPERTY_DATA_LINK_ID) FROM ITEM_PROPERTY_DATA_LINK WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(KIT_ID) FROM KIT WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(LOCATION_ID) FROM LOCATION WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(LOCATION_LINK_ID) FROM LOCATION_LINK WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PARAGRAPH_ID) FROM PARAGRAPH WHERE SPECIALIST_USER_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PARAGRAPH_DETAIL_ID) FROM PARAGRAPH_DETAIL WHERE SPECIALIST_USER_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PARAGRAPH_DETAIL_HISTORY_ID) FROM PARAGRAPH_DETAIL_HISTORY WHERE SPECIALIST_USER_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PARAGRAPH_HISTORY_ID) FROM PARAGRAPH_HISTORY WHERE SPECIALIST_USER_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PART_ID) FROM PART WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PART_TYPE_ID) FROM PART_TYPE WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PRICING_ID) FROM PRICING WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PRICING_HISTORY_ID) FROM PRICING_HISTORY WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                // PROCEDURE is bracketed because it is a reserved word in T-SQL.
                command.CommandText = string.Format("SELECT COUNT(PROCEDURE_ID) FROM [PROCEDURE] WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PROCEDURE_DETAIL_ID) FROM PROCEDURE_DETAIL WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PROCEDURE_LINK_ID) FROM PROCEDURE_LINK WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PROCEDURE_TYPE_ID) FROM PROCEDURE_TYPE WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                // PROCEDURES is a separate table from [PROCEDURE] above, counted here on its
                // PROCEDURE_ID column.
                command.CommandText = string.Format("SELECT COUNT(PROCEDURE_ID) FROM PROCEDURES WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PROJECT_ID) FROM PROJECT WHERE USER_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(PROJECT_HISTORY_ID) FROM PROJECT_HISTORY WHERE USER_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                // Three columns are checked here: USER_ID, CREATOR_ID and UPDATE_USER_ID.
                command.CommandText = string.Format("SELECT COUNT(REMINDER_ID) FROM REMINDER WHERE USER_ID = {0} OR CREATOR_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(REMINDER_HISTORY_ID) FROM REMINDER_HISTORY WHERE USER_ID = {0} OR CREATOR_ID = {0} OR UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(RESPONSE_HISTORY_ID) FROM RESPONSE_HISTORY WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(ROLE_MENU_LINK_ID) FROM ROLE_MENU_LINK WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(SYMPTOM_ID) FROM SYMPTOM WHERE UPDATE_USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(TEST_ID) FROM TEST WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(TEST_TYPE_ID) FROM TEST_TYPE WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(TOOL_ID) FROM TOOL WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(TOOL_DETAIL_ID) FROM TOOL_DETAIL WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                // UPDATE is bracketed as a reserved word.
                command.CommandText = string.Format("SELECT COUNT(UPDATE_ID) FROM [UPDATE] WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(USER_LOG_ID) FROM USER_LOG WHERE USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                // The user counts as referenced whether they hold the role link or last changed
                // it.
                command.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE UPDATE_USER_ID = {0} OR USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
                command.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_HISTORY_ID) FROM USER_PROJECT_ROLE_LINK_HISTORY WHERE UPDATE_USER_ID = {0} OR USER_ID = {0}", Tempstring);
                if (isRemove && (Convert.ToInt32(command.ExecuteScalar()) > 0))
                {
                    isRemove = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure makes the user non-removable, whatever the earlier checks found.
                isRemove = false;
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            connection.Close();
            command = null;
            connection = null;
            return isRemove;
        }

        public void RemoveFromList(int iID)
        {
        }


        /// <summary>
        /// Deletes the USER row by ID. It does not call isRemovable, so callers that need the
        /// reference check call that first. Exactly one affected row empties the whole in-memory
        /// list, not just that user, so the caller reloads to see the remaining users. Zero rows
        /// leaves the list as it was and sets the message "Could not remove ID n".
        /// </summary>
        public void Remove(int iID)
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            try
            {
                command.CommandText = "DELETE FROM [User] WHERE(User_ID = " + iID.ToString() + ")";
                int rtn = command.ExecuteNonQuery();
                if (rtn == 1)
                {
                    base.Clear();
                }
                else
                {
                    this.m_StatusMessage = "Could not remove ID " + iID;
                }
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            connection.Close();
            command = null;
            connection = null;
        }

        /// <summary>
        /// Appends to strUnitIDList the chain of parent units above iCurrentID, as found in
        /// arTreeItems. For each item whose ID matches and whose ParentID is above 0, it adds
        /// ",ParentID" and recurses on that parent. Example: with items 5→3, 3→1 and 1→0, starting
        /// from 5 with list "5", it adds 3 and then 1, giving "5,3,1". It stops at 1 because that
        /// item's parent is 0. With unitType_id 2 it returns at 3, giving "5,3". A parent missing
        /// from the array also ends the walk.
        /// </summary>
        private void GetParentUnits(ref TreeItem[] arTreeItems, int iCurrentID, ref string strUnitIDList)
        {
            foreach (TreeItem ti in arTreeItems)
            {
                if ((ti.ID == iCurrentID) && (ti.ParentID > 0))
                {
                    if ((this.unitType_id == 2) && (ti.ParentID == 1))
                    {
                        return;
                    }
                    strUnitIDList = strUnitIDList + "," + ti.ParentID;
                    this.GetParentUnits(ref arTreeItems, ti.ParentID, ref strUnitIDList);
                }
            }
        }

        /// <summary>
        /// Loads users whose IDs appear in strUserList, a comma-separated list whose first
        /// character is dropped. Example: ",5, x,9" becomes "5, x,9". The trimmed parts 5 and 9
        /// parse and "x" is skipped, giving IN (5,9), so only parsed integers reach the SQL. An
        /// empty string throws in Remove. A list with no valid number leaves IN () empty and the
        /// query fails. Both cases end in StatusMessage with an empty list.
        /// </summary>
        public int LoadByList(string strUserList)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                StringBuilder idList = new StringBuilder();
                foreach (string part in strUserList.Remove(0, 1).Split(','))
                {
                    int id;
                    if (int.TryParse(part.Trim(), out id))
                    {
                        if (idList.Length > 0)
                        {
                            idList.Append(",");
                        }
                        idList.Append(id);
                    }
                }
                // USER_ID > 2 drops IDs 1 and 2 even when they are listed.
                command.CommandText = string.Format(" SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM DBO.[USER] WHERE USER_ID IN ({0})  AND USER_ID > 2", idList.ToString());
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // The loaders below share this pattern: build the User from its ID and login,
                    // then set m_ParentID on the item just appended from PARENT_USER_ID. GetInt32
                    // throws on a NULL in that column, which ends the load with the rows read so
                    // far kept.
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                // The connection is closed in finally; the list keeps any users added before an
                // error.
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads users whose unit is in the set the context user can view, built as comma-separated
        /// IDs. For internal lookups the list starts with the context user's own unit, followed by
        /// each unit from BusinessUnits(ContextUserID, true). For vendor lookups it holds only the
        /// units from BusinessUnits(2, ContextUserID, true). Example: own unit 4 and viewable units
        /// 7 and 9 give IN(4,7,9).
        /// </summary>
        public int LoadAllUsers(bool isVendor)
        {
            // These lines run before the try, so an exception from the User or its BusinessUnit
            // reaches the caller instead of StatusMessage.
            User contextUser = new User(this.m_UserContextID, "");
            this.m_BusinessUnitID = contextUser.BusinessUnit.ID;
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                StringBuilder builder = new StringBuilder();
                BusinessUnits viewableUint;
                if (isVendor)
                {
                    viewableUint = new BusinessUnits(2, this.ContextUserID, true);
                }
                else
                {
                    builder.Append(contextUser.BusinessUnit.ID.ToString());
                    viewableUint = new BusinessUnits(this.ContextUserID, true);
                }
                for (int i = 0; i < viewableUint.Count; i++)
                {
                    // Only the first ID goes in without a comma. In the internal case the context
                    // unit is already in the builder, so every viewable unit gets one.
                    if (builder.Length == 0)
                    {
                        builder.AppendFormat("{0}", viewableUint[i].ID);
                    }
                    else
                    {
                        builder.AppendFormat(",{0}", viewableUint[i].ID);
                    }
                }
                // The USER_TYPE join adds no column or filter, but it drops users whose
                // USER_TYPE_ID has no USER_TYPE row. An empty vendor unit set gives IN(), and the
                // resulting query error ends in StatusMessage.
                command.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM [USER] INNER JOIN USER_TYPE ON USER_TYPE.USER_TYPE_ID = [USER].USER_TYPE_ID WHERE (UNIT_ID IN({0})) AND USER_ID > 2", builder.ToString());
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads every user except IDs 1 and 2, active or not.
        /// </summary>
        public int LoadAllUsers()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = " SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM DBO.[USER] WHERE USER_ID NOT IN (1,2) ";
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Same query as LoadAllUsers(); with bOnlyActive it appends STATUS_ID = 1 to the end of
        /// the WHERE clause, where the leading space keeps the SQL valid.
        /// </summary>
        public int LoadAllUsersByStatus(bool bOnlyActive)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = " SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM DBO.[USER] WHERE USER_ID NOT IN (1,2) ";
                if (bOnlyActive)
                {
                    command.CommandText = command.CommandText + " AND STATUS_ID = 1";
                }
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads the distinct IDs of users in a unit of type 1 who hold any role link on the
        /// project, whatever the link's dates. Each User is built with an empty name and no parent
        /// ID.
        /// </summary>
        public int LoadInternalUsersWithRoleOnProject(int iProjectID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("SELECT DISTINCT dbo.USER_PROJECT_ROLE_LINK.USER_ID\r\n                    FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN\r\n                    dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN\r\n                    dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID\r\n                    WHERE (dbo.UNIT.UNIT_TYPE_ID = 1) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND dbo.USER_PROJECT_ROLE_LINK.USER_ID > 2", iProjectID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), ""));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Any role: a role ID of 0 adds no role filter in the three-argument overload.
        /// </summary>
        public int LoadUsersWithRoleOnProject(int iProjectID, bool isVendor)
        {
            return this.LoadUsersWithRoleOnProject(iProjectID, 0, isVendor);
        }

        /// <summary>
        /// Loads users with a current role link on the project whose role's VENDOR flag matches
        /// isVendor. It then keeps only those for whom RoleManager.IsEnable grants
        /// CorrespondenceReceive on iHeadingID. A link is current when STARTING is at or before
        /// Globals.SqlTimeZoneOffset and ENDING is NULL or at or after it, with that value placed
        /// into the SQL text as is. There is no try block, so SQL errors reach the caller and
        /// StatusMessage is not set.
        /// </summary>
        public int LoadUsersToReceiveCorrespondence(int iProjectID, int iHeadingID, bool isVendor)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            User contextUser = new User(this.ContextUserID, "");
            command.Connection = new SqlConnection();
            command.Connection.ConnectionString = Globals.ConnectionString;
            command.Connection.Open();
            // Roles come from ROLE rows whose VENDOR is 1 when isVendor is true and 0 otherwise.
            command.CommandText = string.Format("SELECT DISTINCT USER_ID FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID IN (SELECT ROLE_ID FROM ROLE WHERE VENDOR = {0}) AND PROJECT_ID = {1} AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= " + Globals.SqlTimeZoneOffset + ")) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= " + Globals.SqlTimeZoneOffset + " AND USER_ID > 2", isVendor ? 1 : 0, iProjectID);
            SqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // The permission check runs once per returned user ID while the reader is still
                // open.
                if (RoleManager.IsEnable(reader.GetInt32(0), iHeadingID, Permisson.CorrespondenceReceive))
                {
                    this.m_Items.Add(new User(reader.GetInt32(0), ""));
                }
            }
            command.Connection.Close();
            return this.m_Items.Count;
        }

        /// <summary>
        /// Same as the overload above, except that users qualify by belonging to unit iVendorID
        /// instead of by the role's VENDOR flag.
        /// </summary>
        public int LoadUsersToReceiveCorrespondence(int iProjectID, int iHeadingID, int iVendorID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            User contextUser = new User(this.ContextUserID, "");
            command.Connection = new SqlConnection();
            command.Connection.ConnectionString = Globals.ConnectionString;
            command.Connection.Open();
            command.CommandText = string.Format("SELECT DISTINCT USER_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= " + Globals.SqlTimeZoneOffset + ")) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= " + Globals.SqlTimeZoneOffset + " AND USER_ID IN (SELECT USER_ID FROM [USER] WHERE UNIT_ID = {1} AND USER_ID > 2) ", iProjectID, iVendorID);
            SqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                if (RoleManager.IsEnable(reader.GetInt32(0), iHeadingID, Permisson.CorrespondenceReceive))
                {
                    this.m_Items.Add(new User(reader.GetInt32(0), ""));
                }
            }
            command.Connection.Close();
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads distinct users with a current role link on the project, filtered by unit type
        /// according to whether the context user is a vendor.
        /// </summary>
        public int LoadUsersWithRoleOnProject(int iProjectID, int iRoleID, bool isVendor)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            User contextUser = new User(this.ContextUserID, "");
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                StringBuilder builder = new StringBuilder();
                builder.Append(" SELECT DISTINCT dbo.[USER].USER_ID, dbo.[USER].LOGIN, dbo.[USER].PARENT_USER_ID");
                builder.Append(" FROM  dbo.UNIT INNER JOIN");
                builder.Append(" dbo.[USER] INNER JOIN");
                builder.Append(" dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID ON ");
                builder.Append(" dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID");
                // When the context user is a vendor, isVendor true keeps only the context user's
                // own unit, which must be of type 2. isVendor false keeps all type 1 units, and
                // that format string uses only {1}.
                if (contextUser.isVendor)
                {
                    if (isVendor)
                    {
                        builder.AppendFormat(" WHERE (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.[USER].UNIT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})", contextUser.UnitID, iProjectID);
                    }
                    else
                    {
                        builder.AppendFormat(" WHERE (dbo.UNIT.UNIT_TYPE_ID = 1) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) ", contextUser.UnitID, iProjectID);
                    }
                }
                else
                {
                    // When the context user is not a vendor, isVendor picks unit type 2 and
                    // otherwise type 1, across all units.
                    builder.AppendFormat(" WHERE (dbo.UNIT.UNIT_TYPE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) ", isVendor ? 2 : 1, iProjectID);
                }
                // Role 0 means any role.
                if (iRoleID != 0)
                {
                    builder.AppendFormat(" AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0})", iRoleID);
                }
                // Same current-link test as in LoadUsersToReceiveCorrespondence.
                builder.Append(" AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= " + Globals.SqlTimeZoneOffset + ")) AND (dbo.USER_PROJECT_ROLE_LINK.STARTING <= " + Globals.SqlTimeZoneOffset + ") AND dbo.[USER].USER_ID > 2");
                command.CommandText = builder.ToString();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads active users (STATUS_ID 1) of iBusinessUnitID and of its parent units of the same
        /// type, ordered by login. Units of UnitType are read into a TreeItem array, GetParentUnits
        /// extends the ID list from it, and the list goes into IN. Example: unit 5 with parents 3
        /// and 1 gives IN (5,3,1), or (5,3) when UnitType is 2.
        /// </summary>
        public int LoadUsers(int iBusinessUnitID, int UnitType)
        {
            // Must be set before GetParentUnits runs, since the walk reads it.
            this.unitType_id = UnitType;
            this.m_BusinessUnitID = iBusinessUnitID;
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = "SELECT COUNT(UNIT_ID) FROM UNIT WHERE UNIT_TYPE_ID = " + UnitType;
                int iItemCount = Convert.ToInt32(command.ExecuteScalar());
                // The array length comes from the count query, and the loop below fills it in
                // reader order.
                TreeItem[] tiCurrentMainTreeItem = new TreeItem[iItemCount];
                command.CommandText = "SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = " + UnitType;
                SqlDataReader reader = command.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    tiCurrentMainTreeItem[i] = new TreeItem(reader.GetInt32(0), reader.GetInt32(1));
                    i++;
                }
                reader.Close();
                string strUnitIDList = this.m_BusinessUnitID.ToString();
                this.GetParentUnits(ref tiCurrentMainTreeItem, this.m_BusinessUnitID, ref strUnitIDList);
                // The USER_TYPE join drops users whose type has no row.
                command.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM [USER] INNER JOIN USER_TYPE ON USER_TYPE.USER_TYPE_ID = [USER].USER_TYPE_ID WHERE UNIT_ID in ({0}) AND [USER].STATUS_ID = 1 AND [USER].USER_ID > 2 ORDER BY LOGIN ASC ", strUnitIDList);
                SqlDataReader SQLReader = command.ExecuteReader();
                while (SQLReader.Read())
                {
                    this.m_Items.Add(new User((int) SQLReader.GetSqlInt32(0), SQLReader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = SQLReader.GetInt32(2);
                }
                SQLReader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads distinct users in type 2 units who hold any role link on the project, with no date
        /// check. A positive iVendorUnitID narrows the result to that unit and adds USER_ID &gt; 2.
        /// Zero or below covers every type 2 unit with no ID condition.
        /// </summary>
        public int LoadVendorUsersWithRoleOnProject(int iVendorUnitID, int iProjectID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                StringBuilder builder = new StringBuilder();
                builder.Append(" SELECT DISTINCT dbo.[USER].USER_ID, dbo.[USER].LOGIN, dbo.[USER].PARENT_USER_ID");
                builder.Append(" FROM  dbo.UNIT INNER JOIN");
                builder.Append(" dbo.[USER] INNER JOIN");
                builder.Append(" dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID ON ");
                builder.Append(" dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID");
                builder.AppendFormat(" WHERE (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0})", iProjectID);
                if (iVendorUnitID > 0)
                {
                    builder.AppendFormat(" AND (dbo.UNIT.UNIT_ID = {0})  AND dbo.[USER].USER_ID > 2", iVendorUnitID);
                }
                command.CommandText = builder.ToString();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Searches login, first name and last name for LikeName without regard to case, then
        /// filters matches by the searcher's units and the two flags. The pattern is passed as a
        /// parameter with % on both sides, so "smi" becomes '%SMI%'. Any % or _ inside LikeName
        /// acts as a LIKE wildcard. A null LikeName throws on ToUpper and ends in StatusMessage.
        /// </summary>
        public int LoadBySomeString(User Searcher, string LikeName, bool isShowInternalUser, bool isShowVendorUser)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                // The parentheses make USER_ID > 2 apply to all three name matches.
                command.CommandText = "SELECT TOP 100 PERCENT USER_ID FROM [USER] WHERE (UPPER(LOGIN) LIKE @LikeName OR UPPER(FIRSTNAME) LIKE @LikeName OR UPPER(LASTNAME) LIKE @LikeName) AND USER_ID > 2";
                command.Parameters.AddWithValue("@LikeName", "%" + LikeName.ToUpper() + "%");
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    User newUser = new User((int) reader.GetSqlInt32(0), "");
                    // A match is kept only if its unit is the searcher's own unit or a child of
                    // it, or if the user is a vendor.
                    if (Searcher.BusinessUnit.IsChild(newUser.BusinessUnit.ID) || (newUser.BusinessUnit.ID == Searcher.BusinessUnit.ID) || newUser.isVendor)
                    {
                        // Both flags true keeps everyone who passed; internal only keeps
                        // non-vendors; vendor only keeps vendors; both false keeps nobody.
                        if ((isShowInternalUser && isShowVendorUser))
                        {
                            this.m_Items.Add(newUser);
                        }
                        else if (isShowInternalUser && (isShowVendorUser == false) && (newUser.isVendor == false))
                        {
                            this.m_Items.Add(newUser);
                        }
                        else if ((isShowInternalUser == false) && isShowVendorUser && newUser.isVendor)
                        {
                            this.m_Items.Add(newUser);
                        }
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads all users in type 1 units except IDs 1 and 2, of any status.
        /// </summary>
        public int LoadInternalUsers()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = "SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM [USER] INNER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 1 AND USER_ID > 2";
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads all users in type 2 units except IDs 1 and 2, of any status.
        /// </summary>
        public int LoadAllVendorUsers()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = "SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM [USER] INNER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 2 AND USER_ID > 2";
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads user IDs only, ordered by ID. userType chooses the unit type: Internal gives 1,
        /// External gives 2, and any other value adds no unit type condition.
        /// </summary>
        public int LoadUsersByUserType(EnumUserType userType, bool isOnlyActive)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                StringBuilder builder = new StringBuilder();
                // With isOnlyActive, a user qualifies by having at least one role link current at
                // Globals.SqlTimeZoneOffset. Here USER_ID > 2 sits inside the userType cases, so
                // it is left out for other values. Without isOnlyActive the test is STATUS_ID = 1,
                // and USER_ID > 2 always applies.
                if (isOnlyActive)
                {
                    builder.Append("SELECT A.USER_ID , B.FIRSTNAME , C.NAME  ");
                    builder.Append(" FROM (SELECT DISTINCT USER_ID FROM USER_PROJECT_ROLE_LINK WHERE ");
                    builder.Append(" ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= " + Globals.SqlTimeZoneOffset + ")) ");
                    builder.Append(" AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= " + Globals.SqlTimeZoneOffset + ") A , DBO.[USER] B , UNIT C");
                    builder.Append(" WHERE A.USER_ID = B.USER_ID AND  B.UNIT_ID = C.UNIT_ID");
                    switch (userType)
                    {
                        case EnumUserType.Internal:
                            builder.Append(" AND C.UNIT_TYPE_ID = 1 AND A.USER_ID > 2 ");
                            break;

                        case EnumUserType.External:
                            builder.Append(" AND C.UNIT_TYPE_ID = 2 AND A.USER_ID > 2 ");
                            break;
                    }
                    builder.Append(" ORDER BY A.USER_ID");
                }
                else
                {
                    builder.Append("SELECT A.USER_ID  FROM [USER] A, UNIT B WHERE  A.UNIT_ID = B.UNIT_ID  AND A.STATUS_ID = 1 AND A.USER_ID > 2 ");
                    switch (userType)
                    {
                        case EnumUserType.Internal:
                            builder.Append(" AND B.UNIT_TYPE_ID = 1");
                            break;

                        case EnumUserType.External:
                            builder.Append(" AND B.UNIT_TYPE_ID = 2");
                            break;
                    }
                    builder.Append(" ORDER BY A.USER_ID");
                }
                command.CommandText = builder.ToString();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), ""));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads the users of one unit, but only if that unit's type is 2; any other unit gives an
        /// empty list.
        /// </summary>
        public int LoadVendorUsers(int iVendorUnitID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM [USER] INNER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 2 AND UNIT.UNIT_ID = {0} AND USER_ID > 2", iVendorUnitID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads the users of the given USER_TYPE_ID except IDs 1 and 2, of any status.
        /// </summary>
        public int LoadByUserType(int UserTypeID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ID, LOGIN, PARENT_USER_ID FROM [USER] WHERE USER_TYPE_ID = {0} AND USER_ID > 2", UserTypeID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                    ((User) this.m_Items[this.m_Items.Count - 1]).m_ParentID = reader.GetInt32(2);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads the users of the unit with ID and login only, with no parent ID set. The query
        /// takes the unit from the UnitID field, and the constructor that calls this sets that
        /// field to the same value first.
        /// </summary>
        private int LoadUsersByUnit(int iUnitID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ID, LOGIN FROM [USER] WHERE UNIT_ID = {0} AND USER_ID > 2", this.UnitID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads the users of the UnitID unit. When InactiveShown is false, only STATUS_ID 1 and
        /// IDs above 2 are kept. When it is true, clause stays empty and every user of the unit is
        /// loaded with no ID condition.
        /// </summary>
        private int LoadUsersByStatus(bool InactiveShown)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                string clause = string.Empty;
                if (!InactiveShown)
                {
                    clause = " AND STATUS_ID = 1 AND USER_ID > 2";
                }
                command.CommandText = string.Format("SELECT TOP 100 PERCENT USER_ID, LOGIN FROM [USER] WHERE UNIT_ID = {0}{1}", this.UnitID, clause);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new User((int) reader.GetSqlInt32(0), reader.GetString(1)));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                this.StatusMessage = ex.Message + " " + command.CommandText;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// A unit ID and its parent unit ID, as read from UNIT for GetParentUnits; a ParentID of 0
        /// or less ends the walk.
        /// </summary>
        internal struct TreeItem
        {
            public int ID;
            public int ParentID;
            public TreeItem(int iID, int iParentID)
            {
                this.ID = iID;
                this.ParentID = iParentID;
            }
        }
    }
}
