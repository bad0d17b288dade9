/*
 * Wraps one LANGUAGE row as a BaseObject and adds static helpers that read or change a language's
 * entry in LANGUAGE or PROJECT_LANGUAGE. Each helper follows the same path: it opens its own
 * connection from Globals.ConnectionString and runs one parameterized statement. It then closes
 * the connection in a finally block and returns a default value if anything failed. No state is
 * shared between the helpers, so they can be called in any order. Errors are passed to Debug.Trace
 * and are never raised to the caller.
 */
namespace BeldeRen {
	using System;
    using System.Web;
    using System.Web.UI;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using BeldeRen.Utils;

	/// <summary>
	/// Represents a language.
	/// </summary>
    public class Language : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="iID"></param>
        /// <param name="name"></param>
        public Language (int iID, string name)
            : base (iID, name)
        {
        }

        /// <summary>
        /// Language Name
        /// </summary>
        [Category("Data"), Description("Name of the Language"), DefaultValue("")]
        public string Name
        {
            // The getter and setter pass the column "NAME" and the table "LANGUAGE" to the
            // base-class helpers, so these strings must match the columns the collection queries
            // read.
            get { return GetStringProperty("NAME", "LANGUAGE"); }
            set { UpdateField("NAME", "LANGUAGE", value); }
        }

        /// <summary>
        /// Sets if the specified language is available for non-base translations.
        /// </summary>
        /// <param name="iLanguageID">The i language ID.</param>
        /// <param name="iProjectID">The i project ID.</param>
        /// <param name="available">if set to <c>true</c> [available].</param>
        public static void SetAvailable(int iLanguageID, int iProjectID, bool available)
        {
            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Only an existing PROJECT_LANGUAGE row is changed. If the language is not linked
                // to the project, no row is affected and the method still returns silently.
                cmd.CommandText = @"UPDATE PROJECT_LANGUAGE  SET AVAILABLE = @Available WHERE PROJECT_ID = @ProjectID AND LANGUAGE_ID = @LanguageID ";
                // The flag is stored as 1 or 0, the same values isAvailable reads back and the
                // template loaders filter on with AVAILABLE = 1.
                cmd.Parameters.AddWithValue("@Available", available ? 1 : 0);
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);
                cmd.Parameters.AddWithValue("@LanguageID", iLanguageID);
                cmd.ExecuteNonQuery();
            } catch (Exception e) {
                // A failure is only traced, so the caller cannot tell a failed update from a
                // successful one.
                Debug.Trace(e.Message);
            } finally {
                // Runs on success and failure alike, so the connection opened above is always
                // closed.
                cmd.Connection.Close();
                cmd = null;
            }
        }

        /// <summary>
        /// Checks if the language is a supported language for the project.
        /// </summary>
        /// <param name="iLanguageID">The i language ID.</param>
        /// <param name="iProjectID">The i project ID.</param>
        /// <returns></returns>
        public static bool isSupportedLanguage(int iLanguageID, int iProjectID) {
            bool bSupported = false;

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = @"SELECT COUNT(*) FROM PROJECT_LANGUAGE WHERE PROJECT_ID = @ProjectID AND LANGUAGE_ID = @LanguageID ";
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);
                cmd.Parameters.AddWithValue("@LanguageID", iLanguageID);

                // COUNT(*) is turned into a bool: 0 gives false and any other count gives true.
                // For example, 1 link row, or 2 duplicate rows, both give true.
                bSupported = Convert.ToBoolean(cmd.ExecuteScalar());
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return bSupported;
        }

        /// <summary>
        /// Checks if the language is available for non-base translations in the project.
        /// </summary>
        /// <param name="iLanguageID">The i language ID.</param>
        /// <param name="iProjectID">The i project ID.</param>
        /// <returns></returns>
        public static bool isAvailable(int iLanguageID, int iProjectID) {
            bool bResult = false;

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = @"SELECT AVAILABLE FROM PROJECT_LANGUAGE WHERE PROJECT_ID = @ProjectID AND LANGUAGE_ID = @LanguageID ";
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);
                cmd.Parameters.AddWithValue("@LanguageID", iLanguageID);

                // With no matching row, ExecuteScalar returns null and Convert.ToBoolean(null)
                // gives false. A DBNull AVAILABLE throws, is traced, and also leaves false.
                bResult = Convert.ToBoolean(cmd.ExecuteScalar());
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }

        /// <summary>
        /// Gets the name of the language.
        /// </summary>
        /// <param name="iLanguageID">The i language ID.</param>
        /// <returns></returns>
        public static string GetName(int iLanguageID) {
            // This resource string is the fallback that is returned whenever the lookup below
            // fails.
            string strResult = Globals.GetBasePageString("Langeuage.UNDEFINED");
            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = @"SELECT NAME FROM LANGUAGE WHERE LANGUAGE_ID = @LanguageID ";
                cmd.Parameters.AddWithValue("@LanguageID", iLanguageID);

                // If the language ID does not exist, ExecuteScalar returns null and ToString
                // throws. The exception is caught, so the fallback from above is returned.
                strResult = cmd.ExecuteScalar().ToString();
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }
            return strResult;
        }
    }
}
