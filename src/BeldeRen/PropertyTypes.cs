/*
 * Keeps an in-memory list of PROPERTY_TYPE rows and changes the table. Load replaces the list with
 * every row. Add inserts a row with a fixed default name and appends it. Remove deletes a row only
 * when no PROPERTY row uses it, and then empties the list. The public Add and Remove each open
 * their own connection and serializable transaction. The internal overloads take a command that is
 * already bound to an open connection and transaction, so a caller can run them inside a larger
 * transaction.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen {
    public class PropertyTypes : BaseCollection {
        /// <summary>
        /// Hides the base indexer so callers get a PropertyType without casting.
        /// </summary>
        public new PropertyType this[int index] {
            get { return (PropertyType)m_Items[index]; }
        }
        public new PropertyType ItemByID(string Name) {
            return (PropertyType)base.ItemByID(Name);
        }
        public new PropertyType ItemByID(int ID) {
            return (PropertyType)base.ItemByID(ID);
        }
        public PropertyTypes() {
        }
        /// <summary>
        /// When Preload is false the list stays empty until Load is called.
        /// </summary>
        public PropertyTypes(int iContextUserID, bool Preload) : base(iContextUserID) {
            if (Preload)
                Load();
        }
        public int Load() {
            //	clear existing item list from memory
            base.Clear();
            //	load data from the database
            SqlCommand cmd = new SqlCommand();
            // The list is cleared before this block, so after a failure it holds only the rows
            // read before the error.
            try {
                //	open the connection
                cmd.Connection = new SqlConnection(Globals.ConnectionString);
                cmd.Connection.Open();
                //	build the sql select query
                cmd.CommandText = "SELECT TOP 100 PERCENT PROPERTY_TYPE_ID, NAME FROM PROPERTY_TYPE";
                //	create the datareader
                SqlDataReader myReader = cmd.ExecuteReader();
                //	iterate through the records
                while (myReader.Read()) {
                    //	add a new of this object into the memory
                    //	get the required parameters and fill them in
                    m_Items.Add(new PropertyType((int)myReader.GetSqlInt32(0), myReader.GetString(1)));
                }
                //	remember to close the reader
                myReader.Close();
            } catch (Exception ex) {
                // The error is traced and not rethrown. A failed load returns the count read so
                // far, which may be 0.
                Debug.Trace(ex.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }
            //	return the number of items loaded
            return m_Items.Count;
        }
        /// <summary>
        /// The insert and the ID read share one serializable transaction. When Add(cmd) fails, its
        /// error is swallowed here and null is returned, with the message left in m_StatusMessage.
        /// </summary>
        public PropertyType Add() {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            // Serializable isolation keeps the insert and the identity read together inside one
            // transaction.
            SqlTransaction aTran = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
            cmd.Transaction = aTran;
            PropertyType ppType = null;
            try {
                ppType = Add(cmd);
                // When Add(cmd) throws, Commit is skipped, so the uncommitted insert is not kept
                // once the connection closes.
                aTran.Commit();
            } catch {
            }
            cmd.Connection.Close();
            cmd.Dispose();
            return ppType;
        }
        /// <summary>
        /// The cmd must already have an open connection and, if one is wanted, a transaction. The
        /// identity read only works on the same connection as the insert.
        /// </summary>
        internal PropertyType Add(SqlCommand cmd) {
            //	insert a new item into the database 
            //	use this when the object is being created
            //
            try {
                cmd.CommandText = "INSERT INTO PROPERTY_TYPE (NAME) " +
                    "VALUES ('A New Property Type')";
                cmd.ExecuteNonQuery();
                // @@IDENTITY returns the last identity value generated on this connection, which
                // here is the new row's ID.
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                PropertyType oPropertyType = new PropertyType(iID, "A New Property Type");
                m_Items.Add(oPropertyType);
            } catch (Exception ex) {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                // The failing SQL is recorded with the message before the error is rethrown to the
                // caller.
                throw;
            }

            // The item just appended is the last one, so this returns the new PropertyType.
            if (m_Items.Count > 0)
                return (PropertyType)m_Items[m_Items.Count - 1];
            else
                return null;
        }
        public bool Remove(int iID) {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            SqlTransaction aTran = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
            cmd.Transaction = aTran;
            // Commits only when the row was actually deleted. A blocked or missed delete is rolled
            // back.
            bool retVal = Remove(iID, cmd);
            if (retVal)
                cmd.Transaction.Commit();
            else
                cmd.Transaction.Rollback();
            cmd.Connection.Close();
            cmd.Dispose();
            return retVal;
        }
        internal bool Remove(int iID, SqlCommand cmd) {
            bool retVal = false;
            try {
                // Counts the PROPERTY rows that use this type. Any count of 1 or more blocks the
                // delete.
                cmd.CommandText = string.Format("SELECT COUNT(PROPERTY_TYPE_ID) FROM PROPERTY WHERE PROPERTY_TYPE_ID = {0}", iID);
                int iNumProps = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                if (iNumProps < 1) {
                    cmd.CommandText = string.Format("DELETE FROM PROPERTY_TYPE WHERE PROPERTY_TYPE_ID = {0}", iID);
                    int iRows = cmd.ExecuteNonQuery();
                    // Exactly one row must be deleted. The in-memory list is then emptied rather
                    // than updated, so Load must be called again to see the remaining types.
                    if (iRows == 1) {
                        retVal = true;
                        base.Clear();
                    } else {
                        m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
                    }
                } else {
                    // A type still in use gets the same status text as a delete that matched no
                    // row.
                    m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
                }

            } catch (Exception ex) {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                throw;
            }
            return retVal;
        }
    }
}
