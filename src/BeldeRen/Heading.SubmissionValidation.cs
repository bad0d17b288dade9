/*
 * Checks whether a heading is ready for a vendor's submission: late or imminent promised dates,
 * missing or incomplete responses, missing units, untranslated text, unselected paragraphs and
 * unaccepted revisions. Most checks open a fresh SqlConnection from Globals.ConnectionString,
 * build SQL text with String.Format from base.ID and a vendor or language id, run ExecuteScalar,
 * and return true only when the count of problems it returns is zero. A bRecursive or recursive
 * flag chooses between the heading alone and every heading GetSubHeadings returns for it, and the
 * shorter overloads of those checks pass true. ValidateDeliveryDate and isSelectedParagraphLink
 * work through loaded objects instead of a single query, and both change properties on the heading
 * they are given.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    public partial class Heading : BaseObject
    {
        #region Submission Validation

        /// <summary>
        /// Returns true when the vendor has no late delivery promise in scope. Only base.ID selects
        /// the heading. The vendor id and the SQL text of Globals.SqlTimeZoneOffset are placed
        /// straight into the query by String.Format. The offset text is also concatenated once more
        /// for the last comparison, so it must be valid SQL on its own.
        /// </summary>
        internal bool ValidateLateDeilveryRequire(int iVendorID, bool bRecursive)
        {
            // If the query throws, the catch sets false, so the check fails. The same holds in the
            // other checks below. An exception from Open propagates, because
            // Open runs before the try.
            bool bResult = true;
            // Each call makes its own command and connection, so a check does not use any
            // connection the caller already holds.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // The two branches differ only in the WHERE clause: the subtree from
                // GetSubHeadings, or this heading alone.
                if (bRecursive)
                {
                    // A response counts as late when any of these holds: the promised date is
                    // after the required date; the promised day count, added to the base date,
                    // lands after the required date; the promised day count exceeds the required
                    // day count; or the promised date is after the base date plus the required day
                    // count. For example, REQ_DATE_DAYS 60 and PROM_DATE_DAYS 75 counts. Each
                    // comparison also requires the heading to have no DEL_DATE and the response to
                    // come from iVendorID, and that vendor must be the project's VENDOR_UNIT_ID.
                    cmd.CommandText = String.Format("SELECT" +
                        "\tCOUNT(RESPONSE_ID) FROM RESPONSE" +
                        "\r\nINNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                        "\r\nWHERE HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GETSUBHEADINGS({0}))" +
                        "\r\nAND (HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = {1}" +
                        "\r\nAND RESPONSE.VENDOR_ID = (SELECT VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID = HEADING.PROJECT_ID)" +
                        "\r\nAND (RESPONSE.PROM_DATE > HEADING.REQ_DATE" +
                        "\r\nOR DATEADD(DAY, RESPONSE.PROM_DATE_DAYS, {2}) > HEADING.REQ_DATE" +
                        "\r\nOR RESPONSE.PROM_DATE_DAYS > HEADING.REQ_DATE_DAYS" + 
                        "\r\nOR RESPONSE.PROM_DATE > DATEADD(DAY, HEADING.REQ_DATE_DAYS, " + Globals.SqlTimeZoneOffset + ")))", base.ID, iVendorID, Globals.SqlTimeZoneOffset);
                    // COUNT returns an int, and Convert.ToBoolean maps zero to false and any other
                    // number to true. The negation therefore makes the check pass only when no
                    // late response was found. For example, a count of 2 converts to true, so the
                    // result is false.
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
                else
                {
                    cmd.CommandText = String.Format("SELECT" +
                        "\tCOUNT(RESPONSE_ID) FROM RESPONSE" +
                        "\r\nINNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                        "\r\nWHERE HEADING.HEADING_ID = {0}" +
                        "\r\nAND (HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = {1}" +
                        "\r\nAND RESPONSE.VENDOR_ID = (SELECT VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID = HEADING.PROJECT_ID)" +
                        "\r\nAND (RESPONSE.PROM_DATE > HEADING.REQ_DATE" +
                        "\r\nOR DATEADD(DAY, RESPONSE.PROM_DATE_DAYS, {2}) > HEADING.REQ_DATE" +
                        "\r\nOR RESPONSE.PROM_DATE_DAYS > HEADING.REQ_DATE_DAYS" +
                        "\r\nOR RESPONSE.PROM_DATE > DATEADD(DAY, HEADING.REQ_DATE_DAYS, " + Globals.SqlTimeZoneOffset + ")))", base.ID, iVendorID, Globals.SqlTimeZoneOffset);
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                // Runs after a successful query and after a caught failure, so the connection is
                // closed on both paths before the result is returned.
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }
        /// <summary>
        /// Shorthand that checks the whole subtree.
        /// </summary>
        internal bool ValidateLateCommissioningRequire(int VendorID)
        {
            return ValidateLateCommissioningRequire(VendorID, true);
        }

        /// <summary>
        /// Works like ValidateLateDeilveryRequire but on the commissioning columns. COM_DATE must
        /// be empty on the heading, and PROM_COM_DATE or PROM_COM_DATE_DAYS are compared with
        /// REQ_COM_DATE and REQ_COM_DATE_DAYS in the same four ways. The vendor must again match
        /// the project's VENDOR_UNIT_ID, so responses from other vendors never count as late here.
        /// </summary>
        internal bool ValidateLateCommissioningRequire(int iVendorID, bool bRecursive)
        {
            bool bResult = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                if (bRecursive)
                {
                    cmd.CommandText = String.Format("  SELECT" +
                        "\tCOUNT(RESPONSE_ID) FROM RESPONSE" +
                        "\r\nINNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                        "\r\nWHERE HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GETSUBHEADINGS({0}))" +
                        "\r\nAND (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = {1}" +
                        "\r\nAND RESPONSE.VENDOR_ID = (SELECT VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID = HEADING.PROJECT_ID)" +
                        "\r\nAND (RESPONSE.PROM_COM_DATE > HEADING.REQ_COM_DATE" +
                        "\r\nOR DATEADD(DAY, RESPONSE.PROM_COM_DATE_DAYS, {2}) > HEADING.REQ_COM_DATE" +
                        "\r\nOR RESPONSE.PROM_COM_DATE_DAYS > HEADING.REQ_COM_DATE_DAYS" +
                        "\r\nOR RESPONSE.PROM_COM_DATE > DATEADD(DAY, HEADING.REQ_COM_DATE_DAYS, " + Globals.SqlTimeZoneOffset + ")))", base.ID, iVendorID, Globals.SqlTimeZoneOffset);
                    // True only when the count is zero, as in the delivery check.
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
                else
                {
                    // The leading spaces in this SQL text and in the recursive one have no effect
                    // on the result.
                    cmd.CommandText = String.Format(" SELECT" +
                        "\tCOUNT(RESPONSE_ID) FROM RESPONSE" +
                        "\r\nINNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                        "\r\nWHERE HEADING.HEADING_ID = {0}" +
                        "\r\nAND (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = {1}" +
                        "\r\nAND RESPONSE.VENDOR_ID = (SELECT VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID = HEADING.PROJECT_ID)" +
                        "\r\nAND (RESPONSE.PROM_COM_DATE > HEADING.REQ_COM_DATE" +
                        "\r\nOR DATEADD(DAY, RESPONSE.PROM_COM_DATE_DAYS, {2}) > HEADING.REQ_COM_DATE" +
                        "\r\nOR RESPONSE.PROM_COM_DATE_DAYS > HEADING.REQ_COM_DATE_DAYS" +
                        "\r\nOR RESPONSE.PROM_COM_DATE > DATEADD(DAY, HEADING.REQ_COM_DATE_DAYS, " + Globals.SqlTimeZoneOffset + ")))", base.ID, iVendorID, Globals.SqlTimeZoneOffset);
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }

        /// <summary>
        /// Flags accepted responses whose promised delivery or commissioning date is near. A
        /// response counts when ACCEPT is above zero, with NULL treated as 0, and one of two cases
        /// holds. Either the heading has no DEL_DATE and the value from Globals.SqlTimeZoneOffset
        /// is on or after 30 days before PROM_DATE, or the same holds for COM_DATE and
        /// PROM_COM_DATE. Unlike the late checks, the vendor is not compared with the project's
        /// VENDOR_UNIT_ID.
        /// </summary>
        internal bool ValidateImminentDelivery(int VendorID, bool bRecursive)
        {
            bool bResult = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                if (bRecursive)
                {
                    // Worked case: with PROM_DATE on day 50, DATEADD gives day 20. A base value on
                    // day 25 counts, and so does any day after day 50, but day 19 does not. A NULL
                    // PROM_DATE never counts. The {1} placeholder is used twice, once in each
                    // branch of the OR.
                    cmd.CommandText = String.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE " +
                    "\r\n                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                    "\r\n                    WHERE HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))" +
                    "\r\n                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = {1} " +
                    "\r\n                    AND ISNULL(RESPONSE.ACCEPT,0) > 0\t" +
                    "\r\n                    AND ((PROM_DATE IS NOT NULL) AND ({2} >= DATEADD(day,-30,PROM_DATE))))OR" +
                    "\r\n                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = {1} " +
                    "\r\n                    AND ISNULL(RESPONSE.ACCEPT,0) > 0\t" +
                    "\r\n                    AND ((PROM_COM_DATE IS NOT NULL) AND (" + Globals.SqlTimeZoneOffset + " >= DATEADD(day,-30,PROM_COM_DATE)))))", base.ID, VendorID, Globals.SqlTimeZoneOffset);
                    // Any matching response makes the check fail.
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
                else
                {
                    cmd.CommandText = String.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE " +
                    "\r\n                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                    "\r\n                    WHERE HEADING.HEADING_ID = {0}" +
                    "\r\n                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = {1} " +
                    "\r\n                    AND ISNULL(RESPONSE.ACCEPT,0) > 0\t" +
                    "\r\n                    AND ((PROM_DATE IS NOT NULL) AND ({2} >= DATEADD(day,-30,PROM_DATE))))OR" +
                    "\r\n                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = {1} " +
                    "\r\n                    AND ISNULL(RESPONSE.ACCEPT,0) > 0\t" +
                    "\r\n                    AND ((PROM_COM_DATE IS NOT NULL) AND (" + Globals.SqlTimeZoneOffset + " >= DATEADD(day,-30,PROM_COM_DATE)))))", base.ID, VendorID, Globals.SqlTimeZoneOffset);
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());

                }
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }

        /// <summary>
        /// Shorthand that checks the whole subtree.
        /// </summary>
        internal bool ValidateNoSubmission(Heading heading, int VendorUnitID)
        {
            return ValidateNoSubmission(heading, VendorUnitID, true);
        }

        /// <summary>
        /// Counts the vendor's outstanding work in one T-SQL batch and returns true when the total
        /// is zero. The heading is taken from base.ID. The batch walks a cursor over headings that
        /// require a compliance selection, a response or a vendor price. It also includes headings
        /// that show a required delivery or commissioning date and have either a date or a nonzero
        /// day count.
        /// </summary>
        internal bool ValidateNoSubmission(Heading heading, int VendorUnitID, bool bRecursive)
        {
            bool bResult = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // This filter text goes into the cursor's WHERE clause as {2}. It refers to
                // @heading_id, which exists only because the batch declares and sets that variable
                // before the cursor, so the fragment works only inside this batch.
                string heading_id = "AND HEADING_ID = @heading_id";
                if (bRecursive)
                {
                    heading_id = "AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@heading_id))";
                }
                // A heading with no PARAGRAPH_HEADING_LINK rows adds nothing. A linked heading
                // with no response from the vendor adds 1. Otherwise each vendor response adds 1
                // per unmet rule: missing compliance, or COMPLIANCE_ID 2 with empty TEXT; required
                // response with empty TEXT; required price with UNITS above 0 and PRICE 0, when
                // compliance is not required or COMPLIANCE_ID is below 2; a shown required date
                // with neither PROM_DATE nor PROM_DATE_DAYS; and the same for commissioning.
                // Example: one empty response on a heading that needs a response gives 1, so the
                // check fails.
                cmd.CommandText = String.Format(
                    "BEGIN" +
                    "\r\n                     DECLARE @heading_id INT;" +
                    "\r\n                     SET @heading_id = {0};" +
                    "\r\n                     DECLARE @vendor_unit_id INT;" +
                    "\r\n                     SET @vendor_unit_id = {1};" +
                    "\r\n                        DECLARE @HEADING_ID1 INT;" +
                    "\r\n                     DECLARE @OUTSTANDING INT;" +
                    "\r\n                     SET @OUTSTANDING = 0;" +
                    "\r\n                     DECLARE SELECTCURSOR CURSOR FOR" +
                    "\r\n                     SELECT HEADING_ID FROM HEADING WHERE ((ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1) OR" +
                    "\r\n                       (ISNULL(RESPONSE_REQUIRED,0) = 1) OR" +
                    "\r\n                       (ISNULL(VENDOR_PRICE_REQ,0) = 1) OR" +
                    "\r\n                       ((ISNULL(REQ_DATE_SHOW,0) = 1)AND ((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0) <> 0))) OR" +
                    "\r\n                       ((ISNULL(REQ_COM_DATE_SHOW,0) = 1)AND ((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS,0) <> 0))))" +
                    "\r\n                       {2}" +
                    "\r\n                     OPEN SELECTCURSOR;" +
                    "\r\n                     FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;" +
                    "\r\n                     WHILE @@FETCH_STATUS = 0" +
                    "\r\n                     BEGIN" +
                    "\r\n                      IF(SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) AS PARAGRAPHLINK_COUNT" +
                    "\r\n                       FROM  dbo.PARAGRAPH_HEADING_LINK" +
                    "\r\n                       WHERE (HEADING_ID = @HEADING_ID1)) > 0" +
                    "\r\n                       BEGIN" +
                    "\r\n                        IF(SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id) = 0" +
                    "\r\n                         BEGIN" +
                    "\r\n                          SET @OUTSTANDING = @OUTSTANDING + 1;" +
                    "\r\n                         END" +
                    "\r\n                        ELSE" +
                    "\r\n                         BEGIN" +
                    "\r\n                          -- There are submissions, but are they all complete?" +
                    "\r\n                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE " +
                    "\r\n                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                    "\r\n                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND" +
                    "\r\n                           ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1 AND (COMPLIANCE_ID IS NULL OR (COMPLIANCE_ID = 2 AND LEN([TEXT]) = 0)));" +
                    "\r\n" +
                    "\r\n                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE " +
                    "\r\n                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                    "\r\n                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND" +
                    "\r\n                           ISNULL(RESPONSE_REQUIRED,0) = 1 AND LEN([TEXT]) = 0);" +
                    "\r\n" +
                    "\r\n                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE " +
                    "\r\n                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                    "\r\n                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND" +
                    "\r\n                           ISNULL(VENDOR_PRICE_REQ,0) = 1 AND ISNULL(UNITS,0)> 0 AND ISNULL(PRICE,0) = 0 AND" +
                    "\r\n                           ((ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 0) OR (ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1 AND ISNULL(COMPLIANCE_ID,0) < 2)));" +
                    "\r\n" +
                    "\r\n                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE " +
                    "\r\n                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                    "\r\n                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND" +
                    "\r\n                           ((ISNULL(REQ_DATE_SHOW,0) = 1)AND ((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0) <> 0))) AND" +
                    "\r\n                           ((PROM_DATE IS NULL)AND(ISNULL(PROM_DATE_DAYS,0)=0)));" +
                    "\r\n     " +
                    "\r\n                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE " +
                    "\r\n                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID" +
                    "\r\n                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND" +
                    "\r\n                           ((ISNULL(REQ_COM_DATE_SHOW,0) = 1)AND ((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS,0) <> 0))) AND" +
                    "\r\n                           ((PROM_COM_DATE IS NULL)AND(ISNULL(PROM_COM_DATE_DAYS,0)=0)));" +
                    "\r\n" +
                    "\r\n                         END" +
                    "\r\n                       END" +
                    "\r\n                      FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;" +
                    "\r\n                     END;" +
                    "\r\n                     CLOSE SELECTCURSOR;" +
                    "\r\n                     DEALLOCATE SELECTCURSOR;" +
                    "\r\n                        SELECT @OUTSTANDING AS OUTSTANDING;" +
                    "\r\n                    END;", base.ID, VendorUnitID, heading_id);
                // The batch returns only one result set, the final SELECT @OUTSTANDING, so
                // ExecuteScalar reads that total.
                bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }

        /// <summary>
        /// Returns true when at least one paragraph linked to the heading has its link marked
        /// Selected. It clears and reloads heading.Paragraphs for heading.ID and heading.ProjectID,
        /// so the caller's collection is replaced as a side effect. The scan stops at the first
        /// selected link. It also stops with false as soon as a paragraph's link cannot be found,
        /// even if a later paragraph is selected.
        /// </summary>
        public bool isSelectedParagraphLink(Heading heading)
        {
            bool bResult = false;
            heading.Paragraphs.Clear();
            heading.Paragraphs.Load(heading.ID, heading.ProjectID);
            Paragraphs paragraphs = heading.Paragraphs;

            // An empty paragraph list leaves the result false.
            if (paragraphs.Count > 0)
            {
                ParagraphHeadingLinks phls;
                ParagraphHeadingLink phl;
                foreach (Paragraph para in paragraphs)
                {
                    phls = new ParagraphHeadingLinks(para.ID, heading.ID, true);
                    if (phls == null)
                        break;

                    // The link id comes from the paragraph collection and is looked up among the
                    // links loaded for this paragraph and heading.
                    phl = phls.ItemByID(paragraphs.HeadingLinkID(para.ID, heading.ID));
                    if (phl == null)
                        break;
                    if (phl.Selected)
                    {
                        bResult = true;
                        break;
                    }

                }
            }
            return bResult;

        }
        /// <summary>
        /// Shorthand that checks the whole subtree.
        /// </summary>
        internal bool ValidateUnitsEntered(Heading heading)
        {
            return ValidateUnitsEntered(heading, true);
        }

        /// <summary>
        /// Counts headings that require a vendor price (VENDOR_PRICE_REQ nonzero, with NULL as 0)
        /// but lack a UNIT or a UOM_ID, treating NULL and 0 as missing, and returns true when there
        /// are none. The recursive branch starts from base.ID, while the single-heading branch uses
        /// heading.ID. The two branches can therefore examine different headings when heading is
        /// not this object.
        /// </summary>
        public bool ValidateUnitsEntered(Heading heading, bool recursive)
        {
            bool bResult = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                if (recursive)
                {
                    cmd.CommandText = String.Format("SELECT COUNT(HEADING_ID) FROM HEADING WHERE ISNULL(VENDOR_PRICE_REQ,0) <> 0 AND ((ISNULL(UNIT,0) = 0) OR (ISNULL(UOM_ID, 0) = 0)) AND HEADING_ID IN(SELECT HEADING_ID FROM GetSubHeadings({0})) ", base.ID);
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
                else
                {
                    cmd.CommandText = String.Format("SELECT COUNT(HEADING_ID) FROM HEADING WHERE ISNULL(VENDOR_PRICE_REQ,0) <> 0 AND ((ISNULL(UNIT,0) = 0) OR (ISNULL(UOM_ID, 0) = 0)) AND HEADING_ID = {0} ", heading.ID);
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }
        /// <summary>
        /// Shorthand that checks the whole subtree.
        /// </summary>
        internal bool ValidateHeadingTranslated()
        {
            return ValidateHeadingTranslated(true);
        }
        /// <summary>
        /// Compares totals for the current LanguageContextID: HEADING_LANGUAGE rows against
        /// headings, then translated paragraph details against paragraph links. It returns false at
        /// the first total that does not match. The comparison is made on totals across the scope,
        /// not heading by heading.
        /// </summary>
        internal bool ValidateHeadingTranslated(bool bRecursive)
        {
            // A context of 0 needs no translation check, so the method passes without touching the
            // database.
            if (LanguageContextID == 0)
                return true;

            // Text in the project's base language is the source text, so it counts as translated
            // without any query.
            if (Project.GetBaseLanguageID(ProjectID) == LanguageContextID)
                return true;

            bool bResult = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                int TotalHeading;
                int TotalTranslation;

                if (bRecursive)
                {
                    //First, are there enough headings?
                    cmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM GetSubHeadings({0}) ", base.ID);
                    // Example: 5 headings in the subtree and 4 HEADING_LANGUAGE rows for the
                    // language give false, and the paragraph queries below are skipped.
                    TotalHeading = Convert.ToInt32(cmd.ExecuteScalar());

                    cmd.CommandText = String.Format("SELECT COUNT (*) FROM HEADING_LANGUAGE WHERE LANGUAGE_ID = {0} AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({1})) ", LanguageContextID, base.ID);
                    TotalTranslation = Convert.ToInt32(cmd.ExecuteScalar());

                    if (TotalHeading != TotalTranslation)
                        bResult = false;

                    //Now, have I got enough paragraph specifications?
                    if (bResult)//headings are okay
                    {
                        // Every link of every subheading counts here, whether selected or not.
                        cmd.CommandText = String.Format("SELECT COUNT(*) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))", base.ID);
                        int PharagraphCount = Convert.ToInt32(cmd.ExecuteScalar());

                        // Counts only paragraph details in the context language whose
                        // PARAGRAPH_STATUS_ID is 2, reached through PARAGRAPH and
                        // PARAGRAPH_HEADING_LINK. The join yields one row per link and matching
                        // detail, so the total can be compared with PharagraphCount.
                        cmd.CommandText = String.Format("SELECT COUNT (*) " +
                    "\r\n                    FROM dbo.PARAGRAPH_DETAIL INNER JOIN" +
                    "\r\n                    dbo.PARAGRAPH ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN" +
                    "\r\n                    dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID" +
                    "\r\n                    WHERE" +
                    "\r\n                    dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = {0} AND  dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 2 AND " +
                    "\r\n                    dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({1}))", LanguageContextID, base.ID);
                        int TranslatePharagraphCount = Convert.ToInt32(cmd.ExecuteScalar());

                        if (PharagraphCount != TranslatePharagraphCount)
                            bResult = false;
                    }
                }
                else
                {
                    // The single-heading case expects exactly one HEADING_LANGUAGE row for this
                    // heading and language, so zero rows or two rows fail.
                    TotalHeading = 1;
                    cmd.CommandText = String.Format("SELECT COUNT (*) FROM HEADING_LANGUAGE WHERE LANGUAGE_ID = {0} AND HEADING_ID = {1} ", LanguageContextID, base.ID);
                    TotalTranslation = Convert.ToInt32(cmd.ExecuteScalar());

                    if (TotalHeading != TotalTranslation)
                        bResult = false;

                    if (bResult)//headings are okay
                    {
                        cmd.CommandText = String.Format("SELECT COUNT(*) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0}", base.ID);
                        int PharagraphCount = Convert.ToInt32(cmd.ExecuteScalar());

                        cmd.CommandText = String.Format("SELECT COUNT (*) " +
                    "\r\n                    FROM dbo.PARAGRAPH_DETAIL INNER JOIN" +
                    "\r\n                    dbo.PARAGRAPH ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN" +
                    "\r\n                    dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID" +
                    "\r\n                    WHERE" +
                    "\r\n                    dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = {0} AND  dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 2 AND " +
                    "\r\n                    dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = {1}", LanguageContextID, base.ID);
                        int TranslatePharagraphCount = Convert.ToInt32(cmd.ExecuteScalar());

                        if (PharagraphCount != TranslatePharagraphCount)
                            bResult = false;
                    }
                }
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }
        /// <summary>
        /// Walks the heading tree in C# rather than in SQL. A heading is checked when it shows a
        /// required delivery date, has a date or a positive day count, and this object has a
        /// SelectedVendorUnitID above 0. The check then loads that vendor's responses, and it fails
        /// if there are none or if any response lacks both PromDate and DeliveryDays. Every level
        /// uses this object's vendor, and the walk returns false at the first failing heading,
        /// depth first.
        /// </summary>
        private bool ValidateDeliveryDate(Heading heading, bool Recursive)
        {
            if (heading.ReqDateShow)
            {

                // DateTime.MinValue stands for no required date here. A heading with neither a
                // date nor a positive day count skips the vendor check, but its children are still
                // visited.
                if (heading.ReqDate != DateTime.MinValue || heading.ReqDeliveryDays > 0)
                {
                    if (SelectedVendorUnitID > 0)
                    {
                        // The heading's own SelectedVendorUnitID is overwritten with the starting
                        // object's vendor as a side effect.
                        heading.SelectedVendorUnitID = this.SelectedVendorUnitID;
                        Responses responses = new Responses(this.ProjectID, heading.ID, SelectedVendorUnitID, true, this.m_UserContextID);
                        if (responses.Count == 0)
                            return false;

                        foreach (Response response in responses)
                        {
                            // A response passes with either a promised date or a nonzero
                            // DeliveryDays; it fails only when both are missing.
                            if (response.PromDate == DateTime.MinValue && response.DeliveryDays == 0)
                                return false;
                        }
                    }
                    else
                    {
                        if (heading.ReqDate == DateTime.MinValue && heading.ReqDeliveryDays == 0)
                            return false;
                    }
                }
            }
            
            if (Recursive)
            {
                // Child headings are loaded with the heading's own user context, while the
                // Responses above use this object's m_UserContextID.
                Headings headings = new Headings(heading.ID, true, heading.m_UserContextID);
                foreach (Heading subHeading in headings)
                {
                    if (!this.ValidateDeliveryDate(subHeading, Recursive))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The recursive branch relies on the database function GetUnselectedParagraphCount23 for
        /// the subtree and passes when it reports zero. The single-heading branch passes when the
        /// heading has no paragraph links at all. It also passes when at least one link has
        /// PARAGRAPH_SELECTED equal to 1.
        /// </summary>
        public bool ValidateParagraphSelected(Heading heading, bool recursive)
        {
            bool bResult = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                if (recursive)
                {
                    // If the function returns no row, ExecuteScalar gives null and
                    // Convert.ToBoolean(null) is false, so the check passes.
                    cmd.CommandText = String.Format("SELECT UNSELECTED_COUNT FROM GetUnselectedParagraphCount23({0}) ", base.ID);
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
                else
                {
                    cmd.CommandText = String.Format("SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) AS PARAGRAPHLINK_COUNT " +
                       " FROM  dbo.PARAGRAPH_HEADING_LINK " +
                       "  WHERE (HEADING_ID = {0})", base.ID);
                    int paraheadinglink_count = Convert.ToInt32(cmd.ExecuteScalar());

                    if (paraheadinglink_count > 0)
                    {
                        cmd.CommandText = String.Format("SELECT " +
                       " COUNT(PARAGRAPH_HEADING_LINK_ID) AS PARAGRAPHLINK_COUNT" +
                       "\r\n                      FROM   dbo.PARAGRAPH_HEADING_LINK" +
                       "\r\n                      WHERE (HEADING_ID = {0}) AND (ISNULL(PARAGRAPH_SELECTED, 0) = 1)", base.ID);
                        // Not negated, unlike the other checks: a nonzero count of selected links
                        // means pass. Example: 3 links with none selected give 0, so the result is
                        // false.
                        bResult = Convert.ToBoolean(cmd.ExecuteScalar());
                    }
                }
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }

        /// <summary>
        /// Shorthand that checks the whole subtree.
        /// </summary>
        internal bool ValidateParagraphSelected(Heading heading)
        {
            return ValidateParagraphSelected(heading, true);
        }

        /// <summary>
        /// Shorthand that checks the whole subtree.
        /// </summary>
        internal bool ValidateRevisionAccepted(int VendorUnitID)
        {
            return ValidateRevisionAccepted(VendorUnitID, true);
        }
        /// <summary>
        /// Passes when no required paragraph revision is left unaccepted. The recursive branch
        /// hands the subtree and the vendor to GetUnacceptedRevisionsCount. The single-heading
        /// batch walks a cursor over the distinct paragraph details linked to the heading. It takes
        /// every link when HEADING_SELECTION_ID is 1 and only links with PARAGRAPH_SELECTED 1 when
        /// it is 2 or 3. Any other selection id yields no rows, so the check passes.
        /// </summary>
        internal bool ValidateRevisionAccepted(int VendorUnitID, bool bRecursive)
        {
            bool bResult = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                if (bRecursive)
                {
                    cmd.CommandText = String.Format("SELECT UNACCEPTED_COUNT FROM GetUnacceptedRevisionsCount({0}, {1}) ", base.ID, VendorUnitID);
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
                else
                {
                    // With a nonzero vendor, each of that vendor's revisions with ACCEPTED NULL or
                    // 0 adds 1. With vendor 0, a detail that has any revisions adds 1 when its
                    // accepted revisions from project units in SUBMISSION_STATUS 0, 2 or 4 are
                    // fewer than the project's units in status 2 or 4. Example: 3 units in status
                    // 2 or 4 and 2 accepted revisions add 1, while a detail with no revisions adds
                    // nothing.
                    cmd.CommandText = String.Format("BEGIN" +
                        "\r\n                     DECLARE @heading_id INT;" +
                        "\r\n                     SET @heading_id = {0}; " +
                        "\r\n                     DECLARE @vendor_Unit_id INT;" +
                        "\r\n                     SET @vendor_Unit_id = {1};  " +
                        "\r\n                     DECLARE @PARAGRAPH_DETAIL_ID INT;" +
                        "\r\n                     DECLARE @UNACCEPTED INT;" +
                        "\r\n                     DECLARE @ProjectID INT;" +
                        "\r\n                     SET @ProjectID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @heading_id);" +
                        "\r\n                     SET @UNACCEPTED = 0;" +
                        "\r\n                     DECLARE SELECTCURSOR CURSOR FOR" +
                        "\r\n                     SELECT DISTINCT dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID AS LINKED_PARAGRAPH_DETAIL_ID" +
                        "\r\n                     FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN" +
                        "\r\n                      dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN" +
                        "\r\n                      dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN" +
                        "\r\n                      dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID" +
                        "\r\n                      WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = @heading_id) AND " +
                        "\r\n                        ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3))AND " +
                        "\r\n                        (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1)));" +
                        "\r\n                     OPEN SELECTCURSOR;" +
                        "\r\n                     FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_DETAIL_ID;" +
                        "\r\n                     WHILE @@FETCH_STATUS = 0" +
                        "\r\n                     BEGIN" +
                        "\r\n                       IF @vendor_unit_id <> 0" +
                        "\r\n                        SET @UNACCEPTED = @UNACCEPTED + (SELECT COUNT(PARAGRAPH_REVISION_ID) FROM PARAGRAPH_REVISION WHERE PARAGRAPH_DETAIL_ID = @PARAGRAPH_DETAIL_ID AND VENDOR_ID = @vendor_unit_id AND ISNULL(ACCEPTED,0)=0);" +
                        "\r\n                       ELSE" +
                        "\r\n                        BEGIN" +
                        "\r\n                         IF (SELECT COUNT(PARAGRAPH_REVISION_ID) FROM PARAGRAPH_REVISION WHERE PARAGRAPH_DETAIL_ID = @PARAGRAPH_DETAIL_ID) <> 0" +
                        "\r\n                         BEGIN" +
                        "\r\n                          IF (SELECT COUNT(PARAGRAPH_REVISION_ID) FROM PARAGRAPH_REVISION WHERE PARAGRAPH_DETAIL_ID = @PARAGRAPH_DETAIL_ID AND VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @ProjectID AND SUBMISSION_STATUS IN(0,2,4)) AND ISNULL(ACCEPTED,0) <> 0)<" +
                        "\r\n                           (SELECT COUNT(UNIT_ID) FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @ProjectID AND SUBMISSION_STATUS IN(2,4))" +
                        "\r\n                           SET @UNACCEPTED = @UNACCEPTED + 1;" +
                        "\r\n                         END" +
                        "\r\n                        END " +
                        "\r\n                      FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_DETAIL_ID;" +
                        "\r\n                     END;" +
                        "\r\n                     CLOSE SELECTCURSOR;" +
                        "\r\n                     DEALLOCATE SELECTCURSOR;" +
                        "\r\n                        SELECT @UNACCEPTED AS UNACCEPTED_COUNT;" +
                        "\r\n                    END;", base.ID, VendorUnitID);
                    // As in ValidateNoSubmission, the final SELECT is the only result set, so its
                    // total decides the result.
                    bResult = !Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }
            catch
            {
                bResult = false;
            }

            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return bResult;
        }

        internal bool ValidateOptionAccepted(Heading heading, int VendorUnitID)
        {
            return ValidateOptionAccepted(heading, VendorUnitID, true);
        }
        #endregion Submission Validation
    }
}
