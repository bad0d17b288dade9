using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen {
    public class RuleGroups : BaseCollection {
        public int m_HeadingID;
        public int m_ProjectID;
        public int m_ParentID;
        public new RuleGroup this[int index] {
            get { return (RuleGroup)m_Items[index]; }
        }
        public new RuleGroup ItemByID(string Name) {
            return (RuleGroup)base.ItemByID(Name);
        }
        public new RuleGroup ItemByID(int ID) {
            return (RuleGroup)base.ItemByID(ID);
        }
        /// <summary>
        /// Heading and parent are fixed here and decide which groups Load returns and where Add
        /// inserts.
        /// </summary>
        public RuleGroups(int iUserContextID, int iHeadingID, int iParentID, bool Preload) : 
            base(iUserContextID) {
            m_HeadingID = iHeadingID;
            m_ParentID = iParentID;
            if (Preload)
                Load();
        }

        /// <summary>
        /// The localized default name has its quotes doubled, so a name containing ' stays one SQL
        /// literal. The new ID is the insert's identity. Errors are rethrown with the SQL
        /// text as the message.
        /// </summary>
        public RuleGroup Add() {
            //
            //	insert a new item into the database 
            //	use this when the object is being created
            //
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            try {
                cmd.CommandText = "INSERT INTO FAILURESET_GROUP (NAME, HEADING_ID, PARENT_ID) VALUES ('" + Globals.GetBasePageString("ParagraphGroup.New").Replace("'", "''") + "', {0}, {1})";
                cmd.CommandText = string.Format(cmd.CommandText, m_HeadingID, m_ParentID);
                cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                RuleGroup rg = new RuleGroup(iID, base.ContextUserID);
                m_Items.Add(rg);
            }
            catch (Exception ex) {
                throw new Exception(cmd.CommandText, ex);
            }
            conn.Close();
            cmd = null;
            conn = null;
            if (m_Items.Count > 0)
                return (RuleGroup)m_Items[m_Items.Count - 1];
            else
                return null; ;
        }
        /// <summary>
        /// Deletes only after isRemovable agrees, and reloads the list after a successful delete. A
        /// group that is not removable gives false with no status message.
        /// </summary>
        public bool Remove(int iRuleGroupID) {
            bool retVal = false;
            if (isRemovable(iRuleGroupID)) {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                conn.Open();

                try {
                    cmd.CommandText = "DELETE FROM FAILURESET_GROUP WHERE(FAILURESET_GROUP_ID = "
                        + iRuleGroupID.ToString() + ")";
                    int iRows = cmd.ExecuteNonQuery();
                    // Any count other than one leaves the list unchanged and reports failure
                    // through m_StatusMessage.
                    if (iRows == 1) {
                        Load();
                        retVal = true;
                    }
                    else
                        m_StatusMessage = "Could not remove Group.";
                }
                catch (Exception ex) {
                    throw new Exception(cmd.CommandText, ex);
                }
                conn.Close();
                cmd = null;
                conn = null;
            }
            else
                return false;

            return retVal;
        }
        /// <summary>
        /// A group is removable only when no FAILURESET row points to it and no group has it as
        /// parent. The child query runs only when the first count is zero. A group with no
        /// paragraphs but two child groups gives false.
        /// </summary>
        public bool isRemovable(int iRuleGroupID) {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();

            bool retVal = false;
            int iNumParagraphs = 0;
            try {
                cmd.CommandText = string.Format("SELECT COUNT(FAILURESET_GROUP_ID) FROM FAILURESET  WHERE FAILURESET_GROUP_ID = {0}", iRuleGroupID);
                iNumParagraphs = Convert.ToInt32(cmd.ExecuteScalar());
                if (iNumParagraphs == 0) {
                    cmd.CommandText = string.Format("SELECT COUNT(FAILURESET_GROUP_ID) FROM FAILURESET_GROUP WHERE PARENT_ID = {0}", iRuleGroupID);
                    if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                        retVal = true;
                }
            }
            catch (Exception ex) {
                throw new Exception(cmd.CommandText, ex);
            }

            conn.Close();
            cmd = null;
            conn = null;

            return retVal;
        }

        /// <summary>
        //	load or reload the object from the database
        //	you will get the latest version o the object
        //</summary>
        public int Load() {
            //	clear existing item list from memory
            base.Clear();

            //	load data from the database
            SqlCommand cmd = new SqlCommand();
            // Errors are rethrown with the query text as the message, after finally has closed the
            // connection.
            try {
                //	open the connection
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                //	build the sql select query
                cmd.CommandText = string.Format(
                    "SELECT TOP 100 PERCENT FAILURESET_GROUP_ID FROM FAILURESET_GROUP WHERE HEADING_ID = {0} AND PARENT_ID = {1}",
                    m_HeadingID,
                    m_ParentID);

                //	create the datareader
                SqlDataReader myReader = cmd.ExecuteReader();

                //	iterate through the records
                while (myReader.Read()) {

                    //	add a new of this object into the memory
                    //	get the required parameters and fill them in
                    m_Items.Add(new RuleGroup(
                        (int)myReader.GetSqlInt32(0),
                        base.ContextUserID));
                }

                //	remember to close the reader
                myReader.Close();
            }
            catch (Exception ex) {
                throw new Exception(cmd.CommandText, ex);
            }
            finally {
                cmd.Connection.Close();
                cmd = null;
            }
            //	return the number of items loaded
            return m_Items.Count;
        }
    }
}
