using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// One current REMINDER_USER_LINK row (REMINDER_HISTORY_ID not set): a user who gets the
    /// reminder. Copies taken for the reminder history carry the history id instead and are read
    /// by ReminderUserLinkHistory.
    /// </summary>
    public class ReminderUserLink : BaseObject
    {
        public ReminderUserLink(int ID, int UserContextID) : base(ID, "", UserContextID)
        {
        }

        public int ReminderID
        {
            get { return base.GetIntProperty("REMINDER_ID", "REMINDER_USER_LINK"); }
        }

        public int UserID
        {
            get { return base.GetIntProperty("USER_ID", "REMINDER_USER_LINK"); }
        }

        public string UserFullName
        {
            get { return new User(UserID, "").fullName; }
        }

        /// <summary>
        /// Vendor users get their business unit appended, as "Name ( Unit )". All other users get
        /// the name only.
        /// </summary>
        public string fullNameWithCompany
        {
            get
            {
                if (User.isVendorUser(UserID))
                {
                    return UserFullName + " ( " + BusinessUnit.GetBusinessName(User.GetUnitID(UserID)) + " )";
                }
                return UserFullName;
            }
        }

        /// <summary>
        /// Copies this link into the history of the reminder: a new REMINDER_USER_LINK row with the
        /// same reminder and user and the given REMINDER_HISTORY_ID. Errors are kept in
        /// m_StatusMessage and false is returned.
        /// </summary>
        public bool Copy(int iReminderHistoryID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection(Globals.ConnectionString);
                cmd.Connection.Open();
                cmd.CommandText = @"INSERT INTO REMINDER_USER_LINK (REMINDER_ID, USER_ID, REMINDER_HISTORY_ID)
                                    SELECT REMINDER_ID, USER_ID, @HistoryID FROM REMINDER_USER_LINK WHERE REMINDER_USER_LINK_ID = @LinkID";
                cmd.Parameters.AddWithValue("@HistoryID", iReminderHistoryID);
                cmd.Parameters.AddWithValue("@LinkID", this.ID);
                return cmd.ExecuteNonQuery() > 0;
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                return false;
            }
            finally
            {
                if (cmd.Connection != null)
                    cmd.Connection.Close();
            }
        }
    }
}
