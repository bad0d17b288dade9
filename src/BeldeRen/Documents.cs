/*
 * Keeps an in-memory list of a project's top-level documents, which are HEADING rows with
 * PARENT_ID 0, and keeps the database in step when documents are added, moved, removed or
 * reordered. Constructors and the Load methods clear the list and refill it from HEADING, ordered
 * by SORT_ORDER. The list can be filtered by document type or by the types the user's project
 * roles allow. Public Add, Remove and the ordering methods open their own connection and
 * transaction. Most of them pass a SqlCommand to an internal overload, so callers already in a
 * transaction can pass their own command and share it. SORT_ORDER is rewritten as plain positions
 * whenever a document is moved.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using System.Collections.Generic;



using BeldeRen;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// Holds Document objects in the base class's m_Items. Every Load variant calls Clear first, so
    /// a reload replaces the contents rather than appending to them.
    /// </summary>
    public class Documents : BaseCollection
    {
        /// <summary>
        /// Project whose top-level headings are loaded. At 0, Load() and the other no-argument
        /// loaders return 0 without querying.
        /// </summary>
        internal int m_ProjectID;
        /// <summary>
        /// Document type filter for Load() and Load(iCurrencyID, Preload). At 0, all types are
        /// loaded.
        /// </summary>
        internal int m_TypeID;
        /// <summary>
        /// Passed into every Document this collection creates.
        /// </summary>
        internal int m_SelectedVendorID;
        internal int m_LanguageContextID;
        #region Indexer
        /// <summary>
        /// Position in load order, which is SORT_ORDER ascending, or insertion order for documents
        /// added later.
        /// </summary>
        public Document this[int index]
        {
            get
            {
                return (Document)m_Items[index];
            }
        }
        /// <summary>
        /// Looks the document up by its HEADING_ID through the base collection and casts the result
        /// to Document.
        /// </summary>
        public Document ItemByID(int ID)
        {
            return (Document)base.ItemByID(ID);
        }
        #endregion

        #region Construction
        /// <summary>
        /// Stores the project only. Nothing is loaded until a Load method is called.
        /// </summary>
        public Documents(int iProjectID, int iUserContextID)
            : base(iUserContextID)
        {
            m_ProjectID = iProjectID;
        }

        /// <summary>
        /// With Preload true, loads only documents whose HEADING_TYPE_ID equals iTypeID. A type of
        /// 0 loads all types.
        /// </summary>
        public Documents(int iProjectID, int iUserContextID, int iTypeID, bool Preload)
            : base(iUserContextID)
        {
            m_ProjectID = iProjectID;
            m_TypeID = iTypeID;
            if (Preload)
            {
                Load();
            }
        }

        /// <summary>
        /// Replaces this instance's m_ProjectID, but the documents come from a separate collection
        /// built with the (project, user, preload) constructor. Each document gets the language
        /// before it is returned, so this instance's own items are not touched. With Preload false,
        /// the inner collection is never loaded and the list comes back empty.
        /// </summary>
        public List<Document> GetDocuments(int iProjectID, int iUserContextID, int iLanguageContextID, bool Preload)
        {

            List<Document> Docs = new List<Document>();

            m_ProjectID = iProjectID;
            Documents documents = new Documents(iProjectID, iUserContextID, Preload);


            foreach (Document doc in documents)
            {
                doc.LanguageContextID = iLanguageContextID;
                Docs.Add(doc);
            }


            return Docs;
        }

        /// <summary>
        /// Builds a DataSet with an ID, Name, Description and DocumentType table for binding. It
        /// returns plain rows, not Document objects.
        /// </summary>
        public DataSet GetDocumentList(int iProjectID, int iUserContextID)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            // Add some columns 
            DataColumn dtColumn = new DataColumn();
            dtColumn.DataType = System.Type.GetType("System.Int32");
            dtColumn.ColumnName = "ID";
            ds.Tables[0].Columns.Add(dtColumn);

            dtColumn = new DataColumn();
            dtColumn.DataType = System.Type.GetType("System.String");
            dtColumn.ColumnName = "Name";
            ds.Tables[0].Columns.Add(dtColumn);

            dtColumn = new DataColumn();
            dtColumn.DataType = System.Type.GetType("System.String");
            dtColumn.ColumnName = "Description";
            ds.Tables[0].Columns.Add(dtColumn);

            dtColumn = new DataColumn();
            dtColumn.DataType = System.Type.GetType("System.Int32");
            dtColumn.ColumnName = "DocumentType";
            ds.Tables[0].Columns.Add(dtColumn);

            // The aliases match the four column names defined above. Only top-level headings of
            // the given project are selected.
            string strSQL = string.Format( "SELECT HEADING_ID AS ID, NAME as Name, DESCRIPTION as Description, HEADING_TYPE_ID as DocumentType " +
                                            "FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID = {0}",  iProjectID );

            // The adapter opens and closes its own connection during Fill.
            SqlDataAdapter da = new SqlDataAdapter( strSQL, Globals.ConnectionString);
            
            da.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Loads every document only when Preload is true and filter_role is false. In every other
        /// case, including Preload false, it loads by role, so this constructor always queries the
        /// database.
        /// </summary>
        public Documents(int iProjectID, int iUserContextID, bool Preload, bool filter_role)
            : base(iUserContextID)
        {
            m_ProjectID = iProjectID;
            if (Preload && !filter_role)
            {
                Load();
            }
            else
            {
                this.LoadByRole(iUserContextID,iProjectID);
            }

        }

        /// <summary>
        /// With Preload true, loads all top-level documents of the project with no type filter,
        /// because m_TypeID is still 0 here.
        /// </summary>
        public Documents(int iProjectID, int iUserContextID, bool Preload)
            : base(iUserContextID)
        {
            m_ProjectID = iProjectID;
            if (Preload)
            {
                Load();
            }
        }

        /// <summary>
        /// Always loads, passing the currency to each Document it creates.
        /// </summary>
        public Documents(int iProjectID, int iUserContextID, int iCurrencyID)
            : base(iUserContextID)
        {
            m_ProjectID = iProjectID;
            Load(iCurrencyID, true);
        }
        #endregion
        /// <summary>
        /// Setting this pushes the language to every document currently in the list. Documents
        /// loaded or added afterwards do not get it from this setter.
        /// </summary>
        public int LanguageContextID
        {
            get
            {
                return m_LanguageContextID;
            }
            set
            {
                m_LanguageContextID = value;
                foreach( Document doc in m_Items)
                {
                    doc.LanguageContextID = this.LanguageContextID;
                }
            }
        }

        /// <summary>
        /// Has no project (m_ProjectID 0), so the no-argument loaders return 0 until a project is
        /// set.
        /// </summary>
        public Documents()
        {
            // blank documents
        }


        /// <summary>
        /// Creates a new top-level document of the given type in its own serializable transaction.
        /// If any step throws, the error is swallowed here, the transaction is never committed, the
        /// connection close below discards the work, and null is returned.
        /// </summary>
        public Document Add(int iTypeID)
        {
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;

            Conn.Open();
            // Serializable isolation holds the range read by the COUNT query until commit.
            SqlTransaction transaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = transaction;

            Document doc = null;

            try
            {
                // On success the document has already been appended to m_Items by the overload,
                // before the commit.
                doc = this.Add(iTypeID, cmd);
                transaction.Commit();
            }
            catch 
            {
            }

            cmd.Connection.Close();
            cmd.Dispose();
            

            return doc;
        }


        /// <summary>
        /// Runs the standard insert, then renames the new heading. The name goes in as a parameter,
        /// so quotes in strName need no escaping, and null becomes an empty string.
        /// </summary>
        internal Document Add(int iTypeID, string strName, SqlCommand cmd)
        {

            Document doc = this.Add(iTypeID, cmd);

            cmd.CommandText = string.Format("UPDATE HEADING SET NAME = @Name WHERE HEADING_ID = {0}", doc.ID);
            cmd.Parameters.AddWithValue("@Name", strName ?? string.Empty);
            cmd.ExecuteNonQuery();
            // Removing the parameter lets the same command be reused, for example by another call
            // to this method, without a duplicate @Name.
            cmd.Parameters.RemoveAt("@Name");

            return doc;
            
        }


        /// <summary>
        /// Inserts a HEADING row, one HEADING_LANGUAGE row per project language, and then sets
        /// TRACKID. It does all of this on the caller's command and transaction, and appends the
        /// new Document to m_Items. Errors are traced with the failing SQL and rethrown.
        /// </summary>
        internal Document Add(int iTypeID, System.Data.SqlClient.SqlCommand cmd)
        {

            try
            {
                int iTrackID = 1;
                // The count of existing top-level documents becomes the new sort order, so the new
                // document goes after them. For example, with 3 documents numbered 0, 1, 2 it gets
                // 3.
                cmd.CommandText = string.Format("SELECT COUNT(HEADING_ID) FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID = {0}", this.m_ProjectID);
                int iSortOrder = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // Type ID 4 gets the literal name 'New Model' and leaves out
                // COMPLIANCE_SELECT_REQUIRED_DEFAULT. Every other type takes its name from the
                // "Document.New" text, with single quotes doubled to stay inside the SQL literal.
                if (iTypeID != 4)
                {
                    cmd.CommandText = string.Format("INSERT INTO HEADING (NAME, PARENT_ID, SORT_ORDER, HEADING_TYPE_ID, TRACKID, HEADING_SELECTION_ID, UPDATE_TIME, PROJECT_ID, UPDATE_USER_ID, COMPLIANCE_SELECT_REQUIRED_DEFAULT) VALUES('{6}', 0, {4}, {3}, {0}, 1, {5}, {1}, {2}, 0)",
                        iTrackID, this.m_ProjectID, this.ContextUserID, iTypeID, iSortOrder, Globals.SqlTimeZoneOffset, Globals.GetBasePageString("Document.New").ToString().Replace("'", "''"));
                }
                else
                {
                    cmd.CommandText = string.Format(
                        "INSERT INTO HEADING (NAME, PARENT_ID, SORT_ORDER, HEADING_TYPE_ID, TRACKID,HEADING_SELECTION_ID,UPDATE_TIME, PROJECT_ID, UPDATE_USER_ID) VALUES('New Model', 0, {4}, {3}, {0}, 1, {5}, {1}, {2})",
                        iTrackID, this.m_ProjectID, this.ContextUserID, iTypeID, iSortOrder, Globals.SqlTimeZoneOffset);
                }
                // Appending SCOPE_IDENTITY to the same batch makes ExecuteScalar return the new
                // identity, not the insert's row count.
                cmd.CommandText += "; SELECT SCOPE_IDENTITY() AS MAXVAL";
                object oNewHeadingID = cmd.ExecuteScalar();

                // The new ID is the identity value of the insert above, read in the same batch,
                // so HEADING inserts by other sessions do not change it.
                int iNewHeadingID = Convert.ToInt32(oNewHeadingID.ToString());
                // Built before the language rows and TRACKID update, but added to m_Items only
                // after all three statements succeed.
                Document doc = new Document(iNewHeadingID, this.ContextUserID, this.m_ProjectID, this.m_SelectedVendorID);
                // INSERT ... SELECT writes one name row for each language in PROJECT_LANGUAGE. A
                // project with no languages gets none.
                cmd.CommandText = string.Format(
                    "INSERT INTO HEADING_LANGUAGE (HEADING_ID, LANGUAGE_ID, NAME, UPDATE_USER_ID, UPDATE_DATE) " +
                    "SELECT {0} AS HEADING_ID, LANGUAGE_ID, '{1}' AS NAME, {2} AS UPDATE_USER_ID, {3} AS UPDATE_DATE FROM PROJECT_LANGUAGE WHERE PROJECT_ID = {4}",
                    iNewHeadingID, Globals.GetBasePageString("Document.New").ToString().Replace("'", "''"), this.ContextUserID, Globals.SqlTimeZoneOffset, this.m_ProjectID);
                cmd.ExecuteNonQuery();

                // TRACKID was inserted as 1 and is set to the row's own ID here, because that ID
                // is only known after the insert.
                cmd.CommandText = string.Format("UPDATE HEADING SET TRACKID = {0} WHERE HEADING_ID = {0}", iNewHeadingID);
                cmd.ExecuteNonQuery();
                m_Items.Add(doc);
            }
            catch (Exception excp)
            {
                Debug.Trace(excp.Message + ": " + cmd.CommandText);
                throw;
            }


            // The list is never empty at this point because the add above succeeded, so this
            // returns the document just created.
            if (m_Items.Count > 0)
            {
                return (Document)m_Items[this.m_Items.Count - 1];
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Reloads through the caller's command, so the read sees uncommitted changes in the
        /// caller's transaction. Callers inside a transaction can rely on this. Errors are only traced, and
        /// the count of rows read before the error is returned.
        /// </summary>
        internal int Load(int iID, SqlCommand cmd)
        {
            // Clears first, so a failed query leaves only the rows read before the error.
            this.Clear();

            m_ProjectID = iID;

            try
            {
                cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID + " ORDER BY SORT_ORDER ASC";
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Each Document is created with the caller's user context and this
                    // collection's vendor ID, and is then given the project ID directly.
                    m_Items.Add(new Document((int)dr.GetSqlInt32(0), this.ContextUserID, m_ProjectID, this.m_SelectedVendorID));
                    ((Document)m_Items[m_Items.Count - 1]).m_ProjectID = iID;
                }
                dr.Close();
            }
            catch (Exception excp)
            {
                Debug.Trace(excp.Message + ": " + cmd.CommandText);
            }

            return m_Items.Count;
        }
        
        /// <summary>
        /// Same query as the command overload, with iID taken as the project ID. It opens and
        /// closes its own connection outside any transaction. Errors are traced, not thrown.
        /// </summary>
        public int Load(int iID)
        {

            this.Clear();

            m_ProjectID = iID;


            //Instantiate a SqlCommand object, supply it with a SELECT SQL statement that 
            //operates against the database, and supply it with the connection 
            //string to the local instance of SQL.

            //NOTE: do not use this method to set a source for a DataGrid. Instead us the
            //      method provided above the populate a DataSet.

            SqlCommand cmd = new SqlCommand();
            // The finally block always closes the connection, after success or a traced error, and
            // the count of loaded items is returned.
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                // TOP 100 PERCENT with ORDER BY returns all rows sorted by SORT_ORDER.
                cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID + " ORDER BY SORT_ORDER ASC";

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    m_Items.Add(new Document((int)dr.GetSqlInt32(0), this.ContextUserID, m_ProjectID, this.m_SelectedVendorID));
                    ((Document)m_Items[m_Items.Count - 1]).m_ProjectID = iID;

                }
                dr.Close();

            }
            catch (Exception excp)
            {
                Debug.Trace(excp.Message + ": " + cmd.CommandText);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Loads only the documents whose type the user may see in this project. It does this in
        /// two queries: first the allowed type IDs, then the top-level headings of those types.
        /// </summary>
        public int LoadByRole(int iUserID, int iProjectID)
        {


            this.Clear();

            m_ProjectID = iProjectID;


            //Instantiate a SqlCommand object, supply it with a SELECT SQL statement that 
            //operates against the database, and supply it with the connection 
            //string to the local instance of SQL.

            //NOTE: do not use this method to set a source for a DataGrid. Instead us the
            //      method provided above the populate a DataSet.
            string strDocIDs;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                // User ID 1 skips the role lookup and is allowed every row of HEADING_TYPE.
                if (iUserID == 1)
                {
                    // Admin user

                    cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_TYPE_ID FROM HEADING_TYPE";
                }

                else
                {
                    // Determine which document types the user has access to view.
                    cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_TYPE.HEADING_TYPE_ID, NAME FROM HEADING_TYPE " +
                        " INNER JOIN ROLE_DOCUMENT_TYPE_LINK ON ROLE_DOCUMENT_TYPE_LINK.DOCUMENT_TYPE_ID = HEADING_TYPE.HEADING_TYPE_ID " +
                        " INNER JOIN USER_PROJECT_ROLE_LINK ON USER_PROJECT_ROLE_LINK.ROLE_ID = ROLE_DOCUMENT_TYPE_LINK.ROLE_ID " +
                        " WHERE USER_ID = " + iUserID + " AND PROJECT_ID = " + iProjectID;

                }

                // Builds a comma-separated ID list. For example, types 2, 5 and 7 give "2,5,7",
                // which is placed inside IN (...) below.
                strDocIDs = "";

                SqlDataReader documentTypes = cmd.ExecuteReader();

                while (documentTypes.Read())
                {
                    if (strDocIDs == "")
                    {
                        strDocIDs = documentTypes.GetSqlInt32(0).ToString();
                    }
                    else
                    { strDocIDs = strDocIDs + "," + documentTypes.GetSqlInt32(0).ToString(); }


                }
                documentTypes.Close();

                // Check to see if any document types were found
                if (strDocIDs == "")
                {
                    cmd.Connection.Close();
                    
                    return 0;

                }

                cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID, NAME FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID= " + m_ProjectID +
                    " AND HEADING_TYPE_ID IN (" + strDocIDs + ") ORDER BY SORT_ORDER ASC";

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // Created with m_UserContextID from the base class. Unlike the other loaders,
                    // it does not set m_ProjectID on the document afterwards.
                    Document d = new Document((int)dr.GetSqlInt32(0), this.m_UserContextID, m_ProjectID, this.m_SelectedVendorID);
                    m_Items.Add(d);

                }
                dr.Close();

            }
            catch (Exception excp)
            {
                Debug.Trace(excp.Message + ": " + cmd.CommandText);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Clears and reloads every top-level document of m_ProjectID in SORT_ORDER, with no filter
        /// applied. At project 0 it returns 0 without a query.
        /// </summary>
        public int LoadDocumentsByVendorUnit(int iUnitID)
        {
            this.Clear();

            if (m_ProjectID != 0)
            {

                //Instantiate a SqlCommand object, supply it with a SELECT SQL statement that 
                //operates against the database, and supply it with the connection 
                //string to the local instance of SQL.

                //NOTE: do not use this method to set a source for a DataGrid. Instead us the
                //      method provided above the populate a DataSet.

                SqlCommand cmd = new SqlCommand();
                try
                {


                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;

                    cmd.Connection.Open();

                    cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID + " ORDER BY SORT_ORDER ASC";

                    SqlDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {

                        m_Items.Add(new Document((int)dr.GetSqlInt32(0), this.ContextUserID, m_ProjectID, this.m_SelectedVendorID));
                        ((Document)m_Items[m_Items.Count - 1]).m_ProjectID = m_ProjectID;
                    }
                    dr.Close();

                }
                catch (Exception excp)
                {
                    Debug.Trace(excp.Message + ": " + cmd.CommandText);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
            }

            return m_Items.Count;
            
        }

        /// <summary>
        /// Reloads from m_ProjectID and m_TypeID, so the filter set by the constructor is kept on
        /// every reload.
        /// </summary>
        public int Load()
        {
            this.Clear();

            if (m_ProjectID != 0)
            {

                //Instantiate a SqlCommand object, supply it with a SELECT SQL statement that 
                //operates against the database, and supply it with the connection 
                //string to the local instance of SQL.

                //NOTE: do not use this method to set a source for a DataGrid. Instead us the
                //      method provided above the populate a DataSet.

                SqlCommand cmd = new SqlCommand();
                try
                {


                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;

                    cmd.Connection.Open();
                    // A non-zero type adds an exact HEADING_TYPE_ID match to the query.
                    if (m_TypeID != 0)
                    {
                        cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID +
                                            " AND HEADING_TYPE_ID = " + m_TypeID.ToString() + " ORDER BY SORT_ORDER ASC";
                    }
                    else
                    {
                        cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID +
                            " ORDER BY SORT_ORDER ASC";
                    }
                    SqlDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {

                        m_Items.Add(new Document((int)dr.GetSqlInt32(0), this.ContextUserID, m_ProjectID, this.m_SelectedVendorID));
                        ((Document)m_Items[m_Items.Count - 1]).m_ProjectID = m_ProjectID;
                    }
                    dr.Close();

                }
                catch (Exception excp)
                {
                    Debug.Trace(excp.Message + ": " + cmd.CommandText);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Same query as Load(), except that iCurrencyID is passed to each Document constructor.
        /// </summary>
        public int Load(int iCurrencyID, bool Preload)
        {

            this.Clear();

            if (m_ProjectID != 0)
            {

                //Instantiate a SqlCommand object, supply it with a SELECT SQL statement that 
                //operates against the database, and supply it with the connection 
                //string to the local instance of SQL.

                //NOTE: do not use this method to set a source for a DataGrid. Instead us the
                //      method provided above the populate a DataSet.

                SqlCommand cmd = new SqlCommand();
                try
                {


                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;

                    cmd.Connection.Open();
                    if (m_TypeID != 0)
                    {
                        cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID +
                                            " AND HEADING_TYPE_ID = " + m_TypeID.ToString() + " ORDER BY SORT_ORDER ASC";
                    }
                    else
                    {
                        cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID +
                                            " ORDER BY SORT_ORDER ASC";
                    }
                    SqlDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {

                        m_Items.Add(new Document((int)dr.GetSqlInt32(0), this.ContextUserID, m_ProjectID, this.m_SelectedVendorID, iCurrencyID));
                        ((Document)m_Items[m_Items.Count - 1]).m_ProjectID = m_ProjectID;
                    }
                    dr.Close();

                }
                catch (Exception excp)
                {
                    Debug.Trace(excp.Message + ": " + cmd.CommandText);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
            }

            return m_Items.Count;

        }

        /// <summary>
        /// Moves an existing document into this project by rewriting its PROJECT_ID, in a
        /// serializable transaction of its own. The overload returns true when it does not throw,
        /// so that case commits. An exception passes up uncommitted, and the finally block closes
        /// the connection.
        /// </summary>
        public bool Add(Document CopyDocument)
        {
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;

            Conn.Open();
            SqlTransaction transaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = transaction;
            bool blnSuccessful;
            try
            {
                blnSuccessful = this.Add(CopyDocument, cmd);
                if (blnSuccessful)
                {
                    cmd.Transaction.Commit();
                }
                else
                {
                    cmd.Transaction.Rollback();
                }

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
            return blnSuccessful;
        }


        /// <summary>
        /// Changes only PROJECT_ID. The document keeps its SORT_ORDER and parent. It is appended to
        /// m_Items without checking whether it is already there.
        /// </summary>
        internal bool Add(Document CopyDocument, System.Data.SqlClient.SqlCommand cmd)
        {
            cmd.CommandText = string.Format("UPDATE HEADING SET PROJECT_ID = {0} WHERE HEADING_ID = {1}", this.m_ProjectID, CopyDocument.ID);

            cmd.ExecuteNonQuery();

            m_Items.Add(CopyDocument);

            return true;
        }

        /// <summary>
        /// Adds to the in-memory list only. No database row is written or changed, and
        /// UserContextID is not used.
        /// </summary>
        public void Add(Document document, int UserContextID)
        {
            // used by document class for viewing revisions and inserting them into a document collection.
            m_Items.Add(document);
        }

        /// <summary>
        /// Linear search of the loaded items by ID. It returns false when the list is empty.
        /// </summary>
        private bool isDocumentID(int iDocumentID)
        {
            foreach (Document doc in this.m_Items)
            {
                if (doc.ID == iDocumentID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes one document and its data in a serializable transaction. It commits only when
        /// the overload reports success, otherwise it rolls back. An exception skips both steps,
        /// and the finally block closes the connection.
        /// </summary>
        public bool Remove(int iID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            SqlTransaction transaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = transaction;
            bool blnSuccessful;
            try
            {
                blnSuccessful = this.Remove(iID, cmd);

                if (blnSuccessful == true)
                {
                    cmd.Transaction.Commit();
                }
                else
                {
                    cmd.Transaction.Rollback();
                }
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return blnSuccessful;
        }

        /// <summary>
        /// The document's own Delete runs first, on the same command and transaction. Only if it
        /// succeeds are the type-specific rows and the HEADING row deleted.
        /// </summary>
        internal bool Remove(int iID, SqlCommand cmd)
        {
            bool blnSuccessful = false;

            // Reset so that a message from an earlier call does not carry over. It is set again
            // only when the document's Delete fails.
            m_StatusMessage = "";

            if (this.ItemByID(iID).Delete(cmd))
            {
                try
                {
                    int iCount = 0;
                    // Pricing and execution summary documents have data of their own to delete
                    Heading doc = new Heading(iID, this.m_UserContextID, cmd);
                    if (doc.HeadingTypeID == ((int)Admin.HeadingTypes.Pricing))
                    {
                        cmd.CommandText = "DELETE FROM PRICING WHERE(HEADING_ID = " + iID.ToString() + ")";
                        iCount = cmd.ExecuteNonQuery();

                        cmd.CommandText = "DELETE FROM PRICING_HISTORY WHERE(HEADING_ID = " + iID.ToString() + ")";
                        iCount = cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        if (doc.HeadingTypeID == ((int)Admin.HeadingTypes.ExecutionSummary))
                        {
                            cmd.CommandText = "DELETE FROM EXEC_SUMMARY WHERE(HEADING_ID = " + iID.ToString() + ")";
                            iCount = cmd.ExecuteNonQuery();

                            cmd.CommandText = "DELETE FROM EXEC_SUMMARY_HISTORY WHERE(HEADING_ID = " + iID.ToString() + ")";
                            iCount = cmd.ExecuteNonQuery();
                        }
                    }

                    // Deletes only the top-level heading row by ID. The iCount checked below is
                    // from this statement, not from the type-specific deletes.
                    cmd.CommandText = "DELETE FROM HEADING WHERE(HEADING_ID = " + iID.ToString() + ")";
                    iCount = cmd.ExecuteNonQuery();

                    // Any other count, such as 0 when the row was already gone, leaves the result
                    // false. The caller then rolls back, and the collection is not changed.
                    if (iCount == 1)
                    {
                        // Dropping the document from memory keeps any type or role filter the
                        // collection was loaded with.
                        m_Items.Remove(this.ItemByID(iID));
                        blnSuccessful = true;
                    }
                    else
                    {
                        // Only traced. The method returns false, and the public Remove rolls back.
                        Debug.Trace(Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID);
                    }

                }
                catch (Exception excp)
                {
                    Debug.Trace(excp.Message + ": " + cmd.CommandText);
                    throw;
                }
            }
            else
            {
                // Passes the document's own failure message up to the collection, for the caller
                // to show.
                m_StatusMessage = this.ItemByID(iID).m_StatusMessage;
                blnSuccessful = false;
            }

            return blnSuccessful;
        }
        /// <summary>
        /// Moves the document one place earlier, in one transaction; an error is passed on and
        /// nothing is written.
        /// A document that is already first, or an ID not among the top-level documents, gets only
        /// the renumbering.
        /// </summary>
        public void OrderUp(int iDocumentID)
        {
            // Uses the default isolation level, not serializable as in Add and Remove.
            SqlConnection conn = new SqlConnection(Globals.ConnectionString);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            cmd.Transaction = conn.BeginTransaction();

            try
            {
                cmd.CommandText = string.Format("SELECT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID={0} ORDER BY SORT_ORDER ASC", this.m_ProjectID);
                SqlDataReader dr = cmd.ExecuteReader();
                ArrayList headings = new ArrayList();

                while (dr.Read())
                {
                    headings.Add(dr.GetInt32(0));
                }

                dr.Close();

                // First renumbers every top-level document 0, 1, 2 and so on in current order, so
                // gaps or ties in SORT_ORDER do not affect the swap below.
                for (int i = 0; i < headings.Count; i++)
                {
                    cmd.CommandText = string.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", i, headings[i] );
                    cmd.ExecuteNonQuery();

                }
                for (int i = 0; i < headings.Count; i++)
                {
                    // Swaps with the previous document. For example, with A, B, C renumbered 0, 1,
                    // 2, moving C up gives B 2 and C 1, so the order becomes A, C, B. An index of
                    // 0 is skipped, so the first document stays first.
                    if ((i != 0) && (((int)headings[i]) == iDocumentID))
                    {
                        cmd.CommandText = string.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", i, headings[i-1]);
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = string.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", i-1, iDocumentID);
                        cmd.ExecuteNonQuery();
                    }

                }
                cmd.Transaction.Commit();
            }
            // An error is passed on uncommitted, and Close below rolls the whole move back.
            finally
            {
                cmd.Connection.Close();
                cmd.Connection.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Moves the document one place later in one transaction. An error is passed on
        /// uncommitted, and a document already last, or an unknown ID, gets only the renumbering.
        /// </summary>
        public void OrderDown(int iDocumentID)
        {
            SqlConnection conn = new SqlConnection(Globals.ConnectionString);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            cmd.Transaction = conn.BeginTransaction();

            try
            {
                cmd.CommandText = string.Format("SELECT HEADING_ID FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID={0} ORDER BY SORT_ORDER ASC",this.m_ProjectID);
                SqlDataReader dr = cmd.ExecuteReader();
                ArrayList headings = new ArrayList();

                while (dr.Read())
                {
                    headings.Add(dr.GetInt32(0));
                }

                dr.Close();

                // Renumbers every top-level document 0 to n-1 before the swap, as OrderUp does.
                for (int i = 0; i < headings.Count; i++)
                {
                    cmd.CommandText = string.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", i, headings[i]);
                    cmd.ExecuteNonQuery();

                }
                for (int i = 0; i < headings.Count; i++)
                {
                    // Swaps with the next document. For example, with A, B, C at 0, 1, 2, moving A
                    // down gives B 0 and A 1. The bound check leaves the last document in place.
                    if (i < headings.Count - 1 && (((int)headings[i]) == iDocumentID))
                    {
                        cmd.CommandText = string.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", i, headings[i + 1]);
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = string.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", i + 1, iDocumentID);
                        cmd.ExecuteNonQuery();
                    }

                }
                cmd.Transaction.Commit();
            }
            // An error is passed on uncommitted, and Close below rolls the whole move back.
            finally
            {
                cmd.Connection.Close();
                cmd.Connection.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Moves the source document to the destination's position and shifts the documents in
        /// between by one. It uses iProjectID rather than m_ProjectID, and the in-memory list is
        /// not reordered.
        /// </summary>
        public void ReOrder(int iSourceNode, int iDestNode,int iProjectID)
        {
            int iSource = 0;
            int iDest = 0;

            SqlConnection conn = new SqlConnection(Globals.ConnectionString);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            // No transaction is opened, so each UPDATE below is committed on its own as it runs.
            conn.Open();

            try
            {
                cmd.CommandText = string.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID = {0}", iProjectID);

                int iCount = Convert.ToInt32(cmd.ExecuteScalar());
                // Each row holds HEADING_ID, PARENT_ID and a 1-based position. The array is sized
                // from the count query above.
                int[,] IDOrderTable = new int[iCount, 3];

                cmd.CommandText = string.Format(
                    "SELECT HEADING_ID, PARENT_ID, SORT_ORDER FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID = {0} ORDER BY SORT_ORDER ASC", iProjectID);
                SqlDataReader SortOrder = cmd.ExecuteReader();

                int j = 0;
                while (SortOrder.Read())
                {
                    IDOrderTable[j, 0] = SortOrder.GetInt32(0);
                    IDOrderTable[j, 1] = SortOrder.GetInt32(1);
                    // Positions start at 1, so a position of 0 below means the ID was not found
                    // among the top-level documents.
                    IDOrderTable[j, 2] = j + 1;
                    j += 1;
                }
                SortOrder.Close();

                for (int i = 0; i < iCount; i++)
                {
                    if (IDOrderTable[i, 0] == iSourceNode)
                    {
                        iSource = IDOrderTable[i, 2];
                    }
                    if (IDOrderTable[i, 0] == iDestNode)
                    {
                        iDest = IDOrderTable[i, 2];
                    }

                }
                // If either ID is missing, no positions change, but the loop below still rewrites
                // SORT_ORDER as 1 to n.
                if (iSource != 0 && iDest != 0)
                {
                    // Moving later: for A1 B2 C3 D4 with source B and destination D, B becomes 4
                    // while C and D drop to 2 and 3, giving A, C, D, B.
                    if (iDest > iSource)
                    {
                        for (int i = 0; i < iCount; i++)
                        {
                            if (IDOrderTable[i, 2] == iSource)
                            {
                                IDOrderTable[i, 2] = iDest;
                            }
                            else if (IDOrderTable[i, 2] >= iSource && IDOrderTable[i, 2] <= iDest)
                            {
                                IDOrderTable[i, 2] = IDOrderTable[i, 2] - 1;
                            }
                        }
                    }
                    // Moving earlier: with source D and destination B, D becomes 2 while B and C
                    // rise to 3 and 4, giving A, D, B, C.
                    if (iSource > iDest)
                    {
                        for (int i = 0; i < iCount; i++)
                        {
                            if (IDOrderTable[i, 2] == iSource)
                            {
                                IDOrderTable[i, 2] = iDest;
                            }
                            else if (IDOrderTable[i, 2] >= iDest && IDOrderTable[i, 2] <= iSource)
                            {
                                IDOrderTable[i, 2] = IDOrderTable[i, 2] + 1;
                            }
                        }
                    }
                }
                // Writes the computed positions back, one UPDATE per row.
                for (int i = 0; i < iCount; i++)
                {
                    // update the sort order in the database.
                    cmd.CommandText = string.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", IDOrderTable[i, 2], IDOrderTable[i, 0]);
                    cmd.ExecuteNonQuery();


                }

                cmd.Connection.Close();
                cmd.Dispose();
                conn.Close();
                cmd = null;
                conn = null;

            }
            catch
            {
                // Errors are swallowed after the connection is closed. Any UPDATEs that already
                // ran stay written, because there is no transaction to roll back.
                cmd.Connection.Close();
                cmd.Dispose();
                conn.Close();
                cmd = null;
                conn = null;

            }
        }
    }
}
