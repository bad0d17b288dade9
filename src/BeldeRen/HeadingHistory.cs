/*
 * Holds one saved snapshot of a heading as a row of HEADING_HISTORY, and can copy that snapshot
 * back onto the live HEADING row. Almost every property reads or writes a single HEADING_HISTORY
 * column through the base-class helpers, so each get or set goes to the stored row. The two
 * rollback methods run one UPDATE against HEADING joined to this snapshot by ID, and put any SQL
 * error in StatusMessage rather than throwing it. The display properties turn dates into "dd MMM
 * yyyy" text, showing the localized "Unavailable" string when a date is unset. AccummulatedPenalty
 * works out a running penalty from the day rate, the start date and the completion date or current
 * time.
 */
using System;
using System.Data.SqlTypes;
using System.Data.SqlClient;

namespace BeldeRen
{
    /// <summary>
    /// One heading snapshot, whose ID (from the base object) is the HEADING_HISTORY_ID used in the
    /// rollback queries and in the attachment lookup.
    /// </summary>
    public class HeadingHistory : BaseClasses.BaseObject
    {
        /// <summary>
        /// Set only by the four-argument constructor; the three-argument constructor leaves it
        /// null.
        /// </summary>
        internal HeadingHistories m_pHeadingHistories;
        /// <summary>
        /// Created lazily by the Attachments property; null until that property is first read.
        /// </summary>
        Attachments m_Attachments;  //Individual Attachments

        /// <summary>
        /// Ties the snapshot to its owning HeadingHistories collection; ID, name and user context
        /// go to the base object.
        /// </summary>
        public HeadingHistory(int ID, string Name, HeadingHistories pHeadingHistories, int iUserContextID)
            : base(ID, Name, iUserContextID)
        {
            m_pHeadingHistories = pHeadingHistories;
        }

        /// <summary>
        /// Creates a snapshot with no owning collection, so m_pHeadingHistories stays null.
        /// </summary>
        public HeadingHistory(int ID, string Name, int iUserContextID)
            : base(ID, Name, iUserContextID)
        {

        }
        
        /// <summary>
        /// Overwrites the live HEADING row HeadingID with the values stored in this snapshot, which
        /// covers most of the columns this class exposes. The connection is opened before the try
        /// block, so an error while opening reaches the caller, while errors from the UPDATE itself
        /// are caught.
        /// </summary>
        public void RollBack(int HeadingID)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Utils.Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();

            try
            {
                // Placeholders: {0} is the current user context, recorded as UPDATE_USER_ID; {1}
                // is the target heading; {2} is this snapshot's ID. UPDATE_TIME gets the
                // SqlTimeZoneOffset expression and is not copied from the snapshot. The ID filters
                // pick one row from each table, so HEADING gets that single snapshot's values; if
                // either ID matches nothing, no rows change and no error is raised. The *_Default
                // and IS_DELIVERY_TRACKING columns are not copied.
                oCmd.CommandText = string.Format("UPDATE H SET H.VERSION_ID = HH.VERSION_ID, H.NAME = HH.NAME, H.DESCRIPTION = HH.DESCRIPTION, H.SORT_ORDER = HH.SORT_ORDER, H.PART_ID = HH.PART_ID, H.HEADING_TYPE_ID = HH.HEADING_TYPE_ID, " + 
                        " H.PARENT_ID = HH.PARENT_ID, H.PROJECT_ID = HH.PROJECT_ID, H.FUNCTION_OF = HH.FUNCTION_OF, H.TRACKID = HH.TRACKID, H.HEADING_SELECTION_ID = HH.HEADING_SELECTION_ID, H.REQ_DATE = HH.REQ_DATE, " +
                        " H.REQ_DATE_SHOW = HH.REQ_DATE_SHOW, H.PENALTY_DAYRATE = HH.PENALTY_DAYRATE, H.PENALTY_START = HH.PENALTY_START, H.DEL_DATE = HH.DEL_DATE, H.WEIGHTING = HH.WEIGHTING, " +
                        " H.EDIT_WEIGHTING = HH.EDIT_WEIGHTING, H.SHOW_VENDOR_WEIGHT = HH.SHOW_VENDOR_WEIGHT, H.VENDOR_PRICE_REQ = HH.VENDOR_PRICE_REQ, H.DELIVERY_DATE_REQ = HH.DELIVERY_DATE_REQ, H.POINTS = HH.POINTS, " +
                        "H.UPDATE_TIME = " + Utils.Globals.SqlTimeZoneOffset + ", H.UPDATE_USER_ID = {0}, H.MASTER = HH.MASTER, H.COM_DATE = HH.COM_DATE, H.REQ_COM_DATE = HH.REQ_COM_DATE,H.REQ_COM_DATE_SHOW = HH.REQ_COM_DATE_SHOW , " +
                        "H.COMMENTS = HH.COMMENTS , H.COMPLETED_DATE = HH.COMPLETED_DATE, H.REQ_DATE_DAYS = HH.REQ_DATE_DAYS, " +
                        " H.REQ_COM_DATE_DAYS = HH.REQ_COM_DATE_DAYS, H.CLASS_ID = HH.CLASS_ID, H.RESPONSE_ALLOWED = HH.RESPONSE_ALLOWED, " +
                        " H.RESPONSE_REQUIRED = HH.RESPONSE_REQUIRED, H.COMPLIANCE_SELECT_REQUIRED = HH.COMPLIANCE_SELECT_REQUIRED , " +
                        "H.UNIT = HH.UNIT , H.UOM_ID = HH.UOM_ID, H.ALLOW_UNIT_CHANGE_VENDOR = HH.ALLOW_UNIT_CHANGE_VENDOR, H.ALLOW_UNIT_CHANGE_VENDOR_DEFAULT = HH.ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, H.T_MAX = HH.T_MAX " +
                        " FROM HEADING AS H, HEADING_HISTORY AS HH WHERE HEADING_ID = {1} AND HEADING_HISTORY_ID = {2}", m_UserContextID, HeadingID, ID);
                // The affected-row count is discarded, so the caller cannot tell a zero-row update
                // from a successful one.
                oCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // The caller sees the failure only through StatusMessage, which holds the full SQL
                // text followed by the exception message.
                StatusMessage = oCmd.CommandText + " " + e.Message;
            }

            // Reached on success and after a caught SQL error alike, so the connection is closed
            // in both cases.
            oConn.Close();
            oCmd = null;
            oConn = null;
        }
        /// <summary>
        /// Like RollBack, but copies only the ten identity and structural columns (version, name,
        /// description, sort order, part, type, parent, project, FUNCTION_OF, TRACKID). Dates,
        /// weighting, penalty, response flags and the update time and user on HEADING are left
        /// unchanged.
        /// </summary>
        public void RollBackUnlinkedParagraph(int iHeadingID)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Utils.Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();

            try
            {
                // {0} is the live heading and {1} is this snapshot's ID; unlike RollBack, no user
                // or time stamp is written.
                oCmd.CommandText = string.Format("UPDATE H SET H.VERSION_ID = HH.VERSION_ID, H.NAME = HH.NAME, H.DESCRIPTION = HH.DESCRIPTION, H.SORT_ORDER = HH.SORT_ORDER, H.PART_ID = HH.PART_ID, H.HEADING_TYPE_ID = HH.HEADING_TYPE_ID, " +
                        " H.PARENT_ID = HH.PARENT_ID, H.PROJECT_ID = HH.PROJECT_ID, H.FUNCTION_OF = HH.FUNCTION_OF, H.TRACKID = HH.TRACKID  " +
                        " FROM HEADING AS H, HEADING_HISTORY AS HH WHERE HEADING_ID = {0} AND HEADING_HISTORY_ID = {1}", iHeadingID, ID);
                oCmd.ExecuteNonQuery();


            }
            catch (Exception e)
            {
                // Errors are reported the same way as in RollBack: command text plus message in
                // StatusMessage.
                StatusMessage = oCmd.CommandText + " " + e.Message;
            }

            oConn.Close();
            oCmd = null;
            oConn = null;
        }

        #region Properties

        /// <summary>
        /// Like most properties below, the getter reads one column of this snapshot's
        /// HEADING_HISTORY row and the setter writes it straight back through UpdateField. Setting
        /// a value changes only the history row, not the live HEADING.
        /// </summary>
        public int VersionID
        {
            get
            {
                return GetIntProperty("VERSION_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("VERSION_ID", "HEADING_HISTORY", value);
            }
        }

        public string Description
        {
            get
            {
                return GetStringProperty("DESCRIPTION", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("DESCRIPTION", "HEADING_HISTORY", value);
            }
        }

        public int SortOrder
        {
            get
            {
                return GetIntProperty("SORT_ORDER", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("SORT_ORDER", "HEADING_HISTORY", value);
            }
        }

        public int PartID
        {
            get
            {
                return GetIntProperty("PART_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("PART_ID", "HEADING_HISTORY", value);
            }
        }

        public int HeadingTypeID
        {
            get
            {
                return GetIntProperty("HEADING_TYPE_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("HEADING_TYPE_ID", "HEADING_HISTORY", value);
            }
        }

        public int ParentID
        {
            get
            {
                return GetIntProperty("PARENT_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("PARENT_ID", "HEADING_HISTORY", value);
            }
        }

        public int ProjectID
        {
            get
            {
                return GetIntProperty("PROJECT_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("PROJECT_ID", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Maps to the FUNCTION_OF column, which both rollback methods copy to HEADING.
        /// </summary>
        public string Function
        {
            get
            {
                return GetStringProperty("FUNCTION_OF", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("FUNCTION_OF", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Maps to the TRACKID column.
        /// </summary>
        public int TrackID
        {
            get
            {
                return GetIntProperty("TRACKID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("TRACKID", "HEADING_HISTORY", value);
            }
        }

        public int HeadingSelectionID
        {
            get
            {
                return GetIntProperty("HEADING_SELECTION_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("HEADING_SELECTION_ID", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// An unset value comes back as the same 1/1/0001 sentinel that the *String properties test
        /// for.
        /// </summary>
        public DateTime ReqDate
        {
            get
            {
                return GetDateProperty("REQ_DATE", "HEADING_HISTORY");
            }
            set
            {
                // Update the required date
                UpdateField("REQ_DATE", "HEADING_HISTORY", value);                
            }
        }

        public DateTime ComDate
        {
            get
            {
                return GetDateProperty("COM_DATE", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("COM_DATE", "HEADING_HISTORY", value);                
            }
        }

        /// <summary>
        /// Read-only text for PenaltyStart. DateTime(1,1,1) equals DateTime.MinValue, the sentinel
        /// for an unset date, which shows as the localized "Unavailable" string. Any other value is
        /// formatted as day, abbreviated month name and four-digit year in the current culture.
        /// </summary>
        public string PenaltyStartString
        {
            get
            {
                DateTime dt = PenaltyStart;
                if (dt.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return Utils.Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    // This reads the PenaltyStart property again instead of reusing dt, so the
                    // value is looked up twice.
                    return PenaltyStart.ToString("dd MMM yyyy");
                }
            }
        }

        public DateTime ReqComDate
        {
            get
            {
                return GetDateProperty("REQ_COM_DATE", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("REQ_COM_DATE", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Same sentinel test and format as PenaltyStartString, applied to COM_DATE.
        /// </summary>
        public string ComDateString
        {
            get
            {
                DateTime dt = ComDate;
                if (dt.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return Utils.Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    return ComDate.ToString("dd MMM yyyy");
                }
            }
        }

        public int ReqComDateShow
        {
            get
            {
                return GetIntProperty("REQ_COM_DATE_SHOW", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("REQ_COM_DATE_SHOW", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Same sentinel test and format as PenaltyStartString, applied to DEL_DATE.
        /// </summary>
        public string DelDateString
        {
            get
            {
                DateTime dt = DelDate;
                if (dt.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return Utils.Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    return DelDate.ToString("dd MMM yyyy");
                }
            }
        }

        public int ReqDateShow
        {
            get
            {
                return GetIntProperty("REQ_DATE_SHOW", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("REQ_DATE_SHOW", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Only used for web
        /// </summary>
        protected static string GetGlobalString(string strKey)
        {
            // Looks up strKey in the "BasePage" global resources of the web application. If the
            // lookup returns null, the ToString call throws a NullReferenceException.
            return System.Web.HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }


        public string HeadingSelectionName
        {
            get
            {
                // Builds the resource key from the numeric selection, so a HeadingSelectionID of 2
                // looks up "HEADINGSELECTION2".
                return GetGlobalString(string.Format("HEADINGSELECTION{0}", HeadingSelectionID));
            }
        }

        public decimal PenaltyDayRate
        {
            get
            {
                return GetDecimalProperty("PENALTY_DAYRATE", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("PENALTY_DAYRATE", "HEADING_HISTORY", value);
            }
        }
        public string Symbol
        {
            get
            {
                // Two lookups: first CURRENCY_ID from the PROJECT row for this snapshot's
                // ProjectID, then SYMBOL from the CURRENCY row with that ID.
                return GetStringProperty("SYMBOL", "CURRENCY", GetIntProperty("CURRENCY_ID", "PROJECT", ProjectID));
            }
        }
        public DateTime PenaltyStart
        {
            get
            {
                return GetDateProperty("PENALTY_START", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("PENALTY_START", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Same sentinel test and format as PenaltyStartString, applied to REQ_COM_DATE.
        /// </summary>
        public string ReqComDateString
        {
            get
            {
                DateTime dt = ReqComDate;
                if (dt.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return Utils.Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    return ReqComDate.ToString("dd MMM yyyy");
                }
            }
        }

        public DateTime DelDate
        {
            get
            {
                return GetDateProperty("DEL_DATE", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("DEL_DATE", "HEADING_HISTORY", value);
            }
        }

        public string Name
        {
            get
            {
                return GetStringProperty("NAME", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("NAME", "HEADING_HISTORY", value);
            }
        }

        public int Weighting
        {
            get
            {
                return GetIntProperty("WEIGHTING", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("WEIGHTING", "HEADING_HISTORY", value);
            }
        }

        public int EditWeighting
        {
            get
            {
                return GetIntProperty("EDIT_WEIGHTING", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("EDIT_WEIGHTING", "HEADING_HISTORY", value);
            }
        }

        public int ShowVendorWeight
        {
            get
            {
                return GetIntProperty("SHOW_VENDOR_WEIGHT", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("SHOW_VENDOR_WEIGHT", "HEADING_HISTORY", value);
            }
        }

        public int VendorPriceReq
        {
            get
            {
                return GetIntProperty("VENDOR_PRICE_REQ", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("VENDOR_PRICE_REQ", "HEADING_HISTORY", value);
            }
        }

        public int DeliveryDateReq
        {
            get
            {
                return GetIntProperty("DELIVERY_DATE_REQ", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("DELIVERY_DATE_REQ", "HEADING_HISTORY", value);
            }
        }
        public int Points
        {
            get
            {
                return GetIntProperty("POINTS", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("POINTS", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Maps to the T_MAX column, which RollBack copies to HEADING.
        /// </summary>
        public int MaxTScore
        {
            get
            {
                return GetIntProperty("T_MAX", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("T_MAX", "HEADING_HISTORY", value);
            }
        }
        
        /// <summary>
        /// The setter goes through SetDate instead of UpdateField, as CompletedDate does.
        /// </summary>
        public DateTime UpDateTime
        {
            get
            {
                return GetDateProperty("UPDATE_TIME", "HEADING_HISTORY");
            }
            set
            {
                SetDate("UPDATE_TIME", "HEADING_HISTORY", value);                
            }
        }

        /// <summary>
        /// Has no sentinel check, so an unset time shows as "01 Jan 0001 00:00:00". HH is the
        /// 24-hour clock.
        /// </summary>
        public string UpdateTimeString
        {
            get
            {
                return UpDateTime.ToString("dd MMM yyyy HH:mm:ss");
            }
        }

        public decimal Unit
        {
            get
            {
                return GetDecimalProperty("UNIT", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("UNIT", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Two separate USER lookups, for first and last name, joined with one space. Each one
        /// reads UpdateUserID again.
        /// </summary>
        public string UpdatedUser
        {
            get
            {
                // Get the user
                return GetStringProperty("FIRSTNAME", "USER", UpdateUserID) + " " +
                    GetStringProperty("LASTNAME", "USER", UpdateUserID);
            }
        }

        public int UpdateUserID
        {
            get
            {
                return GetIntProperty("UPDATE_USER_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("UPDATE_USER_ID", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Maps to REQ_DATE_DAYS.
        /// </summary>
        public int DeliveryDays
        {
            get
            {
                return GetIntProperty("REQ_DATE_DAYS", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("REQ_DATE_DAYS", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Maps to REQ_COM_DATE_DAYS.
        /// </summary>
        public int CommissionDays
        {
            get
            {
                return GetIntProperty("REQ_COM_DATE_DAYS", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("REQ_COM_DATE_DAYS", "HEADING_HISTORY", value);
            }
        }

        public string Comments
        {
            get
            {
                return GetStringProperty("COMMENTS", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("COMMENTS", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Its value decides where AccummulatedPenalty stops counting; MinValue means the work is
        /// not complete.
        /// </summary>
        public DateTime CompletedDate
        {
            get
            {
                return GetDateProperty("COMPLETED_DATE", "HEADING_HISTORY");
            }
            set
            {
                SetDate("COMPLETED_DATE", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Same sentinel test and format as PenaltyStartString, applied to COMPLETED_DATE.
        /// </summary>
        public string CompletedDateString
        {
            get
            {
                DateTime dt = CompletedDate;
                if (dt.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return Utils.Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    return CompletedDate.ToString("dd MMM yyyy");
                }
            }
        }

        public bool ResponseAllowed
        {
            get
            {
                return GetBoolProperty("RESPONSE_ALLOWED", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("RESPONSE_ALLOWED", "HEADING_HISTORY", value);
            }
        }

        public bool ResponseRequired
        {
            get
            {
                return GetBoolProperty("RESPONSE_REQUIRED", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("RESPONSE_REQUIRED", "HEADING_HISTORY", value);
            }
        }

        public bool ComplianceSelectRequired
        {
            get
            {
                return GetBoolProperty("COMPLIANCE_SELECT_REQUIRED", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("COMPLIANCE_SELECT_REQUIRED", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// This and the next two *_Default columns, like IS_DELIVERY_TRACKING, are not touched by
        /// either rollback method.
        /// </summary>
        public bool ResponseAllowedDefault
        {
            get
            {
                return GetBoolProperty("RESPONSE_ALLOWED_Default", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("RESPONSE_ALLOWED_Default", "HEADING_HISTORY", value);
            }
        }

        public bool ResponseRequiredDefault
        {
            get
            {
                return GetBoolProperty("RESPONSE_REQUIRED_Default", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("RESPONSE_REQUIRED_Default", "HEADING_HISTORY", value);
            }
        }

        public bool ComplianceSelectRequiredDefault
        {
            get
            {
                return GetBoolProperty("COMPLIANCE_SELECT_REQUIRED_Default", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("COMPLIANCE_SELECT_REQUIRED_Default", "HEADING_HISTORY", value);
            }
        }

        public bool isDeliveryTrackingHistory
        {
            get
            {
                return GetBoolProperty("IS_DELIVERY_TRACKING", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("IS_DELIVERY_TRACKING", "HEADING_HISTORY", value);
            }
        }

        /// <summary>
        /// Creates the collection on first access with this snapshot as owner. On later accesses,
        /// while the collection is still empty, it calls LoadHeadingHistoryAttachments for this ID
        /// again, so a snapshot with no attachments is re-queried every time.
        /// </summary>
        public Attachments Attachments
        {
            get
            {
                if (m_Attachments == null)
                {
                    m_Attachments = new Attachments(this, true);
                }
                else if (m_Attachments.Count == 0)
                {
                    m_Attachments.LoadHeadingHistoryAttachments(ID);
                }
                return m_Attachments;
            }
        }


        /// <summary>
        /// Returns 0 unless the day rate is positive and PenaltyStart is set. The end point is
        /// CompletedDate when set, otherwise Utils.Globals.TimeZoneOffSet.
        /// </summary>
        public decimal AccummulatedPenalty
        {
            get
            {
                if (PenaltyDayRate > 0)
                {
                    if (PenaltyStart.CompareTo(DateTime.MinValue) != 0)
                    {
                        // Ends the count at completion when there is one, so the penalty stops
                        // growing once CompletedDate is filled.
                        DateTime dt = (CompletedDate != DateTime.MinValue)?CompletedDate:Utils.Globals.TimeZoneOffSet;
                        int iYearDiff, iDayDiff;
                        decimal dAccummulatedPenalty;

                        // Day count = 365 per whole-year difference plus the day-of-year
                        // difference. Example: start on day 360, end on day 5 of the next year
                        // gives 365 + (5 - 360) = 10 days; at a rate of 2.5 that is a penalty of
                        // 25.
                        iYearDiff = dt.Year - PenaltyStart.Year;
                        iDayDiff = iYearDiff * 365;   //Not taking into consideration of leap year

                        iDayDiff += dt.DayOfYear - PenaltyStart.DayOfYear;
                        // The int day count is widened to decimal before multiplying, so the rate
                        // keeps its fractional part.
                        dAccummulatedPenalty = iDayDiff * PenaltyDayRate;

                        // A zero or negative result, such as an end date before PenaltyStart,
                        // falls through to the return 0 below.
                        if (dAccummulatedPenalty > 0)
                        {
                            return dAccummulatedPenalty;
                        }
                    }
                    
                }

                return 0;
            }
        }

        /// <summary>
        /// Maps to UOM_ID, which RollBack copies to HEADING.
        /// </summary>
        public int UomID
        {
            get
            {
                return GetIntProperty("UOM_ID", "HEADING_HISTORY");
            }
            set
            {
                UpdateField("UOM_ID", "HEADING_HISTORY", value);
            }
        }

        #endregion
    }
}
