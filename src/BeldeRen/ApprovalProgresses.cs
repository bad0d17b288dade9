/*
 * Loads one project's approval entries from the live and history role-link tables into the base
 * collection's item list, one ApprovalProgress per row, and can reduce that list to one entry per
 * role. Both load methods clear the list, open their own connection, run the same UNION query
 * filtered by project (the second also by role) and return how many items were read. The
 * constructor only stores ids, so a load must run before the indexer or ItemByID finds anything.
 * FilterDuplicateRoles works on whatever order the last load produced, so it belongs after a load.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Text;

namespace BeldeRen
{
    /// <summary>
    /// Approval entries for one project, merged from the live and history role-link tables.
    /// </summary>
    public class ApprovalProgresses : BaseCollection
    {
        /// <summary>
        /// The project whose entries the list holds. The constructor sets it, and each load
        /// overwrites it before the query text is built from it.
        /// </summary>
        internal int m_ProjectID;

        /// <summary>
        /// Casts the stored item, so anything other than an ApprovalProgress in m_Items makes this
        /// throw InvalidCastException.
        /// </summary>
        public new ApprovalProgress this[int index]
        {
            get { return (ApprovalProgress)m_Items[index]; }
        }
        /// <summary>
        /// Only casts the base lookup's result. A null from the base stays null after the cast.
        /// </summary>
        public new ApprovalProgress ItemByID(string Name)
        {
            return (ApprovalProgress)base.ItemByID(Name);
        }
        public new ApprovalProgress ItemByID(int ID)
        {
            return (ApprovalProgress)base.ItemByID(ID);
        }

        /// <summary>
        /// Stores ids only and reads nothing from the database.
        /// </summary>
        public ApprovalProgresses(int iUserContextID, int iProjectID)
        {
            m_UserContextID = iUserContextID;
            m_ProjectID = iProjectID;
        }
        /// <summary>
        /// Keeps the first entry per RoleID in the current order and drops later ones. Roles 3, 5,
        /// 3 become 3, 5, with the earlier 3 kept. After a load, the earlier one is the entry that
        /// sorts first by approval dates.
        /// </summary>
        public void FilterDuplicateRoles()
        {
            // The kept entries go into a new list because removing from m_Items while the foreach
            // runs over it would throw.
            ArrayList tempUserApprovalProgress = new ArrayList();
            bool found;
            foreach (ApprovalProgress appItem in m_Items)
            {
                // Reset for each item, so one match does not carry over to the next entry.
                found = false;
                foreach (ApprovalProgress tAppItem in tempUserApprovalProgress)
                {
                    // Only RoleID is compared. Two different users with role 3 count as
                    // duplicates, and the later one is dropped.
                    if (appItem.RoleID == tAppItem.RoleID)
                    {
                        found = true;
                        break;
                    }
                }
                // Each item is checked against every kept entry, so the work grows with the square
                // of the count.
                if (found == false)
                    tempUserApprovalProgress.Add(appItem);
            }
            // m_Items now refers to the new filtered list.
            m_Items.Clear();
            // Clear ran on the old list object, so any other holder of that reference now sees it
            // empty.
            m_Items = tempUserApprovalProgress;
        }
        /// <summary>
        /// Rows qualify when any approval date is set or BY_PASS is 1. UNION also drops rows
        /// identical across both tables. The project filter sits outside the union, so it applies
        /// to both halves. SQL Server sorts NULL dates first in ascending order.
        /// </summary>
        public int LoadApprovalProgress(int iProjectID)
        {
            // Clearing first makes a reload replace the list instead of appending to it.
            Clear();
            m_ProjectID = iProjectID;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                Project project = new Project(iProjectID, "");
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" SELECT * FROM (SELECT DISTINCT [USER_ID] , PROJECT_ID , ROLE_ID ,APPROVE_PUBLICATION, APPROVE_OPENING");
                sbSql.Append(" , APPROVE_AWARDING, APPROVE_FINANCE , BY_PASS , ISNULL(CONVERT(nvarchar(MAX),COMMENTS), '') COMMENTS FROM DBO.USER_PROJECT_ROLE_LINK ");
                sbSql.Append(" WHERE APPROVE_AWARDING IS NOT NULL OR APPROVE_OPENING IS NOT NULL OR APPROVE_PUBLICATION IS NOT NULL");
                sbSql.Append(" OR APPROVE_FINANCE IS NOT NULL OR BY_PASS = 1 UNION SELECT DISTINCT [USER_ID] , PROJECT_ID, ROLE_ID, APPROVE_PUBLICATION,");
                sbSql.Append(" APPROVE_OPENING, APPROVE_AWARDING, APPROVE_FINANCE, BY_PASS ,  ISNULL(CONVERT(nvarchar(MAX),COMMENTS), '') COMMENTS  FROM DBO.USER_PROJECT_ROLE_LINK_HISTORY WHERE");
                sbSql.Append(" APPROVE_OPENING IS NOT NULL OR APPROVE_AWARDING IS NOT NULL OR APPROVE_PUBLICATION IS NOT NULL OR APPROVE_FINANCE IS NOT NULL OR BY_PASS = 1 ");
                // The project id is formatted into the SQL text as an integer. Rows with no
                // finance date sort ahead of dated ones, and ties fall to publication, then
                // opening, then awarding. For one role with finance NULL and finance set, the NULL
                // row comes first and is the one FilterDuplicateRoles keeps.
                sbSql.AppendFormat(" ) APPROVALPROGRESS WHERE PROJECT_ID = {0} ORDER BY APPROVE_FINANCE,APPROVE_PUBLICATION ,APPROVE_OPENING , APPROVE_AWARDING ", m_ProjectID);
                cmd.CommandText = sbSql.ToString();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Reader positions 0 to 8 must match the select column order. A NULL date
                    // column becomes DateTime.MinValue.
                    m_Items.Add(new ApprovalProgress(
                                    0,
                                    dr.GetSqlInt32(0).Value,
                                    dr.GetSqlInt32(1).Value,
                                    dr.GetSqlInt32(2).Value,
                                    dr.IsDBNull(3) ? DateTime.MinValue : dr.GetDateTime(3),
                                    dr.IsDBNull(4) ? DateTime.MinValue : dr.GetDateTime(4),
                                    dr.IsDBNull(5) ? DateTime.MinValue : dr.GetDateTime(5),
                                    dr.IsDBNull(6) ? DateTime.MinValue : dr.GetDateTime(6),
                                    dr.GetSqlBoolean(7).Value,
                                    dr.GetSqlString(8).Value
                                    ));
                }

                dr.Close();

            }
            catch (Exception e)
            {
                // Errors are only traced. The count returned covers the rows read before the
                // failure.
                Debug.Trace(e.Message);
            }
            finally
            {
                // Runs on both success and failure. Closing a connection that never opened does
                // nothing, so a failed Open also ends here.
                cmd.Connection.Close();
                cmd = null;
            }
            // No duplicate filtering is applied, so the count can hold several entries for one
            // role.
            return m_Items.Count;
        }

        /// <summary>
        /// Same query restricted to one role. Duplicate roles are not filtered here either.
        /// </summary>
        public int LoadApprovalProgressByRole(int iProjectID, int iRoleID)
        {
            // As in LoadApprovalProgress, the list is replaced rather than extended.
            Clear();
            m_ProjectID = iProjectID;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                Project project = new Project(iProjectID, "");
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" SELECT * FROM (SELECT DISTINCT [USER_ID] , PROJECT_ID , ROLE_ID ,APPROVE_PUBLICATION, APPROVE_OPENING");
                sbSql.Append(" , APPROVE_AWARDING, APPROVE_FINANCE , BY_PASS , ISNULL(CONVERT(nvarchar(MAX),COMMENTS), '') COMMENTS FROM DBO.USER_PROJECT_ROLE_LINK ");
                sbSql.Append(" WHERE APPROVE_AWARDING IS NOT NULL OR APPROVE_OPENING IS NOT NULL OR APPROVE_PUBLICATION IS NOT NULL");
                sbSql.Append(" OR APPROVE_FINANCE IS NOT NULL OR BY_PASS = 1 UNION SELECT DISTINCT [USER_ID] , PROJECT_ID, ROLE_ID, APPROVE_PUBLICATION,");
                sbSql.Append(" APPROVE_OPENING, APPROVE_AWARDING, APPROVE_FINANCE, BY_PASS ,  ISNULL(CONVERT(nvarchar(MAX),COMMENTS), '') COMMENTS  FROM DBO.USER_PROJECT_ROLE_LINK_HISTORY WHERE");
                sbSql.Append(" APPROVE_OPENING IS NOT NULL OR APPROVE_AWARDING IS NOT NULL OR APPROVE_PUBLICATION IS NOT NULL OR APPROVE_FINANCE IS NOT NULL OR BY_PASS = 1 ");
                // Same UNION as LoadApprovalProgress with one more condition, ROLE_ID, outside the
                // union, so it limits both tables. With role 5, only rows with ROLE_ID 5 for this
                // project come back, in the same date order.
                sbSql.AppendFormat(" ) APPROVALPROGRESS WHERE PROJECT_ID = {0} AND ROLE_ID = {1} ORDER BY APPROVE_FINANCE,APPROVE_PUBLICATION ,APPROVE_OPENING , APPROVE_AWARDING ", m_ProjectID, iRoleID);
                cmd.CommandText = sbSql.ToString();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new ApprovalProgress(
                                    0,
                                    dr.GetSqlInt32(0).Value,
                                    dr.GetSqlInt32(1).Value,
                                    dr.GetSqlInt32(2).Value,
                                    dr.GetSqlDateTime(3).Value,
                                    dr.GetSqlDateTime(4).Value,
                                    dr.GetSqlDateTime(5).Value,
                                    dr.GetSqlDateTime(6).Value,
                                    dr.GetSqlBoolean(7).Value,
                                    dr.GetSqlString(8).Value
                                    ));
                }

                dr.Close();

            }
            catch (Exception e)
            { Debug.Trace(e.Message); }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            // Every row returned shares one role, so this can exceed 1 only when several users or
            // history rows hold that role.
            return m_Items.Count;
        }
    }
}
