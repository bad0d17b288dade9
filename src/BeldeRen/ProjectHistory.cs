/*
 * Exposes one project history record as typed properties, each of which passes a column name and a
 * table name to the BaseObject accessors, so every get and set goes through the base class rather
 * than through a local field. The date values have helper properties that show DateTime.MinValue
 * as "-" and any other value as day, abbreviated month and year. Two lookups use stored IDs to
 * fetch names from the USER and APPROVAL_STATUS tables.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// BaseObject holds the identity (ID, name and optionally the user context), and this class
    /// adds no fields of its own.
    /// </summary>
    public class ProjectHistory : BaseClasses.BaseObject
    {
        /// <summary>
        /// Passes the user context ID through to the base, and ProjectHistoryList uses this
        /// overload for each record it loads.
        /// </summary>
        public ProjectHistory(int iID, string Name, int iUserContextID) : base(iID, Name, iUserContextID)
        {
        }
        public ProjectHistory(int iID, string Name) : base(iID, Name)
        {
        }

        #region FIELD ACCESS PROPERTIES & Methods
        public string Name
        {
            get { return base.GetStringProperty("NAME", "PROJECT_HISTORY"); }
            set { base.UpdateField("NAME", "PROJECT_HISTORY", value); }
        }

        public int StatusID
        {
            get { return base.GetIntProperty("PROJECT_STATUS_ID", "PROJECT_HISTORY"); }
            set { base.UpdateField("PROJECT_STATUS_ID", "PROJECT_HISTORY", value); }
        }

        /// <summary>
        /// Stored as an int: any nonzero value reads as true, and the setter writes 1 for true and
        /// 0 for false.
        /// </summary>
        public bool isMaster
        {
            get { return Convert.ToBoolean(base.GetIntProperty("MASTER", "PROJECT_HISTORY")); }
            set {  base.UpdateField("MASTER", "PROJECT_HISTORY", Convert.ToInt32(value)); }
        }
        /// <summary>
        /// Unlike most properties here, this one and ExchangeRate address the PROJECT table rather
        /// than PROJECT_HISTORY.
        /// </summary>
        public decimal AwardedCost
        {
            get { return base.GetDecimalProperty("AWARDED_COST", "PROJECT"); }
            set { base.UpdateField("AWARDED_COST", "PROJECT", value);  }
        }
        public decimal ExchangeRate
        {
            get { return base.GetDecimalProperty("EXCHANGE_RATE", "PROJECT"); }
            set { base.UpdateField("EXCHANGE_RATE", "PROJECT", value);  }
        }
        public int VendorUnitID
        {
            get { return base.GetIntProperty("VENDOR_UNIT_ID", "PROJECT_HISTORY"); }
            set { base.UpdateField("VENDOR_UNIT_ID", "PROJECT_HISTORY", value); }
        }
        #region Dates
        /// <summary>
        /// The date getters pass this.ID explicitly as the row key, while the int and string
        /// getters use the two-argument base overloads.
        /// </summary>
        public DateTime AwardedDate
        {
            get { return base.GetDateProperty("AWARDED_DATE", "PROJECT_HISTORY", this.ID); }
            set { base.SetDate("AWARDED_DATE", "PROJECT_HISTORY", value); }
        }
        public DateTime Publication_from
        {
            get { return base.GetDateProperty("PUBLICATION_FROM", "PROJECT_HISTORY", this.ID); }
            set 
            {
                // Adds one minute before storing, so a midnight input is saved as 00:01 of that
                // day; the hour and second additions are zero and change nothing. Because the time
                // is added and not set, an input that already has a time is shifted one minute
                // later.
                DateTime dt = value;
                dt = dt.AddHours(0);
                dt = dt.AddMinutes(1);
                dt = dt.AddSeconds(0);
                base.SetDate("PUBLICATION_FROM", "PROJECT_HISTORY", dt); 
            }
        }
        public string PublicationFrom
        {
            get
            {
                // The branch below replaces this value: "-" when the stored date equals
                // DateTime.MinValue, otherwise a two-digit day, the month abbreviation for the
                // current culture and a four-digit year. Each reference to Publication_from calls
                // the base getter again.
                string pubFrom = System.Convert.ToString(this.Publication_from);
                if (this.Publication_from == DateTime.MinValue)
                {
                    pubFrom = "-";
                }
                else
                {
                    pubFrom = this.Publication_from.ToString("dd MMM yyyy");
                }
                return pubFrom;
            }
        }
        public string PublicationTo
        {
            get
            {
                // Follows the same rule as PublicationFrom, using the stored PUBLICATION_TO value.
                string pubTo = System.Convert.ToString(this.Publication_To);
                if (this.Publication_To == DateTime.MinValue)
                {
                    pubTo = "-";
                }
                else
                {
                    pubTo = this.Publication_To.ToString("dd MMM yyyy");
                }
                return pubTo;
            }
        }
        public DateTime Publication_To
        {
            get { return base.GetDateProperty("PUBLICATION_TO", "PROJECT_HISTORY", this.ID); }
            set 
            {
                // Adds 23 hours 59 minutes, so a midnight input is stored as 23:59:00 of the same
                // day. An input of noon is pushed to 11:59 on the next day, because the time is
                // added rather than set.
                DateTime dt = value;
                dt = dt.AddHours(23);
                dt = dt.AddMinutes(59);
                dt = dt.AddSeconds(0);
                base.SetDate("PUBLICATION_TO", "PROJECT_HISTORY", dt); 
            }
        }
        public int CurrencyID
        {
            get { return base.GetIntProperty("CURRENCY_ID", "PROJECT_HISTORY"); }
            set { base.UpdateField("CURRENCY_ID", "PROJECT_HISTORY", value); }
        }
        public int ApproveStatusID
        {
            get { return base.GetIntProperty("APPROVAL_STATUS_ID", "PROJECT_HISTORY"); }
            set { base.UpdateField("APPROVAL_STATUS_ID", "PROJECT_HISTORY", value); }
        }
        public int ClassID
        {
            get { return base.GetIntProperty("CLASS_ID", "PROJECT_HISTORY"); }
            set { base.UpdateField("CLASS_ID", "PROJECT_HISTORY", value); }
        }
        public int UpdateUserID
        {
            get { return base.GetIntProperty("UPDATE_USER_ID", "PROJECT_HISTORY"); }
            set {base.UpdateField("UPDATE_USER_ID", "PROJECT_HISTORY", value);}
        }
        public DateTime CreateDate
        {
            get { return base.GetDateProperty("CREATE_DATE", "PROJECT_HISTORY", this.ID); }
            set { base.SetDate("CREATE_DATE", "PROJECT_HISTORY", value); }
        }
        public DateTime UpdateTime
        {
            get { return base.GetDateProperty("UPDATE_TIME", "PROJECT_HISTORY", this.ID); }
            set { base.SetDate("UPDATE_TIME", "PROJECT_HISTORY", value); }
        }
        public string UpdateTimeString
        {
            get
            {
                // Returns "-" when UpdateTime equals DateTime.MinValue, otherwise the dd MMM yyyy
                // form used above. UpdateTime is read twice, so the base getter runs twice.
                DateTime dtMinTime = System.DateTime.MinValue;
                DateTime dt = dtMinTime;
                dt = dtMinTime;
                if (this.UpdateTime == dt)
                    return "-";
                return this.UpdateTime.ToString("dd MMM yyyy");
            }
        }
        public string UpdateUserName
        {
            get
            {
                // Both lookups use UpdateUserID as the key into the USER table, and that ID is
                // itself another base read; the two parts are joined with a single space.
                string firstName = base.GetStringProperty("FIRSTNAME", "USER", this.UpdateUserID);
                string lastName = base.GetStringProperty("LASTNAME", "USER", this.UpdateUserID);
                return firstName + " " + lastName;
            }
        }
        public string ApprovalStatusName
        {
            get
            {
                // Uses ApproveStatusID as the row key into APPROVAL_STATUS to get the status name.
                return base.GetStringProperty("NAME", "APPROVAL_STATUS", this.ApproveStatusID);
            }
        }
        #endregion Dates
        #region AFE/WP Properties
        public int AFEStatus
        {
            get { return base.GetIntProperty("AFE_STATUS", "PROJECT_HISTORY"); }
            set { base.UpdateField("AFE_STATUS", "PROJECT_HISTORY", value); }
        }

        public int TAStatus
        {
            get { return base.GetIntProperty("TA_STATUS", "PROJECT_HISTORY"); }
            set { base.UpdateField("TA_STATUS", "PROJECT_HISTORY", value); }
        }
        /// <summary>
        /// These two bypass dates use the two-argument GetDateProperty and write through
        /// UpdateField rather than SetDate, unlike the other date properties.
        /// </summary>
        public DateTime AFEBypassStart 
        { 
            get { return base.GetDateProperty("AFE_BYPASS_START", "PROJECT_HISTORY"); }
            set { base.UpdateField("AFE_BYPASS_START", "PROJECT_HISTORY", value); }
        }

        public DateTime AFEBypassEnd
        {
            get { return base.GetDateProperty("AFE_BYPASS_END", "PROJECT_HISTORY"); }
            set { base.UpdateField("AFE_BYPASS_END", "PROJECT_HISTORY", value); }
        }
        #endregion AFE/WP Properties
        #endregion FIELD ACCESS PROPERTIES 
    }
}
