/*
 * Works out a heading's late-delivery penalty, exposes heading fields stored in the HEADING table,
 * and runs validation checks that a GetValidation call selects with ValidateOption flags. The
 * penalty uses the heading's own PenaltyStart, or else the promised date of its accepted response,
 * and counts whole days up to the completion date or a fallback date. GetValidation splits the
 * flags into single options, calls the matching check for each one and returns the error for the
 * first check that fails, or NONE. Most checks shown here open a new SqlConnection, run a query
 * that returns one count, and turn a zero or non-zero count into a bool.
 */
using System;
using System.Web;
using System.Collections;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;

using BeldeRen.Utils;

namespace BeldeRen
{
    public partial class Heading : BaseObject
    {
        /// <summary>
        /// Charges PenaltyDayRate for each calendar day from the penalty start to the completion
        /// date. For example, a rate of 50 and a start ten days before CompletedDate give 10 * 50 =
        /// 500. The result is 0 when there is no rate, no start date, or no positive amount.
        /// </summary>
        public decimal AccummulatedPenalty
        {
            get
            {
                DateTime penaltyStart = DateTime.MinValue;
                // DateTime.MinValue means unset here, so an explicit PenaltyStart takes priority
                // and the database lookup below runs only when it is missing.
                if(PenaltyStart != DateTime.MinValue)
                {
                    penaltyStart = PenaltyStart;
                }
                else
                {
                    // Loads the accepted response for this heading and project. If there is none,
                    // penaltyStart stays MinValue and the property returns 0.
                    Responses loadResponses = new Responses(this.m_UserContextID);
                    Response acceptedResponse = loadResponses.LoadAcceptedResponseByHeading(base.ID, ProjectID);
                    if(acceptedResponse != null)
                    {
                        penaltyStart = acceptedResponse.PromDate;
                    }
                }
                // A rate of zero or below, or no start date, skips the calculation entirely.
                if(PenaltyDayRate > 0 && 
                    penaltyStart != DateTime.MinValue)
                {
                    // An unfinished heading, whose CompletedDate is MinValue, is measured up to
                    // Globals.TimeZoneOffSet instead.
                    DateTime compDate = (CompletedDate != DateTime.MinValue ? CompletedDate : Globals.TimeZoneOffSet);
                    // Counts the calendar days between the two dates, leap days included, ignoring
                    // the time of day.
                    int days = (compDate.Date - penaltyStart.Date).Days;
                    // The int day count is promoted to decimal, so for example 3 days at 12.5
                    // gives exactly 37.5.
                    decimal amount = (days * PenaltyDayRate);
                    // A completion date earlier than the start gives negative days and a negative
                    // amount, and that is reported as 0 rather than as a credit.
                    if(amount > 0)
                    {
                        return amount;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Like the other stored properties below, this one reads and writes the named column of
        /// the HEADING table through the base-class helpers. Each setter writes through UpdateField
        /// with the column and table names given.
        /// </summary>
        public int Weighting
        {
            get
            {
                return GetIntProperty("WEIGHTING", "HEADING");
            }
            set
            {
                UpdateField("WEIGHTING", "HEADING", value);
            }
        }
        public bool EditWeighting
        {
            get
            {
                return GetBoolProperty("EDIT_WEIGHTING", "HEADING");
            }
            set
            {
                UpdateField("EDIT_WEIGHTING", "HEADING", value);
            }
        }
        public bool ShowVendorWeight
        {
            get
            {
                return GetBoolProperty("SHOW_VENDOR_WEIGHT", "HEADING");
            }
            set
            {
                UpdateField("SHOW_VENDOR_WEIGHT", "HEADING", value);
            }
        }
        /// <summary>
        /// Held as an int rather than a bool, so callers compare it against values and do not test
        /// it as a flag.
        /// </summary>
        public int DeliveryDateReq
        {
            get
            {
                return GetIntProperty("DELIVERY_DATE_REQ", "HEADING");
            }
            set
            {
                UpdateField("DELIVERY_DATE_REQ", "HEADING", value);
            }
        }
        /// <summary>
        /// Backed by the REQ_DATE_DAYS column, whose name differs from the property name.
        /// </summary>
        public int ReqDeliveryDays
        {
            get
            {
                return GetIntProperty("REQ_DATE_DAYS", "HEADING");
            }
            set
            {
                UpdateField("REQ_DATE_DAYS", "HEADING", value);
            }
        }
        /// <summary>
        /// Backed by the REQ_COM_DATE_DAYS column.
        /// </summary>
        public int ReqCommissionDays
        {
            get
            {
                return GetIntProperty("REQ_COM_DATE_DAYS", "HEADING");
            }
            set
            {
                UpdateField("REQ_COM_DATE_DAYS", "HEADING", value);
            }
        }
        public int Points
        {
            get
            {
                return GetIntProperty("POINTS", "HEADING");
            }
            set
            {
                UpdateField("POINTS", "HEADING", value);
            }
        }
        /// <summary>
        /// Backed by the T_MAX column.
        /// </summary>
        public int TechnicalMaxScore
        {
            get
            {
                return GetIntProperty("T_MAX", "HEADING");
            }
            set
            {
                UpdateField("T_MAX", "HEADING", value);
            }
        }
        public string Comments
        {
            get
            {
                return GetStringProperty("COMMENTS", "HEADING");
            }
            set
            {
                UpdateField("COMMENTS", "HEADING", value);
            }
        }
        /// <summary>
        /// Writes go through SetDate rather than UpdateField, unlike the other setters in this
        /// file. Code here treats a MinValue read as "not completed".
        /// </summary>
        public DateTime CompletedDate
        {
            get
            {
                return GetDateProperty("COMPLETED_DATE", "HEADING");
            }
            set
            {
                SetDate("COMPLETED_DATE", "HEADING", value);
            }
        }
        /// <summary>
        /// Gives a display string for the completion date, or the localized "Unavailable" text when
        /// the date is unset.
        /// </summary>
        public string CompletedDateString
        {
            get
            {
                DateTime complete_date = CompletedDate;
                // new DateTime(1, 1, 1) equals DateTime.MinValue, so only an unset date takes this
                // branch.
                if (complete_date.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    // Formats as a two-digit day, the abbreviated month name for the current
                    // culture, and a four-digit year.
                    return CompletedDate.ToString("dd MMM yyyy");
                }
            }
        }
        /// <summary>
        /// Each read builds a new Heading from ParentID and the current user context. Nothing is
        /// cached, so repeated reads repeat that construction.
        /// </summary>
        public Heading ParentHeading
        {
            get
            {
                return new Heading(ParentID, m_UserContextID);
            }
        }
        /// <summary>
        /// Convenience overload that validates this heading together with its sub-headings.
        /// </summary>
        public ValidateError GetValidation(ValidateOption ValidationFlags)
        {
            return GetValidation(ValidationFlags, true);
        }
        /// <summary>
        /// Checks each option set in ValidationFlags and returns the error of the first one that
        /// fails. When every selected check passes, or no known option is set, it returns
        /// ValidateError.NONE. Options with no case fall out of the switch and the loop moves on to
        /// the next flag.
        /// </summary>
        public ValidateError GetValidation(ValidateOption ValidationFlags, bool Recursive)
        {
            // EnumReader splits the combined flag value into its single option values, so one call
            // can request several checks at once.
            ArrayList flags = EnumReader.GetValuesFromEnum(typeof(ValidateOption), (int)ValidationFlags);
            foreach (int flag in flags)
            {
                ValidateOption val = (ValidateOption)flag;
                switch (val)
                {
                    case ValidateOption.DELIVERYFAILURE:
                        // The delivery checks run only when Exclude is 0 or equals the selected
                        // vendor unit. For any other excluded vendor, the option is passed over
                        // without a query.
                        if ((this.Exclude == 0 || this.Exclude == this.SelectedVendorUnitID) && this.ValidateDeliveryFailure(this.SelectedVendorUnitID, Recursive) == false) return ValidateError.DELIVERYFAILURE;
                        continue;
                    case ValidateOption.IMMINENT_DELIVERY:
                        if ((this.Exclude == 0 || this.Exclude == this.SelectedVendorUnitID) && this.ValidateImminentDelivery(this.SelectedVendorUnitID, Recursive) == false) return ValidateError.IMMINENT_DELIVERY;
                        continue;
                    case ValidateOption.DELIVERY_DATE:
                        // Some checks receive this heading object while others use base.ID
                        // internally. All of them take the Recursive flag, except the
                        // late-delivery, late-commissioning and pricing checks.
                        if (this.ValidateDeliveryDate(this, Recursive) == false) return ValidateError.DELIVERY_DATE;
                        continue;
                    case ValidateOption.LATE_DELIVERY_REQUIRED:
                        if (this.ValidateLateDeilveryRequire(this.SelectedVendorUnitID) == false) return ValidateError.LATE_DELIVERY_REQUIRED;
                        continue;
                    case ValidateOption.LATE_COMMISSIONING_REQUIRED:
                        if (this.ValidateLateCommissioningRequire(this.SelectedVendorUnitID) == false) return ValidateError.LATE_COMMISSIONING_REQUIRED;
                        continue;
                    case ValidateOption.EDITABLE_PARAGRAPHS:
                        if (this.ValidateParagraphsEditable(this, Recursive) == false) return ValidateError.EDITABLE_PARAGRAPHS;
                        continue;
                    case ValidateOption.EXCLUDED:
                        if (this.ValidateExclusionAccepted(this, this.SelectedVendorUnitID, Recursive) == false) return ValidateError.EXCLUDED;
                        continue;
                    case ValidateOption.SCORING_COMPLETE:
                        if (this.ValidateScoringCompleted(this, this.SelectedVendorUnitID, Recursive) == false) return ValidateError.SCORING_COMPLETE;
                        continue;
                    case ValidateOption.HAS_ATTACHMENT:
                        // This option works the other way round from the rest: it fails when any
                        // attachment source exists. The source is any of the heading's own
                        // attachments, correspondence attachments, response attachments or
                        // delivery attachments. It passes only when all four report none.
                        if ((this.ValidateHasAttachments(this, Recursive) == false) &&
                            (this.ValidateHasCorrespondenceAttachments(this.SelectedVendorUnitID, this.m_UserContextID, Recursive) == false) &&
                            (this.ValidateHasResponseAttachments(this.SelectedVendorUnitID, Recursive) == false) &&
                            (this.ValidateHasDeliveryAttachments(this, Recursive) == false))
                            continue;
                        return ValidateError.HAS_ATTACHMENT;
                    // This option also fails on presence. Any correspondence counted for the
                    // vendor and user returns HAS_CORRESPOND.
                    case ValidateOption.HAS_CORRESPOND:
                        if (this.ValidateHasCorrespondence(this.SelectedVendorUnitID, this.m_UserContextID, Recursive))
                            return ValidateError.HAS_CORRESPOND;
                        continue;
                    case ValidateOption.UNITS_ENTERED:
                        if (this.ValidateUnitsEntered(this, Recursive) == false) return ValidateError.UNITS_ENTERED;
                        continue;
                    case ValidateOption.PARAGRAPH_ACCEPTED:
                        if (this.ValidateOptionAccepted(this, this.SelectedVendorUnitID, Recursive) == false) return ValidateError.PARAGRAPH_ACCEPTED;
                        continue;
                    case ValidateOption.PARAGRAPH_SELECTED:
                        if (this.ValidateParagraphSelected(this, Recursive) == false) return ValidateError.PARAGRAPH_SELECTED;
                        continue;
                    case ValidateOption.EDITABLE_PARAGRAPHS_NOHISTORY:
                        if (this.ValidateParagraphsEditableNoHistory(this, Recursive) == false) return ValidateError.EDITABLE_PARAGRAPHS_NOHISTORY;
                        continue;
                    case ValidateOption.PARAGRAPHS_AVAILABLE:
                        if (this.ValidateParagraphsAvailable(this, Recursive) == false) return ValidateError.PARAGRAPHS_AVAILABLE;
                        continue;
                    case ValidateOption.REVISIONACCEPTED:
                        // A failed revision check returns the error named REVISIONNOTACCEPTED,
                        // which differs from the option name.
                        if (this.ValidateRevisionAccepted(this.SelectedVendorUnitID, Recursive) == false) return ValidateError.REVISIONNOTACCEPTED;
                        continue;
                    case ValidateOption.NOSUBMISSION:
                        if (this.ValidateNoSubmission(this, this.SelectedVendorUnitID, Recursive) == false) return ValidateError.NOSUBMISSION;
                        continue;
                    case ValidateOption.CORRESPONDENCE_DONE:
                        if (this.ValidateCorrespondenceDone(this.SelectedVendorUnitID, this.m_UserContextID, Recursive) == false) return ValidateError.CORRESPONDENCE_DONE;
                        continue;
                    case ValidateOption.ALL_PRICED:
                        // The pricing check always covers the heading's sub-headings, because its
                        // query has no non-recursive form.
                        if (this.ValidatePricedItems() == false) return ValidateError.ALL_PRICED;
                        continue;
                    case ValidateOption.HEADING_TRANSLATION:
                        // A failed translation check returns HEADING_TRANSLATION_NOT_COMPLETED
                        // rather than an error with the option's own name.
                        if (this.ValidateHeadingTranslated(Recursive) == false) return ValidateError.HEADING_TRANSLATION_NOT_COMPLETED;
                        continue;
                }
            }
            return ValidateError.NONE;
        }
        /// <summary>
        /// Returns false only for an exact DateTime.MinValue. Any other value, including another
        /// time on the same first day, returns true.
        /// </summary>
        private bool DateNotNullOrMin(DateTime vDate)
        {
            DateTime min = DateTime.MinValue;
            if (min.CompareTo(vDate) == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true when no pricing paragraph under this heading or its sub-headings is missing
        /// a unit price or quantity. An exception is traced and gives false.
        /// </summary>
        public bool ValidatePricedItems()
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();

                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // The cursor walks each distinct pricing paragraph linked to the heading tree from
                // GetSubHeadings. It takes every paragraph of a heading whose HEADING_SELECTION_ID
                // is 1, but only the selected paragraphs of a heading whose ID is 2 or 3. A
                // paragraph is counted when UNIT_PRICE or QTY is null or zero.
                cmd.CommandText = @"
BEGIN
DECLARE @heading_id INT;
SET @heading_id = @pHeadingID;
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
	SET @PRICECOUNT = @PRICECOUNT + (SELECT COUNT(PARAGRAPH_ID) FROM PARAGRAPH WHERE PARAGRAPH_ID = @PARAGRAPH_ID AND PARAGRAPH.ISPRICING = 1 AND (ISNULL(UNIT_PRICE, 0) = 0 OR ISNULL(QTY,0) = 0));
	FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 END;
 CLOSE SELECTCURSOR;
 DEALLOCATE SELECTCURSOR;
 SELECT @PRICECOUNT AS TOTALPRICECOUNT;
END;";
                cmd.Parameters.AddWithValue("@pHeadingID", base.ID);

                // Convert.ToBoolean turns any non-zero count into true, so it is negated. For
                // example, a count of 2 unpriced paragraphs gives true, and the method returns
                // false.
                return !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                // The error is only traced. Control then reaches the final return false, so a
                // query failure also fails the check.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            // Reached only when the try block threw.
            return false;
        }
        /// <summary>
        /// Defaults to the recursive check over the heading tree.
        /// </summary>
        internal bool ValidateCorrespondenceDone(int VendorUnitID, int UserID)
        {
            return ValidateCorrespondenceDone(VendorUnitID, UserID, true);
        }
        /// <summary>
        /// Returns true when no correspondence the user is expected to act on is still not done.
        /// </summary>
        internal bool ValidateCorrespondenceDone(int VendorUnitID, int UserID, bool bRecursive)
        {
            // A user without RESPOND permission on this heading skips the query and always gets
            // true. A query error gives false.
            bool blValidation = true;
            // The permission is checked against this heading's ID and the UserID passed in.
            if (RoleManager.IsEnable(UserID, base.ID, Permisson.RESPOND))
            {
                SqlCommand oCmd = new SqlCommand();
                oCmd.Connection = new SqlConnection();

                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                // The connection is opened before the try block, so a failure to open is thrown to
                // the caller rather than turned into false.
                oCmd.Connection.Open();
                try
                {
                    oCmd.Parameters.AddWithValue("@pHeadingID", base.ID);
                    oCmd.Parameters.AddWithValue("@pUserID", UserID);
                    oCmd.Parameters.AddWithValue("@pVendorUnitID", ((VendorUnitID == 1) ? 0 : VendorUnitID)); // only send 0 to storedproc when unassigned has been selected
                    // The recursive form hands the count to the GetCorrespondenceNotActionedCount
                    // function. The inline query counts not-done rows for this heading only, and
                    // treats a user whose unit has UNIT_TYPE_ID 2 as a vendor. A vendor counts
                    // rows whose VENDOR_ID is their own unit, written by type-1 users or by other
                    // type-2 users. Otherwise it counts VENDOR_ID 1 rows written by other type-1
                    // users and by users of linked type-2 units. A non-zero vendor unit narrows
                    // both of those to that unit or to rows with no relevant unit. Only units
                    // linked to the project with SUBMISSION_STATUS other than 1 or 3 are counted.
                    if (bRecursive)
                    {
                        oCmd.CommandText = @"SELECT CORRESPONDENCE_COUNT FROM GetCorrespondenceNotActionedCount(@pHeadingID,@pUserID,@pVendorUnitID) ";
                        blValidation = !Convert.ToBoolean(oCmd.ExecuteScalar());
                    }
                    else
                    {
                        // check for correspondece that are not done. will not check for your own profile
                        // Buyer only has correspondence from vendors
                        // Vendors only has correspondence from buyers
                        oCmd.CommandText = @"BEGIN
                          DECLARE @heading_id INT;
                          SET @heading_id = @pHeadingID;
                          DECLARE @user_id INT;
                          SET @user_id = @pUserID;
                          DECLARE @vendor_unit_id INT;
                          SET @vendor_unit_id = @pVendorUnitID;

                         DECLARE @HEADING_ID1 INT;
                         DECLARE @COUNT INT;
                         SET @COUNT = 0;
                         DECLARE @ISVENDOR INT;
                         DECLARE @USER_UNIT_ID INT;
 
                         IF (SELECT     dbo.UNIT.UNIT_TYPE_ID
                          FROM dbo.UNIT INNER JOIN
                          dbo.[USER] ON dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID
                          WHERE (dbo.[USER].USER_ID = @user_id)) = 2
                          SET @ISVENDOR = 1;
                         ELSE
                          SET @ISVENDOR = 0;

                         SET @USER_UNIT_ID = (SELECT UNIT_ID FROM [USER] WHERE [USER_ID] = @user_id);

                         DECLARE SELECTCURSOR CURSOR FOR
                          SELECT HEADING_ID FROM HEADING WHERE HEADING_ID = @heading_id;
 
                         OPEN SELECTCURSOR;
                         FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                         WHILE @@FETCH_STATUS = 0
                         BEGIN
                          IF @ISVENDOR = 1
                         BEGIN
  
                          SET @COUNT = @COUNT + (SELECT COUNT(*) FROM dbo.CORRESPOND
                           WHERE (HEADING_ID = @HEADING_ID1) AND (ISNULL(DONE,0) = 0) AND (VENDOR_ID = @USER_UNIT_ID) AND 
                              (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @HEADING_ID1) AND SUBMISSION_STATUS NOT IN (1,3))) AND
                              (UPDATE_USER_ID <> @user_id) AND 
                              (UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 2))); 
  
  
                          SET @COUNT = @COUNT + (SELECT COUNT(*) FROM dbo.CORRESPOND
                           WHERE (HEADING_ID = @HEADING_ID1) AND (ISNULL(DONE,0) = 0) AND (VENDOR_ID = @USER_UNIT_ID) AND 
                              (VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @HEADING_ID1) AND SUBMISSION_STATUS NOT IN (1,3))) AND 
                                 (UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 1))); 
                         END
                          ELSE
                         BEGIN
                            IF @vendor_unit_id <> 0
                          BEGIN
   
                           SET @COUNT = @COUNT + (SELECT COUNT (*) FROM dbo.CORRESPOND
                            WHERE (HEADING_ID = @HEADING_ID1) AND (ISNULL(DONE,0) = 0) AND (VENDOR_ID = 1) AND (UPDATE_USER_ID <> @user_id) AND 
                               (UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 1)) AND 
                               ((RELEVANT_BUSINESSUNIT_ID = @vendor_unit_id) AND (RELEVANT_BUSINESSUNIT_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @HEADING_ID1) AND SUBMISSION_STATUS NOT IN (1,3))))); 
   
   
                           SET @COUNT = @COUNT + (SELECT COUNT (*) FROM dbo.CORRESPOND
                            WHERE (HEADING_ID = @HEADING_ID1) AND (ISNULL(DONE,0) = 0) AND (VENDOR_ID = 1) AND (UPDATE_USER_ID <> @user_id) AND 
                            (UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 1)) AND 
                            ((ISNULL(RELEVANT_BUSINESSUNIT_ID,0) = 0))); 
   
   
                           SET @COUNT = @COUNT + (SELECT COUNT (*) FROM dbo.CORRESPOND
                            WHERE (HEADING_ID = @HEADING_ID1) AND (ISNULL(DONE,0) = 0) AND (VENDOR_ID = 1) AND 
                            UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] WHERE (UNIT_ID = @vendor_unit_id) AND UNIT_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 2) AND PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @HEADING_ID1) AND SUBMISSION_STATUS NOT IN (1,3))));
                          END;
                           ELSE
                          BEGIN 
   
                           SET @COUNT = @COUNT + (SELECT COUNT (*) FROM dbo.CORRESPOND
                            WHERE (HEADING_ID = @HEADING_ID1) AND (ISNULL(DONE,0) = 0) AND (VENDOR_ID = 1) AND (UPDATE_USER_ID <> @user_id) AND 
                            (UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 1)) AND 
                            ((ISNULL(RELEVANT_BUSINESSUNIT_ID,0) = 0) OR ((RELEVANT_BUSINESSUNIT_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @HEADING_ID1) AND SUBMISSION_STATUS NOT IN (1,3)))))); 
   
   
                           SET @COUNT = @COUNT + (SELECT COUNT (*) FROM dbo.CORRESPOND
                            WHERE (HEADING_ID = @HEADING_ID1) AND (ISNULL(DONE,0) = 0) AND (VENDOR_ID = 1) AND 
                            UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] WHERE UNIT_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 2) AND PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @HEADING_ID1) AND SUBMISSION_STATUS NOT IN (1,3)))); 
                          END
                         END;

                          FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                         END;
                         CLOSE SELECTCURSOR;
                         DEALLOCATE SELECTCURSOR;
                            SELECT @COUNT AS CORRESPONDENCE_COUNT;
                        END;";
                        // A count of zero means everything is done, so the converted count is
                        // negated. For example, a count of 3 gives false.
                        blValidation = !Convert.ToBoolean(oCmd.ExecuteScalar());
                    }
                }
                catch
                {
                    // Any query error fails the check.
                    blValidation = false;
                }
                finally
                {
                    oCmd.Connection.Close();
                    oCmd = null;
                }
            }
            return blValidation;
        }
        /// <summary>
        /// Defaults to counting correspondence over the heading tree.
        /// </summary>
        private bool ValidateHasCorrespondence(int VendorUnitID, int UserID)
        {
            return ValidateHasCorrespondence(VendorUnitID, UserID, true);
        }
        /// <summary>
        /// Returns true when any correspondence exists for this heading, vendor unit and user.
        /// Unlike ValidateCorrespondenceDone, it does not check permissions and passes VendorUnitID
        /// through unchanged, with no mapping of 1 to 0. In GetValidation a true result raises
        /// HAS_CORRESPOND.
        /// </summary>
        private bool ValidateHasCorrespondence(int VendorUnitID, int UserID, bool bRecursive)
        {
            // The catch below is empty, so a query error leaves this at true and reports that
            // correspondence exists.
            bool blValidation = true;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = new SqlConnection();

            oCmd.Connection.ConnectionString = Globals.ConnectionString;
            // Opening happens before the try block, so a failure to open is thrown to the caller.
            oCmd.Connection.Open();
            try
            {
                oCmd.Parameters.AddWithValue("@pHeadingID", base.ID);
                oCmd.Parameters.AddWithValue("@pUserID", UserID);
                oCmd.Parameters.AddWithValue("@pVendorUnitID", VendorUnitID);
                // The recursive form defers to the GetCorrespondenceCount function.
                if (bRecursive)
                {
                    oCmd.CommandText = @"SELECT CORRESPONDENCE_COUNT FROM GetCorrespondenceCount(@pHeadingID,@pUserID,@pVendorUnitID) ";
                    blValidation = Convert.ToBoolean(oCmd.ExecuteScalar());
                }
                else
                {
                    // AND binds tighter than OR, so each WHERE line is its own alternative, and
                    // every alternative is limited to this heading. A vendor counts rows written
                    // by their own unit with VENDOR_ID equal to the vendor unit or to 1, plus rows
                    // written by type-1 users with VENDOR_ID equal to their own unit. Other users
                    // count type-1 rows for the vendor unit, type-1 rows with VENDOR_ID 1 and a
                    // relevant unit of the vendor or 0, and the vendor unit's own rows with
                    // VENDOR_ID 1 that name it as the relevant unit.
                    oCmd.CommandText = @"BEGIN
                        DECLARE @heading_id INT;
                        SET @heading_id = @pHeadingID;
                        DECLARE @user_id INT;
                        SET @user_id = @pUserID;
                        DECLARE @vendor_unit_id INT;
                        SET @vendor_unit_id = @pVendorUnitID;
 
                        DECLARE @HEADING_ID1 INT;
                        DECLARE @COUNT INT;
                        SET @COUNT = 0;
                        DECLARE @ISVENDOR INT;
                        DECLARE @USER_UNIT_ID INT;
 
                        IF (SELECT     dbo.UNIT.UNIT_TYPE_ID
                        FROM dbo.UNIT INNER JOIN
                        dbo.[USER] ON dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID
                        WHERE (dbo.[USER].USER_ID = @user_id)) = 2
                        SET @ISVENDOR = 1;
                        ELSE
                        SET @ISVENDOR = 0;

                        SET @USER_UNIT_ID = (SELECT UNIT_ID FROM [USER] WHERE [USER_ID] = @user_id);

                        DECLARE SELECTCURSOR CURSOR FOR
                        SELECT HEADING_ID FROM HEADING WHERE HEADING_ID = @heading_id;
 
                        OPEN SELECTCURSOR;
                        FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                        WHILE @@FETCH_STATUS = 0
                        BEGIN
                        IF @ISVENDOR = 1
                        SET @COUNT = @COUNT + (SELECT COUNT(CORRESPOND_ID) FROM dbo.CORRESPOND
                        WHERE (UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = @USER_UNIT_ID)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = @vendor_unit_id) OR
                        (UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = @USER_UNIT_ID)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = 1)  OR
                        (UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = @USER_UNIT_ID));
                        ELSE
                        SET @COUNT = @COUNT + (SELECT COUNT(CORRESPOND_ID) FROM dbo.CORRESPOND
                        WHERE (UPDATE_USER_ID IN(SELECT dbo.[USER].USER_ID  FROM  dbo.[USER] INNER JOIN  dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID WHERE (dbo.UNIT.UNIT_TYPE_ID = 1))) AND (HEADING_ID = @HEADING_ID1)  AND (VENDOR_ID = @vendor_unit_id) OR
                        (UPDATE_USER_ID IN(SELECT dbo.[USER].USER_ID  FROM  dbo.[USER] INNER JOIN  dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID WHERE (dbo.UNIT.UNIT_TYPE_ID = 1))) AND (HEADING_ID = @HEADING_ID1) AND  ((RELEVANT_BUSINESSUNIT_ID = @vendor_unit_id) OR(RELEVANT_BUSINESSUNIT_ID = 0)) AND VENDOR_ID = 1 OR
                        (UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = @vendor_unit_id)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = 1) AND RELEVANT_BUSINESSUNIT_ID = @vendor_unit_id);

                        FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                        END;
                        CLOSE SELECTCURSOR;
                        DEALLOCATE SELECTCURSOR;
                        SELECT @COUNT AS CORRESPONDENCE_COUNT;
                        END; ";
                    // Unlike the other checks, the count is not negated: any non-zero count
                    // returns true.
                    blValidation = Convert.ToBoolean(oCmd.ExecuteScalar());
                }
            }
            catch
            {
            }
            finally
            {
                // The connection is closed on every path after a successful open.
                oCmd.Connection.Close();
                oCmd = null;
            }
            return blValidation;
        }
        /// <summary>
        /// Defaults to checking the heading together with its sub-headings.
        /// </summary>
        internal bool ValidateDeliveryFailure(int VendorID)
        {
            return ValidateDeliveryFailure(VendorID, true);
        }
        /// <summary>
        /// Returns true when no accepted response from this vendor has passed a promised date that
        /// the heading has not yet met.
        /// </summary>
        internal bool ValidateDeliveryFailure(int VendorID, bool bRecursive)
        {
            // Any exception in the try sets this to false, so a failed query fails the check.
            bool blValidation = true;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = new SqlConnection();

            oCmd.Connection.ConnectionString = Globals.ConnectionString;
            oCmd.Connection.Open();
            try
            {
                oCmd.Parameters.AddWithValue("@pHeadingID", base.ID);
                oCmd.Parameters.AddWithValue("@pVendorID", VendorID);
                // The two queries differ only in scope. The recursive one uses every heading
                // returned by GetSubHeadings, and the other uses this heading alone.
                if (bRecursive)
                {
                    // A response counts when ACCEPT is above 0 and one of two conditions holds.
                    // Either the heading has no DEL_DATE, the vendor is the project's
                    // VENDOR_UNIT_ID, and PROM_DATE is set and not after the
                    // Globals.SqlTimeZoneOffset expression. Or the heading has no COM_DATE and
                    // PROM_COM_DATE is set and not after that expression. Both the {0} placeholder
                    // and the concatenation put the same SqlTimeZoneOffset text into the SQL.
                    oCmd.CommandText = String.Format(
                    @"SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@pHeadingID))
                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = @pVendorID AND RESPONSE.VENDOR_ID = (SELECT VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID = HEADING.PROJECT_ID) 
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0 	
                    AND ((PROM_DATE IS NOT NULL) AND ({0} >= PROM_DATE)))OR
                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = @pVendorID  
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_COM_DATE IS NOT NULL) AND (" + Globals.SqlTimeZoneOffset + " >= PROM_COM_DATE))))",
                    Globals.SqlTimeZoneOffset);
                }
                else
                {
                    // Same conditions as the recursive query, with HEADING_ID matched directly.
                    oCmd.CommandText = String.Format(
                    @"SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE HEADING.HEADING_ID = @pHeadingID
                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = @pVendorID AND RESPONSE.VENDOR_ID = 
                    (SELECT PROJECT.VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID = HEADING.PROJECT_ID) 
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0 	
                    AND ((PROM_DATE IS NOT NULL) AND ({0} >= PROM_DATE)))OR
                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = @pVendorID  
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_COM_DATE IS NOT NULL) AND (" + Globals.SqlTimeZoneOffset + " >= PROM_COM_DATE))))",
                    Globals.SqlTimeZoneOffset);
                }

                // Any counted response means a missed date, so a non-zero count gives false.
                blValidation = !Convert.ToBoolean(oCmd.ExecuteScalar());
            }
            catch
            {
                blValidation = false;
            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }
            return blValidation;
        }
        /// <summary>
        /// Defaults to the recursive form of the imminent-delivery check.
        /// </summary>
        internal bool ValidateImminentDelivery(int VendorID)
        {
            return ValidateImminentDelivery(VendorID, true);
        }
        /// <summary>
        /// Defaults to the recursive form. GetValidation calls this single-argument form, so the
        /// late-delivery option always uses the recursive check.
        /// </summary>
        internal bool ValidateLateDeilveryRequire(int VendorID)
        {
            return ValidateLateDeilveryRequire(VendorID, true);
        }
    }
}
