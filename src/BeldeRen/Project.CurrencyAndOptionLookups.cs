/*
 * Adds vendor completion percentages, approval-stage statuses, currency details and per-project
 * option flags to the partial Project class, each answered straight from the database. Simple
 * properties read or write one PROJECT column through the inherited GetIntProperty,
 * GetStringProperty, GetDecimalProperty and UpdateField helpers, or follow a stored id such as
 * CurrencyID or VendorUnitID into another table. CompletedPercentage and the approval-status
 * properties each open their own SqlConnection from Globals.ConnectionString, run counting queries
 * built with string.Format, and map the counts to a number or a status value. The static GetOption
 * methods do the same for one OPTION column of the project id they are given. None of these
 * members keeps a field of its own between calls.
 */
using System;
using System.Data.SqlClient;
using BeldeRen;
using BeldeRen.BaseClasses;
using System.ComponentModel;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// This class represents all the properties and methods of a given project,
    /// including Project-specific settings, project approval, access to project
    /// documents and headings.
    /// </summary>
#pragma warning disable 1591
    public partial class Project : BaseObject
    {
        /// <summary>
        /// Returns the share, from 0 to 100, of required heading submissions that the vendor's unit
        /// has fully answered, summed over every project document the vendor may view. It returns 0
        /// when nothing is required, when the counts fail the final guard, or when an error stops
        /// the loop before any required heading is counted.
        /// </summary>
        public int CompletedPercentage(int VendorUserID)
        {
            int TotalSubmissions = 0;
            {
                // One command and one open connection serve both queries for every document in the
                // loop. Each query replaces CommandText before it runs.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                // The connection is opened before the try, so a failure to connect propagates to
                // the caller instead of yielding 0.
                cmd.Connection.Open();

                // Outstanding is counted per document with the same heading filter as the total,
                // so both sums cover the same headings.
                int SubmissionsOutstanding = 0;
                // Calculate percentage completed
                try
                {
                    // The documents are loaded for this project and this vendor user. Documents
                    // the vendor lacks vendorView permission on are then skipped and add nothing
                    // to either sum.
                    Documents docs = new Documents(this.ID, VendorUserID, true);
                    foreach (Document doc in docs)
                    {
                        // If Vendor can't view the document, skip the rest and continue
                        if (!RoleManager.IsEnable(VendorUserID, doc.ID, Permisson.vendorView))
                            continue;

                        // Calculate the number of submissions required
                        cmd.CommandText =
                            string.Format(@" 
                         DECLARE @HEADING_ID1 INT;
                         DECLARE @TOTALSUBMISSION INT;
                         SET @TOTALSUBMISSION = 0;
                         DECLARE SELECTCURSOR CURSOR FOR
                         SELECT HEADING_ID FROM HEADING WHERE ((ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1) OR
                           (ISNULL(RESPONSE_REQUIRED,0) = 1) OR
                           (ISNULL(VENDOR_PRICE_REQ,0) = 1) OR
                           ((ISNULL(REQ_DATE_SHOW,0) = 1)AND ((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0) <> 0))) OR
                           ((ISNULL(REQ_COM_DATE_SHOW,0) = 1)AND ((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS,0) <> 0))))
                           AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))
                         OPEN SELECTCURSOR;
                         FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                         WHILE @@FETCH_STATUS = 0
                             BEGIN
                                SET @TOTALSUBMISSION = @TOTALSUBMISSION + 1;
                                FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                             END;
                         CLOSE SELECTCURSOR;
                         DEALLOCATE SELECTCURSOR;
                        SELECT @TOTALSUBMISSION", doc.ID);
                        // This T-SQL counts the headings under the document, found through
                        // GetSubHeadings, that require at least one of these: a compliance
                        // selection, a text response, a vendor price, a shown required date with a
                        // date or day count, or a shown required completion date with a date or
                        // day count.
                        TotalSubmissions += Convert.ToInt32(cmd.ExecuteScalar());

                        // Calculate the number of outstanding submissions
                        cmd.CommandText =
                            string.Format(@" 
                         DECLARE @HEADING_ID1 INT;
                         DECLARE @OUTSTANDING INT;
                         SET @OUTSTANDING = 0;
                         DECLARE @INCOMPLETE INT;
                         DECLARE @vendor_unit_id INT;
                         SET @vendor_unit_id = {1};
                         DECLARE SELECTCURSOR CURSOR FOR
                         SELECT HEADING_ID FROM HEADING WHERE ((ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1) OR
                           (ISNULL(RESPONSE_REQUIRED,0) = 1) OR
                           (ISNULL(VENDOR_PRICE_REQ,0) = 1) OR
                           ((ISNULL(REQ_DATE_SHOW,0) = 1)AND ((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0) <> 0))) OR
                           ((ISNULL(REQ_COM_DATE_SHOW,0) = 1)AND ((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS,0) <> 0))))
                           AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))
                         OPEN SELECTCURSOR;
                         FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                         WHILE @@FETCH_STATUS = 0
                         BEGIN
                          IF(SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) AS PARAGRAPHLINK_COUNT
                           FROM  dbo.PARAGRAPH_HEADING_LINK
                           WHERE (HEADING_ID = @HEADING_ID1)) > 0
                           BEGIN
                            IF(SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id) = 0
                             BEGIN
                              SET @OUTSTANDING = @OUTSTANDING + 1;
                             END
                            ELSE
                             BEGIN
	                          SET @INCOMPLETE = 0;
                              -- There are submissions, but are they all complete?
                              SET @INCOMPLETE = @INCOMPLETE + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                               INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                               WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                               ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1 AND COMPLIANCE_ID IS NULL);

                              SET @INCOMPLETE = @INCOMPLETE + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                               INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                               WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                               ISNULL(RESPONSE_REQUIRED,0) = 1 AND LEN([TEXT]) = 0);

                              SET @INCOMPLETE = @INCOMPLETE + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                               INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                               WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                               ISNULL(VENDOR_PRICE_REQ,0) = 1 AND ISNULL(UNIT,0)> 0 AND ISNULL(PRICE,0) < 1 AND
                               ((ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 0) OR (ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1 AND ISNULL(COMPLIANCE_ID,0) < 2)));

                              SET @INCOMPLETE = @INCOMPLETE + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                               INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                               WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                               ((ISNULL(REQ_DATE_SHOW,0) = 1)AND ((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0) <> 0))) AND
                               ((PROM_DATE IS NULL)AND(ISNULL(PROM_DATE_DAYS,0)=0)));
                             
                              SET @INCOMPLETE = @INCOMPLETE + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                               INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                               WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                               ((ISNULL(REQ_COM_DATE_SHOW,0) = 1)AND ((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS,0) <> 0))) AND
                               ((PROM_COM_DATE IS NULL)AND(ISNULL(PROM_COM_DATE_DAYS,0)=0)));
                        	   
	                        IF (@INCOMPLETE > 0)
		                        SET @OUTSTANDING = @OUTSTANDING + 1

                             END
                           END
                          FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                         END;
                         CLOSE SELECTCURSOR;
                         DEALLOCATE SELECTCURSOR;
                         SELECT @OUTSTANDING AS OUTSTANDING;", doc.ID, User.GetUnitID(VendorUserID));
                        // For each required heading that has at least one PARAGRAPH_HEADING_LINK
                        // row, the query adds one when the vendor's unit has no RESPONSE for it.
                        // When responses exist, it also adds one if any of five checks finds an
                        // incomplete response. The checks are: compliance required but
                        // COMPLIANCE_ID null; response required but TEXT of length 0, which a NULL
                        // TEXT does not match because LEN gives NULL; a price required with UNIT
                        // above 0 and PRICE below 1 under the compliance condition; a shown
                        // required date with no promised date or days; and the same for completion
                        // dates. Required headings with no paragraph link count toward the total
                        // but never as outstanding. Responses are matched by
                        // User.GetUnitID(VendorUserID), not by the user id.
                        SubmissionsOutstanding += Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch
                { }
                finally
                {
                    // The connection is closed on both the normal and the exception path, once the
                    // loop finishes.
                    cmd.Connection.Close();
                    cmd = null;
                }
                // The guard keeps the result within 0 to 100. For example, 8 required and 3
                // outstanding gives (8 - 3) / 8 * 100 = 62.5. Convert.ToInt32 rounds halves to
                // even, so that returns 62, while 3 required and 1 outstanding gives 66.67, which
                // returns 67.
                if ((TotalSubmissions > 0) && (SubmissionsOutstanding <= TotalSubmissions))
                    return Convert.ToInt32((Convert.ToDouble(TotalSubmissions) - Convert.ToDouble(SubmissionsOutstanding)) / Convert.ToDouble(TotalSubmissions) * 100);
            }
            // Reached when no required headings were counted or outstanding exceeded the total.
            return 0;
        }
        #region Properties

        /// <summary>
        /// The unit that a vendor has been awarded this project to (0 for none)
        /// </summary>
        [Browsable(false)]
        public string VendorUnitName
        {
            // Returns null rather than a name when VendorUnitID is 0 or negative. Otherwise it
            // asks for NAME from UNIT keyed by that id.
            get
            {
                if (this.VendorUnitID > 0)
                    return GetStringProperty("NAME", "UNIT", VendorUnitID);
                return null;
            }
        }

        /// <summary>
        /// The unit that a vendor has been awarded this project to (0 for none)
        /// </summary>
        [Browsable(false)]
        public int VendorUnitID
        {
            // Reads VENDOR_UNIT_ID from this project's row. The setter writes the column straight
            // through UpdateField, with no check of the value.
            get { return GetIntProperty("VENDOR_UNIT_ID", "PROJECT"); }
            set { UpdateField("VENDOR_UNIT_ID", "PROJECT", value); }
        }

        /// <summary>
        /// Project type id.
        /// (1 for Supply only, 2 for Supply and Installation, 3 for Installation only)
        /// </summary>
        [Browsable(false)]
        public int ProjectTypeID
        {
            // The setter stores any integer. The 1 to 3 meanings listed above are not checked
            // here.
            get { return GetIntProperty("PROJECT_TYPE_ID", "PROJECT"); }
            set { UpdateField("PROJECT_TYPE_ID", "PROJECT", value); }
        }

        /// <summary>
        /// The user id of the user that created this project
        /// </summary>
        [Browsable(false)]
        public int CreatorID
        { get { return GetIntProperty("USER_ID", "PROJECT"); } }

        /// <summary>
        /// The name of the user that created this project
        /// </summary>
        public string CreatorName
        {
            // Reads the first and last name of the user with CreatorID. The two are always joined
            // with one space, so an empty first name leaves a leading space.
            get
            {
                string firstname = GetStringProperty("FIRSTNAME", "USER", CreatorID);
                string lastname = GetStringProperty("LASTNAME", "USER", CreatorID);
                return firstname + " " + lastname;
            }
        }

        /// <summary>
        /// The date the project was created formatteed for display
        /// </summary>
        [Browsable(false)]
        public string CreatedDateString
        {
            // Formats CREATE_DATE as a two-digit day, abbreviated month name and four-digit year.
            // The month name comes from the current thread culture.
            get { return GetDateProperty("CREATE_DATE", "PROJECT").ToString("dd MMM yyyy"); }
        }

        /// <summary>
        /// Maps the count of this project's ROLE_ID 4 links with a nonzero APPROVE_OPENING to New,
        /// InProgress or Complete.
        /// </summary>
        [Browsable(false)]
        public status BidOpeningApprovalProcess
        {
            get
            {
                // Once ApprovalStatus has reached Status2_OpeningApproved or a later enum value,
                // no query runs and the result is Complete. The comparison relies on the enum's
                // numeric order.
                if (this.ApprovalStatus >= ApprovalStatus.Status2_OpeningApproved)
                    return status.Complete;

                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                // Opened outside the try, so a connection failure is thrown to the caller. Query
                // errors are only traced.
                conn.Open();
                int numOpeningApprovers = 0;
                int approvedOpening = 0;
                try
                {
                    cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 4", this.ID);
                    numOpeningApprovers = Convert.ToInt32(cmd.ExecuteScalar());

                    // With no linked users the approved count stays 0, so a project with no such
                    // links reports New.
                    if (numOpeningApprovers > 0)
                    {
                        cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 4 AND ISNULL(APPROVE_OPENING, 0) != 0 ", this.ID);
                        approvedOpening = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                conn.Close();
                cmd = null;
                conn = null;
                // With 3 links and 2 approved this gives InProgress, and with 3 of 3 it gives
                // Complete. If the second query fails, approved stays 0 and the result is New.
                if (approvedOpening == 0)
                    return status.New;
                else if (approvedOpening < numOpeningApprovers)
                    return status.InProgress;
                else if (approvedOpening == numOpeningApprovers)
                    return status.Complete;
                else
                    return status.Complete;
            }
        }

        /// <summary>
        /// Maps the count of this project's ROLE_ID 3 links with a nonzero APPROVE_FINANCE to a
        /// status. No ApprovalStatus short-circuit is applied, so it always queries.
        /// </summary>
        [Browsable(false)]
        public status AFEApprovalProcess
        {
            get
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;

                // Opened before the try, so connection errors escape the getter, while query
                // errors are traced and leave the counts at 0.
                conn.Open();
                int numFinanceApprovers = 0;
                int approvedFinance = 0;
                try
                {
                    cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 3", this.ID);
                    numFinanceApprovers = Convert.ToInt32(cmd.ExecuteScalar());

                    if (numFinanceApprovers > 0)
                    {
                        cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 3 AND ISNULL(APPROVE_FINANCE, 0) != 0 ", this.ID);
                        approvedFinance = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }

                // 0 approved gives New, fewer than all gives InProgress, and all gives Complete.
                // The final branch, for more approved than linked, returns New here, while the
                // opening and award properties return Complete in that case.
                if (approvedFinance == 0)
                {
                    return status.New;
                }
                else if (approvedFinance < numFinanceApprovers)
                    return status.InProgress;
                else if (approvedFinance == numFinanceApprovers)
                    return status.Complete;
                else
                    return status.New;
            }
        }

        /// <summary>
        /// Runs the same ROLE_ID 4 and APPROVE_OPENING counts as BidOpeningApprovalProcess, but
        /// without the ApprovalStatus check. It therefore reflects only the current link rows, even
        /// after the project's status has moved on.
        /// </summary>
        [Browsable(false)]
        public status TCOStatus
        {
            get
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                conn.Open();
                int numOpeningApprovers = 0;
                int approvedOpening = 0;
                try
                {
                    cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 4", this.ID);
                    numOpeningApprovers = Convert.ToInt32(cmd.ExecuteScalar());

                    if (numOpeningApprovers > 0)
                    {
                        cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 4 AND ISNULL(APPROVE_OPENING, 0) != 0 ", this.ID);
                        approvedOpening = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                conn.Close();
                cmd = null;
                conn = null;
                // Any approved count at or above the linked count falls to Complete.
                if (approvedOpening == 0)
                    return status.New;
                else if (approvedOpening < numOpeningApprovers)
                    return status.InProgress;
                else
                    return status.Complete;
            }
        }

        /// <summary>
        /// Counts this project's ROLE_ID 4 links, the same role filter the opening statuses use,
        /// but tests APPROVE_AWARDING to decide the status.
        /// </summary>
        [Browsable(false)]
        public status AwardApprovalProcess
        {
            get
            {
                // When ApprovalStatus is at or beyond Status3_AwardApproved in enum order, it
                // returns Complete without touching the database.
                if (this.ApprovalStatus >= ApprovalStatus.Status3_AwardApproved)
                {
                    return status.Complete;
                }

                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                conn.Open();
                int numAwardApprovers = 0;
                int approvedAward = 0;
                try
                {
                    cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 4", this.ID);
                    numAwardApprovers = Convert.ToInt32(cmd.ExecuteScalar());

                    if (numAwardApprovers > 0)
                    {
                        cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = 4 AND ISNULL(APPROVE_AWARDING, 0) != 0 ", this.ID);
                        approvedAward = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                conn.Close();
                cmd = null;
                conn = null;
                // Uses the same mapping as the opening status. For example, 2 of 4 approved gives
                // InProgress and 0 approved gives New.
                if (approvedAward == 0)
                    return status.New;
                else if (approvedAward < numAwardApprovers)
                    return status.InProgress;
                else if (approvedAward == numAwardApprovers)
                    return status.Complete;
                else
                    return status.Complete;
            }
        }

        /// <summary>
        /// The database ID of the currency this project uses (0 if unspecified)
        /// </summary>
        [Browsable(false)]
        public int CurrencyID
        {
            // The other currency properties below all look up the CURRENCY row keyed by this
            // value. When it is 0, they pass 0 as that key.
            get { return GetIntProperty("CURRENCY_ID", "PROJECT"); }
            set { UpdateField("CURRENCY_ID", "PROJECT", value); }
        }

        /// <summary>
        /// The name of the currency this project uses or blank if unspecified
        /// </summary>
        [Browsable(false)]
        public string CurrencyName
        {
            // Reads NAME, XRATE, DEFAULT and SYMBOL from the CURRENCY row keyed by CurrencyID.
            // Each read is a separate lookup.
            get { return GetStringProperty("NAME", "CURRENCY", CurrencyID); }
        }

        /// <summary>
        /// The exchange rate of the currency this project uses or 0 if unspecified
        /// </summary>
        [Browsable(false)]
        public decimal CurrencyExchangeRate
        {
            get { return GetDecimalProperty("XRATE", "CURRENCY", CurrencyID); }
        }

        /// <summary>
        /// Returns if this project is configured for the default currency
        /// </summary>
        [Browsable(false)]
        public bool CurrencyIsDefault
        {
            // Reads the DEFAULT flag of the project's currency row, not a setting on the project
            // itself.
            get { return GetBoolProperty("DEFAULT", "CURRENCY", CurrencyID); }
        }

        /// <summary>
        /// The symbol of the currency this project uses or blank if unspecified
        /// </summary>
        [Browsable(false)]
        public string CurrencySymbol
        {
            get { return GetStringProperty("SYMBOL", "CURRENCY", CurrencyID); }
        }

        /// <summary>
        /// Delegates to GetCurrencyFormat with this project's id, not with CurrencyID.
        /// </summary>
        public string CurrencyFormat
        { get { return GetCurrencyFormat(this.ID); } }

        /// <summary>
        /// Reads and writes the DISCOUNT column of this project's row as a decimal, with no range
        /// check on the value set.
        /// </summary>
        public decimal Discount
        {
            get { return GetDecimalProperty("DISCOUNT", "PROJECT"); }
            set { UpdateField("DISCOUNT", "PROJECT", value); }
        }

        /// <summary>
        /// The current status of the project
        /// </summary>
        public ApprovalStatus ApprovalStatus
        { get { return (ApprovalStatus)this.ApproveStatusID; } }

        /// <summary>
        /// True when the project has at least one heading with a nonzero PARENT_ID and
        /// RESPONSE_REQUIRED set to 1. Convert.ToBoolean turns any nonzero count into true.
        /// </summary>
        public static bool HasHeadingsWithTextResponse(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                // Unlike the instance properties, the static methods open the connection inside
                // the try, so a connection failure is traced and the method returns false.
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT COUNT(*) FROM HEADING WHERE PARENT_ID <> 0 AND ISNULL(RESPONSE_REQUIRED, 0) = 1 AND PROJECT_ID = {0}", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Each GetOption method reads one OPTION column of the given project's row, with NULL read
        /// as 0, and converts it with Convert.ToBoolean. A missing row makes ExecuteScalar return
        /// null, which converts to false, and any error is traced and also returns false. This one
        /// reads OPTION1, and every call opens and closes its own connection.
        /// </summary>
        public static bool GetOptionShowPricingComparisonAndHistoryDuringBidding(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION1,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION2 of the given project. It returns false on NULL, on a missing row or on
        /// error.
        /// </summary>
        public static bool GetOptionShowPricingComparisonAndHistoryAfterAwarding(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION2,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION6. The column numbers do not follow the order of the methods in this file.
        /// </summary>
        public static bool GetOptionDiscloseNameOfAwardedVendor(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION6,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION3, with the same false-on-missing behaviour as the other option getters.
        /// </summary>
        public static bool GetOptionShowPricingComparisonAfterAwarding(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION3,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION5 of the given project.
        /// </summary>
        public static bool GetOptionDisclosePricingComparisonAfterAwarding(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION5,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION7 of the given project.
        /// </summary>
        public static bool GetOptionDiscloseNamesOfAllBiddingVendorsAfterAwarding(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION7,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION4 of the given project.
        /// </summary>
        public static bool GetOptionDiscloseFinalProjectCostAfterAwarding(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION4,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION9 of the given project.
        /// </summary>
        public static bool GetOptionRequirePublicationApprovalTA(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION9,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION10 of the given project.
        /// </summary>
        public static bool GetOptionRequirePublicationApprovalPA(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION10,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION14 of the given project.
        /// </summary>
        public static bool GetOptionRequireBidSubmissionApprovalBySalesManager(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION14,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION18 of the given project.
        /// </summary>
        public static bool GetOptionRequireBidSubmissionApprovalByBranchManager(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION18,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION17 of the given project.
        /// </summary>
        public static bool GetOptionRequireContentApproval(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION17,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION11 of the given project. It is independent of AFEApprovalProcess, which
        /// counts role links rather than this flag.
        /// </summary>
        public static bool GetOptionRequireAFEApproval(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION11,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION12 of the given project. BidOpeningApprovalProcess does not consult this
        /// flag.
        /// </summary>
        public static bool GetOptionRequireBidOpeningApproval(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION12,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads OPTION13 of the given project. It returns false when the flag is NULL, the row is
        /// missing or the query fails.
        /// </summary>
        public static bool GetOptionRequireAwardApproval(int iProjectID)
        {
            bool returnvalue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(OPTION13,0) FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                returnvalue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return returnvalue;
        }
        #endregion
    }
#pragma warning restore
}
