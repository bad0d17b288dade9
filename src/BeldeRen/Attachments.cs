/*
 * Keeps an in-memory list of rows from the ATTACHMENT table, scoped to one owner per instance: a
 * heading, heading history, project, correspondence, job, reminder, reminder history, a paragraph
 * detail, or the whole table. Each public loader opens its own connection and passes a command to
 * an internal overload. That overload clears the list, runs a SELECT on the owner's key column and
 * fills the list with Attachment objects that point back to this collection. The Add methods
 * insert rows under the stored heading, project or paragraph detail ID and append the new
 * Attachment, so that owner must be set first by a constructor or by Load(int). The copy methods
 * duplicate rows into history records in SQL alone, and Remove deletes one row and then empties
 * the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// m_Items, Clear and ItemByID come from BaseCollection. Every loader here replaces the list's
    /// contents rather than appending to them.
    /// </summary>
    public class Attachments : BaseCollection
    {
        /// <summary>
        /// The paragraph detail that Add(int, bool) writes to, and that the name-based Add
        /// overloads use when no heading is set. Only Load(int) and Load(int, SqlCommand) assign
        /// it, so an instance built with preload false, or for another owner, keeps 0 here.
        /// </summary>
        private int m_ParagraphDetailID;
        /// <summary>
        /// When not null, the duplicate check and insert in Add(string, string, SqlCommand) and
        /// AddDeliveringAttachment use HEADING_ID instead of the paragraph detail.
        /// </summary>
        private Heading m_Heading;
        private HeadingHistory m_HeadingHistory;
        private Correspondence m_Correspond;
        private Job m_Job;
        private Reminder m_Reminder;
        private ReminderHistory m_ReminderHistory;
        /// <summary>
        /// AddProjectAttachment inserts only when this is set, and only the project constructor
        /// sets it.
        /// </summary>
        private BeldeRen.Project m_Project;
        internal Application m_pApplication;

        /// <summary>
        /// Creates the attachments of a heading and
        /// optionally loads them from the database.
        /// </summary>
        public Attachments(Heading oHeading, bool Preload)
        {
            m_Heading = oHeading;
            if (Preload)
            {
                // With false the list stays empty until a loader is called. With true a query runs
                // on a new connection during construction, so a database error surfaces from the
                // constructor itself.
                LoadHeadingAttachments(oHeading.ID);
            }
        }

        /// <summary>
        /// Sets the owner that AddProjectAttachment writes under. With Preload the list holds every
        /// row whose PROJECT_ID matches, whether or not it was sent to the customer.
        /// </summary>
        public Attachments(BeldeRen.Project oProject, bool Preload)
        {
            m_Project = oProject;
            if (Preload)
            {
                LoadProjectAttachments(oProject.ID);
            }
        }

        /// <summary>
        /// Preload reads rows by HEADING_HISTORY_ID, the column that
        /// CopyAttachmentsToHeadingHistory fills.
        /// </summary>
        public Attachments(HeadingHistory oHeadingHistory, bool Preload)
        {
            m_HeadingHistory = oHeadingHistory;
            if (Preload)
            {
                LoadHeadingHistoryAttachments(oHeadingHistory.ID);
            }
        }

        /// <summary>
        /// Preload reads rows whose CORRESPOND_ID equals the correspondence's ID.
        /// </summary>
        public Attachments(Correspondence oCorrespond, bool Preload)
        {
            m_Correspond = oCorrespond;
            if (Preload)
            {
                LoadCorrespondAttachments(oCorrespond.ID);
            }
        }

        /// <summary>
        /// Preload reads rows by Job_ID. No Add method here writes that column.
        /// </summary>
        public Attachments(Job oJob, bool Preload)
        {
            m_Job = oJob;
            if (Preload)
            {
                LoadJobAttachments(oJob.ID);
            }
        }

        /// <summary>
        /// Preload reads rows by REMINDER_HISTORY_ID, the column that
        /// CopyAttachmentsToReminderHistory fills.
        /// </summary>
        public Attachments(ReminderHistory oReminderHistory, bool Preload)
        {
            m_ReminderHistory = oReminderHistory;
            if (Preload)
            {
                LoadReminderHistoryAttachments(oReminderHistory.ID);
            }
        }

        /// <summary>
        /// Preload reads rows whose REMINDER_ID equals the reminder's ID.
        /// </summary>
        public Attachments(Reminder oReminder, bool Preload)
        {
            m_Reminder = oReminder;
            if (Preload)
            {
                LoadReminderAttachments(oReminder.ID);
            }
        }

        /// <summary>
        /// Only the preload path stores ParagraphDetail_ID, through Load(int). With preload false
        /// the ID is dropped and m_ParagraphDetailID stays 0, so a later Add targets paragraph
        /// detail 0 unless Load(int) is called first.
        /// </summary>
        public Attachments(int ParagraphDetail_ID, bool preload)
        {
            if (preload)
            {
                Load(ParagraphDetail_ID);
            }
        }

        /// <summary>
        /// With preload true the list holds every attachment in the table, with no owner filter.
        /// </summary>
        public Attachments(bool preload)
        {
            if (preload)
            {
                Load();
            }
        }

        /// <summary>
        /// Runs the load on the caller's command so it can share a connection the caller already
        /// opened. The caller owns opening and closing that connection, and the paragraph detail ID
        /// is stored only when preload is true.
        /// </summary>
        internal Attachments(int ParagraphDetail_ID, SqlCommand cmd, bool preload)
        {
            if (preload)
            {
                Load(ParagraphDetail_ID, cmd);
            }
        }

        /// <summary>
        /// Copies every ATTACHMENT row of the heading, in one INSERT ... SELECT, into new rows
        /// tagged with the history ID. For example, heading 12 with three rows and history 40
        /// yields three more rows whose HEADING_HISTORY_ID is 40. The original rows and the
        /// in-memory list are not touched.
        /// </summary>
        public void CopyAttachmentsToHeadingHistory(int iHeadingID, int iHistoryID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            Heading headingTemp = new Heading(iHeadingID, "");
            Attachments aaHeading = new Attachments(headingTemp, true);

            HeadingHistory historyTemp = new HeadingHistory(iHistoryID, "", m_UserContextID);

            // ATTACHMENT_ID is not listed, so the copies get new identities. Columns left out of
            // the list, such as HEADING_ID, PROJECT_ID and Job_ID, take their defaults in the
            // copies, so the copies are not read back by LoadHeadingAttachments. Every listed
            // column, including ATTACHFILE and the update user and time, is carried over
            // unchanged.
            cmd.CommandText = string.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID,   HEADING_HISTORY_ID,\r\n                      CONTENT_TYPE, CORRESPOND_ID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID,UPDATE_USER_ID,UPDATE_TIME) SELECT  PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID,  {0} AS HEADING_HISTORY_ID,\r\n                      CONTENT_TYPE, CORRESPOND_ID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID,UPDATE_USER_ID,UPDATE_TIME FROM ATTACHMENT WHERE HEADING_ID = {1}", iHistoryID, iHeadingID);
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();
            conn.Close();
            cmd = null;
            conn = null;
        }

        /// <summary>
        /// Works like the heading copy, keyed on REMINDER_ID and writing the reminder history ID
        /// into each new row.
        /// </summary>
        public void CopyAttachmentsToReminderHistory(int iReminderID, int iReminderHistoryID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            Reminder reminderTemp = new Reminder(iReminderID, "");
            Attachments aaReminder = new Attachments(reminderTemp, true);

            ReminderHistory historyTemp = new ReminderHistory(iReminderHistoryID, "");
            // HEADING_HISTORY_ID passes through from the source rows. REMINDER_ID is not listed,
            // so the copies take that column's default and stay out of LoadReminderAttachments
            // results.
            cmd.CommandText = string.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID,   REMINDER_HISTORY_ID,HEADING_HISTORY_ID,\r\n                      CONTENT_TYPE, CORRESPOND_ID,  ATTACHFILE, ATTACHMENT_LIBRARY_ID ,UPDATE_USER_ID,UPDATE_TIME) SELECT  PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID,  {0} AS REMINDER_HISTORY_ID,HEADING_HISTORY_ID,\r\n                      CONTENT_TYPE, CORRESPOND_ID,  ATTACHFILE, ATTACHMENT_LIBRARY_ID,UPDATE_USER_ID,UPDATE_TIME FROM ATTACHMENT WHERE REMINDER_ID = {1}", iReminderHistoryID, iReminderID);
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();
            conn.Close();
            cmd = null;
            conn = null;
        }

        /// <summary>
        /// Loads the attachments for a heading.
        /// </summary>
        public int LoadHeadingAttachments(int iHeadingID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            // The finally closes the connection whether or not the query throws. The bare catch
            // rethrows the original exception unchanged, so the inner overload's wrapped
            // exception, which carries the SQL text, reaches the caller.
            try
            {
                i = LoadHeadingAttachments(iHeadingID, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// Loads the heading history attachments.
        /// </summary>
        /// <param name="iHeadingHistory">The Heading History ID.</param>
        public int LoadHeadingHistoryAttachments(int iHeadingHistory)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                // The inner overload clears the list first, so calling this again replaces the
                // rows rather than adding to them.
                i = LoadHeadingHistoryAttachments(iHeadingHistory, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        public int LoadReminderHistoryAttachments(int iReminderHistory)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                // Filters on REMINDER_HISTORY_ID, which CopyAttachmentsToReminderHistory fills.
                i = LoadReminderHistoryAttachments(iReminderHistory, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// Loads the attachments for a project.
        /// </summary>
        public int LoadProjectAttachments(int iProjectID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                i = LoadProjectAttachments(iProjectID, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// Loads the attachments of a project that were sent to the customer.
        /// </summary>
        public int LoadProjectAttachmentsSentToCustomer(int iProjectID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                // Only rows with SENT_TO_CUSTOMER = 1 come back. A project with none returns 0 and
                // leaves an empty list, replacing anything loaded before.
                i = LoadProjectAttachmentsSentToCustomer(iProjectID, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// Loads the attachments for a job.
        /// </summary>
        public int LoadJobAttachments(int iJobID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                // Matches on the Job_ID column, with the same open-query-close pattern as the
                // other loaders.
                i = LoadJobAttachments(iJobID, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// Loads the attachments for a Correspondence.
        /// </summary>
        public int LoadCorrespondAttachments(int iCorrespondID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                // Matches on CORRESPOND_ID and returns the number of attachments now in the list.
                i = LoadCorrespondAttachments(iCorrespondID, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// Loads the attachments for a Reminder.
        /// </summary>
        public int LoadReminderAttachments(int iReminderID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                // Matches on REMINDER_ID and returns the number of attachments now in the list.
                i = LoadReminderAttachments(iReminderID, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        public int Load(int iParagraphDetailID)
        {
            // This is stored before the connection opens, so later Add calls target this paragraph
            // detail even if the load throws.
            m_ParagraphDetailID = iParagraphDetailID;
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                i = Load(iParagraphDetailID, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// The unfiltered load, run on its own connection. The result counts every row of the
        /// table.
        /// </summary>
        public int Load()
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            int i = 0;

            try
            {
                i = Load(cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return i;
        }

        /// <summary>
        /// Needs a command whose connection is already open. Clearing comes first, so if the query
        /// or a row fails, the list is left empty or partly filled. The error is then rethrown with
        /// the SQL text as its message and the original exception inside it.
        /// </summary>
        internal int LoadHeadingAttachments(int iHeadingID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE HEADING_ID={0}", iHeadingID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    // GetSqlInt32(0).Value throws on a NULL ID and GetString(1) throws on a NULL
                    // name, and either ends in the wrapping catch below. Each Attachment gets this
                    // collection as its parent.
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                // The reader must be closed before the same command can run its next query, as the
                // Add methods do on a shared command.
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Same steps as the heading loader, keyed on REMINDER_HISTORY_ID.
        /// </summary>
        internal int LoadReminderHistoryAttachments(int iReminderHistoryID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE REMINDER_HISTORY_ID={0}", iReminderHistoryID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Same steps as the heading loader, keyed on HEADING_HISTORY_ID. These rows are the copies
        /// made by CopyAttachmentsToHeadingHistory.
        /// </summary>
        internal int LoadHeadingHistoryAttachments(int iHeadingHistoryID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE HEADING_HISTORY_ID={0}", iHeadingHistoryID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Same steps as the heading loader, keyed on Job_ID.
        /// </summary>
        internal int LoadJobAttachments(int iJobID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE Job_ID={0}", iJobID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Same steps as the heading loader, keyed on CORRESPOND_ID.
        /// </summary>
        internal int LoadCorrespondAttachments(int iCorrespondID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE CORRESPOND_ID={0}", iCorrespondID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Same steps as the heading loader, keyed on PROJECT_ID. Rows from AddProjectAttachment
        /// show up here.
        /// </summary>
        internal int LoadProjectAttachments(int iProjectID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE PROJECT_ID={0}", iProjectID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Same as the project loader, with an extra SENT_TO_CUSTOMER = 1 condition.
        /// </summary>
        internal int LoadProjectAttachmentsSentToCustomer(int iProjectID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE PROJECT_ID={0} AND SENT_TO_CUSTOMER = 1", iProjectID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Same steps as the heading loader, keyed on REMINDER_ID.
        /// </summary>
        internal int LoadReminderAttachments(int iReminderID, SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE REMINDER_ID={0}", iReminderID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Also records the paragraph detail ID, so Add calls after a load on a shared command
        /// target the same paragraph detail.
        /// </summary>
        internal int Load(int iParagraphDetailID, SqlCommand sqlCMD)
        {
            base.Clear();
            m_ParagraphDetailID = iParagraphDetailID;
            try
            {
                // RESPONSE_ID = 0 keeps only rows with exactly that value. Rows with another
                // value, or with a NULL RESPONSE_ID, are left out, because NULL = 0 is not true in
                // SQL.
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE PARAGRAPH_DETAIL_ID={0} AND RESPONSE_ID=0", iParagraphDetailID);
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// No WHERE clause, so every attachment row in the table is loaded into the list.
        /// </summary>
        internal int Load(SqlCommand sqlCMD)
        {
            base.Clear();

            try
            {
                sqlCMD.CommandText = String.Format("SELECT DISTINCT ATTACHMENT_ID, NAME FROM ATTACHMENT");
                SqlDataReader dataReader = sqlCMD.ExecuteReader();
                while (dataReader.Read())
                {
                    m_Items.Add(new Attachment(dataReader.GetSqlInt32(0).Value, dataReader.GetString(1), this));
                }
                dataReader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(sqlCMD.CommandText, e);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Adds one library entry to the current paragraph detail on its own connection. The inner
        /// overload catches its own errors and returns null, so a database failure reaches the
        /// caller as a null result rather than as the CouldNotAdd exception.
        /// </summary>
        public Attachment Add(int iLibraryID, bool bCopy)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            Attachment temp = null;
            try
            {
                temp = Add(iLibraryID, bCopy, cmd);
            }
            catch (Exception e)
            {
                throw new Exception(HttpContext.GetGlobalResourceObject("BasePage", "AttchmentLibrary.CouldNotAdd").ToString(), e);
            }
            cmd.Connection.Close();
            cmd.Dispose();
            return temp;
        }
        /// <summary>
        /// Links or copies one ATTACHMENT_LIBRARY entry into ATTACHMENT under m_ParagraphDetailID,
        /// which should be set by Load(int) beforehand. The heading field is not consulted here.
        /// </summary>
        public Attachment Add(int iLibraryID, bool bCopy, SqlCommand cmd)
        {
            try
            {
                #region Check for Library Attachment
                // Counts rows under the paragraph detail whose NAME equals the library entry's
                // name, with no RESPONSE_ID filter. An unknown library ID makes the subquery NULL,
                // so the count is 0 and the insert path still runs.
                cmd.CommandText = String.Format("SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE PARAGRAPH_DETAIL_ID = {0} AND NAME = (SELECT NAME FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_LIBRARY_ID = {1})", this.m_ParagraphDetailID, iLibraryID);
                int count = Convert.ToInt32(cmd.ExecuteScalar());
                #endregion
                if (count == 0)
                {
                    if (bCopy)
                    {
                        // Copy mode stores the library's CONTENT_TYPE and ATTACH_FILE in the new
                        // row itself. PATH is set to the name.
                        cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, PATH, CONTENT_TYPE, ATTACHFILE) SELECT {0} AS PARAGRAPH_DETAIL_ID, NAME, NAME AS PATH, CONTENT_TYPE, ATTACH_FILE AS ATTACHFILE FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_LIBRARY_ID = {1}", this.m_ParagraphDetailID, iLibraryID);
                    }
                    else
                    {
                        // Link mode stores only the ATTACHMENT_LIBRARY_ID reference with the name
                        // and PATH. CONTENT_TYPE and ATTACHFILE are left out of the insert.
                        cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, PATH, ATTACHMENT_LIBRARY_ID) SELECT {0} AS PARAGRAPH_DETAIL_ID, NAME, NAME AS PATH, ATTACHMENT_LIBRARY_ID FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_LIBRARY_ID = {1}", this.m_ParagraphDetailID, iLibraryID);
                    }
                    // The new row's ID is read from the insert itself, in the same batch.
                    cmd.CommandText += "; SELECT SCOPE_IDENTITY()";
                    // If the INSERT ... SELECT matched no library row, SCOPE_IDENTITY() is NULL.
                    // ToString() then gives an empty string, Convert.ToInt32 throws, and the catch
                    // below turns that into a null return.
                    Int32 iAttachment = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    // The in-memory object gets an empty name even though the row holds the
                    // library name. A reload shows the stored name.
                    Attachment oAttachment = new Attachment(iAttachment, "", this);
                    m_Items.Add(oAttachment);
                }
                else
                {
                    // A duplicate is only traced. No row is added, and execution falls through to
                    // the return below.
                    Debug.Trace(HttpContext.GetGlobalResourceObject("BasePage", "AttachmentDuplicate").ToString());
                }
            }
            catch (Exception e)
            {
                Debug.Trace(cmd.CommandText);
                Debug.Trace(e.Message);
                // Errors are traced and not rethrown here, unlike the name-based Add overloads,
                // which rethrow.
                return null;
            }
            // On a duplicate this returns the last attachment already in memory, or null when the
            // list is empty, so the return value alone does not tell whether anything was inserted.
            if (m_Items.Count > 0)
            {
                return (Attachment)m_Items[m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Stores the file name as both NAME and PATH, as the three-argument overload does. A
        /// duplicate name returns null. A database failure is rethrown inside an exception carrying
        /// the CouldNotAdd resource message.
        /// </summary>
        public Attachment Add(string fileName, string serverPath)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            Attachment temp = null;
            try
            {
                temp = Add(fileName, serverPath, cmd);
            }
            catch (Exception e)
            {
                throw new Exception(HttpContext.GetGlobalResourceObject("BasePage", "AttchmentLibrary.CouldNotAdd").ToString(), e);
            }
            cmd.Connection.Close();
            cmd.Dispose();
            return temp;
        }
        /// <summary>
        /// Like Add(string, string), except that the stored PATH is serverPath rather than the file
        /// name.
        /// </summary>
        public Attachment AddDeliveringAttachment(string fileName, string serverPath)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            Attachment temp = null;
            try
            {
                temp = AddDeliveringAttachment(fileName, serverPath, cmd);
            }
            catch (Exception e)
            {
                throw new Exception(HttpContext.GetGlobalResourceObject("BasePage", "AttchmentLibrary.CouldNotAdd").ToString(), e);
            }
            cmd.Connection.Close();
            cmd.Dispose();
            return temp;
        }

        /// <summary>
        /// No duplicate check runs on this path, so the same name can be added to one project more
        /// than once.
        /// </summary>
        public Attachment AddProjectAttachment(string fileName, string serverPath)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            Attachment temp = null;
            try
            {
                temp = AddProjectAttachment(fileName, serverPath, cmd);
            }
            catch (Exception e)
            {
                throw new Exception(HttpContext.GetGlobalResourceObject("BasePage", "AttchmentLibrary.CouldNotAdd").ToString(), e);
            }
            cmd.Connection.Close();
            cmd.Dispose();
            return temp;
        }

        private Attachment AddProjectAttachment(string fileName, string serverPath, SqlCommand cmd)
        {
            try
            {
                // Without a project owner nothing is inserted. The method then returns the last
                // attachment already in the list, or null when the list is empty.
                if (m_Project != null)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@NAME", fileName ?? "");
                    cmd.Parameters.AddWithValue("@PATH", serverPath ?? "");
                    // The project ID is formatted into the SQL as an integer. Name and path travel
                    // as parameters, and a null is sent as an empty string.
                    cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PROJECT_ID, NAME, PATH) VALUES ({0}, @NAME, @PATH); SELECT SCOPE_IDENTITY()", m_Project.ID);
                    Int32 nAttachmentID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    cmd.Parameters.Clear();
                    Attachment oAttachment = new Attachment(nAttachmentID, fileName, this);
                    m_Items.Add(oAttachment);
                }
            }
            catch (Exception e)
            {
                Debug.Trace(cmd.CommandText);
                Debug.Trace(e.Message);
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the shared command never keeps these
                // parameters into its next use.
                cmd.Parameters.Clear();
            }
            if (m_Items.Count > 0)
            {
                return (Attachment)m_Items[m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts one file under the heading if set, else under the paragraph detail. It returns
        /// null on a duplicate name and rethrows database errors after tracing them.
        /// </summary>
        private Attachment AddDeliveringAttachment(string fileName, string serverPath, SqlCommand cmd)
        {
            try
            {
                // Clearing first drops any parameters left on the shared command. The count query
                // and the insert both read @NAME and @PATH from this one collection.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@NAME", fileName ?? "");
                cmd.Parameters.AddWithValue("@PATH", serverPath ?? "");
                #region Check for Library Attachment
                if (m_Heading != null)
                {
                    cmd.CommandText = String.Format("SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE HEADING_ID = {0} AND NAME = @NAME", m_Heading.ID);
                }
                else
                {
                    // Without a heading, the check is limited to rows with RESPONSE_ID = 0, the
                    // same rows Load(int) shows. A same-named attachment with another RESPONSE_ID
                    // does not count as a duplicate.
                    cmd.CommandText = String.Format("SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE PARAGRAPH_DETAIL_ID = {0} AND RESPONSE_ID = 0 AND NAME = @NAME", this.m_ParagraphDetailID);
                }
                int count = Convert.ToInt32(cmd.ExecuteScalar());
                #endregion

                // For example, adding "a.pdf" twice to heading 7: the first call counts 0 and
                // inserts, and the second counts 1 and returns null.
                if (count == 0)
                {
                    if (m_Heading != null)
                    {
                        cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (HEADING_ID, NAME, PATH) VALUES ({0}, @NAME, @PATH)", m_Heading.ID);

                    }
                    else
                    {
                        cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, PATH) VALUES ({0}, @NAME, @PATH)", this.m_ParagraphDetailID);
                    }
                    // The new row's ID is read from the insert itself, in the same batch.
                    cmd.CommandText += "; SELECT SCOPE_IDENTITY()";
                    Int32 iAttachment = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    // The command is reused afterwards, so the name and path parameters go.
                    cmd.Parameters.Clear();
                    Attachment oAttachment = new Attachment(iAttachment, fileName, this);
                    m_Items.Add(oAttachment);
                }
                else
                {
                    Debug.Trace(HttpContext.GetGlobalResourceObject("BasePage", "AttachmentDuplicate").ToString());
                    // The early return still runs the finally, so the parameters are cleared
                    // either way.
                    return null;
                }
            }
            catch (Exception e)
            {
                Debug.Trace(cmd.CommandText);
                Debug.Trace(e.Message);
                throw;
            }
            finally
            {
                cmd.Parameters.Clear();
            }
            // After an insert, the new attachment is the last item, because it was appended just
            // above.
            if (m_Items.Count > 0)
            {
                return (Attachment)m_Items[m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Callers may pass their own open command. Any parameters already on it are removed before
        /// the name is bound.
        /// </summary>
        public Attachment Add(string fileName, string serverPath, SqlCommand cmd)
        {
            try
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@NAME", fileName ?? "");
                #region Check for Library Attachment
                int count = 0;

                if (m_Heading != null)
                {
                    cmd.CommandText = String.Format("SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE HEADING_ID = {0} AND NAME = @NAME", m_Heading.ID);
                    count = Convert.ToInt32(cmd.ExecuteScalar());
                }
                else
                {
                    cmd.CommandText = String.Format("SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE PARAGRAPH_DETAIL_ID = {0} AND RESPONSE_ID = 0 AND NAME = @NAME", this.m_ParagraphDetailID);
                    count = Convert.ToInt32(cmd.ExecuteScalar());
                }
                #endregion

                // A name that already exists under the same heading or paragraph detail is only
                // traced, and null is returned. No row is added and the collection is unchanged.
                if (count == 0)
                {
                    if (m_Heading != null)
                    {
                        // NAME and PATH both take @NAME, so the stored path equals the file name.
                        cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (HEADING_ID, NAME, PATH) VALUES ({0}, @NAME, @NAME)", m_Heading.ID);

                    }
                    else
                    {
                        cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, PATH) VALUES ({0}, @NAME, @NAME)", this.m_ParagraphDetailID);
                    }
                    cmd.CommandText += "; SELECT SCOPE_IDENTITY()";
                    Int32 iAttachment = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    cmd.Parameters.Clear();
                    Attachment oAttachment = new Attachment(iAttachment, fileName, this);
                    m_Items.Add(oAttachment);
                }
                else
                {
                    Debug.Trace(HttpContext.GetGlobalResourceObject("BasePage", "AttachmentDuplicate").ToString());
                    return null;
                }
            }
            catch (Exception e)
            {
                Debug.Trace(cmd.CommandText);
                Debug.Trace(e.Message);
                throw;
            }
            finally
            {
                cmd.Parameters.Clear();
            }
            if (m_Items.Count > 0)
            {
                return (Attachment)m_Items[m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes one row by ID on its own connection. Errors are traced and not rethrown, and the
        /// connection is then closed.
        /// </summary>
        public void Remove(int iID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            try
            {
                cmd.CommandText = "DELETE FROM ATTACHMENT WHERE (ATTACHMENT_ID = " + iID.ToString() + ")";
                Int32 affected = cmd.ExecuteNonQuery();
                // Exactly one affected row empties the whole in-memory list, not just the removed
                // item, so callers reload before reading it again.
                if (affected == 1)
                {
                    base.Clear();
                }
                else
                {
                    // With zero rows affected the list is unchanged, and the status message ends
                    // with the ID. For example, Remove(55) with no such row ends it with " 55".
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception e)
            {
                Debug.Trace(cmd.CommandText);
                Debug.Trace(e.Message);
            }
            conn.Close();
            cmd = null;
            conn = null;
        }

        /// <summary>
        /// Built from Globals.PDFDocuments on each read. A value of docs gives /docs/.
        /// </summary>
        public static string path
        {
            get { return "/" + Globals.PDFDocuments + "/"; }
        }


        /// <summary>
        /// Read-only. It casts the stored item to Attachment.
        /// </summary>
        public Attachment this[int index]
        {
            get
            {
                return (Attachment)m_Items[index];
            }
        }

        /// <summary>
        /// Hides the base lookup so callers get an Attachment without casting. A null from the base
        /// stays null through the cast.
        /// </summary>
        public new Attachment ItemByID(string Name)
        {
            return (Attachment)base.ItemByID(Name);
        }

        /// <summary>
        /// The same typed wrapper for the base lookup by integer ID.
        /// </summary>
        public new Attachment ItemByID(int ID)
        {
            return (Attachment)base.ItemByID(ID);
        }
    }
}
