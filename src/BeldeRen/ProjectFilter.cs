/*
 * Builds a SQL fragment that filters PROJECT rows from the settings held in its properties. Each
 * *SQL property returns either "" or a condition starting with " AND ", and FilterSQL joins them
 * all, so the result must follow an existing WHERE condition. The date properties share
 * GetDateFilter, where DateTime.MinValue means unset. BusinessUnitSQL and StatusSQL add a
 * condition even when their setting is 0. With UnitID 0, BusinessUnitSQL reads the user's unit
 * tree from the database.
 */
using System;
using System.Text;

namespace BeldeRen
{
    public class ProjectFilter
    {
        /// <summary>
        /// These defaults add no filter: an empty search and MinValue dates. Each range defaults to
        /// "=", which matches a whole day.
        /// </summary>
        private string m_SearchString = "";
        private DateTime m_PublicationDate = DateTime.MinValue;
        private DateTime m_PublicationDateTo = DateTime.MinValue;
        private string m_PublicationDateRange = "=";
        private DateTime m_CloseDate = DateTime.MinValue;
        private DateTime m_CloseDateTo = DateTime.MinValue;
        private string m_CloseDateRange = "=";
        private DateTime m_SubmitByDate = DateTime.MinValue;
        private DateTime m_SubmitByDateTo = DateTime.MinValue;
        private string m_SubmitByDateRange = "=";
        private DateTime m_DateSubmitted = DateTime.MinValue;
        private DateTime m_DateSubmittedTo = DateTime.MinValue;
        private string m_DateSubmittedRange = "=";
        private DateTime m_ResultByDate = DateTime.MinValue;
        private DateTime m_ResultByDateTo = DateTime.MinValue;
        private string m_ResultByDateRange = "=";
        private DateTime m_ResultDate = DateTime.MinValue;
        private DateTime m_ResultDateTo = DateTime.MinValue;
        private string m_ResultDateRange = "=";
        private BidResult m_BidResult = default(BidResult);
        private int m_UnitID = 0;
        private int m_CustomerID = 0;
        private int m_PhaseID = 0;
        private int m_StatusID = 0;
        /// <summary>
        /// This is only used to find the user's units when UnitID is 0.
        /// </summary>
        private int m_UserID = 0;
        
        public ProjectFilter(int iUserID)
        {
            m_UserID = iUserID;
        }

        public string FilterSQL
        {
            get
            {
                // Every fragment is joined with AND, so their order does not change which projects
                // match.
                StringBuilder filter = new StringBuilder();
                filter.Append(SearchStringSQL);
                filter.Append(BidResultSQL);
                filter.Append(BusinessUnitSQL);
                filter.Append(CloseDateSQL);
                filter.Append(CustomerSQL);
                filter.Append(PhaseSQL);
                filter.Append(PublicationDateSQL);
                filter.Append(ResultByDateSQL);
                filter.Append(ResultDateSQL);
                filter.Append(StatusSQL);
                filter.Append(SubmitByDateSQL);
                filter.Append(SubmittedDateSQL);
                return filter.ToString();
            }
        }

        /// <summary>
        /// Returns "" when dtStart is unset. "&gt;&lt;" matches from the start day's midnight to
        /// the end day's midnight inclusive, and gives "" when dtEnd is unset. "=" matches the
        /// whole start day. Any operator IsComparisonOperator accepts is applied to the start day's
        /// midnight. Any other range gives "".
        /// </summary>
        private string GetDateFilter(string Field, DateTime dtStart, string compare, DateTime dtEnd)
        {
            if (dtStart == DateTime.MinValue) { return ""; }
            string retval = "";
            if (compare == "><")
            {
                if (dtEnd != DateTime.MinValue)
                {
                    // Style 120 reads yyyy-mm-dd text, and the :00 formats pad the month and day
                    // to two digits, so month 3, day 7 becomes -03-07.
                    retval = string.Format(" AND ((PROJECT.{0} >= CONVERT(datetime,'{1}-{2:00}-{3:00}',120)) AND (PROJECT.{0} <= CONVERT(datetime,'{4}-{5:00}-{6:00}',120))) ",
                        Field, dtStart.Year, dtStart.Month, dtStart.Day, dtEnd.Year, dtEnd.Month, dtEnd.Day);
                }
            }
            else if (compare == "=")
            {
                // For a start day D this matches D 00:00 up to, but not including, D+1 00:00, so
                // times within the day still match.
                retval = string.Format(" AND ((PROJECT.{0} >= CONVERT(datetime,'{1}-{2:00}-{3:00}',120)) AND (PROJECT.{0} < DATEADD(day, 1, CONVERT(datetime,'{1}-{2:00}-{3:00}',120))))", Field, dtStart.Year, dtStart.Month, dtStart.Day);
            }
            else if (IsComparisonOperator(compare))
            {
                retval = string.Format(" AND (PROJECT.{0} {1} CONVERT(datetime,'{2}-{3:00}-{4:00}',120)) ", Field, compare, dtStart.Year, dtStart.Month, dtStart.Day);
            }
            return retval;
        }

        /// <summary>
        /// Only these exact operator strings are placed into the SQL text, and any other value
        /// makes GetDateFilter return "".
        /// </summary>
        private static bool IsComparisonOperator(string compare)
        {
            switch (compare)
            {
                case "<":
                case ">":
                case "<=":
                case ">=":
                case "<>":
                case "!=":
                    return true;
                default:
                    return false;
            }
        }

        public string PublicationDateSQL
        {
            get
            {
                // The publication date is compared with PUBLICATION_FROM, while CloseDateSQL below
                // uses PUBLICATION_TO.
                return GetDateFilter("PUBLICATION_FROM", PublicationDate, PublicationDateRange, PublicationDateTo);
            }
        }

        public string CloseDateSQL
        {
            get
            {
                return GetDateFilter("PUBLICATION_TO", CloseDate, CloseDateRange, CloseDateTo);
            }
        }

        public string SubmitByDateSQL
        {
            get
            {
                return GetDateFilter("SUBMIT_BY_DATE", SubmitByDate, SubmitByDateRange, SubmitByDateTo);
            }
        }

        public string SubmittedDateSQL
        {
            get
            {
                return GetDateFilter("SUBMITTED_ON_DATE", DateSubmitted, DateSubmittedRange, DateSubmittedTo);
            }
        }

        public string ResultByDateSQL
        {
            get
            {
                return GetDateFilter("DECISION_BY", ResultByDate, ResultByDateRange, ResultByDateTo);
            }
        }

        public string ResultDateSQL
        {
            get
            {
                return GetDateFilter("BID_RESULT_DATE", ResultDate, ResultDateRange, ResultDateTo);
            }
        }

        public string SearchStringSQL
        {
            get
            {
                if (SearchString.Length != 0)
                {
                    StringBuilder oSB = new StringBuilder();
                    // Splitting on spaces with empty entries removed means a string of only spaces
                    // gives no words and an empty fragment. Example: "red box" gives " AND
                    // (PROJECT.NAME LIKE '%red%'  OR PROJECT.NAME LIKE '%box%' ) ", so a name
                    // containing any one word matches.
                    string[] word = SearchString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    int iCage = 0;
                    for (int i = 0; i < word.Length; i++)
                    {
                        if (iCage == 0)
                        {
                            // Single quotes are doubled so a word like O'Neil stays inside its SQL
                            // string literal.
                            oSB.AppendFormat(" AND (PROJECT.NAME LIKE '%{0}%' ", word[i].Replace("'", "''"));

                        }
                        else
                        {
                            oSB.AppendFormat(" OR PROJECT.NAME LIKE '%{0}%' ", word[i].Replace("'", "''"));
                        }
                        iCage++;
                    }
                    // The bracket opened for the first word is closed here; with no words, none
                    // was opened and nothing is added.
                    if (iCage != 0)
                    {
                        oSB.Append(") ");
                    }

                    return oSB.ToString();
                }
                return "";
            }
        }

        public string BidResultSQL
        {
            get
            {
                if (this.BidResult == BidResult.All) { return ""; };
                // ISNULL turns a NULL BID_RESULT into 0, so those rows match the enum member whose
                // value is 0.
                return string.Format(" AND ISNULL(BID_RESULT, 0) = {0} ", (int)this.BidResult);
            }
        }

        public string CustomerSQL
        {
            get
            {
                if (this.CustomerID == 0) { return ""; };
                // The customer is matched against PROJECT.VENDOR_UNIT_ID.
                return string.Format(" AND PROJECT.VENDOR_UNIT_ID = {0} ", this.CustomerID);
            }
        }

        public string BusinessUnitSQL
        {
            get
            {
                // With no unit chosen, results are still limited to projects linked to the user's
                // unit or to any descendant of the same unit type. If that lookup fails, the list
                // is just "0".
                if (this.UnitID == 0) { return string.Format(" AND PROJECT.PROJECT_ID IN (SELECT PROJECT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID IN ({0}))", GetUnits(this.m_UserID)); }
                return string.Format(" AND PROJECT.PROJECT_ID IN (SELECT PROJECT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID = {0}) ", this.UnitID);
            }
        }

        public string PhaseSQL
        {
            get
            {
                if (this.PhaseID == 0) { return ""; };
                return string.Format(" AND PROJECT.APPROVAL_STATUS_ID = {0} ", this.PhaseID);
            }
        }

        public string StatusSQL
        {
            get
            {
                // A StatusID of 0 excludes status 3, 1 matches status 1 or 2, and any other value
                // matches exactly.
                if (this.StatusID == 0)
                {
                    return " AND PROJECT.PROJECT_STATUS_ID <> 3";
                }
                else
                {
                    if (this.StatusID == 1)
                    {
                        return " AND PROJECT.PROJECT_STATUS_ID IN (1,2) ";
                    }
                    else
                    {
                        return string.Format(" AND PROJECT.PROJECT_STATUS_ID = {0} ", this.StatusID);
                    }
                }
            }
        }

        public string SearchString
        {
            get { return m_SearchString; }
            set { m_SearchString = value; }
        }

        public DateTime PublicationDate
        {
            get { return m_PublicationDate; }
            set { m_PublicationDate = value; }
        }

        public DateTime PublicationDateTo
        {
            get { return m_PublicationDateTo; }
            set { m_PublicationDateTo = value; }
        }

        /// <summary>
        /// The range strings take "=", "&gt;&lt;" for between, or one of the operators
        /// IsComparisonOperator accepts.
        /// </summary>
        public string PublicationDateRange
        {
            get { return m_PublicationDateRange; }
            set { m_PublicationDateRange = value; }
        }

        public DateTime CloseDate
        {
            get { return m_CloseDate; }
            set { m_CloseDate = value; }
        }

        public DateTime CloseDateTo
        {
            get { return m_CloseDateTo; }
            set { m_CloseDateTo = value; }
        }

        public string CloseDateRange
        {
            get { return m_CloseDateRange; }
            set { m_CloseDateRange = value; }
        }
        
        public DateTime SubmitByDate
        {
            get { return m_SubmitByDate; }
            set { m_SubmitByDate = value; }
        }

        public DateTime SubmitByDateTo
        {
            get { return m_SubmitByDateTo; }
            set { m_SubmitByDateTo = value; }
        }

        public string SubmitByDateRange
        {
            get { return m_SubmitByDateRange; }
            set { m_SubmitByDateRange = value; }
        }
        
        public DateTime DateSubmitted
        {
            get { return m_DateSubmitted; }
            set { m_DateSubmitted = value; }
        }

        public DateTime DateSubmittedTo
        {
            get { return m_DateSubmittedTo; }
            set { m_DateSubmittedTo = value; }
        }

        public string DateSubmittedRange
        {
            get { return m_DateSubmittedRange; }
            set { m_DateSubmittedRange = value; }
        }

        public DateTime ResultByDate
        {
            get { return m_ResultByDate; }
            set { m_ResultByDate = value; }
        }

        public DateTime ResultByDateTo
        {
            get { return m_ResultByDateTo; }
            set { m_ResultByDateTo = value; }
        }

        public string ResultByDateRange
        {
            get { return m_ResultByDateRange; }
            set { m_ResultByDateRange = value; }
        }
        
        public DateTime ResultDate
        {
            get { return m_ResultDate; }
            set { m_ResultDate = value; }
        }

        public DateTime ResultDateTo
        {
            get { return m_ResultDateTo; }
            set { m_ResultDateTo = value; }
        }

        public string ResultDateRange
        {
            get { return m_ResultDateRange; }
            set { m_ResultDateRange = value; }
        }

        public BidResult BidResult
        {
            get { return m_BidResult; }
            set { m_BidResult = value; }
        }

        public int UnitID
        {
            get { return m_UnitID; }
            set { m_UnitID = value; }
        }

        public int CustomerID
        {
            get { return m_CustomerID; }
            set { m_CustomerID = value; }
        }

        public int PhaseID
        {
            get { return m_PhaseID; }
            set { m_PhaseID = value; }
        }

        public int StatusID
        {
            get { return m_StatusID; }
            set { m_StatusID = value; }
        }

        /// <summary>
        /// Reads the user's UNIT_ID, loads all units that share that unit's type, and walks down
        /// from it. A missing user converts to unit 0. Any error is swallowed and "0" is returned.
        /// A typical result is "0,5,7,9".
        /// </summary>
        private string GetUnits(int iUserID)
        {
            System.Data.SqlClient.SqlConnection oConn = new System.Data.SqlClient.SqlConnection(Utils.Globals.ConnectionString);
            System.Data.SqlClient.SqlCommand SQLCmd = new System.Data.SqlClient.SqlCommand();
            SQLCmd.Connection = oConn;
            oConn.Open();
            string retVal = "0";
            try
            {
                SQLCmd.CommandText = string.Format("SELECT UNIT_ID FROM [USER] WHERE USER_ID = {0}", iUserID);
                int iUnitID = Convert.ToInt32(SQLCmd.ExecuteScalar());
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter SQLAdp = new System.Data.SqlClient.SqlDataAdapter();
                // Only units of the same type as the user's unit are loaded, so a child unit of a
                // different type, and everything below it, is left out.
                SQLCmd.CommandText = string.Format("SELECT UNIT_ID, PARENT_UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = (SELECT UNIT_TYPE_ID FROM UNIT WHERE UNIT_ID = {0})", iUnitID);
                SQLAdp.SelectCommand = SQLCmd;
                SQLAdp.Fill(ds, "Units");
                StringBuilder units = new StringBuilder();
                units.Append("0");
                retVal = this.getChildUnits(iUnitID, ref ds, ref units);
            }
            catch
            {
            }
            finally 
            {
                oConn.Close();
                oConn.Dispose();
            }
            return retVal;
        }

        /// <summary>
        /// Walks the tree depth first: it appends ",id" for iStartUnit and then recurses into every
        /// loaded row whose PARENT_UNIT_ID equals it. Example: 5 with children 7 and 9 appends
        /// ",5,7,9" to the leading "0". It returns everything in sb so far.
        /// </summary>
        private string getChildUnits(int iStartUnit, ref System.Data.DataSet ds, ref StringBuilder sb)
        {
            sb.AppendFormat(",{0}", iStartUnit);
            //add child business units 
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                if ((int)dr[1] == iStartUnit)
                {
                    getChildUnits((int)dr[0], ref ds, ref sb);
                }
            }
            return sb.ToString();
        }

    }
   
}
