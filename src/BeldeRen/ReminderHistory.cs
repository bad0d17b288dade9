/*
 * Exposes every column of one REMINDER_HISTORY row through read-only BaseObject getters and loads
 * the row's attachments lazily. Rollback writes the saved values back to the reminder. It builds a
 * column-by-column SET list from a fixed column list, then restores the user links in the same
 * transaction.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// One REMINDER_HISTORY row: a copy of a REMINDER row taken by ReminderHistories.Add before
    /// the reminder was changed. History rows are read only.
    /// </summary>
    public class ReminderHistory : BaseObject
    {
        /// <summary>
        /// Null until Attachments is first read; after that the same collection is returned for the
        /// life of this object.
        /// </summary>
        private Attachments m_Attachments;

        public ReminderHistory(int ID, string Name) : base(ID, Name)
        {
        }

        /// <summary>
        /// The attachments copied with this history row, loaded on first access.
        /// </summary>
        public Attachments Attachments
        {
            get
            {
                if (m_Attachments == null)
                {
                    // The collection is built from this history row itself, with the true flag
                    // passed as given.
                    m_Attachments = new Attachments(this, true);
                }
                return m_Attachments;
            }
        }

        public string Name
        {
            get { return GetStringProperty("NAME", "REMINDER_HISTORY"); }
        }

        public string Description
        {
            get { return GetStringProperty("DESCRIPTION", "REMINDER_HISTORY"); }
        }

        public int HeadingID
        {
            get { return GetIntProperty("HEADING_ID", "REMINDER_HISTORY"); }
        }

        public int ComponentID
        {
            get { return GetIntProperty("COMPONENT_ID", "REMINDER_HISTORY"); }
        }

        public int ProjectID
        {
            get { return GetIntProperty("PROJECT_ID", "REMINDER_HISTORY"); }
        }

        public int InspectionID
        {
            get { return GetIntProperty("INSPECTION_ID", "REMINDER_HISTORY"); }
        }

        public int ReminderID
        {
            get { return GetIntProperty("REMINDER_ID", "REMINDER_HISTORY"); }
        }

        public bool isContractRelated
        {
            get { return GetBoolProperty("CONTRACT_RELATED", "REMINDER_HISTORY"); }
        }

        public DateTime AlarmTime
        {
            get { return GetDateProperty("ALARM_TIME", "REMINDER_HISTORY"); }
        }

        public int RepeatIntervalDays
        {
            get { return GetIntProperty("REPEAT_INTERVAL_DAYS", "REMINDER_HISTORY"); }
        }

        public DateTime Completed
        {
            get { return GetDateProperty("COMPLETED", "REMINDER_HISTORY"); }
        }

        public int UserID
        {
            get { return GetIntProperty("USER_ID", "REMINDER_HISTORY"); }
        }

        public int VendorID
        {
            get { return GetIntProperty("VENDOR_ID", "REMINDER_HISTORY"); }
        }

        public bool isPublic
        {
            get { return GetBoolProperty("ISPUBLIC", "REMINDER_HISTORY"); }
        }

        public int RoleID
        {
            get { return GetIntProperty("ROLE_ID", "REMINDER_HISTORY"); }
        }

        public int VendorRoleID
        {
            get { return GetIntProperty("VENDOR_ROLE_ID", "REMINDER_HISTORY"); }
        }

        public DateTime LastSent
        {
            get { return GetDateProperty("LAST_SENT", "REMINDER_HISTORY"); }
        }

        public int CreatorID
        {
            get { return GetIntProperty("CREATOR_ID", "REMINDER_HISTORY"); }
        }

        public DateTime CreateDate
        {
            get { return GetDateProperty("CREATE_DATE", "REMINDER_HISTORY"); }
        }

        public string Notes
        {
            get { return GetStringProperty("NOTES", "REMINDER_HISTORY"); }
        }

        public string Attachment
        {
            get { return GetStringProperty("ATTACHMENT", "REMINDER_HISTORY"); }
        }

        public string Status
        {
            get { return GetStringProperty("STATUS", "REMINDER_HISTORY"); }
        }

        public string Acceptance
        {
            get { return GetStringProperty("ACCEPTANCE", "REMINDER_HISTORY"); }
        }

        public decimal Penalty
        {
            get { return GetDecimalProperty("PENALTY", "REMINDER_HISTORY"); }
        }

        public int PercentageCompleted
        {
            get { return GetIntProperty("PERCENTAGE_COMP", "REMINDER_HISTORY"); }
        }

        public int RelativeDays
        {
            get { return GetIntProperty("RELATIVE_DAYS", "REMINDER_HISTORY"); }
        }

        public int RelativeAlarmDays
        {
            get { return GetIntProperty("RELATIVE_ALARM_DAYS", "REMINDER_HISTORY"); }
        }

        public int UpdateUserID
        {
            get { return GetIntProperty("UPDATE_USER_ID", "REMINDER_HISTORY"); }
        }

        public DateTime UpdateDate
        {
            get { return GetDateProperty("UPDATE_DATE", "REMINDER_HISTORY"); }
        }

        /// <summary>
        /// 1753-01-01 is the "no due date" value that ReminderList.Add writes, mapped to
        /// DateTime.MinValue as Reminder.DueDate does.
        /// </summary>
        public DateTime DueDate
        {
            get
            {
                DateTime value = GetDateProperty("DUE_DATE", "REMINDER_HISTORY");
                if (value == new DateTime(1753, 1, 1))
                {
                    return DateTime.MinValue;
                }
                return value;
            }
        }

        /// <summary>
        /// Puts the reminder back to this history copy: the REMINDER row takes the copied columns
        /// again and the reminder's user links become those copied with this history row. Runs in
        /// one transaction; returns false (message in m_StatusMessage) when it fails.
        /// </summary>
        public bool Rollback()
        {
            // Each name must exist in both REMINDER and REMINDER_HISTORY, because every column is
            // copied under the same name. A column that is left out of this list keeps its current
            // value on the reminder when it is rolled back.
            const string Columns = "NAME, DESCRIPTION, COMPONENT_ID, HEADING_ID, INSPECTION_ID, PROJECT_ID, ALARM_TIME, DUE_DATE, REPEAT_INTERVAL_DAYS, COMPLETED, ROLE_ID, USER_ID, CREATOR_ID, CREATE_DATE, ACCEPTANCE, STATUS, NOTES, ATTACHMENT, PENALTY, PERCENTAGE_COMP, RELATIVE_DAYS, RELATIVE_ALARM_DAYS, UPDATE_DATE, UPDATE_USER_ID, CONTRACT_RELATED, VENDOR_ROLE_ID, VENDOR_ID, ISPUBLIC, LAST_SENT";
            System.Text.StringBuilder set = new System.Text.StringBuilder();
            // Split leaves a space before each name, and Trim removes it. The separator is added
            // only once the builder holds text, giving "R.NAME = H.NAME, R.DESCRIPTION =
            // H.DESCRIPTION, ...".
            foreach (string column in Columns.Split(','))
            {
                string c = column.Trim();
                set.AppendFormat("{0}R.{1} = H.{1}", set.Length == 0 ? "" : ", ", c);
            }
            using (SqlConnection cnn = new SqlConnection(Globals.ConnectionString))
            {
                cnn.Open();
                SqlTransaction tr = cnn.BeginTransaction();
                SqlCommand cmd = new SqlCommand("", cnn, tr);
                // The one @HistoryID parameter serves all three statements, because only
                // CommandText changes between them.
                cmd.Parameters.AddWithValue("@HistoryID", this.ID);
                try
                {
                    // The join limits the update to the single REMINDER row whose REMINDER_ID this
                    // history row holds.
                    cmd.CommandText = "UPDATE R SET " + set + " FROM REMINDER R INNER JOIN REMINDER_HISTORY H ON H.REMINDER_ID = R.REMINDER_ID WHERE H.REMINDER_HISTORY_ID = @HistoryID";
                    cmd.ExecuteNonQuery();
                    // Only the reminder's live links are deleted, meaning those with no
                    // REMINDER_HISTORY_ID. Links saved with this or other history rows stay in
                    // place. Deleting first makes the insert below replace the link set instead of
                    // adding to it.
                    cmd.CommandText = "DELETE FROM REMINDER_USER_LINK WHERE REMINDER_HISTORY_ID IS NULL AND REMINDER_ID = (SELECT REMINDER_ID FROM REMINDER_HISTORY WHERE REMINDER_HISTORY_ID = @HistoryID)";
                    cmd.ExecuteNonQuery();
                    // The user links saved with this history row are inserted again for the same
                    // reminder. REMINDER_HISTORY_ID is not set here, so the new rows take that
                    // column's default.
                    cmd.CommandText = "INSERT INTO REMINDER_USER_LINK (REMINDER_ID, USER_ID) SELECT REMINDER_ID, USER_ID FROM REMINDER_USER_LINK WHERE REMINDER_HISTORY_ID = @HistoryID";
                    cmd.ExecuteNonQuery();
                    tr.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // The rollback undoes whichever of the three statements had already run. The
                    // message records the error and the statement that failed. The using block
                    // closes the connection on both paths.
                    tr.Rollback();
                    m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                    return false;
                }
            }
        }

        /// <summary>
        /// A COMPLETED date other than DateTime.MinValue selects the approve image.
        /// </summary>
        public string CompletedImg
        {
            get { return (Completed == DateTime.MinValue) ? "reminder.gif" : "Approve.gif"; }
        }
    }
}
