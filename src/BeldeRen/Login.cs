using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Checks a login name and password and the licence. After DoLogin, User is the logged-in user
    /// (ID 0 when the login is refused) and Status names the outcome:
    /// NOTFOUND, INCORRECTPASSWORD, NOTACTIVE, LICENSEFAILENTVENDOR, LICENSEFAILENTINTERNAL, or
    /// LOGGEDIN when the login succeeded.
    /// </summary>
    public class Login
    {
        /// <summary>
        /// The lock-file prefix of the licence's concurrent-user slots.
        /// </summary>
        public const string ProductName = "elreNo";

        private string m_UserName = string.Empty;
        private string m_Password = string.Empty;
        private string m_Status = string.Empty;
        private User m_User = new User(0, "");

        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public User User
        {
            get { return m_User; }
        }

        public string Status
        {
            get { return m_Status; }
        }

        /// <summary>
        /// Finds the user by LOGIN, checks the password as User.Password stores it (SHA1 of the
        /// user id followed by the password), checks that the user is active (STATUS_ID 1), and
        /// then checks the licence. The licence is returned, holding a concurrent-user slot, when
        /// the login succeeds; when the licence refuses, it is returned with its slot released.
        /// Null is returned when the user is refused before the licence is checked.
        /// </summary>
        public BrivaRex.License DoLogin(HttpRequest Request)
        {
            m_User = new User(0, "");
            int iUserID = FindUserID(m_UserName);
            if (iUserID == 0)
            {
                m_Status = "NOTFOUND";
                return null;
            }

            if (!IsPasswordCorrect(iUserID, m_Password, User.GetPassword(iUserID)))
            {
                m_Status = "INCORRECTPASSWORD";
                return null;
            }

            User oUser = new User(iUserID, "");
            if (oUser.StatusID != 1)
            {
                m_Status = "NOTACTIVE";
                return null;
            }

            BrivaRex.License oLicense = new BrivaRex.License(ProductName);
            string strLicenseStatus = GetLicenseStatus(oLicense.Status, oUser.isVendor);
            if (strLicenseStatus.Length > 0)
            {
                oLicense.ReleaseLock();
                m_Status = strLicenseStatus;
                return oLicense;
            }

            m_User = oUser;
            m_Status = "LOGGEDIN";
            return oLicense;
        }

        /// <summary>
        /// The login status for a licence state: empty when the licence is in force, otherwise
        /// LICENSEFAILENTVENDOR for vendor users and LICENSEFAILENTINTERNAL for internal users.
        /// </summary>
        public static string GetLicenseStatus(BrivaRex.SystemStatus Status, bool isVendor)
        {
            if (Status == BrivaRex.SystemStatus.Licensed)
                return string.Empty;
            return isVendor ? "LICENSEFAILENTVENDOR" : "LICENSEFAILENTINTERNAL";
        }

        /// <summary>
        /// Compares the stored hash with SHA1(user id + password), ignoring the case of the hex
        /// digits. An empty stored hash never matches.
        /// </summary>
        public static bool IsPasswordCorrect(int iUserID, string strPassword, string strStoredHash)
        {
            if (string.IsNullOrEmpty(strStoredHash))
                return false;
            string strHash = FormsAuthentication.HashPasswordForStoringInConfigFile(iUserID.ToString() + (strPassword ?? ""), "SHA1");
            return string.Equals(strHash, strStoredHash.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The USER_ID with this LOGIN, or 0 when there is none.
        /// </summary>
        private static int FindUserID(string strLogin)
        {
            if (string.IsNullOrEmpty(strLogin))
                return 0;
            using (SqlConnection connection = new SqlConnection(Globals.ConnectionString))
            using (SqlCommand command = new SqlCommand("SELECT USER_ID FROM [USER] WHERE LOGIN = @Login", connection))
            {
                command.Parameters.AddWithValue("@Login", strLogin);
                connection.Open();
                object result = command.ExecuteScalar();
                return (result == null || result == DBNull.Value) ? 0 : Convert.ToInt32(result);
            }
        }
    }
}
