/*
 * Models a tree of attachment folders stored in ATTACHMENT_GROUP, where each row names its parent
 * through PARENT_ATTACHMENT_GROUP_ID. Building an AttachmentGroup at once builds an
 * AttachmentGroups collection of its children, and that collection creates each child as a new
 * AttachmentGroup, so constructing one node reads its whole subtree, one connection per node.
 * Scalar properties are not cached; they read and write single columns through the BaseObject
 * helpers. Each database call opens its own connection from Globals.ConnectionString. Errors are
 * traced or kept in m_StatusMessage rather than thrown, except where a collection method opens its
 * connection outside its try block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// this class is used by UI control to display tree list of attchment libary
    /// </summary>
    public class AttachmentGroup : BaseObject
    {
        /// <summary>
        /// move child into now reference child group directly
        /// </summary>
        public AttachmentGroups m_AttachmentGroups;

        public AttachmentGroup(int iID) : this(iID, "") { }
        public AttachmentGroup(int iID, string name)
            : base(iID, name)
        {
            // ID is the value the base constructor stored, so the new collection loads rows whose
            // parent is this group; each of those rows builds its own collection in turn,
            // recursing until a level returns no rows.
            m_AttachmentGroups = new AttachmentGroups(ID);
        }

        /// <summary>
        /// True only when no group has this ID as its parent and no ATTACHMENT_LIBRARY row has
        /// ATTACHMENT_TYPE equal to this ID.
        /// </summary>
        public bool isRemoveable
        {
            get
            {
                SqlCommand DBCommand = new SqlCommand();
                bool iRes = false;
                try
                {
                    DBCommand.Connection = new SqlConnection();
                    DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                    DBCommand.Connection.Open();
                    DBCommand.CommandText = string.Format("SELECT COUNT (ATTACHMENT_GROUP_ID) FROM ATTACHMENT_GROUP WHERE PARENT_ATTACHMENT_GROUP_ID = {0}", ID);
                    // Convert.ToBoolean turns any nonzero count into true, so 3 child groups give
                    // true here and the property returns false.
                    iRes = Convert.ToBoolean(DBCommand.ExecuteScalar());
                    // The library count runs only when no child groups were found.
                    if (!iRes)
                    {
                        DBCommand.CommandText = string.Format("SELECT COUNT (ATTACHMENT_LIBRARY_ID) FROM ATTACHMENT_LIBRARY  WHERE ATTACHMENT_TYPE = {0}", ID);
                        iRes = Convert.ToBoolean(DBCommand.ExecuteScalar());
                    }
                }
                catch (Exception e)
                {
                    // iRes keeps the last value assigned before the error, so a failure in the
                    // first query leaves it false and the property returns true.
                    Debug.Trace(e.Message);

                }
                finally
                {
                    DBCommand.Connection.Close();
                    DBCommand = null;
                }
                return !iRes;
            }
        }

        /// <summary>
        /// Deletes only this row, and only when isRemoveable is true; otherwise it returns without
        /// any message. The parent's in-memory collection is not touched, so a caller showing the
        /// tree has to reload it.
        /// </summary>
        public void Delete()
        {
            // isRemoveable opens and closes its own connection before this method opens another.
            if (!isRemoveable)
                return;
            // Create and execute command

            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();
                DBCommand.CommandText = string.Format("DELETE FROM ATTACHMENT_GROUP WHERE ATTACHMENT_GROUP_ID = {0}", ID);
                DBCommand.ExecuteNonQuery();

            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);

            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
        }
        /// <summary>
        /// The getter reads the NAME column on every call rather than the name passed to the
        /// constructor; the setter writes straight to the table.
        /// </summary>
        public string Name
        {
            get { return GetStringProperty("NAME", "ATTACHMENT_GROUP"); }
            set { UpdateField("NAME", "ATTACHMENT_GROUP", value); }
        }

        /// <summary>
        /// Setting this moves the group in the database only; already loaded child collections of
        /// the old and new parent keep their contents.
        /// </summary>
        public int ParentID
        {
            get
            {
                return GetIntProperty("PARENT_ATTACHMENT_GROUP_ID", "ATTACHMENT_GROUP");
            }
            set { UpdateField("PARENT_ATTACHMENT_GROUP_ID", "ATTACHMENT_GROUP", value); }
        }

        #region -- implement nested AttachmentGroup
        public AttachmentGroups AttachmentGroups
        {
            get { return m_AttachmentGroups; }
        }
        #endregion
    }

    /// <summary>
    /// Holds the AttachmentGroup rows of one parent; m_ParentID decides where Add inserts new rows.
    /// </summary>
    public class AttachmentGroups : BaseCollection
    {
        private int m_ParentID;
        /// <summary>
        /// instead of pass a usercontext ID, pass parent atachment
        /// </summary>
        /// <param name="iParentID"></param>
        public AttachmentGroups(int iParentID)
        {
            m_ParentID = iParentID;
            // Loading in the constructor means every instance is filled when created, and each
            // loaded item loads its own children.
            Load(iParentID);
        }
        /// <summary>
        /// Casts the stored entry; an index outside 0 to Count-1 throws from the underlying list.
        /// </summary>
        public new AttachmentGroup this[int index]
        {
            get
            {
                return (AttachmentGroup)m_Items[index];
            }
        }
        public new AttachmentGroup ItemByID(string Name)
        {
            return (AttachmentGroup)base.ItemByID(Name);
        }
        public new AttachmentGroup ItemByID(int ID)
        {
            return (AttachmentGroup)base.ItemByID(ID);
        }
        #region Public Methods
        /// <summary>
        /// Replaces the contents with every group in the table regardless of parent, so the list
        /// becomes flat while each item still builds its own children; m_ParentID is not changed.
        /// </summary>
        public int Load()
        {
            Clear();
            // Create and execute command
            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();
                // TOP 100 PERCENT returns all rows, and with no ORDER BY the row order is whatever
                // the server returns.
                DBCommand.CommandText = "SELECT TOP 100 PERCENT ATTACHMENT_GROUP_ID, NAME FROM ATTACHMENT_GROUP";
                SqlDataReader dr = DBCommand.ExecuteReader();  // Retrieve Data as Records
                while (dr.Read())
                    m_Items.Add(new AttachmentGroup((int)dr.GetSqlInt32(0), dr.GetString(1)));
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Loads the direct children of iParentID but does not store it, so a later Add still
        /// inserts under the parent given to the constructor.
        /// </summary>
        public int Load(int iParentID)
        {
            Clear();
            // Create and execute command
            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();
                DBCommand.CommandText = string.Format("SELECT TOP 100 PERCENT ATTACHMENT_GROUP_ID, NAME FROM ATTACHMENT_GROUP WHERE PARENT_ATTACHMENT_GROUP_ID = {0}", iParentID);
                SqlDataReader dr = DBCommand.ExecuteReader();  // Retrieve Data as Records
                while (dr.Read())
                {
                    m_Items.Add(new AttachmentGroup((int)dr.GetSqlInt32(0), dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Inserts a 'New Folder' under m_ParentID. The new ID is the identity of this insert,
        /// read back as @@IDENTITY on the same connection.
        /// </summary>
        public AttachmentGroup Add()
        {
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = Globals.ConnectionString;
            SqlCommand objCmd = new SqlCommand();
            objCmd.Connection = objConn;
            // Open is outside the try, so a connection failure reaches the caller instead of
            // m_StatusMessage.
            objConn.Open();
            try
            {
                objCmd.CommandText = string.Format("INSERT INTO ATTACHMENT_GROUP (NAME, PARENT_ATTACHMENT_GROUP_ID) VALUES('New Folder', {0})", m_ParentID);
                objCmd.ExecuteNonQuery();
                objCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                // @@IDENTITY comes back as a decimal; going through ToString and Convert.ToInt32
                // turns a value such as 42 into the int 42.
                int iID = Convert.ToInt32(objCmd.ExecuteScalar().ToString());
                // The new group's own child collection is loaded at once and is empty unless rows
                // already name the new ID as parent.
                m_Items.Add(new AttachmentGroup(iID, "New Folder"));
            }
            catch (Exception e)
            {
                // On failure the message and SQL are kept in m_StatusMessage, and null is
                // returned.
                m_StatusMessage = e.Message + ": " + objCmd.CommandText;
                objConn.Close();
                return null;
            }
            objConn.Close();
            objCmd = null;
            objConn = null;

            // After a successful insert the list holds at least the new item, so the last entry is
            // the group just added.
            if (m_Items.Count <= 0)
                return null;
            else
                return (AttachmentGroup)m_Items[m_Items.Count - 1];
        }
        /// <summary>
        /// Applies a different rule from AttachmentGroup.isRemoveable: false when the whole table
        /// holds exactly one group, otherwise true only when no ATTACHMENT_LIBRARY row has
        /// ATTACHMENT_GROUP_ID equal to iID. Child groups are not counted here.
        /// </summary>
        public bool isRemoveable(int iID)
        {
            // Starting at -1 makes the result false whenever an exception occurs before the second
            // count completes.
            int icount = -1;
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = Globals.ConnectionString;
            SqlCommand objCmd = new SqlCommand();
            objCmd.Connection = objConn;
            objConn.Open();
            try
            {
                objCmd.CommandText = "SELECT COUNT(ATTACHMENT_GROUP_ID) FROM ATTACHMENT_GROUP";
                int iiCount = Convert.ToInt32(objCmd.ExecuteScalar());

                // For example, with a single group left in the table the method returns false even
                // when no library row uses it.
                if (iiCount == 1)
                    return false;
                objCmd.CommandText = String.Format("SELECT COUNT(ATTACHMENT_GROUP_ID) FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_GROUP_ID = {0}", iID.ToString());
                icount = Convert.ToInt32(objCmd.ExecuteScalar());
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message + " " + objCmd.CommandText;
            }
            objConn.Close();
            objCmd = null;
            objConn = null;
            return icount == 0;
        }
        /// <summary>
        /// should not be called directly! use "Delete" of AttachmentGroup, which also checked for
        /// parent relation of item to be deleted
        /// </summary>
        /// <param name="iID"></param>
        public void Remove(int iID)
        {
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = Globals.ConnectionString;
            SqlCommand objCmd = new SqlCommand();
            objCmd.Connection = objConn;
            objConn.Open();
            try
            {
                // folder remote works with recursive code, via ID of parent folder
                // no need to resort to translation of name to id
                // and also little confusing when parent/child have same name
                objCmd.CommandText = "DELETE FROM ATTACHMENT_GROUP WHERE(ATTACHMENT_GROUP_ID = " + iID.ToString() + ")";
                // ExecuteNonQuery returns the number of deleted rows; zero means no row had that
                // ID, while errors raised by the server go to the catch.
                int iAffect = objCmd.ExecuteNonQuery();
                if (iAffect == 1) // the deleted row count
                {
                    // now clear collection, because we were relying on auto fill of this collection
                    Clear();
                }
                else
                {
                    // no row affected, folder may not be empty
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception e)
            {
                // The message includes the SQL text that failed, and the collection keeps its
                // current items.
                m_StatusMessage = e.Message + ": " + objCmd.CommandText;
            }
            objConn.Close();
            objCmd = null;
            objConn = null;
        }
        #endregion // public methods
    }
}
