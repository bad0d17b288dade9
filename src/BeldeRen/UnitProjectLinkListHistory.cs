/*
 * Represents a history record that links a unit to a project and derives display values from
 * several database tables. Simple fields are read through the inherited Get*Property helpers by
 * column and table name. Access dates, compliance counts and the submission ratio run fresh SQL on
 * their own connection each time they are read, so nothing is cached. Cost and delivery-date
 * figures come from the Responses collection, which is created in the constructor and loaded on
 * first use by VendorResponses. Its cost and delivery-date readers call Clear before iterating, so
 * they work from a freshly reloaded list.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using System.Text;
using BeldeRen.BaseClasses;


namespace BeldeRen
{
    public class UnitProjectLinkListHistory : BaseObject
    {
        #region Members

        /// <summary>
        /// Sentinel for an unset date; it equals DateTime.MinValue, so a check against either value
        /// gives the same result.
        /// </summary>
        private readonly DateTime DateNull = DateTime.MinValue;

        #endregion

        #region Properties

        /// <summary>
        /// Created once per instance in the constructor and filled lazily by VendorResponses; other
        /// members reach it only through that property.
        /// </summary>
        Responses m_VendorResponses;
        /// <summary>
        /// These counters are read by the Count* properties and NonCompliantItems; the class itself
        /// sets none of them, so they keep their default of zero unless something else assigns
        /// them.
        /// </summary>
        int m_cntIncompleted;
        int m_cntCompliant;
        int m_cntNonCompliant;
        int m_cntNoComplianceSpecified;

        public int CountCompliant { get { return m_cntCompliant; } }
        public int CountNonCompliant { get { return m_cntNonCompliant; } }
        public int CountNoComplianceSpecified { get { return m_cntNoComplianceSpecified; } }
        public int CountIncompleted { get { return m_cntIncompleted; } }

        public int CopyProjectID
        {
            get { return GetIntProperty("COPY_PROJECT_ID", "UNIT_PROJECT_LINK_HISTORY"); }
            set
            {
                UpdateField("COPY_PROJECT_ID", "UNIT_PROJECT_LINK_HISTORY", value);
            }
        }

        public int ProjectID
        {
            get { return GetIntProperty("PROJECT_ID", "UNIT_PROJECT_LINK_HISTORY"); }
        }

      
        public String SubmissionStatusString { get { return Application.GetSubmissionString(this); } }

        /// <summary>
        /// The stored integer is cast directly to the enum, so a value with no matching member
        /// still comes through as that number.
        /// </summary>
        public BidSubmissionStatus SubmissionStatus
        {
            get
            {
                return (BidSubmissionStatus)GetIntProperty("SUBMISSION_STATUS", "UNIT_PROJECT_LINK_HISTORY");
            }
        }

        public int UnitID
        {
            get
            {
                return GetIntProperty("UNIT_ID", "UNIT_PROJECT_LINK_HISTORY");
            }
        }

        public string BusinessName { get { return GetStringProperty("NAME", "UNIT", UnitID); } }

        /// <summary>
        /// Reads PROJECT_ID directly, which is the same value ProjectID returns, and uses it to
        /// look up the project name.
        /// </summary>
        public string ProjectName { get { return GetStringProperty("NAME", "PROJECT", GetIntProperty("PROJECT_ID", "UNIT_PROJECT_LINK_HISTORY")); } }

        /// <summary>
        /// Two lookups: the project's PROJECT_STATUS_ID from the PROJECT row, then that status's
        /// NAME.
        /// </summary>
        public string StatusName { get { return GetStringProperty("NAME", "PROJECT_STATUS", GetIntProperty("PROJECT_STATUS_ID", "PROJECT", ProjectID)); } }

        public bool isInspect { get { return GetBoolProperty("INSPECT", "UNIT_PROJECT_LINK_HISTORY"); } }

        public int Status { get { return GetIntProperty("PROJECT_STATUS_ID", "PROJECT", ProjectID); } }

        public DateTime BusinessAccessEndDate
        {
            get
            {
                // Stays MinValue when the unit has no role links on the project or when any query
                // fails, because the catch block swallows the exception.
                DateTime dt = DateTime.MinValue;
                System.Data.SqlClient.SqlCommand sqlProjects = new System.Data.SqlClient.SqlCommand();

                try
                {
                    sqlProjects.Connection = new System.Data.SqlClient.SqlConnection();
                    sqlProjects.Connection.ConnectionString = Globals.ConnectionString;
                    sqlProjects.Connection.Open();
                    sqlProjects.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                    // Checks the count first because MAX over no rows yields NULL, and casting
                    // that to DateTime would throw.
                    if (Convert.ToInt32(sqlProjects.ExecuteScalar()) != 0)
                    {
                        // A link with a NULL ENDING is treated as ending in 2050, so an open-ended
                        // link wins the MAX and the unit shows as having access until then.
                        sqlProjects.CommandText = string.Format("SELECT MAX(ISNULL(ENDING, '1/1/2050')) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                        dt = (DateTime)sqlProjects.ExecuteScalar();
                    }
                }
                catch { }
                finally
                {
                    // Runs whether or not a query threw, so the connection opened above is always
                    // closed.
                    sqlProjects.Connection.Close();
                    sqlProjects = null;
                }

                return dt;
            }
        }

        /// <summary>
        /// Each reference to BusinessAccessEndDate reruns its queries, so this getter can reach the
        /// database twice per call.
        /// </summary>
        public string BusinessAccessEndDateString 
        { 
            get 
            { 
                // MinValue means no link was found or a query failed, and both show as "-".
                // Otherwise the format gives a two-digit day, abbreviated month and four-digit
                // year.
                if (BusinessAccessEndDate == DateTime.MinValue) return "-";
                return BusinessAccessEndDate.ToString("dd MMM yyyy"); 
            } 
        }

        /// <summary>
        /// Works like BusinessAccessEndDate but takes the earliest STARTING instead of the latest
        /// ending.
        /// </summary>
        public DateTime BusinessAccessStartDate
        {
            get
            {
                DateTime dt = DateTime.MinValue;
                System.Data.SqlClient.SqlCommand sqlProjects = new System.Data.SqlClient.SqlCommand();
                
                try
                {
                    sqlProjects.Connection = new System.Data.SqlClient.SqlConnection();
                    sqlProjects.Connection.ConnectionString = Globals.ConnectionString;
                    sqlProjects.Connection.Open();
                    sqlProjects.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                    // The count check avoids casting the NULL that MIN returns for an empty set. A
                    // NULL STARTING among existing links is ignored by MIN.
                    if (Convert.ToInt32(sqlProjects.ExecuteScalar()) != 0)
                    {
                        sqlProjects.CommandText = string.Format("SELECT MIN(STARTING) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                        dt = (DateTime)sqlProjects.ExecuteScalar();
                    }
                }
                catch { }
                finally
                { 
                    sqlProjects.Connection.Close();
                    sqlProjects = null;
                }
                
                return dt;
            }
        }

        public string BusinessAccessStartDateString 
        { 
            get 
            {
                if (BusinessAccessStartDate == DateTime.MinValue) return "-";
                return BusinessAccessStartDate.ToString("dd MMM yyyy");
            } 
        }

        public DateTime SubmissionStatusDate
        {
            get
            {
                return GetDateProperty("SUBMISSION_STATUS_DATE", "UNIT_PROJECT_LINK_HISTORY");
            }
        }

        public string SubmissionStatusDateSting
        {
            get
            {
                // Returns "-" for an unset date; both comparisons test the same value.
                if (SubmissionStatusDate == DateNull || SubmissionStatusDate == DateTime.MinValue) return "-";
                return SubmissionStatusDate.ToString("dd MMM yyyy");
            }
        }

        public int UpdateUserID
        {
            get { return GetIntProperty("UPDATE_USER_ID", "UNIT_PROJECT_LINK_HISTORY"); }
            set { UpdateField("UPDATE_USER_ID", "UNIT_PROJECT_LINK_HISTORY", value, false); }
        }

        /// <summary>
        /// Resolves the name of the user who last updated the record.
        /// </summary>
        public string UpdateUserName
        {
            get
            {
                User user = new User(UpdateUserID, "");
                // An update user ID of 0 means none is recorded, and the name of user 1 is
                // returned instead. The User object above is still built before this check.
                if (UpdateUserID == 0) return User.GetFullName(1);
                return user.fullName;
            }
        }

        public DateTime UpdateTime
        {
            get { return GetDateProperty("UPDATE_TIME", "UNIT_PROJECT_LINK_HISTORY"); }
            set { UpdateField("UPDATE_TIME", "UNIT_PROJECT_LINK_HISTORY", value, false); }
        }

        public string NonCompliantItems 
        {
            get 
            {
                // Example: 2 compliant, 3 non-compliant and 1 unspecified give a total of 6 and
                // the result "3/6".
                int cntTotal = m_cntCompliant + m_cntNonCompliant + m_cntNoComplianceSpecified;
                return m_cntNonCompliant.ToString() + "/" + cntTotal.ToString();
            } 
        }

        /// <summary>
        /// Counts headings of this project with types 1, 2 or 6 that are linked to a paragraph and
        /// have a Default-option response from this unit with COMPLIANCE_ID 2.
        /// </summary>
        int CompliantItem
        {
            get
            {
                SqlCommand sqlResponses = new System.Data.SqlClient.SqlCommand();
                sqlResponses.Connection = new System.Data.SqlClient.SqlConnection();
                sqlResponses.Connection.ConnectionString = Globals.ConnectionString;
                sqlResponses.Connection.Open();

                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("SELECT COUNT(*)FROM (");
                sbQuery.Append("SELECT DISTINCT dbo.HEADING.HEADING_ID ");
                sbQuery.Append("FROM dbo.HEADING INNER JOIN ");
                sbQuery.Append("dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
                sbQuery.Append("dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID ");
                // DISTINCT in the inner select keeps a heading that joins to several paragraphs or
                // responses from being counted more than once.
                sbQuery.AppendFormat("WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN(1,2,6))", ProjectID);
                sbQuery.Append(" AND (dbo.RESPONSE.COMPLIANCE_ID = 2) AND ");
                sbQuery.AppendFormat("(dbo.RESPONSE.RESPONSE_OPTION LIKE 'Default') AND (dbo.RESPONSE.VENDOR_ID = {0}))A", UnitID);

                sqlResponses.CommandText = sbQuery.ToString();
                int iResult = Convert.ToInt32(sqlResponses.ExecuteScalar());
                sqlResponses.Connection.Close();
                sqlResponses = null;

                return iResult;
            }
        }

        /// <summary>
        /// Counts eligible headings of the project; with no DISTINCT, a heading linked to three
        /// paragraphs adds three.
        /// </summary>
        int TotalCompliant
        {
            get
            {
                SqlCommand sqlResponses = new System.Data.SqlClient.SqlCommand();
                sqlResponses.Connection = new System.Data.SqlClient.SqlConnection();
                sqlResponses.Connection.ConnectionString = Globals.ConnectionString;
                sqlResponses.Connection.Open();

                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("SELECT COUNT(*)");
                sbQuery.Append("FROM (");
                sbQuery.Append("SELECT dbo.HEADING.HEADING_ID ");
                sbQuery.Append("FROM dbo.HEADING INNER JOIN ");
                sbQuery.Append("dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID ");
                sbQuery.AppendFormat("WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN(1,2,6)))B", ProjectID);

                sqlResponses.CommandText = sbQuery.ToString();
                int iResult = Convert.ToInt32(sqlResponses.ExecuteScalar());
                sqlResponses.Connection.Close();
                sqlResponses = null;

                return iResult;
            }
        }

        /// <summary>
        /// Sums Price over responses whose Option compares equal to "Default".
        /// </summary>
        public decimal TotalCost
        {
            get
            {
                decimal response = 0;
                // Clear empties the cached list. The loop's Count then goes through the
                // VendorResponses getter, which finds it empty and reloads it, so the sum reflects
                // current data.
                VendorResponses.Clear();
                for (int i = 0; i < VendorResponses.Count; i++)
                {
                    if (VendorResponses[i].Option.CompareTo("Default") == 0)
                        response += VendorResponses[i].Price;
                }
                return response;
            }
        }

        /// <summary>
        /// Loads this project's and unit's responses only when the cached collection is empty. If a
        /// load leaves it empty, the next read queries again.
        /// </summary>
        public Responses VendorResponses
        {
            get
            {

                {
                    if (m_VendorResponses.Count == 0)
                    {
                        m_VendorResponses.LoadVendorResponses(ProjectID, UnitID);
                    }
                    return m_VendorResponses;
                }
            }
        }

        /// <summary>
        /// Returns the latest PromDate among Default-option responses as "dd MMM yyyy", reloading
        /// the list the same way TotalCost does.
        /// </summary>
        public string FinalDelDate
        {
            get
            {
                // new DateTime(1, 1, 1) equals DateTime.MinValue and marks that no date has been
                // taken yet.
                DateTime response = new DateTime(1, 1, 1);
                VendorResponses.Clear();
         
                int cp = 0;
                for (int i = 0; i < VendorResponses.Count; i++)
                {
                    if (VendorResponses[i].Option.CompareTo("Default") == 0)
                    {
                        // The first Default response seeds the maximum so that later dates are
                        // compared against a real value.
                        if (cp == 0)
                        {
                            response = VendorResponses[i].PromDate;
                            cp++;
                        }

                        else if (VendorResponses[i].PromDate.CompareTo(response) > 0)
                            response = VendorResponses[i].PromDate;
                    }
                }
                // "Unavailable" covers no Default responses, and also the case where every Default
                // PromDate is itself MinValue.
                if (response.CompareTo(new DateTime(1, 1, 1)) == 0)
                    return "Unavailable";

                return response.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// Returns "unanswered/answered" over the project's eligible headings for this unit. The
        /// connection is opened once and reused by both queries.
        /// </summary>
        public string Submission
        {
            get
            {
                SqlCommand sqlResponses = new System.Data.SqlClient.SqlCommand();
                sqlResponses.Connection = new System.Data.SqlClient.SqlConnection();
                sqlResponses.Connection.ConnectionString = Globals.ConnectionString;
                sqlResponses.Connection.Open();


                // Total eligible headings: distinct headings of types 1, 2 or 6 that have at least
                // one paragraph link.
                sqlResponses.CommandText = string.Format("SELECT COUNT(*) FROM (SELECT DISTINCT dbo.HEADING.HEADING_ID FROM dbo.HEADING INNER JOIN "
              + " dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID "
              + " WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN (1,2,6))) "
              + " A", ProjectID);

                int iResult = Convert.ToInt32(sqlResponses.ExecuteScalar());

                // Counts eligible headings that have no response from this unit on this project.
                // The NOT IN subquery lists headings that do have one, and the final IN keeps only
                // eligible headings.
                StringBuilder sbQuery = new StringBuilder();

                sbQuery.Append("SELECT COUNT(*) FROM (");
                sbQuery.Append(" SELECT DISTINCT HEADING_ID FROM dbo.HEADING ");
                sbQuery.Append(" WHERE (HEADING_ID NOT IN (SELECT DISTINCT HEADING_ID ");
                sbQuery.AppendFormat(" FROM dbo.RESPONSE WHERE (PROJECT_ID = {0}) AND (VENDOR_ID = {1})", ProjectID, UnitID);
                sbQuery.Append(" AND (HEADING_ID IN (SELECT DISTINCT HEADING_1.HEADING_ID ");
                sbQuery.Append(" FROM dbo.HEADING AS HEADING_1 INNER JOIN ");
                sbQuery.Append(" dbo.PARAGRAPH_HEADING_LINK ON HEADING_1.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID ");
                sbQuery.AppendFormat(" WHERE (HEADING_1.PROJECT_ID = {0}) AND (HEADING_1.HEADING_TYPE_ID IN (1,2,6)))))) ", ProjectID);


                sbQuery.Append(" AND (HEADING_ID IN (SELECT HEADING_2.HEADING_ID ");
                sbQuery.Append(" FROM dbo.HEADING AS HEADING_2 INNER JOIN ");
                sbQuery.Append(" dbo.PARAGRAPH_HEADING_LINK AS PARAGRAPH_HEADING_LINK_1 ON ");
                sbQuery.Append(" HEADING_2.HEADING_ID = PARAGRAPH_HEADING_LINK_1.HEADING_ID ");
                sbQuery.AppendFormat(" WHERE (HEADING_2.PROJECT_ID = {0}) AND (HEADING_2.HEADING_TYPE_ID IN (1,2,6)))))A", ProjectID);
                sqlResponses.CommandText = sbQuery.ToString();

                int iFinalResult = Convert.ToInt32(sqlResponses.ExecuteScalar());
                sqlResponses.Connection.Close();
                sqlResponses = null;
                // Example: 10 eligible headings with 4 unanswered give "4/6", where 6 is the
                // difference 10 minus 4.
                return iFinalResult.ToString() + "/" + (iResult - iFinalResult).ToString();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The base constructor runs before this body, so the m_UserContextID it leaves is what the
        /// Responses collection receives.
        /// </summary>
        public UnitProjectLinkListHistory(int ID, int iUserContextID) : base(ID, iUserContextID)
        {
            m_VendorResponses = new Responses(m_UserContextID);
        }
        #endregion
    }
}
