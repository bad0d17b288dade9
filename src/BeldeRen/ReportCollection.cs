/*
 * Reads reporting data from SQL Server into list classes: monthly commodity sales, user activity
 * logs, heading history snapshots, report definitions and test types. Each loading method opens
 * its own SqlConnection from Globals.ConnectionString, runs a command, adds one item per row to
 * m_Items and returns the new count. The BaseCollection-based lists catch exceptions, either
 * logging them through Debug.Trace or storing them in m_StatusMessage, and then return whatever
 * was read before the failure. ViewUserLog, DocumentHistory and Report keep little more than an
 * ID. Their properties call the BaseObject helpers (GetStringProperty, GetIntProperty,
 * UpdateField) with a column and table name on every access, so reading a property many times
 * repeats that work.
 */
namespace BeldeRen
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections;
	using BeldeRen.Utils;
	using BeldeRen.BaseClasses;

	/// <summary>
	/// Collection of monthly commodity sales.
	/// </summary>
	public class CommodityMonthlySaleList : BaseCollection
	{
        /// <summary>
        /// Bid result passed as the first argument to both report functions; it is set only by the
        /// constructor.
        /// </summary>
        int m_BidResult = 0 ;
        /// <summary>
        /// Start of the reporting range. It is sent to the server minus its seconds, and it is set
        /// only by the constructor.
        /// </summary>
        DateTime mFromDate;
        DateTime mEndDate;

		#region properties

		public CommodityMonthlySale this[int index] 
		{
			get 
			{
				return (CommodityMonthlySale)m_Items[index];
			}

		}
		/// <summary>
		/// Hands the lookup to BaseCollection and casts the result to the sale type.
		/// </summary>
		public CommodityMonthlySale ItemByID(int ID)
		{
			return (CommodityMonthlySale)base.ItemByID(ID);
		}

		#endregion

        /// <summary>
        /// The constructor stores the bid result and the date range before Load runs, because both
        /// Load overloads read these fields. With Preload false the list stays empty until Load is
        /// called.
        /// </summary>
        public CommodityMonthlySaleList(int iBidResult , int iUserContextID , DateTime FromDate , DateTime EndDate, bool Preload) : base(iUserContextID)
        {
            mFromDate = FromDate;
            mEndDate = EndDate;
            m_BidResult = iBidResult;
            if (Preload)
                Load();
        }
        #region methods
       // GETCOMMODITYSALEREPORT

        public int Load()
        {
            // The list is cleared first, so calling Load again replaces the items instead of
            // appending to them.
            Clear();
			SqlCommand Command_sql = new SqlCommand();
            try 
            {
                Command_sql.Connection = new SqlConnection();
                Command_sql.Connection.ConnectionString = Globals.ConnectionString ;
                Command_sql.Connection.Open();
                SqlDataReader oReader = null;
                
                // Both dates are written with the invariant culture in ISO 8601 form with a T
                // separator and the seconds forced to 00. SQL Server reads that form the same way
                // under any session language or DATEFORMAT. Rows are sorted by month offset, then
                // commodity ID, which the duplicate filters below rely on.
                Command_sql.CommandText = string.Format("SELECT * FROM DBO.GETCOMMODITYSALEREPORT({0} , CONVERT(DATETIME,'{1}'), CONVERT(DATETIME,'{2}')) order by monthoffset , commodityid", m_BidResult, mFromDate.ToString("yyyy-MM-dd'T'HH:mm':00'", System.Globalization.CultureInfo.InvariantCulture), mEndDate.ToString("yyyy-MM-dd'T'HH:mm':00'", System.Globalization.CultureInfo.InvariantCulture));
                
                      
                oReader = Command_sql.ExecuteReader();
                while (oReader.Read())
                {
                    // Columns are read by position: 0 the item ID, 1 the commodity ID, 2 the month
                    // name, 3 the total and 4 the month offset. A NULL in any of them throws, and
                    // the catch below then ends the load with only the rows read so far.
                    m_Items.Add(new CommodityMonthlySale((int)oReader.GetSqlInt32(0), oReader.GetInt32(1), oReader.GetString(2), oReader.GetDecimal(3), oReader.GetInt32(4)));
                }
                oReader.Close();
            }
            catch (Exception exp) { Debug.Trace(exp.Message);}
            finally
            {
            // Runs on success and on failure, so the connection opened above is closed either way.
            Command_sql.Connection.Close();
            Command_sql = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Keeps the first item for each MonthOffSet in the current order. After Load that is the
        /// item with the lowest commodity ID in each month. Example: (offset 5, commodity 1), (5,
        /// 2), (6, 1) leaves (5, 1) and (6, 1). The check scans the kept items for every item, so
        /// the cost grows with items times distinct months.
        /// </summary>
        public void FilterDuplicateMonths()
        {
            ArrayList NewMonths = new ArrayList();

            foreach (CommodityMonthlySale cmr in m_Items)
            {
                bool IsMonthFound = false;
                foreach (CommodityMonthlySale newcm in NewMonths)
                {
                    if (cmr.MonthOffSet == newcm.MonthOffSet)
                    {
                        IsMonthFound = true;
                        break;
                    }

                }
                if (!IsMonthFound)
                {

                    NewMonths.Add(cmr);

                }



            }

            // The old list object is emptied before m_Items is pointed at the new one, so any code
            // still holding the old list sees it empty.
            m_Items.Clear();

            m_Items = NewMonths;
        }


        /// <summary>
        /// Same pass as FilterDuplicateMonths but keyed on CommodityID. After Load's ordering, the
        /// item kept for each commodity is its one with the smallest month offset.
        /// </summary>
        public void FilterDuplicateCommmodity()
        {
            ArrayList NewMonths = new ArrayList();

            foreach (CommodityMonthlySale cmr in m_Items)
            {
                bool IsMonthFound = false;
                foreach (CommodityMonthlySale newcm in NewMonths)
                {
                    if (cmr.CommodityID == newcm.CommodityID)
                    {
                        IsMonthFound = true;
                        break;
                    }

                }
                if (!IsMonthFound)
                {

                    NewMonths.Add(cmr);

                }



            }

            m_Items.Clear();

            m_Items = NewMonths;
        }

        public int Load(string CommodityList)
        {
            Clear();
            SqlCommand Command_sql = new SqlCommand();
            try
            {
                Command_sql.Connection = new SqlConnection();
                Command_sql.Connection.ConnectionString = Globals.ConnectionString;
                Command_sql.Connection.Open();
                SqlDataReader oReader = null;

                Command_sql.CommandText = string.Format("SELECT * FROM DBO.GETCUSTOMCOMMODITYSALEREPORT(@COMMODITYLIST, {0} , CONVERT(DATETIME, '{1}'), CONVERT(DATETIME, '{2}')) order by monthoffset , commodityid", m_BidResult, mFromDate.ToString("yyyy-MM-dd'T'HH:mm':00'", System.Globalization.CultureInfo.InvariantCulture), mEndDate.ToString("yyyy-MM-dd'T'HH:mm':00'", System.Globalization.CultureInfo.InvariantCulture));
                // A null list becomes an empty string, because SqlClient does not send a parameter
                // whose Value is null.
                Command_sql.Parameters.AddWithValue("@COMMODITYLIST", CommodityList ?? string.Empty);

                oReader = Command_sql.ExecuteReader();
                while (oReader.Read())
                {
                    // Uses the same five-column positional layout as Load(), so both report
                    // functions must return their columns in that order.
                    m_Items.Add(new CommodityMonthlySale((int)oReader.GetSqlInt32(0), oReader.GetInt32(1), oReader.GetString(2), oReader.GetDecimal(3), oReader.GetInt32(4)));
                }
                oReader.Close();
            }
            catch (Exception exp) { Debug.Trace(exp.Message); }
            finally
            {
                Command_sql.Connection.Close();
                Command_sql = null;
            }

            return m_Items.Count;


        }
        #endregion


	}

    /// <summary>
    /// One row of the commodity report. The constructor fixes the four row values; CommodityName
    /// and MonthYear are worked out again on every read.
    /// </summary>
    public class CommodityMonthlySale : BaseObject
    {
        int mCommodityID;
        string mMonthName = string.Empty;
        decimal mTotal;
        int mMonthOffSet;

        /// <summary>
        /// The base object gets the row ID and an empty name.
        /// </summary>
        public CommodityMonthlySale(int iID, int CommodityID, string MonthName, decimal Total, int MonthOffSet)
            : base(iID, "")
        {
            mCommodityID = CommodityID;
            mTotal = Total;
            mMonthName = MonthName;

            mMonthOffSet = MonthOffSet;

        }

        public int CommodityID
        {
            get { return mCommodityID; }

        }

        /// <summary>
        /// Builds a new Commodity from CommodityID on every read and returns its Name.
        /// </summary>
        public string CommodityName
        {

            get
            {
                Commodity mCommodity = new Commodity(CommodityID, "");

                return mCommodity.Name;
            }
        }


        public string MonthName
        {
            get { return mMonthName; }
        }

        public decimal Total
        {
            get { return mTotal; }
        }

        public int MonthOffSet
        {

            get { return mMonthOffSet; }



        }

        /// <summary>
        /// Turns MonthOffSet into a label by asking SQL Server for DATEADD(MONTH, offset, 0), the
        /// first day of the month that lies offset months after the datetime base value 0. It is
        /// formatted as "MMM yyyy", with the month abbreviation taken from the current culture.
        /// Each read opens a new connection.
        /// </summary>
        public string MonthYear
        {
            get {
                DateTime MonthYear = DateTime.MinValue;
                SqlCommand Command_sql = new SqlCommand();
                try
                {
                    Command_sql.Connection = new SqlConnection();
                    Command_sql.Connection.ConnectionString = Globals.ConnectionString;
                    Command_sql.Connection.Open();
                    Command_sql.CommandText = string.Format("SELECT DATEADD(MONTH, {0} , 0) ", MonthOffSet);

                    // If the query or the conversion throws, MonthYear stays at DateTime.MinValue,
                    // which makes the getter return "-".
                    MonthYear = Convert.ToDateTime(Command_sql.ExecuteScalar());
                }
                catch (Exception exp) { Debug.Trace(exp.Message); }
                finally
                {
                    Command_sql.Connection.Close();
                    Command_sql = null;
                }

                 if (MonthYear != DateTime.MinValue)
                {
                    return MonthYear.ToString("MMM yyyy");
                }
                return "-";
            }

        }

    }
    /// <summary>
    /// List of user log entries filtered by user or unit, by date range and by the action flags
    /// from SetAction. Each item holds only a USER_LOG_ID.
    /// </summary>
    public class UserLogList : BaseCollection
	{
        private Application m_pApplication;
		// Action 
        private bool m_bAll		;   
        private bool m_bLogin   ;   
        private bool m_bProject ; 
        private bool m_bDoc     ; 
        private bool m_bPar     ;  
        private bool m_bGen     ; 

        /// <summary>
        /// Unit used only by Load(DateTime, DateTime). It is set only by the int constructor and is
        /// 0 otherwise.
        /// </summary>
        private int m_UnitID;

        #region properties

        public ViewUserLog this[int index] 
		{
			get 
			{
				return (ViewUserLog)m_Items[index];
			}

		}
		public ViewUserLog ItemByID(string Name)
		{
			return (ViewUserLog)base.ItemByID(Name);
		}
		public ViewUserLog ItemByID(int ID)
		{
			return (ViewUserLog)base.ItemByID(ID);
		}

		#endregion

		#region methods
        public UserLogList(Application app)
        {
            m_pApplication = app;
        }

        public UserLogList()
        {}



        public UserLogList(int iUnitID)
        {
            m_UnitID = iUnitID;
        }

        /// <summary>
        /// SetAction cannot run before this constructor, so a preloaded list always uses the empty
        /// action filter. A filtered result needs SetAction followed by another Load call.
        /// </summary>
        public UserLogList(int UserID,DateTime dFrom,DateTime dTo,bool Preload)
		{
			if(Preload)
			Load(UserID,dFrom,dTo);
		}

        /// <summary>
        /// Takes effect only on the next Load, since the flags are read when the SQL text is built.
        /// </summary>
        public void SetAction(bool bAll, bool bLogin, bool bProject, bool bDoc, bool bPar, bool bGen)
        {
            m_bAll		=bAll;   
            m_bLogin    =bLogin;   
            m_bProject	=bProject; 
            m_bDoc		=bDoc;     
            m_bPar		=bPar;     
            m_bGen		=bGen;     

        }

        /// <summary>
        /// Builds a WHERE fragment that starts with " AND", or an empty string when m_bAll is set
        /// or no flag is on. Login and generate-doc flags fill a LOG_TYPE IN list; project, doc and
        /// paragraph flags fill an ACTION_WITH IN list. When both lists exist they are joined with
        /// OR inside parentheses, so a row matching either one passes. Example: login and paragraph
        /// give " AND ( LOG_TYPE IN (login) OR  ACTION_WITH IN (paragraph))".
        /// </summary>
        private string  GetSQLStringCondition()
        {
            string SQLStr = "";
            string SQLStr1 = "";
            string SQLStr2 = "";
            if (!m_bAll)
            {
                // Each list is opened by its first flag and extended by later ones; the closing
                // parenthesis is added once, after all flags for that list.
                if (m_bLogin)
                    SQLStr1 = " LOG_TYPE IN (" + ((int)Enums.USER_LOG.USER_LOG_LOGIN).ToString();
                if (m_bGen)
                {
                    if (SQLStr1 == "")
                        SQLStr1 = " LOG_TYPE IN (" + ((int)Enums.USER_LOG.USER_LOG_GENERATE_DOC).ToString();
                    else
                        SQLStr1 += "," + ((int)Enums.USER_LOG.USER_LOG_GENERATE_DOC).ToString();
                }
                if (SQLStr1 != "")
                    SQLStr1 += ")";

                // The project flag adds two values (contract and project), and the doc flag below
                // also adds two (doc and doc case).
                if (m_bProject)
                    SQLStr2 = " ACTION_WITH IN (" + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_CONTRACT).ToString() + "," + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_PROJECT).ToString();

                if (m_bDoc)
                {
                    if (SQLStr2 == "")
                        SQLStr2 = " ACTION_WITH IN (" + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_DOC).ToString() + "," + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_DOC_CASE).ToString();
                    else
                        SQLStr2 += "," + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_DOC).ToString() + "," + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_DOC_CASE).ToString();
                }
                if (m_bPar)
                {
                    if (SQLStr2 == "")
                        SQLStr2 = " ACTION_WITH IN (" + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_PARAGRAPH).ToString();
                    else
                        SQLStr2 += "," + ((int)Enums.PARAGRAPH_ACTION_WITH.PARAGRAPH_ACTION_WITH_PARAGRAPH).ToString();
                }

                if (SQLStr2 != "")
                    SQLStr2 += ")";

                // Without the parentheses, AND would bind tighter than OR and the date clauses
                // that follow would apply only to the second list.
                if ((SQLStr1 != "") && (SQLStr2 != ""))
                {
                    SQLStr += " AND (" + SQLStr1 + " OR " + SQLStr2 + ")";
                }
                else
                {
                    if ((SQLStr1 != "") && (SQLStr2 == ""))
                        SQLStr += " AND " + SQLStr1;
                    if ((SQLStr1 == "") && (SQLStr2 != ""))
                        SQLStr += " AND " + SQLStr2;
                }

            }
            return SQLStr;
        }

        /// <summary>
        /// A nonzero ID selects that user's rows; ID 0 selects every row whose USER_ID is not 0.
        /// Rows must lie strictly after midnight at the start of dFrom's day and strictly before
        /// 23:59:59 of dTo's day. The time parts of both arguments are ignored, and rows at exactly
        /// those two instants are left out.
        /// </summary>
        public int Load(int ID,DateTime dFrom,DateTime dTo)
		{
			Clear();
			SqlCommand Command_sql = new SqlCommand();
			try 
			{
				Command_sql.Connection			= new SqlConnection(); 
				Command_sql.Connection.ConnectionString = Globals.ConnectionString;
				Command_sql.Connection.Open();
				SqlDataReader oReader;

				if(ID!=0) {
                    // The condition fragment is pasted into the format string before formatting.
                    // Date parts are written unpadded in year-month-day order and converted with
                    // style 102, so the order does not depend on culture.
                    Command_sql.CommandText = string.Format("SELECT TOP 100 PERCENT USER_LOG_ID FROM USER_LOG WHERE USER_ID = {0} "+GetSQLStringCondition()+
                    " AND LOGTIME < CONVERT(datetime,'{1}-{2}-{3} 23:59:59', 102) and LOGTIME > CONVERT(datetime,'{4}-{5}-{6} 00:00:00', 102) ",
                       ID.ToString(), dTo.Year,dTo.Month,dTo.Day,dFrom.Year,dFrom.Month,dFrom.Day);
                }
				else {
                    Command_sql.CommandText = string.Format("SELECT TOP 100 PERCENT USER_LOG_ID FROM USER_LOG WHERE USER_ID <> {0} " + GetSQLStringCondition() +
                    " AND LOGTIME < CONVERT(datetime,'{1}-{2}-{3} 23:59:59', 102) and LOGTIME > CONVERT(datetime,'{4}-{5}-{6} 00:00:00', 102) ",
                            ID.ToString(), dTo.Year, dTo.Month, dTo.Day, dFrom.Year, dFrom.Month, dFrom.Day);
                
				}
				oReader = Command_sql.ExecuteReader();
				while (oReader.Read())
				{
					// Only the ID is read here; every other field is fetched by ViewUserLog when
					// its property is read.
					m_Items.Add(new ViewUserLog((int)oReader.GetSqlInt32(0)," "));
				}
				oReader.Close();
			}
			catch(Exception exp) {Debug.Trace(exp.Message);}
			finally 
			{
				Command_sql.Connection.Close();
				Command_sql = null;
			}
			return m_Items.Count;
		
		}

        /// <summary>
        /// Selects log rows of users whose [USER].UNIT_ID equals m_UnitID, with the same action
        /// filter and date bounds as the other Load.
        /// </summary>
        public int Load(DateTime dFrom, DateTime dTo)
        {
            Clear();
            SqlCommand Command_sql = new SqlCommand();
            try
            {
                Command_sql.Connection = new SqlConnection();
                Command_sql.Connection.ConnectionString = Globals.ConnectionString;
                Command_sql.Connection.Open();
                System.Text.StringBuilder builder = new System.Text.StringBuilder() ;
                builder.Append("SELECT TOP 100 PERCENT USER_LOG_ID FROM USER_LOG INNER JOIN [USER] ON  ") ;
                builder.AppendFormat("USER_LOG.USER_ID = [USER].USER_ID AND [USER].UNIT_ID = {0} {1}", m_UnitID , GetSQLStringCondition()) ;
                // The date placeholders are numbered from 1, so the leading 0 argument is never
                // used. It keeps the same indices as the strings in the other Load.
                builder.AppendFormat(" AND LOGTIME < CONVERT(datetime,'{1}-{2}-{3} 23:59:59', 102) and LOGTIME > CONVERT(datetime,'{4}-{5}-{6} 00:00:00', 102) ", 
                    0, dTo.Year, dTo.Month, dTo.Day, dFrom.Year, dFrom.Month, dFrom.Day);
                Command_sql.CommandText = builder.ToString() ;
                SqlDataReader oReader = Command_sql.ExecuteReader();
                while (oReader.Read())
                {
                    m_Items.Add(new ViewUserLog((int)oReader.GetSqlInt32(0), " "));
                }
                oReader.Close();
            }
            catch (Exception exp) { Debug.Trace(exp.Message); }
            finally
            {
                Command_sql.Connection.Close();
                Command_sql = null;
            }
            return m_Items.Count;

        }
		#endregion

    }
    /// <summary>
    /// A single user log entry.
    /// </summary>
    public class ViewUserLog : BaseObject
    {

        /// <summary>
        /// Every property below reads its column again from the USER_LOG row with this ID on each
        /// access.
        /// </summary>
        public ViewUserLog(int ID, string NAME)
            : base(ID, NAME)
        { }

        public string Description
        {
            get
            {
                return GetStringProperty("DESCRIPTION", "USER_LOG");
            }
        }

        public int ProjectID
        {
            get
            {
                return GetIntProperty("PROJECT_ID", "USER_LOG");
            }
        }
        /// <summary>
        /// Returns "-" when the log row has no positive PROJECT_ID; otherwise returns the name from
        /// a new Project. ProjectID is read twice.
        /// </summary>
        public string ProjectName
        {
            get
            {
                if (ProjectID > 0)
                {
                    Project p = new Project(ProjectID, "");
                    return p.Name;
                }
                return "-";
            }
        }
        /// <summary>
        /// First reads DOCUMENT_ID from the HEADING row given by this log's HEADING_ID. If that
        /// gives 0, it falls back to a new Heading object's DocumentID.
        /// </summary>
        public int DocumentID
        {
            get
            {
                int DocID = GetIntProperty("DOCUMENT_ID", "HEADING", HeadingID);
                if (DocID == 0)
                {
                    Heading h = new Heading(HeadingID, "");
                    DocID = h.DocumentID;
                }
                return DocID;
            }
        }
        /// <summary>
        /// Returns "-" unless DocumentID is positive. The Document is built with this object's
        /// m_UserContextID.
        /// </summary>
        public string DocumentName
        {
            get
            {
                if (DocumentID > 0)
                {
                    Document d = new Document(DocumentID, m_UserContextID);
                    return d.Name;
                }
                return "-";
            }
        }
        public int HeadingID
        {
            get
            {
                return GetIntProperty("HEADING_ID", "USER_LOG");
            }
        }
        /// <summary>
        /// Reads HEADING_ID directly into a local that shadows the HeadingID property; "-" is
        /// returned when it is not positive.
        /// </summary>
        public string HeadingName
        {
            get
            {
                int HeadingID = GetIntProperty("HEADING_ID", "USER_LOG");
                if (HeadingID > 0)
                {
                    Heading h = new Heading(HeadingID, "");
                    return h.Name;
                }
                return "-";
            }
        }
        public int ParagraphID
        {
            get
            {
                return GetIntProperty("PARAGRAPH_ID", "USER_LOG");
            }
        }
        /// <summary>
        /// Returns an empty string, not "-", when there is no positive paragraph ID. If the log row
        /// has no heading, or its project is a master project, the group, type and paragraph names
        /// are combined. Otherwise only the paragraph name is returned.
        /// </summary>
        public string ParagraphName
        {
            get
            {
                if (ParagraphID > 0)
                {
                    string ParagraphName = string.Empty;
                    Paragraph p = new Paragraph(ParagraphID, "");

                    // The Project is built even when ProjectID is 0; isMaster is only checked when
                    // HeadingID is not 0.
                    Project pProject = new Project(ProjectID, "");

                    if (HeadingID == 0 || pProject.isMaster)
                    {

                        ParagraphType pt = new ParagraphType(p.TypeID, "");
                        ParagraphGroup pg = new ParagraphGroup(pt.GroupID, m_UserContextID);


                        // The result is HTML: the <br/> tags put group, type and paragraph on
                        // separate lines when rendered, and the embedded newline and spaces
                        // collapse in the browser.
                        ParagraphName = string.Format("Group: {0}<br/>\r\n                                                    Type: {1}<br/>\r\n                                                    Paragraph: {2}", pg.Name, pt.Name, p.Name);

                        return ParagraphName;
                    }


                    return p.Name;
                }
                return "";
            }
        }

        public int UserID
        {
            get
            {
                return GetIntProperty("USER_ID", "USER_LOG");
            }
        }
        public string FullName
        {
            get
            {
                // First and last name come from the USER row given by this log's USER_ID. If both
                // are empty, the result is a single space.
                return GetStringProperty("FIRSTNAME", "USER", UserID) + " " + GetStringProperty("LASTNAME", "USER", UserID);
            }
        }
        public string HostNameIP
        {
            get
            {
                // Joined as "name/ip"; an empty part still leaves the slash.
                string HostName = GetStringProperty("HOST_NAME", "USER_LOG");
                string HostIP = GetStringProperty("HOST_IP", "USER_LOG");
                return HostName + "/" + HostIP;
            }
        }
        /// <summary>
        /// Maps LOG_TYPE to a localized label through Globals.GetBasePageString using fixed
        /// resource keys. Types not listed here, including 0, give an empty string.
        /// </summary>
        public string LogTypeName
        {
            get
            {
                int LogType = GetIntProperty("LOG_TYPE", "USER_LOG");
                switch (LogType)
                {

                    case (int)Enums.USER_LOG.USER_LOG_LOGIN:
                        return Globals.GetBasePageString("Login");
                    case (int)Enums.USER_LOG.USER_LOG_VIEW:
                        return Globals.GetBasePageString("View");
                    case (int)Enums.USER_LOG.USER_LOG_INSERT:
                        return Globals.GetBasePageString("Add");
                    case (int)Enums.USER_LOG.USER_LOG_UPDATE:
                        return Globals.GetBasePageString("Edit");
                    case (int)Enums.USER_LOG.USER_LOG_DELETE:
                        return Globals.GetBasePageString("Delete");
                    case (int)Enums.USER_LOG.USER_LOG_GENERATE_DOC:
                        return Globals.GetBasePageString("GenerateDoc");
                    case (int)Enums.USER_LOG.USER_LOG_LOGOUT:
                        return Globals.GetBasePageString("Logout");
                }
                return "";
            }

        }
        /// <summary>
        /// Reads the LOGTIME column of this log row.
        /// </summary>
        public DateTime LoginDate
        {
            get
            {
                return GetDateProperty("LOGTIME", "USER_LOG");
            }
        }
    }
    /// <summary>
    /// Summary description for TestTypeList.
    /// </summary>
    public class TestTypeList : System.Collections.ArrayList
    {

        #region Constructors

        /// <summary>
        /// Unlike the BaseCollection lists, this one derives from ArrayList and fills itself in the
        /// constructor with every test type except FUNCTIONAL, sorted by ID. There is no catch
        /// here, so errors from opening or reading propagate to whoever constructs the list.
        /// </summary>
        public TestTypeList():base()
        {
            SqlCommand Command_sql = new SqlCommand();
            Command_sql.Connection = new SqlConnection(Globals.ConnectionString);
            Command_sql.CommandText = "SELECT TEST_TYPE_ID, TEST_TYPE_NAME FROM TEST_TYPE WHERE TEST_TYPE_ID <> " + ((int)Enums.TEST_TYPE.FUNCTIONAL).ToString() + " ORDER BY TEST_TYPE_ID ASC";
            Command_sql.Connection.Open();
            
            SqlDataReader dr = Command_sql.ExecuteReader();
            while (dr.Read())
            {
                // Column 0 is read as the ID and column 1 as the name; a NULL in either throws.
                Add(new TestType(dr.GetInt32(0),dr.GetString(1)));
            }
            dr.Close();
            Command_sql.Connection.Close();
            Command_sql.Dispose();
        }

        #endregion

    }

    /// <summary>
    /// Summary description for TestType.
    /// </summary>
    public class TestType
    {
        #region Members

        private int m_ID;
        private string m_Name;

        #endregion

        #region Constructors

        public TestType(int iID,string strName)
        {
            m_ID = iID;
            m_Name = strName;

        }
        #endregion

        #region Properties
        public int ID
        {
            get	{return m_ID;}
        }
        public string Name
        {
            get { return m_Name; }
        }
        #endregion

        
    }

    /// <summary>
    /// Summary description for InspectionHistoryList.
    /// </summary>
    public class InspectionHistoryList : BeldeRen.BaseClasses.BaseCollection
    {

        public InspectionHistoryList()
        {
        }
    }

    /// <summary>
    /// Summary description for InspectionHistory.
    /// </summary>
    public class InspectionHistory:BaseObject
    {
        public InspectionHistory(int iID,string name)
            :base(iID,name)
        {
        
        }
	}

    /// <summary>
	/// Summary description for DocumentHistories.
	/// </summary>
	public class DocumentHistories:BaseCollection
	{
        #region Members

        /// <summary>
        /// Heading whose history is listed. It is set by Load and is also the heading that Add
        /// copies, so Load must run before Add; it is 0 until then.
        /// </summary>
        private int m_HeadingID          = 0   ;// RO

        #endregion

        #region Properties


        public DocumentHistory this[int index]
        {
            get
            {
                return (DocumentHistory)m_Items[index];
            }
        }
        public DocumentHistory ItemByID(string Name)
        {
            return (DocumentHistory)base.ItemByID(Name);
        }
        public DocumentHistory ItemByID(int ID)
        {
            return (DocumentHistory)base.ItemByID(ID);
        }


        #endregion

        #region Constructors


        public DocumentHistories():base()
        {}


        #endregion

        #region Methods

        /// <summary>
        /// Copies the current HEADING row for m_HeadingID into HEADING_HISTORY with INSERT ...
        /// SELECT, then reads the new key and appends a DocumentHistory for it. The returned item
        /// is the last one in the list. After a failure that is an item from the earlier Load, or
        /// null when the list is empty.
        /// </summary>
        public DocumentHistory Add()
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            // Open is outside the try, so a connection failure propagates to the caller instead of
            // going into m_StatusMessage.
            cmd.Connection = cn; cn.Open();
            try
            {
                cmd.CommandText =
                        string.Format("INSERT INTO HEADING_HISTORY (HEADING_ID, VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, " +
                        "PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, " +
                        "REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, " +
                        "VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID)SELECT HEADING_ID, VERSION_ID, NAME, DESCRIPTION, " +
                        "SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, " +
                        "HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, " +
                        "DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ," +
                        "DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID " +
                        "FROM HEADING WHERE HEADING_ID = {0} ",m_HeadingID);
                cmd.ExecuteNonQuery();
                // now read the identity of the just inserted objecte !
                cmd.CommandText =
                    "SELECT @@IDENTITY AS MAXVAL";
                // @@IDENTITY is scoped to the session, which is why it is read on the same open
                // connection right after the insert.
                int ID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                m_Items.Add(new DocumentHistory(ID,"",this));  
            }
            catch(Exception exp) {m_StatusMessage = cmd.CommandText + " " + exp.Message;}

            cn.Close();
            cmd = null;
            cn = null;
            if (m_Items.Count > 0)
            return (DocumentHistory)m_Items[m_Items.Count-1];
            else
                return null ;
        }
        /// <summary>
        /// Deletes one history row by its own ID. When exactly one row is affected, the in-memory
        /// list is cleared rather than reloaded, so callers must call Load again to see the
        /// remaining rows. Any other count sets a localized status message that ends with the ID.
        /// </summary>
        public void Remove(int iHeadingHistoryID)
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn; 
            cn.Open();
            try
            {
                cmd.CommandText =
                    "DELETE FROM HEADING_HISTORY WHERE(HEADING_HISTORY_ID = " + iHeadingHistoryID.ToString() + ")";

                int res = cmd.ExecuteNonQuery();
                if (res == 1)
                {
                    Clear();
                }
                else
                {
                    m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iHeadingHistoryID;
                }
            }
            catch(Exception exp) {m_StatusMessage = cmd.CommandText + " " + exp.Message;}
            cn.Close();
            cmd = null;
            cn = null;
        }

        /// <summary>
        /// Stores HeadingID before querying so that a later Add snapshots the same heading. Errors
        /// go to m_StatusMessage, prefixed with the SQL text.
        /// </summary>
        public int Load(int HeadingID)
        {
            Clear();
            m_HeadingID = HeadingID;
            // Load the DocumentHistory 

            SqlCommand Command_sql = new SqlCommand();
            try 
            {
                Command_sql.Connection			= new SqlConnection(); 
                Command_sql.Connection.ConnectionString = Globals.ConnectionString;
                Command_sql.Connection.Open();

                Command_sql.CommandText = "SELECT TOP 100 PERCENT HEADING_HISTORY_ID, NAME FROM HEADING_HISTORY WHERE HEADING_ID="+m_HeadingID;


                SqlDataReader oReader = Command_sql.ExecuteReader();
                while (oReader.Read())
                {
                    // Each item gets this collection as its owner.
                    m_Items.Add(new DocumentHistory((int)oReader.GetSqlInt32(0),oReader.GetString(1),this));
                }
                oReader.Close();
            }
            catch(Exception exp) { m_StatusMessage = Command_sql.CommandText + " " + exp.Message;}
            finally
            {
                Command_sql.Connection.Close();
                Command_sql = null;
            }
            return m_Items.Count;
        }
        #endregion

    }

        /// <summary>
        /// Summary description for DocumentHistory.
        /// </summary>
        public class DocumentHistory : BaseObject
        {
            #region Members
            /// <summary>
            /// Owning collection, set by the constructor.
            /// </summary>
            internal DocumentHistories m_pDocumentHistories;
            #endregion

            #region Constructors

            public DocumentHistory(int ID, string Name, DocumentHistories pDocumentHistories)
                : base(ID, Name)
            {
                m_pDocumentHistories = pDocumentHistories;
            }
            #endregion

            #region Properties
            /// <summary>
            /// Getter and setter both go to the NAME column of this object's HEADING_HISTORY row
            /// through the BaseObject helpers.
            /// </summary>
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

            

            public int TypeID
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
            /// <summary>
            /// Reads HEADING_TYPE_ID from this history row, then looks up the NAME of that
            /// HEADING_TYPE row.
            /// </summary>
            public string Type
            {
                get
                {
                    return GetStringProperty("NAME", "HEADING_TYPE", GetIntProperty("HEADING_TYPE_ID", "HEADING_HISTORY"));
                }

            }
            



            #endregion
        }

        /// <summary>
        /// List of report definitions read from the REPORT table, with insert and delete that work
        /// on the table directly.
        /// </summary>
        public class Reports : BaseCollection
        {

            #region properties

            public Report this[int index]
            {
                get
                {
                    return (Report)m_Items[index];
                }

            }
            public Report ItemByID(string Name)
            {
                return (Report)base.ItemByID(Name);
            }
            public Report ItemByID(int ID)
            {
                return (Report)base.ItemByID(ID);
            }

            #endregion

            #region methods
            public Reports()
            { }

            public Reports(bool Preload)
            {
                if (Preload)
                    Load();
            }

            /// <summary>
            /// There is no ORDER BY, so items come in whatever order the server returns.
            /// </summary>
            public int Load()
            {
                Clear();
                SqlCommand Command_sql = new SqlCommand();
                try
                {
                    Command_sql.Connection = new SqlConnection();
                    Command_sql.Connection.ConnectionString = Globals.ConnectionString;
                    Command_sql.Connection.Open();
                    Command_sql.CommandText = "SELECT TOP 100 PERCENT REPORT_ID, NAME FROM REPORT";
                    SqlDataReader oReader = Command_sql.ExecuteReader();
                    while (oReader.Read())
                    {
                        m_Items.Add(new Report((int)oReader.GetSqlInt32(0), oReader.GetString(1)));
                    }
                    oReader.Close();
                }
                catch (Exception exp) { Debug.Trace(exp.Message); }
                finally
                {
                    Command_sql.Connection.Close();
                    Command_sql = null;
                }
                return m_Items.Count;
            }
            public Report Add()
            {

                SqlConnection cn = new SqlConnection();
                cn.ConnectionString = Globals.ConnectionString;
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn; cn.Open();
                try
                {
                    cmd.CommandText = "INSERT INTO Report (NAME) VALUES('A NEW Report')";
                    cmd.ExecuteNonQuery();
                    // now read the identity of the just inserted objecte !
                    cmd.CommandText =
                        "SELECT @@IDENTITY AS MAXVAL";
                    int newID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    m_Items.Add(new Report(newID, "A NEW Report"));
                }
                catch (Exception exp) { m_StatusMessage = exp.Message + ": " + cmd.CommandText; }
                cn.Close();
                cmd = null;
                cn = null;
                if (m_Items.Count > 0)
                    return (Report)m_Items[m_Items.Count - 1];
                else return null;
            }

            /// <summary>
            /// On exactly one deleted row the whole list is cleared; otherwise the status message
            /// is taken from the "BasePage" global resources through HttpContext.
            /// </summary>
            public void Remove(int iID)
            {
                SqlConnection cn = new SqlConnection();
                cn.ConnectionString = Globals.ConnectionString;
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn; cn.Open();
                try
                {
                    cmd.CommandText = "DELETE FROM Report WHERE(Report_ID = " + iID.ToString() + ")";
                    int res = cmd.ExecuteNonQuery();
                    if (res == 1)
                    {
                        Clear();
                    }
                    else
                    {
                        m_StatusMessage = System.Web.HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                    }
                }
                catch (Exception exp) { m_StatusMessage = exp.Message + ": " + cmd.CommandText; }
                cn.Close();
                cmd = null;
                cn = null;
            }




            #endregion





        }

        /// <summary>
        /// A report definition.
        /// </summary>
        public class Report : BaseObject
        {
            #region Constructors

            public Report(int iID, string Name)
                : base(iID, Name) { }
            #endregion

            #region Properties
            /// <summary>
            /// Name and Path read and write the REPORT row with this ID through the BaseObject
            /// helpers.
            /// </summary>
            public string Name
            {
                get { return GetStringProperty("NAME", "REPORT"); }
                set
                {
                    UpdateField("NAME", "REPORT", value);
                }
            }
            public string Path
            {
                get { return GetStringProperty("PATH", "REPORT"); }
                set
                {
                    UpdateField("PATH", "REPORT", value);
                }
            }
            #endregion




        }
    }
