/*
 * Static data-access and pricing helpers for a project, keyed by project ID and reaching SQL
 * Server through Globals.ConnectionString. The approval lookup builds one of several
 * near-identical SELECT statements. Each lists users holding one role on the project whose
 * approval column for the chosen stage is still NULL, optionally also gated on status columns of
 * the PROJECT row. Other methods read the project status, add or remove a project language along
 * with copies of its top-level heading names, and sum heading scores. The pricing totals walk
 * priced headings and one vendor's responses, counting accepted options, or included ones when
 * nothing is accepted, in the requested currency. The SQL helpers trace exceptions and swallow
 * them, so callers get defaults such as an empty DataSet, Closed or 0 instead of an error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
namespace BeldeRen
{
    public partial class Project
    {
        /// <summary>
        /// Get a list of users whose approval is still outstanding
        /// </summary>
        /// <param name="Approval">ApprovalType, e.g. publication, finance, opening, award, document, bid</param>
        /// <param name="iProjectID">Current Project ID</param>
        /// <param name="bAnyStatus">true to ignore the project's approval status, false to only get those while the project is "pending"</param>
        public static DataSet GetOutstandingApprovals(ApprovalType Approval, int iProjectID, bool bAnyStatus)
        {
            // Returned even when the query fails or matches nothing; if Fill throws, it holds no
            // tables at all.
            DataSet dSet = new DataSet();
            // Stays empty when Approval matches no case below; Fill then throws on the empty
            // command text, the catch traces it, and an empty DataSet comes back.
            string sQuery = "";

            // With bAnyStatus the WHERE clause checks only the role, the project and the stage's
            // NULL approval column; the PROJECT status columns are not consulted.
            if (bAnyStatus)
            {
                // Every case returns the same three columns (UserName, UserID, Comments), so
                // callers can bind the result without knowing which stage was asked for; a case
                // differs only in role ID ({0}) and approval column.
                switch (Approval)
                {
                    case ApprovalType.PublicationTeamApproval:
                        // With SQL Server's default null concatenation, a NULL FIRSTNAME or
                        // LASTNAME makes UserName NULL. The CAST gives Comments one type in every
                        // branch.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                            , (int)Roles.Vendor, iProjectID);

                        break;

                    case ApprovalType.Opening:
                        // Same approval column as PublicationTeamApproval, but the role is
                        // VendorDocumentAdmin instead of Vendor.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})"
                            , (int)Roles.VendorDocumentAdmin, iProjectID);

                        break;

                    case ApprovalType.Finance:
                        // Finance pairs the EFA role with APPROVE_FINANCE.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                        , (int)Roles.EFA, iProjectID);

                        break;

                    case ApprovalType.Opening2:
                        // Opening2 is the only stage that reads APPROVE_OPENING, for the
                        // TechnicalEvaluator role.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_OPENING IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                        , (int)Roles.TechnicalEvaluator, iProjectID);

                        break;

                    case ApprovalType.Awarding:
                        // In this branch, Awarding and FinancialSupplementaryAFE read AWARD_APROVAL_COMMENTS. The
                        // status-filtered branch reads COMMENTS for both.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.AWARD_APROVAL_COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_AWARDING IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                            , (int)Roles.TechnicalEvaluator, iProjectID);

                        break;

                    case ApprovalType.FinancialSupplementaryAFE:
                        // Shares the role and APPROVE_FINANCE with Finance, so in this branch both
                        // stages return the same users and differ only in the Comments column.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.AWARD_APROVAL_COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                        , (int)Roles.EFA, iProjectID);

                        break;

                    case ApprovalType.Document:
                        // Document approval is tracked in APPROVE_CONTENT for the EA role.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTENT IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                        , (int)Roles.EA, iProjectID);

                        break;

                    case ApprovalType.Bid:
                        // Bid and Bid2 share APPROVE_BID_SUBMISSION and differ only in role, BSA
                        // here and BSA1 in Bid2.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                        , (int)Roles.BSA, iProjectID);

                        break;

                    case ApprovalType.Bid2:
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) "
                        , (int)Roles.BSA1, iProjectID);

                        break;
                }
            }
            else
            {
                // Each stage here adds scalar subqueries on the PROJECT row. If that row is
                // missing, the subqueries yield NULL, every comparison is unknown, and no users
                // are returned.
                switch (Approval)
                {
                    case ApprovalType.PublicationTeamApproval:
                        // Needs TA_STATUS equal to Pending and APPROVAL_STATUS_ID no higher than
                        // the integer value of ProjectStatusType.Active.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})   AND (((SELECT TA_STATUS FROM PROJECT WHERE PROJECT_ID = {1}) = {2}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) <={3}))"
                    , (int)Roles.Vendor, iProjectID, (int)ApprovalStatusType.Pending, (int)ProjectStatusType.Active);

                        break;

                    case ApprovalType.Opening:
                        // Uses PA_STATUS and takes its upper bound for APPROVAL_STATUS_ID from
                        // ProjectStatusType.Completed.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})   AND (((SELECT PA_STATUS FROM PROJECT WHERE PROJECT_ID = {1}) = {2}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) <={3}))"
                            , (int)Roles.VendorDocumentAdmin, iProjectID, (int)ApprovalStatusType.Pending, (int)ProjectStatusType.Completed);

                        break;

                    case ApprovalType.Finance:
                        // Finance accepts either of two AFE_STATUS values, Pending or
                        // PriorApproved, and places no bound on APPROVAL_STATUS_ID.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})  AND (((SELECT AFE_STATUS FROM PROJECT WHERE PROJECT_ID = {1}) = {2})OR((SELECT AFE_STATUS FROM PROJECT WHERE PROJECT_ID = {1}) = {3}))"
                        , (int)Roles.EFA, iProjectID, (int)ApprovalStatusType.Pending, (int)ApprovalStatusType.PriorApproved);

                        break;

                    case ApprovalType.Opening2:
                        // Opening2 needs APPROVAL_STATUS_ID to equal OpeningPending exactly rather
                        // than fall below a bound.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_OPENING IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) ={2})"
                        , (int)Roles.TechnicalEvaluator, iProjectID, (int)ApprovalStatusType.OpeningPending);

                        break;

                    case ApprovalType.Awarding:
                        // Awarding likewise needs an exact match, on AwardEvalPending.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_AWARDING IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) = {2})"
                            , (int)Roles.TechnicalEvaluator, iProjectID, (int)ApprovalStatusType.AwardEvalPending);

                        break;

                    case ApprovalType.FinancialSupplementaryAFE:
                        // This stage has no per-stage status column; it only needs
                        // APPROVAL_STATUS_ID above the literal 10, which is written into the SQL
                        // rather than passed as a format argument.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) > 10)"
                        , (int)Roles.EFA, iProjectID);

                        break;

                    case ApprovalType.Document:
                        // CA_STATUS must be Pending, and the upper bound for APPROVAL_STATUS_ID is
                        // the literal 2 rather than an enum value.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTENT IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})   AND (((SELECT CA_STATUS FROM PROJECT WHERE PROJECT_ID = {1}) = {2}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) <={3}))"
                            , (int)Roles.EA, iProjectID, (int)ApprovalStatusType.Pending, 2);

                        break;

                    case ApprovalType.Bid:
                        // Bid uses BSA_STATUS with the same literal bound of 2.
                        sQuery = String.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})   AND (((SELECT BSA_STATUS FROM PROJECT WHERE PROJECT_ID = {1}) = {2}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) <={3}))"
                            , (int)Roles.BSA, iProjectID, (int)ApprovalStatusType.Pending, 2);

                        break;

                    case ApprovalType.Bid2:
                        // Bid2 differs from Bid only in reading BSA1_STATUS and using the BSA1
                        // role.
                        sQuery = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME AS UserName, dbo.[USER].USER_ID AS UserID, CAST(dbo.USER_PROJECT_ROLE_LINK.COMMENTS AS NVARCHAR(MAX))AS Comments
                    FROM  dbo.[USER] INNER JOIN
                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID
                    WHERE     (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND 
                    (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {1})   AND (((SELECT BSA1_STATUS FROM PROJECT WHERE PROJECT_ID = {1}) = {2}) AND ((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) <={3}))"
                            , (int)Roles.BSA1, iProjectID, (int)ApprovalStatusType.Pending, 2);

                        break;
                }
            }

            SqlCommand cmd = new SqlCommand();
            try
            {
                // Given a connection string, the adapter creates its own connection, and Fill
                // opens and closes it around the query.
                SqlDataAdapter sAdp = new SqlDataAdapter(sQuery, Globals.ConnectionString);
                sAdp.Fill(dSet);
            }
            catch (Exception e)
            {
                // Only the message is traced, so a caller cannot tell a failed query from a stage
                // with no outstanding approvals.
                Debug.Trace(e.Message);
            }

            return dSet;
        }

        /// <summary>
        /// Get the status of a project
        /// </summary>
        /// <param name="iProjectID">ProjectID</param>
        /// <returns>ProjectStatus</returns>
        public static ProjectStatusType GetStatus(int iProjectID)
        {
            // Closed is returned only when the query throws. A project with no row makes
            // ExecuteScalar return null, and Convert.ToInt32(null) gives 0, so the result is then
            // (ProjectStatusType)0.
            ProjectStatusType iReturnVal = ProjectStatusType.Closed;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // ISNULL maps a NULL PROJECT_STATUS_ID to 0 as well, so a missing row and a NULL
                // column give the same result.
                cmd.CommandText = string.Format(@"SELECT ISNULL(PROJECT_STATUS_ID,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                iReturnVal = (ProjectStatusType)Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                // Runs on success and failure alike; closing a connection that never opened does
                // not throw.
                cmd.Connection.Close();
                cmd = null;
            }
            return iReturnVal;
        }

        /// <summary>
        /// Adds Language support to a Project
        /// </summary>
        /// <param name="iProjectID">ProjectID</param>
        /// <param name="iLanguageID">LanguageID</param>
        public static void AddLanguageSupport(int iProjectID, int iLanguageID, int iUserContextID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Counts existing links for this project and language so that repeated calls add
                // nothing.
                cmd.CommandText = string.Format(@"SELECT COUNT(*) FROM PROJECT_LANGUAGE WHERE PROJECT_ID = {0} AND LANGUAGE_ID = {1} "
                    , iProjectID, iLanguageID);

                // Any nonzero count converts to true, so both 1 and 2 existing rows mean the
                // inserts are skipped.
                bool bProjectsExist = System.Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
                if (!bProjectsExist)
                {
                    // The new link row is stored with AVAILABLE 0.
                    cmd.CommandText = string.Format(@"INSERT INTO PROJECT_LANGUAGE (PROJECT_ID, LANGUAGE_ID, AVAILABLE) VALUES ({0}, {1},0)"
                        , iProjectID, iLanguageID);
                    cmd.ExecuteNonQuery();

                    // Seeds each top-level heading (PARENT_ID = 0) with its base NAME as the text
                    // for the new language, stamped with the calling user.
                    // Globals.SqlTimeZoneOffset is joined in as SQL text before string.Format
                    // runs, so any brace in it would be read as a format item. The two inserts
                    // share no transaction: if this one fails, the link row stays, and later calls
                    // skip the copy.
                    cmd.CommandText = string.Format(@"INSERT INTO HEADING_LANGUAGE (HEADING_ID, LANGUAGE_ID, NAME, UPDATE_USER_ID, UPDATE_DATE) SELECT HEADING_ID, {0} AS LANGUAGE_ID, NAME, {1} AS UPDATE_USER_ID, " + Globals.SqlTimeZoneOffset + " AS UPDATE_DATE FROM HEADING WHERE PROJECT_ID = {2} AND PARENT_ID = 0", iLanguageID, iUserContextID, iProjectID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                // The connection is closed whether the inserts ran, were skipped or threw.
                cmd.Connection.Close();
                cmd = null;
            }
        }

        /// <summary>
        /// Removes Language support from a Project.  Also removes Header Translations for this
        /// language
        /// </summary>
        /// <param name="iProjectID">ProjectID</param>
        /// <param name="iLanguageID">LanguageID</param>
        public static void RemoveLanguageSupport(int iProjectID, int iLanguageID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Removes the link first, then the top-level heading texts that AddLanguageSupport
                // seeds; texts for child headings in this language are left alone. Deleting zero
                // rows is harmless, so calling this for an unsupported language does nothing.
                cmd.CommandText = string.Format(@"DELETE FROM PROJECT_LANGUAGE WHERE PROJECT_ID = {0} AND LANGUAGE_ID = {1}", iProjectID, iLanguageID);
                cmd.ExecuteNonQuery();
                cmd.CommandText = string.Format(@"DELETE FROM HEADING_LANGUAGE WHERE HEADING_ID IN (SELECT HEADING_ID FROM HEADING WHERE PROJECT_ID = {0} AND PARENT_ID = 0) AND LANGUAGE_ID = {1}", iProjectID, iLanguageID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // An exception after the first DELETE leaves the link removed while the heading
                // texts remain.
                Debug.Trace(e.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
        }

        /// <summary>
        /// Gets the total Commercial Score
        /// </summary>
        /// <returns>Score</returns>
        public static int GetTotalAvailableCommercialScore(int iProjectID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Sums POINTS over every heading of the project, not only top-level ones; ISNULL
                // turns the NULL that SUM gives over no rows into 0.
                cmd.CommandText = string.Format(@"SELECT ISNULL(SUM(POINTS), 0) FROM HEADING WHERE PROJECT_ID = {0}", iProjectID);
                // The unboxing cast only succeeds if the scalar comes back as an Int32; otherwise
                // the InvalidCastException is caught and 0 is returned. The finally block still
                // runs after this return.
                return (int)cmd.ExecuteScalar();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            // Reached only after an exception, so a failure and a project with no scored headings
            // both read as 0.
            return 0;
        }

        /// <summary>
        /// Gets the total Technical Score
        /// </summary>
        /// <returns>Score</returns>
        public static int GetTotalAvailableTechnicalScore(int iProjectID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Same shape as the commercial score but sums T_MAX, with the same ISNULL default
                // and the same Int32 cast requirement.
                cmd.CommandText = string.Format(@"SELECT ISNULL(SUM(T_MAX), 0) FROM HEADING WHERE PROJECT_ID = {0}", iProjectID);
                return (int)cmd.ExecuteScalar();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            // As with the commercial score, 0 here means either no headings or a failure.
            return 0;
        }

        /// <summary>
        /// Get the Extended Cost Total
        /// </summary>
        public static decimal GetPricingExtraTotal(int iProjectID, int iVendorID, int iUserContextID)
        {
            // Each document's extended cost is fetched by its own call to Document, so the total
            // costs one lookup per document. A project with no documents yields 0.
            Documents SubDocs = new Documents(iProjectID, iUserContextID, true);

            decimal dReturnVal = new decimal(0);
            foreach (Document SubDoc in SubDocs)
            {
                // Documents contribute in collection order; decimal addition keeps the sum exact
                // for these amounts.
                dReturnVal += Document.GetPricingExtendedCost(SubDoc.ID, iVendorID, iUserContextID);
            }
            return dReturnVal;
        }

        /// <summary>
        /// Get the Vendor Cost Total
        /// </summary>
        public static decimal GetPricingVendorTotal(int iProjectID, int iVendorID, int iUserContextID)
        {
            // Built the same way as in GetPricingExtraTotal; only the per-document cost method
            // differs.
            Documents SubDocs = new Documents(iProjectID, iUserContextID, true);

            decimal dReturnVal = new decimal(0);
            foreach (Document SubDoc in SubDocs)
            {
                // Sums the vendor cost that Document reports for each document, for this vendor.
                dReturnVal += Document.GetPricingVendorCost(SubDoc.ID, iVendorID, iUserContextID);
            }
            return dReturnVal;
        }

        /// <summary>
        /// Get the EFA Total
        /// </summary>
        public static decimal GetPricingEFATotal(int iProjectID, int iVendorID,
            bool bIncludedOptionsOnly, int iCurrencyID, int iUserContextID, bool bCalculated)
        {
            // Only headings loaded by LoadAllHeadingsWithPricing take part; each one is priced on
            // its own and the results are added.
            Headings SubHeadings = new Headings();
            SubHeadings.LoadAllHeadingsWithPricing(iProjectID);

            decimal dReturnVal = new decimal(0);

            foreach (Heading SubHeading in SubHeadings)
            {
                // Reset per heading, so an accepted option under one heading does not affect how
                // another heading is counted.
                bool bAcceptedOption = false;
                Responses SubResponses = new Responses(iProjectID, SubHeading.ID, iVendorID, true, 1);
                // First pass: finds whether any response under this heading has Accept above 0,
                // stopping at the first one found.
                foreach (Response PriceResponse in SubResponses)
                {
                    if (PriceResponse.Accept > 0)
                    {
                        bAcceptedOption = true;
                        break;
                    }
                }

                // Second pass: a response counts if it is accepted, or if nothing under the
                // heading is accepted and it is marked Include. Either way the heading's Exclude
                // must be 0 or this vendor's ID. Example: A (Include, Price 100, Units 2) and B
                // (Accept 1, Price 50, Units 3) give 150, since only B counts; if B were not
                // accepted, A would give 200.
                foreach (Response PriceResponse in SubResponses)
                {
                    decimal Multiplier = new decimal(1);
                    // When bCalculated is set, each line is scaled by its own EvaluateFactor; for
                    // example, B above with factor 1.2 adds 50 × 3 × 1.2 = 180.
                    if (bCalculated)
                        Multiplier = PriceResponse.EvaluateFactor;
                    if ((PriceResponse.Accept > 0 && (SubHeading.Exclude == 0 || SubHeading.Exclude == iVendorID)) ||
                         (!bAcceptedOption && PriceResponse.Include && (SubHeading.Exclude == 0 || SubHeading.Exclude == iVendorID)))
                    {
                        // If the requested currency is the project's currency, every counted
                        // response adds its Price. Otherwise only responses quoted in that
                        // currency add their ForeignCurrencyComponent, and the rest add nothing.
                        // The project currency is looked up again for each counted response.
                        if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                            dReturnVal += PriceResponse.Price * PriceResponse.Units * Multiplier;
                        else if (PriceResponse.CurrencyID == iCurrencyID)
                            dReturnVal += PriceResponse.ForeignCurrencyComponent * PriceResponse.Units * Multiplier;
                    }
                }
            }
            // Returns 0 when there are no priced headings, no responses, or nothing in the
            // requested currency.
            return dReturnVal;
        }

        /// <summary>
        /// Get the Total without evaluation factor
        /// </summary>
        public static decimal GetPricingTotalWithoutEF(int iProjectID, int iVendorID,
            bool bIncludedOptionsOnly, int iCurrencyID, int iUserContextID)
        {
            // Walks the same headings as GetPricingEFATotal and counts the same responses.
            Headings SubHeadings = new Headings();
            SubHeadings.LoadAllHeadingsWithPricing(iProjectID);

            decimal dReturnVal = new decimal(0);

            foreach (Heading SubHeading in SubHeadings)
            {
                bool bAcceptedOption = false;
                // Responses are loaded per heading with the same arguments as in the other totals,
                // so the three totals see the same lines.
                Responses SubResponses = new Responses(iProjectID, SubHeading.ID, iVendorID, true, 1);
                foreach (Response PriceResponse in SubResponses)
                {
                    if (PriceResponse.Accept > 0)
                    {
                        bAcceptedOption = true;
                        break;
                    }
                }

                foreach (Response PriceResponse in SubResponses)
                {
                    // Same selection rule as in GetPricingEFATotal: accepted options win, included
                    // ones count only when nothing is accepted, subject to the heading's Exclude.
                    if ((PriceResponse.Accept > 0 && (SubHeading.Exclude == 0 || SubHeading.Exclude == iVendorID)) ||
                         (!bAcceptedOption && PriceResponse.Include && (SubHeading.Exclude == 0 || SubHeading.Exclude == iVendorID)))
                    {
                        // Same currency rule as the other totals, but lines are never scaled, so
                        // this equals GetPricingEFATotal called with bCalculated false.
                        if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                            dReturnVal += PriceResponse.Price * PriceResponse.Units;
                        else if (PriceResponse.CurrencyID == iCurrencyID)
                            dReturnVal += PriceResponse.ForeignCurrencyComponent * PriceResponse.Units;
                    }
                }
            }
            return dReturnVal;
        }

        /// <summary>
        /// Get the Total
        /// </summary>
        public static decimal GetPricingTotal(int iProjectID, int iVendorID,
            bool bIncludedOptionsOnly, int iCurrencyID, int iUserContextID)
        {
            Headings SubHeadings = new Headings();
            SubHeadings.LoadAllHeadingsWithPricing(iProjectID);

            decimal dReturnVal = new decimal(0);
            // Unlike GetPricingEFATotal, this method decides for itself whether to apply
            // evaluation factors.
            bool bCalculated = false;
            User u = new User(iUserContextID, "");
            // Factors apply only when Globals.PriceEvaluationFactor is on and the calling user is
            // not a vendor, so a vendor sees the same figure as GetPricingTotalWithoutEF.
            if ((Globals.PriceEvaluationFactor) && (!u.isVendor))
                bCalculated = true;

            foreach (Heading SubHeading in SubHeadings)
            {
                bool bAcceptedOption = false;
                // Loaded per heading as in the other totals, so an empty heading adds nothing.
                Responses SubResponses = new Responses(iProjectID, SubHeading.ID, iVendorID, true, 1);
                foreach (Response PriceResponse in SubResponses)
                {
                    if (PriceResponse.Accept > 0)
                    {
                        bAcceptedOption = true;
                        break;
                    }
                }

                foreach (Response PriceResponse in SubResponses)
                {
                    decimal Multiplier = new decimal(1);
                    if (bCalculated)
                        Multiplier = PriceResponse.EvaluateFactor;
                    // Same selection rule as the other totals; only the multiplier decided above
                    // differs.
                    if ((PriceResponse.Accept > 0 && (SubHeading.Exclude == 0 || SubHeading.Exclude == iVendorID)) ||
                         (!bAcceptedOption && PriceResponse.Include && (SubHeading.Exclude == 0 || SubHeading.Exclude == iVendorID)))
                    {
                        // Currency handling matches the other totals: the project currency uses
                        // Price, a foreign currency uses ForeignCurrencyComponent only on
                        // responses quoted in it.
                        if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                            dReturnVal += PriceResponse.Price * PriceResponse.Units * Multiplier;
                        else if (PriceResponse.CurrencyID == iCurrencyID)
                            dReturnVal += PriceResponse.ForeignCurrencyComponent * PriceResponse.Units * Multiplier;
                    }
                }
            }
            // The result is in the requested currency and is not converted between currencies.
            return dReturnVal;
        }
    }
}
