/*
 * Holds the attachments of either a response or a response history and keeps them in step with the
 * ATTACHMENT table. Each constructor sets just one of the two owner fields. Every owner-scoped
 * query tests m_Response first, filtering on RESPONSE_ID when it is set and on RESPONSE_HISTORY_ID
 * otherwise. Load refills m_Items, Add inserts a row with no duplicate check and appends it,
 * CopyToResponse duplicates the owner's rows onto another response, and the remove methods delete
 * rows and clear the list. Each method opens and closes its own connection. CopyToResponse
 * rethrows its errors, while the others trace them.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.IO;

using BeldeRen.Utils;

namespace BeldeRen
{
    public class ResponseAttachments : BaseClasses.BaseCollection
    { 
        /// <summary>
        /// Set only by the history constructor and read only when m_Response is null.
        /// </summary>
        private ResponseHistory m_ResponseHistory = null;
        /// <summary>
        /// When non-null, this owner takes precedence in Load, CopyToResponse, Add and RemoveAll.
        /// </summary>
        private Response m_Response = null;

        /// <summary>
        /// Positional access in the order Load read the rows, with added attachments at the end.
        /// </summary>
        public Attachment this[int index]
        {
            get { return (Attachment)m_Items[index]; }
        }

        public Attachment ItemByID(string Name)
        {
            return (Attachment)base.ItemByID(Name);
        }

        public Attachment ItemByID(int ID)
        {
            return (Attachment)base.ItemByID(ID);
        }

        /// <summary>
        /// Makes the history the owner. m_Response stays null, so the queries filter on
        /// RESPONSE_HISTORY_ID.
        /// </summary>
        public ResponseAttachments(ResponseHistory pResponseHistory, Boolean Preload)
        {
            m_ResponseHistory = pResponseHistory;

            if (Preload) { Load(); }
        }

        /// <summary>
        /// Makes the response the owner, so the queries filter on RESPONSE_ID.
        /// </summary>
        public ResponseAttachments(Response pResponse, Boolean Preload)
        {
            m_Response = pResponse;

            if (Preload) { Load(); }
        }

        /// <summary>
        /// The list is cleared first, so a reload replaces its contents. Each row becomes an
        /// Attachment with its ID, its name and this collection as parent. A failure while reading
        /// is traced, the rows read so far stay, and their count is returned.
        /// </summary>
        public int Load() 
        {
            base.Clear();

            //Load all attachments
            SqlCommand myCommand = new SqlCommand();

            try
            {
                myCommand.Connection = new SqlConnection();
                myCommand.Connection.ConnectionString = Globals.ConnectionString;
                myCommand.Connection.Open();

                // For example, a collection built from response 8 loads the rows with
                // RESPONSE_ID=8, whatever their RESPONSE_HISTORY_ID holds.
                if (m_Response != null)
                    myCommand.CommandText = String.Format("SELECT TOP 100 PERCENT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE RESPONSE_ID={0}", m_Response.ID);
                else
                    myCommand.CommandText = String.Format("SELECT TOP 100 PERCENT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE RESPONSE_HISTORY_ID={0}", m_ResponseHistory.ID);

                SqlDataReader myReader = myCommand.ExecuteReader();

                while (myReader.Read())
                {
                    m_Items.Add(new Attachment((int)myReader.GetSqlInt32(0), myReader.GetString(1), this));
                }

                myReader.Close();
            }
            catch (System.Exception ex)
            {
                // Trace on error
                Debug.Trace(ex.Message);
            }
            finally
            {
                // Closes the connection on both the normal path and the traced-error path.
                myCommand.Connection.Close();
                myCommand = null;
            }

            return m_Items.Count; 
        }

        /// <summary>
        /// Copies every attachment row of the current owner into new rows whose RESPONSE_ID is
        /// iResponseID. All other listed columns, including RESPONSE_HISTORY_ID, are copied from
        /// the source. For example, history 5 with three rows yields three new rows with
        /// RESPONSE_ID set to iResponseID and RESPONSE_HISTORY_ID still 5. m_Items is left as it
        /// was, and an owner with no rows inserts nothing.
        /// </summary>
        public void CopyToResponse(int iResponseID)
        {
            // Create connection
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;

            // Initiate Command, and set Connection
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;

            // Open connection
            myConnection.Open();

            try 
            {
                if (m_Response != null)
                {
                    myCommand.CommandText = String.Format(
                    @"INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, 
                    HEADING_ID, ATTACHFILE) SELECT PARAGRAPH_DETAIL_ID, {0} AS RESPONSEID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, 
                    HEADING_ID, ATTACHFILE FROM ATTACHMENT WHERE RESPONSE_ID = {1}", 
                    iResponseID, m_Response.ID); 
                }
                else
                {
                    myCommand.CommandText = String.Format(
                    @"INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, 
                    HEADING_ID, ATTACHFILE) SELECT PARAGRAPH_DETAIL_ID, {0} AS RESPONSEID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, 
                    HEADING_ID, ATTACHFILE FROM ATTACHMENT WHERE RESPONSE_HISTORY_ID = {1}", 
                    iResponseID, m_ResponseHistory.ID); 

                }
                myCommand.ExecuteNonQuery();           
            }
            catch (System.Exception ex)
            {
                // Trace on error
                Debug.Trace(ex.Message);
                // Here the connection is closed and the exception is rethrown after tracing, so
                // the caller sees the failure.
                myConnection.Close();
                throw;
            }

            myConnection.Close();
            myCommand = null;
            myConnection = null;
        }

        public Attachment Add(String fileName, String serverPath)
        {
            // Create connection
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;

            // Initiate Command, and set Connection
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;

            // Open connection
            myConnection.Open();

            // The connection was opened before this try, so an open failure reaches the caller.
            // Errors after it are traced and return null.
            try
            {
                // A null name or path is stored as an empty string, while the new Attachment keeps
                // fileName as passed.
                myCommand.Parameters.AddWithValue("@Name", fileName ?? String.Empty);
                myCommand.Parameters.AddWithValue("@Path", serverPath ?? String.Empty);

                // No name check is made here, so adding the same file twice creates two rows and
                // two list entries.
                if (m_Response != null)
                {
                    myCommand.CommandText = String.Format(
                     "INSERT INTO ATTACHMENT (RESPONSE_ID, NAME, PATH) VALUES ({0}, @Name, @Path)",
                     m_Response.ID);
                }
                else
                {
                    myCommand.CommandText = String.Format(
                    "INSERT INTO ATTACHMENT (RESPONSE_HISTORY_ID, NAME, PATH) VALUES ({0}, @Name, @Path)",
                    m_ResponseHistory.ID);
                }

                myCommand.ExecuteNonQuery();
                
                // Runs on the connection that did the insert, so @@IDENTITY returns the last
                // identity generated in this session, used as the new attachment's ID.
                myCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                    int iID = Convert.ToInt32(myCommand.ExecuteScalar().ToString());
                    Attachment myHolder = new Attachment(iID, fileName, this);
                    m_Items.Add(myHolder);
                
            }
            catch (System.Exception ex)
            {
                // Trace on error
                Debug.Trace(ex.Message);
                myConnection.Close();
                return null;
            }

            myConnection.Close();
            myCommand = null;
            myConnection = null;

            // After an error null is returned; otherwise the result is the attachment just added,
            // which is the last one held.
            if (m_Items.Count <= 0)
            {
                return null;
            }

            return (Attachment)m_Items[m_Items.Count - 1];
        }

        /// <summary>
        /// Deletes all rows of whichever owner is set. The list is cleared only when at least one
        /// row was deleted; zero rows or a traced error leave it unchanged.
        /// </summary>
        public void RemoveAll()
        { 
            // Create connection
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;

            // Initiate Command, and set Connection
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
          
            // Open connection
            myConnection.Open();

            try
            {
                if (m_Response != null)
                    myCommand.CommandText = String.Format("DELETE FROM ATTACHMENT WHERE RESPONSE_ID = {0}", m_Response.ID);
                else
                    myCommand.CommandText = String.Format("DELETE FROM ATTACHMENT WHERE RESPONSE_HISTORY_ID = {0}", m_ResponseHistory.ID);

                int i = myCommand.ExecuteNonQuery();
                if (i > 0)
                {
                    base.Clear();
                }
            }
            catch (System.Exception ex)
            {
                // Trace on error
                Debug.Trace(ex.Message);
            }

            myConnection.Close();
            myCommand = null;
            myConnection = null;
        }
        
        /// <summary>
        /// Deletes by attachment ID alone, regardless of owner. Exactly one deleted row clears the
        /// whole list, not just that item, so Load is needed to see the rest. Any other count sets
        /// the status message with a space and the ID appended.
        /// </summary>
        public void Remove(int iID)
        {
            // Create connection
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;

            // Initiate Command, and set Connection
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;

            // Open connection
            myConnection.Open();
            try
            {
                myCommand.CommandText = "DELETE FROM ATTACHMENT WHERE (ATTACHMENT_ID = " + iID.ToString() + ")";

                int i = myCommand.ExecuteNonQuery();
                if (i == 1)
                {
                    base.Clear();
                }
                else
                {
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (System.Exception ex)
            {
                // Trace on error
                Debug.Trace(ex.Message);
            }

            myConnection.Close();
            myCommand = null;
            myConnection = null;
        }

        /// <summary>
        /// Concatenates the base name, "_u", the user context ID, "t", the ticks of
        /// Globals.TimeZoneOffSet and the extension. For example, "form.pdf" with user 9 and ticks
        /// 40 gives "form_u9t40.pdf". Any directory in fileName is dropped.
        /// </summary>
        private string GenerateGUID(string fileName)
        {
            // Get full filepath, UserID and TimeStamp
            string x = Path.GetExtension(fileName).ToString();
            string filepath = Path.GetFileNameWithoutExtension(fileName).ToString();
            string userID = m_UserContextID.ToString();
            string timestampGUID = Globals.TimeZoneOffSet.Ticks.ToString();

            // Build up new filename
            return filepath + "_u" + userID + "t" + timestampGUID + x;
        }
    }
}
