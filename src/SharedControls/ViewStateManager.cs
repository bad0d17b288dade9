/*
 * Keeps page view state in a VIEWSTATE database table instead of in the page. SavePageState
 * serializes the state with LosFormatter and inserts it, with the session ID, under a key that
 * reaches the browser in the __vsKey hidden field. On the next request LoadPageState reads that
 * key from the posted form and deserializes the stored text. Each of the two opens its own
 * connection from Globals.ConnectionString.
 */
namespace SharedControls
{
     using System;
     using System.Collections.Specialized;
     using System.Data.SqlClient;
     using System.Web;
     using System.Web.UI;
     using System.Web.UI.HtmlControls;
     using System.IO;
     using BeldeRen;
     using BeldeRen.Utils;

     public class ViewStateManager
     { 
          /// <summary>
          /// Set by Initialize and returned by Name; null until Initialize runs.
          /// </summary>
          private string _name;
          public ViewStateManager()
          {
          }

          /// <summary>
          /// pControl must be a Page, because it is cast to one to read the posted form.
          /// </summary>
          public static object LoadPageState(Control pControl)
          {
               string key = ((Page)pControl).Request.Form["__vsKey"];
               using (SqlConnection conn = new SqlConnection(Globals.ConnectionString))
               {
                    conn.Open();
                    try
                    {
                         using (SqlCommand cmd = new SqlCommand())
                         {
                              cmd.Connection = conn;
                              cmd.CommandText = "SELECT VIEWSTATE FROM VIEWSTATE WHERE VIEWSTATE_ID = @ViewStateID ";
                              // A post without __vsKey is looked up under an empty key instead of
                              // passing null.
                              cmd.Parameters.AddWithValue("@ViewStateID", key ?? string.Empty);
                              LosFormatter fmtr = new LosFormatter();
                              string sValue;
                              try
                              {
                                   // When no row matches, ExecuteScalar returns null and ToString
                                   // throws; that and any other query failure are reported as an
                                   // expired session.
                                   sValue = cmd.ExecuteScalar().ToString();
                              }
                              catch (Exception )
                              {
                                   throw new Exception("WARNING: Session has expired.");
                              }
                             

                              try
                              {
                                   object viewState = fmtr.Deserialize(sValue);
                                   return viewState;
                              }
                              catch (Exception viewStateEx)
                              {
                                   // The message keeps the original exception text.
                                   throw new Exception(string.Format("Viewstate Deserialization Error: {0}", viewStateEx));
                              }

                              
                         }
                    }
                    catch (Exception ex)
                    {
                         // Every failure is traced, then rethrown to the caller.
                         Debug.Trace(ex.Message);
                         throw(ex);
                    }
                    finally
                    {
                         conn.Close();
                    }
               }
          }

          /// <summary>
          /// Reuses the key of an existing __vsKey control. Otherwise it creates a new GUID and
          /// registers it as a hidden field, so the next post carries it back to LoadPageState.
          /// </summary>
          public static void SavePageState(Control pControl,object viewState)
          {
               // Get a key for saving the viewstate.
               string viewStateID = string.Empty;
               HtmlInputHidden hif = (HtmlInputHidden)pControl.FindControl("__vsKey");
               if (hif == null)
               {
                    viewStateID = System.Guid.NewGuid().ToString();
                    ((Page)pControl).RegisterHiddenField("__vsKey", viewStateID);
               }
               else
               {
                    viewStateID = hif.Value;
               }

               // Serialize the state.
               System.IO.StringWriter stringWriter = new System.IO.StringWriter();
               try
               {
                    LosFormatter fr = new LosFormatter();
                    fr.Serialize(stringWriter,viewState);

                    using (SqlConnection conn = new SqlConnection(Globals.ConnectionString))
                    {
                         conn.Open();
                         using (SqlCommand cmd = new SqlCommand())
                         {
                              cmd.Connection = conn;
                              // Each save inserts a new row. The session ID is read through
                              // HttpContext.Current, so a session must be available.
                              cmd.CommandText = "INSERT INTO VIEWSTATE(VIEWSTATE_ID, VIEWSTATE, SESSION_ID) VALUES (@ViewStateID, @ViewState, @SessionID)";
                              cmd.Parameters.AddWithValue("@ViewStateID", viewStateID ?? string.Empty);
                              cmd.Parameters.AddWithValue("@ViewState", stringWriter.ToString());
                              cmd.Parameters.AddWithValue("@SessionID", HttpContext.Current.Session.SessionID);
                              cmd.ExecuteNonQuery();
                              
                         }
                         conn.Close();
                    }
               }
               catch (Exception ex)
               {
                    Debug.Trace(string.Format("{0}", ex.Message));
                    throw;
               }
               finally
               {
                    // The writer is closed whether or not the insert succeeds.
                    stringWriter.Close();
               }
          }

          /// <summary>
          /// Stores the name of the manager.
          /// </summary>
          /// <param name="name">The name to store.</param>
          /// <param name="configValue">A collection of name and value pairs.</param>
          public void Initialize(string name, NameValueCollection configValue)
          {
               _name = name;
          }

          /// <summary>
          /// Gets the name of the manager.
          /// </summary>
          public string Name
          {
               get
               {
                    return _name;
               }
          }
     }
}
