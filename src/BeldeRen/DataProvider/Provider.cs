using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen.DataProvider
{
    /// <summary>
    /// Reads the lists the pages bind into Data (instance loaders) or into a new DataSet (static
    /// Get* methods). The tender columns are those of Projects.LoadTendersByUser plus the project
    /// options the tender page shows. Whole lists are loaded: the grids page them themselves and
    /// show the total from Count, so pageSize and pageIndex do not cut the list.
    /// </summary>
    public class Provider
    {
        private DataSet m_Data = new DataSet();

        public Provider()
        {
        }

        public DataSet Data
        {
            get { return m_Data; }
        }

        #region tenders and templates

        private const string TenderColumns = @"PROJECT.PROJECT_ID AS Project_ID, PROJECT.NAME AS Name, PROJECT.DESCRIPTION AS Description,
            CAT.NAME AS Category, {0} AS Department, ITEM_TYPE.NAME AS ItemType,
            PROJECT.PUBLICATION_FROM AS PublicationDate, PROJECT.PUBLICATION_TO AS CloseDate, PROJECT.UPDATE_TIME AS LastUpdated,
            {1} AS PublicationStatus, ('PROJECTSTATUS' + CAST(PROJECT.PROJECT_STATUS_ID AS NVARCHAR)) AS Status, RFX_TYPE.NAME AS RFxType,
            ISNULL(PROJECT.ESTIMATED_COST, 0) AS EstimatedCost, ISNULL(PROJECT.AWARDED_COST, 0) AS AwardedCost, ISNULL(PROJECT.NO_OF_UNITS, 0) AS UnitsOrdered,
            CASE (PROJECT.OPEN_TENDER) WHEN 0 THEN 'Closed' ELSE 'Open' END AS OpenClosed, PROJECT.TENDER_ID AS TenderID,
            PROJECT.DATE_VISIBLE AS PublicViewDate,
            CAST(ISNULL(PROJECT.OPTION1, 0) AS BIT) AS ShowPricingAndHistoryDuringBidding,
            CAST(ISNULL(PROJECT.OPTION2, 0) AS BIT) AS ShowPricingComparisonAndHistoryAfterAwarding,
            CAST(ISNULL(PROJECT.OPTION3, 0) AS BIT) AS ShowPricingComparisonAfterAwarding,
            CAST(ISNULL(PROJECT.OPTION4, 0) AS BIT) AS DiscloseFinalProjectCostAfterAwarding,
            CAST(ISNULL(PROJECT.OPTION5, 0) AS BIT) AS DisclosePricingComparisonAfterAwarding,
            CAST(ISNULL(PROJECT.OPTION6, 0) AS BIT) AS DiscloseNameOfAwardedVendor,
            CAST(ISNULL(PROJECT.OPTION7, 0) AS BIT) AS DiscloseNamesOfAllBiddingVendorsAfterAwarding,
            CAST(ISNULL(PROJECT.OPTION8, 0) AS BIT) AS DiscloseContractDocumentsAfterAwarding,
            CAST(ISNULL(PROJECT.OPTION9, 0) AS BIT) AS TeamApproval,
            CAST(ISNULL(PROJECT.OPTION10, 0) AS BIT) AS PurchasingApproval,
            CAST(ISNULL(PROJECT.OPTION11, 0) AS BIT) AS AFEApproval,
            CAST(ISNULL(PROJECT.OPTION12, 0) AS BIT) AS OpeningApproval,
            CAST(ISNULL(PROJECT.OPTION13, 0) AS BIT) AS AwardApproval";

        private const string TenderJoins = @" FROM PROJECT
            LEFT OUTER JOIN RFX_TYPE ON PROJECT.RFX_TYPE_ID = RFX_TYPE.RFX_TYPE_ID
            LEFT OUTER JOIN ITEM_TYPE ON PROJECT.ITEM_TYPE_ID = ITEM_TYPE.ITEM_TYPE_ID
            LEFT OUTER JOIN CAT ON PROJECT.CAT_ID = CAT.CAT_ID ";

        /// <summary>
        /// Tenders name the internal unit that owns them as Department; templates say 'Internal'.
        /// </summary>
        private static string TenderSelect(bool isTemplate)
        {
            if (isTemplate)
                return "SELECT " + string.Format(TenderColumns, "'Internal'", "'PROJECTPHASE1'") + TenderJoins;
            return "SELECT " + string.Format(TenderColumns, "UNIT.NAME", "('PROJECTPHASE' + CAST(ISNULL(PROJECT.APPROVAL_STATUS_ID,1) AS NVARCHAR))") + TenderJoins
                + @" INNER JOIN UNIT_PROJECT_LINK ON PROJECT.PROJECT_ID = UNIT_PROJECT_LINK.PROJECT_ID
                     INNER JOIN UNIT ON UNIT_PROJECT_LINK.UNIT_ID = UNIT.UNIT_ID AND UNIT.UNIT_TYPE_ID = 1 ";
        }

        /// <summary>
        /// The status condition of a tender filter, as Projects.LoadTendersByUser applies it, and
        /// whether the filter lists templates.
        /// </summary>
        private static string StatusCondition(TypeFilter Filter, ref bool isTemplate)
        {
            // the public lists (19-23) hold the open tenders of the list whose heading they show (1-5)
            if (Filter >= TypeFilter.ALL_PUBLIC && Filter <= TypeFilter.AWARDED_PUBLIC)
                return StatusCondition(Filter - TypeFilter.ALL_PUBLIC + TypeFilter.ALL, ref isTemplate) + " AND ISNULL(PROJECT.OPEN_TENDER,0) = 1";
            switch (Filter)
            {
                case TypeFilter.Preparation:
                    return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) < 6";
                case TypeFilter.Publishing:
                    return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) = 6";
                case TypeFilter.Closed:
                    return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) IN (7,8,9)";
                case TypeFilter.ClosedNegotiation:
                    return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) > 9";
                case TypeFilter.Completed:
                    return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID = 5";
                case TypeFilter.Canceled:
                    return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID = 7";
                case TypeFilter.Pending:
                    return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID = 6";
                case TypeFilter.AllTemplates:
                    isTemplate = true;
                    return "MASTER = 1";
                case TypeFilter.EditableTemplates:
                    isTemplate = true;
                    return "MASTER = 1 AND PROJECT.PROJECT_STATUS_ID = 1";
                case TypeFilter.PublishedTemplates:
                    isTemplate = true;
                    return "MASTER = 1 AND PROJECT.PROJECT_STATUS_ID = 2";
            }
            return "MASTER = 0 AND PROJECT.PROJECT_STATUS_ID IN (1,2,5,6,7)";
        }

        /// <summary>
        /// Every tender (or template) of the filter whose name, description or tender id holds the
        /// search text, sorted by the named column (a column of the list; else by Project_ID).
        /// </summary>
        public int LoadTenders(TypeFilter Filter, string strSortColumn, int iPageSize, int iPageIndex, string strSearch)
        {
            return LoadTenderList(Filter, strSortColumn, strSearch, 0, -1);
        }

        /// <summary>
        /// As LoadTenders, limited to the projects the user has a role on (user 1: the projects of its units) and to one
        /// project type.
        /// </summary>
        public int LoadTendersByUser(TypeFilter Filter, string strSortColumn, int iPageSize, int iPageIndex, string strSearch, int iUserID, ProjectType eProjectType)
        {
            return LoadTenderList(Filter, strSortColumn, strSearch, iUserID, (int)eProjectType);
        }

        private int LoadTenderList(TypeFilter Filter, string strSortColumn, string strSearch, int iUserID, int iProjectType)
        {
            bool isTemplate = false;
            string strCondition = StatusCondition(Filter, ref isTemplate);
            using (SqlCommand cmd = new SqlCommand())
            {
                string strSQL = TenderSelect(isTemplate) + " WHERE " + strCondition;
                if (!string.IsNullOrEmpty(strSearch))
                {
                    strSQL += " AND (PROJECT.NAME LIKE @Search OR PROJECT.DESCRIPTION LIKE @Search OR PROJECT.TENDER_ID LIKE @Search)";
                    cmd.Parameters.AddWithValue("@Search", "%" + strSearch + "%");
                }
                if (iUserID == 1)
                    strSQL += new ProjectFilter(iUserID).BusinessUnitSQL;
                else if (iUserID != 0)
                {
                    strSQL += " AND PROJECT.PROJECT_ID IN (SELECT PROJECT_ID FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = @UserID)";
                    cmd.Parameters.AddWithValue("@UserID", iUserID);
                }
                if (iProjectType >= 0)
                {
                    strSQL += " AND PROJECT.PROJECT_TYPE_ID = @ProjectType";
                    cmd.Parameters.AddWithValue("@ProjectType", iProjectType);
                }
                cmd.CommandText = strSQL;
                DataTable table = isTemplate ? (DataTable)m_Data.Templates : m_Data.Tenders;
                Fill(cmd, table);
                Sort(table, strSortColumn, "Project_ID");
                return table.Rows.Count;
            }
        }

        /// <summary>
        /// One tender into Data.Tenders; no row when the project is no tender.
        /// </summary>
        public int LoadTender(int iProjectID, int iUserID)
        {
            return LoadOne(iProjectID, false, m_Data.Tenders);
        }

        /// <summary>
        /// One template into Data.Templates; no row when the project is no template.
        /// </summary>
        public int LoadTemplate(int iProjectID, int iUserID)
        {
            return LoadOne(iProjectID, true, m_Data.Templates);
        }

        private int LoadOne(int iProjectID, bool isTemplate, DataTable table)
        {
            using (SqlCommand cmd = new SqlCommand(TenderSelect(isTemplate) + " WHERE PROJECT.PROJECT_ID = @ProjectID AND PROJECT.MASTER = @Master"))
            {
                cmd.Parameters.AddWithValue("@ProjectID", iProjectID);
                cmd.Parameters.AddWithValue("@Master", isTemplate ? 1 : 0);
                Fill(cmd, table);
                return table.Rows.Count;
            }
        }

        #endregion

        #region users

        /// <summary>
        /// The users of a business unit (every unit when iUnitID is 0) whose login, names or e-mail
        /// hold the search text, sorted by the named column (else by Name).
        /// </summary>
        public int LoadUsersByUnit(int iUnitID, string strSortColumn, int iPageSize, int iPageIndex, string strSearch, int iUserID)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                string strSQL = @"SELECT [USER].USER_ID AS User_ID, [USER].LOGIN AS Login,
                    ISNULL([USER].FIRSTNAME, '') + ' ' + ISNULL([USER].LASTNAME, '') AS Name,
                    [USER].EMAIL_ADDRESS1 AS Email, UNIT.NAME AS Unit, [USER].STATUS_ID AS Status
                    FROM [USER] LEFT OUTER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID WHERE 1 = 1";
                if (iUnitID != 0)
                {
                    strSQL += " AND [USER].UNIT_ID = @UnitID";
                    cmd.Parameters.AddWithValue("@UnitID", iUnitID);
                }
                if (!string.IsNullOrEmpty(strSearch))
                {
                    strSQL += " AND ([USER].LOGIN LIKE @Search OR [USER].FIRSTNAME LIKE @Search OR [USER].LASTNAME LIKE @Search OR [USER].EMAIL_ADDRESS1 LIKE @Search)";
                    cmd.Parameters.AddWithValue("@Search", "%" + strSearch + "%");
                }
                cmd.CommandText = strSQL;
                Fill(cmd, m_Data.Users);
                Sort(m_Data.Users, strSortColumn, "Name");
                return m_Data.Users.Rows.Count;
            }
        }

        #endregion

        #region pick lists

        /// <summary>
        /// COUNTRY_ID, NAME of every country, by name.
        /// </summary>
        public static System.Data.DataSet GetCountryList()
        {
            return Query("SELECT COUNTRY_ID, NAME FROM COUNTRY ORDER BY NAME");
        }

        /// <summary>
        /// SUPPLIER_ID, NAME of the vendor units, by name.
        /// </summary>
        public static System.Data.DataSet GetSuppliers()
        {
            return Query("SELECT UNIT_ID AS SUPPLIER_ID, NAME FROM UNIT WHERE UNIT_TYPE_ID <> 1 ORDER BY NAME");
        }

        /// <summary>
        /// The distinct job sites (SITE) of the cost database.
        /// </summary>
        public static System.Data.DataSet GetBreweries()
        {
            return Query("SELECT DISTINCT SITE FROM CDB_JOB WHERE ISNULL(SITE, '') <> '' ORDER BY SITE");
        }

        /// <summary>
        /// CDB_PARAMETER_ID, NAME of the equipment parameters, by name.
        /// </summary>
        public static System.Data.DataSet GetParameterList()
        {
            return Query("SELECT CDB_PARAMETER_ID, NAME FROM CDB_PARAMETER ORDER BY NAME");
        }

        #endregion

        #region cost database

        private const string JobColumns = @"CDB_JOB.CDB_JOB_ID AS ID, CDB_JOB.NAME AS Name, CDB_JOB.JOB_NUMBER AS JobNumber, CDB_JOB.SITE AS Site,
            CDB_JOB.JOBDATE AS JobDate, UNIT.NAME AS Supplier, COUNTRY.NAME AS Country, CDB_JOB.DESCRIPTION AS Description,
            ISNULL(CDB_JOB.COMPLETE_COST, 0) AS CompleteCost ";

        private const string JobJoins = @" FROM CDB_JOB LEFT OUTER JOIN UNIT ON UNIT.UNIT_ID = CDB_JOB.VENDOR_ID
            LEFT OUTER JOIN COUNTRY ON COUNTRY.COUNTRY_ID = CDB_JOB.COUNTRY_ID ";

        /// <summary>
        /// The jobs that pass the filter, one row each, for the export.
        /// </summary>
        public static System.Data.DataSet GetJobExport(CDBFilter oFilter)
        {
            return Query("SELECT " + JobColumns + JobJoins + " WHERE CDB_JOB.CDB_JOB_ID > 0 " + oFilter.FilterSQL + " ORDER BY CDB_JOB.JOBDATE DESC");
        }

        /// <summary>
        /// The jobs that used the equipment, with its parameter value and the cost of its items
        /// (QTY x UNITPRICE), into Jobs. strFilter is a further condition on CDB_JOB_EQUIPMENT.
        /// </summary>
        public static DataSet GetJoblist(int iEquipmentID, CDBFilter oFilter, string strFilter)
        {
            return JobQuery("Jobs", "CDB_JOB_EQUIPMENT.CDB_EQUIPMENT_ID = @ID", iEquipmentID, oFilter, strFilter);
        }

        /// <summary>
        /// As GetJoblist for every equipment of a location.
        /// </summary>
        public static DataSet GetJoblistComplete(int iLocationID, CDBFilter oFilter, string strFilter)
        {
            return JobQuery("Jobs", LocationCondition, iLocationID, oFilter, strFilter);
        }

        /// <summary>
        /// The same rows as GetJoblist, into Chart, for the cost chart (JobDate against Cost).
        /// </summary>
        public static DataSet GetChartData(int iEquipmentID, CDBFilter oFilter, string strFilter)
        {
            return JobQuery("Chart", "CDB_JOB_EQUIPMENT.CDB_EQUIPMENT_ID = @ID", iEquipmentID, oFilter, strFilter);
        }

        /// <summary>
        /// The same rows as GetJoblistComplete, into Chart.
        /// </summary>
        public static DataSet GetChartDataComplete(int iLocationID, CDBFilter oFilter, string strFilter)
        {
            return JobQuery("Chart", LocationCondition, iLocationID, oFilter, strFilter);
        }

        private const string LocationCondition = "CDB_JOB_EQUIPMENT.CDB_EQUIPMENT_ID IN (SELECT CDB_EQUIPMENT_ID FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_LOCATION_ID = @ID)";

        private static DataSet JobQuery(string strTable, string strCondition, int iID, CDBFilter oFilter, string strFilter)
        {
            DataSet ds = new DataSet();
            using (SqlCommand cmd = new SqlCommand())
            {
                cmd.CommandText = "SELECT " + JobColumns + @", CDB_JOB.CDB_JOB_ID AS JOBID, CDB_JOB_EQUIPMENT.NAME AS Equipment, ISNULL(CDB_JOB_EQUIPMENT.PARAMETER_VALUE, 0) AS ParameterValue,
                    ISNULL((SELECT SUM(ISNULL(QTY, 0) * ISNULL(UNITPRICE, 0)) FROM CDB_EQUIPMENT_ITEM
                            WHERE CDB_EQUIPMENT_ITEM.CDB_JOB_EQUIPMENT_ID = CDB_JOB_EQUIPMENT.CDB_JOB_EQUIPMENT_ID), 0) AS Cost "
                    + JobJoins + " INNER JOIN CDB_JOB_EQUIPMENT ON CDB_JOB_EQUIPMENT.CDB_JOB_ID = CDB_JOB.CDB_JOB_ID"
                    + " WHERE " + strCondition + " " + oFilter.FilterSQL + " " + strFilter + " ORDER BY CDB_JOB.JOBDATE";
                cmd.Parameters.AddWithValue("@ID", iID);
                Fill(cmd, ds.Tables[strTable]);
            }
            return ds;
        }

        #endregion

        #region helpers

        private static System.Data.DataSet Query(string strSQL)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            using (SqlCommand cmd = new SqlCommand(strSQL))
            {
                DataTable table = new DataTable("Table");
                ds.Tables.Add(table);
                Fill(cmd, table);
            }
            return ds;
        }

        /// <summary>
        /// Clears the table and fills it with the rows of the command on a new connection.
        /// </summary>
        private static void Fill(SqlCommand cmd, DataTable table)
        {
            table.Clear();
            using (SqlConnection connection = new SqlConnection(Globals.ConnectionString))
            {
                cmd.Connection = connection;
                using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                {
                    adapter.Fill(table);
                }
            }
        }

        /// <summary>
        /// Puts the rows in the order of the column named (ascending); a name that is no column of
        /// the table sorts by the default column.
        /// </summary>
        private static void Sort(DataTable table, string strColumn, string strDefault)
        {
            string strSort = !string.IsNullOrEmpty(strColumn) && table.Columns.Contains(strColumn) ? strColumn : strDefault;
            if (!table.Columns.Contains(strSort) || table.Rows.Count < 2)
                return;
            DataTable sorted = table.Copy();
            DataView view = new DataView(sorted);
            view.Sort = "[" + strSort + "] ASC";
            table.Clear();
            foreach (DataRowView row in view)
                table.ImportRow(row.Row);
        }

        #endregion
    }
}
