/*
 * Checks whether one user still has an approval to give on one project for a chosen approval type.
 * It runs a COUNT query against USER_PROJECT_ROLE_LINK joined to PROJECT, over a connection opened
 * for this call. The approval type picks the role ID, the approval column that must still be NULL,
 * and the project status and option conditions; any nonzero count means true. For the two payment
 * types, further queries narrow the answer so that only the user first in APPROVAL_ORDER among
 * open finance approvers gets true. Errors are traced and swallowed, so callers get a bool rather
 * than an exception.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;

using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    public partial class Project : BaseObject
    { 
        /// <summary>Determines whether a specific user,has outstanding approval requests related to a specific project,for a slected approval type.</summary>
        public static bool MustApprove(int iUserID, int iProjectID, ApprovalType oApprovalType)
        {
            // Stays false unless a query below sets it, so a failure before the first count yields
            // false.
            bool bMustApprove = false;
            // The command is created outside the try so the finally block can reach its
            // connection. The connection is opened inside the try, so an open failure lands in the
            // catch.
            SqlCommand oCommand = new SqlCommand();
            try
            {
                oCommand.Connection = new SqlConnection();
                oCommand.Connection.ConnectionString = Globals.ConnectionString;
                oCommand.Connection.Open();
                // Used only by the payment-order check further down.
                int iOutstandingApprovals;
                // Every case builds the same query shape. The link row must belong to the project,
                // role and user, and its approval column for this type must still be NULL. It must
                // also be active: STARTING at or before, and ENDING at or after or NULL, the
                // Globals.SqlTimeZoneOffset value formatted into the SQL. Finally, the project
                // must meet a status condition and the case's option flag must equal 1.
                switch (oApprovalType)
                {
                    case ApprovalType.AssignActivityOpening:
                        // Values enter the SQL text by String.Format position: {0} is the project,
                        // {1} this case's role ID literal, {2} the user, and {3} the offset used
                        // for both date bounds. In the text, {3} appears before {2}.
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTRACT_AWARD IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.AA_STATUS = 2) AND (dbo.PROJECT.OPTION15 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 102, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                    case ApprovalType.ProjectStartApproval:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_PROJECT_START IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.PSA_STATUS = 2) AND (dbo.PROJECT.OPTION16 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                      iProjectID, 5, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                    // Checks the same APPROVE_BID_SUBMISSION column as
                    // BidAnalysisEvaluationApproval below. The two differ in role ID, project
                    // status column and option flag.
                    case ApprovalType.BidAnalysisApproval:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.BSA_STATUS = 2) AND (dbo.PROJECT.OPTION14 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 101, iUserID, Globals.SqlTimeZoneOffset);
                        break;
                      
                    case ApprovalType.BidAnalysisEvaluationApproval:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.BSA1_STATUS = 2) AND (dbo.PROJECT.OPTION18 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 103, iUserID, Globals.SqlTimeZoneOffset);
                        break;
                    
                    case ApprovalType.ContractingApproval:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTENT IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.CA_STATUS = 2) AND (dbo.PROJECT.OPTION17 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 100, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                    // Checks the same APPROVE_PUBLICATION column as PublicAnnouncement below. The
                    // two differ in role ID, status column and option flag.
                    case ApprovalType.PurchaseOrder:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.TA_STATUS = 2) AND (dbo.PROJECT.OPTION9 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 6, iUserID, Globals.SqlTimeZoneOffset);
                        break;


                    case ApprovalType.PublicAnnouncement:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.PA_STATUS = 2) AND (dbo.PROJECT.OPTION10 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 11, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                    // Role 3 and APPROVE_FINANCE are also what the payment-order check below
                    // queries. Changing the role here without changing it there would make the two
                    // steps look at different approvers.
                    case ApprovalType.PaymentApproval:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.AFE_STATUS = 2) AND (dbo.PROJECT.OPTION11 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 3, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                    // BidOpening and Awarding use the same role. They differ in the approval
                    // column and in the APPROVAL_STATUS_ID they require.
                    case ApprovalType.BidOpening:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_OPENING IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.APPROVAL_STATUS_ID = 7) AND (dbo.PROJECT.OPTION12 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 4, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                    case ApprovalType.Awarding:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_AWARDING IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.APPROVAL_STATUS_ID = 9) AND (dbo.PROJECT.OPTION13 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 4, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                    // Same role, column and option flag as PaymentApproval. Only the project
                    // condition differs: APPROVAL_STATUS_ID must be above 10 instead of AFE_STATUS
                    // equal to 2.
                    case ApprovalType.PaymentApprovalAfterContractAward:
                        oCommand.CommandText = String.Format(@"SELECT     
COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID) AS OUTSTANDINGAPPROVALS
FROM  dbo.USER_PROJECT_ROLE_LINK INNER JOIN
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID
WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3}) AND (dbo.PROJECT.APPROVAL_STATUS_ID > 10) AND (dbo.PROJECT.OPTION11 = 1) AND (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {2})",
                        iProjectID, 3, iUserID, Globals.SqlTimeZoneOffset);
                        break;

                }
                // ExecuteScalar returns the count, and Convert.ToBoolean maps 0 to false and any
                // other number to true, so two matching rows give the same result as one. If no
                // case matched, CommandText is still empty and the execute call throws, which the
                // catch turns into false.
                bMustApprove = Convert.ToBoolean(oCommand.ExecuteScalar());

                //verify if the approval order is greater than others
                if (bMustApprove)
                {
                    // Only the payment types get the ordering step; for every other type a nonzero
                    // count is the final answer.
                    if ((oApprovalType == ApprovalType.PaymentApproval) || (oApprovalType == ApprovalType.PaymentApprovalAfterContractAward))
                    {
                        // Counts all open finance approvals on the project, regardless of user or
                        // date window, to decide whether there is more than one approver to rank.
                        oCommand.CommandText = String.Format(@"
SELECT COUNT(dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID)
FROM  dbo.USER_PROJECT_ROLE_LINK WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL)", iProjectID, 3);

                        iOutstandingApprovals = Convert.ToInt32(oCommand.ExecuteScalar());
                        // With at most one open row there is nobody to rank against, so the first
                        // result stands.
                        if (iOutstandingApprovals > 1)
                        {
                            // Picks the single active open finance row with the lowest
                            // APPROVAL_ORDER. The columns come back in order: 0 the link ID, 1 and
                            // 2 both USER_ID, 3 APPROVAL_ORDER and 4 APPROVE_FINANCE. Ties in
                            // APPROVAL_ORDER leave the choice of row to the database. If this
                            // date-filtered query finds no row, the earlier true result stands.
                            oCommand.CommandText = String.Format(@"
SELECT TOP 1 dbo.USER_PROJECT_ROLE_LINK.USER_PROJECT_ROLE_LINK_ID, dbo.USER_PROJECT_ROLE_LINK.USER_ID, dbo.USER_PROJECT_ROLE_LINK.USER_ID, dbo.USER_PROJECT_ROLE_LINK.APPROVAL_ORDER, dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE
FROM  dbo.USER_PROJECT_ROLE_LINK WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1})AND 
(dbo.USER_PROJECT_ROLE_LINK.APPROVE_FINANCE IS NULL) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING >= {2}) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL)) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING <= {2}) ORDER BY APPROVAL_ORDER", iProjectID, 3, Globals.SqlTimeZoneOffset);

                            // TOP 1 means the loop body runs at most once. The reader uses the
                            // command's already open connection.
                            SqlDataReader reader = oCommand.ExecuteReader();
                            while (reader.Read())
                            {
                                //if the pa being evaluated relates to a user with an order greater than the current user's order
                                if (reader.GetInt32(1) != iUserID)
                                {
                                    // Example: open rows exist for user 17 with order 1 and user
                                    // 42 with order 2. For user 42 the top row belongs to 17, so
                                    // the result turns false, while a call for user 17 keeps true.
                                    bMustApprove = false;
                                }
                            }
                            // Reached only when reading completes without an exception.
                            reader.Close();
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                // The result is whatever bMustApprove held when the failure happened. It is true
                // if the first count succeeded and only the payment-order step failed.
                Debug.Trace(oException.Message);
            }
            finally
            {
                // Runs on success and on failure, so each call closes the connection it opened.
                oCommand.Connection.Close();
                oCommand = null;
            }
            // True means the user has at least one matching open approval row. For payment types,
            // it also means no other user's row came first in the ordering check.
            return bMustApprove;
        }
    }
}
