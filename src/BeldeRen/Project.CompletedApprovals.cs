/*
 * Builds and runs a read-only query that lists who has already signed off on a project for one
 * kind of approval, and returns the rows in a DataSet. The approval type picks a pair made of a
 * role ID and a date column on the user-role link table. The query then unions the current link
 * rows with their history rows, so past sign-offs still appear after a link row changes. Each row
 * carries the user's full name, the approval date and a comments text. Database errors are traced
 * and not rethrown, so callers always get a DataSet back, which may hold no rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// This class implements the methods and properties of Generic Project.
    /// </summary>
    public partial class Project : BaseObject
    {

        /// <summary>
        /// This method is used to get the completed approvals of a project for the given approval type
        /// </summary>
        /// <param name="Approval"></param>
        /// <param name="iProjectID"></param>
        public static DataSet GetCompletedApprovals(ApprovalType Approval, int iProjectID)
        {

            // Created before the query runs so the method can return it even when the fill fails;
            // in that case it comes back with no tables or rows.
            DataSet dsCompletedApprovals = new DataSet();

            // Stays as set here when the approval type matches no case below, so no query for any
            // type is built. Any exception Fill then raises is caught below, and the caller gets
            // the empty DataSet.
            string sSql = "";

            // Every case fills {0} with an integer role ID cast from ProjectRoleMemberType and {1}
            // with the integer project ID. Both values are numbers, so string.Format writes them
            // into the SQL as plain digits. The cases differ only in the role, the date column
            // read as ApprovalDate, the comments column, and, for Moderation and CloseProject, a
            // filter on the award date.
            switch (Approval)
            {
                case ApprovalType.Quote:
                    {
                        // A row counts as a completed approval only when its APPROVE_PUBLICATION
                        // date is set. UNION, not UNION ALL, drops rows that are identical in
                        // name, date and comments across the live and history tables. The
                        // NVARCHAR(MAX) cast gives both branches one comments type that UNION can
                        // compare.
                        sSql = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT  dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_PUBLICATION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_PUBLICATION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}) ORDER BY dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION", (int)ProjectRoleMemberType.Challenge, iProjectID);
                        break;
                    }
                case ApprovalType.Quotation:
                    {
                        // Same shape as the Quote query and reads the same APPROVE_PUBLICATION
                        // column, but filters on the project manager role instead.
                        sSql = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_PUBLICATION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_PUBLICATION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}) ORDER BY dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION", (int)ProjectRoleMemberType.ProjectManager, iProjectID);
                        break;
                    }
                case ApprovalType.Moderation:
                    {
                        // Reads APPROVE_FINANCE for the quality assurance role, but keeps only
                        // dates before the project's AWARDED_DATE. When that date is NULL, the
                        // ISNULL fallback built from Globals.SqlTimeZoneOffset is used in its
                        // place. GROUP BY UserName, Comments with MAX keeps one row per user and
                        // comment, the latest one. Example: dates on day 3 and day 5 with the same
                        // comment and an award on day 10 give one row dated day 5. If no PROJECT
                        // row matches, the subquery yields NULL and no rows pass.
                        sSql = string.Format(@"SELECT UserName, MAX(ApprovalDate) AS ApprovalDate, Comments FROM (SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, 
                    dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT  dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_FINANCE AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_FINANCE IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}))  AS TMPTABLE WHERE ApprovalDate < (SELECT ISNULL(AWARDED_DATE, " + Globals.SqlTimeZoneOffset + ") FROM PROJECT WHERE PROJECT_ID = {1}) GROUP BY UserName, Comments ORDER BY ApprovalDate", (int)ProjectRoleMemberType.QualityAssuranceManager, iProjectID);
                        break;
                    }
                // BidOpening and Award_Approval use the same role but read different columns. BidOpening
                // reads APPROVE_OPENING with COMMENTS, and Award_Approval reads APPROVE_AWARDING
                // with AWARD_APROVAL_COMMENTS.
                case ApprovalType.BidOpening:
                    {
                        // Only rows whose APPROVE_OPENING is set are returned, from both the live
                        // and history link tables, for the project executive role.
                        sSql = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK.APPROVE_OPENING AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_OPENING IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_OPENING AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_OPENING IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}) ORDER BY dbo.USER_PROJECT_ROLE_LINK.APPROVE_OPENING", (int)ProjectRoleMemberType.ProjectExecutive, iProjectID);
                        break;
                    }
                case ApprovalType.Award_Approval:
                    {
                        // AWARD_APROVAL_COMMENTS is read in both UNION branches, so the comments
                        // shown here are separate from the general COMMENTS column.
                        sSql = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK.APPROVE_AWARDING AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.AWARD_APROVAL_COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_AWARDING IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT  dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_AWARDING AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.AWARD_APROVAL_COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_AWARDING IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}) ORDER BY dbo.USER_PROJECT_ROLE_LINK.APPROVE_AWARDING", (int)ProjectRoleMemberType.ProjectExecutive, iProjectID);
                        break;
                    }
                case ApprovalType.CloseProject:
                    {
                        // Reads the same APPROVE_FINANCE column and quality assurance role as
                        // Moderation, with the opposite filter: only dates strictly after
                        // AWARDED_DATE. The two cases together split one column's history at the
                        // award date. There is no ISNULL here, so a NULL award date, or a missing
                        // project row, makes the comparison unknown and returns no rows. Comments
                        // come from AWARD_APROVAL_COMMENTS, and MAX with GROUP BY again keeps the
                        // latest date per user and comment.
                        sSql = string.Format(@"SELECT UserName, MAX(ApprovalDate) AS ApprovalDate, Comments FROM (SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, 
                    dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.AWARD_APROVAL_COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT  dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_FINANCE AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.AWARD_APROVAL_COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_FINANCE IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}))  AS TMPTABLE WHERE ApprovalDate > (SELECT AWARDED_DATE FROM PROJECT WHERE PROJECT_ID = {1})GROUP BY UserName, Comments ORDER BY ApprovalDate
                    ", (int)ProjectRoleMemberType.QualityAssuranceManager, iProjectID);
                        break;
                    }
                case ApprovalType.Content:
                    {
                        // Signed-off content is found through a set APPROVE_CONTENT date under the
                        // Authorization role; comments come from the general COMMENTS column.
                        sSql = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTENT AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTENT IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT  dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_CONTENT AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_CONTENT IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}) ORDER BY dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTENT", (int)ProjectRoleMemberType.Authorization, iProjectID);
                        break;
                    }
                case ApprovalType.BidSubmission:
                    {
                        // Reads APPROVE_BID_SUBMISSION for the executive chairman role.
                        // ExecutiveBidSubmission below reads the same column for another role, so
                        // the role ID alone keeps the two lists apart.
                        sSql = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT  dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_BID_SUBMISSION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_BID_SUBMISSION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}) ORDER BY dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION", (int)ProjectRoleMemberType.ExecutiveChairman, iProjectID);
                        break;
                    }
                case ApprovalType.ExecutiveBidSubmission:
                    {
                        // Same column as BidSubmission but filtered on the executive director
                        // role, so a user holding both roles can appear in both lists.
                        sSql = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})
                    UNION
                    SELECT  dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_BID_SUBMISSION AS ApprovalDate, CAST(dbo.USER_PROJECT_ROLE_LINK_HISTORY.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK_HISTORY ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK_HISTORY.USER_ID
                    WHERE (dbo.USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK_HISTORY.APPROVE_BID_SUBMISSION IS NOT NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK_HISTORY.PROJECT_ID = {1}) ORDER BY dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION", (int)ProjectRoleMemberType.ExecutiveDirector, iProjectID);
                        break;
                    }

            }

            SqlCommand sqlCmd = new SqlCommand(); 
            try
            {
                // The adapter is given a connection string, not an open connection, so it builds
                // its own SqlConnection. Fill opens that connection for the query and closes it
                // again, and the caller has nothing to dispose.
                SqlDataAdapter adap = new SqlDataAdapter(sSql, Globals.ConnectionString);
                // Fill adds one table with the default name "Table" to the DataSet, with columns
                // UserName, ApprovalDate and Comments in that order. Callers read the result by
                // those aliases, so renaming an alias in any query changes the shape they receive.
                adap.Fill(dsCompletedApprovals);
            }
            catch (Exception ex)
            {
                // The exception is logged by message only and not rethrown. A bad connection, a
                // SQL error or a missing query all end with the method returning normally, and the
                // caller cannot tell a failure from a project with no approvals.
                Debug.Trace(ex.Message);
            }

            // The DataSet holds whatever Fill loaded before any failure, and on success it holds
            // one table even when no approvals match.
            return dsCompletedApprovals;
        }


    }
}
