/*
 * Keeps an in-memory list of attachment library entries for one group, backed by the
 * ATTACHMENT_LIBRARY table, and gives each entry properties that read and write its columns by ID
 * through inherited helpers. The collection's Load and Add open their own connection and hand a
 * SqlCommand to an overload, so callers that already hold a command can share one connection
 * across calls. Add reuses an existing row with the same name and group instead of inserting
 * another. Remove deletes by ID directly, while an entry's Delete first asks isRemoveable whether
 * any ATTACHMENT row still points at it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Web;

using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    public class AttachmentLibraries : BaseCollection
    {
        /// <summary>
        /// Group ID compared against ATTACHMENT_TYPE, with null treated as 0. Add uses it for both
        /// lookup and insert, while Load filters by its own argument and does not change this
        /// field.
        /// </summary>
        public int m_GroupID;

        /// <summary>
        /// Typed view over the inherited item list; the cast fails at run time if anything other
        /// than an AttachmentLibrary was stored there.
        /// </summary>
        public new AttachmentLibrary this[int index]
        {
            get
            {
                return (AttachmentLibrary)m_Items[index];
            }
        }

        public new AttachmentLibrary ItemByID(String Name)
        {
            return (AttachmentLibrary)base.ItemByID(Name);
        }
        public new AttachmentLibrary ItemByID(int ID)
        {
            return (AttachmentLibrary)base.ItemByID(ID);
        }
        /// <summary>
        /// With Preload false the collection stays empty until Load is called; the group ID is kept
        /// either way for Add.
        /// </summary>
        public AttachmentLibraries(int iGroupID, Boolean Preload)
        {
            m_GroupID = iGroupID;
            if (Preload == true)
            {
                Load(iGroupID);
            }
        }

        /// <summary>
        /// Returns the number of entries loaded. The connection is closed and the command disposed
        /// in finally, so they are released even when loading throws.
        /// </summary>
        public int Load(int iGroupID)
        {
            #region SQL Connection
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlCMD = new SqlCommand();
            sqlCMD.Connection = connection;

            //Open database connection
            connection.Open();
            #endregion

            int iRet = 0;

            try
            {
                iRet = Load(iGroupID, sqlCMD);
            }
            catch
            {
                // Rethrows the original exception unchanged after finally has closed the
                // connection.
                throw;
            }
            finally
            {
                //Close database connection
                sqlCMD.Connection.Close();
                sqlCMD.Dispose();
            }

            return iRet;
        }
        /// <summary>
        /// Replaces the collection's contents with each distinct (ID, NAME) row for the group,
        /// overwriting the caller's CommandText. Example: group 3 with rows (10, a.pdf) and (11,
        /// b.doc) gives two entries and returns 2; a group with no rows leaves the collection empty
        /// and returns 0.
        /// </summary>
        internal int Load(int iGroupID, SqlCommand sqlCMD)
        {
            String SQL;

            // must reset items or else they are appended to collection
            this.Clear();

            try
            {
                // ISNULL maps rows with no ATTACHMENT_TYPE to group 0, so loading group 0 also
                // picks up untyped rows.
                SQL = String.Format("SELECT DISTINCT ATTACHMENT_LIBRARY_ID, NAME FROM ATTACHMENT_LIBRARY WHERE ISNULL(ATTACHMENT_TYPE, 0) = {0}", iGroupID);
                sqlCMD.CommandText = SQL;
                SqlDataReader attachmentLibRecord = sqlCMD.ExecuteReader();

                while (attachmentLibRecord.Read())
                {
                    m_Items.Add(new AttachmentLibrary(
                        (int)attachmentLibRecord.GetSqlInt32(0),
                        attachmentLibRecord.GetString(1)
                        ));
                }
                // Closing the reader frees the connection for the next command run on the same
                // SqlCommand.
                attachmentLibRecord.Close();
            }
            catch (Exception theError)
            {
                // The SQL text becomes the message and the original error is kept as the inner
                // exception.
                throw new Exception(sqlCMD.CommandText, theError);
            }

            return m_Items.Count;
        }
        /// <summary>
        /// Any failure is rethrown as a new exception whose message is the BasePage global resource
        /// text, with the original as inner exception.
        /// </summary>
        public AttachmentLibrary Add(string fileName, string serverPath)
        {
            #region SQL Connection
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand sqlCMD = new SqlCommand();
            sqlCMD.Connection = connection;

            // Open database connection
            connection.Open();
            #endregion

            try
            {

                AttachmentLibrary instance = Add(fileName, serverPath, sqlCMD);

                // Close database connection
                sqlCMD.Connection.Close();
                sqlCMD.Dispose();

                return instance;
            }
            catch (Exception e)
            {
                throw new Exception(HttpContext.GetGlobalResourceObject("BasePage","AttchmentLibrary.CouldNotAdd").ToString(), e);
            }
        }
        /// <summary>
        /// Returns the entry for fileName in this collection's group, inserting a row only when
        /// none with that name and group exists. A null fileName is sent to SQL as an empty string,
        /// but the entry keeps the original value. Example: adding x.pdf twice to group 2 inserts
        /// once; the second call finds the existing ID, so the collection holds two entries with
        /// the same ID.
        /// </summary>
        public AttachmentLibrary Add(string fileName, string serverPath, SqlCommand cmd)
        {
            // The parameter is removed in finally so a shared command can run later calls without
            // a duplicate @FileName parameter.
            SqlParameter fileNameParam = cmd.Parameters.AddWithValue("@FileName", (object)fileName ?? String.Empty);

            try
            {

                // check if file exists; if it does don't add it to the database
                cmd.CommandText = String.Format("SELECT COUNT(ATTACHMENT_LIBRARY_ID) FROM ATTACHMENT_LIBRARY WHERE  NAME = @FileName AND ISNULL(ATTACHMENT_TYPE, 0) = {0}", m_GroupID);
                int recordCount = Convert.ToInt32(cmd.ExecuteScalar());

                if (recordCount == 0)
                {
                    cmd.CommandText = String.Format("INSERT INTO ATTACHMENT_LIBRARY (NAME, ATTACHMENT_TYPE) VALUES (@FileName, {0}); SELECT SCOPE_IDENTITY()", m_GroupID);
                    // The new ID is the identity value generated by the insert in this same batch.
                    int newID = Convert.ToInt32(cmd.ExecuteScalar());

                    AttachmentLibrary tempAttach = new AttachmentLibrary(newID, fileName);
                    m_Items.Add(tempAttach);
                }
                else
                {
                    // recordCount now holds the existing row's ID; TOP 1 picks one row if several
                    // share the name and group.
                    cmd.CommandText = String.Format("SELECT TOP 1 ATTACHMENT_LIBRARY_ID FROM ATTACHMENT_LIBRARY WHERE  NAME = @FileName AND ISNULL(ATTACHMENT_TYPE, 0) = {0}", m_GroupID);
                    recordCount = Convert.ToInt32(cmd.ExecuteScalar());
                    AttachmentLibrary tempAttach = new AttachmentLibrary(recordCount, fileName);
                    m_Items.Add(tempAttach);
                }
            }
            catch (Exception e)
            {
                // Traces the failing SQL and message, then rethrows the original exception.
                Debug.Trace(cmd.CommandText);
                Debug.Trace(e.Message);
                throw;
            }
            finally
            {
                cmd.Parameters.Remove(fileNameParam);
            }

            // Errors above are traced and rethrown, so this returns the entry just added, which
            // is last in the collection.
            if (m_Items.Count <= 0)
            {
                return null;
            }

            return (AttachmentLibrary)m_Items[m_Items.Count-1];
        }
        /// <summary>
        /// Deletes the row with this ID through its own connection, whether or not it is in this
        /// collection, and unlike AttachmentLibrary.Delete it does not check for referencing
        /// ATTACHMENT rows. When exactly one row is deleted the whole in-memory list is cleared, so
        /// it must be loaded again. On zero rows or an error nothing is thrown; m_StatusMessage
        /// gets the localized not-removed text followed by the ID.
        /// </summary>
        public void Remove(int iID)
        {
            #region SQL Connection
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand sqlCMD = new SqlCommand();
            sqlCMD.Connection = connection;

            //Open database connection
            connection.Open();
            #endregion

            try
            {
                sqlCMD.CommandText = "DELETE FROM ATTACHMENT_LIBRARY WHERE (ATTACHMENT_LIBRARY_ID = " + iID.ToString() + ")";
                int recordAffected = sqlCMD.ExecuteNonQuery();
                if (recordAffected == 1)
                {
                    this.Clear();
                }
                else
                {
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage","AttchmentGroupNotRemove").ToString() + " " +iID;
                }
            }
            catch (Exception e)
            {
                Debug.Trace(sqlCMD.CommandText);
                Debug.Trace(e.Message);
                m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage","AttchmentGroupNotRemove").ToString() + " " +iID;
            }

            connection.Close();
            sqlCMD = null;
            connection = null;
        }
    }

    /// <summary>
    /// One library entry identified by ID; each property maps to a single ATTACHMENT_LIBRARY column
    /// of that row.
    /// </summary>
    public class AttachmentLibrary : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// The name defaults to an empty string when only the ID is known.
        /// </summary>
        public AttachmentLibrary(int ID) : this(ID, "") { }
        public AttachmentLibrary(int ID, string Name)
            : base(ID, Name) { }

        public String Name
        {
            get
            {
                return GetStringProperty("NAME", "ATTACHMENT_LIBRARY");
            }
            set
            {
                UpdateField("NAME", "ATTACHMENT_LIBRARY", value);
            }
        }

        /// <summary>
        /// Inserts a new row copying this row's name, file bytes, content type, group and path, and
        /// returns an entry for the new identity with an empty in-memory name. Errors are traced
        /// and swallowed, so the result is null on failure. If this ID matches no row, nothing is
        /// inserted, SCOPE_IDENTITY gives NULL, Convert.ToInt32 throws on it, and null is returned.
        /// </summary>
        public AttachmentLibrary Copy()
        {
            AttachmentLibrary tempAttach = null;
            SqlCommand objCmd = new SqlCommand();
            try
            {
                try
                {
                    objCmd.Connection = new SqlConnection();
                    objCmd.Connection.ConnectionString = Globals.ConnectionString;
                    objCmd.Connection.Open();

                    objCmd.CommandText = String.Format("INSERT INTO ATTACHMENT_LIBRARY (NAME, ATTACH_FILE, CONTENT_TYPE, ATTACHMENT_TYPE, ATTACHMENT_PATH) SELECT NAME, ATTACH_FILE, CONTENT_TYPE, ATTACHMENT_TYPE, ATTACHMENT_PATH FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_LIBRARY_ID = {0}; SELECT SCOPE_IDENTITY()", ID);
                    int newID = Convert.ToInt32(objCmd.ExecuteScalar());

                    tempAttach = new AttachmentLibrary(newID, "");
                }
                catch (Exception error)
                {
                    Debug.Trace(error.Message);
                }
            }
            finally
            {
                objCmd.Connection.Close();
                objCmd = null;
            }
            return tempAttach;
        }


        /// <summary>
        /// True only when no ATTACHMENT row references this ID. Every read opens a connection and
        /// runs a new query. Attachments with a null library ID count as referencing ID 0.
        /// </summary>
        public bool isRemoveable
        {
            get
            {
                SqlCommand cmdObj = new SqlCommand();
                bool attachFound = false;
                try
                {
                    try
                    {
                        cmdObj.Connection = new SqlConnection();
                        cmdObj.Connection.ConnectionString = Globals.ConnectionString;
                        cmdObj.Connection.Open();

                        cmdObj.CommandText = String.Format("SELECT COUNT (ATTACHMENT_ID) FROM ATTACHMENT WHERE ISNULL(ATTACHMENT_LIBRARY_ID, 0) = {0}", ID);
                        // Any nonzero count converts to true. If the query fails, attachFound
                        // is set to true and the property reports the entry as not removable.
                        attachFound = Convert.ToBoolean(cmdObj.ExecuteScalar());
                    }
                    catch (Exception e)
                    {
                        Debug.Trace(e.Message);
                        attachFound = true;
                    }
                }
                finally
                {
                    cmdObj.Connection.Close();
                    cmdObj = null;
                }
                return !attachFound;
            }
        }

        /// <summary>
        /// Deletes the row only when isRemoveable is true and otherwise does nothing. Database
        /// errors are traced and swallowed, so the caller gets no sign of whether the row was
        /// removed, and no in-memory collection holding this entry is updated.
        /// </summary>
        public void Delete()
        {
            if (isRemoveable)
            {
                SqlCommand cmdObj = new SqlCommand();
                try
                {
                    try
                    {
                        cmdObj.Connection = new SqlConnection();
                        cmdObj.Connection.ConnectionString = Globals.ConnectionString;
                        cmdObj.Connection.Open();

                        cmdObj.CommandText = String.Format("DELETE FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_LIBRARY_ID = {0}", ID);
                        cmdObj.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        Debug.Trace(e.Message);
                    }
                }
                finally
                {
                    cmdObj.Connection.Close();
                    cmdObj = null;
                }
            }
        }

        /// <summary>
        /// Raw bytes of the stored file, kept in the ATTACH_FILE column.
        /// </summary>
        public byte[] AttachFile
        {
            get
            {
                return GetByteProperty("ATTACH_FILE", "ATTACHMENT_LIBRARY");
            }
            set
            {
                UpdateField("ATTACH_FILE", "ATTACHMENT_LIBRARY", value);
            }
        }
        public String ContentType
        {
            get
            {
                return GetStringProperty("CONTENT_TYPE", "ATTACHMENT_LIBRARY");
            }
            set
            {
                UpdateField("CONTENT_TYPE", "ATTACHMENT_LIBRARY", value);
            }
        }
        /// <summary>
        /// Maps to ATTACHMENT_TYPE, the same column the collection uses as its group ID.
        /// </summary>
        public int FolderID
        {
            get
            {
                return GetIntProperty("ATTACHMENT_TYPE", "ATTACHMENT_LIBRARY");
            }
            set
            {
                UpdateField("ATTACHMENT_TYPE", "ATTACHMENT_LIBRARY", value);
            }
        }
        public String AttachmentPath
        {
            get
            {
                return GetStringProperty("ATTACHMENT_PATH", "ATTACHMENT_LIBRARY");
            }
            set
            {
                UpdateField("ATTACHMENT_PATH", "ATTACHMENT_LIBRARY", value);
            }
        }
    }
}
