/*
 * Mirrors the attachments of one job between m_Items and the ATTACHMENT rows whose JOB_ID equals
 * the job's ID. Each database method opens a fresh connection from Globals.ConnectionString and
 * closes it before returning. Load refills the list from the table. Add checks for an existing
 * attachment of the same name, inserts the row, reads back its identity and appends an Attachment.
 * RemoveAll and Remove delete rows and clear the list when the delete succeeds. Failures inside
 * the try blocks are traced and swallowed.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.IO;

using BeldeRen.Utils;

namespace BeldeRen
{
    public class JobAttachments : BaseClasses.BaseCollection
    {
        /// <summary>
        /// The job supplies the ID used by every query except Remove's, so it must be non-null for
        /// those queries to run.
        /// </summary>
        private Job m_Job = null;

        /// <summary>
        /// Indexes into the list in load order, with attachments added later at the end.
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
        /// Preload runs Load immediately; without it the collection is empty until Load is called.
        /// </summary>
        public JobAttachments(Job pJob, Boolean Preload)
        {
            m_Job = pJob;

            if (Preload) { Load(); }
        }

        /// <summary>
        /// Starts from an empty list, so a reload replaces entries rather than appending them. Each
        /// row becomes an Attachment holding its ID, its name and this collection as parent. On
        /// error, the rows read so far remain and the count of held items is returned.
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

                myCommand.CommandText = String.Format("SELECT TOP 100 PERCENT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE JOB_ID={0}", m_Job.ID);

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
                // The finally block closes the connection on both the normal path and the error
                // path.
                myCommand.Connection.Close();
                myCommand = null;
            }

            return m_Items.Count;
        }

        public Attachment Add(String fileName, String serverPath)
        {
            // Create connection
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;

            // Initiate command and set connection
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;

            // Open connection
            myConnection.Open();
            // Opening comes before the try, so a failure to open propagates to the caller. Errors
            // after it are traced and give null.
            try
            {
                // The parameters are added once and reused by the count and the insert. Null
                // inputs become empty strings in the row, but the Attachment keeps fileName as
                // passed.
                myCommand.Parameters.AddWithValue("@Name", fileName ?? String.Empty);
                myCommand.Parameters.AddWithValue("@Path", serverPath ?? String.Empty);

                //Check the attachment count
                myCommand.CommandText = String.Format(
                    @"SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE JOB_ID = {0} AND NAME = @Name",
                     m_Job.ID);

                // A count of 0 means the job has no attachment with this name yet; any other count
                // is treated as a duplicate.
                int iCount = Convert.ToInt32(myCommand.ExecuteScalar());

                if (iCount == 0)
                {
                    myCommand.CommandText = String.Format(
                    "INSERT INTO ATTACHMENT (JOB_ID, NAME, PATH) VALUES ({0}, @Name, @Path)",
                     m_Job.ID);

                    myCommand.ExecuteNonQuery();

                    // Runs on the still-open connection after the insert, so @@IDENTITY reads the
                    // last identity value generated in this session, which is taken as the new
                    // attachment's ID.
                    myCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                    int iID = Convert.ToInt32(myCommand.ExecuteScalar().ToString());
                    Attachment myHolder = new Attachment(iID, fileName, this);
                    m_Items.Add(myHolder);
                }
                else
                {
                    // A duplicate leaves the database and list unchanged, sets the status message
                    // and returns null.
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttachmentDuplicate").ToString();
                    myConnection.Close();
                    return null;
                }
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

            // A duplicate or an error returned null above, so the last attachment held is the new one.
            if (m_Items.Count <= 0)
            {
                return null; 
            }

            return (Attachment)m_Items[m_Items.Count - 1];
        }

        /// <summary>
        /// Deletes all rows of this job. A zero-row delete leaves the list untouched, as does a
        /// traced error; otherwise the list is cleared.
        /// </summary>
        public void RemoveAll()
        {
            // Create connection
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;

            // Initiate command and set connection
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;

            // Open connection
            myConnection.Open();

            try
            {
                myCommand.CommandText = String.Format("DELETE FROM ATTACHMENT WHERE JOB_ID = {0}", m_Job.ID);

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
        /// Deletes by attachment ID with no job condition. One deleted row clears the entire list
        /// rather than the single item, so call Load to see the rest. Zero or several rows set the
        /// status message followed by a space and the ID.
        /// </summary>
        public void Remove(int iID)
        {
            // Create connection
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;

            // Create command and set connection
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
        /// Produces the base name + "_u" + the user context ID + "t" + the ticks of
        /// Globals.TimeZoneOffSet + the extension. For example, "memo.txt" with user 3 and ticks 50
        /// becomes "memo_u3t50.txt". Any directory in fileName is dropped.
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
