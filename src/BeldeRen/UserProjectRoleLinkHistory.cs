/*
 * Wraps one USER_PROJECT_ROLE_LINK_HISTORY row, identified by the ID passed to the base class, and
 * exposes its columns through GetIntProperty, GetStringProperty, GetDateProperty, UpdateField and
 * SetDate. Related USER, UNIT, ROLE and PROJECT values are fetched by chaining lookups from this
 * row's foreign keys. A few properties open their own SqlConnection to count or update rows across
 * the same business unit and project. Score, cost, delivery and compliance summaries are computed
 * from the Responses collection, which is loaded on first use for this row's project and business
 * unit.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class UserProjectRoleLinkHistory : BaseObject
	{
        /// <summary>
        /// Created empty in the constructor and filled on first read of VendorResponses; the
        /// summary properties below read it through that property.
        /// </summary>
        private Responses m_VendorResponses;
		public UserProjectRoleLinkHistory(int ID, int UserContextID) 
			: base(ID," ", UserContextID)
		{
            m_VendorResponses = new Responses(m_UserContextID);
		}
        public Responses VendorResponses
        {
            get
            {
                // Loads only while the collection is empty, so a project with no responses queries
                // again on every access; ProjectID and BusinessID are each read from the database
                // at this point.
                if (m_VendorResponses.Count == 0)
                {
                    m_VendorResponses.LoadVendorResponses(ProjectID, BusinessID);
                }

                return m_VendorResponses;
            }
        }
        #region Properties

        public bool isShortListed
        {
            get
            {
                // Any nonzero SHORT_VENDOR_LIST value reads as true; the setter stores 1 or 0.
                return System.Convert.ToBoolean(GetIntProperty("SHORT_VENDOR_LIST", "USER_PROJECT_ROLE_LINK_HISTORY"));
            }
            set
            {
                UpdateField("SHORT_VENDOR_LIST", "USER_PROJECT_ROLE_LINK_HISTORY", Convert.ToInt32(value));
            }
        }
        public int ByPass
        {
            get
            {
                return GetIntProperty("BY_PASS", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("BY_PASS", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public string ByPassing
        {
            get
            {
                // Only AFE approvers get a Yes/No answer; every other role gets the NotApplicable text.
                // Only BY_PASS = 1 counts as Yes, and any other value shows No.
                if (RoleID != (int)RoleType.AFEApprover)
                {
                    return Globals.GetBasePageString("NotApplicable");
                }
                else
                {
                    if (ByPass == 1)
                    {
                        return Globals.GetBasePageString("Yes");
                    }
                    else
                    {
                        return Globals.GetBasePageString("No");
                    }
                }
            }
        }
        public Boolean Selected
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Counts rows with ROLE_ID 7 held by users of this row's business unit on this
                // project; the second query counts the subset that also has SHORT_VENDOR_LIST = 1.
                cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_HISTORY_ID) FROM USER_PROJECT_ROLE_LINK_HISTORY INNER JOIN [USER] ON USER_PROJECT_ROLE_LINK_HISTORY.USER_ID = [USER].USER_ID INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE ROLE_ID = 7 AND UNIT.UNIT_ID = {0} AND PROJECT_ID = {1}", BusinessID, ProjectID);
                int True = Convert.ToInt32(cmd.ExecuteScalar());

                cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_HISTORY_ID) FROM USER_PROJECT_ROLE_LINK_HISTORY INNER JOIN [USER] ON USER_PROJECT_ROLE_LINK_HISTORY.USER_ID = [USER].USER_ID INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE ROLE_ID = 7 AND UNIT.UNIT_ID = {0} AND PROJECT_ID = {1} AND SHORT_VENDOR_LIST = 1", BusinessID, ProjectID);
                int Found = Convert.ToInt32(cmd.ExecuteScalar());

                cmd.Connection.Close();
                cmd = null;

                // True only when every matching row is shortlisted, e.g. 3 of 3 gives true and 2
                // of 3 false; with no matching rows both counts are 0, so the result is true.
                return True == Found;
            }
            set
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Updates every row on this project whose user belongs to the same business unit
                // and whose role has VENDOR = 1, not just this row; true stamps UPDATE_SHORT_LIST
                // with the SQL expression from Globals.SqlTimeZoneOffset, and false sets it to
                // null.
                if (value)
                {
                    cmd.CommandText = string.Format("UPDATE USER_PROJECT_ROLE_LINK_HISTORY SET SHORT_VENDOR_LIST = {0}, UPDATE_SHORT_LIST = " + Globals.SqlTimeZoneOffset + " FROM USER_PROJECT_ROLE_LINK_HISTORY, [USER],UNIT, ROLE WHERE ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID AND ROLE.VENDOR = 1 AND [USER].USER_ID = USER_PROJECT_ROLE_LINK_HISTORY.USER_ID AND [USER].UNIT_ID = UNIT.UNIT_ID AND UNIT.UNIT_ID = {1} AND PROJECT_ID = {2}", Convert.ToInt32(value), BusinessID, ProjectID);
                }
                else
                {
                    cmd.CommandText = string.Format("UPDATE USER_PROJECT_ROLE_LINK_HISTORY SET SHORT_VENDOR_LIST = {0}, UPDATE_SHORT_LIST = null FROM USER_PROJECT_ROLE_LINK_HISTORY, [USER],UNIT, ROLE  WHERE ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID AND ROLE.VENDOR = 1 AND [USER].USER_ID = USER_PROJECT_ROLE_LINK_HISTORY.USER_ID AND [USER].UNIT_ID = UNIT.UNIT_ID AND UNIT.UNIT_ID = {1} AND PROJECT_ID = {2}", Convert.ToInt32(value), BusinessID, ProjectID);
                }
                cmd.ExecuteNonQuery();

                cmd.Connection.Close();
                cmd = null;
            }
        }
        public string TotalScore
        {
            get
            {
                int TotalScore = 0;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Counts child headings (PARENT_ID > 0) of the project; when there are none the
                // result is "0/0" and no responses are read.
                cmd.CommandText = string.Format("SELECT COUNT(HEADING_ID) FROM HEADING WHERE PARENT_ID > 0 AND PROJECT_ID  = {1}", base.ID, ProjectID);
                int numOfPoints = Convert.ToInt32(cmd.ExecuteScalar());
                if (numOfPoints > 0)
                {
                    // The possible total is the sum of POINTS over those same child headings.
                    cmd.CommandText = string.Format("SELECT SUM(POINTS) FROM HEADING WHERE PARENT_ID > 0 AND PROJECT_ID  = {1}", base.ID, ProjectID);
                    TotalScore = Convert.ToInt32(cmd.ExecuteScalar());

                    // The connection is closed here because the responses loop below makes no
                    // further use of it.
                    cmd.Connection.Close();
                    cmd = null;

                    int NewTotal = 0;
                    // Only responses whose Option compares equal to "Default" add their Score;
                    // e.g. Default scores of 3 and 5 against POINTS summing to 20 give "8/20".
                    for (int cnt = 0; cnt < VendorResponses.Count; cnt++)
                    {
                        if (VendorResponses[cnt].Option.CompareTo("Default") == 0)
                        {
                            NewTotal += VendorResponses[cnt].Score;
                        }
                    }

                    return NewTotal.ToString() + "/" + TotalScore.ToString();
                }
                else
                {
                    cmd.Connection.Close();
                    cmd = null;

                    return "0/0";
                }
            }
        }

        public decimal TotalCost
        {
            get
            {
                decimal TotalCost = new decimal(0);

                VendorResponses.Clear();

                // Sums Price over responses whose Option is "Default"; responses with other
                // options add nothing.
                for (int cnt = 0; cnt < VendorResponses.Count; cnt++)
                {
                    if (VendorResponses[cnt].Option.CompareTo("Default") == 0)
                    {
                        TotalCost += VendorResponses[cnt].Price;
                    }
                }

                return TotalCost;
            }
        }

        public string FinalDelDate
        {
            get
            {
                // new DateTime(1, 1, 1) equals DateTime.MinValue and marks that no date has been
                // taken yet; it stays if no Default response is found.
                DateTime tempDate = new DateTime(1, 1, 1);
                int first = 0;

                VendorResponses.Clear();

                for (int cnt = 0; cnt < VendorResponses.Count; cnt++)
                {
                    if (VendorResponses[cnt].Option.CompareTo("Default") == 0)
                    {
                        // The first Default response seeds the value and later ones replace it
                        // only when their PromDate is later, so the result is the latest promised
                        // date.
                        if (first == 0)
                        {
                            tempDate = VendorResponses[cnt].PromDate;
                            first++;
                        }
                        else
                        {
                            if (VendorResponses[cnt].PromDate.CompareTo(tempDate) > 0)
                            {
                                tempDate = VendorResponses[cnt].PromDate;
                            }
                        }
                    }
                }

                // Also gives Unavailable if the latest promised date is itself DateTime.MinValue.
                if (tempDate.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    return tempDate.ToString("dd MMM yyyy");
                }
            }
        }

        public string NonCompliantItems
        {
            get
            {
                int NonCompliant = 0;
                int TotalItems = 0;

                VendorResponses.Clear();
                // The denominator counts all responses, while the numerator counts only
                // Default-option responses with ComplianceID above 1; e.g. 10 responses with two
                // such give "2/10".
                TotalItems = VendorResponses.Count;
                for (int i = 0; i < VendorResponses.Count; i++)
                {
                    if (VendorResponses[i].Option.CompareTo("Default") == 0)
                    {
                        if (VendorResponses[i].ComplianceID > 1)
                        {
                            NonCompliant++;
                        }
                    }
                }

                return NonCompliant.ToString() + "/" + TotalItems.ToString();
            }
        }

        public string Password
        {
            get
            {
                // Read from the USER table through this row's USER_ID.
                return GetStringProperty("PASSWORD", "USER", this.UserID);
            }
        }
        public bool isHighest
        {
            get
            {
                return true;
            }
        }
        public string FirstName
        {
            get
            {
                // Resolves the user through this row's USER_ID column; fullName reaches the same
                // user through UserID.
                return GetStringProperty("FIRSTNAME", "USER", GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY"));
            }
        }
        public string LastName
        {
            get
            {
                return GetStringProperty("LASTNAME", "USER", GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY"));
            }
        }
        public string RoleName
        {
            get
            {
                return GetStringProperty("NAME", "ROLE", GetIntProperty("ROLE_ID", "USER_PROJECT_ROLE_LINK_HISTORY"));
            }
        }
        public string BusinessName
        {
            get
            {
                // Three lookups: USER_ID from this row, then that user's UNIT_ID, then the unit's
                // NAME.
                return GetStringProperty("NAME", "UNIT", GetIntProperty("UNIT_ID", "USER", GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY")));
            }
        }
        public int BusinessID
        {
            get
            {
                // Derived from the linked user on every read, so it follows the user if their
                // UNIT_ID changes.
                return GetIntProperty("UNIT_ID", "USER", GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY"));
            }
        }
        public int ProjectID
        {
            get
            {
                return GetIntProperty("PROJECT_ID", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("PROJECT_ID", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public string ProjectName
        {
            get
            {
                // ProjectID is read first, so the name follows any change made through the
                // ProjectID setter.
                return GetStringProperty("NAME", "PROJECT", ProjectID);
            }
        }
        public int RoleID
        {
            get
            {
                return GetIntProperty("ROLE_ID", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("ROLE_ID", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public int UserID
        {
            get
            {
                return GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public string UserName
        {
            get
            {
                // The LOGIN column of the linked user.
                return GetStringProperty("LOGIN", "USER", UserID);
            }
        }
        public string fullName
        {
            get
            {
                return GetStringProperty("FIRSTNAME", "USER", UserID) + " " + GetStringProperty("LASTNAME", "USER", UserID);
            }
        }
        public DateTime ApproveAwarding
        {
            get
            {
                return GetDateProperty("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                SetDate("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public string ApproveAwardString
        {
            get
            {
                string str = "-";

                // A date of DateTime.MinValue counts as unset and shows "-"; the column is read a
                // second time for formatting.
                if (GetDateProperty("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK_HISTORY") != System.DateTime.MinValue)
                {
                    str = GetDateProperty("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK_HISTORY").ToString("dd MMM yyyy");
                }
                return str;
            }
        }
        public int ApprovalOrder
        {
            get
            {
                return GetIntProperty("APPROVAL_ORDER", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("APPROVAL_ORDER", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public DateTime StartDate
        {
            get
            {
                return GetDateProperty("STARTING", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                // AddHours(0) and AddSeconds(0) leave the value unchanged, so only the one-minute
                // shift applies and a midnight start is stored as 00:01.
                DateTime New = value;
                New = New.AddHours(0);
                New = New.AddMinutes(1);
                New = New.AddSeconds(0);
                SetDate("STARTING", "USER_PROJECT_ROLE_LINK_HISTORY", New);
            }
        }
        public DateTime EndDate
        {
            get
            {
                return GetDateProperty("ENDING", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                // Keeps only the date and stores 23:59:00 on it, dropping any time passed in, so a
                // range ends at the last whole minute of its day.
                System.DateTime New = new System.DateTime(value.Year, value.Month, value.Day, 23, 59, 0);
                SetDate("ENDING", "USER_PROJECT_ROLE_LINK_HISTORY", New);
            }
        }
        public string Starting
        {
            get
            {

                DateTime tempDate = StartDate;
                // new DateTime(1, 1, 1) is DateTime.MinValue and means never set; the text
                // returned for that case is a literal, not a localized string.
                if (tempDate.CompareTo(new System.DateTime(1, 1, 1)) == 0)
                {
                    return "Unvailable";
                }
                else
                {
                    return StartDate.ToString("dd MMM yyyy");
                }
            }

        }
        public string Ending
        {
            get
            {
                DateTime tempDate = EndDate;
                // Same never-set check as Starting, applied to ENDING.
                if (tempDate.CompareTo(new System.DateTime(1, 1, 1)) == 0)
                {
                    return "Unvailable";
                }
                else
                {
                    return EndDate.ToString("dd MMM yyyy");
                }

            }
        }
        public DateTime ApprovePublication
        {
            get
            {
                return GetDateProperty("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                SetDate("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public DateTime ApproveOpening
        {
            get
            {
                return GetDateProperty("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                SetDate("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public DateTime ApproveFinance
        {
            get
            {
                return GetDateProperty("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                SetDate("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public DateTime TCApproveAwarding
        {
            get
            {
                return GetDateProperty("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                SetDate("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public string ApproveOpeningString
        {
            get
            {
                string str = "-";
                // Same "-" for unset pattern as ApproveAwardString, reading APPROVE_OPENING twice.
                if (GetDateProperty("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK_HISTORY") != System.DateTime.MinValue)
                {
                    str = GetDateProperty("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK_HISTORY").ToString("dd MMM yyyy");
                }
                return str;
            }
        }
        public string ApprovePublicationString
        {
            get
            {
                string str = "-";
                if (GetDateProperty("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK_HISTORY") != System.DateTime.MinValue)
                {
                    str = GetDateProperty("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK_HISTORY").ToString("dd MMM yyyy");
                }
                return str;
            }
        }
        public string ApproveFinanceString
        {
            get
            {
                string str = "-";
                if (GetDateProperty("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK_HISTORY") != System.DateTime.MinValue)
                {
                    str = GetDateProperty("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK_HISTORY").ToString("dd MMM yyyy");
                }
                return str;
            }
        }
        public DateTime VendorSubmit
        {
            get
            {
                return GetDateProperty("VENDOR_SUBMIT", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                SetDate("VENDOR_SUBMIT", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }

        public string VendorSubmitString
        {
            get
            {
                string str = "";
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Reads this row's VENDOR_SUBMIT limited to the current project; the join on USER
                // keeps the row only while its user exists.
                cmd.CommandText = string.Format("SELECT VENDOR_SUBMIT FROM USER_PROJECT_ROLE_LINK_HISTORY INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK_HISTORY.USER_ID WHERE USER_PROJECT_ROLE_LINK_HISTORY_ID = {0} AND PROJECT_ID  = {1}",base.ID,ProjectID);
                // A NULL column or no row converts to an empty string, so the second
                // ExecuteScalar, which casts to DateTime, runs only when a value exists.
                if (Convert.ToString(cmd.ExecuteScalar()).CompareTo("") != 0)
                {
                    str = ((System.DateTime)cmd.ExecuteScalar()).ToString("dd MMM yyyy");
                }

                cmd.Connection.Close();
                cmd = null;

                // A found date gets a suffix from NoBid: 0 appends "- Bids Submitted", any other
                // value "- No Bids Submitted"; with no date the result is Unavailable.
                if (str.CompareTo("") != 0)
                {
                    if (NoBid == 0)
                    {
                        str += "- Bids Submitted";
                    }
                    else
                    {
                        str += "- No Bids Submitted";
                    }
                }
                if (str.CompareTo("") != 0)
                {
                    return str;
                }
                else
                {
                    return "Unavailable";
                }
            }
        }
        public int ShortVendorList
        {
            get
            {
                // Same SHORT_VENDOR_LIST column as isShortListed, exposed as the raw integer.
                return GetIntProperty("SHORT_VENDOR_LIST", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("SHORT_VENDOR_LIST", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public string isShortListedString
        {
            get
            {
                // Returns literal Yes/No text, unlike ByPassing, which uses localized strings.
                if (!isShortListed)
                {
                    return "No";
                }
                else
                {
                    return "Yes";
                }
            }
        }
        public DateTime UpdateShortList
        {
            get
            {
                return GetDateProperty("UPDATE_SHORT_LIST", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
        }
        public string UpdateShortListString
        {
            get
            {
                DateTime tempDate = UpdateShortList;
                // DateTime.MinValue means unset; in this class UPDATE_SHORT_LIST is written only
                // by the Selected setter, which sets it to null when the unit is taken off the
                // list.
                if (tempDate.CompareTo(new System.DateTime(1, 1, 1)) == 0)
                {
                    return "Unavailable";
                }
                else
                {
                    return UpdateShortList.ToString("dd MMM yyyy");
                }

            }
        }


        public System.Boolean isRemovable
        {
            get
            {
                // The row stays removable only while all four approval dates (finance, opening,
                // publication, awarding) are unset; the first one found set returns false.
                System.DateTime tempDate = this.ApproveFinance;

                if (tempDate.CompareTo(System.DateTime.MinValue) != 0)
                {
                    return false;
                }

                tempDate = this.ApproveOpening;

                if (tempDate.CompareTo(System.DateTime.MinValue) != 0)
                {
                    return false;
                }

                tempDate = this.ApprovePublication;

                if (tempDate.CompareTo(System.DateTime.MinValue) != 0)
                {
                    return false;
                }

                tempDate = this.TCApproveAwarding;

                if (tempDate.CompareTo(System.DateTime.MinValue) != 0)
                {
                    return false;
                }

                return true;

            }
        }

        public DateTime ReminderSent
        {
            get
            {
                // Passes base.ID explicitly, where most getters here use the two-argument
                // overload.
                return GetDateProperty("REMINDER_SENT", "USER_PROJECT_ROLE_LINK_HISTORY", base.ID);
            }
            set
            {
                SetDate("REMINDER_SENT", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }

        public Boolean isReminderSent
        {
            get
            {
                // An unset date means no reminder; otherwise the result is true only when
                // compareDate returns 0 for ReminderSent against Globals.TimeZoneOffSet.
                if (ReminderSent.CompareTo(System.DateTime.MinValue) == 0)
                {
                    return false;
                }
                else
                {
                    if (compareDate(ReminderSent, Globals.TimeZoneOffSet) == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        public string Comments
        {
            get
            {
                return GetStringProperty("COMMENTS", "USER_PROJECT_ROLE_LINK_HISTORY", base.ID);
            }
            set
            {
                UpdateField("COMMENTS", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public int NoBid
        {
            get
            {
                // VendorSubmitString treats 0 as bids submitted and any other value as no bids.
                return GetIntProperty("NO_BID", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("NO_BID", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }

        public DateTime UpdateTime
        {
            get
            {
                return GetDateProperty("UPDATE_TIME", "USER_PROJECT_ROLE_LINK_HISTORY", base.ID);
            }
            set
            {
                SetDate("UPDATE_TIME", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }


        public string UpdateTimeString
        {
            get
            {
                // DateTime.MinValue marks an unset update time and shows "-".
                if (UpdateTime != System.DateTime.MinValue)
                {
                    return UpdateTime.ToString("dd MMM yyyy");
                }
                else
                {
                    return "-";
                }
            }
        }


        public int UpdateUserID
        {
            get
            {
                return GetIntProperty("UPDATE_USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("UPDATE_USER_ID", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }
        public string UpdateUserName
        {
            get
            {
                // First and last names of the user in UPDATE_USER_ID, joined by one space; each
                // lookup reads UPDATE_USER_ID again.
                string fname = GetStringProperty("FIRSTNAME", "USER", UpdateUserID);
                string lname = GetStringProperty("LASTNAME", "USER", UpdateUserID);

                return fname + " " + lname;

            }
        }

        public int Deleted
        {
            get
            {
                // Returns the raw integer stored in DELETED; nothing in this class filters on it.
                return GetIntProperty("DELETED", "USER_PROJECT_ROLE_LINK_HISTORY");
            }
            set
            {
                UpdateField("DELETED", "USER_PROJECT_ROLE_LINK_HISTORY", value);
            }
        }

        #endregion
	}
}
