using System;
using System.Data.SqlClient;
using System.Text;
using System.Web;

using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// A object, describing a Project.
    /// </summary>
    public partial class Project : BaseObject
    {
        /// <summary>
        /// Returns the number of correspondences that are still in the "draft" state, and can be edited.
        /// </summary>
        public int UnopenedCorrespondence
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    StringBuilder sql = new StringBuilder();
                    // Adds three independent counts of open (DONE = 0) correspondence on this
                    // project's headings. The first covers vendors whose unit has UNIT_TYPE_ID 1,
                    // the second the project's own VENDOR_UNIT_ID, and the third units of users
                    // holding ROLE_ID 19 on the project. A row that meets more than one condition
                    // is counted once for each. Each part is a bare COUNT, so each returns exactly
                    // one row and the sum is never NULL.
                    sql.Append("SELECT (CNT1.Expr1+CNT2.Expr1+CNT3.Expr1)");
                    sql.Append(" FROM");
                    /* # occ by self */
                    sql.Append("(SELECT COUNT(A.CORRESPOND_ID) AS Expr1 ");
                    sql.Append(" FROM dbo.CORRESPOND A,HEADING B,UNIT C");
                    sql.AppendFormat(" WHERE B.PROJECT_ID = {0} AND A.DONE = 0 AND", this.ID);
                    sql.Append(" B.HEADING_ID = A.HEADING_ID AND A.VENDOR_ID=C.UNIT_ID ");
                    sql.Append(" AND C.UNIT_TYPE_ID=1");
                    sql.Append(") CNT1,");
                    /* # others */
                    sql.Append("(SELECT COUNT(A.CORRESPOND_ID) AS Expr1 ");
                    sql.Append(" FROM dbo.CORRESPOND A,HEADING B,UNIT C");
                    sql.AppendFormat(" WHERE B.PROJECT_ID = {0} AND A.DONE = 0 AND", this.ID);
                    sql.Append(" B.HEADING_ID = A.HEADING_ID AND A.VENDOR_ID=C.UNIT_ID ");
                    sql.AppendFormat(" AND C.UNIT_ID IN (SELECT VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID={0})", this.ID);
                    sql.Append(") CNT2,");
                    /* # people added into project*/
                    sql.Append("(SELECT COUNT(A.CORRESPOND_ID) AS Expr1 ");
                    sql.Append(" FROM dbo.CORRESPOND A,HEADING B");
                    sql.AppendFormat(" WHERE B.PROJECT_ID = {0} AND A.DONE = 0 AND", this.ID);
                    sql.Append(" B.HEADING_ID = A.HEADING_ID");
                    sql.Append(" AND A.VENDOR_ID IN (");
                    sql.Append(" SELECT DISTINCT B.UNIT_ID");
                    sql.Append(" FROM USER_PROJECT_ROLE_LINK A,[USER] B");
                    sql.Append(" WHERE A.USER_ID=B.USER_ID AND");
                    sql.AppendFormat(" PROJECT_ID={0} AND ROLE_ID=19)", this.ID);
                    sql.Append(") CNT3");

                    cmd.CommandText = sql.ToString();
                    // Any database error is logged, and the property then returns 0 after the
                    // finally block.
                    return (int)cmd.ExecuteScalar();
                }
                catch (Exception e)
                {
                    Debug.Trace(e.Message);
                }
                finally
                {
                    // The connection is closed on every path, including after an early return of
                    // the count.
                    cmd.Connection.Close();
                    cmd = null;
                }
                return 0;
            }
        }


        /// <summary>
        /// Returns a percentage value that determines how many reminders on a rfx are complete. Printing this value should implicitly print "%". 
        /// </summary>
        public double PercentageCompleted
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    //gets the count of reminders for the given project
                    string strSQl = "SELECT COUNT(*) FROM dbo.REMINDER";
                    strSQl += String.Format(" WHERE PROJECT_ID={0}", this.ID);
                    cmd.CommandText = strSQl;
                    int count = (int)cmd.ExecuteScalar();
                    // This guards the division below, so a project without reminders reports 0
                    // rather than dividing by zero.
                    if (count == 0) return 0;

                    //gets the count of reminders those are completed for the given project
                    StringBuilder cmdText = new StringBuilder();
                    cmdText.Append("SELECT COUNT(*) FROM dbo.REMINDER");
                    cmdText.AppendFormat(" WHERE PROJECT_ID={0} AND COMPLETED IS NOT NULL", this.ID);
                    // The same open command and connection are reused for the second count.
                    cmd.CommandText = cmdText.ToString();
                    int completeCount = (int)cmd.ExecuteScalar();
                    // completeCount is converted to double before dividing, so the fraction is not
                    // cut off by integer division. Example: 1 of 3 completed gives 33.33…, where
                    // int division would give 0.
                    double completePercent = (Convert.ToDouble(completeCount) / count) * 100;

                    return completePercent;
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
                return 0;
            }
        }
        /// <summary>
        /// Returns the number of correspondences won reso those are still in the "draft" state, and can be edited.
        /// </summary>
        public int UnopenedCorrespondenceOnlyWinningBid
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT COUNT(dbo.CORRESPOND.CORRESPOND_ID) AS Expr1 ");
                    sql.Append(" FROM dbo.CORRESPOND, dbo.HEADING ");
                    sql.AppendFormat(" WHERE dbo.HEADING.PROJECT_ID = {0} AND dbo.CORRESPOND.DONE = 0", this.ID);
                    sql.Append(" AND dbo.CORRESPOND.HEADING_ID = dbo.HEADING.HEADING_ID");
                    sql.Append(" AND dbo.CORRESPOND.UPDATE_USER_ID IN(SELECT USER_ID FROM [USER] ");
                    // Counts open correspondence whose last updater belongs to the project's
                    // vendor unit. The inner lookup is compared with "=", so it must return at
                    // most one PROJECT row.
                    sql.AppendFormat(" WHERE UNIT_ID=(SELECT VENDOR_UNIT_ID FROM PROJECT WHERE PROJECT_ID={0}))", this.ID);

                    cmd.CommandText = sql.ToString();
                    return (int)cmd.ExecuteScalar();
                }
                catch (Exception e)
                {
                    Debug.Trace(e.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the number of correspondence linked to a project, that is ready for action
        /// </summary>
        public int UnopenedCorrespondence1
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT COUNT(dbo.CORRESPOND.CORRESPOND_ID) AS Expr1");
                    sql.Append(" FROM dbo.CORRESPOND INNER JOIN");
                    sql.Append(" dbo.HEADING ON dbo.CORRESPOND.HEADING_ID = dbo.HEADING.HEADING_ID");
                    sql.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.CORRESPOND.DONE = 0)", ID);
                    // Any open correspondence with a vendor set counts, whatever the vendor's unit
                    // type.
                    sql.Append(" AND (dbo.CORRESPOND.VENDOR_ID IS NOT NULL)");

                    cmd.CommandText = sql.ToString();
                    return (int)cmd.ExecuteScalar();
                }
                catch (Exception e)
                {
                    Debug.Trace(e.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return 0;
            }
        }
        /// <summary>
        /// Gets the number of subheadings linked to a project that do not pass validation.
        /// </summary>
        public int Unedititems
        {
            get
            {
                int count = 0;

                //load document
                Documents documents = new Documents(ID, 1, true);
                for (int i = 0; i < documents.Count; i++)//document
                {
                    for (int j = 0; j < documents[i].Subheadings.Count; j++)//subheading
                    {
                        // Subheadings with ParentID 0 are skipped. Each other subheading adds at
                        // most 1, however many checks it fails.
                        if (documents[i].Subheadings[j].ParentID != 0)
                        {
                            ValidateError ret = documents[i].Subheadings[j].GetValidation(ValidateOption.DoNotShowEdited);
                            if (ret != ValidateError.None) { count++; }
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Gets how many selected options the supervisor hasn't chosen
        /// </summary>
        public int UnselectedOptions
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    StringBuilder str = new StringBuilder();
                    str.Append("SELECT COUNT(HEADING_ID) AS HEADCOUNT FROM dbo.HEADING");
                    // Headings with HEADING_SELECTION_ID above 1 count when none of this project's
                    // paragraphs linked to them is marked selected.
                    str.AppendFormat(" WHERE (HEADING_SELECTION_ID > 1) AND (PROJECT_ID = {0}) AND (HEADING_ID NOT IN", ID);
                    str.Append(" (SELECT dbo.PARAGRAPH_HEADING_LINK.HEADING_ID");
                    str.Append(" FROM dbo.PARAGRAPH INNER JOIN");
                    str.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID");
                    str.AppendFormat(" WHERE (dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0})))", ID);

                    cmd.CommandText = str.ToString();
                    return (int)cmd.ExecuteScalar();
                }
                catch (Exception e)
                {
                    Debug.Trace(e.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the number of days the AFE phase has been running, or took.
        /// <returns>Returns 0, if the AFE has not started.</returns>
        /// </summary>
        public int DateToCompleteAFE
        {
            get
            {
                int count;
                DateTime firstDate, secondDate;
                if (AFEStatus == status.NotStarted)
                {
                    return 0;
                }
                else
                {
                    // The phase is measured from AFEStartDate to an end date that depends on the
                    // status. Bypassed uses the bypass start, or now if none is set. In progress
                    // always uses now. Completed prefers the completed date, then the bypass
                    // start, then now. Globals.TimeZoneOffSet supplies "now".
                    firstDate = AFEStartDate;
                    if (this.AFEStatus == status.Bypassed)
                    {
                        if (this.AFEBypassStart != DateTime.MinValue)
                            secondDate = AFEBypassStart;
                        else
                            secondDate = Globals.TimeZoneOffSet;
                    }
                    else if (AFEStatus == status.InProgress)
                        secondDate = Globals.TimeZoneOffSet;
                    else if (AFEStatus == status.Completed)
                    {
                        if (AFECompletedDate != DateTime.MinValue)
                            secondDate = AFECompletedDate;
                        else if (AFEBypassStart != DateTime.MinValue)
                            secondDate = AFEBypassStart;
                        else
                            secondDate = Globals.TimeZoneOffSet;
                    }
                    else
                        secondDate = DateTime.MinValue;
                }
                // DateDiff with DateInterval.Day counts calendar-day boundaries crossed, not
                // 24-hour periods. Example: 23:00 to 01:00 the next day gives 1.
                count = (int)DateAndTime.DateDiff(DateInterval.Day, firstDate, secondDate);
                return count;
            }
        }

        /// <summary>
        /// Gets the number of days the TeamApproval phase has been running, or took.
        /// </summary>
        public int DateToCompleteTA
        {
            get
            {
                if (this.TAStatus == status.NotStarted)
                    return 0;
                int count;
                // An end of DateTime.MinValue, or 1/1/1970 midnight, is treated as unset, and the
                // phase is then measured up to now. "1/1/1970" parses the same in day-first and
                // month-first cultures.
                if (this.TeamApprovalEnd == DateTime.MinValue || this.TeamApprovalEnd == Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    count = (int)DateAndTime.DateDiff(DateInterval.Day, this.TAStartDate, Globals.TimeZoneOffSet);
                else
                    count = (int)DateAndTime.DateDiff(DateInterval.Day, this.TAStartDate, this.TeamApprovalEnd);
                return count;
            }
        }

        /// <summary>
        /// The number of headings in a project with Date_Show Flag ON But no DateDays.
        /// </summary>
        public int MissingDefaultDate
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT COUNT(*) FROM HEADING ");
                    // A heading counts when a date is shown but has no day count. This applies to
                    // the REQ_DATE pair or the REQ_COM_DATE pair, with NULL read as 0. The outer
                    // parentheses keep both alternatives inside the PROJECT_ID filter.
                    sql.Append(" WHERE ((ISNULL(REQ_DATE_SHOW,0)=1 AND ISNULL(REQ_DATE_DAYS,0)=0)");
                    sql.Append(" OR ISNULL(REQ_COM_DATE_SHOW,0)=1 AND ISNULL(REQ_COM_DATE_DAYS,0)=0)");
                    sql.AppendFormat(" AND PROJECT_ID={0}", this.ID);
                    cmd.CommandText = sql.ToString();
                    return (int)cmd.ExecuteScalar();
                }
                catch (Exception e)
                {
                    Debug.Trace(e.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return 0;
            }
        }

        /// <summary>
        ///  Gets the number of paragraphs that have been added to the project, but not approved.
        /// </summary>
        public int UnapprovedItems
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT COUNT(dbo.PARAGRAPH.PARAGRAPH_ID) AS Expr1");
                    sql.Append(" FROM dbo.PARAGRAPH INNER JOIN");
                    sql.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID");
                    sql.Append(" INNER JOIN");
                    sql.Append(" dbo.HEADING ON dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = dbo.HEADING.HEADING_ID");
                    sql.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0})", ID);
                    // The join runs through PARAGRAPH_HEADING_LINK, so a paragraph with status 1
                    // linked under two headings of this project counts twice.
                    sql.Append(" AND (dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = 1)");
                    cmd.CommandText = sql.ToString();
                    return (int)cmd.ExecuteScalar();
                }
                catch (Exception e)
                {
                    Debug.Trace(e.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return 0;
            }
        }

        /// <summary>
        /// Not in Use
        /// </summary>
        internal int StatusID
        {
            get { return GetIntProperty("PROJECT_STATUS_ID", "PROJECT"); }
            set { UpdateField("PROJECT_STATUS_ID", "PROJECT", value); }
        }

        public int ItemTypeID
        {
            get { return GetIntProperty("ITEM_TYPE_ID", "PROJECT"); }
            set { UpdateField("ITEM_TYPE_ID", "PROJECT", value); }
        }

        /// <summary>
        /// Checks if a given vendor may submit
        /// </summary>
        /// <param name="iVendorID">the unit id of the vendor in question</param>
        /// <returns>true if these options are valid</returns>
        public bool CanSubmit(int iVendorID)
        {
            // Stops at the first document that fails validation. When the vendor has no documents,
            // the result is true.
            Documents docs = new Documents(ID, m_UserContextID, false);
            docs.LoadDocumentsByVendorUnit(iVendorID);
            ValidateError ret = ValidateError.None;
            foreach (Document doc in docs)
            {
                // The vendor is set on each document before validation, so pricing and required
                // values are checked for that vendor.
                doc.SelectedVendorUnitID = iVendorID;
                ret = doc.GetValidation(ValidateOption.HighlightPricing | ValidateOption.HighlightRequiredValues);
                if (ret != ValidateError.None) { return false; }
            }
            return true;
        }

        /// <summary>
        /// A textual describtion of the discipline linked to this project
        /// </summary>
        public string Category
        {
            // Looks up CAT.NAME for the project's CAT_ID, making two property reads per call.
            get { return GetStringProperty("NAME", "CAT", GetIntProperty("CAT_ID", "PROJECT")); }
        }

        /// <summary>
        /// The unique id of the catagory linked to this project.
        /// </summary>
        public int CatID
        {
            get { return GetIntProperty("CAT_ID", "PROJECT"); }
            set { UpdateField("CAT_ID", "PROJECT", value); }
        }

        /// <summary>
        /// The User ID of the updating user
        /// </summary>
        public int UpdateUserID
        {
            get { return GetIntProperty("UPDATE_USER_ID", "PROJECT"); }
            set { UpdateField("UPDATE_USER_ID", "PROJECT", value); }
        }

        /// <summary>
        /// The Name of Updating User
        /// </summary>
        public string UpdateUserName
        {

            get
            {

                // First and last names are always joined with a single space, even when one of
                // them is empty.
                string FirstName = GetStringProperty("FIRSTNAME", "USER", UpdateUserID);
                string LastName = GetStringProperty("LASTNAME", "USER", UpdateUserID);
                return FirstName + " " + LastName;
            }

        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int AFEStatusID
        {
            get
            {
                return GetIntProperty("AFE_STATUS", "PROJECT");
            }
            set
            {
                UpdateField("AFE_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// The current status of the AFE-phase of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>
        public status AFEStatus
        {
            get
            {
                int statusID = GetIntProperty("AFE_STATUS", "PROJECT");
                // A stored 0 maps to NotStarted. Any other number is cast without a range check,
                // so an unknown value gives an undeclared enum member. The *_Status_String
                // properties show that as the "Project.Underfined" text.
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }
        /// <summary>
        /// Gets the AFEStatus. Static Method. To get the non-static, use the property in this Class.
        /// </summary>
        /// <param name="iProjectID">The ProjectID of the project for which a lookup is required.</param>
        /// <returns>Current Status as an Enum of <see cref="BeldeRen.status"/></returns>
        public static status GetAFEStatus(int iProjectID)
        {
            int statusID = 0;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // ISNULL turns a missing AFE_STATUS into 0. A failed query also leaves 0, so both
                // report NotStarted.
                cmd.CommandText = string.Format("SELECT ISNULL(AFE_STATUS,0)FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                statusID = Convert.ToInt32(cmd.ExecuteScalar());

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
            if (statusID == 0)
                return status.NotStarted;

            return (status)statusID;
        }

        /// <summary>
        /// The current status of the PA-phase of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>

        public status PAStatus
        {
            get
            {
                int statusID = GetIntProperty("PA_STATUS", "PROJECT");
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }

        /// <summary>
        /// The current status of the CA-phase of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>
        public status ContentApprovalStatus
        {
            get
            {
                int statusID = GetIntProperty("CA_STATUS", "PROJECT");
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }

        /// <summary>
        /// The current status of the BSA-phase (by sales manager) of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>
        public status BidSubmissionApprovalBySalesManagerStatus
        {
            get
            {
                int statusID = GetIntProperty("BSA_STATUS", "PROJECT");
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }

        /// <summary>
        /// The current status of the BSA-phase (by branch manager) of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>
        public status BidSubmissionApprovalByBranchManagerStatus
        {
            get
            {
                int statusID = GetIntProperty("BSA1_STATUS", "PROJECT");
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }
        /// <summary>
        /// The current status of the PSA-phase of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>
        public status ProjectStartApprovalStatus
        {
            get
            {
                int statusID = GetIntProperty("PSA_STATUS", "PROJECT");
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }

        /// <summary>
        /// The current status of the AA-phase of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>
        public status ContractAwardApprovalStatus
        {
            get
            {
                int statusID = GetIntProperty("AA_STATUS", "PROJECT");
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }

        /// <summary>
        /// A String version, containing the current AFE-status of this RFx. On creation, it has <c>"not started"</c>.
        /// </summary>
        public string AFE_Status_String
        {
            get
            {
                // Each comparison reads AFEStatus again, which is a separate property read each
                // time.
                if (this.AFEStatus == status.NotStarted)
                    return Globals.GetBasePageString("Project.NotStarted");
                else if (this.AFEStatus == status.InProgress)
                    return Globals.GetBasePageString("Project.InProgress");
                else if (this.AFEStatus == status.Completed)
                    return Globals.GetBasePageString("Project.Completed");
                else if (this.AFEStatus == status.Bypassed)
                    return Globals.GetBasePageString("Project.Bypassed");
                else
                    return Globals.GetBasePageString("Project.Underfined");
            }
        }
        /// <summary>
        /// A String version, containing the current TA-status of this RFx. On creation, it has <c>"not started"</c>.
        /// </summary>
        public string TA_Status_String
        {
            get
            {
                if (this.TAStatus == status.NotStarted)
                    return Globals.GetBasePageString("Project.NotStarted");
                else if (this.TAStatus == status.InProgress)
                    return Globals.GetBasePageString("Project.InProgress");
                else if (this.TAStatus == status.Completed)
                    return Globals.GetBasePageString("Project.Completed");
                else
                    return Globals.GetBasePageString("Project.Underfined");
            }
        }

        /// <summary>
        /// The current status of the TA-phase of this RFx. On creation, it has <c>status.NotStarted</c>.
        /// </summary>
        public status TAStatus
        {
            get
            {
                int statusID = GetIntProperty("TA_STATUS", "PROJECT");
                if (statusID == 0)
                    return status.NotStarted;

                return (status)statusID;
            }
        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int AAStatusID
        {
            get
            {
                int statusId = GetIntProperty("AA_STATUS", "PROJECT");
                // Unlike the status properties, these raw getters return 1 for a stored 0.
                return statusId == 0 ? 1 : statusId;
            }
            set
            {
                UpdateField("AA_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int PSAStatusID
        {
            get
            {
                int statusId = GetIntProperty("PSA_STATUS", "PROJECT");
                return statusId == 0 ? 1 : statusId;
            }
            set
            {
                UpdateField("PSA_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int BSAStatusID
        {
            get
            {
                int statusId = GetIntProperty("BSA_STATUS", "PROJECT");
                return statusId == 0 ? 1 : statusId;
            }
            set
            {
                UpdateField("BSA_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int BSA1StatusID
        {
            get
            {
                int statusId = GetIntProperty("BSA1_STATUS", "PROJECT");
                return statusId == 0 ? 1 : statusId;
            }
            set
            {
                UpdateField("BSA1_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int CAStatusID
        {
            get
            {
                int statusId = GetIntProperty("CA_STATUS", "PROJECT");
                return statusId == 0 ? 1 : statusId;
            }
            set
            {
                UpdateField("CA_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int TAStatusID
        {
            get
            {
                int statusId = GetIntProperty("TA_STATUS", "PROJECT");
                return statusId == 0 ? 1 : statusId;
            }
            set
            {
                UpdateField("TA_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// Not In Use.
        /// </summary>
        internal int PAStatusID
        {
            get
            {
                int statusId = GetIntProperty("PA_STATUS", "PROJECT");
                return statusId == 0 ? 1 : statusId;
            }
            set
            {
                UpdateField("PA_STATUS", "PROJECT", value);
            }
        }

        /// <summary>
        /// The base language of this project.
        /// </summary>
        public int BaseLanguageID
        {
            get { return GetIntProperty("BASE_LANGUAGE_ID", "PROJECT"); }
            set { UpdateField("BASE_LANGUAGE_ID", "PROJECT", value); }
        }

        internal void UpdateParentID(int iID)
        {
            UpdateField("PARENT_ID", "PROJECT", iID);
        }

        /// <summary>
        /// Gets the unique id of a parent project, linked to this project. If there is none, returns 0
        /// </summary>
        public int ParentID
        {

            get { return GetIntProperty("PARENT_ID", "PROJECT"); }
            set
            {
                // Linking rules. A master project never takes a parent, and a nonzero value must
                // name a master project. When this project is a master, even 0 is refused. All
                // checks run before CopyToHistory and the write, so a refused link leaves both the
                // record and its history untouched.
                if ((value != 0 && !GetIsValidID(value, ProjectType.Master)) || this.isMaster == true)//if parent project ID given is not 0 and is not a master throw error
                    throw new Exception(GetGlobalString("ErrorInvalidLinkType"));
                // A project that already has sub-projects cannot itself become a sub-project, so
                // links stay one level deep.
                if (value != 0 && GetHasSubProjects(this.ID))//if a parent project or sub project can not have subproject throw error
                    throw new Exception(GetGlobalString("ErrorHasSubProjects"));
                // Moving straight from one parent to another is refused. The caller must set 0
                // first and then the new parent.
                if (value != 0 && this.ParentID != 0)//if a project is linked to a parent project then can't make this project linked to a parent project
                    throw new Exception(GetGlobalString("ErrorExistingSubProject"));
                // Both this project and the chosen parent must still be at or before
                // ApprovalStatus.UnderConstruction. The comparison depends on the enum's numeric
                // order.
                if (value != 0 && this.ApprovalStatus > ApprovalStatus.UnderConstruction)
                    throw new Exception(GetGlobalString("ErrorOnlyUnderConstruction"));
                if (value != 0 && GetApprovalStatus(value) > ApprovalStatus.UnderConstruction)
                    throw new Exception(GetGlobalString("ErrorOnlyUnderConstruction"));
                // The history snapshot is taken before PARENT_ID changes, so it holds the state
                // from before the link.
                this.CopyToHistory();
                UpdateField("PARENT_ID", "PROJECT", value);
                // Unlinking only clears PARENT_ID. Settings, currencies and roles copied when the
                // link was made stay as they are.
                if (value == 0)
                     return;

                //when you link copy the publication start and end date from the parent project to the sub project
                Publication_from = GetOpeningDate(value);
                Publication_To = GetCloseDate(value);
                TenderID = GetTenderID(value);
                RFxTypeID = GetRFxTypeID(value);
                isOpenTender = GetIsOpenTender(value);
                PublicVisibilityDate =GetPublicVisibilityDate(value);
                OptionDiscloseFinalPriceAfterAwarding = GetOptionDiscloseFinalProjectCostAfterAwarding(value);
                OptionDiscloseNameOfAllBiddingVendorsAfterAwarding = GetOptionDiscloseNamesOfAllBiddingVendorsAfterAwarding(value);
                OptionDiscloseNameOfAwardedVendor = GetOptionDiscloseNameOfAwardedVendor(value);
                OptionDisclosePricingComparisonAfterAwarding = GetOptionDisclosePricingComparisonAfterAwarding(value);
                OptionRequireAFEApproval = GetOptionRequireAFEApproval(value);
                OptionRequireAwardApproval = GetOptionRequireAwardApproval(value);
                OptionRequireBidOpeningApproval = GetOptionRequireBidOpeningApproval(value);
                OptionRequireContentApproval = GetOptionRequireContentApproval(value);
                OptionRequireContractAwardApproval = GetOptionRequireAwardApproval(value);
                OptionRequirePublicationApprovalPA = GetOptionRequirePublicationApprovalPA(value);
                OptionRequirePublicationApprovalTA = GetOptionRequirePublicationApprovalTA(value);
                OptionRequireQuoteSubmissionApprovalByBranchManager = GetOptionRequireBidSubmissionApprovalByBranchManager(value);
                OptionRequireQuoteSubmissionApprovalBySalesManager = GetOptionRequireBidSubmissionApprovalBySalesManager(value);
                OptionShowPricingAndHistoryAfterAwarding = GetOptionShowPricingComparisonAndHistoryAfterAwarding(value);
                OptionShowPricingAndHistoryDuringBidding = GetOptionShowPricingComparisonAndHistoryDuringBidding(value);
                OptionShowPricingComparisonAfterAwarding = GetOptionShowPricingComparisonAfterAwarding(value);
                CurrencyID = GetCurrencyID(value);
                // Every currency in the full list is removed from this project first. After the
                // second loop, this project's additional currencies therefore match the parent's
                // exactly rather than adding to them.
                CurrencyList cList = new CurrencyList();
                cList.Load();
                foreach (Currency cc in cList)
                    CurrencyList.RemoveAdditionalCurrency(ID, cc.ID);//resets the currencies (sets the IDS as none)
                foreach (Currency cc in cList)
                {
                    // The parent's exchange rate for each of its additional currencies is copied
                    // along with the currency.
                    if (Currency.GetIsAdditionalCurrency(value, cc.ID))//adds the parent projects additional currencies to this project 
                        Currency.SetProjectExchangeRate(ID, cc.ID, Currency.GetProjectExchangeRate(value, cc.ID), m_UserContextID);
                }
                BaseLanguageID = GetBaseLanguageID(value);
                
                //get all user project roles related to parent.
                UserProjectRoleLinkList list = new UserProjectRoleLinkList(m_UserContextID, value, true, UserProjectRoleLinkOption.AddAdminRole);
                
                //list all the people linked to this project
                UserProjectRoleLinkList list1 = new UserProjectRoleLinkList(m_UserContextID, ID, true, UserProjectRoleLinkOption.AddAdminRole);

                foreach (UserProjectRoleLink umpLink in list1)
                {
                    list.Add(umpLink.UserID, umpLink.RoleID);
                }
                
                // adding it to a project wil ensure, when project sending happens, member changes are carried over also
                foreach (UserProjectRoleLink u in list)
                {
                    
                    // When a user and role in list already appear in list1, the first matching
                    // entry in list1 takes that link's start and end dates. For this project's own
                    // links, the match is the same pair, so their dates are written back
                    // unchanged.
                    int roleID = u.RoleID;
                    int userID = u.UserID;
                    foreach (UserProjectRoleLink ul in list1)
                    {
                        if (roleID == ul.RoleID && userID == ul.UserID)
                        {
                            ul.StartDate = u.StartDate;
                            ul.EndDate = u.EndDate;
                            break;
                        }
                    }

                    // Only Buyer, Commenter, projectAdmin and projectSupervisor links are added to
                    // this project. Every other role on the parent is left behind.
                    switch (roleID)
                    {
                        case (int)ProjectRoles.Buyer:
                        case (int)ProjectRoles.Commenter:
                        case (int)ProjectRoles.projectAdmin:
                        case (int)ProjectRoles.projectSupervisor:
                            list1.Add(userID, roleID); break;
                        default: break;
                    }
                }
            }
        }
        /// <summary>
        /// Gets the full price of the Project. Read only. It substracts the total discount per project and adds the total per project expenses.
        /// </summary>
        public string QuotePriceTotalString
        {
            get { return QuotePriceTotal.ToString(CurrencyFormat); }
        }

        /// <summary>
        /// Gets the full price of the Project. Read only. It substracts the total discount per project.
        /// </summary>
        public decimal QuotePriceTotal
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    // Sums UNIT_PRICE × QTY over the pricing paragraphs under this project's
                    // headings. Headings with HEADING_SELECTION_ID 1 always count. Headings with 2
                    // or 3 count only for paragraphs marked selected. DISTINCT counts a paragraph
                    // linked under several headings once, and a NULL price or quantity counts as
                    // 0. The project DISCOUNT is subtracted once at the end. Example: 10 × 3 and 5
                    // × 2 with a discount of 8 give 30 + 10 − 8 = 32. Nothing stops the result
                    // from going below zero.
                    cmd.CommandText = string.Format(@"
BEGIN
DECLARE @project_id INT;
SET @project_id = {0};
 DECLARE @PARAGRAPH_ID INT;
 DECLARE @PRICE MONEY;
 SET @PRICE = 0;
 DECLARE SELECTCURSOR CURSOR FOR
 SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID AS PARAGRAPHID
 FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
  dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
  dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
  WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN
   (SELECT HEADING_ID FROM HEADING WHERE PROJECT_ID = @project_id)) AND 
    ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND 
    (dbo.PARAGRAPH.ISPRICING = 1);
 OPEN SELECTCURSOR;
 FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 WHILE @@FETCH_STATUS = 0
 BEGIN
   SET @PRICE = @PRICE + (SELECT (ISNULL(UNIT_PRICE,0) * ISNULL(QTY, 0)) AS PRICE FROM PARAGRAPH WHERE PARAGRAPH_ID = @PARAGRAPH_ID);
   FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 END;
 CLOSE SELECTCURSOR;
SET @PRICE = (@PRICE - (SELECT ISNULL(DISCOUNT, 0) FROM PROJECT WHERE PROJECT_ID = @project_id))
 DEALLOCATE SELECTCURSOR;
 SELECT @PRICE AS TOTALPRICE;
END;", ID);

                    // A failed query is logged and yields 0, which cannot be told apart from a
                    // real zero total.
                    return Convert.ToDecimal(cmd.ExecuteScalar());

                }
                catch (Exception e)
                {
                    Debug.Trace(e.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return 0;
            }
        }
    }
}
