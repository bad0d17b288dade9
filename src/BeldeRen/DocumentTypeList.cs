/*
 * Manages HEADING_TYPE rows as DocumentType items. It can load all rows or filtered subsets, add a
 * row, decide whether a row may be deleted and delete it. Each load clears the items first and
 * tags every item with the role set through setRole, and DocumentType.Selected uses that role to
 * read or change the ROLE_DOCUMENT_TYPE_LINK row for that role and type. Remove does none of
 * isRemoveable's checks, so the two are meant to be called in that order. IDs 5 and 9 get special
 * handling in Add, isRemoveable and the filtered loads.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Web;

namespace BeldeRen
{
    public class DocumentTypeList : BaseCollection
    {
        /// <summary>
        /// Defaults to 0 until setRole runs. The preloading constructor calls Load first, so items
        /// loaded there carry role 0 until setRole is called and the list is reloaded.
        /// </summary>
        private int roleID;

        public new DocumentType this[int index] { get { return (DocumentType)m_Items[index]; } }
        public new DocumentType ItemByID(string Name) { return (DocumentType)base.ItemByID(Name); }
        public new DocumentType ItemByID(int ID) { return (DocumentType)base.ItemByID(ID); }



        public DocumentTypeList(int iUserContextID, bool Preload)
            : base (iUserContextID)
        {
            if (Preload)
            {

                Load();
            }

        }

        /// <summary>
        /// Always loads, with the role still at 0.
        /// </summary>
        public DocumentTypeList()
        {
            Load();
        }

        /// <summary>
        /// Adds a new heading type to the collection and database.
        /// </summary>
        /// <returns>A DocType object.</returns>
        public DocumentType Add()
        {
            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            // Open is outside the try, so a connection failure throws to the caller instead of
            // setting m_StatusMessage and returning null.
            pConn.Open();

            try
            {
                // Both statements run as one batch, so ExecuteScalar returns the new row's
                // identity from SCOPE_IDENTITY.
                pCmd.CommandText = "INSERT INTO HEADING_TYPE (NAME) VALUES(@Name); SELECT SCOPE_IDENTITY() AS MAXVAL";
                // A null resource string is stored as an empty name, but the in-memory item below
                // takes the resource value without that fallback.
                pCmd.Parameters.AddWithValue("@Name", Globals.GetBasePageString("NewDocumentType") ?? "");
                int l_intNewItemID = Convert.ToInt32(pCmd.ExecuteScalar().ToString());

                // Example: if the insert gets ID 9, that row stays and a second row is inserted
                // under the same still-bound @Name. The item is then reported with that second
                // row's ID.
                if (l_intNewItemID == 9)  // Avoid ID clash for document sequencing (Document type ID for Spare sections).
                {
                    l_intNewItemID = Convert.ToInt32(pCmd.ExecuteScalar().ToString());
                }

                // Built with the role that setRole set.
                m_Items.Add(new DocumentType(l_intNewItemID, Globals.GetBasePageString("NewDocumentType"), this.roleID));
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + pCmd.CommandText;
                pConn.Close();
                return null;
            }

            pConn.Close();
            pCmd = null;
            pConn = null;

            // After a successful insert the new item is last in the list, so that item is
            // returned.
            if (m_Items.Count > 0)
                return (DocumentType)m_Items[m_Items.Count - 1];

            return null;
        }

        /// <summary>
        /// Checks if an item can be removed from the table.
        /// </summary>
        /// <param name="iID">The ID of the item.</param>
        /// <returns>True if removable otherwise false.</returns>
        public bool isRemoveable(int iID)
        {
            // IDs 5 and 9 are never removable, whatever their links.
            if ((iID == 5) || (iID == 9))
            {
                return false;
            }


            // Starts at 0, but the catch sets -1, so a failed query makes the method return false.
            int l_intNumLinks = 0;

            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            pConn.Open();

            try
            {
                //*** DT3129 - cannot delete last item back
                string l_strSQL;

                pCmd.CommandText = "SELECT COUNT(HEADING_TYPE_ID) FROM HEADING_TYPE";
                int l_intNumItems = Convert.ToInt32(pCmd.ExecuteScalar());

                // With a single row left the answer is false before links are counted; this early
                // return closes the connection itself.
                if (l_intNumItems == 1)
                {
                    // Can't delete last item
                    pConn.Close();
                    return false;
                }


                // Counts headings of this type. For example, type 4 used by two headings gives 2
                // and so false; only 0 gives true.
                l_strSQL = string.Format("SELECT COUNT(HEADING_TYPE_ID) FROM HEADING WHERE HEADING_TYPE_ID = {0}", iID.ToString());
                pCmd.CommandText = l_strSQL;
                l_intNumLinks = Convert.ToInt32(pCmd.ExecuteScalar());

                //*** DT3129 - End changes
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + " " + pCmd.CommandText;
                l_intNumLinks = -1;
            }

            pConn.Close();
            pCmd = null;
            pConn = null;

            return (l_intNumLinks == 0);
        }


        public void Remove(int iID)
        {
            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            pConn.Open();

            try
            {
                pCmd.CommandText = "DELETE FROM HEADING_TYPE WHERE(HEADING_TYPE_ID = " + iID.ToString() + ")";
                int l_intResult = pCmd.ExecuteNonQuery();

                // Exactly one deleted row counts as success. The whole in-memory list is then
                // cleared rather than the one item dropped, so callers must reload to see the
                // remaining types.
                if (l_intResult == 1)
                {
                    base.Clear();
                }
                else
                {
                    // Zero rows deleted (no such ID) leave the list intact and set a localized
                    // message followed by the ID.
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "DocumentTypeCouldNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + pCmd.CommandText;
            }

            pConn.Close();
            pCmd = null;
            pConn = null;
        }

        /// <summary>
        /// Sets the value of the read/parsed "Role ID" on the role the collection of Document Types belongs to.
        /// </summary>
        /// <param name="roleID">The ID of the currently loaded context.</param>
        public void setRole(int roleID)
        {
            // Affects only items created afterwards; items already in the list keep the role they
            // were built with.
            this.roleID = roleID;
        }

        /// <summary>
        /// Loads the collection with all Document Types,
        /// except Spare and Executive Summary (those that are removeable).
        /// </summary>
        /// <returns>A collection of DocType objects.</returns>
        public int LoadWithoutSpareAndExecSummary()
        {
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();
                // Excludes IDs 5 and 9 and sorts by name.
                m_Command.CommandText = "SELECT DISTINCT HEADING_TYPE_ID ,NAME " +
                                        "FROM HEADING_TYPE WHERE HEADING_TYPE_ID NOT IN (5,9) ORDER BY NAME";


                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new DocumentType((int)dr.GetSqlInt32(0), dr.GetString(1), this.roleID));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // The new exception's message is the SQL text, with the original error as its
                // inner exception; the finally block still closes the connection.
                throw new Exception(m_Command.CommandText, ex);
            }
            finally
            {
                m_Command.Connection.Close();
                m_Command = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Loads the collection with all Document Types,
        /// except Spare (those that are removeable).
        /// </summary>
        /// <returns>A collection of DocType objects.</returns>
        public int LoadWithoutSpare(int iProjectID)
        {
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();

                // The join keeps only types used by at least one heading of the project, and
                // DISTINCT collapses repeats. For example, project 12 with three headings of type
                // 2 and one of type 5 yields a single item, type 2.
                m_Command.CommandText = string.Format(@"SELECT DISTINCT T.HEADING_TYPE_ID , T.NAME FROM HEADING_TYPE T INNER JOIN HEADING H
                                    ON T.HEADING_TYPE_ID = H.HEADING_TYPE_ID 
                                    WHERE T.HEADING_TYPE_ID <> 5 
                                    AND H.PROJECT_ID = {0} ORDER BY NAME", iProjectID);

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new DocumentType((int)dr.GetSqlInt32(0), dr.GetString(1), this.roleID));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(m_Command.CommandText, ex);
            }
            finally
            {
                m_Command.Connection.Close();
                m_Command = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Default load function, load ALL Document types.
        /// </summary>
        /// <returns>A collection of DocType objects.</returns>
        internal int Load()
        {
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();

                // There is no ORDER BY, so items come back in whatever order the server returns.
                m_Command.CommandText = "SELECT TOP 100 PERCENT HEADING_TYPE_ID, NAME FROM HEADING_TYPE";

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new DocumentType((int)dr.GetSqlInt32(0), dr.GetString(1), this.roleID));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(m_Command.CommandText, ex);
            }
            finally
            {
                m_Command.Connection.Close();
                m_Command = null;
            }
            return m_Items.Count;
        }
    }

    /// <summary>
    /// A HEADING_TYPE row bound to one role; that role decides which link row Selected reads and
    /// writes.
    /// </summary>
    public class DocumentType : BaseObject
    {
        private int m_RoleID;
        private bool m_isSelected;
       

        public DocumentType(int iID, string name)
            : base(iID, name) { }
        public DocumentType(int iID, string name, int roleID)
            : base(iID, name) { m_RoleID = roleID; }
        public DocumentType(int iID, int roleID)
            : base(iID, "") { m_RoleID = roleID; }

        /// <summary>
        /// Reads and writes go through the base class by column and table, not through the name
        /// passed to the constructor.
        /// </summary>
        public string Name
        {
            get { return base.GetStringProperty("NAME", "HEADING_TYPE"); }
            set { base.UpdateField("NAME", "HEADING_TYPE", value); }
        }

        public bool Selected
        {
            get
            {
                SqlConnection m_Connection = new SqlConnection();
                m_Connection.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = m_Connection;

                m_Connection.Open();
                // Convert.ToBoolean on the count is true for any nonzero count, so duplicate link
                // rows still read as selected.
                cmd.CommandText = string.Format("SELECT COUNT (ROLE_DOCUMENT_TYPE_ID) FROM ROLE_DOCUMENT_TYPE_LINK WHERE ROLE_ID = {0} AND DOCUMENT_TYPE_ID = {1}", m_RoleID, m_ID);
                int l_iCount = Convert.ToInt32(cmd.ExecuteScalar());
                m_Connection.Close();

                return Convert.ToBoolean(l_iCount);
            }

            set
            {
                SqlConnection m_Connection = new SqlConnection();
                m_Connection.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = m_Connection;

                m_Connection.Open();
                // True inserts a link row and false deletes it. Neither branch checks the current
                // state first, so setting true twice runs two inserts.
                if (value)
                {
                    cmd.CommandText = string.Format("INSERT INTO ROLE_DOCUMENT_TYPE_LINK (ROLE_ID, DOCUMENT_TYPE_ID) VALUES({0},{1})", m_RoleID, m_ID);
                }
                else
                {
                    cmd.CommandText = string.Format("DELETE FROM ROLE_DOCUMENT_TYPE_LINK WHERE ROLE_ID = {0} AND DOCUMENT_TYPE_ID = {1}", m_RoleID, m_ID);
                }

                int l_iRowsAffected = cmd.ExecuteNonQuery();
                m_Connection.Close();

                // m_isSelected follows the value only when a row was inserted or deleted; deleting
                // a link that does not exist leaves it unchanged.
                if (l_iRowsAffected != 0)
                    m_isSelected = value;
            }
        }
    }
}
