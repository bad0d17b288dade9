/*
 * Keeps page view state in a SQL Server table instead of in the page, linking each page to its
 * stored row through the __vsKey hidden form field. SavePageState serializes the state with
 * LosFormatter and inserts it under that key together with the session ID, registering a new GUID
 * key when the page has none yet. LoadPageState reads the key back from the posted form, selects
 * the matching row and deserializes it. A load therefore succeeds only after a save under the same
 * key whose key reached the browser.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.IO;

using BeldeRen;
using BeldeRen.Utils;

namespace NormeLin
{
    public class ViewStateManager
    {
        /// <summary>
        /// Set only by Initialize and read only through Name.
        /// </summary>
        private string _name;
     

        public ViewStateManager()
        {
        
        }

        public static object LoadPageState(Control pControl)
        {

            // The form value is null when the post lacks the key, and the query then matches the
            // empty string instead.
            string viewState = pControl.Page.Request.Form["__vsKey"];

            using (SqlConnection sqlConnection = new SqlConnection(Globals.ConnectionString))
            {
                sqlConnection.Open();
                try
                {
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.Connection = sqlConnection;

                        myCommand.CommandText = "SELECT VIEWSTATE FROM VIEWSTATE WHERE VIEWSTATE_ID = @ViewStateID ";
                        myCommand.Parameters.AddWithValue("@ViewStateID", (object)viewState ?? string.Empty);

                        LosFormatter objLosFormat = new LosFormatter();
                        string strViewState;
                        try
                        {
                            // If no row matches, ExecuteScalar returns null and ToString throws,
                            // which is reported as an expired session.
                            strViewState = myCommand.ExecuteScalar().ToString();
                        }
                        catch (Exception)   // if session has expired param will be empty
                        {
                            throw new Exception("WARNING: Session has expired.");
                        }

                        // A deserialization failure is wrapped in a new exception whose message
                        // includes the original exception text.
                        try
                        {
                            return objLosFormat.Deserialize(strViewState);
                        }
                        catch (Exception  poError)
                        {
                            throw new Exception(String.Format("Viewstate Deserialization Error: {0}", poError));
                        }
                    }
                }
                catch (Exception et)
                {
                    // Every failure is traced before it is rethrown, and the finally block closes
                    // the connection either way.
                    Debug.Trace(et.Message);
                    throw et;
                }
                finally {
                    sqlConnection.Close();
                }
            }

         
        }

        public static void SavePageState(Control pControl, object viewState)
        {
            string strViewState = string.Empty;
            // When no __vsKey input is found, a fresh GUID becomes the key and is registered as a
            // hidden field so the next postback sends it back.
            HtmlInputHidden pHiddenField = (HtmlInputHidden)pControl.FindControl("__vsKey");

            if (pHiddenField == null)
            {
                strViewState = Guid.NewGuid().ToString();    //Get a key
                pControl.Page.RegisterHiddenField("__vsKey", strViewState);
            }
            else
            {
                strViewState = pHiddenField.Value;
            }


            StringWriter writer = new StringWriter();

            try
            {
                LosFormatter objLosFormat = new LosFormatter();
                objLosFormat.Serialize(writer, viewState);


                using (SqlConnection sqlConnection = new SqlConnection(Globals.ConnectionString))
                {
                    sqlConnection.Open();
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.Connection = sqlConnection;

                        // Every save inserts a new row; nothing here updates or deletes earlier
                        // rows for the same key.
                        myCommand.CommandText = "INSERT INTO VIEWSTATE(VIEWSTATE_ID, VIEWSTATE, SESSION_ID) VALUES (@ViewStateID, @ViewState, @SessionID)";
                        myCommand.Parameters.AddWithValue("@ViewStateID", (object)strViewState ?? string.Empty);
                        myCommand.Parameters.AddWithValue("@ViewState", writer.ToString());
                        // Requires an active session; if HttpContext.Current.Session is null, this
                        // line throws.
                        myCommand.Parameters.AddWithValue("@SessionID", System.Web.HttpContext.Current.Session.SessionID);

                        myCommand.ExecuteNonQuery();
                    }
                    sqlConnection.Close();
                }


            }
            catch (Exception pEx)
            {
                Debug.Trace(string.Format("{0}", pEx.Message));
                throw;
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// Only the name is kept; configValue is not used.
        /// </summary>
        public void Initialize(string name, NameValueCollection configValue)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

    }
}
