/*
 * Static helpers for an ASP.NET application: paths and URLs taken from the current request, a list
 * of online users kept in application state, a reversible string cipher, Roman numerals, and many
 * typed settings. Each setting is one row of the SETTINGS table, keyed by NAME. A settings getter
 * opens its own connection, inserts a default row with the next integer SETTINGS_ID when the name
 * is missing, reads VALUE_OF, converts it, and returns a fixed fallback on any error. Setters only
 * run UPDATE, so a row exists only after its getter has run once. ConnectionString, the two
 * password settings and LicensedModules go through Encrypt and Decrypt. Those use a key taken from
 * the LicenseKey app setting, which must stay the same for stored values to stay readable.
 * UPDATE_TIME values come from SqlTimeZoneOffset, which reads TimeZoneID from the database, so
 * most writes open a second connection.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Web.Security;
using System.Configuration;

namespace BeldeRen.Utils
{
    /// <summary>
    /// Contains utility functions
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// The rights stored in FUNCTION_USER_TYPE PERMISSION, numbered as the Permisson enum.
        /// </summary>
        public enum Permissions
        {
            /// <summary>
            /// Each member takes the numeric value of the matching Permisson member, so casting
            /// between the two enums through int keeps the same right. Renumbering Permisson
            /// renumbers these members too.
            /// </summary>
            Show = BeldeRen.Permisson.Show,
            Add = BeldeRen.Permisson.Add,
            Edit = BeldeRen.Permisson.Edit,
            Delete = BeldeRen.Permisson.Delete
        }

        /// <summary>
        /// Hash a string using SHA1 function
        /// </summary>
        public static string CreateHash(string stringToHash)
        {
            // Returns the SHA1 digest of the input as 40 uppercase hexadecimal characters. The
            // same input always gives the same text, so two hashes compare equal exactly when
            // their inputs hashed alike.
            return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(stringToHash, "sha1");
        }


        /// <summary>
        /// Check if a certain feature is in the enabled features list
        /// </summary>
        public static bool isProductFeature(ProductFeatures Feature)
        {
                // EnumReader.GetValuesFromEnum receives the ProductFeatures type and the licensed
                // number from ProductFeature, which itself comes from License. It returns an
                // ArrayList, and the loop only tests membership. Each item is unboxed as int, so
                // an item of another type throws InvalidCastException.
                ArrayList lstProductFeatures = EnumReader.GetValuesFromEnum(typeof(ProductFeatures), Globals.ProductFeature);
                foreach (int i in lstProductFeatures)
                    if (i == (int)Feature)
                        return true;

                // Reached when the list is empty or does not contain the feature's numeric value.
                return false;
        }

        /// <summary>
        /// List of all online users
        /// </summary>
        public static ArrayList OnlineUsers
        {
            // The list lives in application state under "ONLINEUSER", so every request and session
            // sees the same instance. It is created empty on first access. Callers add and remove
            // entries on the returned object directly; nothing here copies it.
            get
            {
                if (HttpContext.Current.Application["ONLINEUSER"] == null)
                {
                    HttpContext.Current.Application["ONLINEUSER"] = new ArrayList();
                }

                // The cast assumes that only an ArrayList is ever stored under this key; any other
                // object there throws InvalidCastException on every access.
                ArrayList users = (ArrayList)HttpContext.Current.Application["ONLINEUSER"];

                return users;
            }
        }

        public static string ConnectionString
        {
            // The DBConnection app setting holds the connection string in Encrypt's
            // comma-separated byte form, and Decrypt restores it on every access. Every settings
            // property therefore also depends on the LicenseKey app setting that supplies the
            // cipher key. If DBConnection is missing, Decrypt returns null, the later Open fails,
            // and each getter falls back to its default.
            get
            {
               return Globals.Decrypt(System.Configuration.ConfigurationManager.AppSettings["DBConnection"]);
            }
        }


        public static string ApplicationPath
        {
            get
            {
                // The path is lowercased, and a trailing slash is added so callers can append a
                // relative name directly. For example, "/App" becomes "/app/", while a site-root
                // "/" is returned as it is.
                string AppPath = HttpContext.Current.Request.ApplicationPath.ToLower();
                if (AppPath == "/") AppPath = "/";
                else
                    if (!AppPath.EndsWith("/"))
                        AppPath += "/";
                return AppPath;
            }
        }

        public static string GetBasePageString(string strKey)
        {
            // Looks the key up in the global resource file BasePage for the current UI culture. A
            // missing key yields null, and the ToString call then throws NullReferenceException.
            return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }

        /// <summary>
        /// Path of the application root folder on the server
        /// </summary>
        public static string ApplicationFullPath
        {
            get
            {
                // Finds the application path in the absolute URI, searching from just past the
                // host and port so a match inside the host name is skipped. It then cuts the URI
                // right after that path. Example: with the authority at index 7 and length 4, and
                // "/app" found at index 11, the cut is at 15. This keeps scheme, host and the
                // application folder and drops the page and query. The comparisons use lowercase
                // copies, but the result keeps the URI's original casing.
                try
                {
                    string AppFullPath = string.Empty;
                    AppFullPath = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.ToLower().IndexOf(HttpContext.Current.Request.ApplicationPath.ToLower(), HttpContext.Current.Request.Url.AbsoluteUri.ToLower().IndexOf(HttpContext.Current.Request.Url.Authority.ToLower()) + HttpContext.Current.Request.Url.Authority.Length) + HttpContext.Current.Request.ApplicationPath.Length);
                    return AppFullPath;
                }
                catch
                {
                    // Any exception, for example when called with no current request, returns a
                    // single backslash instead of a URL.
                    return "\\";
                }
            }
        }

        /// <summary>
        /// Returns the application path on disk
        /// </summary>
        public static string ApplicationPathOnDisk
        {
            get
            {
                // Outside a request, or when MapPath fails, the catch returns a single backslash.
                try
                {
                    // MapPath returns a backslash path, so the forward-slash check normally
                    // appends "/" and the final Replace turns it into a backslash. For example, a
                    // folder mapped to D:\site\app comes back as D:\site\app\ with a trailing
                    // separator. The lowercase virtual path does not change the result, because
                    // path lookups on Windows ignore case.
                    string AppPath = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath.ToLower());
                    if (AppPath == "/") AppPath = "/";
                    else
                        if (!AppPath.EndsWith(@"/")) AppPath += "/";

                    return AppPath.Replace("/", @"\");
                }
                catch
                { return @"\"; }
            }
        }

        /// <summary>
        /// Returns the product name
        /// </summary>
        public static string GetProduct
        {
            get
            {
                // iProduct is a constant 1, so the switch always returns the case 1 name. The
                // other cases and the empty default are reached only if that constant is edited.
                int iProduct = 1;
                switch (iProduct)
                {
                    case 0:
                        return "All";
                    case 1:
                        return "elreNo";
                    case 2:
                        return "iTech";
                    case 3:
                         return "NormeLin";
                    case 4:
                        return "NormeLinPro";
                    case 5:
                        return "NormeLinEnterprise";
                    default:
                        return "";
                }
            }
        }


        public static string NotifyTime
        {
            // Empty text leaves the row as it is; any other value is bound as the @Value
            // parameter. Only an UPDATE runs, so the NOTIFY_TIME row must already exist, which the
            // getter ensures on its first read. Every error, including a failed connection, is
            // swallowed, and the caller gets no signal that nothing was saved.
            set
            {
               // Both variables start as null so the finally block can reach whatever was created
               // before a failure.
               System.Data.SqlClient.SqlConnection SQLCN = null;
               System.Data.SqlClient.SqlCommand SQLCMD = null;

               try
               {
                  SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                  SQLCN.Open();
                  SQLCMD = new System.Data.SqlClient.SqlCommand();

                  if (value != "")
                  {
                     SQLCMD.Connection = SQLCN;

                     // SqlTimeZoneOffset is evaluated while this text is built. It reads the
                     // TIMEZONE setting over a separate connection before this UPDATE runs.
                     SQLCMD.CommandText = "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'NOTIFY_TIME'";
                     SQLCMD.Parameters.AddWithValue("@Value", value);

                     SQLCMD.ExecuteNonQuery();
                  }
               }
               catch (Exception errException)
               {
               }
               finally
               {
                  // Close and Dispose have their own try because SQLCN or SQLCMD can still be null
                  // when the constructor or Open threw. The resulting NullReferenceException is
                  // swallowed here.
                  try
                  {
                     SQLCN.Close();
                     SQLCN.Dispose();
                     SQLCMD.Dispose();
                  }
                  catch
                  {
                  }
               }
            }
            // Reads NOTIFY_TIME in three steps on one connection: count the rows with that name,
            // insert a default '00:00' row when there are none, then select VALUE_OF. This
            // insert-on-first-read pattern is shared by nearly every settings getter below.
            get
            {
               string NotifyTime = "";

               System.Data.SqlClient.SqlConnection SQLCN = null;
               System.Data.SqlClient.SqlCommand SQLCMD = null;

               try
               {
                  SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                  SQLCN.Open();

                  SQLCMD = new System.Data.SqlClient.SqlCommand();
                  SQLCMD.Connection = SQLCN;
                  SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'NOTIFY_TIME'";

                  // COUNT always returns one row, so ExecuteScalar yields a number even when no
                  // setting exists.
                  int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());

                  // The insert runs only when the count is zero. With duplicate rows nothing is
                  // added, and the later SELECT returns whichever row the server yields first.
                  if (iCount == 0)
                  {
                     SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                     // SETTINGS_ID is cast to INT before MAX, so ids compare as numbers (ids 1 to
                     // 41 give 41, not "9"). On an empty table MAX is NULL, its text is empty,
                     // Convert.ToInt32 throws FormatException, and the getter returns its fallback
                     // without inserting anything.
                     int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                     // The new row gets MaxID + 1 (42 in the example above), USER_ID 1 and a
                     // timestamp from SqlTimeZoneOffset. ExecuteScalar runs the INSERT and its
                     // return value is ignored.
                     SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '00:00', 'NOTIFY_TIME', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                     SQLCMD.ExecuteScalar();
                  }

                  SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'NOTIFY_TIME'";
                  // A NULL VALUE_OF comes back as DBNull, whose text is empty, so this getter can
                  // return "" as well as the stored time.
                  NotifyTime = SQLCMD.ExecuteScalar().ToString();
               }
               catch (Exception errException)
               {
                  // Any failure, including an unreachable database or an empty table, yields the
                  // same '00:00' that a new row holds.
                  NotifyTime = "00:00";
               }
               finally
               {
                  try
                  {
                     SQLCN.Close();
                     SQLCN.Dispose();
                     SQLCMD.Dispose();
                  }
                  catch
                  {
                  }
               }

               return NotifyTime;
            }
        }

        /// <summary>
        /// Returns the licensed Product
        /// </summary>
        public static int ProductFeature
        {
            // Casts License.ProductFeatures to int. isProductFeature passes this number to
            // EnumReader to list the enabled features.
            get
            {
                return (int)License.ProductFeatures;
            }
        }


        public static bool ShowSetupWizard
        {
            // true is stored as the text '1' and false as '0', matching how the getter parses the
            // value with Convert.ToInt32 and then Convert.ToBoolean. The number goes straight into
            // the statement text because it can only be 0 or 1. With no SHOW_SETUPWIZARD row yet,
            // the UPDATE affects nothing.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SHOW_SETUPWIZARD'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            // The default is true: a new row is inserted with '1', and any failure also yields
            // true, so the wizard shows whenever the setting cannot be read.
            get
            {
                bool ShowSetupWizard = true;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SHOW_SETUPWIZARD'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '1', 'SHOW_SETUPWIZARD', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SHOW_SETUPWIZARD'";
                    // Convert.ToInt32 accepts the stored text '0', '1' or any other integer, and
                    // Convert.ToBoolean maps 0 to false and every other number to true, so '2'
                    // also reads as true. Text such as 'yes' throws FormatException, and the catch
                    // then returns true.
                    ShowSetupWizard = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    ShowSetupWizard = true;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return ShowSetupWizard;
            }
        }

        public static bool AllowExternalRegistration
        {
            // Writes ALLOW_REGISTRATION as '1' or '0'. An error is swallowed and leaves the
            // previous value in place.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'ALLOW_REGISTRATION'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            // As with ShowSetupWizard, both the inserted default '1' and the failure value are
            // true, so registration reads as allowed when the database cannot be reached.
            get
            {
                bool AllowExternal = true;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'ALLOW_REGISTRATION'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '1', 'ALLOW_REGISTRATION', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'ALLOW_REGISTRATION'";
                    // Same two-step conversion as ShowSetupWizard: integer text first, then zero
                    // means false and anything else true.
                    AllowExternal = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    AllowExternal = true;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return AllowExternal;
            }
        }



        public static bool ShowVendorManageInspection
        {
            // Stores SHOW_VENDOR_MANAGE_INSPECTION as '1' or '0'. As with the other flags, the row
            // must already exist for the UPDATE to change anything.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SHOW_VENDOR_MANAGE_INSPECTION'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            // Unlike the previous two flags, the new row holds '0' and the fallback is false, so
            // the option stays off until it is explicitly enabled.
            get
            {
                bool ShowVendorManageInspection = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SHOW_VENDOR_MANAGE_INSPECTION'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'SHOW_VENDOR_MANAGE_INSPECTION', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SHOW_VENDOR_MANAGE_INSPECTION'";
                    ShowVendorManageInspection = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    ShowVendorManageInspection = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return ShowVendorManageInspection;
            }
        }
		
        /// <summary>
        /// Returns true on every call; there is no SETTINGS row and no setter behind this option.
        /// </summary>
        public static bool ShowVendorPricingConversion
        {
            get
            {
                return true;
            }
        }
        
        public static bool ShowAssignAnyUserToProject
        {
            // Writes SHOW_ASSIGN_ANY_USER_TO_PROJECT as '1' or '0'; errors are swallowed.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SHOW_ASSIGN_ANY_USER_TO_PROJECT'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            // The default row holds '0' and any failure returns false, so the option is off unless
            // it has been set.
            get
            {
                bool ShowAssignAnyUserToProject = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SHOW_ASSIGN_ANY_USER_TO_PROJECT'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'SHOW_ASSIGN_ANY_USER_TO_PROJECT', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SHOW_ASSIGN_ANY_USER_TO_PROJECT'";
                    ShowAssignAnyUserToProject = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    ShowAssignAnyUserToProject = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return ShowAssignAnyUserToProject;
            }
            
        }

        public static string PopUserName
        {
            // Text settings like this one do not fail with a plain default. The getter returns
            // "ERROR:" followed by the exception message, so callers receive that text as if it
            // were the user name. A freshly inserted row holds 'UNDEFINED'.
            get
            {
                string User = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'POP_USERNAME'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'POP_USERNAME', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'POP_USERNAME'";
                    User = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    // The message is the one raised by the failing step, for example a failed Open
                    // or a FormatException from an empty table.
                    User = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return User;
            }

            // Empty text is ignored, so the setting cannot be cleared through this property. Any
            // other text is bound as a parameter and stored as given.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'POP_USERNAME'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }


      
        //-----------------------------


        public static string LicenseKey
        {
            // The same literal is used for the inserted row and for the failure result, so a
            // caller cannot tell a fresh row from a database error by the value alone.
            get
            {
                string LicenseKey = "LICENSE_KEY_PLACEHOLDER";
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'LICENSEKEY'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'LICENSE_KEY_PLACEHOLDER', 'LICENSEKEY', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'LICENSEKEY'";
                    LicenseKey = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    LicenseKey = "LICENSE_KEY_PLACEHOLDER";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return LicenseKey;
            }

            // Validates before writing. An empty key returns at once. Otherwise the key must pass
            // Crypto.Decrypt(value, false) and split into at least six '|'-separated fields, or
            // the method returns without touching the database. This check uses Crypto, not this
            // class's Decrypt.
            set
            {
                try
                {
                    if (value.Length == 0)
                        return;

                    // Any exception from Crypto.Decrypt, or from reading Length on a null value,
                    // reaches the catch and is treated as an invalid key.
                    string[] Features = (Crypto.Decrypt(value, false)).Split('|');
                    if (Features.Length < 6)
                        return ;
                }
                catch
                {
                    return;
                }

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    // Always true at this point, because empty and null input already returned
                    // above.
                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'LICENSEKEY'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static string PopPassword
        {
            // The stored value is in Encrypt's comma-separated form and is decrypted before it is
            // returned. A new row holds plain 'UNDEFINED', which Decrypt cannot parse because
            // Convert.ToInt64 throws FormatException. Until a password is saved, the getter
            // therefore returns an empty string; every other failure also returns empty.
            get
            {
                string Password = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'POP_PASSWORD'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'POP_PASSWORD', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'POP_PASSWORD'";
                    Password = Decrypt(SQLCMD.ExecuteScalar().ToString());
                }
                catch (Exception errException)
                {
                    Password = "";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return Password;
            }

            // The text is encrypted with Encrypt before it is bound as @Value, so the column holds
            // the comma-separated cipher form rather than the text as entered. Encrypt accepts at
            // most 255 characters; a longer value throws inside the try, and nothing is saved.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'POP_PASSWORD'";
                        SQLCMD.Parameters.AddWithValue("@Value", Globals.Encrypt(value));

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        public static int PopCheckInterval
        {
            // Stored as text and parsed with Convert.ToInt32. The default 2 is used for the new
            // row and on any failure, including text that is not a number.
            get
            {
                int iInterval = 2;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'POP_CHECKINTERVAL'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '2', 'POP_CHECKINTERVAL', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'POP_CHECKINTERVAL'";
                    iInterval = Convert.ToInt32(SQLCMD.ExecuteScalar());
                }
                catch (Exception errException)
                {
                    iInterval = 2;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }


                return iInterval;
            }
            // The integer is formatted into the statement without a range check, so 0 or negative
            // values are stored as given.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'POP_CHECKINTERVAL'", value);
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static int LicensedModules
        {
            // Keeps the module count encrypted. On first read the row receives Encrypt("35"),
            // which is only digits and commas and so fits in the quoted literal. The value read
            // back is decrypted and parsed. A result of 0 and any failure both give 35, so this
            // getter never returns 0.
            get
            {
                int LicensedModules = 0;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'LICENSED_MODULES'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '{1}', 'LICENSED_MODULES', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1, Globals.Encrypt("35"));
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'LICENSED_MODULES'";
                    // Decrypt returns the original digits, and Convert.ToInt32 parses them. A row
                    // edited by hand to plain digits fails in Decrypt when a number is above 255,
                    // or decodes to other text, and the getter then returns 35.
                    LicensedModules = Convert.ToInt32(Globals.Decrypt(SQLCMD.ExecuteScalar().ToString()));

                    if (LicensedModules == 0)
                        LicensedModules = 35;
                }
                catch (Exception errException)
                {
                    LicensedModules = 35;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return LicensedModules;
            }

            // Encrypts the number's text to match the getter's Decrypt. There is no zero check
            // here, but a stored 0 still reads back as 35.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'LICENSED_MODULES'", Globals.Encrypt(value.ToString()));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        //-----------------------------

        public static string PopServer
        {
            // Same pattern as PopUserName: 'UNDEFINED' is the initial value, and a failure returns
            // "ERROR:" plus the message.
            get
            {
                string Server = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'POP_SERVER'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'POP_SERVER', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'POP_SERVER'";
                    Server = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    Server = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return Server;
            }

            // Ignores empty text; otherwise writes the server name as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'POP_SERVER'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }


        //-----------------------------

        public static string DefaultCurrency
        {

            // The initial "en-US" is always overwritten. A new row is inserted with an empty
            // value, so the first read returns "", and a failure returns "ERROR:" plus the message
            // rather than "en-US".
            get
            {
                string DefaultCurrency = "en-US";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'DEFAULT_CURRENCY'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '', 'DEFAULT_CURRENCY', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'DEFAULT_CURRENCY'";
                    DefaultCurrency = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    DefaultCurrency = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return DefaultCurrency;
            }

            // Empty text is ignored, so this value can never be set back to the empty text that
            // the first read inserted.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'DEFAULT_CURRENCY'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        public static string TimeZoneID
        {
            // Supplies the zone id that TimeZoneOffSet converts into. The default row is empty,
            // which TimeZoneOffSet treats as the server's local zone.
            get
            {
                string TimeZoneIdentifier = string.Empty;
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                   SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                   SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'TIMEZONE'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        // This insert stamps UPDATE_TIME with the server's GETDATE() rather than
                        // SqlTimeZoneOffset. SqlTimeZoneOffset reads this very getter, so using it
                        // here would call this getter again without end.
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '', 'TIMEZONE', GETDATE() ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'TIMEZONE'";
                    TimeZoneIdentifier = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    // The error text is not empty, so TimeZoneOffSet passes it on as a zone id.
                    // The conversion then throws, and TimeZoneOffSet falls back to DateTime.Now.
                    TimeZoneIdentifier = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return TimeZoneIdentifier;
            }
            // The UPDATE_TIME expression is built before the new value is saved, so its timestamp
            // is computed in the previously stored zone.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'TIMEZONE'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns the time zone offset
        /// </summary>
        public static DateTime TimeZoneOffSet
        {
            // This is a point in time rather than an offset: the server's current local time
            // converted into the zone named by TimeZoneID. Example: if the server runs at UTC+1
            // and the setting names a zone at UTC+3, the result is two hours ahead of
            // DateTime.Now. TimeZoneID is read twice per call, which means two database round
            // trips.
            get
            {
               DateTime TimeZoneOffS = DateTime.Now;

               try
               {
                  // An empty setting falls back to the local zone id, which makes the conversion
                  // leave the time unchanged.
                  string timeZoneIdentifier = string.IsNullOrEmpty(TimeZoneID) ? TimeZoneInfo.Local.Id : TimeZoneID;
                  TimeZoneOffS = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, TimeZoneInfo.Local.Id, timeZoneIdentifier);
               }
               catch { }

               // When the id is unknown or the lookup fails, the untouched DateTime.Now is
               // returned.
               return TimeZoneOffS;
            }  
        }

        /// <summary>
        /// String representation of the SQl TimeZoneOffset String
        /// </summary>
        public static string SqlTimeZoneOffset
        {
           get
           {
              // Produces a T-SQL CONVERT(DATETIME,'...') expression that is pasted directly into
              // INSERT and UPDATE statements. The date part uses the unseparated year-month-day
              // form, which SQL Server reads the same way under any session language or date
              // format. Fractions of a second are dropped. Each use opens a database connection
              // through TimeZoneOffSet and TimeZoneID.
              return string.Format("CONVERT(DATETIME,'{0}')",TimeZoneOffSet.ToString("yyyyMMdd HH:mm:ss"));
           }
        }

        //-----------------------------

        public static string DefaultLanguage
        {
            // Ignores empty text; any other culture name is bound as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'DEFAULT_LANGUAGE'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            // Inserts 'en-US' on first read and returns 'en-US' on failure. DefaultCurrency, by
            // contrast, returns an error text.
            get
            {
                string DefaultLanguage = string.Empty;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'DEFAULT_LANGUAGE'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'en-US', 'DEFAULT_LANGUAGE', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'DEFAULT_LANGUAGE'";


                    // Any stored text is returned as it is; nothing checks that it names a valid
                    // culture.
                    DefaultLanguage = SQLCMD.ExecuteScalar().ToString();


                }
                catch (Exception errException)
                {
                    DefaultLanguage = "en-US";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return DefaultLanguage;
            }

        }

        public static string HelpURL
        {
            // The first read stores a fixed default address. Failures return "ERROR:" plus the
            // message, so callers may receive that text in place of an address.
            get
            {
                string HelpURL = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'HELP_URL'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'http://www.help-portal.example/help/elreno5/en', 'HELP_URL', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'HELP_URL'";
                    HelpURL = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    HelpURL = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return HelpURL;
            }

            // Empty text is ignored; any other address is bound as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'HELP_URL'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        //-----------------------------

        public static string ServerURL
        {
            // 'UNDEFINED' is the initial value and a failure returns "ERROR:" plus the message,
            // matching PopServer.
            get
            {
                string ServerURL = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SERVER_URL'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'SERVER_URL', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SERVER_URL'";
                    ServerURL = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    ServerURL = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return ServerURL;
            }

            // Ignores empty text; otherwise stores the address as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SERVER_URL'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }



        public static string Reports
        {
            // The default is the folder-like name 'Reports', used both for the inserted row and on
            // failure, so callers get a usable name instead of an error text.
            get
            {
                string Reports = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'REPORTS'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'Reports', 'REPORTS', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'REPORTS'";
                    Reports = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    Reports = "Reports";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return Reports;
            }

            // Empty text is ignored; the folder name is bound as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'REPORTS'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        //-----------------------------
        public static string MailTemplates
        {
            // Same scheme as Reports, with 'MailTemplates' as both the inserted value and the
            // failure value.
            get
            {
                string MailTemplates = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'MAILTEMPLATES'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'MailTemplates', 'MAILTEMPLATES', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'MAILTEMPLATES'";
                    MailTemplates = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    MailTemplates = "MailTemplates";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return MailTemplates;
            }

            // Ignores empty text; otherwise stores the folder name.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'MAILTEMPLATES'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        public static string TSUpload
        {
            // Same scheme as Reports, with 'TSUpload' as both the inserted value and the failure
            // value.
            get
            {
                string TSUpload = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'TSUPLOAD'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'TSUpload', 'TSUPLOAD', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'TSUPLOAD'";
                    TSUpload = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    TSUpload = "TSUpload";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return TSUpload;
            }

            // Ignores empty text; otherwise stores the folder name.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'TSUPLOAD'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }

        }

        public static string EditorImagesPath
        {
            // The default is the app-relative path '~/EditorImages', used for the new row and on
            // failure. ASP.NET resolves the leading tilde against the application root, for
            // example through MapPath.
            get
            {
                string EditorImagesPath = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'EDITORIMAGES'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '~/EditorImages', 'EDITORIMAGES', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'EDITORIMAGES'";
                    EditorImagesPath = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    EditorImagesPath = "~/EditorImages";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return EditorImagesPath;
            }

            // Ignores empty text; otherwise stores the path as given, without checking whether the
            // folder exists.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'EDITORIMAGES'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        //-----------------------------

        public static string NumberToRoman(int number)
        {
            // Accepts 0 to 3999 and throws ArgumentException for anything else.
            if ((number < 0) || (number > 3999)) throw new ArgumentException("Value must be in the range 0 - 3,999.");
            // Zero has no Roman numeral; the letter N is returned for it.
            if (number == 0) return "N";

            // The two arrays run in parallel from largest to smallest. They include the
            // subtractive pairs 900, 400, 90, 40, 9 and 4, so the greedy loop never has to look
            // ahead.
            int[] values = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] numerals = new string[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Greedy subtraction: each value is taken as many times as it fits before moving to
            // the next. Example for 1994: M leaves 994, CM leaves 94, XC leaves 4, and IV leaves
            // 0, giving MCMXCIV. The bound 13 is the length of both arrays.
            for (int i = 0; i < 13; i++)
            {
                while (number >= values[i])
                {
                    number -= values[i];
                    builder.Append(numerals[i]);
                }
            }

            return builder.ToString();
        }

        public static string SessionID()
        {
            // Needs active session state. On a handler without sessions, Current.Session is null
            // and this throws NullReferenceException.
            return System.Web.HttpContext.Current.Session.SessionID;
        }

        /// <summary>
        /// Category and Description are design-time metadata read by tools such as property grids;
        /// they do not affect what the property does.
        /// </summary>
        [System.ComponentModel.Category("E-Mail Settings")]
        [System.ComponentModel.Description("Sender last Name")]
        public static string SenderLastName
        {
            // SMTP_LASTNAME starts as 'UNDEFINED', and a failure returns "ERROR:" plus the
            // message.
            get
            {
                string SenderLastName = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SMTP_LASTNAME'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'SMTP_LASTNAME', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SMTP_LASTNAME'";
                    SenderLastName = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    SenderLastName = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SenderLastName;
            }

            // Ignores empty text; otherwise stores the name as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {

                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SMTP_LASTNAME'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        [System.ComponentModel.Category("E-Mail Settings")]
        [System.ComponentModel.Description("Sender first Name")]
        public static string SenderFirstName
        {
            // SMTP_FIRSTNAME follows the same defaults as SenderLastName.
            get
            {
                string SenderFirstName = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SMTP_FIRSTNAME'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'SMTP_FIRSTNAME', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SMTP_FIRSTNAME'";
                    SenderFirstName = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    SenderFirstName = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SenderFirstName;
            }

            // Ignores empty text; otherwise stores the name as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SMTP_FIRSTNAME'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        [System.ComponentModel.Category("Company Name")]
        [System.ComponentModel.Description("The name of the company or owner of the application")]
        public static string CompanyName
        {
            // COMPANY_NAME starts as 'UNDEFINED', and a failure returns an "ERROR:" text that
            // callers may display as the company name.
            get
            {
                string CompanyName = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'COMPANY_NAME'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'COMPANY_NAME', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'COMPANY_NAME'";
                    CompanyName = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    CompanyName = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return CompanyName;
            }

            // Ignores empty text; otherwise stores the name as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'COMPANY_NAME'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }

        }

        /// <summary>
        /// Both attribute texts are empty, so tools that read them show no category or description
        /// for this property.
        /// </summary>
        [System.ComponentModel.Description("")]
        [System.ComponentModel.Category("")]
        public static decimal CompanyDefaultTax
        {
            // 0 is both the inserted default and the failure result.
            get
            {
                decimal CompanyDefaultTax = 0;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'COMPANY_DEFAULT_TAX'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'COMPANY_DEFAULT_TAX', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'COMPANY_DEFAULT_TAX'";
                    // Convert.ToDecimal parses with the current thread culture. The setter writes
                    // with the same culture, so a value stored under one decimal separator may not
                    // parse under another.
                    CompanyDefaultTax = Convert.ToDecimal(SQLCMD.ExecuteScalar().ToString());
                }
                catch (Exception errException)
                {
                    CompanyDefaultTax = 0;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return CompanyDefaultTax;
            }

            // A value of 0 is skipped, so once a non-zero tax is stored it cannot be reset to 0
            // through this property. The decimal is formatted with the current culture into a
            // quoted literal.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != 0)
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'COMPANY_DEFAULT_TAX'",
                            value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }

        }

        [System.ComponentModel.Category("Company bid Policy")]
        [System.ComponentModel.Description("Your company bid policy")]
        public static string CompanyBidPolicy
        {
            // COMPANY_BID_POLICY starts as 'UNDEFINED', and a failure returns "ERROR:" plus the
            // message.
            get
            {
                string CompanyBidPolicy = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'COMPANY_BID_POLICY'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'COMPANY_BID_POLICY', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'COMPANY_BID_POLICY'";
                    CompanyBidPolicy = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    CompanyBidPolicy = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return CompanyBidPolicy;
            }

            // Ignores empty text; otherwise the policy text is bound as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'COMPANY_BID_POLICY'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        [System.ComponentModel.Description("Sender e-mail.This must be a valid recognized address on your mail server.")]
        [System.ComponentModel.Category("E-Mail Settings")]
        public static string SenderEmail
        {

            // The description asks for an address the mail server recognizes; this code stores and
            // returns the text without checking it. The default is 'UNDEFINED', and failures
            // return an error text.
            get
            {
                string SenderEmail = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SMTP_SENDERADDRESS'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'SMTP_SENDERADDRESS', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SMTP_SENDERADDRESS'";
                    SenderEmail = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    SenderEmail = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SenderEmail;
            }

            // Ignores empty text; otherwise stores the address as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;
                        SQLCMD.CommandText =
                             "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SMTP_SENDERADDRESS'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        [System.ComponentModel.Category("E-Mail Settings")]
        [System.ComponentModel.Description("SMTP Server name")]
        public static string SmtpServer
        {
            // SMTP_SERVER starts as 'UNDEFINED'. On failure callers receive "ERROR:" plus the
            // message as the server name.
            get
            {
                string SmtpServer = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SMTP_SERVER'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'SMTP_SERVER', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SMTP_SERVER'";
                    SmtpServer = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    SmtpServer = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SmtpServer;
            }

            // Ignores empty text; otherwise stores the server name as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SMTP_SERVER'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        [System.ComponentModel.Description("SMTP Server login username")]
        [System.ComponentModel.Category("E-Mail Settings")]
        public static string SmtpAuthUsername
        {
            // SMTP_USERNAME starts as 'UNDEFINED', and failures return an error text.
            get
            {
                string SmtpAuthUsername = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SMTP_USERNAME'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'SMTP_USERNAME', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SMTP_USERNAME'";
                    SmtpAuthUsername = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    SmtpAuthUsername = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SmtpAuthUsername;
            }

            // Ignores empty text; otherwise stores the user name as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SMTP_USERNAME'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        [System.ComponentModel.Category("E-Mail Settings")]
        [System.ComponentModel.Description("SMTP Server login password")]
        public static string SmtpAuthPassword
        {
            // Works like PopPassword: the value is decrypted on read. The default 'UNDEFINED'
            // cannot be decrypted, so the result is "" until a password is saved, and any other
            // failure also returns "".
            get
            {
                string SmtpAuthPassword = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SMTP_PASSWORD'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'UNDEFINED', 'SMTP_PASSWORD', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SMTP_PASSWORD'";
                    SmtpAuthPassword = Decrypt(SQLCMD.ExecuteScalar().ToString());
                }
                catch (Exception errException)
                {
                    SmtpAuthPassword = "";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SmtpAuthPassword;
            }

            // Encrypts before binding. Values over 255 characters throw in Encrypt, and that
            // exception is swallowed, so nothing is stored.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SMTP_PASSWORD'";
                        SQLCMD.Parameters.AddWithValue("@Value", Encrypt(value));

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        [System.ComponentModel.Description("Relative or virtual directory where mail templates are located.")]
        [System.ComponentModel.Category("System Paths")]
        public static string SmtpAuthenticate
        {

            // Returns the raw stored text rather than a boolean; the new row holds '0'. A failure
            // returns an "ERROR:" text, which matches neither '0' nor '1'.
            get
            {
                string SmtpAuthenticate = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SMTP_AUTHENTICATE'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'SMTP_AUTHENTICATE', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SMTP_AUTHENTICATE'";
                    SmtpAuthenticate = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    SmtpAuthenticate = String.Format("ERROR:{0}", errException.Message);
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SmtpAuthenticate;
            }

            // Any non-empty text is accepted, not only '0' or '1'.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SMTP_AUTHENTICATE'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        //-----------------------------

        public static int SendReminderDaysEarly
        {
            // The new row holds '0'. The value is parsed with Convert.ToInt32, so text that is not
            // a number falls back to 0.
            get
            {
                int SendReminderDaysEarly = 0;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'REMINDBEFOREDAYS'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'REMINDBEFOREDAYS', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'REMINDBEFOREDAYS'";
                    SendReminderDaysEarly = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                }
                catch (Exception errException)
                {
                    SendReminderDaysEarly = 0;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return SendReminderDaysEarly;
            }
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    // 0 is skipped, so the setting cannot be put back to 0 through this property;
                    // negative values are written as given.
                    if (value != 0)
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'REMINDBEFOREDAYS'", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        //-----------------------------

        public static bool ShowHistory
        {
            // The new row holds '0' and failures return false, so history is hidden unless it has
            // been switched on.
            get
            {
                bool ShowHistory = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'SHOW_HISTORY'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'SHOW_HISTORY', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'SHOW_HISTORY'";
                    ShowHistory = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    ShowHistory = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return ShowHistory;
            }
            // Writes SHOW_HISTORY as '1' or '0'.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'SHOW_HISTORY'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static bool EnforceMinimumPasswordLength
        {
            // Off by default; the new row holds '0' and failures return false.
            get
            {
                bool EnforceMinimumPasswordLength = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'ENFORCE_MINIMUM_PASSWORD_LENGTH'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'ENFORCE_MINIMUM_PASSWORD_LENGTH', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'ENFORCE_MINIMUM_PASSWORD_LENGTH'";
                    EnforceMinimumPasswordLength = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    EnforceMinimumPasswordLength = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return EnforceMinimumPasswordLength;
            }
            // Writes '1' or '0'. MinimumPasswordLength is stored separately and is not changed
            // here.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'ENFORCE_MINIMUM_PASSWORD_LENGTH'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static bool PriceEvaluationFactor
        {
            // Reads the row named 'PRINT_EVALUATION_FACTOR'; it is off by default and on failure.
            get
            {
                bool PriceEvaluationFactor = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'PRINT_EVALUATION_FACTOR'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'PRINT_EVALUATION_FACTOR', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'PRINT_EVALUATION_FACTOR'";
                    PriceEvaluationFactor = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    PriceEvaluationFactor = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return PriceEvaluationFactor;
            }
            // Writes the same 'PRINT_EVALUATION_FACTOR' row the getter reads.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'PRINT_EVALUATION_FACTOR'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static int MinimumPasswordLength
        {
            // The first read inserts '8', but a failure returns 0, so an unreachable database
            // yields no minimum length.
            get
            {
                int MinimumPasswordLength = 0;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'MINIMUM_PASSWORD_LENGTH'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '8', 'MINIMUM_PASSWORD_LENGTH', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'MINIMUM_PASSWORD_LENGTH'";
                    MinimumPasswordLength = Convert.ToInt32(SQLCMD.ExecuteScalar());
                }
                catch (Exception errException)
                {
                    MinimumPasswordLength = 0;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
               }

                return MinimumPasswordLength;
            }
            // Writes any integer, including 0 and negative numbers, straight into the statement
            // text.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'MINIMUM_PASSWORD_LENGTH'", value);
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static bool RequireUpperLowerCase
        {
            // REQUIRE_UPPERCASE_LOWERCASE is off by default and on failure.
            get
            {
                bool RequireUpperLowerCase = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'REQUIRE_UPPERCASE_LOWERCASE'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'REQUIRE_UPPERCASE_LOWERCASE', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'REQUIRE_UPPERCASE_LOWERCASE'";
                    RequireUpperLowerCase = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    RequireUpperLowerCase = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return RequireUpperLowerCase;
            }
            // Writes '1' or '0'.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'REQUIRE_UPPERCASE_LOWERCASE'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static bool AdditionalCostReport
        {
            // Reads 'ADDITION_COST_REPORT'; it is off by default and on failure.
            get
            {
                bool AdditionalCostReport = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'ADDITION_COST_REPORT'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'ADDITION_COST_REPORT', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'ADDITION_COST_REPORT'";
                    AdditionalCostReport = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    AdditionalCostReport = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return AdditionalCostReport;
            }
            // Writes the same 'ADDITION_COST_REPORT' row.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'ADDITION_COST_REPORT'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static bool RequireNonAlphabeticCharacters
        {
            // REQUIRE_NON_ALPHABETIC_CHARACTERS is off by default and on failure.
            get
            {
                bool RequireNonAlphabeticCharacters = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'REQUIRE_NON_ALPHABETIC_CHARACTERS'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'REQUIRE_NON_ALPHABETIC_CHARACTERS', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'REQUIRE_NON_ALPHABETIC_CHARACTERS'";
                    RequireNonAlphabeticCharacters = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    RequireNonAlphabeticCharacters = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return RequireNonAlphabeticCharacters;
            }
            // Writes '1' or '0'.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'REQUIRE_NON_ALPHABETIC_CHARACTERS'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        //-----------------------------

        public static int RegUser
        {
            get
            {
                // Comes from License.NumberOfUsers; nothing is read from SETTINGS.
                return License.NumberOfUsers;
            }
        }

        //-----------------------------

        public static string PasswordExpiry
        {
            // Kept as text, and callers parse it. The new row holds '0' and a failure returns '0',
            // so both look like the same stored value.
            get
            {
                string PasswordExpiry = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'PASSWORDEXPIRY'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'PASSWORDEXPIRY', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'PASSWORDEXPIRY'";
                    PasswordExpiry = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    PasswordExpiry = "0";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return PasswordExpiry;
            }

            // Ignores empty text; any other text is stored without checking that it is a number.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'PASSWORDEXPIRY'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static string AnalyticsID
        {
            // '***UNDEFINED***' is both the inserted default and the failure result, so callers
            // can compare against that text to detect an id that has not been set.
            get
            {
                string AnalyticsID = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'ANALYTICSID'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '***UNDEFINED***', 'ANALYTICSID', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'ANALYTICSID'";
                    AnalyticsID = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    AnalyticsID = "***UNDEFINED***";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return AnalyticsID;
            }

            // Ignores empty text; otherwise stores the id as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'ANALYTICSID'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        //-----------------------------

        public static string PDFDocuments
        {
            // The default is the folder-like name 'PDFDocuments', used for the new row and on
            // failure.
            get
            {
                string PDFDocuments = "";

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'PDFDOCUMENTS'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, 'PDFDocuments', 'PDFDOCUMENTS', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'PDFDOCUMENTS'";
                    PDFDocuments = SQLCMD.ExecuteScalar().ToString();
                }
                catch (Exception errException)
                {
                    PDFDocuments = "PDFDocuments";
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return PDFDocuments;
            }

            // Ignores empty text; otherwise stores the folder name as a parameter.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();

                    if (value != "")
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText =
                            "UPDATE SETTINGS SET VALUE_OF = @Value, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'PDFDOCUMENTS'";
                        SQLCMD.Parameters.AddWithValue("@Value", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

            }
        }

        /// <summary>
        /// Encrypt a text
        /// </summary>
        /// <param name="val">value to encrypt</param>
        /// <returns>encrypted form of the input</returns>
        public static string EncryptSession(string val)
        {

            // Null and empty input come back unchanged with no length suffix, and DecryptSession
            // returns them unchanged as well.
            if (val == null || val == String.Empty)
            {
                return val;
            }

            MemoryStream oMS = new MemoryStream();
            // Uses RijndaelManaged with its default block size (16 bytes) and CBC mode, the key
            // from GetCryptKey and the vector from GetCryptIV. DecryptSession must use the same
            // settings.
            RijndaelManaged oAlg = new RijndaelManaged();

            // Zero padding fills the last block with zero bytes and does not record how many were
            // added. That is why the character count is appended separately below and used to trim
            // after decryption.
            oAlg.Padding = PaddingMode.Zeros;
            CryptoStream oCStream = new CryptoStream(oMS, oAlg.CreateEncryptor(GetCryptKey(), GetCryptIV()), CryptoStreamMode.Write);

            //convert data to byte array
            string val1 = val;
            // ConvertToBytes writes two bytes per character, low byte first. For example, a
            // 3-character input gives 6 bytes, which padding extends to one 16-byte block.
            byte[] arrBTval = ConvertToBytes(val1);

            //encrypt
            oCStream.Write(arrBTval, 0, arrBTval.Length);

            // Writes the padded final block into the memory stream; without this call the last
            // partial block would stay inside the transform.
            oCStream.FlushFinalBlock();

            byte[] arrBTResult = oMS.ToArray();

            // Two extra slots at the end hold the original character count: the second-to-last
            // byte holds the high part and the last byte the low part.
            byte[] arrBTResultWithLength = new byte[arrBTResult.Length + 2];

            for (int i = 0; i < arrBTResult.Length; i++)
            {
                arrBTResultWithLength[i] = arrBTResult[i];
            }

            // The Convert.ToByte calls below throw OverflowException for any number above 255, so
            // inputs are limited to 255 characters. For every accepted input the high length byte
            // is 0.
            short sLength = System.Convert.ToInt16(val.Length);

            arrBTResultWithLength[arrBTResultWithLength.Length - 1] = System.Convert.ToByte(sLength);
            arrBTResultWithLength[arrBTResultWithLength.Length - 2] = System.Convert.ToByte(sLength >> 8);

            string temp = ConvertToString(arrBTResultWithLength);



            string temp1 = "";

            // Each byte becomes one character with the same code (0 to 255), so the output length
            // equals the byte count. For example, 16 cipher bytes plus 2 length bytes give 18
            // characters. DecryptSession reverses exactly this mapping.
            foreach (byte b in arrBTResultWithLength)
            {
                temp1 += (char)b;
            }

            oMS.Close();

            return temp1;
        }
        /// <summary>
        /// Encrypt a text
        /// </summary>
        /// <param name="val">value to encrypt</param>
        /// <returns>encrypted form of the input</returns>
        public static string Encrypt(string val)
        {

            // Null and empty input come back unchanged, and Decrypt does the same, so an empty
            // setting round-trips as empty.
            if (val == null || val == String.Empty)
            {
                return val;
            }

            MemoryStream oMS = new MemoryStream();
            RijndaelManaged oAlg = new RijndaelManaged();

            oAlg.Padding = PaddingMode.Zeros;
            // Same cipher, key, vector and zero padding as EncryptSession. Values from either
            // method decrypt only while GetCryptKey returns the same key.
            CryptoStream oCStream = new CryptoStream(oMS, oAlg.CreateEncryptor(GetCryptKey(), GetCryptIV()), CryptoStreamMode.Write);

            //convert data to byte array
            string val1 = val;
            byte[] arrBTval = ConvertToBytes(val1);

            //encrypt
            oCStream.Write(arrBTval, 0, arrBTval.Length);

            oCStream.FlushFinalBlock();

            byte[] arrBTResult = oMS.ToArray();

            // As in EncryptSession, the last two bytes carry the original character count. Lengths
            // above 255 throw OverflowException in the Convert.ToByte calls below.
            byte[] arrBTResultWithLength = new byte[arrBTResult.Length + 2];

            for (int i = 0; i < arrBTResult.Length; i++)
            {
                arrBTResultWithLength[i] = arrBTResult[i];
            }

            short sLength = System.Convert.ToInt16(val.Length);

            arrBTResultWithLength[arrBTResultWithLength.Length - 1] = System.Convert.ToByte(sLength);

            arrBTResultWithLength[arrBTResultWithLength.Length - 2] = System.Convert.ToByte(sLength >> 8);

            string temp = ConvertToString(arrBTResultWithLength);


            string temp1 = "";

            // Writes every byte as its decimal value followed by a comma, and the final Remove
            // drops the trailing comma. Example: a 2-character input gives 16 cipher bytes plus
            // the length bytes 0 and 2, so the text has 18 numbers ending in ",0,2". The result
            // contains only digits and commas, so it fits inside quoted SQL literals and app
            // settings.
            foreach (byte b in arrBTResultWithLength)
            {
                temp1 = temp1 + System.Convert.ToInt64(b).ToString() + ",";
            }

            oMS.Close();

            return temp1.Remove(temp1.Length - 1, 1);
        }
        /// <summary>
        /// Show virtual file given a file relative to the root folder of the application
        /// </summary>
        public static string WebFile(string strFileName)
        {
            // Resolves a name relative to the site root into a virtual path, checking the disk at
            // each step. It first tries "/name", then "/RootUrl/name". If neither exists, it
            // returns a FileNotFound.aspx link under the application whose query string carries
            // both tried paths.
            string strResult = "";
            string strVirtual = strFileName;
            bool bServerPath = false;

            try
            {
                // Outside a request, HttpContext.Current is null and this line throws. The catch
                // leaves bServerPath false, and the name is returned unchanged.
                if (HttpContext.Current.Server != null)
                    bServerPath = true;
            }
            catch { bServerPath = false; }

            if (bServerPath)
            {
                strVirtual = string.Format("/{0}", strFileName);
                // If MapPath throws, strResult stays empty, the disk checks are skipped, and
                // "/name" is returned without being checked.
                try { strResult = HttpContext.Current.Server.MapPath(strVirtual); } catch { }
                if (strResult != "")
                {
                    FileInfo fi = new FileInfo(strResult);
                    if (!fi.Exists)
                    {
                        // Example: the name "img/a.png" with RootUrl "app" tries "/img/a.png"
                        // first, then "/app/img/a.png".
                        string strVirtualOther = string.Format("/{0}/{1}", RootUrl, strFileName);

                        // If this second MapPath throws, strResult still holds the first, missing
                        // mapping. The check below then fails, and the FileNotFound link is
                        // returned.
                        try { strResult = HttpContext.Current.Server.MapPath(strVirtualOther); } catch { }

                        fi = new FileInfo(strResult);
                        if (!fi.Exists)
                            strVirtual = string.Format("/{0}/FileNotFound.aspx?Virtual={1}&Relative={2}", RootUrl, strVirtual, strVirtualOther);
                        else
                            strVirtual = strVirtualOther;
                    }
                }
            }

            return strVirtual;
        }

        /// <summary>
        /// Show virtual directory given a directory relative to the root folder of the application
        /// </summary>
        public static string WebDirectory(string strDirectory)
        {
            // Same search as WebFile, but it checks for a directory, and the fallback link adds an
            // empty File parameter to the query.
            string strResult = "";
            string strVirtual = strDirectory;
            bool bServerPath = false;

            try
            {
                if (HttpContext.Current.Server != null)
                    bServerPath = true;
            }
            catch { bServerPath = false; }

            if (bServerPath)
            {
                strVirtual = string.Format("/{0}", strDirectory);
                try { strResult = HttpContext.Current.Server.MapPath(strVirtual); } catch { }
                if (strResult != "")
                {
                    DirectoryInfo di = new DirectoryInfo(strResult);
                    if (!di.Exists)
                    {
                        string strVirtualOther = string.Format("/{0}/{1}", RootUrl, strDirectory);
                        // As in WebFile, a failed second mapping keeps the first path, so the
                        // fallback link is returned.
                        try { strResult = HttpContext.Current.Server.MapPath(strVirtualOther); } catch { }

                        di = new DirectoryInfo(strResult);
                        if (!di.Exists)
                            strVirtual = string.Format("/{0}/FileNotFound.aspx?Virtual={1}&Relative={2}&File=", RootUrl, strVirtual, strVirtualOther);
                        else
                            strVirtual = strVirtualOther;
                    }
                }
            }

            return strVirtual;
        }

        /// <summary>
        /// Get an absolute file path on the server. (Relative to the root folder of the application).
        /// </summary>
        public static string PathOnServer(string strFileName)
        {
            // Returns WebFile's result, which is a virtual path or a FileNotFound link rather than
            // a path on disk.
            return WebFile(strFileName);
        }

        /// <summary>
        /// Returns the virtual root folder name of the application
        /// </summary>
        public static string RootUrl
        {
            get
            {
                HttpRequest Request = HttpContext.Current.Request;
                string WebURL = Request.Url.ToString();
                int iPos = WebURL.IndexOf(":");
                string strProto = WebURL.Substring(0, iPos);
                string strDomain = System.Security.Policy.Site.CreateFromUrl(WebURL).Name;
                // The result is the application path without its leading slash. For example,
                // "/App" gives "App", while a site-root application gives an empty string, and
                // WebFile's "/{0}/{1}" then starts with "//".
                string strPort = Request.ApplicationPath.Substring(1);
                return strPort;
            }
        }

        /// <summary>
        /// Maximum file upload size
        /// </summary>
        public static int MaxFileUploadSize
        {
            // The inserted default and the failure value are both 100. The number is returned as
            // stored, and its unit is left to callers.
            get
            {
                int MaxFileUploadSize = 100;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'MAXFILEUPLOADSIZE'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '100', 'MAXFILEUPLOADSIZE', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'MAXFILEUPLOADSIZE'";
                    MaxFileUploadSize = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                }
                catch (Exception errException)
                {
                    MaxFileUploadSize = 100;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return MaxFileUploadSize;
            }
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    // 0 is ignored, so the limit cannot be set to 0 through this property.
                    if (value != 0)
                    {
                        SQLCMD.Connection = SQLCN;

                        SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'MAXFILEUPLOADSIZE'", value);

                        SQLCMD.ExecuteNonQuery();
                    }
                }
                catch (Exception errException)
                {
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static bool ExcludeAdminPasswordExpiry
        {
            // EXCLUDE_ADMIN_PASSWORD_EXPIRY is off by default and on failure.
            get
            {
                bool ExcludeAdminPasswordExpiry = false;

                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = "SELECT COUNT(SETTINGS_ID) FROM SETTINGS WHERE NAME = 'EXCLUDE_ADMIN_PASSWORD_EXPIRY'";

                    int iCount = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (iCount == 0)
                    {
                        SQLCMD.CommandText = "SELECT MAX(CAST(SETTINGS_ID AS INT)) FROM SETTINGS";
                        int MaxID = Convert.ToInt32(SQLCMD.ExecuteScalar().ToString());
                        SQLCMD.CommandText = String.Format("INSERT INTO SETTINGS (SETTINGS_ID, VALUE_OF, NAME, UPDATE_TIME, USER_ID) VALUES ({0}, '0', 'EXCLUDE_ADMIN_PASSWORD_EXPIRY', " + Globals.SqlTimeZoneOffset + " ,1)", MaxID + 1);
                        SQLCMD.ExecuteScalar();
                    }

                    SQLCMD.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'EXCLUDE_ADMIN_PASSWORD_EXPIRY'";
                    ExcludeAdminPasswordExpiry = Convert.ToBoolean(Convert.ToInt32(SQLCMD.ExecuteScalar()));
                }
                catch (Exception errException)
                {
                    ExcludeAdminPasswordExpiry = false;
                }
                finally
                {
                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }

                return ExcludeAdminPasswordExpiry;
            }

            // Writes '1' or '0'.
            set
            {
                System.Data.SqlClient.SqlConnection SQLCN = null;
                System.Data.SqlClient.SqlCommand SQLCMD = null;

                try
                {
                    SQLCN = new System.Data.SqlClient.SqlConnection(Globals.ConnectionString);
                    SQLCN.Open();

                    SQLCMD = new System.Data.SqlClient.SqlCommand();
                    SQLCMD.Connection = SQLCN;
                    SQLCMD.CommandText = String.Format("UPDATE SETTINGS SET VALUE_OF = '{0}', UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE NAME = 'EXCLUDE_ADMIN_PASSWORD_EXPIRY'", (value == true ? 1 : 0));
                    SQLCMD.ExecuteNonQuery();
                }
                catch (Exception errException)
                {
                }
                finally
                {

                    try
                    {
                        SQLCN.Close();
                        SQLCN.Dispose();
                        SQLCMD.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Path of a particular directory on the server
        /// </summary>
        public static string PathOnDisk(string strDirectory)
        {
            // Calls the two-argument overload with CreateDir true, so missing folders are created.
            return PathOnDisk(strDirectory, true);
        }
        /// <summary>
        /// Turns a folder name into the path of an existing directory on disk. It tries candidates
        /// in order, creates each missing one when CreateDir is true, and throws when the last
        /// candidate still does not exist. Inside a request it maps the name from the site root,
        /// then under ApplicationPath. Otherwise it tries the name as given, then under the
        /// application base directory, then under the folder one level above that.
        /// </summary>
        public static string PathOnDisk(string strDirectory, bool CreateDir)
        {
            string strResult = "";
            bool bServerPath = false;

            try
            {
                // HttpContext.Current is null outside a request, for example on a background
                // thread, which selects the branch that works without MapPath.
                if (HttpContext.Current != null)
                    bServerPath = true;
            }
            catch { bServerPath = false; }

            if (bServerPath)
            {
                // A leading slash is ensured so MapPath resolves from the site root rather than
                // from the current page's folder. For example, "Uploads" becomes
                // MapPath("/Uploads").
                if (strDirectory.IndexOf("/") == 0)
                    strResult = HttpContext.Current.Server.MapPath(strDirectory);
                else
                    strResult = HttpContext.Current.Server.MapPath("/" + strDirectory);

                DirectoryInfo di = new DirectoryInfo(strResult);
                if (!di.Exists)
                {
                    // Creation errors, such as missing permissions, are swallowed. The new
                    // DirectoryInfo below checks the disk again to see whether the folder exists
                    // now.
                    try { if (CreateDir) di.Create(); }
                    catch { }

                    di = new DirectoryInfo(strResult);
                    // Second candidate: ApplicationPath ends with a slash, so "Uploads" under
                    // "/app/" maps "/app/Uploads".
                    if (!di.Exists)
                    {
                        // Try from ApplicationPath folder
                        strResult = HttpContext.Current.Server.MapPath(ApplicationPath + strDirectory);
                        di = new DirectoryInfo(strResult);
                        if (!di.Exists)
                        {
                            try { if (CreateDir) di.Create(); }
                            catch { }

                            di = new DirectoryInfo(strResult);
                            if (!di.Exists)
                            {
                                // The message includes the full path of the last candidate, the
                                // application-relative one.
                                throw new Exception(string.Format("The given directory is not valid. Please re-configure to a valid directory. {0}", di.FullName));

                            }
                        }
                    }
                }

            }
            else
            {
                // Without a request, the name is used as given first; a path that is not rooted
                // resolves against the process's current directory.
                DirectoryInfo di = new DirectoryInfo(strDirectory);
                if (!di.Exists)
                {
                    // Try to create the directory if it doesn't exist
                    try { if (CreateDir) di.Create(); }
                    catch { }

                    // Second candidate: BaseDirectory normally ends with a backslash, so the name
                    // is appended directly.
                    if (!di.Exists)
                    {
                        // Try from non-virtual folder
                        strResult = string.Format("{0}{1}", AppDomain.CurrentDomain.BaseDirectory, strDirectory);
                        di = new DirectoryInfo(strResult);
                        if (!di.Exists)
                        {
                            // Try to create the directory if it doesn't exist
                            try { if (CreateDir) di.Create(); }
                            catch { }

                            if (!di.Exists)
                            {

                                // Try from non-virtual Installation folder
                                string strAppPath = AppDomain.CurrentDomain.BaseDirectory.Substring(0, AppDomain.CurrentDomain.BaseDirectory.LastIndexOf('\\'));
                                // Third candidate: cutting at the last backslash twice moves one
                                // folder above the base directory. For example, a base of
                                // D:\svc\bin\ gives D:\svc, and the result D:\svc\Uploads.
                                strAppPath = strAppPath.Substring(0, strAppPath.LastIndexOf('\\'));
                                strResult = string.Format("{0}\\{1}", strAppPath, strDirectory);
                                di = new DirectoryInfo(strResult);
                                if (!di.Exists)
                                {
                                    // Try to create the directory if it doesn't exist
                                    try { if (CreateDir) di.Create(); }
                                    catch { }
                                }
                            }
                            // Only the second and third candidates lead here; the message names
                            // the last path tried.
                            if (!di.Exists)
                            {
                                throw new Exception(string.Format("The given directory for is not valid. Please re-configure to a valid directory. {0}", di.FullName));

                            }
                        }
                    }
                    else
                        strResult = strDirectory;
                }
                else
                    strResult = strDirectory;
            }

            // In this branch the original name is returned when it exists or could be created as
            // given; otherwise the combined path that was found or created is returned.
            return strResult;
        }

        /// <summary>
        /// Decrypts the encrypted text
        /// </summary>
        /// <param name="val">text to decrypt</param>
        /// <returns>Decrypted form of the text</returns>
        public static string DecryptSession(string val)
        {

            // Null and empty input come back unchanged.
            if (val == null || val == String.Empty)
                return val;

            // Reverses EncryptSession's character mapping, turning each character code into one
            // byte. Convert.ToByte throws OverflowException for any code above 255, so only text
            // shaped like EncryptSession output is accepted.
            byte[] arrBTval = new byte[val.Length];
            for (int i = 0; i < val.Length; i++)
            {
                long l = System.Convert.ToInt64(val[i]);
                arrBTval[i] = System.Convert.ToByte(l);
            }

            string sResult = "";

            // The last two bytes hold the original character count, high byte second-to-last and
            // low byte last. For example, ending bytes 0 and 5 give a length of 5.
            short sFirstByte = System.Convert.ToInt16(arrBTval[arrBTval.Length - 1]);
            short sSecondByte = System.Convert.ToInt16((short)arrBTval[arrBTval.Length - 2] << 8);

            int iLength = System.Convert.ToInt32((sFirstByte) | System.Convert.ToUInt16(sSecondByte));

            // The cipher text is everything before those two bytes; for EncryptSession output it
            // is a whole number of 16-byte blocks.
            byte[] arrBTvalWithoutLength = new byte[arrBTval.Length - 2];

            for (int i = 0; i < arrBTvalWithoutLength.Length; i++)
            {
                arrBTvalWithoutLength[i] = arrBTval[i];
            }

            MemoryStream oMS = new MemoryStream(arrBTvalWithoutLength);
            RijndaelManaged oAlg = new RijndaelManaged();
            oAlg.Padding = PaddingMode.Zeros;
            // Key, vector and zero padding must match the encryption. With zero padding the
            // decryptor removes nothing, so the padding bytes stay in the result.
            CryptoStream oCStream = new CryptoStream(oMS, oAlg.CreateDecryptor(GetCryptKey(), GetCryptIV()), CryptoStreamMode.Read);
            oMS.Seek(0, SeekOrigin.Begin);
            // The output buffer matches the cipher length, and a single Read fills it from the
            // crypto stream.
            byte[] arrbtResult = new byte[arrBTvalWithoutLength.Length];

            //decrypt
            oCStream.Read(arrbtResult, 0, arrBTvalWithoutLength.Length);

            //convert bytes to string
            sResult = ConvertToString(arrbtResult);

            // ConvertToString pairs the bytes into characters, and the substring keeps only the
            // recorded count, dropping the zero characters left by padding. Example: 5 characters
            // were 10 bytes, padded to 16, which decode to 8 characters of which the first 5 are
            // kept.
            sResult = sResult.Substring(0, iLength);

            oCStream.Close();
            oMS.Close();

            return sResult;
        }
        /// <summary>
        /// Decrypts the encrypted text
        /// </summary>
        /// <param name="val">text to decrypt</param>
        /// <returns>Decrypted form of the text</returns>
        public static string Decrypt(string val)
        {

            // Null and empty input come back unchanged, matching Encrypt.
            if (val == null || val == String.Empty)
            {
                return val;
            }

            string sIn = val;

            // Parses Encrypt's text form, where each comma-separated decimal number is one byte. A
            // token that is not a number throws FormatException, and one above 255 throws
            // OverflowException. So plain text stored where a cipher is expected, such as
            // 'UNDEFINED', makes this method throw.
            string[] sTemp = sIn.Split(',');
            byte[] tempBytes = new byte[sTemp.Length];

            int i = 0;

            foreach (string s in sTemp)
            {
                long l = System.Convert.ToInt64(s);
                tempBytes[i] = System.Convert.ToByte(l);
                i++;
            }

            string sResult = "";

            // Rebuilds the character count from the last two bytes, in the order Encrypt wrote
            // them.
            short sFirstByte = System.Convert.ToInt16(tempBytes[tempBytes.Length - 1]);
            short sSecondByte = System.Convert.ToInt16(tempBytes[tempBytes.Length - 2] << 8);

            int iLength = System.Convert.ToInt32((sFirstByte) | System.Convert.ToUInt16(sSecondByte));

            // Drops the two length bytes, leaving the cipher blocks.
            byte[] arrBTvalWithoutLength = new byte[tempBytes.Length - 2];

            for (int i1 = 0; i1 < arrBTvalWithoutLength.Length; i1++)
            {
                arrBTvalWithoutLength[i1] = tempBytes[i1];
            }

            MemoryStream oMS = new MemoryStream(arrBTvalWithoutLength);
            RijndaelManaged oAlg = new RijndaelManaged();
            oAlg.Padding = PaddingMode.Zeros;
            // Uses the same cipher, key, vector and zero padding as Encrypt.
            CryptoStream oCStream = new CryptoStream(oMS, oAlg.CreateDecryptor(GetCryptKey(), GetCryptIV()), CryptoStreamMode.Read);
            oMS.Seek(0, SeekOrigin.Begin);
            byte[] arrbtResult = new byte[arrBTvalWithoutLength.Length];

            //decrypt
            oCStream.Read(arrbtResult, 0, arrBTvalWithoutLength.Length);

            //convert bytes to string
            sResult = ConvertToString(arrbtResult);

            // Trims the decoded characters to the recorded count. Example: "ab" was 4 bytes padded
            // to 16, so 8 characters decode and the first 2 are kept.
            sResult = sResult.Substring(0, iLength);

            oCStream.Close();
            oMS.Close();

            return sResult;

        }

        /// <summary>
        /// Transforms a string in to an array of bytes. used in encryption
        /// </summary>
        /// <param name="input">input string</param>
        /// <returns>transformed array of bytes</returns>
        private static byte[] ConvertToBytes(string input)
        {
            // Writes each UTF-16 code unit as two bytes, low byte first, so the array is exactly
            // twice the string length. For example, 'A' (0x41) becomes 0x41, 0x00. Surrogate pairs
            // pass through as two separate code units.
            byte[] buffer = new byte[input.Length * 2];
            char[] chars = input.ToCharArray();

            int i = 0;
            foreach (char c in chars)
            {
                ushort ui = (ushort)c; ushort LowerByte, 
			UpperByte; LowerByte = (byte)ui; 
			UpperByte = (byte)(ui >> 8); 
			buffer[i] = (byte)(LowerByte); 
			i++; 
			buffer[i] = (byte)(UpperByte); 
			i++;
            }

            return buffer;
        }

        /// <summary>
        /// Transforms an array of bytes into a string. used in decryption
        /// </summary>
        /// <param name="byteArray">byte array</param>
        /// <returns>string equivalent of the byte array</returns>
        private static string ConvertToString(byte[] byteArray)
        {
            // Reverses ConvertToBytes by joining each byte pair, low then high, into one
            // character. The array must have an even length, as whole 16-byte cipher blocks do;
            // with an odd length the second read of the last pair would run past the end.
            char[] arrCHar = new char[byteArray.Length / 2];
            int j = 0;
            for (int i = 0; i < byteArray.Length; i++)
            {

                ushort LowerByte = System.Convert.ToUInt16(byteArray[i]);
                // The index also advances inside the loop body, so each pass consumes two bytes
                // while j counts characters.
                i++;
                ushort UpperByte = System.Convert.ToUInt16(byteArray[i]);
                UpperByte = (ushort)(UpperByte << 8);
                LowerByte = (ushort)(LowerByte | UpperByte);
                arrCHar[j] = (char)LowerByte;
                j++;

            }

            return new string(arrCHar);
        }

        /// <summary>
        /// Gets the encryption key
        /// </summary>
        public static byte[] GetCryptKey()
        {
            // Builds the key from the first 15 characters of the LicenseKey app setting, one byte
            // per character code. Everything produced by Encrypt or EncryptSession, including the
            // DBConnection setting, decrypts only while those 15 characters stay the same. A
            // missing setting throws NullReferenceException, a shorter one
            // ArgumentOutOfRangeException, and a character code above 255 OverflowException.
            string sLicenseKeyInConfig = ConfigurationManager.AppSettings["LicenseKey"];

            char[] chrInConfig = sLicenseKeyInConfig.ToCharArray(0, 15);

            byte[] btlicExtract = new byte[chrInConfig.Length];

            int i = 0;

            foreach (char c in chrInConfig)
            {

                btlicExtract[i] = System.Convert.ToByte(c);

                i++;
                // This limit repeats the one already set by ToCharArray(0, 15).
                if (i == 15) break;
            }

            return btlicExtract;
        }

        /// <summary>
        /// Gets the initilisation vector for the encryption
        /// </summary>
        public static byte[] GetCryptIV()
        {
            // Returns a new 16-byte array on each call, matching RijndaelManaged's default block
            // size. Encryption and decryption both call this, so changing its contents makes every
            // stored encrypted value unreadable.
            byte[] ivBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            return ivBytes;
        }

    }
}
