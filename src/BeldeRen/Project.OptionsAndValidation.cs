/*
 * Adds database-backed read-only flags, vendor name lists, date and option properties to Project,
 * along with static validators that run against a project id. The counting properties, the vendor
 * lists and most validators each open their own SqlConnection from Globals.ConnectionString,
 * query, and close it, so nothing is cached and every read hits the database. Most validators
 * return true without querying when GetStatus reports TenderSent or later but not Closed.
 * ValidateRevisionAccepted and ValidateOptionAccepted skip the check for every status from
 * TenderSent on, Closed included. Several validators first recurse into linked tenders, then check
 * each document either for the vendor user's own unit or, for company users, for each listed
 * vendor unit. Errors caught inside try blocks become false, or an empty or partial string, rather
 * than exceptions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public partial class Project : BaseObject
	{
        #region Project Properties that are not saved to the database

        /// <summary>
        /// Counts EXEC_SUMMARY rows for this project's ID on each read. It returns true when at
        /// least one row exists and false otherwise.
        /// </summary>
        public bool HasExecutiveSummary
        {
            get
            {
                SqlCommand cmd = new SqlCommand();

                try
                {

                    // A fresh connection is built on every get, so reading the property in a loop
                    // opens one connection per read.
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                    cmd.Connection.Open();

                    cmd.CommandText = "SELECT COUNT(*) FROM EXEC_SUMMARY WHERE PROJECT_ID = @ProjectID";
                    cmd.Parameters.AddWithValue("@ProjectID", this.ID);

                    // The cast succeeds because COUNT(*) yields an int scalar. Any other scalar
                    // type would throw InvalidCastException, which the catch turns into false.
                    if ((int)cmd.ExecuteScalar() > 0)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // Errors, including a failed Open, are only traced. The getter then falls
                    // through to false, which looks the same as "no summary".
                    Debug.Trace(ex.Message);
                }
                finally { cmd.Connection.Close(); cmd = null; }

                return false;
            }
        }

        /// <summary>
        /// Same pattern as HasExecutiveSummary, counting PRICING rows for this project. True when
        /// at least one row exists.
        /// </summary>
        public bool HasPricing
        {
            get
            {
                SqlCommand cmd = new SqlCommand();

                try
                {

                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                    cmd.Connection.Open();

                    cmd.CommandText = "SELECT COUNT(*) FROM PRICING WHERE PROJECT_ID = @ProjectID";
                    cmd.Parameters.AddWithValue("@ProjectID", this.ID);

                    if ((int)cmd.ExecuteScalar() > 0)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                finally { cmd.Connection.Close(); cmd = null; }

                return false;
            }
        }
 
       /// <summary>
       /// Comma-separated names of units linked to this project whose SUBMISSION_STATUS is neither
       /// -1 nor 1, sorted by NAME.
       /// </summary>
       [System.ComponentModel.Browsable(false)]
        public string SubmittedVendorList
        {
            get
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;
                
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                // Open runs before the try, so a connection failure propagates to the caller
                // instead of yielding an empty string.
                conn.Open();

                string strVendorList = "";

                try
                {
                    // Rows with a NULL SUBMISSION_STATUS are also excluded, because a <>
                    // comparison against NULL is never true in SQL.
                    cmd.CommandText = @"SELECT dbo.UNIT.NAME, dbo.UNIT_PROJECT_LINK.PROJECT_ID, dbo.UNIT_PROJECT_LINK.SUBMISSION_STATUS
                    FROM         dbo.UNIT INNER JOIN
                    dbo.UNIT_PROJECT_LINK ON dbo.UNIT.UNIT_ID = dbo.UNIT_PROJECT_LINK.UNIT_ID
                    WHERE     (dbo.UNIT_PROJECT_LINK.PROJECT_ID = @ProjectID) AND (dbo.UNIT_PROJECT_LINK.SUBMISSION_STATUS <> - 1) AND 
                      (dbo.UNIT_PROJECT_LINK.SUBMISSION_STATUS <> 1) ORDER BY NAME";
                    cmd.Parameters.AddWithValue("@ProjectID", this.ID);
                    
                    SqlDataReader reader = cmd.ExecuteReader();
                    // i marks the first row, so separators go only between names. Rows "A", "B",
                    // "C" give "A, B, C", a single row gives "A", and no rows leave "".
                    int i = 0;
                    while (reader.Read())
                    {
                        if (i == 0)
                        {
                            strVendorList = reader.GetValue(0).ToString();
                        }
                        else
                        {
                            strVendorList += ", " + reader.GetValue(0).ToString();
                        }
                        ++i;
                    }
                    reader.Close();
                }
                catch(Exception ex)
                {
                    // If reading fails partway, the names appended so far are returned as the
                    // result.
                    Debug.Trace(ex.Message);
                }

                // Close is not in a finally, but it still runs after the catch. Only an exception
                // from Open above skips it.
                conn.Close();
                cmd = null;
                conn = null;
                return strVendorList;
            }

        }
        /// <summary>
        /// Names of unit-type-2 units linked to this project that have INSPECT other than 1 and
        /// SUBMISSION_STATUS of 1 or -1. Because of the extra type and INSPECT filters, this is not
        /// the complement of SubmittedVendorList.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string UnsubmittedVendorList
        {
            get
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                // As in SubmittedVendorList, Open is outside the try, so connection errors escape
                // to the caller.
                conn.Open();

                string strVendorList = "";

                try
                {
                    // The two OR branches differ only in the status value, so together they match
                    // status 1 or -1 under the shared filters. Rows with a NULL INSPECT fail
                    // INSPECT <> 1 and are left out.
                    cmd.CommandText = @"SELECT dbo.UNIT.NAME, dbo.UNIT_PROJECT_LINK.PROJECT_ID, dbo.UNIT_PROJECT_LINK.SUBMISSION_STATUS
                    FROM         dbo.UNIT INNER JOIN
                    dbo.UNIT_PROJECT_LINK ON dbo.UNIT.UNIT_ID = dbo.UNIT_PROJECT_LINK.UNIT_ID
                    WHERE     ((dbo.UNIT_PROJECT_LINK.INSPECT <> 1) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.UNIT_PROJECT_LINK.PROJECT_ID = @ProjectID) AND (dbo.UNIT_PROJECT_LINK.SUBMISSION_STATUS = 1)) OR 
                      ((dbo.UNIT_PROJECT_LINK.INSPECT <> 1) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.UNIT_PROJECT_LINK.PROJECT_ID = @ProjectID) AND (dbo.UNIT_PROJECT_LINK.SUBMISSION_STATUS = -1)) ORDER BY NAME";
                    cmd.Parameters.AddWithValue("@ProjectID", this.ID);

                    SqlDataReader reader = cmd.ExecuteReader();
                    int i = 0;
                    while (reader.Read())
                    {
                        if (i == 0)
                        {
                            strVendorList = reader.GetValue(0).ToString();
                        }
                        else
                        {
                            strVendorList += ", " + reader.GetValue(0).ToString();
                        }
                        ++i;
                    }
                    reader.Close();
                }
                catch(Exception ex)
                {
                    Debug.Trace(ex.Message);
                }

                conn.Close();
                cmd = null;
                conn = null;
                return strVendorList;
            }

        }
        /// <summary>
        /// Whole days from Globals.TimeZoneOffSet until Publication_To, never negative.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int DaysClosing
        {
            get
            {
                // Subtracting one DateTime from another gives a TimeSpan. A Publication_To of
                // DateTime.MinValue therefore gives a negative span and returns 0.
                TimeSpan ts = Publication_To.Subtract(Globals.TimeZoneOffSet);
                Double d = ts.TotalDays;
                if (d < 0)
                {
                    return 0;
                }
                // Floor truncates toward the earlier whole day: 10.6 days gives 10, and 0.4 days
                // gives 0.
                return Convert.ToInt32(Math.Floor(d));
            }
        }
        /// <summary>
        /// Whole weeks from Globals.TimeZoneOffSet until Publication_To, clamped at 0 like
        /// DaysClosing.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int WeeksClosing
        {
            get
            {
                TimeSpan ts = Publication_To.Subtract(Globals.TimeZoneOffSet);
                Double d = ts.TotalDays;
                if (d < 0)
                {
                    return 0;
                }
                // The day count is divided before flooring: 10.6 days / 7 ≈ 1.51 gives 1, and 6.9
                // days gives 0.
                return Convert.ToInt32(Math.Floor(d / 7));
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Read on every access from the PUBLICATION_TO column of this project's PROJECT row.
        /// DaysClosing and WeeksClosing derive their values from it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public DateTime Publication_To
		{
			get
			{	
				return GetDateProperty( "PUBLICATION_TO", "PROJECT", this.ID );
			}

			set
			{
                // DateTime.MinValue is passed to SetDate unchanged, just as any other value is in
                // the else branch.
                if (value == DateTime.MinValue)
                {
                    SetDate("PUBLICATION_TO", "PROJECT", DateTime.MinValue);
                }
                else
                {
                    
                    SetDate("PUBLICATION_TO", "PROJECT", value);
                }
			}		
		}
        /// <summary>
        /// Same storage pattern as Publication_To, using the PUBLICATION_FROM column.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DateTime Publication_from
        {
            get
            {
                return GetDateProperty("PUBLICATION_FROM", "PROJECT", this.ID);
            }

            set
            {
                if (value == DateTime.MinValue)
                {
                    SetDate("PUBLICATION_FROM", "PROJECT", DateTime.MinValue);
                }
                else
                {

                    SetDate("PUBLICATION_FROM", "PROJECT", value);
                }
            }
        }

        /// <summary>
        /// ************** APPROVAL PROPERTIES ***************
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DateTime AwardedDate
        {
            // Each get reads AWARDED_DATE for this project from the database.
            get { return GetDateProperty("AWARDED_DATE", "PROJECT", this.ID); }

            set
            {
                // Only the date parts are compared. A new value on the stored calendar day with a
                // different time of day is ignored and not saved.
                if (this.AwardedDate.Date != value.Date)
                {
                    // Linked tenders with a nonzero VendorUnitID get the same date. Each
                    // assignment runs this setter on that project, so its own linked tenders are
                    // updated in turn.
                    Projects AllTenders = new Projects(m_UserContextID);
                    AllTenders.LoadLinkedTenders(this.ID);
                    foreach (Project p in AllTenders)
                    {
                        if (p.VendorUnitID != 0)
                            p.AwardedDate = value;
                    }
                    // Heading dates are updated before this project's own AWARDED_DATE column is
                    // written.
                    setActualDateForHeading(value);
                    this.SetDate("AWARDED_DATE", "PROJECT", value);
                }
            }
        }

        private void CalculateDeliveryAndCommissioningDates()
        {
        }

        /// <summary>
        /// ************** OPTIONS PROPERTIES ***************
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool OptionShowPricingAndHistoryDuringBidding
        {
            // Each option property maps to one bool column of the PROJECT row. It is read with
            // GetBoolProperty and written with UpdateField on every access, with no caching.
            get { return this.GetBoolProperty("OPTION1", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION1", "PROJECT", value); }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OptionShowPricingAndHistoryAfterAwarding
        {
            get { return this.GetBoolProperty("OPTION2", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION2", "PROJECT", value); }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OptionShowPricingComparisonAfterAwarding
        {
            get { return this.GetBoolProperty("OPTION3", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION3", "PROJECT", value); }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OptionDiscloseFinalPriceAfterAwarding
        {
            get { return this.GetBoolProperty("OPTION4", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION4", "PROJECT", value); }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OptionDisclosePricingComparisonAfterAwarding
        {
            get { return this.GetBoolProperty("OPTION5", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION5", "PROJECT", value); }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OptionDiscloseNameOfAwardedVendor
        {
            get { return this.GetBoolProperty("OPTION6", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION6", "PROJECT", value); }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OptionDiscloseNameOfAllBiddingVendorsAfterAwarding
        {
            get { return this.GetBoolProperty("OPTION7", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION7", "PROJECT", value); }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OptionDiscloseContractDocumentAfterAwarding
        {
            get { return this.GetBoolProperty("OPTION8", "PROJECT", this.ID); }
            set { this.UpdateField("OPTION8", "PROJECT", value); }
        }

       

        /// <summary>
        /// The approval options from here on follow the same column mapping, OPTION9 through
        /// OPTION13.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool OptionRequirePublicationApprovalTA
        {
            get
            {
                return this.GetBoolProperty("OPTION9", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION9", "PROJECT", value);
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool OptionRequirePublicationApprovalPA
        {
            get
            {
                return this.GetBoolProperty("OPTION10", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION10", "PROJECT", value);
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool OptionRequireAFEApproval
        {
            get
            {
                return this.GetBoolProperty("OPTION11", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION11", "PROJECT", value);
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool OptionRequireBidOpeningApproval
        {
            get
            {
                return this.GetBoolProperty("OPTION12", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION12", "PROJECT", value);
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool OptionRequireAwardApproval
        {
            get
            {
                return this.GetBoolProperty("OPTION13", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION13", "PROJECT", value);
            }
        }
        /// <summary>
        /// From here on the properties carry no Browsable(false) attribute, so a property grid
        /// lists them, unlike the options above.
        /// </summary>
        public bool OptionRequireQuoteSubmissionApprovalBySalesManager
        {
            get
            {
                return this.GetBoolProperty("OPTION14", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION14", "PROJECT", value);
            }
        }
        /// <summary>
        /// This property is stored in column OPTION18, not the next number in file order. OPTION15
        /// to OPTION17 belong to the properties that follow.
        /// </summary>
        public bool OptionRequireQuoteSubmissionApprovalByBranchManager
        {
            get
            {
                return this.GetBoolProperty("OPTION18", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION18", "PROJECT", value);
            }
        }
        public bool OptionRequireContractAwardApproval
        {
            get
            {
                return this.GetBoolProperty("OPTION15", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION15", "PROJECT", value);
            }
        }
        public bool OptionRequireProjectStartApproval
        {
            get
            {
                return this.GetBoolProperty("OPTION16", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION16", "PROJECT", value);
            }
        }
        public bool OptionRequireContentApproval
        {
            get
            {
                return this.GetBoolProperty("OPTION17", "PROJECT", this.ID);
            }
            set
            {
                this.UpdateField("OPTION17", "PROJECT", value);
            }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Validate the if the project's tender document(s) have any paragraphs that are still in unreleased.
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public static bool ValidateParagraphsAvailable(int iProjectID)
        {
            // This status gate appears in most validators below. From TenderSent onward the check
            // passes without querying, except when the status is Closed. GetStatus is called
            // twice, once for each comparison.
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }
            bool bHasUnavailableParagraph = true;

            SqlCommand cmd = new SqlCommand();
            // Opening the connection before the try lets a connection failure reach the caller
            // instead of producing false.
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Counts paragraphs under the project's headings whose own status is not
                // Available, or that are Available but whose detail in the project's base language
                // is not. The enum's integer is formatted into the SQL text, while the project id
                // is passed as a parameter.
                cmd.CommandText = string.Format(@"SELECT COUNT(dbo.PARAGRAPH.PARAGRAPH_ID) AS UNAVAILABLE_PARAGRAPHS
                    FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
					dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN
					dbo.HEADING ON dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = dbo.HEADING.HEADING_ID INNER JOIN
					dbo.PROJECT ON dbo.HEADING.PROJECT_ID = dbo.PROJECT.PROJECT_ID
                    WHERE ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID <> {0}) OR ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = {0}) AND (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID <> {0}) AND (dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = dbo.PROJECT.BASE_LANGUAGE_ID)))
                    AND HEADING.HEADING_ID IN (SELECT HEADING_ID FROM HEADING WHERE PROJECT_ID = @ProjectID) ", (int)LanguageStatus.Available);
                // The PARAGRAPH_DETAIL join can count one paragraph several times, once per detail
                // row, so only a zero versus nonzero count matters.
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);

                // A count of 0 gives true, meaning every paragraph is available; any other count
                // gives false. If the query throws, false is returned.
                bHasUnavailableParagraph=!Convert.ToBoolean(cmd.ExecuteScalar());
              
            }
            catch
            {
                // A failed query gives the same false as finding unavailable paragraphs.
                bHasUnavailableParagraph = false;
            }
            finally
            {

                cmd.Connection.Close();
                cmd = null;
            }

            return bHasUnavailableParagraph;

        }

       

        /// <summary>
        /// Checks that the project's tender-type documents pass a content check. It returns true
        /// when there are no such documents or when none fails the test below.
        /// </summary>
        public static bool ValidateHasContent(int iProjectID)
        {
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }
            bool bHasDoc = true;
            // Only documents loaded for DocumentTypeOption.Tender are examined, and the loop stops
            // at the first document that fails.
            Documents docs=new Documents(iProjectID, (int)DocumentTypeOption.Tender);
            docs.Load();
            foreach (Document doc in docs)
            {
                switch (doc.TypeID)
                { 
                    // Unpriced and priced addenda and subcontract documents are passed over,
                    // whatever their content.
                    case (int)DocumentTypeOption.Unpriced_Addenda:
                    case (int)DocumentTypeOption.Priced_Addenda:
                    case (int)DocumentTypeOption.SubContract:
                        break;
                    default:
                        // Any other document whose HasContent validation returns anything but
                        // olvalidateERROR makes the method return false immediately.
                        if (doc.GetValidation(ValidateOption.HasContent) != ValidateError.olvalidateERROR)
                        {
                            bHasDoc = false;
                            return bHasDoc;
                        }
                        break;
                }
            }
            return bHasDoc;
        }

        /// <summary>
        /// Returns true only when the project's vendor has no accepted responses whose promised
        /// date has been reached while the matching heading date is still unset.
        /// </summary>
        public static bool ValidateDeliveryFailure(int iProjectID)
        {
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }
            bool bHasNoDeliveryFailure = true;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Matches a response when its heading lacks DEL_DATE and PROM_DATE is at or before
                // the formatted Globals.SqlTimeZoneOffset expression. It also matches when the
                // heading lacks COM_DATE and PROM_COM_DATE meets the same test. Only responses
                // from the project's VENDOR_ID with ACCEPT above 0, NULL counting as 0, qualify.
                cmd.CommandText = string.Format(@"SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE HEADING.PROJECT_ID = @ProjectID
                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = (SELECT VENDOR_ID FROM PROJECT WHERE PROJECT_ID = @ProjectID) 
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_DATE IS NOT NULL) AND ({0} >= PROM_DATE)))OR
                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = (SELECT VENDOR_ID FROM PROJECT WHERE PROJECT_ID = @ProjectID) 
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_COM_DATE IS NOT NULL) AND ({0} >= PROM_COM_DATE))))", Globals.SqlTimeZoneOffset);
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);

                // True only when no such response exists; an error gives false.
                bHasNoDeliveryFailure = !Convert.ToBoolean(cmd.ExecuteScalar());
                
            }
            catch
            {
                bHasNoDeliveryFailure = false;
            }
            finally
            {

                cmd.Connection.Close();
                cmd = null;
            }

            return bHasNoDeliveryFailure;

        }

        /// <summary>
        /// Same check as ValidateDeliveryFailure, but it starts matching 30 days before each
        /// promised date.
        /// </summary>
        public static bool ValidateImminentDelivery(int iProjectID)
        {
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }
            bool bHasNoDeliveryFailure = true;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // DATEADD moves each promised date 30 days earlier. A PROM_DATE 20 days after the
                // compared value becomes 10 days before it, so the >= test already matches.
                cmd.CommandText = string.Format(@"SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE HEADING.PROJECT_ID = @ProjectID
                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = (SELECT VENDOR_ID FROM PROJECT WHERE PROJECT_ID = @ProjectID) 
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_DATE IS NOT NULL) AND ({0} >= DATEADD(day,-30,PROM_DATE))))OR
                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = (SELECT VENDOR_ID FROM PROJECT WHERE PROJECT_ID = @ProjectID) 
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_COM_DATE IS NOT NULL) AND ({0} >= DATEADD(day,-30,PROM_COM_DATE)))))", Globals.SqlTimeZoneOffset);
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);

                // Any matching response makes the count nonzero and the result false.
                bHasNoDeliveryFailure = !Convert.ToBoolean(cmd.ExecuteScalar());
                
            }
            catch
            {
                bHasNoDeliveryFailure = false;
            }
            finally
            {

                cmd.Connection.Close();
                cmd = null;
            }

            return bHasNoDeliveryFailure;

        }

        /// <summary>
        /// Validate that the user has either no more revision or Accepted all revision(s) that have been sent to them.
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="UserContextID"></param>
        /// <returns></returns>
        public static bool ValidateRevisionAccepted(int iProjectID, int UserContextID)
        {
            // Starts as true, so the result is true from TenderSent onward, including Closed, and
            // also when no documents are found.
            bool bAcceptedLatestRevision = true;
            if ((GetStatus(iProjectID) < ProjectStatusType.TenderSent))
            {
                // Every linked tender is validated recursively first, and one failure returns
                // false before this project's own documents are queried.
                Projects AllTenders = new Projects(UserContextID);
                AllTenders.LoadLinkedTenders(iProjectID);
                foreach (Project p in AllTenders)
                {
                    if (!ValidateRevisionAccepted(p.ID,UserContextID))
                    {
                        return false;
                    }
                }
                // Open is outside the try, so a connection failure is thrown to the caller rather
                // than returned as false.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                cmd.Connection.Open();
                try
                {
                    // One command object is reused for every document and unit, which is why each
                    // query below clears its parameters first.
                    Documents docs = new Documents(iProjectID, UserContextID,true);
                    foreach (Document doc in docs)
                    {
                        // A vendor user is checked only against their own unit, and only for
                        // documents RoleManager enables for them. Other documents are skipped.
                        if (User.isVendorUser(UserContextID))
                        {
                            if (!RoleManager.IsEnable(UserContextID, doc.ID, Permisson.Enable))
                            {
                                continue;
                            }
                            cmd.CommandText = "SELECT UNACCEPTED_COUNT FROM GetUnacceptedRevisionsCount(@DocumentID, @UnitID) ";
                            // Without Clear, a second AddWithValue call with the same name would
                            // fail the next execution, and the catch would turn that into false.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                            cmd.Parameters.AddWithValue("@UnitID", User.GetUnitID(UserContextID));
                            bAcceptedLatestRevision = !Convert.ToBoolean(cmd.ExecuteScalar());

                            if (bAcceptedLatestRevision)
                            {
                                continue;
                            }
                            return false;
                        }
                        else 
                        {
                            //current user is a company user
                            UnitProjectLinkList vendorList = new UnitProjectLinkList(UserContextID, iProjectID, false);
                            // The vendor list is reloaded for every document. Units removed by
                            // FilterNoBidsAndUnsuccessful are not checked.
                            vendorList.LoadVendorUnitsByProject();
                            vendorList.FilterNoBidsAndUnsuccessful();
                            foreach (UnitProjectLink unitLink in vendorList)
                            {
                                cmd.CommandText = "SELECT UNACCEPTED_COUNT FROM GetUnacceptedRevisionsCount(@DocumentID, @UnitID) ";
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                                cmd.Parameters.AddWithValue("@UnitID", unitLink.UnitID);
                                bAcceptedLatestRevision = !Convert.ToBoolean(cmd.ExecuteScalar());

                                if (!bAcceptedLatestRevision)
                                {
                                    return false;
                                }
                            }

                        }
                    }
                }
                catch
                {
                    // Any exception, including one from loading documents or vendor lists, results
                    // in false.
                    bAcceptedLatestRevision = false;
                }
                finally
                {

                    cmd.Connection.Close();
                    cmd = null;
                }
            }

            return bAcceptedLatestRevision;

        }

        /// <summary>
        /// Validate that the user has accepted all options that's presently assigned to the vendor [or user].
        /// This function is _not_ expected to work properly when the project results in multi-tender purchases.
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iUserContextID"></param>
        /// <returns></returns>
        public static bool ValidateOptionAccepted(int iProjectID, int iUserContextID)
        {
            // Uses the same structure and gate as ValidateRevisionAccepted, but counts outstanding
            // acceptances through GetOutstandingAcceptanceCount. That function also receives the
            // user context id.
            bool bAcceptedLatestOptions = true;
            if ((GetStatus(iProjectID) < ProjectStatusType.TenderSent))
            {
                Projects AllTenders = new Projects(iUserContextID);
                AllTenders.LoadLinkedTenders(iProjectID);
                foreach (Project p in AllTenders)
                {
                    if (!ValidateOptionAccepted(p.ID, iUserContextID))
                    {
                        return false;
                    }
                }
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                cmd.Connection.Open();
                try
                {
                    Documents docs = new Documents(iProjectID, iUserContextID,true);
                    foreach (Document doc in docs)
                    {
                        if (User.isVendorUser(iUserContextID))
                        {
                            // Documents not enabled for the vendor user are passed over without a
                            // query.
                            if (!RoleManager.IsEnable(iUserContextID, doc.ID, Permisson.Enable))
                            {
                                continue;
                            }
                            cmd.CommandText = "SELECT UNACCEPTED_COUNT FROM GetOutstandingAcceptanceCount(@DocumentID, @UserContextID, @UnitID) ";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                            cmd.Parameters.AddWithValue("@UserContextID", iUserContextID);
                            cmd.Parameters.AddWithValue("@UnitID", User.GetUnitID(iUserContextID));
                            bAcceptedLatestOptions = !Convert.ToBoolean(cmd.ExecuteScalar());

                            if (bAcceptedLatestOptions)
                            {
                                continue;
                            }
                            return false;
                        }
                        else 
                        {
                            //current user is a company user
                            if (RoleManager.IsEnable(iUserContextID, doc.ID, Permisson.Enable) && RoleManager.IsEnable(iUserContextID, iProjectID, Function.CanScoreTender, Permisson.Enable))
                            {
                                // A company user's document is checked only when it is enabled and
                                // the user can score this tender. Otherwise it passes without
                                // queries.
                                UnitProjectLinkList vendorList = new UnitProjectLinkList(iUserContextID, iProjectID, false);

                                // Only shortlisted vendor units are checked here, unlike the
                                // filtered vendor list used in ValidateRevisionAccepted.
                                vendorList.LoadShortlistedVendorUnitsByProject();

                                foreach (UnitProjectLink unitLink in vendorList)
                                {
                                    cmd.CommandText = "SELECT UNACCEPTED_COUNT FROM GetOutstandingAcceptanceCount(@DocumentID, @UserContextID, @UnitID) ";
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                                    cmd.Parameters.AddWithValue("@UserContextID", iUserContextID);
                                    cmd.Parameters.AddWithValue("@UnitID", unitLink.UnitID);
                                    bAcceptedLatestOptions = !Convert.ToBoolean(cmd.ExecuteScalar());

                                    if (!bAcceptedLatestOptions)
                                    {
                                        return false;
                                    }


                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Errors become false, the same as finding an outstanding acceptance.
                    bAcceptedLatestOptions = false;
                }
                finally
                {

                    cmd.Connection.Close();
                    cmd = null;
                }
            }

            return bAcceptedLatestOptions;

        }

        /// <summary>
        /// Validate that the user has accepted all outstanding exclusions for the project
        /// This function is _not_ expected to work properly when the project results in multi-tender purchases.
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iUserContextID"></param>
        /// <returns></returns>
        public static bool ValidateExclusionAccepted(int iProjectID, int iUserContextID)
        {
            // Unlike the two validators above, this uses the common gate. The check runs before
            // TenderSent and again once the project is Closed.
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }
            Projects AllTenders = new Projects(iUserContextID);
            AllTenders.LoadLinkedTenders(iProjectID);
            foreach (Project p in AllTenders)
            {
                // Linked tenders are checked recursively before this project's documents, so one
                // failing tender returns false early.
                if (!ValidateExclusionAccepted(p.ID, iUserContextID))
                {
                    return false;
                }
            }
            bool bAcceptedLatestOptions = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                Documents docs = new Documents(iProjectID, iUserContextID, true);
                foreach (Document doc in docs)
                {
                    // The vendor branch applies no RoleManager document check here, so every
                    // loaded document is counted for the user's unit.
                    if (User.isVendorUser(iUserContextID))
                    {
                        cmd.CommandText = "SELECT UNACCEPTED_COUNT FROM GetOutstandingExcludeCount(@DocumentID, @UserContextID, @UnitID) ";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                        cmd.Parameters.AddWithValue("@UserContextID", iUserContextID);
                        cmd.Parameters.AddWithValue("@UnitID", User.GetUnitID(iUserContextID));
                        bAcceptedLatestOptions = !Convert.ToBoolean(cmd.ExecuteScalar());

                        if (bAcceptedLatestOptions)
                        {
                            continue;
                        }
                        return false;
                    }
                    else
                    {
                        // Company users are checked against every shortlisted vendor unit for each
                        // document, and the list is reloaded per document.
                        UnitProjectLinkList vendorList = new UnitProjectLinkList(iUserContextID, iProjectID, false);

                        vendorList.LoadShortlistedVendorUnitsByProject();

                        foreach (UnitProjectLink unitLink in vendorList)
                        {
                            cmd.CommandText = "SELECT UNACCEPTED_COUNT FROM GetOutstandingExcludeCount(@DocumentID, @UserContextID, @UnitID) ";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                            cmd.Parameters.AddWithValue("@UserContextID", iUserContextID);
                            cmd.Parameters.AddWithValue("@UnitID", unitLink.UnitID);
                            bAcceptedLatestOptions = !Convert.ToBoolean(cmd.ExecuteScalar());

                            if (!bAcceptedLatestOptions)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Errors become false, the same as finding an outstanding exclusion.
                bAcceptedLatestOptions = false;
            }
            finally
            {

                cmd.Connection.Close();
                cmd = null;
            }

            return bAcceptedLatestOptions;

        }

        /// <summary>
        /// Counts outstanding scores per document, but does not recurse into linked tenders. It
        /// uses the common status gate.
        /// </summary>
        public static bool ValidateScoringCompleted(int iProjectID, int iUserContextID)
        {
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }
            bool bCompletedScoring = true;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                Documents docs = new Documents(iProjectID, iUserContextID, true);
                foreach (Document doc in docs)
                {
                    if (User.isVendorUser(iUserContextID))
                    {
                        // Globals.SqlTimeZoneOffset is formatted into the text as the function's
                        // fourth argument, and the text is rebuilt on every iteration.
                        cmd.CommandText = string.Format("SELECT UNACCEPTED_COUNT FROM GetOutstandingScoreCount(@DocumentID, @UserContextID, @UnitID,{0}) ", Globals.SqlTimeZoneOffset);
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                        cmd.Parameters.AddWithValue("@UserContextID", iUserContextID);
                        cmd.Parameters.AddWithValue("@UnitID", User.GetUnitID(iUserContextID));
                        bCompletedScoring = !Convert.ToBoolean(cmd.ExecuteScalar());

                        if (bCompletedScoring)
                        {
                            continue;
                        }
                        return false;
                    }
                    else
                    {
                        // Company users are checked against each shortlisted vendor unit, and the
                        // first nonzero count returns false.
                        UnitProjectLinkList vendorList = new UnitProjectLinkList(iUserContextID, iProjectID, false);

                        vendorList.LoadShortlistedVendorUnitsByProject();

                        foreach (UnitProjectLink unitLink in vendorList)
                        {
                            cmd.CommandText = string.Format("SELECT UNACCEPTED_COUNT FROM GetOutstandingScoreCount(@DocumentID, @UserContextID, @UnitID,{0}) ", Globals.SqlTimeZoneOffset);
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DocumentID", doc.ID);
                            cmd.Parameters.AddWithValue("@UserContextID", iUserContextID);
                            cmd.Parameters.AddWithValue("@UnitID", unitLink.UnitID);
                            bCompletedScoring = !Convert.ToBoolean(cmd.ExecuteScalar());

                            if (!bCompletedScoring)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any error during loading or querying gives false.
                bCompletedScoring = false;
            }
            finally
            {

                cmd.Connection.Close();
                cmd = null;
            }

            return bCompletedScoring;

        }

        /// <summary>
        /// Asks a single function, GetUnselectedParagraphCount23_Project, for the project's
        /// unselected paragraph count. A nonzero count gives false.
        /// </summary>
        public static bool ValidateParagraphSelected(int iProjectID)
        {
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }
            bool bCompletedPara = true;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                cmd.CommandText = "SELECT UNSELECTED_COUNT FROM GetUnselectedParagraphCount23_Project(@ProjectID) ";
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);

                bCompletedPara = !Convert.ToBoolean(cmd.ExecuteScalar());
               
            }
            catch
            {
                // A failed query gives the same false as finding unselected paragraphs.
                bCompletedPara = false;
            }
            finally
            {

                cmd.Connection.Close();
                cmd = null;
            }

            return bCompletedPara;

        }

        /// <summary>
        /// Check if all the paragraphs in a project having been given values for Ammount, Reasonable % and Discount %
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iUserContextID"></param>
        /// <returns></returns>
        public static bool ValidatePercentageCompleted(int iProjectID, int iUserContextID)
        {
            // Uses the common status gate. Past it, the result depends only on each document's
            // CompletedPercent, and this method opens no connection of its own.
            if ((GetStatus(iProjectID) >= ProjectStatusType.TenderSent) && (GetStatus(iProjectID) != ProjectStatusType.Closed))
            {
                return true;
            }

            Documents docs=new Documents(iProjectID,iUserContextID, true);
            foreach (Document doc in docs)
            {
                // Only documents enabled for the user are considered. The first enabled one below
                // 100 returns false, so 99 fails and 100 passes. No enabled documents gives true.
                if ((RoleManager.IsEnable(iUserContextID, doc.ID, Permisson.Enable) && ((doc.CompletedPercent < 100))))
                {
                    return false;
                }
            }
            return true;

        }
        #endregion
    }
}
