/*
 * Represents one user row as an object: instance properties read and write single columns of the
 * USER table through the base class helpers GetStringProperty, GetIntProperty, GetDateProperty and
 * UpdateField, keyed by the user's ID. Static helpers open their own SqlConnection for one-off
 * lookups by user ID, such as vendor or inspector membership, password, full name, unit and email.
 * A few setters carry business rules: LoginName refuses a login another user already has, and
 * StatusID deactivation archives and deletes project roles and then renames the login. The user's
 * BusinessUnit is built once, either in the named constructors or lazily on first access, and is
 * kept for the life of the object.
 */
using System;
using System.Data;
using System.Net.Mail;
using System.Text;
using System.Data.SqlClient;
using System.Net.Sockets;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Web.Security;
using System.Web;




namespace BeldeRen
{
    /// <summary>
    /// Each getter reads its column anew on every access, so repeated reads in one expression (as
    /// in Manager or Company) run repeated lookups; only ParentID and BusinessUnit are cached in
    /// fields.
    /// </summary>
    public class User : BaseObject
    {
        /// <summary>
        /// Chains to the (ID, Name) constructor with an empty name, so it too builds the
        /// BusinessUnit from UnitID straight away.
        /// </summary>
        public User(int ID) : this(ID, "") { }
        public User(int ID, string Name)
            : base(ID, Name)
        {
            // UnitID is read here, so creating a User already looks up its unit; the BusinessUnit
            // kept here is not rebuilt when UnitID is later set.
            m_BusinessUnit = new BusinessUnit(UnitID, "");
        }

       
        /// <summary>
        /// Unlike the other constructors this one leaves m_BusinessUnit null, so the BusinessUnit
        /// getter builds it on first use.
        /// </summary>
        public User(int ID, int iUserContextID)
            : base(ID, iUserContextID)
        {
        }
        //Constructor that can takein the ProjectID.
        public User(int ID, string Name, int projectID)
            : base(ID, Name)
        {
            // Project_ID is set before the BusinessUnit is built; both stay as given for the life
            // of the object.
            this.Project_ID = projectID;
            m_BusinessUnit = new BusinessUnit(UnitID, "");
        }
        /// <summary>
        /// Holds the project passed to the three-argument constructor or set through ProjectID; it
        /// stays 0 otherwise.
        /// </summary>
        private int Project_ID;
        private bool m_isSelected;
        //True if the user is a vendor user
        /// <summary>
        /// Check If current user is vendor user or not
        /// </summary>
        /// <param name="iUserID"></param>
        /// <returns></returns>
        public static bool isVendorUser(int iUserID)
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            // Returns the UNIT_TYPE_ID of the user's unit; when no user matches, ExecuteScalar
            // yields null and Convert.ToInt32 turns that into 0, so the result is false.
            objCommand.CommandText = String.Format("SELECT dbo.UNIT.UNIT_TYPE_ID FROM dbo.[USER] INNER JOIN dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID WHERE (dbo.[USER].USER_ID = {0})", iUserID);
            int iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
            objConnection.Close();
            objCommand.Dispose();
            // Only type 2 counts here, while the isVendor property treats every type other than 1
            // as a vendor, so the two can disagree for a third unit type.
            if (iRetVal == 2)//Type id Vendor = 2
            {
                return true;
            }
            return false;
        }
        public static bool isTPIUser(int iUserID, int iProjectID)
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            // Counts UNIT_PROJECT_LINK rows with INSPECT = 1 that join this project to the user's
            // unit; both IDs are formatted into the SQL text as integers.
            objCommand.CommandText = String.Format(@"SELECT     COUNT(*) AS TPIUser
FROM dbo.UNIT_PROJECT_LINK INNER JOIN
dbo.[USER] ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.[USER].UNIT_ID
WHERE (dbo.UNIT_PROJECT_LINK.INSPECT = 1) AND (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.[USER].USER_ID = {1})", iProjectID, iUserID);
            // Convert.ToBoolean on the integer count gives true for any nonzero count, so 1 or 3
            // matching links both return true and 0 returns false.
            bool iRetVal = Convert.ToBoolean(objCommand.ExecuteScalar());
            objConnection.Close();
            objCommand.Dispose();
            return iRetVal;
        }
        public int ProjectID
        {
            get { return Project_ID;}
            set { Project_ID = value; }
        }
        /// <summary>
        /// method is used to check that email is exist or not
        /// </summary>
        /// <param name="strEmail"></param>
        /// <returns></returns>
        public static bool EmailExists(string strEmail)
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            objCommand.CommandText = "SELECT COUNT (USER_ID) FROM [USER] WHERE EMAIL_ADDRESS1 = @Email";
            // A null email is sent as an empty string, so EmailExists(null) counts the users whose
            // EMAIL_ADDRESS1 is empty.
            objCommand.Parameters.AddWithValue("@Email", strEmail ?? "");
            int iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
            objConnection.Close();
            objCommand.Dispose();
            // The count becomes a bool, so duplicates do not change the answer: 2 matching users
            // returns true just as 1 does.
            return Convert.ToBoolean(iRetVal);
        }
        //True if the company exists
        /// <summary>
        /// it retuene true if compnay is exit
        /// </summary>
        /// <param name="strCompanyName"></param>
        /// <returns></returns>
        public static bool CompanyExists(string strCompanyName)
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            objCommand.CommandText = "SELECT COUNT (UNIT_ID) FROM [UNIT] WHERE NAME = @CompanyName";
            // Matches the UNIT table's NAME column exactly as given; a null name is sent as an
            // empty string.
            objCommand.Parameters.AddWithValue("@CompanyName", strCompanyName ?? "");
            int iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
            objConnection.Close();
            objCommand.Dispose();
            return Convert.ToBoolean(iRetVal);
        }
        //True if login exists
        /// <summary>
        /// return true if login exist for perticular Login
        /// </summary>
        /// <param name="strLogin"></param>
        /// <returns></returns>
        public static bool LoginExists(string strLogin)
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            objCommand.CommandText = "SELECT COUNT( USER_ID) FROM [USER] WHERE LOGIN = @Login";
            // Checks every user including inactive ones, whose logins StatusID renames with an
            // "_Inactive" suffix, so a deactivated user's original login reads as free again.
            objCommand.Parameters.AddWithValue("@Login", strLogin ?? "");
            int iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
            objConnection.Close();
            objCommand.Dispose();
            return Convert.ToBoolean(iRetVal);
        }
        /// <summary>
        /// 0 means not loaded yet; the ParentID getter fills it on first read.
        /// </summary>
        internal int m_ParentID;
        public int ParentID
        {
            get
            {
                // A user whose PARENT_USER_ID really is 0 is read again on every access, because 0
                // also marks the empty cache.
                if (m_ParentID == 0)
                {
                    m_ParentID = GetIntProperty("PARENT_USER_ID", "USER");
                }
                return m_ParentID;
            }
            set
            {
                // The cache takes the new value only when UpdateField returns nonzero, so a failed
                // update leaves the old cached parent in place.
                if (UpdateField("PARENT_USER_ID", "USER", value) != 0)
                {
                    m_ParentID = value;
                }
            }
        }
        /// <summary>
        /// Returns the stored PASSWORD column, which the Password setter fills with a hash rather
        /// than the plain text.
        /// </summary>
        public static string GetPassword(int iUserID)
        {
            string retVal = "";
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            objCommand.CommandText = String.Format("SELECT PASSWORD FROM [USER] WHERE USER_ID = {0}", iUserID);
            SqlDataReader dataReader = objCommand.ExecuteReader();
            // If several rows came back the last one would win; when no user matches, retVal stays
            // an empty string, and SqlDataReader.GetString throws if the column is NULL.
            while (dataReader.Read())
            {
                retVal = String.Format("{0}", dataReader.GetString(0));
            }
            dataReader.Close();
            objConnection.Close();
            objCommand.Dispose();
            return retVal;
        }
        public string Password
        {
            get
            {
                return GetStringProperty("PASSWORD", "USER");
            }
            set
            {
                // The user ID is prefixed to the plain password before SHA1 hashing, so ID 42 with
                // password "abc" hashes the string "42abc" and two users with the same password
                // store different values; code comparing passwords must build the hash the same
                // way.
                UpdateField("PASSWORD", "USER", FormsAuthentication.HashPasswordForStoringInConfigFile(ID.ToString() + value, "SHA1"));
            }
        }

        //The user's login name with a hyperlink
        public string LoginNameWithHyperlink
        {
            get
            {
                // The link points at the user property page for this ID in editable mode; only the
                // login text is HTML-encoded, the URL holds just the integer ID.
                string strURL = "UserProperty.aspx?from=1&UserID=" + ID + "&ReadOnly=false&Category=USER&Added=false";
                return "<a href=\"" + strURL + "\">" + HttpUtility.HtmlEncode(this.LoginName) + "</a>";
            }
        }

        //The user's login name
        public string LoginName
        {
            get
            {
                return GetStringProperty("LOGIN", "USER");
            }
            set
            {
                SqlConnection objConnection = new SqlConnection();
                objConnection.ConnectionString = Globals.ConnectionString;
                SqlCommand objCommand = new SqlCommand();
                objCommand.Connection = objConnection;
                // Counts other users with the wanted login, excluding this user's own row, so
                // setting the login to its current value passes the check.
                objCommand.CommandText = String.Format("SELECT COUNT(USER_ID) FROM [USER] WHERE LOGIN = @Login AND USER_ID <> {0}", m_ID);
                objCommand.Parameters.AddWithValue("@Login", value ?? "");
                objCommand.Connection.Open();
                int total_loginNames = Convert.ToInt32(objCommand.ExecuteScalar());
                objCommand.Connection.Close();
                objCommand.Dispose();
                // The login is written only when no other user holds it; otherwise the stored
                // login stays as it was and no exception is thrown.
                if (total_loginNames == 0)
                {
                    UpdateField("LOGIN", "USER", value);
                }
                else
                {
                    // Callers must read StatusMessage to learn that the rename was refused, since
                    // the setter itself returns normally.
                    StatusMessage = String.Format("The Login {0} exists in the database and can not be used", value);
                }
            }
        }

        //The user type 
        public int UserTypeID
        {
            get
            {
                return GetIntProperty("USER_TYPE_ID", "USER");
            }
            set
            {
                UpdateField("USER_TYPE_ID", "USER", value);
            }
        }

        //Status ID - Active, Inactive
        public int StatusID
        {
            get
            {
                return GetIntProperty("STATUS_ID", "USER");
            }
            set
            {
                // Only 1 and 2 are handled; any other value is silently ignored and leaves
                // STATUS_ID unchanged.
                if (value == 1) //activating the user
                {
                    BusinessUnit activateUser = new BusinessUnit(UnitID, "");
                    // A user is made active only when their business unit's StatusID is also 1;
                    // otherwise the setter does nothing and gives no message.
                    if (activateUser.StatusID == 1)
                    {
                        UpdateField("STATUS_ID", "USER", value);
                    }
                }
                else if (value == 2) //deactivating the user
                {
                    // Roles are archived and removed before the login is renamed, so the history
                    // rows keep the user's ID regardless of the rename.
                    RemoveAllRoles();

                    string newName = "";
                    SqlConnection objConnection = new SqlConnection();
                    objConnection.ConnectionString = Globals.ConnectionString;
                    SqlCommand objCommand = new SqlCommand();
                    objCommand.Connection = objConnection;
                    // In LIKE the underscore is a one-character wildcard, so this counts every
                    // login that starts with the current login and has at least one more
                    // character, not just earlier "_Inactive" copies.
                    objCommand.CommandText = "SELECT COUNT(USER_ID) FROM [USER] WHERE LOGIN LIKE @Login + '_%'";
                    objCommand.Parameters.AddWithValue("@Login", LoginName ?? "");
                    objCommand.Connection.Open();
                    int total_loginNames = Convert.ToInt32(objCommand.ExecuteScalar());
                    objCommand.Connection.Close();
                    objCommand.Dispose();

                    // Example: login "jsmith" with existing logins "jsmith2" and "jsmith_Inactive"
                    // gives a count of 2 and the new name "jsmith_Inactive2"; with no such logins
                    // the name is just "jsmith_Inactive".
                    newName = LoginName + "_Inactive";
                    if (total_loginNames > 0)
                    {
                        newName = newName + total_loginNames.ToString();
                    }

                    // This goes through the LoginName setter, so if the new name already belongs
                    // to another user the login is not changed and only StatusMessage is set.
                    LoginName = newName;

                    // STATUS_ID is written to 2 even when the rename above was refused.
                    UpdateField("STATUS_ID", "USER", value);
                }
            }
        }

        /// <summary>
        /// Copies every USER_PROJECT_ROLE_LINK row of this user into USER_PROJECT_ROLE_LINK_HISTORY
        /// with a note appended to COMMENTS, then deletes those rows; both statements share one
        /// open connection and the copy must run before the delete.
        /// </summary>
        void RemoveAllRoles()
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            // In the copy, a NULL COMMENTS value becomes an empty string before the note is
            // appended, so archived comments always read as the old text, a space, then the note.
            objConnection.Open();
            //backup the roles
            objCommand.CommandText = String.Format(@"INSERT INTO [USER_PROJECT_ROLE_LINK_HISTORY]
           ([USER_ID]
           ,[PROJECT_ID]
           ,[ROLE_ID]
           ,[STARTING]
           ,[ENDING]
           ,[APPROVE_PUBLICATION]
           ,[APPROVE_OPENING]
           ,[APPROVE_AWARDING]
           ,[VENDOR_SUBMIT]
           ,[APPROVAL_ORDER]
           ,[SHORT_VENDOR_LIST]
           ,[UPDATE_SHORT_LIST]
           ,[APPROVE_FINANCE]
           ,[NO_BID]
           ,[COMMENTS]
           ,[REMINDER_SENT]
           ,[BY_PASS]
           ,[UPDATE_USER_ID]
           ,[UPDATE_TIME]
           ,[DELETED]
           ,[INVITATION_FROM]
           ,[INVITATION_TO]
           ,[AWARD_APROVAL_COMMENTS]
           ,[APPROVE_CONTENT]
           ,[APPROVE_BID_SUBMISSION]
           ,[APPROVE_PROJECT_START]
           ,[APPROVE_CONTRACT_AWARD])
SELECT [USER_ID]
      ,[PROJECT_ID]
      ,[ROLE_ID]
      ,[STARTING]
      ,[ENDING]
      ,[APPROVE_PUBLICATION]
      ,[APPROVE_OPENING]
      ,[APPROVE_AWARDING]
      ,[VENDOR_SUBMIT]
      ,[APPROVAL_ORDER]
      ,[SHORT_VENDOR_LIST]
      ,[UPDATE_SHORT_LIST]
      ,[APPROVE_FINANCE]
      ,[NO_BID]
      ,CAST(ISNULL([COMMENTS], '') AS nvarchar(max)) + ' ' + @Comments
      ,[REMINDER_SENT]
      ,[BY_PASS]
      ,[UPDATE_USER_ID]
      ,[UPDATE_TIME]
      ,[DELETED]
      ,[INVITATION_FROM]
      ,[INVITATION_TO]
      ,[AWARD_APROVAL_COMMENTS]
      ,[APPROVE_CONTENT]
      ,[APPROVE_BID_SUBMISSION]
      ,[APPROVE_PROJECT_START]
      ,[APPROVE_CONTRACT_AWARD]
  FROM [USER_PROJECT_ROLE_LINK] WHERE USER_ID = {0}"
  , ID);
            // The note names the acting user through GetFullName(m_UserContextID) and the date
            // from Globals.TimeZoneOffSet formatted like "05 Mar 2021"; it is passed as a
            // parameter, not formatted into the SQL.
            objCommand.Parameters.AddWithValue("@Comments", "(Deleted by setting user inactive by " + GetFullName(m_UserContextID) + " on " + Globals.TimeZoneOffSet.ToString("dd MMM yyyy") + ")");

            // Runs the archive copy; a user with no roles inserts nothing and the delete below
            // also affects nothing.
            objCommand.ExecuteNonQuery();
            //remove all roles
            objCommand.CommandText = String.Format("DELETE FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = {0}", ID);
            // The same command object is reused, so the @Comments parameter stays attached but is
            // not referenced by the DELETE text.
            objCommand.ExecuteNonQuery();
            objConnection.Close();
            objCommand.Dispose();
        }

        /// <summary>
        /// To get the user Status
        /// </summary>
        public string Status
        {
            get
            {
                // Looks up the NAME of the user's STATUS_ID row in the STATUS table; only the
                // exact text "Active" maps to the STATUS1 resource, and any other name, including
                // a missing one, maps to STATUS2.
                string strStatus = GetStringProperty("NAME", "STATUS", GetIntProperty("STATUS_ID", "USER"));
                if (strStatus == "Active")
                    return HttpContext.GetGlobalResourceObject("BasePage", "STATUS1").ToString();
                else
                    return HttpContext.GetGlobalResourceObject("BasePage", "STATUS2").ToString();
            }
        }


        //Personal number
        public string PersNo
        {
            get
            {
                return GetStringProperty("PERS_NO", "USER");
            }
            set
            {
                UpdateField("PERS_NO", "USER", value);
            }
        }

        //Full name
        public string Name
        {
            get
            {
                // Same value as fullName: first and last name joined by a space.
                return this.fullName;
            }
        }

        //First name
        public string FirstName
        {
            get
            {
                return GetStringProperty("FIRSTNAME", "USER");
            }
            set
            {
                UpdateField("FIRSTNAME", "USER", value);
            }
        }


        //The user's workflow approval level 
        public int Approval
        {
            get
            {
                return GetIntProperty("APPROVAL", "USER");
            }
            set
            {
                UpdateField("APPROVAL", "USER", value);
            }
        }
        //User's full name
        public static string GetFullName(int iUserID)
        {
            string fullName = "";
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            // Returns "FIRSTNAME LASTNAME" for the user or an empty string when no row matches;
            // RemoveAllRoles uses it to name the acting user in archived role comments.
            objCommand.CommandText = String.Format("SELECT FIRSTNAME, LASTNAME FROM [USER] WHERE USER_ID = {0}", iUserID);
            SqlDataReader dataReader = objCommand.ExecuteReader();
            while (dataReader.Read())
            {
                // SqlDataReader.GetString throws when either name column is NULL, so both names
                // must be non-null for this to succeed.
                fullName = String.Format("{0} {1}", dataReader.GetString(0), dataReader.GetString(1));
            }
            dataReader.Close();
            objConnection.Close();
            objCommand.Dispose();
            return fullName;
        }
        //Business Unit id for User
        public static int GetUnitID(int iUserID)
        {
            int iID = 0;
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objConnection.Open();
            objCommand.CommandText = String.Format("SELECT UNIT_ID FROM [USER] WHERE USER_ID = {0}", iUserID);
            // When no user matches ExecuteScalar returns null, which Convert.ToInt32 turns into 0.
            iID = Convert.ToInt32(objCommand.ExecuteScalar());
            objConnection.Close();
            objCommand.Dispose();
            return iID;
        }

        //User's full name
        public string fullName
        {
            get
            {
                // Both parts are always joined, so a user with no first or last name gives a
                // single space rather than an empty string.
                return GetStringProperty("FIRSTNAME", "USER") + " " + GetStringProperty("LASTNAME", "USER");
            }
        }
        public string fullNameandUnitName
        {
            get
            {
                // Example: first name "Ann", last name "Lee", unit "Sales" gives "Ann Lee ( Sales
                // )", with spaces inside the parentheses.
                return fullName + " ( " + UnitName + " )" ;
            }
        }
        //Last name
        public string LastName
        {
            get
            {
                return GetStringProperty("LASTNAME", "USER");
            }
            set
            {
                UpdateField("LASTNAME", "USER", value);
            }
        }

        //User's business unit name
        public string BusinessUnitName
        {
            get
            {
                // Reads the unit name for the user's current UNIT_ID on each access, the same
                // value as UnitName.
                return GetStringProperty("NAME", "UNIT", GetIntProperty("UNIT_ID", "USER"));
            }
        }
        /// <summary>
        /// Filled by the named constructors or lazily by the BusinessUnit getter, then reused;
        /// setting UnitID does not replace it.
        /// </summary>
        private BusinessUnit m_BusinessUnit;

        public string AccessType
        {
            get
            {
                // Uses the cached BusinessUnit, so after UnitID changes this still reports the
                // type of the unit held when the object was built or first read.
                return this.GetStringProperty("NAME", "UNIT_TYPE", this.BusinessUnit.UnitTypeID);
            }

        }
        //User's business unit
        public BusinessUnit BusinessUnit
        {
            get
            {
                // Built from the stored UNIT_ID only when no constructor created it, which is the
                // case for the (ID, iUserContextID) constructor.
                if (this.m_BusinessUnit == null)
                {
                    this.m_BusinessUnit = new BusinessUnit(this.GetIntProperty("UNIT_ID", "USER"), "");
                }
                return m_BusinessUnit;
            }

        }


        //User's business unit
        public int UnitID
        {
            get
            {
                return GetIntProperty("UNIT_ID", "USER");
            }
            set
            {
                // Writes the column only; BusinessUnit and AccessType keep the earlier unit until
                // a new User object is made.
                UpdateField("UNIT_ID", "USER", value);
            }
        }
        //User's business unit name
        public string UnitName
        {
            get
            {
                // Reads UnitID first and then that unit's NAME, so it follows the current stored
                // unit, unlike AccessType.
                return GetStringProperty("NAME", "UNIT", this.UnitID);
            }
        }

        //User type name
        public string UserType
        {
            get
            {
                return GetStringProperty("USER_TYPE", "USER_VIEW");
            }
        }



        //returns true if user is a vendor
        public bool isVendor
        {
            get
            {
                // Only unit type 1 counts as non-vendor; every other type, including 0 when the
                // unit is missing, makes this true.
                if (GetIntProperty("UNIT_TYPE_ID", "UNIT", this.UnitID) == 1)
                {
                    return false;
                }
                return true;
            }
        }
        //return the sessionID
        public string SessionID
        {
            get
            {
                return GetStringProperty("SESSION_ID", "USER");
            }
            set
            {
                UpdateField("SESSION_ID", "USER", value);
            }
        }

        public string Manager
        {
            get
            {
                // Falls back to the LOGIN of the user named in PARENT_USER_ID when USER_VIEW gives
                // no MANAGER value; the view is queried up to three times per call.
                if (GetStringProperty("MANAGER", "USER_VIEW") == "" || GetStringProperty("MANAGER", "USER_VIEW") == null)
                    return (GetStringProperty("LOGIN", "USER", GetIntProperty("PARENT_USER_ID", "USER")));
                else
                    return GetStringProperty("MANAGER", "USER_VIEW");
            }
        }

        public DateTime PasswordExpire
        {
            get
            {
                // The condition is true for every ID except 1, and for ID 1 only when
                // Globals.ExcludeAdminPasswordExpiry is false.
                if (ID != 1 || (ID == 1 && !Globals.ExcludeAdminPasswordExpiry))
                {
                    return GetDateProperty("PASSWORDEXPIRE", "USER");
                }
                else
                {
                    // For ID 1 with the exclusion set, callers see DateTime.MinValue instead of
                    // the stored date.
                    return DateTime.MinValue;
                }
            }
            set
            {
                // Under the same rule the setter silently skips the write, so the stored expiry
                // for ID 1 is left as it was.
                if (ID != 1 || (ID == 1 && !Globals.ExcludeAdminPasswordExpiry))
                {
                    UpdateField("PASSWORDEXPIRE", "USER", value);
                }
            }
        }

        public string Title
        {
            get
            {
                return GetStringProperty("TITLE", "USER");
            }
            set
            {
                UpdateField("TITLE", "USER", value);
            }
        }


        public string Suffix
        {
            get
            {
                return GetStringProperty("SUFFIX", "USER");
            }
            set
            {
                UpdateField("SUFFIX", "USER", value);
            }
        }

        public string Company
        {
            get
            {
                // An empty stored company is filled in only for users that isVendorUser does not
                // count as vendors; a vendor user keeps getting the empty string, and a NULL
                // stored value is returned as is.
                if (GetStringProperty("COMPANY", "USER") == "" )
                {
                    // Calls isVendorUser with this user's ID, which opens a separate connection
                    // for the unit type lookup.
                    if (isVendorUser(ID))
                        return GetStringProperty("COMPANY", "USER");
                    else
                        return Globals.CompanyName;
                }
                else
                    return GetStringProperty("COMPANY", "USER");
            }
            set
            {
                UpdateField("COMPANY", "USER", value);
            }
        }

        public string Department
        {
            get
            {
                return GetStringProperty("DEPARTMENT", "USER");
            }
            set
            {
                UpdateField("DEPARTMENT", "USER", value);
            }
        }

        public string JobTitle
        {
            get
            {
                return GetStringProperty("JOB_TITLE", "USER");
            }
            set
            {
                UpdateField("JOB_TITLE", "USER", value);
            }
        }

        public string BusinessStreet1
        {
            get
            {
                return GetStringProperty("BUSINESS_STREET1", "USER");
            }
            set
            {
                UpdateField("BUSINESS_STREET1", "USER", value);
            }
        }

        public string BusinessStreet2
        {
            get
            {
                return GetStringProperty("BUSINESS_STREET2", "USER");
            }
            set
            {
                UpdateField("BUSINESS_STREET2", "USER", value);
            }
        }

        public string BusinessStreet3
        {
            get
            {
                return GetStringProperty("BUSINESS_STREET3", "USER");
            }
            set
            {
                UpdateField("BUSINESS_STREET3", "USER", value);
            }
        }

        public string BusinessCity
        {
            get
            {
                return GetStringProperty("BUSINESS_CITY", "USER");
            }
            set
            {
                UpdateField("BUSINESS_CITY", "USER", value);
            }
        }

        public string BusinessState
        {
            get
            {
                return GetStringProperty("BUSINESS_STATE", "USER");
            }
            set
            {
                UpdateField("BUSINESS_STATE", "USER", value);
            }
        }

        public string BusinessPostalCode
        {
            get
            {
                return GetStringProperty("BUSINESS_POSTAL_CODE", "USER");
            }
            set
            {
                UpdateField("BUSINESS_POSTAL_CODE", "USER", value);
            }
        }

        public string BusinessCountry
        {
            get
            {
                return GetStringProperty("BUSINESS_COUNTRY", "USER");
            }
            set
            {
                UpdateField("BUSINESS_COUNTRY", "USER", value);
            }
        }

        public string HomeStreet1
        {
            get
            {
                return GetStringProperty("HOME_STREET1", "USER");
            }
            set
            {
                UpdateField("HOME_STREET1", "USER", value);
            }
        }

        public string HomeStreet2
        {
            get
            {
                return GetStringProperty("HOME_STREET2", "USER");
            }
            set
            {
                UpdateField("HOME_STREET2", "USER", value);
            }
        }

        public string HomeStreet3
        {
            get
            {
                return GetStringProperty("HOME_STREET3", "USER");
            }
            set
            {
                UpdateField("HOME_STREET3", "USER", value);
            }
        }

        public string HomeCity
        {
            get
            {
                return GetStringProperty("HOME_CITY", "USER");
            }
            set
            {
                UpdateField("HOME_CITY", "USER", value);
            }
        }

        public string HomeState
        {
            get
            {
                return GetStringProperty("HOME_STATE", "USER");
            }
            set
            {
                UpdateField("HOME_STATE", "USER", value);
            }
        }

        public string HomePostalCode
        {
            get
            {
                return GetStringProperty("HOME_POSTAL_CODE", "USER");
            }
            set
            {
                UpdateField("HOME_POSTAL_CODE", "USER", value);
            }
        }

        public string HomeCountry
        {
            get
            {
                return GetStringProperty("HOME_COUNTRY", "USER");
            }
            set
            {
                UpdateField("HOME_COUNTRY", "USER", value);
            }
        }

        public string AssistantsPhone
        {
            get
            {
                return GetStringProperty("ASSISTANTS_PHONE", "USER");
            }
            set
            {
                UpdateField("ASSISTANTS_PHONE", "USER", value);
            }
        }

        public string BusinessFax
        {
            get
            {
                return GetStringProperty("BUSINESS_FAX", "USER");
            }
            set
            {
                UpdateField("BUSINESS_FAX", "USER", value);
            }
        }

        public string BusinessPhone1
        {
            get
            {
                return GetStringProperty("BUSINESS_PHONE1", "USER");
            }
            set
            {
                UpdateField("BUSINESS_PHONE1", "USER", value);
            }
        }

        public string BusinessPhone2
        {
            get
            {
                return GetStringProperty("BUSINESS_PHONE2", "USER");
            }
            set
            {
                UpdateField("BUSINESS_PHONE2", "USER", value);
            }
        }

        public string MobilePhone
        {
            get
            {
                return GetStringProperty("MOBILE_PHONE", "USER");
            }
            set
            {
                UpdateField("MOBILE_PHONE", "USER", value);
            }
        }

        public string LatestComputerName
        {
            get
            {
                SqlConnection objConnection = new SqlConnection();
                objConnection.ConnectionString = Globals.ConnectionString;
                SqlCommand objCommand = new SqlCommand();
                objCommand.Connection = objConnection;
                objCommand.CommandText = String.Format("SELECT HOST_NAME+' / '+HOST_IP FROM USER_LOG WHERE USER_ID={0} AND USER_LOG_ID=(SELECT MAX(USER_LOG_ID) FROM USER_LOG WHERE  USER_ID={1})", m_ID, m_ID);
                objCommand.Connection.Open();
                // Convert.ToString gives an empty string both when the user has no log row and
                // when the SQL concatenation yields NULL.
                string ClientName = Convert.ToString(objCommand.ExecuteScalar());
                objCommand.Connection.Close();
                objCommand.Dispose();
                return ClientName;
            }
        }


        public static string GetEmailAddress1(int iUserID)
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;
            objCommand.CommandText = String.Format("SELECT EMAIL_ADDRESS1 FROM [USER] WHERE  USER_ID={0}", iUserID);
            objCommand.Connection.Open();
            // An unknown user ID yields null from ExecuteScalar, which Convert.ToString turns into
            // an empty string.
            string EmailAddress1 = Convert.ToString(objCommand.ExecuteScalar());
            objCommand.Connection.Close();
            objCommand.Dispose();
            return EmailAddress1;
        }
        public string EmailAddress1
        {
            get
            {
                return GetStringProperty("EMAIL_ADDRESS1", "USER");
            }
            set
            {
                UpdateField("EMAIL_ADDRESS1", "USER", value);
            }
        }

        public string EmailAddress2
        {
            get
            {
                return GetStringProperty("EMAIL_ADDRESS2", "USER");
            }
            set
            {
                UpdateField("EMAIL_ADDRESS2", "USER", value);
            }
        }

        public string EmailAddress3
        {
            get
            {
                return GetStringProperty("EMAIL_ADDRESS3", "USER");
            }
            set
            {
                UpdateField("EMAIL_ADDRESS3", "USER", value);
            }
        }

        public string Webpage
        {
            get
            {
                return GetStringProperty("WEBPAGE", "USER");
            }
            set
            {
                UpdateField("WEBPAGE", "USER", value);
            }
        }

    }
}
