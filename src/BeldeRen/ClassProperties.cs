/*
 * Keeps an in-memory list of ClassProperty objects, each built from the ID of one
 * CLASS_PROPERTY_LINK row that ties a class to a property, and changes those rows in the database.
 * Load and LoadForInspection clear the list and refill it from a query; Add and Remove change the
 * database and, for Add, the list. The public Add and Remove open their own connection and
 * serializable transaction, then hand one SqlCommand to internal overloads that run every
 * statement on it; a caller that already holds a command and transaction can use those overloads
 * directly. Adding a link also gives every equipment link and part of the class an
 * ITEM_PROPERTY_DATA_LINK row, with GetDataID choosing its DATA row, and removing deletes those
 * rows again.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// ClassProperties existent
    /// </summary>
    public class ClassProperties : BaseCollection
    {
        #region Properties
        /// <summary>
        /// Returns ClassProperty object by number
        /// </summary>
        /// <param name="index">number in list</param>
        /// <returns>ClassProperty object</returns>
        public ClassProperty this[int index]
        {
            get
            {
                // The index counts positions in m_Items, in the order rows were read by a Load
                // call or links were appended by Add.
                return (ClassProperty)m_Items[index];
            }
        }
        /// <summary>
        /// Returns ClassProperty object by ID
        /// </summary>
        /// <param name="Name">ClassProperty name</param>
        public new ClassProperty ItemByID(string Name)
        {
            // Hides the base lookup and only casts its result, so the lookup rules are those of
            // BaseCollection.
            return (ClassProperty)base.ItemByID(Name);
        }
        /// <summary>
        /// Return ClassProperty object by ID from m_items hashtable
        /// </summary>
        /// <param name="ID">ClassProperty ID</param>
        public new ClassProperty ItemByID(int ID)
        {
            // Same cast over the base lookup by numeric ID.
            return (ClassProperty)base.ItemByID(ID);
        }
        #endregion

        #region Constructor&Destructor
        /// <summary>
        /// Default ClassPropertyList Constructor
        /// </summary>
        public ClassProperties()
        {
        }

        /// <summary>
        /// The user ID goes to the base class and is later passed to every ClassProperty this list
        /// builds. With Preload false the list stays empty until Load is called.
        /// </summary>
        public ClassProperties(int iContextUserID, int iClassID, int iPropertyID, bool Preload): base(iContextUserID)
        {
            if (Preload) Load(iClassID, iPropertyID);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads ClassProperties from database according to specified query
        /// </summary>
        /// <param name="iClassID">class id</param>
        /// <param name="iPropertyID">property id</param>
        /// <returns>amount of property objects</returns>
        public int Load(int iClassID, int iPropertyID)
        {
            // Clearing first makes a repeated Load replace the list instead of appending to it.
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection(Globals.ConnectionString);
                cmd.Connection.Open();
                // -1 means "no filter" for that argument. (5, 7) selects the single pair, (5, -1)
                // all links of class 5, and (-1, 7) all links to property 7. (-1, -1) falls
                // through to the last branch and filters on PROPERTY_ID = -1.
                if (iClassID != -1 && iPropertyID != -1)
                    cmd.CommandText = string.Format("SELECT CLASS_PROPERTY_LINK_ID FROM CLASS_PROPERTY_LINK WHERE CLASS_ID = {0} AND PROPERTY_ID = {1}",
                                   iClassID,
                                   iPropertyID);
                else if (iClassID != -1 && iPropertyID == -1)
                    cmd.CommandText = string.Format("SELECT CLASS_PROPERTY_LINK_ID FROM CLASS_PROPERTY_LINK WHERE CLASS_ID = {0}",
                                   iClassID);
                else
                    cmd.CommandText = string.Format("SELECT CLASS_PROPERTY_LINK_ID FROM CLASS_PROPERTY_LINK WHERE PROPERTY_ID = {0}",
                                   iPropertyID);
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Only the link ID is read here; each ClassProperty gets it together with this
                    // list's user context.
                    m_Items.Add(new ClassProperty(reader.GetSqlInt32(0).Value, m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // On failure the message is kept for the caller, and the method still returns the
                // count of items read before the error.
                m_StatusMessage = ex.Message;
            }
            finally
            {
                cmd.Connection.Close();

                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Loads ClassProperties from database according to specified inspectionData and inspectiontype
        /// </summary>
        /// <param name="iISpectionTypeID">inspection type id</param>
        /// <param name="iInspectionData">inspectiondata value</param>
        /// <returns>number of loaded objects</returns>
        public int LoadForInspection(int iISpectionTypeID, int iInspectionData)
        {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Selects links of every class whose INSPECTION_DATA and INSPECTION_TYPE_ID both
                // match. The data value is joined into the text directly, while the type ID fills
                // the {0} placeholder at the Format call below.
                string selectCommand = "SELECT CLASS_PROPERTY_LINK_ID FROM CLASS_PROPERTY_LINK WHERE CLASS_ID IN ";
                selectCommand += " (SELECT CLASS_ID FROM CLASS WHERE INSPECTION_DATA=" + iInspectionData.ToString() + 
                                 " AND INSPECTION_TYPE_ID={0})";
                cmd.CommandText = string.Format(selectCommand, iISpectionTypeID);
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    m_Items.Add(new ClassProperty(reader.GetSqlInt32(0).Value, m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // Unlike Load, errors here are only traced; m_StatusMessage is left as it was.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Adds new ClassProperty in db
        /// </summary>
        /// <param name="iClassID">class id</param>
        /// <param name="iPropertyID">property id</param>
        /// <returns>ClassProperty object</returns>

        public ClassProperty Add(int iClassID, int iPropertyID)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            // Serializable isolation keeps the range read by the duplicate count locked until
            // commit, so the count and the inserts that follow in the internal Add see the same
            // rows.
            SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);

            cmd.Transaction = trans;
            ClassProperty link =null;
            try
            {
               // The internal Add rethrows on error. The empty catch then skips Commit and leaves
               // link null; the uncommitted transaction ends when the connection is closed below.
               link = Add(iClassID, iPropertyID, cmd);
                cmd.Transaction.Commit();
            }
            catch
            {
            }
            cmd.Connection.Close();
            cmd.Dispose();
            return link;
        }

       
        /// <summary>
        /// Expects cmd to have an open connection and, if one is wanted, a transaction; every
        /// statement runs on this one command, and its CommandText is overwritten on each step.
        /// </summary>
        internal ClassProperty Add(int iClassID, int iPropertyID,SqlCommand cmd)
        {
            try
            {
                cmd.CommandText = string.Format("SELECT COUNT(CLASS_PROPERTY_LINK_ID) FROM CLASS_PROPERTY_LINK " +
                                                  "WHERE (CLASS_ID = {0} AND PROPERTY_ID = {1})", iClassID, iPropertyID);
                // Counts existing links for the same class and property pair, so a duplicate pair
                // is never inserted.
                int iCount = Convert.ToInt32(cmd.ExecuteScalar());
                if (iCount < 1)
                {

                    cmd.CommandText = string.Format("INSERT INTO CLASS_PROPERTY_LINK (CLASS_ID, PROPERTY_ID) VALUES ({0}, {1}); SELECT SCOPE_IDENTITY() AS MAXVAL", iClassID, iPropertyID);
                    // The identity generated by this insert is taken as the new link's ID.
                    int iClassPropertyLinkID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    // The new link object is built here, but it joins m_Items only after all item
                    // rows have been written.
                    ClassProperty lnk = new ClassProperty(iClassPropertyLinkID, m_UserContextID);

                    //Append new property to all equipment 
                    ArrayList cel = new ArrayList();
                    // IDs are first copied into a list because the reader must be closed before
                    // the same connection can run the inserts that follow.
                    cmd.CommandText = string.Format("SELECT COMPONENT_EQUIPMENT_LINK_ID FROM COMPONENT_EQUIPMENT_LINK WHERE CLASS_ID = {0}", iClassID);
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read()) cel.Add(reader.GetInt32(0));
                    reader.Close();
                    foreach (int iID in cel)
                    {
                        // The DATA_ID argument is evaluated before CommandText is assigned.
                        // GetDataID sets and runs its own queries on cmd first, and the INSERT
                        // text then replaces them.
                        cmd.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK (COMPONENT_EQUIPMENT_LINK_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({0},{1},{2})",
                          iID,
                          iClassPropertyLinkID,
                          GetDataID(iClassPropertyLinkID, cmd));
                        cmd.ExecuteNonQuery();
                    }
                    //Append new property to all parts
                    ArrayList al = new ArrayList();
                    // Parts of the class get their rows the same way as the equipment links above.
                    cmd.CommandText = string.Format("SELECT PART_ID FROM PART WHERE CLASS_ID = {0}", iClassID);
                    reader = cmd.ExecuteReader();
                    while (reader.Read()) al.Add(reader.GetInt32(0));
                    reader.Close();
                    foreach (int iID in al)
                    {
                        cmd.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK (PART_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({0},{1},{2})",
                          iID,
                          iClassPropertyLinkID,
                          GetDataID(iClassPropertyLinkID, cmd));
                        cmd.ExecuteNonQuery();
                    }

                    // Reached only when every insert succeeded, so a failure leaves the list
                    // unchanged.
                    m_Items.Add(lnk);
                }
            }
            catch (Exception ex)
            {
                // Stores the failing SQL with the message, then rethrows so the caller holding the
                // transaction can abandon it.
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                throw;
            }
            // After a new insert this is the link just appended. When the pair already existed, it
            // is whatever item was last in the list, or null for an empty list.
            if (m_Items.Count > 0) return (ClassProperty)m_Items[m_Items.Count - 1];
            else
                return null;
        }


        /// <summary>
        /// Checks is data for added link is exists and if not creates it 
        /// </summary>
        /// <param name="iClassPropertyLinkID">class property link id</param>
        /// <param name="cmd">command to execute queries with</param>
        /// <returns>id of data</returns>
        internal int GetDataID(int iClassPropertyLinkID,SqlCommand cmd)
        {
            // For a link marked SHARED = 1, every item reuses the first DATA row already linked to
            // it; otherwise each call makes a fresh DATA row. Example: shared link, first
            // equipment link gives count 0, so a new DATA row (say 42) is created and inserted at
            // once; the second then counts 1 and gets 42 back.
            StringBuilder sb =new StringBuilder();

            sb.Append(" SELECT COUNT(dbo.ITEM_PROPERTY_DATA_LINK.DATA_ID) AS DATA_ID");
            sb.Append(" FROM dbo.CLASS_PROPERTY_LINK INNER JOIN");
            sb.Append(" dbo.ITEM_PROPERTY_DATA_LINK ON ");
            sb.Append(" dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID = dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID");
            sb.AppendFormat(" WHERE (dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID = {0}) AND (dbo.CLASS_PROPERTY_LINK.SHARED = 1)", iClassPropertyLinkID);

            cmd.CommandText = sb.ToString();
            // The count converts to true for any nonzero value, so one existing shared row is
            // enough.
            bool dataExists = Convert.ToBoolean(cmd.ExecuteScalar());

            if (dataExists)
            {
                // Resetting Length reuses the builder for the second query.
                sb.Length = 0;
                sb.Append(" SELECT TOP 1 dbo.ITEM_PROPERTY_DATA_LINK.DATA_ID");
                sb.Append(" FROM dbo.CLASS_PROPERTY_LINK INNER JOIN");
                sb.Append(" dbo.ITEM_PROPERTY_DATA_LINK ON ");
                sb.Append(" dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID = dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID");
                sb.AppendFormat(" WHERE (dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID = {0}) AND (dbo.CLASS_PROPERTY_LINK.SHARED = 1)", iClassPropertyLinkID);

                cmd.CommandText = sb.ToString();
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            else
            {
                // A new empty DATA row is created for the item. Its ID is read back in the same
                // batch as the insert.
                cmd.CommandText = string.Format("INSERT INTO DATA (TEXT) VALUES (''); SELECT SCOPE_IDENTITY()");
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Removes ClassProperty from db
        /// </summary>
        /// <param name="iID">id of ClassProperty</param>
        /// <returns>true-success; false-failed</returns>

        public bool Remove(int iID)
        {
           
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);

            cmd.Transaction = trans;
            // The internal Remove either returns true or throws, and an exception passes up to the
            // caller from here.
            bool b = Remove(iID, cmd);
            if (b) cmd.Transaction.Commit();
            else cmd.Transaction.Rollback();
            cmd.Connection.Close();
            cmd.Dispose();
            return b;

        }

        /// <summary>
        /// The order follows the references: item data rows first, then the link they point to,
        /// then the DATA rows they used.
        /// </summary>
        internal bool Remove(int iID,SqlCommand cmd)
        {
            bool b = false;
            try
            {
                cmd.CommandText = string.Format("DELETE FROM ITEM_PROPERTY_DATA_LINK WHERE CLASS_PROPERTY_LINK_ID = {0}",iID);
                cmd.ExecuteNonQuery();
                cmd.CommandText = string.Format("DELETE FROM CLASS_PROPERTY_LINK WHERE  CLASS_PROPERTY_LINK_ID = {0}", iID);
                cmd.ExecuteNonQuery();
                // Deletes every DATA row no longer referenced by any ITEM_PROPERTY_DATA_LINK row,
                // not only those of this link.
                cmd.CommandText = "DELETE FROM DATA WHERE DATA_ID NOT IN (SELECT DISTINCT DATA_ID FROM ITEM_PROPERTY_DATA_LINK)";
                cmd.ExecuteNonQuery();
                b = true;
            }
            catch (Exception ex)
            {
                // m_Items is not changed by this method, even on success.
                Debug.Trace(string.Format("{0}: {1}", ex.Message, cmd.CommandText));
                throw;
            }
            return b;
        }
        #endregion Methods
    }
}
