/*
 * Answers whether a module is licensed by comparing the requested ModuleType with the values
 * decoded from Globals.LicensedModules. It stores the license key in the SETTINGS row named
 * LICENSE_KEY. The registered-user limit is answered by BrivaRex.License. The public methods are
 * static and share no state with each other, so no particular order of calls is required.
 */
namespace BeldeRen 
{
    using System;
    using System.Web;
    using System.Collections;
    using System.Security.Cryptography;
    using System.Data;
    using System.Data.SqlClient;
    using BrivaRex;
    using BeldeRen.Utils;

    /// <summary>
    /// Helper class to maintain licensed modules.
    /// </summary>
    public class LicenseManager
    {
        private static readonly byte[] IV = { 0, 0, 0, 0, 0, 0, 0, 0 };
        private const string cryptoKey = "CRYPTO_KEY_PLACEHOLDER";

        /// <summary>
        /// .ctor
        /// </summary>
        public LicenseManager()
        {            
        }

        /// <summary>
        /// Encrypts a string using a symmetric crypto algorithm.
        /// </summary>
        /// <param name="s">Value string.</param>
        /// <returns></returns>
        private static string Encrypt(string s) 
        {
            if (s == null || s.Length == 0) return string.Empty;

            string str = string.Empty;
            
            try 
            {
                byte[] b = System.Text.ASCIIEncoding.ASCII.GetBytes(s);

                TripleDESCryptoServiceProvider tDES = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider callBack = new MD5CryptoServiceProvider();
                tDES.Key = callBack.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(cryptoKey));
                tDES.IV = IV;
                str = Convert.ToBase64String(tDES.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
            }
            catch {
                throw;
            }

            return str;
        }

        /// <summary>
        /// Decrypts an encrypted string.
        /// </summary>
        /// <param name="s">Encrypted value</param>
        /// <returns></returns>
        private static string Decrypt(string s)
        {
            if (s == null || s.Length == 0) return string.Empty;

            string str = string.Empty;

            try 
            {
                byte[] b = Convert.FromBase64String(s);

                TripleDESCryptoServiceProvider tDES = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider callBack = new MD5CryptoServiceProvider();
                tDES.Key = callBack.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(cryptoKey));
                tDES.IV = IV;
                str = System.Text.ASCIIEncoding.ASCII.GetString(tDES.CreateDecryptor().TransformFinalBlock(b, 0, b.Length));
            } 
            catch{
                throw;
            }

            return str;
        }

        /// <summary>
        /// Checks if a specified module is licensed.
        /// </summary>
        /// <param name="Module">Module to check</param>
        /// <returns></returns>
        public static bool isLicensedModule(ModuleType Module)
        {
            // EnumReader turns the stored Globals.LicensedModules setting into a list of enum
            // values, which the loop reads as ints.
            ArrayList alModules = EnumReader.GetValuesFromEnum(typeof(ModuleType), Globals.LicensedModules);

            foreach (int iModule in alModules)
            {
                // A licensed value counts only when it is one of the cases below and equals the
                // requested module. A ModuleType not listed here is never reported as licensed.
                switch ((ModuleType)iModule)
                {
                    case ModuleType.AdminWorkflow:
                        if (Module == ModuleType.AdminWorkflow) return true;
                        break;
                    case ModuleType.WorkFlowHistory:
                        if (Module == ModuleType.WorkFlowHistory) return true;
                        break;
                    case ModuleType.TemplateWorkflow:
                        if (Module == ModuleType.TemplateWorkflow) return true;
                        break;
                    case ModuleType.LanguageManagement:
                        if (Module == ModuleType.LanguageManagement) return true;
                        break;
                    case ModuleType.AttachmentManagement:
                        if (Module == ModuleType.AttachmentManagement) return true;
                        break;
                    case ModuleType.ApprovalControl:
                        if (Module == ModuleType.ApprovalControl) return true;
                        break;
                    case ModuleType.MultilingualUI:
                        if (Module == ModuleType.MultilingualUI) return true;
                        break;
                }                                 
            }

            // Reached when the list is empty or no listed value matches the request.
            return false;
        }

        /// <summary>
        /// Updates specified license key.
        /// </summary>
        /// <param name="strKey">Encrypted license key.</param>
        /// <returns></returns>
        public static bool UpdateKey(string strKey)
        {
            bool bResult = false;
            SqlConnection dbConn = new SqlConnection(Globals.ConnectionString);
            // The connection is opened outside the try, so an open failure reaches the caller,
            // while statement errors only leave false.
            dbConn.Open();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = dbConn;
                // The key lives in a single SETTINGS row found by its NAME, not by its ID.
                cmd.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'LICENSE_KEY'";
                int iRecordCount = Convert.ToInt32(cmd.ExecuteScalar());
                // If the row is missing, it is inserted with SETTINGS_ID 4 and USER_ID 1.
                // Globals.SqlTimeZoneOffset is concatenated in as the UPDATE_TIME expression.
                // Otherwise the existing row's value is overwritten.
                if (iRecordCount == 0) {
                    cmd.CommandText = 
                        @"INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES (4, @Key, 'LICENSE_KEY', "
                        + Globals.SqlTimeZoneOffset + @" ,1)";
                }
                else
                    cmd.CommandText = @"UPDATE SETTINGS SET VALUE_OF = @Key WHERE NAME = 'LICENSE_KEY'";
                // A null key is stored as DBNull, so the value is cleared rather than the call
                // failing.
                cmd.Parameters.AddWithValue("@Key", (object)strKey ?? DBNull.Value);

                // The affected-row count becomes the result: 1 gives true and 0 gives false.
                bResult = Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
            catch {                
            }

            // Reached on both paths, because the empty catch swallows every statement error and
            // leaves the result false.
            dbConn.Close();

            dbConn = null;
            cmd = null;

            return bResult;
        }

        /// <summary>
        /// Gets a value indicating whether registerered user count is reached and no more users can be registered.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is registerered user count reached; otherwise, <c>false</c>.
        /// </returns>
        public static bool GetisLicensedUserCountReached()
        {
            // Passes the user-limit check on unchanged to BrivaRex.License.
            return BrivaRex.License.GetisRegistererdUserCountReached();
        }
    }
}
