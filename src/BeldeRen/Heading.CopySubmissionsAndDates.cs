/*
 * Copies a heading's vendor responses and response history, with their attachments, onto a new
 * heading, and creates placeholder responses for a new heading. It also reads and writes heading
 * columns such as dates, flags and the localized name. Most properties go through the base class's
 * GetIntProperty, GetDateProperty, UpdateField and SetDate, keyed by column and table name; the
 * rest open their own SqlConnection from Globals.ConnectionString on each call. The copy and
 * default-submission helpers instead reuse a caller's SqlCommand, overwriting its CommandText at
 * every step, so they run on that command's connection and transaction. GetValidatedName builds an
 * HTML fragment for a tree node from project and approval status, and DoValidation chooses which
 * GetValidation checks apply.
 */
#region

using System;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

#endregion

namespace BeldeRen
{
    /// <summary>
    /// The Heading class. Inherits from the BaseObject class.
    /// </summary>
    public partial class Heading : BaseObject
    {
        /// <summary>
        /// Duplicates every RESPONSE row of this heading (ID) onto iNewHeadingID under iProjectID,
        /// then every RESPONSE_HISTORY row, and for each copy also duplicates the ATTACHMENT rows
        /// linked to the source row. The command must already have an open connection. A heading
        /// with no responses or history rows inserts nothing.
        /// </summary>
        private void CopyVendorSubmissions(int iProjectID, int iNewHeadingID, SqlCommand cmd)
        {
            // Source IDs are collected before any insert runs, because the command's connection is
            // still busy with the reader until it is closed.
            var arRespID = new ArrayList();

            cmd.CommandText = String.Format("SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = {0}", ID);

            SqlDataReader Dr = cmd.ExecuteReader();
            while (Dr.Read())
            {
                arRespID.Add(Dr.GetInt32(0));
            }
            // The reader must be closed before the loop reuses cmd; running another statement on
            // the same connection while a SqlDataReader is open fails unless multiple active
            // result sets are enabled.
            Dr.Close();

            int iID;
            foreach (int iRespID in arRespID)
            {
                // INSERT ... SELECT copies each listed column from the source row and replaces
                // only PROJECT_ID and HEADING_ID. UPDATE_TIME, UPDATE_USER_ID and the acceptance
                // and finance columns keep the source values, and RESPONSE_ID is left out so the
                // new row gets a fresh identity.
                cmd.CommandText = String.Format("INSERT INTO RESPONSE(PROJECT_ID, HEADING_ID, PROM_DATE, PRICE, SCORE, COMPLIANCE_ID, TEXT, ATTACHMENT, UPDATE_TIME, UPDATE_USER_ID, \r\n                                  VENDOR_ID, ACCEPT, RESPONSE_OPTION, DATE_ACCEPTED, PROM_COM_DATE, PROM_DATE_DAYS, PROM_COM_DATE_DAYS, AMENDMENT, \r\n                                  CLASS_ID, INCLUDE, UNITS, FIN_USER_ID, FIN_UPDATE_TIME, VENDOR_FIN_ACCEPT_ID, VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS) SELECT {0} AS PROJECTID, {1} AS HEADINGID, PROM_DATE, PRICE, SCORE, COMPLIANCE_ID, TEXT, ATTACHMENT, UPDATE_TIME, UPDATE_USER_ID, \r\n                                  VENDOR_ID, ACCEPT, RESPONSE_OPTION, DATE_ACCEPTED, PROM_COM_DATE, PROM_DATE_DAYS, PROM_COM_DATE_DAYS, AMENDMENT, \r\n                                  CLASS_ID, INCLUDE, UNITS, FIN_USER_ID, FIN_UPDATE_TIME, VENDOR_FIN_ACCEPT_ID, VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS FROM RESPONSE WHERE RESPONSE_ID = {2}"
                    , iProjectID
                    , iNewHeadingID
                    , iRespID) + "; SELECT SCOPE_IDENTITY()";

                // The same batch returns the RESPONSE_ID of the row just inserted above. The
                // attachment copy below links to that ID.
                iID = Convert.ToInt32(cmd.ExecuteScalar());

                // Each attachment of the old response is duplicated with RESPONSE_ID pointing at
                // the new response. HEADING_ID, RESPONSE_HISTORY_ID and the other link columns
                // keep their source values. A response with no attachments makes this insert
                // affect zero rows.
                cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, HEADING_ID, \r\n                      CONTENT_TYPE, CORRESPOND_ID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID) SELECT  PARAGRAPH_DETAIL_ID, {0} AS RESPONSEID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, HEADING_ID, \r\n                      CONTENT_TYPE, CORRESPOND_ID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID FROM ATTACHMENT WHERE RESPONSE_ID = {1}"
                    , iID
                    , iRespID);
                cmd.ExecuteNonQuery();
            }

            var arRespHID = new ArrayList();

            // History rows are gathered in a separate pass from the responses, so each history row
            // of this heading is copied whether or not a matching response was copied above.
            cmd.CommandText = String.Format("SELECT RESPONSE_HISTORY_ID FROM RESPONSE_HISTORY WHERE HEADING_ID = {0}", ID);

            Dr = cmd.ExecuteReader();
            while (Dr.Read())
            {
                arRespHID.Add(Dr.GetInt32(0));
            }
            Dr.Close();

            int l_iID;
            foreach (int iRespHistID in arRespHID)
            {
                // Same column-for-column copy as the response insert, but against
                // RESPONSE_HISTORY; this statement names FIN_UPDATE_ID where the response copy
                // names FIN_USER_ID.
                cmd.CommandText = String.Format("INSERT INTO RESPONSE_HISTORY(PROJECT_ID, HEADING_ID, PROM_DATE, PRICE, SCORE, COMPLIANCE_ID, TEXT, ATTACHMENT, UPDATE_TIME, UPDATE_USER_ID, \r\n                                  VENDOR_ID, ACCEPT, RESPONSE_OPTION, DATE_ACCEPTED, PROM_COM_DATE, PROM_DATE_DAYS, PROM_COM_DATE_DAYS, AMENDMENT, \r\n                                  CLASS_ID, INCLUDE, UNITS, FIN_UPDATE_ID, FIN_UPDATE_TIME, VENDOR_FIN_ACCEPT_ID, VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS) SELECT {0} AS PROJECTID, {1} AS HEADINGID, PROM_DATE, PRICE, SCORE, COMPLIANCE_ID, TEXT, ATTACHMENT, UPDATE_TIME, UPDATE_USER_ID, \r\n                                  VENDOR_ID, ACCEPT, RESPONSE_OPTION, DATE_ACCEPTED, PROM_COM_DATE, PROM_DATE_DAYS, PROM_COM_DATE_DAYS, AMENDMENT, \r\n                                  CLASS_ID, INCLUDE, UNITS, FIN_UPDATE_ID, FIN_UPDATE_TIME, VENDOR_FIN_ACCEPT_ID, VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS FROM RESPONSE_HISTORY WHERE RESPONSE_HISTORY_ID = {2}",
                    iProjectID
                    , iNewHeadingID
                    , iRespHistID) + "; SELECT SCOPE_IDENTITY()";

                // The same batch returns the RESPONSE_HISTORY_ID of the history row just inserted.
                // The attachment copy below links to it.
                l_iID = Convert.ToInt32(cmd.ExecuteScalar());

                // Attachments of the old history row get RESPONSE_HISTORY_ID set to the new
                // history row. Their RESPONSE_ID is copied unchanged, so it still holds whatever
                // value the source attachment row had.
                cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, HEADING_ID, \r\n                      CONTENT_TYPE, CORRESPOND_ID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID) SELECT  PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, {0} AS RESPONSEHISTORYID, ITEM_PROPERTY_DATA_LINK_ID, HEADING_ID, \r\n                      CONTENT_TYPE, CORRESPOND_ID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID FROM ATTACHMENT WHERE RESPONSE_HISTORY_ID = {1}"
                    , l_iID
                    , iRespHistID);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one placeholder RESPONSE on iNewHeadingID for each distinct unit of type 2 that
        /// has a user linked to iProjectID. It does this only when this heading (ID, not the new
        /// one) asks for input: compliance selection, a response, a vendor price, or a shown
        /// required or completion date that has either a date or a nonzero day count.
        /// </summary>
        private void CreateDefaultSubmissions(int iProjectID, int iNewHeadingID, SqlCommand cmd)
        {
            bool bValue = false;
            cmd.CommandText =
                String.Format(
                    "SELECT COUNT(HEADING_ID) FROM HEADING WHERE HEADING_ID = {0} AND \r\n            ((COMPLIANCE_SELECT_REQUIRED = 1) OR  (RESPONSE_REQUIRED = 1) OR  (VENDOR_PRICE_REQ = 1) OR ((REQ_DATE_SHOW = 1)AND\r\n            ((REQ_DATE IS NOT NULL)OR (ISNULL(REQ_DATE_DAYS,0) <> 0)))OR ((REQ_COM_DATE_SHOW = 1)AND  ((REQ_COM_DATE IS NOT NULL)OR\r\n            (ISNULL(REQ_COM_DATE_DAYS,0) <> 0))))",
                    ID);
            // The COUNT is filtered on one HEADING_ID, so it is 0 or 1, and Convert.ToBoolean maps
            // nonzero to true. Example: VENDOR_PRICE_REQ = 1 gives 1, so true. REQ_DATE_SHOW = 1
            // with REQ_DATE null and REQ_DATE_DAYS null gives ISNULL 0, so that clause fails and
            // the count stays 0 unless another flag is set.
            bValue = Convert.ToBoolean(cmd.ExecuteScalar());
            if (bValue)
            {
                // DISTINCT makes a unit with several users on the project yield a single ID, so it
                // gets only one placeholder response.
                cmd.CommandText = String.Format(
                    "SELECT DISTINCT dbo.UNIT.UNIT_ID, dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID, dbo.UNIT.UNIT_TYPE_ID\r\n                FROM  dbo.UNIT INNER JOIN dbo.[USER] ON dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID INNER JOIN\r\n                dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID\r\n                WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_TYPE_ID = 2)",
                    iProjectID);
                SqlDataReader Dr = cmd.ExecuteReader();
                var arBUID = new ArrayList();
                while (Dr.Read())
                {
                    arBUID.Add(Dr.GetInt32(0));
                }
                Dr.Close();

                foreach (int iBuID in arBUID)
                {
                    // Each placeholder has empty TEXT, RESPONSE_OPTION 'Default', a null
                    // COMPLIANCE_ID, UPDATE_USER_ID fixed at 1 and the unit's ID as VENDOR_ID.
                    // Globals.SqlTimeZoneOffset is concatenated into the SQL text as the
                    // UPDATE_TIME expression rather than passed as a formatted value.
                    cmd.CommandText =
                        String.Format(
                            "INSERT INTO RESPONSE (PROJECT_ID ,HEADING_ID, UPDATE_TIME, UPDATE_USER_ID, VENDOR_ID,[TEXT], RESPONSE_OPTION, COMPLIANCE_ID) VALUES({0},{1}," +
                            Globals.SqlTimeZoneOffset + ",{2},{3},'','Default',NULL)", iProjectID, iNewHeadingID, 1,
                            iBuID);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Gets the Headings HeadingHistories.
        /// </summary>
        /// <value>Reference to the HeadingHistories.</value>
        public HeadingHistories HeadingHistories
        {
            // An empty collection is taken to mean "not loaded", so a heading with no history
            // calls Load(TrackID) again on every get. Histories are loaded by TrackID rather than
            // by ID.
            get
            {
                // if the HeadingHistories have not been loaded, then Load the HeadingHistories
                if (m_HeadingHistories.Count == 0)
                {
                    // load the HeadingHistories
                    m_HeadingHistories.Load(TrackID);
                }

                // return the HeadingHistories to the calling line of code
                return m_HeadingHistories;
            }
        }

        public int VersionID
        {
            get { return (GetIntProperty("VERSION_ID", "HEADING")); }
            set { UpdateField("VERSION_ID", "HEADING", value); }
        }

        /// <summary>
        /// The user ID is stored on this heading before the child is created, so later members that
        /// read m_UserContextID, such as DoValidation and the Name setter, use this user.
        /// </summary>
        public Heading AddChild(int iContextUserID)
        {
            m_UserContextID = iContextUserID;
            return SubHeadings.Add(m_UserContextID);
        }

        /// <summary>
        /// Gets the Headings paragraphs.
        /// </summary>
        /// <value>Reference to the Paragraphs collection.</value>
        public Paragraphs Paragraphs
        {
            // A new connection is opened on every get, even when the paragraphs are already
            // cached. It is used only by Load, and the same Count == 0 test decides whether to
            // load.
            get
            {
                var objConnection = new SqlConnection();
                objConnection.ConnectionString = Globals.ConnectionString;
                var cmd = new SqlCommand();
                cmd.Connection = objConnection;
                cmd.Connection.Open();
                // if the Paragraphs have not been loaded, then Load the Paragraphs
                if (m_Paragraphs.Count == 0)
                {
                    // load the Paragraphs
                    m_Paragraphs.Load(ID, cmd);
                }
                objConnection.Close();
                // return the Paragraphs to the calling line of code
                return m_Paragraphs;
            }
        }

        public int PartID
        {
            get { return GetIntProperty("PART_ID", "HEADING"); }
            set { UpdateField("PART_ID", "HEADING", value); }
        }

        /// <summary>
        /// Returns true if this is a master heading
        /// </summary>
        /// <returns>True / False</returns>
        public bool isMaster
        {
            // Only a stored value of exactly 1 reads as master; any other value reads false. The
            // setter writes only 1 or 0.
            get
            {
                if (GetIntProperty("MASTER", "HEADING") == 1)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    UpdateField("MASTER", "HEADING", 1);
                }
                else
                {
                    UpdateField("MASTER", "HEADING", 0);
                }
            }
        }

        /// <summary>
        /// Gets or sets the function of.
        /// </summary>
        /// <value>The function of.</value>
        public string Function
        {
            // Backed by the FUNCTION_OF column of HEADING.
            get { return GetStringProperty("FUNCTION_OF", "HEADING"); }
            set { UpdateField("FUNCTION_OF", "HEADING", value); }
        }

        /// <summary>
        /// Defaults to the recursive check, which uses the database function rather than the inline
        /// batch.
        /// </summary>
        public bool ValidateHasCorrespondenceAttachments(int VendorUnitID, int UserID)
        {
            return ValidateHasCorrespondenceAttachments(VendorUnitID, UserID, true);
        }

        /// <summary>
        /// Reports whether correspondence attachments exist for this heading, the user UserID and
        /// the unit VendorUnitID. bCount starts true and the catch is empty, so if opening the
        /// query or running it throws after the try begins, the method returns true. The connection
        /// is closed in finally on both paths.
        /// </summary>
        public bool ValidateHasCorrespondenceAttachments(int VendorUnitID, int UserID, bool bRecursive)
        {
            bool bCount = true;
            var objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            var cmd = new SqlCommand();
            cmd.Connection = objConnection;
            cmd.Connection.Open();
            try
            {
                if (bRecursive)
                {
                    cmd.CommandText =
                        String.Format(
                            "SELECT ATTACHMENT_COUNT FROM GetAttachmentCountCorrespondence({0},{1},{2}) ", ID,
                            UserID, VendorUnitID);
                    // ATTACHMENT_COUNT is converted to bool, so any nonzero count gives true.
                    bCount = Convert.ToBoolean(cmd.ExecuteScalar());
                }
                else
                {
                    // The batch's cursor selects only HEADING_ID = @heading_id, so the loop runs
                    // once at most. If the user's unit has UNIT_TYPE_ID 2, it counts
                    // correspondence updated by that unit's users and addressed to @vendor_unit_id
                    // or VENDOR_ID 1, plus correspondence updated by users of type-1 units and
                    // addressed to the user's own unit. Otherwise it counts correspondence from
                    // type-1 users to @vendor_unit_id or to VENDOR_ID 1 with
                    // RELEVANT_BUSINESSUNIT_ID = @vendor_unit_id. It also counts correspondence
                    // from @vendor_unit_id's own users to VENDOR_ID 1 with that relevant unit.
                    cmd.CommandText = String.Format(
                        "BEGIN\r\n                     DECLARE @heading_id INT;\r\n                     SET @heading_id = {0};\r\n                     DECLARE @user_id INT;\r\n                     SET @user_id = {1};\r\n                     DECLARE @vendor_unit_id INT;\r\n                     SET @vendor_unit_id = {2};\r\n \r\n                     DECLARE @HEADING_ID1 INT;\r\n                     DECLARE @COUNT INT;\r\n                     SET @COUNT = 0;\r\n                     DECLARE @ISVENDOR INT;\r\n                     DECLARE @USER_UNIT_ID INT;\r\n \r\n                     IF (SELECT     dbo.UNIT.UNIT_TYPE_ID\r\n                      FROM dbo.UNIT INNER JOIN\r\n                      dbo.[USER] ON dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID\r\n                      WHERE (dbo.[USER].USER_ID = @user_id)) = 2\r\n                      SET @ISVENDOR = 1;\r\n                     ELSE\r\n                      SET @ISVENDOR = 0;\r\n\r\n                     SET @USER_UNIT_ID = (SELECT UNIT_ID FROM [USER] WHERE [USER_ID] = @user_id);\r\n\r\n                     DECLARE SELECTCURSOR CURSOR FOR\r\n                      SELECT HEADING_ID FROM HEADING WHERE HEADING_ID = @heading_id;\r\n \r\n                     OPEN SELECTCURSOR;\r\n                     FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;\r\n                     WHILE @@FETCH_STATUS = 0\r\n                     BEGIN\r\n                      IF @ISVENDOR = 1\r\n                       SET @COUNT = @COUNT + (SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE CORRESPOND_ID IN (SELECT CORRESPOND_ID FROM dbo.CORRESPOND\r\n                       WHERE ((UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = @USER_UNIT_ID)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = @vendor_unit_id))  OR\r\n                       ((UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = @USER_UNIT_ID)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = 1))  OR\r\n                       ((UPDATE_USER_ID IN(SELECT USER_ID FROM [USER], UNIT WHERE UNIT.UNIT_ID = [USER].UNIT_ID AND UNIT_TYPE_ID = 1)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = @USER_UNIT_ID))));\r\n                      ELSE\r\n                       SET @COUNT = @COUNT + (SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE CORRESPOND_ID IN (SELECT CORRESPOND_ID FROM dbo.CORRESPOND\r\n                       WHERE ((UPDATE_USER_ID IN(SELECT dbo.[USER].USER_ID  FROM  dbo.[USER] INNER JOIN  dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID WHERE (dbo.UNIT.UNIT_TYPE_ID = 1))) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = @vendor_unit_id)) OR\r\n                       ((UPDATE_USER_ID IN(SELECT dbo.[USER].USER_ID  FROM  dbo.[USER] INNER JOIN  dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID WHERE (dbo.UNIT.UNIT_TYPE_ID = 1))) AND (HEADING_ID = @HEADING_ID1)  AND  (RELEVANT_BUSINESSUNIT_ID = @vendor_unit_id) AND VENDOR_ID = 1) OR\r\n                       ((UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] WHERE UNIT_ID = @vendor_unit_id)) AND (HEADING_ID = @HEADING_ID1) AND (VENDOR_ID = 1) AND RELEVANT_BUSINESSUNIT_ID = @vendor_unit_id)));\r\n\r\n                      FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;\r\n                     END;\r\n                     CLOSE SELECTCURSOR;\r\n                     DEALLOCATE SELECTCURSOR;\r\n                        SELECT @COUNT AS ATTACHMENT_COUNT;\r\n                    END;", ID
                        , UserID, VendorUnitID);
                    bCount = Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }
            catch
            {
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return bCount;
        }

        public bool ValidateHasResponseAttachments(int VendorUnitID)
        {
            return ValidateHasResponseAttachments(VendorUnitID, true);
        }

        /// <summary>
        /// Counts attachments on this vendor unit's responses, either for this heading alone or for
        /// every heading that GetSubHeadings(ID) returns when bRecursive is set. Returns true when
        /// at least one is found. There is no try block here, so a query failure propagates to the
        /// caller.
        /// </summary>
        public bool ValidateHasResponseAttachments(int VendorUnitID, bool bRecursive)
        {
            var objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            var cmd = new SqlCommand();
            cmd.Connection = objConnection;
            cmd.Connection.Open();
            if (bRecursive)
            {
                cmd.CommandText = String.Format(
                    "SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE VENDOR_ID = {0} AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({1})))"
                    , VendorUnitID, ID);
            }
            else
            {
                cmd.CommandText = String.Format(
                    "SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE VENDOR_ID = {0} AND HEADING_ID = {1})"
                    , VendorUnitID, ID);
            }
            int nCount = Convert.ToInt32(cmd.ExecuteScalar());
            cmd.Connection.Close();
            cmd = null;

            return (nCount > 0);
        }

        protected static string GetGlobalString(string strKey)
        {
            // Reads from the "BasePage" global resources. A missing key makes
            // GetGlobalResourceObject return null, so ToString throws NullReferenceException.
            return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }

        public string HeadingSelectionName
        {
            // The resource key is the prefix plus the selection ID; for example, ID 3 looks up
            // "HEADINGSELECTION3".
            get { return GetGlobalString(String.Format("HEADINGSELECTION{0}", HeadingSelectionID)); }
        }

        public DateTime ReqDate
        {
            get { return GetDateProperty("REQ_DATE", "HEADING"); }
            set
            {
                SetDate("REQ_DATE", "HEADING", value);
            }
        }

        public string ReqDateString
        {
            get
            {
                {
                    DateTime c = ReqDate;
                    // DateTime(1, 1, 1) equals DateTime.MinValue, which is treated as "no date"
                    // and shown as the localized "Unavailable" text. Any other value is formatted
                    // as two-digit day, abbreviated month name in the current culture, and
                    // four-digit year. ReqDate is read again through GetDateProperty for the
                    // formatting.
                    if (c.CompareTo(new DateTime(1, 1, 1)) == 0)
                    {
                        return Globals.GetBasePageString("Unavailable");
                    }
                }
                return ReqDate.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// True when any response on this heading, from any vendor, has a non-null ACCEPT. A fresh
        /// connection is opened and a query is run on every get.
        /// </summary>
        public bool HasAccept
        {
            get
            {
                var objConnection = new SqlConnection();
                objConnection.ConnectionString = Globals.ConnectionString;
                var cmd = new SqlCommand();
                cmd.Connection = objConnection;
                cmd.Connection.Open();
                cmd.CommandText =
                    String.Format("SELECT COUNT(*) FROM RESPONSE WHERE HEADING_ID={0} AND ACCEPT IS NOT NULL", ID);
                int nCount = Convert.ToInt32(cmd.ExecuteScalar());
                cmd.Connection.Close();
                cmd = null;

                if (nCount > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public DateTime ReqComDate
        {
            get { return GetDateProperty("REQ_COM_DATE", "HEADING"); }
            set
            {
                SetDate("REQ_COM_DATE", "HEADING", value);
            }
        }

        public string ReqComDateString
        {
            get
            {
                {
                    DateTime c = ReqComDate;
                    // Same MinValue test and "dd MMM yyyy" format as ReqDateString, applied to
                    // REQ_COM_DATE.
                    if (c.CompareTo(new DateTime(1, 1, 1)) == 0)
                    {
                        return Globals.GetBasePageString("Unavailable");
                    }
                }
                return ReqComDate.ToString("dd MMM yyyy");
            }
        }

        public string ComDateString
        {
            get
            {
                {
                    // Same MinValue test and format, applied to COM_DATE.
                    DateTime c = ComDate;
                    if (c.CompareTo(new DateTime(1, 1, 1)) == 0)
                    {
                        return Globals.GetBasePageString("Unavailable");
                    }
                }
                return ComDate.ToString("dd MMM yyyy");
            }
        }

        public DateTime ComDate
        {
            get { return GetDateProperty("COM_DATE", "HEADING"); }
            set
            {
                SetDate("COM_DATE", "HEADING", value);
            }
        }

        public decimal PenaltyDayRate
        {
            get { return GetDecimalProperty("PENALTY_DAYRATE", "HEADING"); }
            // Stored in the PENALTY_DAYRATE column as a decimal.
            set { UpdateField("PENALTY_DAYRATE", "HEADING", value); }
        }

        public DateTime PenaltyStart
        {
            get { return GetDateProperty("PENALTY_START", "HEADING"); }
            set
            {
                SetDate("PENALTY_START", "HEADING", value);
            }
        }

        public DateTime DelDate
        {
            get { return GetDateProperty("DEL_DATE", "HEADING"); }
            set
            {
                SetDate("DEL_DATE", "HEADING", value);
            }
        }

        /// <summary>
        /// Builds the HTML for a heading's tree node: the HTML-encoded name, wrapped in red when
        /// validation fails, followed by icon images whose alt text is a validation message.
        /// Status-dependent checks run only while the project is below Completed or is
        /// Terminated_Bids_Under_Eval. The alert and attachment icons at the end are added for
        /// every status. As a side effect, the method changes SelectedVendorUnitID.
        /// </summary>
        public string GetValidatedName(int iVendorUnitID, bool bRecursive)
        {
            var sb = new StringBuilder();
            // The comparison relies on the numeric order of ProjectStatusType members.
            // Project.GetStatus is called separately for each test, so each test reads the status
            // afresh.
            if ((int) Project.GetStatus(ProjectID) < (int) ProjectStatusType.Completed ||
                Project.GetStatus(ProjectID) == ProjectStatusType.Terminated_Bids_Under_Eval)
            {
                // For a unit that isBusinessUnit.isUnsuccessful reports on this project, only the
                // plain encoded name is written and every validation icon in this branch is
                // skipped.
                if (BusinessUnit.isUnsuccessful(ProjectID, iVendorUnitID))
                {
                    sb.Append(HttpUtility.HtmlEncode(Name));
                }
                else
                {
                    // DoValidation also sets SelectedVendorUnitID. The lines that follow overwrite
                    // it, so the flag-for-change check below uses the value chosen here rather
                    // than the one chosen there.
                    ValidateError iVal = DoValidation((int) Project.GetApprovalStatus(ProjectID), iVendorUnitID, bRecursive);

                    if (iVal != ValidateError.None)
                    {
                        sb.AppendFormat("<span style='color:red'>{0}</span>", HttpUtility.HtmlEncode(Name));
                        String l_sVal2 = Application.GetValidationMessage(iVal);
                        sb.AppendFormat(
                            "<img src='./App_Themes/elreNo/img/icons/treeicons/YelowAlert16.gif' alt='{0}' class='elreNo_HelpGif'/>"
                            , l_sVal2);
                    }
                    else
                    {
                        sb.AppendFormat("<span>{0}</span>", HttpUtility.HtmlEncode(Name));
                    }

                    // Before On_Reply, the selected unit is reset to 1; from On_Reply onward, it
                    // is the unit passed in.
                    if ((int) Project.GetApprovalStatus(ProjectID) < (int) ApprovalStatus.On_Reply)
                    {
                        SelectedVendorUnitID = 1;
                    }
                    else
                    {
                        SelectedVendorUnitID = iVendorUnitID;
                    }

                    // The flag-for-change icon is considered only for non-template projects that
                    // are still before On_Review and not Completed. The check uses the
                    // SelectedVendorUnitID just set.
                    if (!Project.isTemplate(ProjectID) &&
                        (int) Project.GetApprovalStatus(ProjectID) < (int) ApprovalStatus.On_Review &&
                        (int) Project.GetStatus(ProjectID) < (int) ProjectStatusType.Completed)
                    {
                        iVal = GetValidation(ValidateOption.FlagForFAChange, bRecursive);
                        if (iVal != ValidateError.None)
                        {
                            String l_sVal2 = Application.GetValidationMessage(iVal);
                            sb.AppendFormat(
                                "<img src='./App_Themes/elreNo/img/icons/treeicons/ToEdit24.gif' alt='{0}' class='elreNo_HelpGif' />"
                                , l_sVal2);
                        }
                    }
                }
            }
            // An empty builder means the status branch was skipped, so the node still shows the
            // encoded name.
            if (sb.Length == 0)
            {
                sb.Append(HttpUtility.HtmlEncode(Name));
            }

            // The alert checks are non-recursive. Outstanding alerts win over unread ones, so at
            // most one mail icon appears. The outstanding test accepts any error other than None,
            // while the unread test requires UnreadAlerts exactly.
            if (GetValidation(ValidateOption.OutstandingAlerts, false) != ValidateError.None)
            {
                String l_sVal = Application.GetValidationMessage(ValidateError.OutstandingAlerts);
                sb.AppendFormat(
                    "<img src='./App_Themes/elreNo/img/icons/treeicons/mail24.gif' alt='{0}' class='elreNo_HelpGif' />",
                    l_sVal);
            }
            else if (GetValidation(ValidateOption.UnreadAlerts, false) == ValidateError.UnreadAlerts)
            {
                String l_sVal = Application.GetValidationMessage(ValidateError.UnreadAlerts);
                sb.AppendFormat(
                    "<img src='./App_Themes/elreNo/img/icons/treeicons/OpenMail24.gif' alt='{0}' class='elreNo_HelpGif' />"
                    , l_sVal);
            }
            // The paper-clip icon is independent of the mail icons, and its check is also
            // non-recursive.
            if (GetValidation(ValidateOption.AttachmentsCorrespondence, false) == ValidateError.NoAttachmentsCorrespondance)
            {
                String l_sVal = Application.GetValidationMessage(ValidateError.NoAttachmentsCorrespondance);
                sb.AppendFormat(
                    "<img src='./App_Themes/elreNo/img/icons/treeicons/PaperClip24.gif' alt='{0}' class='elreNo_HelpGif' />"
                    , l_sVal);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Chooses the validation options for the current approval stage, sets SelectedVendorUnitID
        /// to match, and returns GetValidation's result. The context user is built from
        /// m_UserContextID, so the result depends on the user set earlier, for example through
        /// AddChild. Template projects always use the context user's unit and the node-state and
        /// correspondence-alert checks. Stages without a case in the switch return None and leave
        /// SelectedVendorUnitID unchanged.
        /// </summary>
        private ValidateError DoValidation(int iApproveStatusID, int iVendorUnitID, bool bRecursive)
        {
            var objContextUser = new User(m_UserContextID, "");

            ValidateError iVal = ValidateError.None;
            if (Project.isTemplate(ProjectID))
            {
                SelectedVendorUnitID = objContextUser.BusinessUnit.ID;
                iVal = GetValidation(
                    ValidateOption.ValidationStateNode | ValidateOption.OutstandingAlertsCorrespondence, bRecursive);
            }
            else
            {
                // Each case combines ValidateOption flags with | into a single call, so one
                // GetValidation run covers every option listed.
                switch ((ApprovalStatus) iApproveStatusID)
                {
                    case ApprovalStatus.In_Preparation:
                    case ApprovalStatus.Out_For_Review:
                    case ApprovalStatus.Review_Complete:
                    case ApprovalStatus.On_Review:
                        SelectedVendorUnitID = objContextUser.BusinessUnit.ID;
                        iVal = GetValidation(
                            ValidateOption.ValidationState | ValidateOption.MessagesCorrespondence |
                            ValidateOption.UnreadAlertsCorrespondence
                            , bRecursive);
                        break;
                    // In the reply stages, only vendor users are validated. For any other user
                    // iVal stays None, and SelectedVendorUnitID is not changed.
                    case ApprovalStatus.On_Reply:
                    case ApprovalStatus.Received_Reply:
                    case ApprovalStatus.Reply_Complete:
                        if (objContextUser.isVendor)
                        {
                            SelectedVendorUnitID = objContextUser.BusinessUnit.ID;
                            iVal = GetValidation(
                                ValidateOption.RequestedResponse | ValidateOption.RequestedScore
                                , bRecursive);
                        }
                        break;
                    // After results and during amendment, both user kinds get the completion-date
                    // and acceptance checks. A vendor is checked against its own unit. Anyone else
                    // is checked against the passed unit and also gets the FAChange check.
                    case ApprovalStatus.After_Results:
                    case ApprovalStatus.Being_Amended:
                        if (objContextUser.isVendor)
                        {
                            SelectedVendorUnitID = objContextUser.BusinessUnit.ID;
                            iVal = GetValidation(
                                ValidateOption.CompletionDateIsPast | ValidateOption.CompletionDateIsClose |
                                ValidateOption.AcceptanceRequired, bRecursive);
                        }
                        else
                        {
                            SelectedVendorUnitID = iVendorUnitID;
                            iVal = GetValidation(
                                ValidateOption.CompletionDateIsPast | ValidateOption.CompletionDateIsClose |
                                ValidateOption.FAChange | ValidateOption.AcceptanceRequired, bRecursive);
                        }
                        break;
                    // Awarded runs the same completion- and delivery-date checks for every user;
                    // only the selected unit differs between vendors and others.
                    case ApprovalStatus.Awarded:
                        if (objContextUser.isVendor)
                        {
                            SelectedVendorUnitID = objContextUser.BusinessUnit.ID;
                        }
                        else
                        {
                            SelectedVendorUnitID = iVendorUnitID;
                        }
                        iVal = GetValidation(
                            ValidateOption.CompletionDateIsPast | ValidateOption.CompletionDateIsClose |
                            ValidateOption.DeliveryDateIsPast | ValidateOption.DeliveryDateIsClose,
                            bRecursive);
                        break;
                }
            }
            return iVal;
        }

        /// <summary>
        /// Gets the Headings name.
        /// </summary>
        /// <value>The name of the heading.</value>
        public string Name
        {
            // With no language context, or with the context equal to the project's base language,
            // the name comes straight from HEADING.NAME. Otherwise HEADING_LANGUAGE is queried for
            // that language, and ISNULL falls back to the base name. Example: context 3, base
            // language 1, no row for language 3 gives the base name. If the lookup throws, the
            // error is swallowed and "UNDEFINED" is returned.
            get
            {
                string strName = "UNDEFINED";

                if (LanguageContextID == 0)
                {
                    return GetStringProperty("NAME", "HEADING");
                }
                // The three-argument GetIntProperty reads BASE_LANGUAGE_ID from the PROJECT row
                // for ProjectID.
                if (LanguageContextID == GetIntProperty("BASE_LANGUAGE_ID", "PROJECT", ProjectID))
                {
                    return GetStringProperty("NAME", "HEADING");
                }
                var objConnection = new SqlConnection();
                objConnection.ConnectionString = Globals.ConnectionString;
                var cmd = new SqlCommand();
                cmd.Connection = objConnection;
                cmd.Connection.Open();
                try
                {
                    cmd.CommandText =
                        String.Format(
                            "SELECT ISNULL((SELECT NAME AS NAME FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}),@DEFAULT_NAME)AS NAME",
                            ID, LanguageContextID);
                    // The fallback name is sent as a parameter. Null is replaced by an empty
                    // string, because a parameter whose Value is null is treated by SqlClient as
                    // not supplied and the query fails.
                    cmd.Parameters.AddWithValue("@DEFAULT_NAME", GetStringProperty("NAME", "HEADING") ?? String.Empty);
                    strName = cmd.ExecuteScalar().ToString();
                }
                catch
                {
                }
                finally
                {
                    objConnection.Close();
                    cmd.Dispose();
                }
                return strName;
            }
            // The setter writes HEADING.NAME and/or HEADING_LANGUAGE depending on
            // LanguageContextID. UPDATE_USER_ID comes from m_UserContextID, and UPDATE_DATE comes
            // from Globals.SqlTimeZoneOffset.
            set
            {
                // With no language context, HEADING.NAME is updated, and then every
                // HEADING_LANGUAGE row of this heading, whatever its language, is overwritten with
                // the same name. A failure of that second update is swallowed.
                if (LanguageContextID == 0)
                {
                    UpdateField("NAME", "HEADING", value);
                    SqlConnection objConnection = new SqlConnection();
                    objConnection.ConnectionString = Globals.ConnectionString;
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = objConnection;
                    cmd.Connection.Open();
                    try
                    {
                        cmd.CommandText =
                            String.Format(
                                "UPDATE HEADING_LANGUAGE SET NAME = @NAME, UPDATE_USER_ID = {0}, UPDATE_DATE = " +
                                Globals.SqlTimeZoneOffset + " WHERE HEADING_ID = {1}", m_UserContextID, ID);
                        cmd.Parameters.AddWithValue("@NAME", value ?? String.Empty);
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        cmd.Connection.Close();
                        cmd.Dispose();
                    }
                }
                else
                {
                    // For the project's base language, HEADING.NAME is updated too, so the base
                    // column and the translation row stay equal.
                    if (LanguageContextID == GetIntProperty("BASE_LANGUAGE_ID", "PROJECT", ProjectID))
                        UpdateField("NAME", "HEADING", value);
                    var objConnection = new SqlConnection();
                    objConnection.ConnectionString = Globals.ConnectionString;
                    var cmd = new SqlCommand();
                    cmd.Connection = objConnection;
                    cmd.Connection.Open();
                    cmd.CommandText =
                        String.Format(
                            "SELECT COUNT(*) FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}", ID,
                            LanguageContextID);
                    try
                    {
                        int iCount = Convert.ToInt32(cmd.ExecuteScalar());
                        // The @NAME parameter is added before the branch so that whichever
                        // statement follows reuses it. The COUNT query has already run by then, so
                        // it never sees the parameter.
                        cmd.Parameters.AddWithValue("@NAME", value ?? String.Empty);
                        // Acts as an upsert: with no row for this heading and language, one is
                        // inserted; otherwise the existing row is updated.
                        if (iCount == 0)
                        {
                            cmd.CommandText =
                                String.Format(
                                    "INSERT INTO HEADING_LANGUAGE (HEADING_ID, LANGUAGE_ID, NAME, UPDATE_USER_ID, UPDATE_DATE) VALUES({0},{1}, @NAME, {2}, " +
                                    Globals.SqlTimeZoneOffset + ")", ID, LanguageContextID, m_UserContextID);
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            cmd.CommandText =
                                String.Format(
                                    "UPDATE HEADING_LANGUAGE SET NAME = @NAME, UPDATE_USER_ID = {0}, UPDATE_DATE = " +
                                    Globals.SqlTimeZoneOffset + " WHERE HEADING_ID = {1} AND LANGUAGE_ID = {2}",
                                    m_UserContextID,
                                    ID, LanguageContextID);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                        // Unlike the other handlers in this member, this one rethrows, so a failed
                        // write reaches the caller after finally has closed the connection and
                        // disposed the command.
                        throw;
                    }
                    finally
                    {
                        cmd.Connection.Close();
                        cmd.Dispose();
                    }
                }
            }
        }
    }
}
