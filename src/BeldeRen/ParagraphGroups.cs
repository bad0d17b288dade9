/*
 * Loads and maintains a project's paragraph groups, and a project's top-level headings as
 * DocumentEx objects, by querying SQL Server directly. ParagraphGroups fills its inherited m_Items
 * list from its constructors, which pick LoadFilter or Load from a status number or a tree filter.
 * Load runs one SQL query per ParagraphTreeFilter value, and every ID that comes back becomes a
 * ParagraphGroup. Each ParagraphGroup reads and writes its own NAME column. Add and Remove change
 * the PARAGRAPH_GROUP table and then the list, and Remove asks isRemovable first. DocumentExs does
 * the same for headings with no parent, and each method that queries opens its own connection from
 * Globals.ConnectionString.
 */
#pragma warning disable 1591

namespace BeldeRen {
    using System;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using System.Web.UI.WebControls;
    using System.Text;
    using BeldeRen;
    using BeldeRen.Utils;
    using BeldeRen.BaseClasses;

    /// <summary>
    /// Summary description for ParagraphGroup.
    /// </summary>
    public class ParagraphGroups : BaseCollection  {
        /// <summary>
        /// Casts the item at a zero-based position of the inherited list; every item this class
        /// adds is a ParagraphGroup, so the cast holds for those.
        /// </summary>
        public ParagraphGroup this[int index]    {
            get {
                return (ParagraphGroup)m_Items[index];
            }
        }


        /// <summary>
        /// The lookups by name or by ID are done by BaseCollection; both overloads only cast its
        /// result to ParagraphGroup.
        /// </summary>
        public ParagraphGroup ItemByID(string Name)       {
            return (ParagraphGroup)base.ItemByID(Name);
        }

        public ParagraphGroup ItemByID(int ID)      {
            return (ParagraphGroup)base.ItemByID(ID);
        }
        /// <summary>
        /// Project whose groups are listed; Add also writes it into the PROJECT_ID of each new row.
        /// </summary>
        public int m_ProjectID;
        /// <summary>
        /// Status used by LoadFilter; the third constructor treats zero or less as no status filter
        /// and calls Load instead.
        /// </summary>
        public int m_FilterStatus;

        /// <summary>
        /// Chooses the query Load runs; constructors that take no filter keep Building, which lists
        /// every group of the project.
        /// </summary>
        internal ParagraphTreeFilter m_TreeFilter = ParagraphTreeFilter.Building;

        /// <summary>
        /// No filter is given, so Load runs with Building and lists all groups of iProjectID.
        /// </summary>
        public ParagraphGroups(int iUserContextID, int iProjectID)   : base(iUserContextID){
            m_ProjectID = iProjectID;
            Load();
        }

        public ParagraphGroups(int iUserContextID, int iProjectID, ParagraphTreeFilter Filter): base(iUserContextID) {
            // The filter must be stored before Load runs, because Load switches on it.
            m_TreeFilter = Filter;
            m_ProjectID = iProjectID;
            Load();
        }

        public ParagraphGroups(int iUserContextID, int iProjectID, int iFilterStatus): base(iUserContextID) {
            m_ProjectID = iProjectID;
            m_FilterStatus = iFilterStatus;
            // A status above zero, e.g. 3, makes LoadFilter list groups with paragraphs in that
            // detail status; 0 or a negative value runs Load with the default Building filter.
            if(m_FilterStatus>0)
                this.LoadFilter();
            else
                Load();
        }

        /// <summary>
        /// Returns a new ParagraphGroup for the first row whose NAME equals the given text, or null
        /// if opening or querying throws. When no row matches, ExecuteScalar gives null and
        /// Convert.ToInt32 turns that into 0, so the result is a group object with ID 0, not null.
        /// </summary>
        public static ParagraphGroup SearchParagraphGroupByName(string strParName, int iContextUserID)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            try
            {
                cmd.Connection.Open();
                cmd.CommandText = "SELECT PARAGRAPH_GROUP_ID FROM PARAGRAPH_GROUP WHERE [NAME]=@Name";
                cmd.Parameters.Add(new SqlParameter("@Name", strParName));
                int iParGroupID = Convert.ToInt32(cmd.ExecuteScalar());
                return new ParagraphGroup(iParGroupID, iContextUserID);
            }
            catch (Exception ) { return null; }
            finally
            {
                // Runs on success, on a returned null and on any exception, so the connection is
                // closed in every case.
                cmd.Connection.Close();
                cmd = null;
            }
        }
        /// <summary>
        /// Inserts a group into the current project, appends it to the list and returns it. Its
        /// name is the localized ParagraphGroup.New text.
        /// </summary>
        public ParagraphGroup Add() 
        {
            SqlConnection sqlConn = new SqlConnection();     
 
            sqlConn.ConnectionString  = Globals.ConnectionString;
     
            SqlCommand cmdSql = new SqlCommand();

            cmdSql.Connection = sqlConn;
            sqlConn.Open();
            try 
            {
                // Single quotes in the localized name are doubled so the name stays one SQL string
                // literal; the project ID is inserted as a number through string.Format.
                cmdSql.CommandText = string.Format("INSERT INTO PARAGRAPH_GROUP (NAME, PROJECT_ID) VALUES ('" + Globals.GetBasePageString("ParagraphGroup.New").Replace("'", "''") + "', {0})", m_ProjectID);
                cmdSql.ExecuteNonQuery();
                // The new group's ID is the identity of this insert.
                cmdSql.CommandText = "SELECT @@IDENTITY AS MAXVAL";

                // @@IDENTITY is session-scoped, so it must be read on this same open connection
                // right after the insert to give the new row's ID.
                int iID = Convert.ToInt32(cmdSql.ExecuteScalar().ToString());
                
                ParagraphGroup objPGroup = new ParagraphGroup(iID, base.ContextUserID);
                
                m_Items.Add(objPGroup);
            }
            catch(Exception e) 
            {
                // The failing SQL becomes the new exception's message and the original error its
                // inner exception; the callers of Add receive this wrapper.
                throw new Exception(cmdSql.CommandText, e);
            }
            
            sqlConn.Close();
            cmdSql = null;
            sqlConn = null;

            // Once the insert succeeds, the group just appended is the last item; if the insert
            // fails, the method has already thrown.
            if (m_Items.Count > 0) 
            {
                return (ParagraphGroup)m_Items[m_Items.Count -1];                
            }
            else 
            {
                return null;
            }
        } 
        /// <summary>
        /// Deletes the group only when isRemovable allows it; otherwise it returns false without
        /// touching the database or m_StatusMessage.
        /// </summary>
        public bool Remove(int iParagraphGroupID)
        {
            bool bRet = false;
            if (isRemovable(iParagraphGroupID)) {
                SqlConnection sqlConn = new SqlConnection();     
                sqlConn.ConnectionString  = Globals.ConnectionString;

                SqlCommand cmdSql = new SqlCommand();

                cmdSql.Connection = sqlConn;
                sqlConn.Open();
                try
                {
                    cmdSql.CommandText = "DELETE FROM PARAGRAPH_GROUP WHERE(PARAGRAPH_GROUP_ID = " + iParagraphGroupID.ToString() + ")";
                    int iReturn = cmdSql.ExecuteNonQuery();
                    // Exactly one deleted row counts as success; any other count keeps the list as
                    // it is and stores the localized ParagraphGroup.NotRemove text in
                    // m_StatusMessage.
                    if (iReturn == 1)
                    {
                        // Clears the whole in-memory list, not just the removed group, so the list
                        // stays empty until Load or LoadFilter runs again.
                        base.Clear();
                        bRet = true;
                    }
                    else
                    {
                        m_StatusMessage = Globals.GetBasePageString("ParagraphGroup.NotRemove");
                    }  
                }
                catch (Exception e) 
                {
                    throw new Exception(cmdSql.CommandText, e);        
                }
                sqlConn.Close();
                cmdSql = null;
                sqlConn = null;
            }
            else
            {
                return false;
            }
            return bRet;
        }
        /// <summary>
        /// True only when no PARAGRAPH_TYPE row points at the group and the PARAGRAPH_GROUP table
        /// does not hold exactly one row.
        /// </summary>
        public bool isRemovable(int iParagraphGroupID) 
        {
            SqlConnection sqlConn = new SqlConnection();     
            sqlConn.ConnectionString  = Globals.ConnectionString;

            SqlCommand cmdSql = new SqlCommand();

            cmdSql.Connection = sqlConn;
            sqlConn.Open();
            bool bRet = false;
            int iCount = 0;
            try
            {
                // Check if the ParagraphGroup has ParagraphTypes
                cmdSql.CommandText = string.Format("SELECT COUNT(PARAGRAPH_GROUP_ID) FROM PARAGRAPH_TYPE " +
                    " WHERE PARAGRAPH_GROUP_ID = {0}", iParagraphGroupID);

                // A group with e.g. 2 types skips the second query and stays false.
                iCount = Convert.ToInt32(cmdSql.ExecuteScalar());
                if (iCount == 0)
                {
                    // Verifica se existe mais de 1 supraclausula no documento
                    cmdSql.CommandText = "SELECT COUNT(PARAGRAPH_GROUP_ID) FROM PARAGRAPH_GROUP";
                    // The count covers every row of the table, whatever its project. For example,
                    // 0 types and 4 groups gives true and 0 types and 1 group gives false; 0
                    // groups also gives true, since 0 differs from 1.
                    if (Convert.ToInt32(cmdSql.ExecuteScalar()) != 1)
                    {
                        bRet = true;
                    }
                }
                else
                {
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                throw new Exception(cmdSql.CommandText, e);
            }
            sqlConn.Close();
            cmdSql = null;
            sqlConn = null;
            return bRet;
        }
        /// <summary>
        /// Replaces the list with the groups owning a paragraph type used by some paragraph that
        /// either has status 1 in this project or has a PARAGRAPH_DETAIL row with status
        /// m_FilterStatus. The second branch of the UNION is not limited to the project. Returns
        /// the new count and rethrows errors wrapped with the SQL text.
        /// </summary>
        public int LoadFilter() {
            base.Clear();
            SqlCommand cmdSql = new SqlCommand();

            try {
                cmdSql.Connection = new SqlConnection();
                cmdSql.Connection.ConnectionString = Globals.ConnectionString;
                cmdSql.Connection.Open();
                // Filtra os parágrafos que estão na NÃO IMPRESSO
                cmdSql.CommandText = "SELECT DISTINCT (PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID) FROM PARAGRAPH_TYPE " +
                "WHERE PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID IN " +
                "( SELECT DISTINCT (PARAGRAPH.PARAGRAPH_TYPE_ID) FROM PARAGRAPH " +
                "WHERE PARAGRAPH.PARAGRAPH_ID IN " +
                "  (SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PARAGRAPH_STATUS_ID = 1 AND PROJECT_ID = " + m_ProjectID +
                "UNION " +
                "SELECT PARAGRAPH_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_STATUS_ID = " + m_FilterStatus +
                " ))";
                SqlDataReader objRead = cmdSql.ExecuteReader();


                while (objRead.Read()) {
                    // Column 0 is the group ID; DISTINCT in the query ensures at most one
                    // ParagraphGroup per group, bound to this collection's user context.
                    m_Items.Add(new ParagraphGroup(objRead.GetSqlInt32(0).Value, this.ContextUserID));
                }
                objRead.Close();

            }
            catch (Exception e) {
                throw new Exception(cmdSql.CommandText, e);
            }
            finally {
                // Closes the connection whether the reader finished or an exception was wrapped
                // and rethrown.
                cmdSql.Connection.Close();
                cmdSql = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Clears the list, refills it from the query chosen for m_TreeFilter and returns the new
        /// count. A filter value with no case leaves CommandText empty, so ExecuteReader throws and
        /// the wrapped exception has an empty message.
        /// </summary>
        public int Load() {
            base.Clear();

            SqlCommand cmdSql = new SqlCommand();

            try
            {
                cmdSql.Connection = new SqlConnection();     
                cmdSql.Connection.ConnectionString = Globals.ConnectionString;
                cmdSql.Connection.Open();

                // Filtra os parágrafos
                switch (this.m_TreeFilter)
                {
                    // Filter_All
                    case ParagraphTreeFilter.Building:
                    case ParagraphTreeFilter.AllParagraphs:
                        // TOP 100 PERCENT returns every row, so both filters list all groups of
                        // m_ProjectID whether or not they hold paragraphs.
                        cmdSql.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_GROUP_ID FROM PARAGRAPH_GROUP WHERE PROJECT_ID = {0}", m_ProjectID);
                        break;
                    // The library tree's own filters. ALL, and the library a document takes paragraphs from, list every
                    // group of the project (0 = the library), with or without paragraphs.
                    case ParagraphTreeFilter.ALL:
                    case ParagraphTreeFilter.Library:
                    case ParagraphTreeFilter.UserRights:
                    case ParagraphTreeFilter.ShowMasterOnly:
                    case ParagraphTreeFilter.ParagraphGroupsAndTypes:
                        cmdSql.CommandText = "SELECT PARAGRAPH_GROUP_ID FROM PARAGRAPH_GROUP WHERE PROJECT_ID = @ProjectID";
                        cmdSql.Parameters.AddWithValue("@ProjectID", m_ProjectID);
                        break;
                    // The others list the groups holding a paragraph the filter selects (Paragraphs.FilterCondition).
                    case ParagraphTreeFilter.OWNER:
                    case ParagraphTreeFilter.DETAIL_APPROVAL:
                    case ParagraphTreeFilter.FINAL_APPROVAL:
                    case ParagraphTreeFilter.SCHEDULED_REVIEWS:
                        // The WHERE part comes from Paragraphs.FilterCondition, which receives
                        // this command along with the filter, project and user. DISTINCT collapses
                        // a group holding several matching paragraphs into one row.
                        cmdSql.CommandText = "SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID FROM PARAGRAPH_TYPE INNER JOIN PARAGRAPH ON PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID WHERE "
                            + Paragraphs.FilterCondition(cmdSql, m_TreeFilter, m_ProjectID, m_UserContextID);
                        break;
                    // Filter_My_NotPrinted
                    case ParagraphTreeFilter.MyNotPrinted:
                        {
                            // Groups with a type that has a paragraph in this project whose
                            // PARAGRAPH_DETAIL row has status 1 and names the current user as
                            // specialist; both tests are on the detail row, unlike MyParagraphs.
                            StringBuilder sCommand = new StringBuilder();
                            sCommand.Append(" SELECT DISTINCT dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID, dbo.PARAGRAPH_GROUP.NAME");
                            sCommand.Append(" FROM dbo.PARAGRAPH_GROUP INNER JOIN");
                            sCommand.Append(" dbo.PARAGRAPH_TYPE ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID");
                            sCommand.Append(" WHERE(dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID IN");
                            sCommand.Append(" (SELECT DISTINCT dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID");
                            sCommand.Append(" FROM dbo.PARAGRAPH_TYPE INNER JOIN");
                            sCommand.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID INNER JOIN");
                            sCommand.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID");
                            sCommand.AppendFormat(" WHERE (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0}) AND ", m_ProjectID);
                            sCommand.AppendFormat(" (dbo.PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0})))", m_UserContextID);
                            cmdSql.CommandText = sCommand.ToString();
                        }
                        break;
                    // Filter_My
                    case ParagraphTreeFilter.MyParagraphs:
                        {
                            // Here status and specialist are tested on PARAGRAPH itself, but the
                            // inner join with PARAGRAPH_DETAIL still drops paragraphs that have no
                            // detail row.
                            StringBuilder sCommand = new StringBuilder();
                            sCommand.Append(" SELECT DISTINCT dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID, dbo.PARAGRAPH_GROUP.NAME");
                            sCommand.Append(" FROM dbo.PARAGRAPH_GROUP INNER JOIN");
                            sCommand.Append(" dbo.PARAGRAPH_TYPE ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID");
                            sCommand.Append(" WHERE(dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID IN");
                            sCommand.Append(" (SELECT DISTINCT dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID ");
                            sCommand.Append(" FROM dbo.PARAGRAPH_TYPE INNER JOIN ");
                            sCommand.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID INNER JOIN ");
                            sCommand.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
                            sCommand.AppendFormat(" WHERE(dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0}) AND  ", m_ProjectID);
                            sCommand.AppendFormat(" (dbo.PARAGRAPH.SPECIALIST_USER_ID = {0}))) ", m_UserContextID);
                            cmdSql.CommandText = sCommand.ToString();
                        }
                        break;
                    // Filter_OtherMy
                    case ParagraphTreeFilter.OtherMyParagraphs:
                        {
                            // Matches the user as specialist of the paragraph or of one of its
                            // detail rows, in any status. The project test names PARAGRAPH_GROUP
                            // from the outer query, so the inner select is correlated with each
                            // outer group row.
                            StringBuilder sCommand = new StringBuilder();
                            sCommand.Append(" SELECT DISTINCT dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID, dbo.PARAGRAPH_GROUP.NAME");
                            sCommand.Append(" FROM dbo.PARAGRAPH_GROUP INNER JOIN");
                            sCommand.Append(" dbo.PARAGRAPH_TYPE ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID");
                            sCommand.Append(" WHERE (dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID IN");
                            sCommand.Append(" (SELECT DISTINCT PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID");
                            sCommand.Append(" FROM PARAGRAPH_TYPE INNER JOIN");
                            sCommand.Append(" PARAGRAPH ON PARAGRAPH.PARAGRAPH_TYPE_ID = PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID INNER JOIN");
                            sCommand.Append(" PARAGRAPH_DETAIL ON PARAGRAPH_DETAIL.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID");
                            // AppendFormat fills both {0} places with the same user ID.
                            sCommand.AppendFormat(" WHERE ((PARAGRAPH.SPECIALIST_USER_ID = {0}) OR (PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0}))",m_UserContextID);
                            sCommand.AppendFormat(" AND (PARAGRAPH_GROUP.PROJECT_ID = {0})))",m_ProjectID);
                            cmdSql.CommandText = sCommand.ToString();
                        }
                        break;
                    
                    // Filter_Outdated
                    case ParagraphTreeFilter.Outdateds:
                        {
                            // Only paragraphs of project 0 are considered here, whatever
                            // m_ProjectID holds, and only those whose specialist is the current
                            // user.
                            StringBuilder sCommand = new StringBuilder();
                            sCommand.Append(" SELECT DISTINCT dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID, dbo.PARAGRAPH_GROUP.NAME");
                            sCommand.Append(" FROM dbo.PARAGRAPH_GROUP INNER JOIN");
                            sCommand.Append(" dbo.PARAGRAPH_TYPE ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID");
                            sCommand.Append(" WHERE(dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID IN");
                            sCommand.Append(" (SELECT DISTINCT dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID ");
                            sCommand.Append(" FROM dbo.PARAGRAPH_TYPE INNER JOIN ");
                            sCommand.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID ");
                            sCommand.Append(" INNER JOIN  FREQUENCY ON PARAGRAPH.FREQUENCY_ID = FREQUENCY.FREQUENCY_ID ");
                            sCommand.AppendFormat(" WHERE (dbo.PARAGRAPH.PROJECT_ID = 0) AND  ");
                            // A paragraph counts as outdated when its frequency has a positive
                            // PERIOD smaller than the rounded float difference between
                            // Globals.SqlTimeZoneOffset and UPDATE_TIME. With both as datetimes,
                            // SQL Server counts that difference in days: PERIOD 30 and an update
                            // 45 days back gives 45 > 30 and selects the paragraph, while PERIOD 0
                            // never matches.
                            sCommand.AppendFormat(" (dbo.PARAGRAPH.SPECIALIST_USER_ID = {0}) AND FREQUENCY.PERIOD < ROUND(CONVERT(float," + Globals.SqlTimeZoneOffset + ") - CONVERT(float,PARAGRAPH.UPDATE_TIME),0) AND FREQUENCY.PERIOD > 0)) ",m_UserContextID);
                            cmdSql.CommandText = sCommand.ToString();
                        }
                        break;
                }

                // Only column 0, the group ID, is read; the NAME column that some queries also
                // select is not used.
                SqlDataReader objRead = cmdSql.ExecuteReader();


                while(objRead.Read()) 
                {
                    m_Items.Add(new ParagraphGroup(objRead.GetSqlInt32(0).Value, this.ContextUserID));
                }
                objRead.Close();

            }
            catch(Exception e) 
            {
                // The SQL text becomes the message and the original error the inner exception, so
                // the failing query travels with the error.
                throw new Exception(cmdSql.CommandText, e);
            }
            finally 
            {
                cmdSql.Connection.Close();
                cmdSql = null;
            }
            return m_Items.Count;
        }
    }
    /// <summary>
    /// One PARAGRAPH_GROUP row, identified by the ID given to BaseObject along with the user
    /// context.
    /// </summary>
    public class ParagraphGroup : BaseObject  {
        public ParagraphGroup(int iID, int iUserContextID):base(iID , iUserContextID) {
        }

        [CategoryAttribute("General"),
        DescriptionAttribute("Group Name")]
        public string Name
        {
            // Reads and writes the NAME column of PARAGRAPH_GROUP through the base class helpers;
            // the setter goes to the database, not to a field of this class.
            get {return (GetStringProperty("NAME", "PARAGRAPH_GROUP"));}
            set 
            {
                UpdateField("NAME", "PARAGRAPH_GROUP", value);
            }
        }
    }

    /// <summary>
    /// List of a project's top-level headings, the HEADING rows with PARENT_ID 0, each wrapped in a
    /// DocumentEx that also receives the project and the selected vendor.
    /// </summary>
    public class DocumentExs : BaseCollection  {
        public DocumentEx this[int index]    {
            get {
                return (DocumentEx)m_Items[index];
            }
        }

        public DocumentEx ItemByID(int ID)      {
            return (DocumentEx)base.ItemByID(ID);
        }

        internal int m_ProjectID;
        internal int m_TypeID;
        /// <summary>
        /// Passed to every DocumentEx that Load creates; both constructors set it before loading so
        /// the items receive it.
        /// </summary>
        internal int m_SelectedVendorID;

        /// <summary>
        /// Both constructors use the parameterless base constructor, so Load passes m_UserContextID
        /// to each DocumentEx as the base class left it.
        /// </summary>
        public DocumentExs(int iProjectID, int iSelectedVendorID) {
            m_SelectedVendorID = iSelectedVendorID;
            Load(iProjectID);
        }

        public DocumentExs(int iProjectID, int iSelectedVendorID, bool SortOrder)  {
            m_SelectedVendorID = iSelectedVendorID;
            Load(iProjectID, SortOrder);
        }

        /// <summary>
        /// true orders by SORT_ORDER descending and false by NAME ascending, which is the order
        /// Load(int) always uses.
        /// </summary>
        public int Load(int iID, bool SortOrder) {
            base.Clear();
            m_ProjectID = iID;
            SqlCommand cmdSql = new SqlCommand();

            try {
                cmdSql.Connection = new SqlConnection();     
                cmdSql.Connection.ConnectionString = Globals.ConnectionString;
                cmdSql.Connection.Open();

                if(SortOrder) 
                    cmdSql.CommandText = "SELECT TOP 100 PERCENT HEADING_ID, NAME FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID + " ORDER BY SORT_ORDER DESC";
                else
                    cmdSql.CommandText = "SELECT TOP 100 PERCENT HEADING_ID, NAME FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID + " ORDER BY NAME ASC";

                SqlDataReader objRead = cmdSql.ExecuteReader();

                while(objRead.Read()) 
                {
                    m_Items.Add(new DocumentEx(objRead.GetSqlInt32(0).Value, this.m_UserContextID, this.m_ProjectID, this.m_SelectedVendorID));
                    ((DocumentEx)m_Items[m_Items.Count -1]).m_ProjectID = iID;
                }
                objRead.Close();

            }
            catch (Exception e) 
            { 
            // Errors are not rethrown: the message and the SQL go to m_StatusMessage, and the
            // count of items read so far is returned, e.g. 0 when the connection cannot open.
            m_StatusMessage = e.Message + ": " + cmdSql.CommandText;
            }
            finally
            {
                cmdSql.Connection.Close();
                cmdSql = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Clears the list, stores the project and loads its top-level headings by name, with the
        /// same error handling as the two-argument overload.
        /// </summary>
        public int Load(int iID) {
            base.Clear();
            m_ProjectID = iID;
            SqlCommand cmdSql = new SqlCommand();

            try {
                cmdSql.Connection = new SqlConnection();     
                cmdSql.Connection.ConnectionString = Globals.ConnectionString;
                cmdSql.Connection.Open();
                
                cmdSql.CommandText = "SELECT TOP 100 PERCENT HEADING_ID, NAME FROM HEADING WHERE PARENT_ID = 0 AND PROJECT_ID=" + m_ProjectID + " ORDER BY NAME ASC";

                SqlDataReader objRead = cmdSql.ExecuteReader();

                while(objRead.Read()) 
                {
                    m_Items.Add(new DocumentEx(objRead.GetSqlInt32(0).Value, this.m_UserContextID, this.m_ProjectID, this.m_SelectedVendorID));
                    ((DocumentEx)m_Items[m_Items.Count -1]).m_ProjectID = iID;
                }
                objRead.Close();

            }
            catch (Exception e) 
            { 
                m_StatusMessage = e.Message + ": " + cmdSql.CommandText;
            }
            finally 
            {
                cmdSql.Connection.Close();
                cmdSql = null;
            }
            return m_Items.Count;
        }
    }

}
