/*
 * Adds database-backed validation checks, column-backed settings and pricing calculations to
 * Heading. Most validation methods open their own SqlConnection from Globals.ConnectionString, run
 * one scalar count keyed on this heading's ID, turn that count into a bool with Convert.ToBoolean,
 * and close the connection in a finally block. Recursive variants reach the heading subtree
 * through the database functions GetSubHeadings, GetUneditedParagraphCount and GetAttachmentCount.
 * Several queries share one paragraph selection rule built on HEADING_SELECTION_ID and
 * PARAGRAPH_SELECTED. The pricing members combine the project currency, vendor responses and the
 * EXCLUDE column to decide whether a heading takes part in pricing and what it totals.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen {
    /// <summary>
    /// Exposes properties relating to individual headings.
    /// </summary>
    public partial class Heading : BaseObject {
        #region ReqDelivery

        /// <summary>
        /// Check that all editable paragraphs linked to a heading have been edited at least once.
        /// </summary>
        /// <param name="heading">heading to check</param>
        /// <returns>true if paragraphs edited, false if not</returns>
        internal bool ValidateParagraphsEditableNoHistory(Heading heading, bool bRecursive) {
            // Starts as true, so the heading stays valid unless a query finds unedited paragraphs;
            // the catch below turns any query failure into false.
            bool bValid = true;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            // The connection is opened before the try block, so a failure to open propagates out
            // of the method uncaught, and the finally block only runs once the open has succeeded.
            sqlCommand.Connection.Open();


            try {
                if (bRecursive) {
                    // The recursive path hands the whole subtree to the database function
                    // GetUneditedParagraphCount and reads its UNEDITED_COUNT column for this
                    // heading's ID.
                    sqlCommand.CommandText = string.Format("SELECT UNEDITED_COUNT FROM GetUneditedParagraphCount({0}) ", this.ID);
                    // Convert.ToBoolean maps any nonzero count to true, so negating it makes 0
                    // unedited paragraphs valid and, for example, 2 unedited paragraphs invalid.
                    bValid = !Convert.ToBoolean(sqlCommand.ExecuteScalar());
                } else {
                    // The non-recursive batch looks only at links to this heading and takes
                    // distinct detail IDs of editable paragraphs that pass the selection rule.
                    // HEADING_SELECTION_ID 1 takes every linked paragraph, 2 or 3 take only links
                    // whose PARAGRAPH_SELECTED is 1 (NULL counts as 0), and any other value takes
                    // none. A detail counts as unedited when PARAGRAPH_DETAIL_HISTORY has no row
                    // with its TRACKID and PARAGRAPH_ID.
                    sqlCommand.CommandText = string.Format(
                    @"BEGIN
                     DECLARE @heading_id INT;
                     SET @heading_id = {0};
                     DECLARE @PARAGRAPH_DETAIL_ID INT;
                     DECLARE @UNEDITED INT;
                     SET @UNEDITED = 0;
                     DECLARE SELECTCURSOR CURSOR FOR
                     SELECT DISTINCT dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID AS LINKED_PARAGRAPH_DETAIL_ID
                     FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                      dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                      dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN
                      dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
                      WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = @heading_id) AND 
                        ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND 
                        (dbo.PARAGRAPH.EDITABLE = 1);
                     OPEN SELECTCURSOR;
                     FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_DETAIL_ID;
                     WHILE @@FETCH_STATUS = 0
                     BEGIN
                      IF(SELECT  COUNT(PARAGRAPH_DETAIL_HISTORY_ID) AS HISTORY_COUNT FROM   PARAGRAPH_DETAIL_HISTORY 
                       WHERE (TRACKID = (SELECT TRACKID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = @PARAGRAPH_DETAIL_ID)) AND
                           PARAGRAPH_ID = (SELECT PARAGRAPH_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = @PARAGRAPH_DETAIL_ID)) = 0
                      BEGIN
                       SET @UNEDITED = @UNEDITED + 1;
                      END
                      FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_DETAIL_ID;
                     END;
                     CLOSE SELECTCURSOR;
                     DEALLOCATE SELECTCURSOR;
                        SELECT @UNEDITED AS UNEDITED_COUNT;
                    END;", this.ID);
                    // The batch ends with a single SELECT of @UNEDITED, which is the scalar read
                    // here, and the same negation applies as in the recursive branch.
                    bValid = !Convert.ToBoolean(sqlCommand.ExecuteScalar());
                }
            } catch (Exception ex) {
                bValid = false;
            } finally {
                // Closing in finally releases the connection whether the query succeeded or threw.
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }

        /// <summary>
        /// Check that at least one attachment has been linked to this
        /// heading or paragraphs linked within.
        /// </summary>
        /// <param name="heading">heading to check</param>
        /// <returns>true if attachment(s) linked, false if not</returns>
        internal bool ValidateHasAttachments(Heading heading) {
            // The one-argument overload always takes the recursive path, which leaves the count to
            // the database function GetAttachmentCount.
            return ValidateHasAttachments(heading, true);
        }

        /// <summary>
        /// Check that at least one reminder has been created for this
        /// heading or paragraphs linked within.
        /// </summary>
        /// <param name="heading">heading to check</param>
        /// <returns>true if reminder(s) exist, false if not</returns>
        internal bool ValidateHasReminders(Heading heading) {
            // Like the attachment overload, this forwards with bRecursive set to true.
            return ValidateHasReminders(heading, true);
        }
        internal bool ValidateHasReminders(Heading heading, bool bRecursive) {
            return false;
        }


        /// <summary>
        /// Reports whether at least one attachment exists for the paragraph details in scope,
        /// returning true for any count above zero. The catch block leaves bValid unchanged, so a
        /// thrown query returns its initial true.
        /// </summary>
        internal bool ValidateHasAttachments(Heading heading, bool bRecursive) {
            bool bValid = true;

            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
                if (bRecursive) {
                    // Recursive mode reads ATTACHMENT_COUNT from GetAttachmentCount for this
                    // heading's ID.
                    sqlCommand.CommandText = string.Format("SELECT ATTACHMENT_COUNT FROM GetAttachmentCount({0}) ", this.ID);
                    bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
                } else {
                    // The batch first reads PROJECT.MASTER for the project owning this heading; if
                    // no row matches, the comparison with 1 is unknown and the ELSE sets @ISMASTER
                    // to 0. For a master project the cursor covers every paragraph detail linked
                    // directly to this heading, with no selection filter. Otherwise it covers
                    // details linked to any heading from GetSubHeadings, filtered by the selection
                    // rule, and attachments are summed per PARAGRAPH_DETAIL_ID.
                    sqlCommand.CommandText = string.Format(
                    @"BEGIN
                     DECLARE @heading_id INT;
                     SET @heading_id = {0};
                     DECLARE @PARAGRAPH_DETAIL_ID INT;
                     DECLARE @COUNT INT;
                     SET @COUNT = 0;
                     DECLARE @ISMASTER INT;
 
                     IF (SELECT dbo.PROJECT.MASTER
                      FROM dbo.PROJECT INNER JOIN
                      dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID
                      WHERE (dbo.HEADING.HEADING_ID = @heading_id)) = 1
                      SET @ISMASTER = 1;
                     ELSE
                      SET @ISMASTER = 0;

                     IF @ISMASTER = 1
                     DECLARE SELECTCURSOR CURSOR FOR
                     SELECT DISTINCT dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID AS LINKED_PARAGRAPH_DETAIL_ID
                     FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                      dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                      dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN
                      dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
                      WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = @heading_id);
                     ELSE
                     DECLARE SELECTCURSOR CURSOR FOR
                     SELECT DISTINCT dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID AS LINKED_PARAGRAPH_DETAIL_ID
                     FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                      dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                      dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN
                      dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
                      WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN
                       (SELECT HEADING_ID FROM dbo.GetSubHeadings(@heading_id) AS HEADING_IDS)) AND 
                        ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3))AND 
                        (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1)));
                     OPEN SELECTCURSOR;
                     FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_DETAIL_ID;
                     WHILE @@FETCH_STATUS = 0
                     BEGIN
                      SET @COUNT = @COUNT + (SELECT COUNT(ATTACHMENT_ID) AS ATTACHMENTCOUNT
                      FROM dbo.ATTACHMENT WHERE (PARAGRAPH_DETAIL_ID = @PARAGRAPH_DETAIL_ID));

                      FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_DETAIL_ID;
                     END;
                     CLOSE SELECTCURSOR;
                     DEALLOCATE SELECTCURSOR;
                        SELECT @COUNT AS ATTACHMENT_COUNT;
                    END;", this.ID);
                    // A summed count of, say, 3 attachments becomes true and 0 becomes false.
                    bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
                }
            } catch (Exception ex) {
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }

        /// <summary>
        /// Check whether values have been given in order to perform scoring.
        /// </summary>
        /// <returns>true if at least one heading has scoring values, false if not</returns>
        public bool ValidateScoringRequired() {
            bool bValid = true;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
                // Counts headings in the GetSubHeadings subtree whose POINTS or T_MAX exceeds
                // zero, with NULL read as 0; one such heading is enough for true.
                sqlCommand.CommandText = string.Format("SELECT COUNT(*) FROM HEADING WHERE (ISNULL(POINTS, 0) > 0 OR ISNULL(T_MAX, 0) > 0) AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);
                bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
            } catch (Exception ex) {
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }

        /// <summary>
        /// Check whether pricing has been activiated
        /// </summary>
        /// <returns>true if at least one heading has pricing activity, false if not</returns>
        public bool ValidatePricingRequired() {
            bool bValid = true;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
                // Same shape as the scoring check but keyed on ISPRICING, so a NULL ISPRICING
                // counts as not pricing.
                sqlCommand.CommandText = string.Format("SELECT COUNT(*) FROM HEADING WHERE (ISNULL(ISPRICING, 0) > 0)  AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);
                bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
            } catch (Exception ex) {
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }

        /// <summary>
        /// Reports whether any pricing paragraph is selected anywhere under this heading,
        /// formatting the SQL before any connection exists.
        /// </summary>
        public bool HasPricedItems {
            get {
                // The cursor walks distinct PARAGRAPH_IDs with ISPRICING = 1 that are linked to
                // any heading from GetSubHeadings and pass the selection rule, adding one per row.
                // Because of DISTINCT, a paragraph linked under two subheadings still counts once.
                string sSQL = string.Format(
                @"
BEGIN
DECLARE @heading_id INT;
SET @heading_id = {0};
 DECLARE @PARAGRAPH_ID INT;
 DECLARE @PRICECOUNT INT;
 SET @PRICECOUNT = 0;
 DECLARE SELECTCURSOR CURSOR FOR
 SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID AS PARAGRAPHID
 FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
  dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
  dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
  WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN
   (SELECT HEADING_ID FROM GetSubHeadings(@heading_id))) AND 
    ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND 
    (dbo.PARAGRAPH.ISPRICING = 1);
 OPEN SELECTCURSOR;
 FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 WHILE @@FETCH_STATUS = 0
 BEGIN
   SET @PRICECOUNT = @PRICECOUNT + 1;
   FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 END;
 CLOSE SELECTCURSOR;
 DEALLOCATE SELECTCURSOR;
 SELECT @PRICECOUNT AS TOTALPRICECOUNT;
END;", this.ID);

                SqlCommand sqlCommand = new SqlCommand();
                // Unlike the other checks, the connection is opened inside the try, so a failure
                // to open is also caught, traced through Debug.Trace and reported as false by the
                // final return.
                try {
                    sqlCommand.Connection = new SqlConnection();
                    sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
                    sqlCommand.Connection.Open();
                    sqlCommand.CommandText = sSQL;
                    // Returning from inside the try still runs the finally block, which closes the
                    // connection before the value reaches the caller.
                    return Convert.ToBoolean(sqlCommand.ExecuteScalar());

                } catch (Exception ex1) {
                    Debug.Trace(ex1.Message);
                } finally {
                    sqlCommand.Connection.Close();
                    sqlCommand = null;
                }
                return false;

            }
        }


        /// <summary>
        /// Check whether scoring has been completed
        /// </summary>
        /// <param name="iVendorID">id for vendor</param>
        /// <param name="iUserContextID">user context id</param>
        /// <returns>true if scoring has been completed, false if not</returns>
        public bool ValidateScoringDone(int iVendorID, int iUserContextID) {
            bool bValid = true;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }

        #region Delivery Validations
        internal bool ValidateHasDeliveryAttachments(Heading heading) {
            // Forwards with bRecursive true, so attachments on every heading from GetSubHeadings
            // are counted.
            return ValidateHasDeliveryAttachments(heading, true);
        }
        /// <summary>
        /// These delivery checks count ATTACHMENT rows by their HEADING_ID column, not by
        /// PARAGRAPH_DETAIL_ID as ValidateHasAttachments does; any count above zero is true.
        /// </summary>
        internal bool ValidateHasDeliveryAttachments(Heading heading, bool bRecursive) {
            bool bValid = true;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
                if (bRecursive) {
                    sqlCommand.CommandText = string.Format("SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);
                    bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
                } else {
                    // The non-recursive query matches only this heading's own ID.
                    sqlCommand.CommandText = string.Format("SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE HEADING_ID = {0} ", this.ID);
                    bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
                }
            } catch (Exception ex) {
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }
        /// <summary>
        /// Reports whether any paragraph detail linked to this heading, or to its subtree when
        /// Recursive is set, has HTML other than the empty string. A NULL DETAIL_HTML makes the NOT
        /// LIKE predicate unknown, so those rows are left out too. No selection rule is applied
        /// here, and details in every language are counted.
        /// </summary>
        internal bool ValidateHasContent(Heading heading, bool Recursive) {
            bool bValid = true;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
                if (Recursive) {
                    sqlCommand.CommandText = string.Format(@"SELECT COUNT(dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID) AS EDITED
                    FROM  dbo.PARAGRAPH_DETAIL INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                    dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID
                    WHERE dbo.PARAGRAPH_DETAIL.DETAIL_HTML NOT LIKE '' AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);
                } else {
                    sqlCommand.CommandText = string.Format(@"SELECT COUNT(dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID) AS EDITED
                    FROM  dbo.PARAGRAPH_DETAIL INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                    dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID
                    WHERE dbo.PARAGRAPH_DETAIL.DETAIL_HTML NOT LIKE '' AND HEADING_ID = {0} ", this.ID);
                }
                // Any count above zero gives true, and the catch turns a failed query into false.
                bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
            } catch (Exception ex) {
                bValid = false;
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }

        public string ParagraphAttachmentMissing {
            get {
                return paragraph_name;
            }
        }

        /// <summary>
        /// Reports whether the heading, or its subtree when Recursive is set, has at least one
        /// editable paragraph that passes the selection rule. Each qualifying link is counted
        /// without DISTINCT, but only zero versus nonzero matters for the result.
        /// </summary>
        private bool ValidateParagraphsEditable(Heading heading, bool Recursive) {
            bool bValid = true;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
                if (Recursive) {
                    sqlCommand.CommandText = string.Format(
                    @"SELECT COUNT(dbo.PARAGRAPH.PARAGRAPH_ID) AS EDITABLE_PARAGRAPHS
                    FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
		            dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
                    WHERE (dbo.PARAGRAPH.EDITABLE = 1) AND ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND dbo.HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);
                } else {
                    sqlCommand.CommandText = string.Format(
                    @"SELECT COUNT(dbo.PARAGRAPH.PARAGRAPH_ID) AS EDITABLE_PARAGRAPHS
                    FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
		            dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
                    WHERE (dbo.PARAGRAPH.EDITABLE = 1) AND ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND dbo.HEADING.HEADING_ID = {0} ", this.ID);
                }
                bValid = Convert.ToBoolean(sqlCommand.ExecuteScalar());
            } catch (Exception ex) {
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bValid;
        }

        #endregion

        public bool unlink_unvailableParagraph {
            get {
                this.Paragraphs.Clear();
                if (this.Paragraphs.Count == 0)
                    return true;
                else {
                    for (int i = 0; i < this.Paragraphs.Count; i++) {
                        if (this.Paragraphs[i].StatusID == 1)
                            return true;
                    }
                }

                return false;
            }
        }
        #endregion ReqDelivery

        #region Description
        public string Description {
            get {
                // Passes column DESCRIPTION and table HEADING to the base-class string getter; the
                // setter passes the same pair to UpdateField.
                return this.GetStringProperty("DESCRIPTION", "HEADING");
            }
            set {
                this.UpdateField("DESCRIPTION", "HEADING", value);
            }
        }
        #endregion Description

        #region TrackID
        public int TrackID {
            get {
                return this.GetIntProperty("TRACKID", "HEADING");
            }
            set {
                this.UpdateField("TRACKID", "HEADING", value);
            }
         }
        #endregion TrackID

        #region CommodityID
        public int CommodityID {
            get {
                return this.GetIntProperty("COMMODITY_ID", "HEADING");
            }
            set {
                this.UpdateField("COMMODITY_ID", "HEADING", value);
            }
         }
        /// <summary>
        /// Falls back to the literal n/a when COMMODITY_ID is 0 or negative; otherwise it looks up
        /// NAME in the COMMODITY table for that ID.
        /// </summary>
        public string ComodityName {
            get {
                string sCommodity = string.Empty;
                if (this.CommodityID > 0)
                    sCommodity = this.GetStringProperty("NAME", "COMMODITY", this.CommodityID);
                else
                    sCommodity = "n/a";
                return sCommodity;
            }
        }
        #endregion CommodityID

        #region Allow Unit Change by vendor
        public bool AllowVendorUnitEdit {
            get {
                return this.GetBoolProperty("ALLOW_UNIT_CHANGE_VENDOR", "HEADING");
            }
            set {
                this.UpdateField("ALLOW_UNIT_CHANGE_VENDOR", "HEADING", value);
            }
         }
        #endregion Description

        #region REQ_DELIVERABLE
        /// <summary>
        /// Prefers the requested date string whenever ReqDate differs from DateTime.MinValue;
        /// otherwise it formats ReqDeliveryDays with a localized unit word.
        /// </summary>
        public string ReqDelivarable {
            get {
                string sReqDelivarable = string.Empty;
                if (this.ReqDate != DateTime.MinValue)
                    sReqDelivarable = this.ReqDateString;
                else {
                    int iReqDelivarableDays = this.ReqDeliveryDays;
                    // Only counts above 1 take the plural string, so 3 gives 3 followed by the
                    // days text, while 1, 0 and negative counts take the singular day text.
                    sReqDelivarable = string.Format("{0} {1}", iReqDelivarableDays.ToString(), iReqDelivarableDays > 1 ? Globals.GetBasePageString("days") : Globals.GetBasePageString("day"));
                }
                return sReqDelivarable;
            }
        }
        #endregion REQ_DELIVERABLE

        #region ReqDateShow
        public bool ReqDateShow {
            get {
                return this.GetBoolProperty("REQ_DATE_SHOW", "HEADING");
            }
            set {
                this.UpdateField("REQ_DATE_SHOW", "HEADING", value);
            }
         }
        #endregion ReqDateShow

        #region Req_Com_date_show
        public bool ReqComDateShow {
            get {
                return this.GetBoolProperty("REQ_COM_DATE_SHOW", "HEADING");
            }
            set {
                this.UpdateField("REQ_COM_DATE_SHOW", "HEADING", value);
            }
         }
        #endregion Req_Com_date_show

        #region Inlcude in Pricing
        public bool VendorPriceReq {
            get {
                return this.GetBoolProperty("VENDOR_PRICE_REQ", "HEADING");
            }
            set {
                this.UpdateField("VENDOR_PRICE_REQ", "HEADING", value);
                // Turning the requirement off also resets CDB_ITEM_ID to 0 in a second update;
                // turning it on leaves CDB_ITEM_ID unchanged.
                if (!value)
                    this.UpdateField("CDB_ITEM_ID", "HEADING", 0);
            }
        }

        /// <summary>
        /// Decides whether this heading, or its subtree when bIncludeSubheadings is set, takes part
        /// in pricing for a vendor in a given currency. In the project's own currency that means
        /// some heading has a nonzero VENDOR_PRICE_REQ. In any other currency it means the vendor
        /// has at least one RESPONSE row in that currency.
        /// </summary>
        public bool IncludeInPricing(int iVendorID, int iCurrencyID, bool bIncludeSubheadings) {
            bool bIncludeInPricing = false;
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = new SqlConnection();
            sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
            sqlCommand.Connection.Open();
            try {
                sqlCommand.CommandText = string.Format("SELECT CURRENCY_ID FROM PROJECT WHERE PROJECT_ID = {0}", this.ProjectID);
                // The project currency is read first on the same open connection, and its
                // comparison with iCurrencyID picks which count runs next. A missing project row
                // gives a null scalar, which Convert.ToInt32 turns into 0.
                int iProjectCurrencyID = Convert.ToInt32(sqlCommand.ExecuteScalar());
                if (bIncludeSubheadings) {
                    if (iProjectCurrencyID == iCurrencyID)
                        sqlCommand.CommandText = string.Format("SELECT COUNT(*) FROM HEADING WHERE ISNULL(VENDOR_PRICE_REQ, 0) <> 0 AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))", this.ID);
                    else
                        sqlCommand.CommandText = string.Format("SELECT COUNT(*) FROM RESPONSE WHERE RESPONSE.CURRENCY_ID = {0} AND RESPONSE.VENDOR_ID = {1} AND RESPONSE.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({2}))", iCurrencyID, iVendorID, this.ID);
                } else {
                    if (iProjectCurrencyID == iCurrencyID)
                        sqlCommand.CommandText = string.Format("SELECT COUNT(*) FROM HEADING WHERE ISNULL(VENDOR_PRICE_REQ, 0) <> 0 AND HEADING_ID = {0}", this.ID);
                    else
                        sqlCommand.CommandText = string.Format("SELECT COUNT(*) FROM RESPONSE WHERE RESPONSE.CURRENCY_ID = {0} AND RESPONSE.VENDOR_ID = {1} AND RESPONSE.HEADING_ID ={2}", iCurrencyID, iVendorID, this.ID);
                }

                // A count above zero returns true, and a thrown query leaves the initial false.
                bIncludeInPricing = Convert.ToBoolean(sqlCommand.ExecuteScalar());
            } catch (Exception ex) {
            } finally {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return bIncludeInPricing;
        }

        /// <summary>
        /// Returns false as soon as one of this vendor's responses under this heading is priced in
        /// iCurrencyID. When iCurrencyID is the project currency any response qualifies; otherwise
        /// the response must be in that currency with a positive ForeignCurrencyComponent. With no
        /// responses at all it returns true, so a project in currency 1 asked about currency 2
        /// returns true unless some currency 2 response has a foreign component above zero.
        /// </summary>
        public bool PricingIsNull(int iVendorID, int iCurrencyID) {
            Project project = new Project(this.ProjectID, m_UserContextID);
            Responses responses = new Responses(this.ProjectID, this.ID, iVendorID, true, m_UserContextID);
            for (int i = 0; i < responses.Count; i++) {
                if (project.CurrencyID == iCurrencyID || (responses[i].CurrencyID == iCurrencyID && responses[i].ForeignCurrencyComponent > 0))
                    return false;
            }
            return true;
        }


        #endregion Inlcude in Pricing

        #region Sort Order
        public int SortOrder {
            get {
                return this.GetIntProperty("SORT_ORDER", "HEADING");
            }
            set {
                this.UpdateField("SORT_ORDER", "HEADING", value);
            }
         }
        #endregion Sort Order

        #region Heading Type

        public int HeadingTypeID {
            get {
                return this.GetIntProperty("HEADING_TYPE_ID", "HEADING");
            }
            set {
                this.UpdateField("HEADING_TYPE_ID", "HEADING", value);
            }
        }

        #endregion

        #region Exlcude
        /// <summary>
        /// Stores an integer exclusion mode in the EXCLUDE column: 0 excludes nothing, 1 excludes
        /// all responses, and a value above 1 is compared with each response's VendorID.
        /// </summary>
        public int Exclude
        {
            get
            {
                return this.GetIntProperty("EXCLUDE", "HEADING");
            }
            set
            {
                this.UpdateField("EXCLUDE", "HEADING", value);
                //if sections have been set to exclude, exclude the responses
                if (value != 0)
                {
                    // Setting 0 skips this block, so responses excluded earlier are not switched
                    // back on; this loop only ever sets Include to false.
                    Responses oResponses = new Responses(this.ID, true);
                    foreach (Response oResponse in oResponses)
                    {
                        // With value 1 every response under this heading is excluded. With, say,
                        // 42, every response whose VendorID is not 42 is excluded, and vendor 42's
                        // responses keep their current Include flag.
                        if(value == 1)
                            oResponse.Include = false;
                        else if(value > 1 && value != oResponse.VendorID)
                            oResponse.Include = false;
                    }
                }
                
            }
        }
        #endregion Exclude

        #region GetRequirementText
        /// <summary>
        /// Return a string containing the base language text for use within
        /// the Requirements Summary document
        /// </summary>
        public string GetRequirementText(int iUserID) {
            int iBaseLanguageID = 0;
            // If using Edit Language, load text for this
            Project oProject = new Project(this.ProjectID, iUserID);
            // HttpContext.Current must be non-null here, so this only works inside a web request.
            // A session EditLanguage above zero overrides the project's base language, and a
            // missing or zero value falls back to BaseLanguageID.
            if (HttpContext.Current.Session["EditLanguage"] != null && Convert.ToInt32(HttpContext.Current.Session["EditLanguage"]) > 0) {
                iBaseLanguageID = Convert.ToInt32(HttpContext.Current.Session["EditLanguage"]);
            } else {
                iBaseLanguageID = oProject.BaseLanguageID;
            }
            StringBuilder sRequirementText = new StringBuilder();
            // Loads this heading's paragraphs, then scans each paragraph's details for the first
            // one in the chosen language.
            Paragraphs oParagraphs = new Paragraphs(this.ID, true);
            foreach (Paragraph oParagraph in oParagraphs) {
                foreach (ParagraphDetail oParagraphDetail in oParagraph.ParagraphDetails) {
                    if (oParagraphDetail.LanguageID == iBaseLanguageID) {
                        // The selection check runs only once a matching-language detail is found,
                        // and both breaks skip the rest of that paragraph's details. An unselected
                        // paragraph therefore contributes nothing, and so does a paragraph with no
                        // detail in that language.
                        if (!oParagraph.ParagraphSelected(this.ID))
                            break;
                        // Each kept paragraph adds its detail HTML, then its attachment markup,
                        // then a br tag, so the returned string is HTML.
                        sRequirementText.AppendFormat("{0}{1}<br/>", oParagraphDetail.DetailHtml, oParagraphDetail.GetParagraphDetailAttachments());
                        break;
                    }
                }
            }
            return sRequirementText.ToString();
        }
        #endregion

        #region GetPricingPFATotal
        /// <summary>
        /// Sums prices for one vendor across every pricing subheading that
        /// LoadAllSubHeadingsWithPricing returns for iHeadingID, optionally weighting each response
        /// by its EvaluateFactor.
        /// </summary>
        public static decimal GetPricingEFATotal(int iHeadingID, int iVendorID, int iCurrencyID, int iUserContextID, bool bCalculated) {
            Headings headings = new Headings();
            headings.LoadAllSubHeadingsWithPricing(iHeadingID);
            decimal dPFATotal = 0;
            foreach (Heading heading in headings) {
                // The first pass only finds out whether any of this heading's responses for the
                // vendor has Accept above zero, because that changes which responses the second
                // pass counts.
                bool bIsAccpeted = false;
                Responses responses = new Responses(Document.GetProjectID(iHeadingID), heading.ID, iVendorID, true, 1);
                foreach (Response response in responses) {
                    if (response.Accept > 0) {
                        bIsAccpeted = true;
                        break;
                    }
                }
                foreach (Response response in responses) {
                    decimal dModifier = 1;
                    // With bCalculated false the modifier stays 1, so a response with Price 10 and
                    // Units 3 adds 30; with bCalculated true and an EvaluateFactor of 1.2 it adds
                    // 36.
                    if (bCalculated)
                        dModifier = response.EvaluateFactor;
                    // 20577 - calculated price if no response, make sure the user allows to use this price (Exclude), this section has been accepted or this vendor is included
                    if ((response.Accept > 0 && (heading.Exclude == 0 || heading.Exclude == iVendorID)) || (!bIsAccpeted && response.Include && (heading.Exclude == 0 || heading.Exclude == iVendorID))) {
                        // With foreign currency supported, a request in the currency of
                        // iHeadingID's project adds Price times Units. A request in another
                        // currency adds ForeignCurrencyComponent times Units only for responses in
                        // that currency, and other responses add nothing.
                        if (Project.GetIsForeignCurrencySupported(heading.ProjectID)) {
                            if (Project.GetCurrencyID(Heading.GetProjectID(iHeadingID)) == iCurrencyID)
                                dPFATotal += (response.Price * response.Units) * dModifier;
                            else if (response.CurrencyID == iCurrencyID)
                                dPFATotal += (response.ForeignCurrencyComponent * response.Units) * dModifier;
                        } else {
                            // Without foreign currency support iCurrencyID is not consulted, and
                            // Price times Units is used for every qualifying response.
                            dPFATotal += (response.Price * response.Units) * dModifier;
                        }
                    }
                }

            }
            // With no pricing subheadings or no qualifying responses, the total stays 0.
            return dPFATotal;
        }
        #endregion
    }
}
