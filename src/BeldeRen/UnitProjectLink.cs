/*
 * Wraps one row of UNIT_PROJECT_LINK, the link between a unit taking part as a vendor and a
 * project, and exposes it through properties that read columns through the base class helpers or
 * run their own SQL against related tables. Date, invitation and access properties query
 * USER_PROJECT_ROLE_LINK for the unit's users on the project. Scoring, cost and delivery
 * properties read vendor responses. The four compliance counters hold values only after
 * SetSubmissionValueToVariable has walked the project's documents and headings. Static helpers
 * read and update UNIT_PROJECT_LINK rows by project and unit without building an instance.
 */
using System;
using System.Linq;
using System.Text;
using BeldeRen.Utils;
using System.Data.SqlClient;
using System.Data;
using System.Web;

namespace BeldeRen
{
    /// <summary>
    /// Every database read keys on ProjectID and UnitID, which themselves come from this row, so
    /// each property call can issue several round trips.
    /// </summary>
    public class UnitProjectLink : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// Lazily loaded cache behind VendorResponses; starts empty and is filled the first time
        /// that getter finds it empty.
        /// </summary>
        private Responses m_VendorResponses;
        /// <summary>
        /// Counts submission-required headings with no submission, filled by
        /// SetSubmissionValueToVariable.
        /// </summary>
        private int m_cntIncompleted;
        /// <summary>
        /// Counts submitted headings judged compliant by SetSubmissionValueToVariable.
        /// </summary>
        private int m_cntCompliant;
        /// <summary>
        /// Counts submitted headings judged non-compliant by SetSubmissionValueToVariable.
        /// </summary>
        private int m_cntNonCompliant;
        /// <summary>
        /// Counts submitted headings that need no compliance choice, filled by
        /// SetSubmissionValueToVariable.
        /// </summary>
        private int m_cntNoComplianceSpecified;

        /// <summary>
        /// Equals DateTime.MinValue, so comparing against both this and MinValue tests the same
        /// value.
        /// </summary>
        private DateTime DateNull = DateTime.MinValue;

        /// <summary>
        /// An empty value means "not overridden", which makes BusinessName fall back to the UNIT
        /// table.
        /// </summary>
        private string m_BusinessName = "";


        #region "Constructor"
        /// <summary>
        /// The response collection is created empty here; no responses are loaded until
        /// VendorResponses is read.
        /// </summary>
        public UnitProjectLink(int ID, int iUserContextID): base(ID,iUserContextID){
            m_VendorResponses = new Responses(m_UserContextID);
        }
        #endregion
        #region "Properties"


        /// <summary>
        /// Stays zero until SetSubmissionValueToVariable has run on this instance.
        /// </summary>
        public int CountCompliant {
			get {
				return m_cntCompliant;
			}
        }
		
        public int CountNonCompliant {
			get {
				return m_cntNonCompliant;
			}
        }

        public int CountNoComplianceSpecified {
			get {
				return m_cntNoComplianceSpecified;
			}
        }

        public int CountIncompleted {
			get {

				return m_cntIncompleted;
			}
        }

        /// <summary>
        /// Zero when the link has no copied project; SetSubmissionValueToVariable then works on
        /// ProjectID instead.
        /// </summary>
        public int CopyProjectID {

            get { return (GetIntProperty("COPY_PROJECT_ID", "UNIT_PROJECT_LINK")); }
            set { UpdateField("COPY_PROJECT_ID", "UNIT_PROJECT_LINK", value); }
        }


        public int ProjectID {
			get {

                return (GetIntProperty("PROJECT_ID", "UNIT_PROJECT_LINK"));
			}

        }

        public int UnitID
        {
            get
            {
                return (GetIntProperty("UNIT_ID", "UNIT_PROJECT_LINK"));
            }
        }

        /// <summary>
        /// The getter returns the override when one was set, otherwise the NAME of the UNIT row for
        /// UnitID; the setter only changes this object in memory and writes nothing to the
        /// database.
        /// </summary>
        public string BusinessName
        {
            get { 

                if(m_BusinessName == "")
                    return (GetStringProperty("NAME", "UNIT", UnitID));
                else
                    return m_BusinessName;
            }
            set { m_BusinessName = value; }
        }

		public string ProjectName {

			get {
                // Reads PROJECT_ID directly instead of going through ProjectID, then looks up that
                // project's NAME.
                return (GetStringProperty("NAME", "PROJECT", GetIntProperty("PROJECT_ID", "UNIT_PROJECT_LINK")));
			}
        }

		public DateTime ProjectDateClosed {
			get {
                // A new Project is built on every read, so each call reloads the project.
                Project p = new Project(ProjectID, m_UserContextID);
				return p.DateClosed;
			}
        }

		/// <summary>
		/// Days from the project's publication start to one of three end points: the award date
		/// once the project is at least Awarded and has an award date, the publication end when
		/// this vendor declined or did not respond, and otherwise the current time from
		/// Globals.TimeZoneOffSet. For example, an awarded project published ten days before its
		/// award date returns 10.
		/// </summary>
		public int ProjectDateDiff {
			get {
                Project p = new Project(ProjectID, m_UserContextID);
                int _days = 0;

                // The cast compares the enum's numeric values, so every status ordered at or after
                // Awarded takes this branch.
                if ((int)p.ApprovalStatus >= (int)ProjectApprovalStatusType.Awarded && p.AwardedDate != DateTime.MinValue) {
					_days = (int)DateAndTime.DateDiff(DateInterval.Day, p.Publication_from, p.AwardedDate);
				} else if (this.SubmissionStatus == BidSubmissionStatus.DeclinedToBid || this.SubmissionStatus == BidSubmissionStatus.DidNotRespond) {
					_days = (int)DateAndTime.DateDiff(DateInterval.Day, p.Publication_from, p.Publication_To);
                } else {
                    _days = (int)DateAndTime.DateDiff(DateInterval.Day, p.Publication_from, Globals.TimeZoneOffSet);
                }
                return _days;
			}
        }

		public string StatusName {

			get {
                // Two lookups: the project's PROJECT_STATUS_ID, then the NAME of that status row.
                return (GetStringProperty("NAME", "PROJECT_STATUS", GetIntProperty("PROJECT_STATUS_ID", "PROJECT", ProjectID)));
			}
        }

        public bool isInspect {
            get { return GetBoolProperty("INSPECT", "UNIT_PROJECT_LINK"); }
        }

		public int Status {

			get {
                // Same status id as StatusName uses, returned as a plain int.
                return (GetIntProperty("PROJECT_STATUS_ID", "PROJECT", ProjectID));
			}
        }

        /// <summary>
        /// Latest ENDING across all role links held by users of this unit on this project, or
        /// DateTime.MinValue when there are none or the query fails.
        /// </summary>
        public DateTime BusinessAccessEndDate
        {
            get
            {
                DateTime _endDate = DateTime.MinValue;
                SqlCommand objCommand = new SqlCommand();
                try
                {
                    objCommand.Connection = new SqlConnection();
                    objCommand.Connection.ConnectionString = Globals.ConnectionString;
                    objCommand.Connection.Open();


                    // The count is checked first because MAX over zero rows gives NULL, which the
                    // DateTime cast below cannot take.
                    objCommand.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                    if (Convert.ToInt32(objCommand.ExecuteScalar()) != 0)
                    {
                        // A NULL ENDING is turned into 1/1/1970, so the sentinel only wins the MAX
                        // when no row has a later real date; for instance, with one NULL and one
                        // real end date the real date is returned.
                        objCommand.CommandText = string.Format("SELECT MAX(ISNULL(ENDING, '1/1/1970')) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                        _endDate = (DateTime)objCommand.ExecuteScalar();
                        // Maps the sentinel back to MinValue, which the string property shows as
                        // "-".
                        if (_endDate.Year == 1970)
                        {
                            _endDate = DateTime.MinValue;
                        }
                    }

                }
                catch {
                }
                finally
                {
                    // Runs even when the query throws, so the connection opened above is closed on
                    // every path.
                    objCommand.Connection.Close();
                    objCommand = null;
                }

                return _endDate;
            }

        }

        public string BusinessAccessEndDateString
        {
            get
            {
               
                // DateTime(1,1,1) is DateTime.MinValue, so "-" means no end date was found; the
                // else branch calls the getter again, which repeats both queries.
                DateTime _curdt=BusinessAccessEndDate;
                if (_curdt.CompareTo(new DateTime(1, 1, 1)) == 0)
                    return("-");
                else
                    return (BusinessAccessEndDate.ToString("dd MMM yyyy"));
            }

        }

        /// <summary>
        /// Earliest STARTING across this unit's users' role links on the project, or MinValue when
        /// there are none or the query fails.
        /// </summary>
        public DateTime BusinessAccessStartDate
        {
            get
            {
                DateTime _startDate = DateTime.MinValue;
                SqlCommand objCommand = new SqlCommand();
                try
                {
                    objCommand.Connection = new SqlConnection();
                    objCommand.Connection.ConnectionString = Globals.ConnectionString;
                    objCommand.Connection.Open();

                    // Guards the MIN below, which would return NULL over zero rows.
                    objCommand.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                    if (Convert.ToInt32(objCommand.ExecuteScalar()) != 0)
                    {
                        // Because NULL becomes 1/1/1970 before MIN, a single link with no STARTING
                        // usually pulls the result to the sentinel, and so to MinValue, even when
                        // other links have real dates.
                        objCommand.CommandText = string.Format("SELECT MIN(ISNULL(STARTING, '1/1/1970')) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                        _startDate = (DateTime)objCommand.ExecuteScalar();
                        if (_startDate.Year == 1970)
                        {
                            _startDate = DateTime.MinValue;
                        }
                    }

                }
                catch
                {
                }
                finally
                {
                    objCommand.Connection.Close();
                    objCommand = null;
                }

                return _startDate;
            }

        }

        public string BusinessAccessStartDateString
        {
            get
            {
                // Each reference to BusinessAccessStartDate reruns its queries, so the date path
                // queries the database twice.
                if (BusinessAccessStartDate == DateTime.MinValue)
                {
                    return ("-");
                }
                else
                {
                    return BusinessAccessStartDate.ToString("dd MMM yyyy");
                }
            }

        }

        public string SubmissionStatusString
        {

            get
            {
                // Formatting is delegated to Application.GetSubmissionString, which receives this
                // whole link.
                return Application.GetSubmissionString(this);
            }

        }
        public BidSubmissionStatus SubmissionStatus {
            // The stored integer is cast straight to the enum, so a value with no matching member
            // passes through unchanged.
            get { return (BidSubmissionStatus)GetIntProperty("SUBMISSION_STATUS", "UNIT_PROJECT_LINK"); }
			// Writes go straight to the database: the current row is first copied into
			// UNIT_PROJECT_LINK_HISTORY, then updated, so the history keeps the values from before
			// this change.
			set {

                SqlConnection db=new SqlConnection();
                db.ConnectionString = Globals.ConnectionString;
                SqlCommand objCommand = new SqlCommand();
                objCommand.Connection = db;
                // The connection is opened before the try block, so a failure to open is not
                // caught here.
                db.Open();
				try {
                    // UPDATE_USER_ID is taken from the user built from this object's user context,
                    // not from a caller-supplied id.
                    User stubUser = new User(m_UserContextID, "");
                    // This copy must come before the UPDATE below; done the other way round, the
                    // history row would hold the new status instead of the old one.
                    objCommand.CommandText = string.Format("INSERT INTO UNIT_PROJECT_LINK_HISTORY (UNIT_PROJECT_LINK_ID, UNIT_ID, PROJECT_ID, INSPECT, COPY_PROJECT_ID, SUBMISSION_STATUS, SUBMISSION_STATUS_DATE, UPDATE_USER_ID, UPDATE_TIME, INCLUDE) SELECT UNIT_PROJECT_LINK_ID, UNIT_ID, PROJECT_ID, INSPECT, COPY_PROJECT_ID, SUBMISSION_STATUS, SUBMISSION_STATUS_DATE, UPDATE_USER_ID, UPDATE_TIME, INCLUDE FROM UNIT_PROJECT_LINK WHERE UNIT_PROJECT_LINK_ID = {0} ", ID);
					objCommand.ExecuteNonQuery();

                    // Both SUBMISSION_STATUS_DATE and UPDATE_TIME are set from the SQL expression
                    // in Globals.SqlTimeZoneOffset, evaluated on the server.
                    objCommand.CommandText = "UPDATE UNIT_PROJECT_LINK SET SUBMISSION_STATUS = {0}, SUBMISSION_STATUS_DATE = " + Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {1}, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE  UNIT_PROJECT_LINK_ID = {2} ";
					objCommand.CommandText = string.Format(objCommand.CommandText, ((int)value).ToString(), stubUser.ID, ID);
					objCommand.ExecuteNonQuery();
                } catch (Exception ex) {
                    Debug.Trace(ex.Message);
				}
                db.Close();
                objCommand =null;
                db = null;
            }
        }

        /// <summary>
        /// "-" when no invitation end exists, otherwise a day-month-year string; each reference to
        /// InvitationTo reruns its queries.
        /// </summary>
        public string InvitationToString
        {
            get{
               
                    if (InvitationTo == DateTime.MinValue)
                    {
                        return ("-");
                    }
                    else
                    {
                        return InvitationTo.ToString("dd MMM yyyy");
                    }
            }
        }

        public string InvitationFromString
        {
            get
            {

                if (InvitationFrom == DateTime.MinValue)
                {
                    return ("-");
                }
                else
                {
                    return InvitationFrom.ToString("dd MMM yyyy");
                }
            }
        }

        /// <summary>
        /// Latest INVITATION_TO among this unit's users' role links on the project, MinValue when
        /// none are set or the query fails.
        /// </summary>
        public DateTime InvitationTo
        {

            get
            {
                    DateTime _invitationTo=DateTime.MinValue;
                    SqlCommand objCommand=new SqlCommand();

                     try
                     {
                        objCommand.Connection = new SqlConnection();
                        objCommand.Connection.ConnectionString = Globals.ConnectionString;
                        objCommand.Connection.Open();
                        
                        
                        // Counts only non-NULL values, so the MAX below always has at least one
                        // date to return and the cast cannot meet NULL.
                        objCommand.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1} AND USER_PROJECT_ROLE_LINK.INVITATION_TO IS NOT NULL", UnitID, ProjectID);
                        if (Convert.ToInt32(objCommand.ExecuteScalar()) != 0)
                        {
                            // SQL MAX skips NULLs, so rows without an invitation end do not affect
                            // the result.
                            objCommand.CommandText = string.Format("SELECT MAX(INVITATION_TO) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                            _invitationTo =(DateTime)objCommand.ExecuteScalar();
                        }

                     }
                     catch
                     {
                     }
                     finally
                     {
                        objCommand.Connection.Close();
                        objCommand=null;
                     }

                     return (_invitationTo);
            }


        }

        /// <summary>
        /// Earliest INVITATION_FROM among this unit's users' role links on the project, MinValue
        /// when none are set or the query fails.
        /// </summary>
        public DateTime InvitationFrom
        {
            get
            {

                    DateTime _invitationFrom=DateTime.MinValue;
                    SqlCommand objCommand=new SqlCommand();
                     try
                     {
                        objCommand.Connection = new SqlConnection();
                        objCommand.Connection.ConnectionString = Globals.ConnectionString;
                        objCommand.Connection.Open();

                        // As in InvitationTo, the non-NULL count guards the cast of the aggregate
                        // result.
                        objCommand.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1} AND USER_PROJECT_ROLE_LINK.INVITATION_FROM IS NOT NULL", UnitID, ProjectID);
                        if (Convert.ToInt32(objCommand.ExecuteScalar()) != 0)
                        {
                            objCommand.CommandText = string.Format("SELECT MIN(INVITATION_FROM) FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].[USER_ID] = USER_PROJECT_ROLE_LINK.[USER_ID] WHERE [USER].UNIT_ID = {0} AND PROJECT_ID  = {1}", UnitID, ProjectID);
                            _invitationFrom=(DateTime)objCommand.ExecuteScalar();
                        }

                     }
                    
                     catch
                     {
                     }
                     finally
                     {
                        objCommand.Connection.Close();
                        objCommand= null;
                     }

                    return _invitationFrom; 
            }
        }

        /// <summary>
        /// Set by the SubmissionStatus setter each time the status changes.
        /// </summary>
        public DateTime SubmissionStatusDate {
            get { return (GetDateProperty("SUBMISSION_STATUS_DATE","UNIT_PROJECT_LINK")); }
        }

        public string SubmissionStatusDateSting
        {

            get{

                // DateNull equals MinValue, so both tests catch the same unset date.
                if(SubmissionStatusDate == this.DateNull || SubmissionStatusDate == System.DateTime.MinValue )
                    return "-";
                else
                    return (SubmissionStatusDate.ToString("dd MMM yyyy"));
            }
        }

        /// <summary>
        /// The fourth argument passed to UpdateField differs from the three-argument call used by
        /// CopyProjectID.
        /// </summary>
        public int UpdateUserID
        {
            get { return GetIntProperty("UPDATE_USER_ID", "UNIT_PROJECT_LINK"); }
            set { UpdateField("UPDATE_USER_ID", "UNIT_PROJECT_LINK", value, false); }
        }

        public DateTime MailSent
        {
            get { return (GetDateProperty("MAIL_SENT", "UNIT_PROJECT_LINK")); }
            set { UpdateField("MAIL_SENT", "UNIT_PROJECT_LINK", value, false); }
        }

        public string SentDetail
        {
            get { return (GetStringProperty("SENT_DETAIL", "UNIT_PROJECT_LINK")); }
            set { UpdateField("SENT_DETAIL", "UNIT_PROJECT_LINK", value, false); }
        }

        /// <summary>
        /// An unset mail date shows "-"; when a date exists but SENT_DETAIL is "N/A", that text is
        /// shown instead of the date.
        /// </summary>
        public string MailSentDateString
        {
            get
            {
                if (MailSent == this.DateNull || MailSent == System.DateTime.MinValue)
                    return "-";
                else
                    if (SentDetail == "N/A")
                        return SentDetail;
                    else
                        return (MailSent.ToString("dd MMM yyyy"));

            }
        }

        public string UpdateUserName
        {
            get
            {

                // The User is built before the zero check, so it is constructed even when its name
                // is not used.
                User u = new User(this.UpdateUserID,"");
                
                // With no recorded update user, the full name of the user with id 1 is returned.
                if (this.UpdateUserID == 0) return User.GetFullName(1);

                return u.fullName;
            }
        }

        public DateTime UpdateTime
        {
            get { return (GetDateProperty("UPDATE_TIME", "UNIT_PROJECT_LINK")); }
            set { UpdateField("UPDATE_TIME", "UNIT_PROJECT_LINK", value, false); }
        }

        /// <summary>
        /// Non-compliant count over all submitted headings, incomplete ones left out; for example 2
        /// compliant, 1 non-compliant and 3 with no compliance needed gives "1/6". Before
        /// SetSubmissionValueToVariable runs it reads "0/0".
        /// </summary>
        public string NonCompliantItems
        {
            get
            {
                int total = m_cntCompliant + m_cntNonCompliant +m_cntNoComplianceSpecified;
                return m_cntNonCompliant.ToString() + "/"+ total.ToString();
            }
        }



        /// <summary>
        /// Counts distinct headings of types 1, 2 and 6 in the project that have a paragraph link
        /// and a Default response from this vendor with COMPLIANCE_ID 2.
        /// </summary>
        private int CompliantItem
        {
            get
            {

                SqlCommand objCommand = new SqlCommand();
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();

                StringBuilder strQuery=new StringBuilder();
                
                // The outer COUNT over the DISTINCT subquery makes a heading count once even when
                // several paragraph links or responses match it.
                strQuery.Append("SELECT COUNT(*)FROM (");
                strQuery.Append("SELECT DISTINCT dbo.HEADING.HEADING_ID ");
                strQuery.Append("FROM dbo.HEADING INNER JOIN ");
                strQuery.Append("dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
                strQuery.Append("dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID ");  
                strQuery.AppendFormat("WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN(1,2,6))",ProjectID);
                strQuery.Append(" AND (dbo.RESPONSE.COMPLIANCE_ID = 2) AND ");
                strQuery.AppendFormat("(dbo.RESPONSE.RESPONSE_OPTION LIKE 'Default') AND (dbo.RESPONSE.VENDOR_ID = {0}))A", UnitID);
                 
                objCommand.CommandText = strQuery.ToString();
                int cnt=Convert.ToInt32(objCommand.ExecuteScalar());
                objCommand.Connection.Close();
                objCommand=null;
                return cnt;
            }
        }
        /// <summary>
        /// Counts heading rows of types 1, 2 and 6 joined to paragraph links; with no DISTINCT, a
        /// heading linked to three paragraphs counts three times.
        /// </summary>
        private int TotalCompliant
        {
            
            get
            {
                SqlCommand objCommand = new SqlCommand();
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();

                StringBuilder strQuery = new StringBuilder();

                strQuery.Append("SELECT COUNT(*)");
                strQuery.Append("FROM (");
                strQuery.Append("SELECT dbo.HEADING.HEADING_ID ");
                strQuery.Append("FROM dbo.HEADING INNER JOIN ");
                strQuery.Append("dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID ");
                strQuery.AppendFormat("WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN(1,2,6)))B",ProjectID);

                objCommand.CommandText = strQuery.ToString();
                int cnt = Convert.ToInt32(objCommand.ExecuteScalar());
                objCommand.Connection.Close();
                objCommand = null;
                return cnt;
            }
        }

       

        public string TotalScore
        {
            get
            {
                // The format puts argument 1, the vendor's commercial score, before argument 0,
                // the project's available commercial score, giving "score/available".
                return string.Format("{1}/{0}", Project.GetTotalAvailableCommercialScore(ProjectID), Project.GetTotalScoreByVendor(ProjectID, UnitID, true, false));
            }
        }
        public string TotalTScore
        {
            get
            {

                // Same layout as TotalScore, with the false flag selecting the technical score and
                // the available technical score.
                return string.Format("{1}/{0}", Project.GetTotalAvailableTechnicalScore(ProjectID), Project.GetTotalScoreByVendor(ProjectID, UnitID, false, false));
            }
        }

        /// <summary>
        /// Sums Price over this vendor's responses whose Option is exactly "Default"; other options
        /// are not added.
        /// </summary>
        public decimal TotalCost
        {

            get
            {

                decimal _cost = new decimal(0);
                // The VendorResponses getter reloads whenever its collection's Count is zero, so
                // clearing it here makes the loop below read the responses fresh from the database
                // instead of a cached copy.
                VendorResponses.Clear();

                for (int i = 0; i < VendorResponses.Count; i++)
                {
                    // CompareTo is ordinal-sensitive to case, so "default" would not match.
                    if(VendorResponses[i].Option.CompareTo("Default")==0)
                    {
                        _cost+=VendorResponses[i].Price;
                    }
                }
                return _cost;

              
            }

        }

        /// <summary>
        /// Loads the responses only while the cache is empty; a vendor with no responses therefore
        /// triggers a reload on every read.
        /// </summary>
        public Responses VendorResponses
        {
            get
            {
                if (m_VendorResponses.Count == 0)
                {
                    m_VendorResponses.LoadVendorResponses(ProjectID, UnitID);
                }
                return m_VendorResponses;
            }
        }

        /// <summary>
        /// Builds a delivery text from this vendor's responses that count: those with ACCEPT above
        /// zero, or with no acceptance and the Default option. The SQL returns the latest promised
        /// date and the largest promised number of days, each defaulting to NULL and 0.
        /// </summary>
        public string FinalDelDate
        {
            get
            {
                DateTime _date = DateTime.MinValue;
                int _days = 0;

                SqlCommand objCommand=new SqlCommand();

                try
                {
                    objCommand.Connection = new SqlConnection();
                    objCommand.Connection.ConnectionString = Globals.ConnectionString;
                    objCommand.Connection.Open();
                    // Each aggregate is guarded by a COUNT so that @MAXDATE stays NULL and
                    // @MAXDAYS stays 0 when no qualifying response has that value.
                    objCommand.CommandText = string.
                    Format(@"DECLARE @MAXDATE DATETIME;
DECLARE @MAXDAYS INT;
SET @MAXDATE = NULL;
SET @MAXDAYS = 0;
IF(SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID = {0} AND VENDOR_ID = {1} AND PROM_DATE IS NOT NULL AND((ISNULL(ACCEPT, 0) > 0)OR(ISNULL(ACCEPT, 0) = 0 AND RESPONSE_OPTION LIKE 'Default'))) <> 0
	BEGIN
		SET @MAXDATE = (SELECT MAX(PROM_DATE) FROM RESPONSE WHERE PROJECT_ID = {0} AND VENDOR_ID = {1} AND PROM_DATE IS NOT NULL AND((ISNULL(ACCEPT, 0) > 0)OR(ISNULL(ACCEPT, 0) = 0 AND RESPONSE_OPTION LIKE 'Default')))	
	END
IF (SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID = {0} AND VENDOR_ID = {1} AND PROM_DATE_DAYS IS NOT NULL AND((ISNULL(ACCEPT, 0) > 0)OR(ISNULL(ACCEPT, 0) = 0 AND RESPONSE_OPTION LIKE 'Default'))) <> 0
	BEGIN
		SET @MAXDAYS = (SELECT MAX(PROM_DATE_DAYS) FROM RESPONSE WHERE PROJECT_ID = {0} AND VENDOR_ID = {1} AND PROM_DATE_DAYS IS NOT NULL AND((ISNULL(ACCEPT, 0) > 0)OR(ISNULL(ACCEPT, 0) = 0 AND RESPONSE_OPTION LIKE 'Default')))	
	END
SELECT @MAXDATE AS MAXDATE, @MAXDAYS AS MAXDAYS", ProjectID, UnitID);

                SqlDataReader SQLReader = objCommand.ExecuteReader();

                DateTime dtNull = DateTime.MinValue;

                // The batch returns one row, and the break stops after reading it.
                while (SQLReader.Read())
                {
                    // A NULL MAXDATE becomes MinValue, which the formatting below treats as "no
                    // date".
                    _date = SQLReader.IsDBNull(0) ? dtNull: SQLReader.GetDateTime(0);
                    _days = SQLReader.GetInt32(1);
                    break;
                }

                SQLReader.Close();

                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                finally
                {
                    objCommand.Connection.Close();
                    objCommand = null;
                }

                // The resource text for "unspecified" is the result when neither a date nor a day
                // count was found.
                string strDate = GetGlobalString("Project.Unspecified");

                if (_date != DateTime.MinValue)
                {
                    // Both present, for example a date and 30 days, uses the combined resource
                    // format with the date as argument 0 and the days as argument 1.
                    if (_days != 0)
                    {
                        strDate = string.Format(GetGlobalString("Project.DateOrDaysAfterAwarding"), _date, _days);
                    }
                    else
                    {
                        strDate = string.Format("{0:dd MMM yyyy}", _date);
                    }
                }
                else
                {
                    // No date but a day count, for example 45, uses the days-only resource format.
                    if (_days != 0)
                    {
                        strDate = string.Format(GetGlobalString("Project.DaysAfterAwarding"), _days);
                    }
                }

                return strDate;

            }
        }


        /// <summary>
        /// Reads a string from the BasePage global resources; a missing key makes ToString fail on
        /// a null object.
        /// </summary>
        protected static string GetGlobalString(string strKey)
        {
            return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }

        /// <summary>
        /// Returns "unanswered/answered" for the project's headings of types 1, 2 and 6 that have
        /// paragraph links. For example, 10 such headings with 3 lacking any response from this
        /// vendor gives "3/7".
        /// </summary>
        public string Submission
        {
            get
            {
                SqlCommand objCommand = new SqlCommand();
                objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = Globals.ConnectionString;
                objCommand.Connection.Open();

                // Total of distinct qualifying headings; the answered count is derived by
                // subtracting from this.
                objCommand.CommandText = string.Format(
                    "SELECT COUNT(*) FROM (SELECT DISTINCT dbo.HEADING.HEADING_ID FROM dbo.HEADING INNER JOIN " +
                    " dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID "+
                    " WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN (1,2,6))) A", ProjectID);
                int _headingCount = Convert.ToInt32(objCommand.ExecuteScalar());

                StringBuilder strQuery = new StringBuilder();

                // Counts the qualifying headings that are not among those this vendor answered, so
                // the result is the number still unanswered.
                strQuery.Append("SELECT COUNT(*) FROM (");
                strQuery.Append(" SELECT DISTINCT HEADING_ID FROM dbo.HEADING ");
                strQuery.Append(" WHERE (HEADING_ID NOT IN (SELECT DISTINCT HEADING_ID ");
                strQuery.AppendFormat(" FROM dbo.RESPONSE WHERE (PROJECT_ID = {0}) AND (VENDOR_ID = {1})", ProjectID, UnitID);
                strQuery.Append(" AND (HEADING_ID IN (SELECT DISTINCT HEADING_1.HEADING_ID ");
                strQuery.Append(" FROM dbo.HEADING AS HEADING_1 INNER JOIN ");
                strQuery.Append(" dbo.PARAGRAPH_HEADING_LINK ON HEADING_1.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID ");
                strQuery.AppendFormat(" WHERE (HEADING_1.PROJECT_ID = {0}) AND (HEADING_1.HEADING_TYPE_ID IN (1,2,6)))))) ", ProjectID);

                strQuery.Append(" AND (HEADING_ID IN (SELECT HEADING_2.HEADING_ID ");
                strQuery.Append(" FROM dbo.HEADING AS HEADING_2 INNER JOIN ");
                strQuery.Append(" dbo.PARAGRAPH_HEADING_LINK AS PARAGRAPH_HEADING_LINK_1 ON ");
                strQuery.Append(" HEADING_2.HEADING_ID = PARAGRAPH_HEADING_LINK_1.HEADING_ID ");
                strQuery.AppendFormat(" WHERE (HEADING_2.PROJECT_ID = {0}) AND (HEADING_2.HEADING_TYPE_ID IN (1,2,6)))))A", ProjectID);

                objCommand.CommandText = strQuery.ToString();
                int _count = Convert.ToInt32(objCommand.ExecuteScalar());
                objCommand.Connection.Close();
                objCommand = null;
               
                return _count.ToString() + "/" + (_headingCount - _count).ToString();
            }
        }

        /// <summary>
        /// Returns the copied project id for a project and unit, 0 when the column is NULL; when no
        /// row matches, the cast of the empty result throws and the catch below leads to 0.
        /// </summary>
        public static int GetCopyProjectID(int iProjectID, int iUnitID) {
            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = string.Format("SELECT ISNULL(COPY_PROJECT_ID, 0) FROM dbo.UNIT_PROJECT_LINK  WHERE PROJECT_ID={0} AND UNIT_ID={1}", iProjectID, iUnitID);
                return (int)cmd.ExecuteScalar();
			} catch(System.Exception ex) {
                Debug.Trace(ex.Message);
            } finally{
                cmd.Connection.Close();
                cmd=null;
            }
            return 0;

        }

        /// <summary>
        /// Returns every non-NULL COPY_PROJECT_ID for the project, or an empty array when there are
        /// none or a query fails.
        /// </summary>
        public static int[] GetCopyProjectID(int iProjectID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // The count sizes the array before the rows are read, so the reader fills exactly
                // that many slots.
                cmd.CommandText = string.Format("SELECT COUNT(COPY_PROJECT_ID) FROM dbo.UNIT_PROJECT_LINK  WHERE PROJECT_ID={0} AND COPY_PROJECT_ID IS NOT NULL", iProjectID);
                int iCount = (int)cmd.ExecuteScalar();

                if (iCount == 0) {
                    return new int[0];
                }


                int[] iReturn;

                iReturn = new int[iCount];

                cmd.CommandText = string.Format("SELECT COPY_PROJECT_ID FROM dbo.UNIT_PROJECT_LINK  WHERE PROJECT_ID={0} AND COPY_PROJECT_ID IS NOT NULL", iProjectID);
                SqlDataReader rsMF = cmd.ExecuteReader();
                int i = 0;
                while (rsMF.Read())
                {
                    iReturn[i] = Convert.ToInt32(rsMF.GetValue(0));
                    i += 1;
                }

                return iReturn;
            }
            catch (System.Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return new int[0];

        }

        /// <summary>
        /// Convert.ToInt32 turns an empty result into 0, so a missing link gives status 0, while a
        /// failed query gives -1 cast to the enum.
        /// </summary>
        public static BidSubmissionStatus GetSubmissionStatus(int iProjectID, int iVendorID) {
            SqlCommand cmd = new SqlCommand();
            try {

                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // With DISTINCT, several matching rows with different statuses still return only
                // the first value.
                cmd.CommandText = string.Format("SELECT DISTINCT SUBMISSION_STATUS FROM dbo.UNIT_PROJECT_LINK WHERE PROJECT_ID={0} AND UNIT_ID = {1}", iProjectID, iVendorID);
                return (BidSubmissionStatus)Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (System.Exception ex) {
                Debug.Trace(ex.Message);

            } finally {
                cmd.Connection.Close();
                cmd=null;
            }

            return (BidSubmissionStatus)(-1);
        }

        /// <summary>
        /// Finds the project that a copied project was made from, 0 on a failed query or when no
        /// row matches.
        /// </summary>
        public static int GetOriginalProjectID(int iCopyProjectID) {
            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = string.Format("SELECT DISTINCT ISNULL(PROJECT_ID, 0) FROM dbo.UNIT_PROJECT_LINK  WHERE COPY_PROJECT_ID={0}", iCopyProjectID);
                return (int)cmd.ExecuteScalar();
            }
            catch (System.Exception ex) {
                Debug.Trace(ex.Message);

            } finally {
                cmd.Connection.Close();
                cmd=null;
            }

            return 0;
        }

        /// <summary>
        /// A NULL INCLUDE or a missing row both yield false, since Convert.ToBoolean turns a null
        /// result into false.
        /// </summary>
        public static bool GetIncludeInBid(int iProjectID, int iVendorID) {
            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT DISTINCT ISNULL(INCLUDE, 0) FROM dbo.UNIT_PROJECT_LINK WHERE PROJECT_ID={0} AND UNIT_ID = {1}", iProjectID, iVendorID);
                return Convert.ToBoolean(cmd.ExecuteScalar());

            }
            catch (System.Exception ex) {
                Debug.Trace(ex.Message);

            } finally {
                cmd.Connection.Close();
                cmd=null;
            }

            return false;
        }

        /// <summary>
        /// Stores the flag as 1 or 0 on every link row matching the project and unit.
        /// </summary>
        public static void SetIncludeInBid(int iProjectID, int iVendorID, bool bValue) {
            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("UPDATE UNIT_PROJECT_LINK SET INCLUDE = {2} WHERE PROJECT_ID={0} AND UNIT_ID = {1}", iProjectID, iVendorID, (bValue ? 1 : 0));

                cmd.ExecuteNonQuery();
            } catch (System.Exception ex) {
                Debug.Trace(ex.Message);

            } finally {
                cmd.Connection.Close();
                cmd=null;
            }
        }

        #endregion
        #region "Methods"

        /// <summary>
        /// Walks the documents of the copied project when CopyProjectID is non-zero, otherwise of
        /// ProjectID, and adds to the four count fields for unit iUnitID. The fields are only ever
        /// incremented, never reset, so each call adds to totals from earlier calls.
        /// </summary>
        public void SetSubmissionValueToVariable(int iUserID, int iUnitID)
        {

            User theUser = new User(iUserID, "");

            Documents theDocs = new Documents(CopyProjectID == 0 ? ProjectID : CopyProjectID, theUser.ID, true);
            Project theProj=new Project(CopyProjectID == 0 ? ProjectID : CopyProjectID, theUser.ID);

            int _submissionItemCnt = 0;
            int _submissionCompletedCnt = 0;

            foreach (BeldeRen.Document doc in theDocs)
            {
                // A document is counted when the user is not a vendor, when a vendor has
                // SubmitVendor permission on it, or when the project is closed.
                if(!theUser.isVendor || (RoleManager.IsEnable(iUserID, doc.ID, Permisson.SubmitVendor)) || theProj.Status == ProjectStatusType.Closed)
                    foreach (BeldeRen.Heading h in doc.AllSubHeadings)
                    {
                        
                        // Assigned before any other heading member is read in this loop.
                        h.SelectedVendorUnitID = iUnitID;

                        int _exclude= h.Exclude;
                        // Only headings whose Exclude is 0 or equal to iUnitID go on to be
                        // counted.
                        if (_exclude != 0 && _exclude != iUnitID)
                        {
                            //skip headings excluded for this vendor
                            continue;
                        }

                        if (h.SubmissionRequired)
                        {
                            _submissionItemCnt++;
                            if (h.HasSubmission)
                            {
                                _submissionCompletedCnt++;

                                // Submitted headings that need no compliance choice land in a
                                // separate counter and never reach the compliant or non-compliant
                                // tally.
                                if (h.ComplianceSelectRequired == false)
                                {
                                    m_cntNoComplianceSpecified++;
                                }
                                else
                                {

                                    int _responseCount = 0;
                                    int _compliantCount = 0;
                                    int _nonCompliantCount = 0;
                                    int _compliantCountIsAccepted = 0;
                                    int _nonCompliantCountIsAccepted = 0;

                                    foreach (BeldeRen.Response r in h.Responses)
                                    {
                                        _responseCount += 1;
                                        // Only ComplianceID 1 counts as compliant; any other
                                        // value, including 0, is tallied as non-compliant.
                                        if (r.ComplianceID == 1)
                                        {
                                            _compliantCount += 1;
                                            if (r.Accept > 0) _compliantCountIsAccepted += 1;
                                        }
                                        else
                                        {
                                            _nonCompliantCount += 1;
                                            if (r.Accept > 0) _nonCompliantCountIsAccepted += 1;
                                        }
                                    }

                                    // With no accepted responses, any compliant response makes the
                                    // heading compliant; for example, one compliant and two
                                    // non-compliant responses gives compliant.
                                    if (_compliantCountIsAccepted == 0 && _nonCompliantCountIsAccepted == 0)
                                    {
                                        if (_compliantCount > 0)
                                        {
                                            m_cntCompliant++;
                                        }
                                        else
                                        {
                                            m_cntNonCompliant++;
                                        }
                                    }
                                    else
                                    {
                                        // Once any response is accepted, only accepted ones
                                        // decide: a non-compliant accepted response with a
                                        // compliant unaccepted one gives non-compliant.
                                        if (_compliantCountIsAccepted > 0)
                                        {
                                            m_cntCompliant++;
                                        }
                                        else
                                        {
                                            m_cntNonCompliant++;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                //incompleted
                                m_cntIncompleted++;
                            }
                        }
                    }
            }
        }

        #endregion

    }
}
