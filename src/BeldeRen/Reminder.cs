/*
 * Represents one REMINDER row, with most properties mapped to single columns and the rest deriving
 * display values from them. DueDate turns the 1753-01-01 placeholder that ReminderList.Add stores
 * into DateTime.MinValue, and AlarmTimeString, DueTimeString, CompletedImg and ReminderStatus all
 * treat MinValue as not set. ReminderStatus turns the dates into a localized label,
 * ReminderStatusID maps that label to a number, and DocumentName picks the name of whatever the
 * reminder is attached to. Both attachment collections are loaded lazily when their properties are
 * read.
 */
using System;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Web;
using System.Web.Security;
using System.Web.UI;


namespace BeldeRen
{
    /// <summary>
    /// Each property reads or writes one column of the REMINDER row with this ID through the
    /// BaseObject helpers.
    /// </summary>
    public class Reminder : BaseObject
    {
        internal ReminderList m_ReminderList;  
        private Attachments m_Attachments;

        /// <summary>
        /// Created empty in the constructor; the ReminderAttachments property fills it on demand.
        /// </summary>
        internal ReminderAttachments m_pReminderAttachments;     

        public Reminder(int ID, string Name) : base(ID, Name)
        {
            m_pReminderAttachments = new ReminderAttachments(this, false);       
        }

        /// <summary>
        /// Loads the collection whenever it is empty, so a reminder with no attachments queries
        /// again on every access, while a non-empty one is returned without reloading.
        /// </summary>
        public ReminderAttachments ReminderAttachments
        {
            get
            {
                if (m_pReminderAttachments.Count == 0)
                {
                    m_pReminderAttachments.Load();
                }
                return m_pReminderAttachments;
            }
        }

        public string Name
        {
            get { return GetStringProperty("NAME", "REMINDER"); }
            set { UpdateField("NAME", "REMINDER", value); }
        }

        public string Description
        {
            get { return GetStringProperty("DESCRIPTION", "REMINDER"); }
            set { UpdateField("DESCRIPTION", "REMINDER", value); }
        }

        public int HeadingID
        {
            get { return GetIntProperty("HEADING_ID", "REMINDER"); }
            set { UpdateField("HEADING_ID", "REMINDER", value); }
        }

        /// <summary>
        /// On first access the collection is created with the true flag and returned as built. On
        /// later accesses an empty collection is reloaded through LoadReminderAttachments with this
        /// reminder's ID. This collection is separate from ReminderAttachments, which has its own
        /// field and loading rule.
        /// </summary>
        public Attachments Attachments
        {
            get
            {
                if (m_Attachments == null)
                {
                    m_Attachments = new Attachments(this, true);
                }
                else
					if (m_Attachments.Count == 0)
                {
                    m_Attachments.LoadReminderAttachments(this.ID);
                }
                return m_Attachments;
            }
        }

        public int ComponentID
        {
            get { return GetIntProperty("COMPONENT_ID", "REMINDER"); }
            set { UpdateField("COMPONENT_ID", "REMINDER", value); }
        }

        public int ProjectID
        {
            get { return GetIntProperty("PROJECT_ID", "REMINDER"); }
            set { UpdateField("PROJECT_ID", "REMINDER", value); }
        }

        public int InspectionID
        {
            get { return GetIntProperty("INSPECTION_ID", "REMINDER"); }
            set { UpdateField("INSPECTION_ID", "REMINDER", value); }
        }

        public bool isContractRelated
        {
            get { return GetBoolProperty("CONTRACT_RELATED", "REMINDER"); }
            set { UpdateField("CONTRACT_RELATED", "REMINDER", value); }
        }

        public DateTime AlarmTime
        {
            get { return GetDateProperty("ALARM_TIME", "REMINDER"); }
            set { UpdateField("ALARM_TIME", "REMINDER", value); }
        }

        /// <summary>
        /// MinValue stands for an unset alarm and shows as a dash. Otherwise the date prints as a
        /// two-digit day, an abbreviated month name and a four-digit year in the current culture.
        /// </summary>
        public string AlarmTimeString
        {
            get {
                if (AlarmTime == DateTime.MinValue) {
                    return "-";
                } else {
                    return AlarmTime.ToString("dd MMM yyyy");
                }
            }
        }

        /// <summary>
        /// Uses DueDate, so the 1753 placeholder already arrives as MinValue and prints as a dash.
        /// </summary>
        public string DueTimeString
        {
            get
            {
                if (DueDate == DateTime.MinValue)
                {
                    return "-";
                }
                else
                {
                    return DueDate.ToString("dd MMM yyyy");
                }
            }
        }

        public int RepeatIntervalDays
        {
            get { return GetIntProperty("REPEAT_INTERVAL_DAYS", "REMINDER"); }
            set { UpdateField("REPEAT_INTERVAL_DAYS", "REMINDER", value); }
        }

        public DateTime Completed
        {
            get { return GetDateProperty("COMPLETED", "REMINDER"); }
            set { UpdateField("COMPLETED", "REMINDER", value); }
        }

        /// <summary>
        /// Any completion date other than MinValue counts as completed and picks the approval
        /// image; chk is 1 in that case and 0 otherwise.
        /// </summary>
        public string CompletedImg
        {
            get
            {
                string image;
                int chk = (Completed.CompareTo(DateTime.MinValue) == 0) ? 0 : 1;
                if (chk != 0)
                {
                    image = "Approve.gif";
                }
                else
                {
                    image = "reminder.gif";
                }

                return image;

            }
        }

        public int UserID
        {
            get { return GetIntProperty("USER_ID", "REMINDER"); }
            set { UpdateField("USER_ID", "REMINDER", value); }
        }

        public int VendorID
        {
            get { return GetIntProperty("VENDOR_ID", "REMINDER"); }
            set { UpdateField("VENDOR_ID", "REMINDER", value); }
        }

        public bool isPublic
        {
            get { return GetBoolProperty("ISPUBLIC", "REMINDER"); }
            set { UpdateField("ISPUBLIC", "REMINDER", value); }
        }

        public int RoleID
        {
            get { return GetIntProperty("ROLE_ID", "REMINDER"); }
            set { UpdateField("ROLE_ID", "REMINDER", value); }

        }

        public int VendorRoleID
        {
            get { return GetIntProperty("VENDOR_ROLE_ID", "REMINDER"); }
            set { UpdateField("VENDOR_ROLE_ID", "REMINDER", value); }

        }

        public DateTime LastSent
        {
            get { return GetDateProperty("LAST_SENT", "REMINDER"); }
            set { UpdateField("LAST_SENT", "REMINDER", value); }
        }

        /// <summary>
        /// CreatorID and CreateDate have getters only; ReminderList.Add fills both columns on
        /// insert, from the user context ID and Globals.SqlTimeZoneOffset.
        /// </summary>
        public int CreatorID
        {
            get { return GetIntProperty("CREATOR_ID", "REMINDER"); }
        }

        public DateTime CreateDate
        {
            get { return GetDateProperty("CREATE_DATE", "REMINDER"); }
        }

        public string Notes
        {
            get { return GetStringProperty("NOTES", "REMINDER"); }
            set { UpdateField("NOTES", "REMINDER", value); }
        }

        public string Attachment
        {
            get { return GetStringProperty("ATTACHMENT", "REMINDER"); }
            set { UpdateField("ATTACHMENT", "REMINDER", value); }
        }

        public string Status
        {
            get { return GetStringProperty("STATUS", "REMINDER"); }
            set { UpdateField("STATUS", "REMINDER", value); }
        }

        public string Acceptance
        {
            get { return GetStringProperty("ACCEPTANCE", "REMINDER"); }
            set { UpdateField("ACCEPTANCE", "REMINDER", value); }
        }

        public decimal Penalty
        {
            get { return GetDecimalProperty("PENALTY", "REMINDER"); }
            set { UpdateField("PENALTY", "REMINDER", value); }
        }

        public int PercentageCompleted
        {
            get { return GetIntProperty("PERCENTAGE_COMP", "REMINDER"); }
            set { UpdateField("PERCENTAGE_COMP", "REMINDER", value); }
        }

        public int RelativeDays
        {
            get { return GetIntProperty("RELATIVE_DAYS", "REMINDER"); }
            set { UpdateField("RELATIVE_DAYS", "REMINDER", value); }
        }

        public int RelativeAlarmDays
        {
            get { return GetIntProperty("RELATIVE_ALARM_DAYS", "REMINDER"); }
            set { UpdateField("RELATIVE_ALARM_DAYS", "REMINDER", value); }
        }

        public int UpdateUserID
        {
            get { return GetIntProperty("UPDATE_USER_ID", "REMINDER"); }
            set { UpdateField("UPDATE_USER_ID", "REMINDER", value); }
        }

        public DateTime UpdateDate
        {
            get { return GetDateProperty("UPDATE_DATE", "REMINDER"); }
            set { UpdateField("UPDATE_DATE", "REMINDER", value); }
        }

        /// <summary>
        /// ReminderList.Add stores 1753-01-01, the smallest value SQL Server's datetime type
        /// accepts, as the due date of a new reminder. The getter maps exactly that value to
        /// DateTime.MinValue so callers test one unset value, and returns any other date unchanged.
        /// The setter writes whatever it is given, without the reverse mapping.
        /// </summary>
        public DateTime DueDate
        {
            get {
                DateTime value = GetDateProperty("DUE_DATE", "REMINDER");
                DateTime defaultValue = new DateTime(1753, 1, 1);
                if (value == defaultValue)
                {
                    return DateTime.MinValue;
                }
                
                return value;
            }
            set { UpdateField("DUE_DATE", "REMINDER", value); }
        }

        /// <summary>
        /// Checks run in order and the first match wins, so a completed reminder is Completed
        /// whatever its due date, and an unset due date counts as Future. Otherwise the due date is
        /// compared with Globals.TimeZoneOffSet: earlier is Overdue, under ten days later is
        /// Imminent, over ten days later is Future. For example, 3 days after that reference gives
        /// Imminent and 12 days gives Future, while exactly 10 days matches no branch and returns
        /// the empty string.
        /// </summary>
        public string ReminderStatus
        {
            get
            {
                String sReminderStatus = String.Empty;

                if (this.Completed != DateTime.MinValue)
                {
                   sReminderStatus = GetGlobalString("Project.Completed");                    
                }
                else if (this.DueDate == DateTime.MinValue)
                {                    
                   sReminderStatus = GetGlobalString("Project.Future");               
                }
                else if (this.DueDate < Globals.TimeZoneOffSet)
                {                    
                   sReminderStatus = GetGlobalString("Project.Overdue");
                }
                else if (this.DueDate < Globals.TimeZoneOffSet.AddDays(10))
                {                   
                   sReminderStatus = GetGlobalString("Project.Imminent");
                }
                else if (this.DueDate > Globals.TimeZoneOffSet.AddDays(10))
                {                    
                   sReminderStatus = GetGlobalString("Project.Future");
                }
                
                return sReminderStatus;
            }
        }      

        /// <summary>
        /// Looks the key up in the BasePage global resources; if the lookup returns null, calling
        /// ToString throws a NullReferenceException.
        /// </summary>
        protected static string GetGlobalString(string strKey)
        {
            return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }

        /// <summary>
        /// Compares the localized ReminderStatus text with the literals below by exact,
        /// case-sensitive equality, so the number depends on what the resource strings contain.
        /// Text matching none of them, including the empty string, gives 0.
        /// </summary>
        public int ReminderStatusID
        {
            get
            {
                int iReminderStatusID = 0;

                switch (this.ReminderStatus)
                {
                    case "Overdue":
                        iReminderStatusID = 1;
                        break;
                    case "Imminent ":                      
                        iReminderStatusID = 2;
                        break;
                    case "Future ":
                        iReminderStatusID = 3;
                        break;
                    case "Compleated":
                        iReminderStatusID = 4;
                        break;
                }
                return iReminderStatusID;
            }
        }

        /// <summary>
        /// Picks the first non-empty name in this order: heading, inspection, component, then the
        /// localized project-level label. All three lookups run, using this reminder's ID columns,
        /// before any of them is tested. For an inspection, the returned name comes from an
        /// Inspection object built with the user context, not from the raw column value just read.
        /// </summary>
        public string DocumentName
        {
            get
            {
                String sHName = GetStringProperty("NAME", "HEADING", this.HeadingID);
                String sInspectionName = GetStringProperty("NAME", "INSPECTION", this.InspectionID);
                String sComponentName = GetStringProperty("COMPONENT_NAME", "COMPONENT", this.ComponentID);

                if (sHName != "")
                {
                    return sHName;
                }
                else if (sInspectionName != "")
                {
                    Inspection i = new Inspection(this.InspectionID, "", this.m_UserContextID);
                    return i.Name;
                }
                else if (sComponentName != "")
                {
                    return sComponentName;
                }
                else
                {
                    return GetGlobalString("Reminder.ProjectLevel");
                }
            }
        }

        /// <summary>
        /// Returns the component name column for ComponentID. The fallback label is chosen only
        /// when that lookup yields null, so an empty string is returned as is.
        /// </summary>
        public string ComponentName
        {
            get
            {
                String sComponentName = GetStringProperty("COMPONENT_NAME", "COMPONENT", this.ComponentID);

                if (sComponentName != null)
                {
                    return sComponentName;
                }
                else
                {
                    return GetGlobalString("Reminder.NONE");
                }
            }
        }        
    }
}
