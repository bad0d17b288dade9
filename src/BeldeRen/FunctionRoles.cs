/*
 * Reads and changes the rights that roles hold on numbered functions, which are stored as rows of
 * FUNCTION_ROLE_RIGHTS, and builds lookup tables of approval phases and heading types for screens
 * that edit those rights. An instance is a collection of FunctionRole items. A constructor chooses
 * either a role with a set of function IDs or a list of roles, and the matching Load overload
 * queries the table and adds one item per row it reads. GetShowTable then turns the loaded items
 * into one row per function with a column for each permission, and GetShowTable2 extends such a
 * table with linked action functions. Most static members open their own connection, run one SQL
 * statement built from their arguments, and rethrow query errors as an Exception whose message is
 * the SQL text.
 */
#region namespaces

using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;
using System.Web;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
#endregion

namespace BeldeRen
{
    /// <summary>
    /// FunctionRoles 1.0 Class Library
    /// </summary>
    public class FunctionRoles : BaseCollection
    {
        /// <summary>
        /// The rights a role has on a function, as Insert and Delete store them in PERMISSION;
        /// numbered as Permisson (Message: receiving correspondence).
        /// </summary>
        public enum AdditionalFunctionType
        {
            Show = Permisson.Show,
            Add = Permisson.Add,
            Edit = Permisson.Edit,
            Delete = Permisson.Delete,
            Email = Permisson.CCMail,
            Message = Permisson.CorrespondenceReceive
        }

        #region FieldList

        /// <summary>
        /// Function IDs this instance covers; only the three-argument constructor sets them. Load,
        /// LoadByUserRole and GetShowTable read its Length, so it must be set before any of them
        /// runs, and its order becomes the row order of GetShowTable.
        /// </summary>
        int[] m_AryFunctionID;
        /// <summary>
        /// Role whose rights Load and LoadByUserRole query and which GetShowTable and GetShowTable2
        /// write into ROLE_ID. It stays -1 until the three-argument constructor or LoadByUserRole
        /// assigns it; the Roles constructor never sets it.
        /// </summary>
        int m_Role_ID = -1;

        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public FunctionRoles()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="RoleID"></param>
        /// <param name="AryFunctionID"></param>
        /// <param name="iUserContextID"></param>
        public FunctionRoles(int RoleID, int[] AryFunctionID, int iUserContextID)
        {
            // All three fields are assigned before Load runs. Load builds its query from m_Role_ID
            // and m_AryFunctionID, and it passes m_UserContextID, which is inherited rather than
            // declared here, to every FunctionRole it creates.
            m_UserContextID = iUserContextID;
            m_Role_ID = RoleID;
            m_AryFunctionID = AryFunctionID;

            // The instance is filled at construction, so a new object already holds the rights
            // rows for this role and these functions; with an empty array it stays empty and no
            // query is sent.
            Load();
        }

        #endregion

        protected string GetGlobalString(string strKey)
        {
            // Looks the key up in the global resource class named FunctionRole and returns it as
            // text; GetFunctionName passes every display name through here.
            return HttpContext.GetGlobalResourceObject("FunctionRole", strKey).ToString();
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="roleList"></param>
        public FunctionRoles(Roles roleList)
        {
            // Fills the collection from the roles at once. This constructor sets neither the
            // function IDs nor the role ID, so Load(), LoadByUserRole and GetShowTable need the
            // three-argument constructor instead, and items are built with whatever
            // m_UserContextID already holds.
            Load(roleList);
        }

        #region Load

        /// <summary>
        /// Load 
        /// </summary>
        /// <param name="roleList">Roles</param>
        /// <returns>int</returns>
        private int Load(Roles roleList)
        {
            // Clear runs first so a reload never mixes earlier items with the new result.
            Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                StringBuilder sb = new StringBuilder();
                // Keeps only rows with PERMISSION 1 and a FUNCTION_ID of 100 or more; AppendFormat
                // receives no arguments here, so the text is appended unchanged.
                sb.AppendFormat("SELECT * FROM FUNCTION_ROLE_RIGHTS WHERE ");
                sb.Append(" PERMISSION=1 AND FUNCTION_ID>=100");
                // With no roles a condition that never holds is added, so no rows are loaded.
                if (roleList.Count > 0)
                {
                    // Builds a comma-separated IN list of role IDs, writing a comma after every ID
                    // but the last; roles with IDs 4 and 7 give " AND ROLE_ID IN (4,7)".
                    sb.Append(" AND ROLE_ID IN (");
                    for (int iRole = 0; iRole < roleList.Count; iRole++)
                    {
                        sb.Append(Convert.ToString(roleList[iRole].ID));

                        if (iRole != roleList.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    sb.Append(")");
                }
                else
                {
                    sb.Append(" AND 1=0");
                }
                cmd.CommandText = sb.ToString();
                // Each row is read by the ordinal FunctionRoleRights.FUNCTION_ROLE_RIGHTS_ID from
                // a SELECT *, so that enum value must match the table's column order.
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Only the row key is taken from the reader; each FunctionRole is created from
                    // that ID and the user context, and Add appends it without checking for
                    // duplicates.
                    Add(new FunctionRole((int)dr.GetSqlInt32((int)FunctionRoleRights.FUNCTION_ROLE_RIGHTS_ID), m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // Any failure from opening the connection through reading the rows is rethrown
                // with the SQL text as the message and the original error as InnerException, so
                // callers can see which query failed.
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                // The finally block closes the connection whether the load succeeds or throws.
                cmd.Connection.Close();
                cmd = null;
            }
            // Returns the number of items now held, which equals the number of rows read, since
            // Clear ran first.
            return m_Items.Count;
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <returns>int</returns>
        private int Load()
        {
            // Clear runs before the length check, so an empty function list leaves the collection
            // empty and the method returns 0 without contacting the database.
            Clear();

            if (m_AryFunctionID.Length != 0)
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    StringBuilder sb = new StringBuilder();
                    // Example: role 3 with functions {10048, 10049} produces "SELECT * FROM
                    // FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = 3 AND FUNCTION_ID IN (10048,10049)".
                    // Unlike Load(Roles), there is no PERMISSION filter, so rows for every
                    // permission are loaded.
                    sb.AppendFormat("SELECT * FROM FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = {0}", m_Role_ID);
                    sb.Append(" AND FUNCTION_ID IN (");
                    for (int iFun = 0; iFun < m_AryFunctionID.Length; iFun++)
                    {
                        sb.Append(Convert.ToString(m_AryFunctionID[iFun]));

                        if (iFun != m_AryFunctionID.Length - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    sb.Append(")");
                    cmd.CommandText = sb.ToString();
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Every permission row becomes its own item, and GetShowTable later sorts
                        // these into its SHOW, ADD, EDIT and DELETE columns.
                        Add(new FunctionRole((int)dr.GetSqlInt32((int)FunctionRoleRights.FUNCTION_ROLE_RIGHTS_ID), m_UserContextID));
                    }
                    dr.Close();
                }
                catch (Exception ex)
                {
                    throw new Exception(cmd.CommandText, ex);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Reloads for the given role, which becomes the role this instance holds, with the
        /// function IDs held by this instance and returns the item count. It runs the same query
        /// and follows the same empty-list rule as Load().
        /// </summary>
        public int LoadByUserRole(int iRoleID)
        {
            // Clear and the role switch both happen before the length check, so with no function
            // IDs the instance is still emptied and still takes the new role.
            Clear();
            m_Role_ID = iRoleID;

            if (m_AryFunctionID.Length != 0)
            {
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    StringBuilder sb = new StringBuilder();
                    // Same query text as Load(), now built with the role just assigned.
                    sb.AppendFormat("SELECT * FROM FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = {0}", m_Role_ID);
                    sb.Append(" AND FUNCTION_ID IN (");
                    for (int iFun = 0; iFun < m_AryFunctionID.Length; iFun++)
                    {
                        sb.Append(Convert.ToString(m_AryFunctionID[iFun]));

                        if (iFun != m_AryFunctionID.Length - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    sb.Append(")");
                    cmd.CommandText = sb.ToString();
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        Add(new FunctionRole((int)dr.GetSqlInt32((int)FunctionRoleRights.FUNCTION_ROLE_RIGHTS_ID), m_UserContextID));
                    }
                    dr.Close();
                }
                catch (Exception ex)
                {
                    throw new Exception(cmd.CommandText, ex);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
            }

            return m_Items.Count;
        }

        #endregion

        #region GetApproval

        /// <summary>
        /// Builds a table of approval phases for a project type. The switch decides which
        /// APPROVAL_STATUS rows are selected, each ID becomes a two-digit string, and each NAME is
        /// replaced by its text from the FunctionRole resources. Eight columns are created, but
        /// only APPROVAL_STATUS_ID and NAME are filled here; the other six stay DBNull.
        /// </summary>
        public static DataTable GetApproval(string roleID, ProjectType pType)
        {
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                StringBuilder sb = new StringBuilder();

                // pType decides both which status IDs appear and whether the constant ID 0 row is
                // included.
                switch (pType)
                {
                    // Consolidation selects no table rows at all, only the single constant row
                    // with ID 0 and the name key PROJECTPHASE0.
                    case ProjectType.Consolidation:
                        sb.AppendFormat(@"SELECT 0 AS APPROVAL_STATUS_ID,'PROJECTPHASE0' AS NAME ");
                        break;
                    case ProjectType.TechnicalOnly:
                        // TechnicalOnly joins the constant ID 0 row to the table rows through
                        // UNION, so it returns the default branch's rows plus that one extra row.
                        sb.AppendFormat(@" SELECT 0 AS APPROVAL_STATUS_ID,'PROJECTPHASE0' AS NAME
                        UNION 
                        SELECT APPROVAL_STATUS_ID,('PROJECTPHASE'+ CAST(APPROVAL_STATUS_ID AS NVARCHAR)) AS NAME  FROM APPROVAL_STATUS WHERE APPROVAL_STATUS_ID NOT IN (3, 13, 14, 15)");
                        break;
                    case ProjectType.CommericalOnly:
                        // The remaining project types each exclude a different fixed set of IDs.
                        // The name key is built in SQL as PROJECTPHASE followed by the ID, so ID 4
                        // gets the key PROJECTPHASE4.
                        sb.AppendFormat(@" SELECT APPROVAL_STATUS_ID,('PROJECTPHASE'+ CAST(APPROVAL_STATUS_ID AS NVARCHAR)) AS NAME  FROM APPROVAL_STATUS WHERE APPROVAL_STATUS_ID NOT IN (3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14)");
                        break;
                    case ProjectType.EOIOnly:
                        sb.AppendFormat(@" SELECT APPROVAL_STATUS_ID,('PROJECTPHASE'+ CAST(APPROVAL_STATUS_ID AS NVARCHAR)) AS NAME  FROM APPROVAL_STATUS WHERE APPROVAL_STATUS_ID NOT IN (3, 5, 6, 7, 8, 9, 10, 11, 12, 14, 15)");
                        break;
                    case ProjectType.EOITenderOnly:
                        sb.AppendFormat(@" SELECT APPROVAL_STATUS_ID,('PROJECTPHASE'+ CAST(APPROVAL_STATUS_ID AS NVARCHAR)) AS NAME  FROM APPROVAL_STATUS WHERE APPROVAL_STATUS_ID NOT IN (3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 15)");
                        break;
                    default:
                        // Any other project type uses the same exclusion list as TechnicalOnly,
                        // but without the ID 0 row.
                        sb.AppendFormat(@" SELECT APPROVAL_STATUS_ID,('PROJECTPHASE'+ CAST(APPROVAL_STATUS_ID AS NVARCHAR)) AS NAME  FROM APPROVAL_STATUS WHERE APPROVAL_STATUS_ID NOT IN (3, 13, 14, 15)");
                        break;
                }

                cmd.CommandText = sb.ToString();
                SqlDataReader dr = cmd.ExecuteReader();
                // Columns are added after the reader opens but before the first row is read; all
                // eight are created without a type, so they are string columns.
                dt.Columns.Add("APPROVAL_STATUS_ID");
                dt.Columns.Add("NAME");
                dt.Columns.Add("EDITABLE");//for approval and combine evaluation
                dt.Columns.Add("SHOW");//for approval and combine evaluation
                dt.Columns.Add("ADD");//just for combine evaluation
                dt.Columns.Add("EDIT");//just for combine evaluation
                dt.Columns.Add("DELETE");//just for combine evaluation
                dt.Columns.Add("CCMAIL");//just for confirmations
                while (dr.Read())
                {
                    DataRow dtRow = dt.NewRow();
                    string approvalStatusID;
                    // IDs below 10 get a leading zero so every ID has at least two digits: 7
                    // becomes "07" and 12 stays "12". The name key was built in SQL from the
                    // unpadded ID, so ID 7 yields "07" here but the key PROJECTPHASE7.
                    if (dr.GetSqlInt32((int)ApprovalStatus.APPROVAL_STATUS_ID) < 10)
                    {
                        approvalStatusID = "0" + dr.GetSqlInt32((int)ApprovalStatus.APPROVAL_STATUS_ID).ToString();
                    }
                    else
                    {
                        approvalStatusID = dr.GetSqlInt32((int)ApprovalStatus.APPROVAL_STATUS_ID).ToString();
                    }

                    dtRow["APPROVAL_STATUS_ID"] = approvalStatusID;
                    dr.GetString(1);
                    // The ID is read at the ApprovalStatus enum ordinal and NAME at ordinal 1.
                    // Every query branch therefore keeps the ID first and the name key second in
                    // its select list, and each key the query can return is looked up in the
                    // FunctionRole resource class.
                    dtRow["NAME"] = HttpContext.GetGlobalResourceObject("FunctionRole", dr.GetString(1)).ToString();
                    dt.Rows.Add(dtRow);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return dt;
        }
        #endregion

        #region GetProjectTabList

        /// <summary>
        /// GetProjectTabList
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetProjectTabList()
        {
            DataTable table = new DataTable();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                StringBuilder sb = new StringBuilder();
                // Reads every heading type without a filter, unlike GetHeadingType, which can
                // leave out IDs 5 and 9.
                sb.AppendFormat("SELECT * FROM HEADING_TYPE");

                cmd.CommandText = sb.ToString();
                SqlDataReader dr = cmd.ExecuteReader();
                table.Columns.Add("HEADING_TYPE_ID");
                table.Columns.Add("NAME");
                while (dr.Read())
                {
                    DataRow tableRow = table.NewRow();
                    string strHeadingTypeID;
                    // Pads IDs below 10 to two characters; joining the string with the SqlInt32
                    // uses the value's text, so ID 5 becomes "05".
                    if (dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID) < 10)
                    {
                        strHeadingTypeID = "0" + dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID);
                    }
                    else
                    {
                        strHeadingTypeID = dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID).ToString();
                    }

                    tableRow["HEADING_TYPE_ID"] = strHeadingTypeID;
                    // NAME is taken as stored in the table, not looked up in resources as
                    // GetApproval does.
                    tableRow["NAME"] = dr.GetSqlString((int)HeadingType.NAME);
                    table.Rows.Add(tableRow);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return table;
        }

        #endregion

        #region GetHeadingType

        /// <summary>
        /// GetHeadingType
        /// </summary>
        /// <param name="bIsVendor"></param>
        /// <returns></returns>
        public static DataTable GetHeadingType(bool bIsVendor, ProjectType pType)
        {
            DataTable table = new DataTable();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                StringBuilder sb = new StringBuilder();
                // Heading type 9 is never shown to vendors: it is excluded in SQL here, before the
                // feature checks below run.
                if (bIsVendor)
                {
                    sb.Append("SELECT * FROM HEADING_TYPE WHERE HEADING_TYPE_ID <> 9");
                }
                else
                {
                    sb.Append("SELECT * FROM HEADING_TYPE");
                }
                cmd.CommandText = sb.ToString();
                SqlDataReader dr = cmd.ExecuteReader();
                DataRow tableRow;
                table.Columns.Add("HEADING_TYPE_ID");
                table.Columns.Add("NAME");
                // flag decides for each row whether it is added; it is reset at the top of every
                // iteration so a value from the previous row cannot carry over.
                bool flag = false;
                while (dr.Read())
                {
                    flag = false;
                    // Heading type 5 is listed only when the SpareParts product feature is on, and
                    // type 9 only when ExecutiveSummaryReports is on; every other ID that the
                    // query returns is always listed.
                    if (dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID) == 5)
                    {
                        if (Globals.isProductFeature(ProductFeatures.SpareParts))
                            flag = true;
                        else
                            flag = false;
                    }
                    else if (dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID) == 9)
                    {
                        if (Globals.isProductFeature(ProductFeatures.ExecutiveSummaryReports))
                            flag = true;
                        else
                            flag = false;
                    }
                    else
                    {
                        flag = true;
                    }

                    if (flag)
                    {
                        tableRow = table.NewRow();
                        string strHeadingTypeID;
                        // Same two-digit padding as GetProjectTabList: 3 becomes "03", while 10
                        // and above are kept as they are.
                        if (dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID) < 10)
                        {
                            strHeadingTypeID = "0" + dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID);
                        }
                        else
                        {
                            strHeadingTypeID = dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID).ToString();
                        }

                        tableRow["HEADING_TYPE_ID"] = strHeadingTypeID;
                        tableRow["NAME"] = dr.GetSqlString((int)HeadingType.NAME);
                        table.Rows.Add(tableRow);
                    }
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return table;
        }


        #endregion

        #region GetHeadingTypeWithOutSpareAndExecSummary

        /// <summary>
        /// Lists heading types with IDs 5 and 9 removed in SQL, whatever the product features, and
        /// applies the same two-digit ID padding. This equals what GetHeadingType returns for a
        /// non-vendor when both the SpareParts and ExecutiveSummaryReports features are off.
        /// </summary>
        public static DataTable GetHeadingTypeWithOutSpareAndExecSummary()
        {
            DataTable table = new DataTable();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT * FROM HEADING_TYPE WHERE HEADING_TYPE_ID NOT IN (5,9)");

                cmd.CommandText = sb.ToString();
                SqlDataReader dr = cmd.ExecuteReader();

                table.Columns.Add("HEADING_TYPE_ID");
                table.Columns.Add("NAME");

                while (dr.Read())
                {
                    DataRow tableRow = table.NewRow();
                    string strHeadingTypeID;
                    if (dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID) < 10)
                    {
                        strHeadingTypeID = "0" + dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID);
                    }
                    else
                    {
                        strHeadingTypeID = dr.GetSqlInt32((int)HeadingType.HEADING_TYPE_ID).ToString();
                    }

                    tableRow["HEADING_TYPE_ID"] = strHeadingTypeID;
                    tableRow["NAME"] = dr.GetSqlString((int)HeadingType.NAME);
                    table.Rows.Add(tableRow);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return table;
        }

        #endregion

        #region GetCurRecord

        /// <summary>
        /// GetCurRecord
        /// </summary>
        /// <param name="RoleID"></param>
        /// <param name="FuncID"></param>
        /// <param name="Permission"></param>
        /// <returns></returns>
        public static int GetCurRecord(int RoleID, int FuncID, int Permission)
        {
            // Picks the hundred-wide band holding FuncID as two text bounds: FuncID 345 fails the
            // tests up to 299 and stops at num <= 399, giving slave "300" and strto "399".
            int num = FuncID;
            string strto = "";
            string slave = "";
            // Any FuncID of 199 or less, including zero and negative values, uses the band 100 to
            // 199; the chain covers bands up to 1399 and sets no bounds above that.
            if (num <= 199)
            {
                strto = "199";
                slave = "100";

            }
            else
            {
                if (num <= 299)
                {
                    strto = "299";
                    slave = "200";

                }
                else
                {
                    if (num <= 399)
                    {
                        strto = "399";
                        slave = "300";

                    }
                    else
                    {
                        if (num <= 499)
                        {
                            strto = "499";
                            slave = "400";

                        }
                        else
                        {
                            if (num <= 599)
                            {
                                strto = "599";
                                slave = "500";

                            }
                            else
                            {
                                if (num <= 699)
                                {
                                    strto = "699";
                                    slave = "600";

                                }
                                else
                                {
                                    if (num <= 799)
                                    {
                                        strto = "799";
                                        slave = "700";

                                    }
                                    else
                                    {
                                        if (num <= 899)
                                        {
                                            strto = "899";
                                            slave = "800";

                                        }
                                        else
                                        {
                                            if (num <= 999)
                                            {
                                                strto = "999";
                                                slave = "900";

                                            }
                                            else
                                            {
                                                if (num <= 1099)
                                                {
                                                    strto = "1099";
                                                    slave = "1000";

                                                }
                                                else
                                                {
                                                    if (num <= 1199)
                                                    {
                                                        strto = "1199";
                                                        slave = "1100";

                                                    }
                                                    else
                                                    {
                                                        if (num <= 1299)
                                                        {
                                                            strto = "1299";
                                                            slave = "1200";

                                                        }
                                                        else
                                                        {
                                                            if (num <= 1399)
                                                            {
                                                                strto = "1399";
                                                                slave = "1300";

                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                StringBuilder sb = new StringBuilder();
                // Counts rows for the role and permission whose FUNCTION_ID lies in the band, both
                // bounds included. With RoleID 2, Permission 1 and FuncID 345, the text ends
                // "where role_id=2 and permission=1 and function_id>=300 and function_id<=399".
                sb.Append("SELECT COUNT(*) FROM dbo.FUNCTION_ROLE_RIGHTS");
                sb.Append(" where role_id=" + RoleID.ToString());
                sb.Append(" and permission=" + Permission.ToString());
                sb.Append(" and function_id>=" + slave);
                sb.Append(" and function_id<=" + strto);
                cmd.CommandText = sb.ToString();
                // COUNT(*) comes back as an int, so the cast unboxes it directly; returning from
                // inside try still runs the finally block that closes the connection.
                return (int)cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
        }

        #endregion

        #region GetChecked

        /// <summary>
        /// GetChecked
        /// </summary>
        /// <param name="RoleID">角色ID</param>
        /// <param name="FuncID">模块ID</param>
        /// <param name="Permission">权限ID</param>
        /// <returns>string</returns>
        public static string GetChecked(string RoleID, string FuncID, string Permission)
        {
            SqlCommand cmd = new SqlCommand();
            string checkedText = "";
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                StringBuilder sb = new StringBuilder();
                // The inner query gives each row a text key: a FUNCTION_ID below 1000 gets one
                // leading zero, and the permission, cast to one character, is appended to it.
                sb.AppendFormat("SELECT COUNT(*) FROM (");
                sb.AppendFormat(" SELECT FUNCTION_ID = CASE");
                sb.AppendFormat(" WHEN FUNCTION_ID < 1000 THEN '0'+ CAST(FUNCTION_ID AS varchar(5))");
                sb.AppendFormat(" ELSE CAST(FUNCTION_ID AS varchar(5))");
                sb.AppendFormat(" END,ROLE_ID,CAST(PERMISSION AS varchar(1)) AS PERMISSION");
                sb.AppendFormat(" FROM FUNCTION_ROLE_RIGHTS)A");
                // The same key is built from the arguments by joining FuncID and Permission as
                // strings. FuncID "0345" with Permission "2" gives "03452", which matches a row
                // with FUNCTION_ID 345 and PERMISSION 2, so callers must pass FuncID already
                // padded in the same way.
                sb.AppendFormat(" WHERE A.FUNCTION_ID+A.PERMISSION = @FunctionPermission");
                sb.AppendFormat(" AND A.ROLE_ID = @RoleID");
                cmd.CommandText = sb.ToString();
                cmd.Parameters.AddWithValue("@FunctionPermission", FuncID + Permission);
                // A null RoleID is sent as DBNull. Under SQL comparison rules ROLE_ID = NULL is
                // never true, so the count is 0 and the result is an empty string.
                cmd.Parameters.AddWithValue("@RoleID", (object)RoleID ?? DBNull.Value);
                int cout = (int)cmd.ExecuteScalar();
                // The result is the literal "checked" when at least one row matches, and an empty
                // string otherwise.
                if (cout > 0)
                {
                    checkedText = "checked";
                }
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return checkedText;
        }

        #endregion

        #region IsExist

        /// <summary>
        /// IsExist
        /// </summary>
        /// <param name="RoleID"></param>
        /// <param name="FuncID"></param>
        /// <param name="permission"></param>
        /// <returns></returns>
        public static bool IsExist(int RoleID, int FuncID, Permisson permission)
        {
            SqlCommand cmdMain = new SqlCommand();
            try
            {
                cmdMain.Connection = new SqlConnection();
                cmdMain.Connection.ConnectionString = Globals.ConnectionString;
                cmdMain.Connection.Open();
                // Matches one exact function, role and permission; the enum is cast to its
                // integer, so the SQL carries the number, not the member name.
                cmdMain.CommandText = string.Format("SELECT COUNT(*) FROM FUNCTION_ROLE_RIGHTS " +
                    " WHERE FUNCTION_ID={0} AND ROLE_ID={1} AND PERMISSION={2}", FuncID, RoleID, (int)permission);

                int iCount = (int)cmdMain.ExecuteScalar();
                // Any count of one or more means the right exists, so duplicate rows still give
                // true; false is returned only after the finally block has closed the connection.
                if (iCount >= 1)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(cmdMain.CommandText, ex);
            }
            finally
            {
                cmdMain.Connection.Close();
                cmdMain = null;
            }

            return false;
        }

        #endregion

        #region isChecked

        /// <summary>
        /// isChecked
        /// </summary>
        /// <param name="iRole"></param>
        /// <param name="iFunctionID"></param>
        /// <param name="iPermission"></param>
        /// <returns></returns>
        public static bool IsChecked(int iRole, int iFunctionID, int iPermission)
        {
            SqlConnection cnCategory = new SqlConnection();
            cnCategory.ConnectionString = Globals.ConnectionString;
            SqlCommand cmdCategory = new SqlCommand();
            cmdCategory.Connection = cnCategory;
            // The connection opens before the try block, so a failure to open is not wrapped with
            // the SQL text the way the other errors here are.
            cnCategory.Open();

            try
            {
                // The same lookup as IsExist, but the permission is a plain int, so values outside
                // the Permisson enum can be checked as well.
                cmdCategory.CommandText = string.Format("SELECT COUNT(*) FROM FUNCTION_ROLE_RIGHTS "
                    + "WHERE FUNCTION_ID ={0} "
                    + "AND ROLE_ID = {1}"
                    + " AND PERMISSION={2}",
                    iFunctionID,
                    iRole,
                    iPermission);


                // The scalar is converted through its text, which for a COUNT result gives the
                // same number as a direct cast.
                int iCount = Convert.ToInt32(cmdCategory.ExecuteScalar().ToString());
                if (iCount >= 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(cmdCategory.CommandText, ex);
            }
            finally
            {
                cnCategory.Close();
                cmdCategory = null;
                cnCategory = null;
            }

        }

        #endregion

        #region Insert

        /// <summary>
        /// Insert
        /// </summary>
        /// <param name="RoleID"></param>
        /// <param name="FuncID"></param>
        /// <param name="Permission"></param>
        /// <returns></returns>
        public static bool Insert(int RoleID, int FuncID, int Permission)
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmdMain = new SqlCommand();
            cmdMain.Connection = cn;
            cn.Open();

            try
            {
                string strSQL;
                // Adds one rights row without checking first whether it exists. Calling it for a
                // right already present adds another row unless the table forbids duplicates, and
                // IsExist and IsChecked then still report true.
                strSQL = "INSERT INTO FUNCTION_ROLE_RIGHTS( " +
                     "ROLE_ID, FUNCTION_ID, PERMISSION) VALUES(" +
                     RoleID + ","
                     + FuncID.ToString() + ","
                     + Permission +
                    ")";

                cmdMain.CommandText = strSQL;
                cmdMain.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(cmdMain.CommandText, ex);
            }

            cn.Close();
            cmdMain = null;
            cn = null;

            // Returns true whenever the INSERT ran without throwing; failures reach the caller as
            // an Exception carrying the SQL text.
            return true;
        }

        #endregion

        #region DeleteAllDocument

        /// <summary>
        /// DeleteAllDocument
        /// </summary>
        /// <param name="RoleID"></param>
        /// <param name="FuncID"></param>
        /// <param name="Permission"></param>
        /// <returns></returns>
        public static bool DeleteAllDocument(int RoleID, int FuncID, int Permission)
        {
            bool boolResult = false;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmdMain = new SqlCommand();
            cmdMain.Connection = cn;
            cn.Open();

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("DELETE FROM FUNCTION_ROLE_RIGHTS");
                sb.Append(" WHERE ROLE_ID = " + RoleID.ToString());
                // FuncID is used as a prefix of function IDs: "00" and "99" are appended to its
                // text, so FuncID 3 covers IDs 300 to 399 and FuncID 101 covers 10100 to 10199.
                sb.Append(" AND FUNCTION_ID <= " + FuncID.ToString() + "99");
                sb.Append(" AND FUNCTION_ID >= " + FuncID.ToString() + "00");
                // For the Show permission, rows of every permission in the band are deleted; any
                // other permission deletes only rows carrying that value.
                if (Permission != (int)Permisson.Show)
                {
                    sb.Append(" AND PERMISSION = " + Permission.ToString());
                }
                cmdMain.CommandText = sb.ToString();
                int iResult = cmdMain.ExecuteNonQuery();
                // The result is true only when exactly one row was deleted. Removing none or
                // several rows both give false, so false does not mean nothing was removed.
                if (iResult == 1)
                {
                    boolResult = true;
                }
                else
                {
                    boolResult = false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(cmdMain.CommandText, ex);
            }

            cn.Close();
            cmdMain = null;
            cn = null;

            return boolResult;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="RoleID"></param>
        /// <param name="FuncID"></param>
        /// <param name="Permission"></param>
        /// <returns></returns>
        public static bool Delete(int RoleID, int FuncID, int Permission)
        {
            UserProjectRoleLinkList lstUserProjecRolesLinks = new UserProjectRoleLinkList((int)CommonType.ARC_TPI);
            lstUserProjecRolesLinks.LoadByRole(RoleID);

            bool boolResult = false;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmdMain = new SqlCommand();
            cmdMain.Connection = cn;
            cn.Open();

            try
            {
                // Deletes by exact role and function; for Show, the rows of every permission on
                // that function go, otherwise only the row of the given permission.
                string strSql = "DELETE FROM FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = " + RoleID.ToString() + " AND FUNCTION_ID = " + FuncID.ToString();
                if (Permission != (int)Permisson.Show)
                {
                    strSql += " AND PERMISSION = " + Permission.ToString();
                }
                cmdMain.CommandText = strSql;
                int intResult = cmdMain.ExecuteNonQuery();
                // True only when exactly one row was removed; with Show, removing several
                // permission rows returns false even though all of them were deleted.
                if (intResult == 1)
                {
                    boolResult = true;
                }
                else
                {
                    boolResult = false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(cmdMain.CommandText, ex);
            }

            cn.Close();
            cmdMain = null;
            cn = null;

            return boolResult;
        }

        #endregion

        #region Add

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="functionRole"></param>
        /// <returns></returns>
        public bool Add(FunctionRole functionRole)
        {
            // Appends the item with no duplicate check and always returns true; the Load methods
            // call it once for each row read.
            m_Items.Add(functionRole);
            return true;

        }

        #endregion

        #region

        /// <summary>
        /// GetShowTable2
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public System.Data.DataTable GetShowTable2(System.Data.DataTable dt)
        {
            // Changes the table passed in and returns that same instance. The table must already
            // have ROLE_ID and FUNCTION_ID columns, as GetShowTable creates them. The three new
            // columns are added without a check, so a table that already has any of them makes Add
            // throw DuplicateNameException.
            dt.Columns.Add("FUNCTION_ID2");
            dt.Columns.Add("FUNCTION_NAME2");
            // BUTTON_ENABLE is created but given no value here.
            dt.Columns.Add("BUTTON_ENABLE");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Every existing row is stamped with this instance's role, replacing whatever
                // ROLE_ID it held before.
                dt.Rows[i]["ROLE_ID"] = m_Role_ID;
                // Certain functions are paired with a second function: a row with FUNCTION_ID
                // 10048 gets FUNCTION_ID2 10060 and the ChangeStatus text. Rows with other IDs
                // keep FUNCTION_ID2 and FUNCTION_NAME2 empty. FUNCTION_ID must hold a value that
                // converts to an int.
                if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10048)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10060;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10060);
                }
                else if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10049)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10061;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10061);
                }
                else if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10050)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10062;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10062);
                }
                else if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10051)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10127;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10127);
                }
                else if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10055)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10064;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10064);
                }
                else if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10056)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10165;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10165);
                }
                else if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10057)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10066;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10066);
                }
                else if (Convert.ToInt32(dt.Rows[i]["FUNCTION_ID"]) == 10058)
                {
                    dt.Rows[i]["FUNCTION_ID2"] = 10067;
                    dt.Rows[i]["FUNCTION_NAME2"] = GetFunctionName(10067);
                }
            }
            // Four rows that carry only a second function are then appended, in the order 10068,
            // 10069, 10076 and 10070. Each has FUNCTION_ID 0, and its other columns stay DBNull.
            DataRow dr = dt.NewRow();
            dr["ROLE_ID"] = m_Role_ID;
            dr["FUNCTION_ID"] = 0;
            dr["FUNCTION_ID2"] = 10068;
            dr["FUNCTION_NAME2"] = GetFunctionName(10068);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ROLE_ID"] = m_Role_ID;
            dr["FUNCTION_ID"] = 0;
            dr["FUNCTION_ID2"] = 10069;
            dr["FUNCTION_NAME2"] = GetFunctionName(10069);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ROLE_ID"] = m_Role_ID;
            dr["FUNCTION_ID"] = 0;
            dr["FUNCTION_ID2"] = 10076;
            dr["FUNCTION_NAME2"] = GetFunctionName(10076);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ROLE_ID"] = m_Role_ID;
            dr["FUNCTION_ID"] = 0;
            dr["FUNCTION_ID2"] = 10070;
            dr["FUNCTION_NAME2"] = GetFunctionName(10070);
            dt.Rows.Add(dr);


            return dt;
        }
        /// <summary>
        /// Builds one row per entry of m_AryFunctionID, in array order, for the role held in
        /// m_Role_ID, with one column per permission. Each permission column starts at "0" and is
        /// set to the FunctionRoleRightsID of a loaded item with that function and permission, so a
        /// non-zero value both marks the right as granted and carries the row's key.
        /// </summary>
        public System.Data.DataTable GetShowTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ROLE_ID");
            dt.Columns.Add("FUNCTION_ID");
            dt.Columns.Add("FUNCTION_NAME");
            dt.Columns.Add("SHOW");
            dt.Columns.Add("ADD");
            dt.Columns.Add("EDIT");
            dt.Columns.Add("DELETE");
            // With an empty function array, the table has its seven columns and no rows.
            for (int i = 0; i < m_AryFunctionID.Length; i++)
            {
                DataRow dr = dt.NewRow();
                dr["ROLE_ID"] = m_Role_ID;
                dr["FUNCTION_ID"] = m_AryFunctionID[i];
                // Function IDs that have no case in GetFunctionName get the
                // FunctionNameNotAvailable text.
                dr["FUNCTION_NAME"] = GetFunctionName(m_AryFunctionID[i]);
                dr["SHOW"] = "0";
                dr["ADD"] = "0";
                dr["EDIT"] = "0";
                dr["DELETE"] = "0";
                // Reads only the items already loaded, so the result reflects the last Load or
                // LoadByUserRole and sends no query. Permissions other than the four handled below
                // are ignored, and when two items share a permission the later one wins.
                FunctionRoles lstFuns = SelectFunctionRoles(Convert.ToInt32(m_AryFunctionID[i]));
                foreach (FunctionRole item in lstFuns)
                {
                    switch (item.Permission)
                    {
                        case (int)Permisson.Show:
                            dr["SHOW"] = item.FunctionRoleRightsID;
                            break;

                        case (int)Permisson.Add:
                            dr["ADD"] = item.FunctionRoleRightsID;
                            break;

                        case (int)Permisson.Edit:
                            dr["EDIT"] = item.FunctionRoleRightsID;
                            break;

                        case (int)Permisson.Delete:
                            dr["DELETE"] = item.FunctionRoleRightsID;
                            break;
                    }
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }


        /// <summary>
        /// Select by Funcion_ID
        /// </summary>
        /// <param name="Function_ID"></param>
        /// <returns></returns>
        private FunctionRoles SelectFunctionRoles(int Function_ID)
        {
            // Collects the loaded items whose FunctionID equals the argument into a new collection
            // made with the parameterless constructor; a function with no loaded rights yields an
            // empty collection.
            FunctionRoles lstFun = new FunctionRoles();
            foreach (FunctionRole item in this)
            {
                if (item.FunctionID == Function_ID)
                {
                    // Adds straight to the other instance's m_Items, bypassing Add; this works
                    // because both objects are of this class.
                    lstFun.m_Items.Add(item);
                }

            }
            return lstFun;
        }

        /// <summary>
        /// GetFunctionName
        /// </summary>
        /// <param name="FuncID"></param>
        /// <returns></returns>
        private string GetFunctionName(int FuncID)
        {
            // Maps a function ID to display text by choosing a key in the FunctionRole global
            // resources, so 10049 gives the TeamApproval text. Any ID without a case, including
            // the 0 that GetShowTable2 writes, falls through to FunctionNameNotAvailable.
            switch (FuncID)
            {
                case 10117:
                    return this.GetGlobalString("ManageTPIUserRoles");
                case 10015:
                    return this.GetGlobalString("TenderDocument");
                case 10016:
                    return this.GetGlobalString("SpecificationDocument");
                case 10017:
                    return this.GetGlobalString("Hidden");
                case 10018:
                    return this.GetGlobalString("WhereUsePart");
                case 10019:
                    return this.GetGlobalString("Consumable");
                case 10020:
                    return this.GetGlobalString("Pricing");
                case 10021:
                    return this.GetGlobalString("AFE");
                case 10022:
                    return this.GetGlobalString("Inspections");
                case 10023:
                    return this.GetGlobalString("NonCompliance");
                case 10024:
                    return this.GetGlobalString("UserReport");
                case 10030:
                    return this.GetGlobalString("Overview");
                case 10031:
                    return this.GetGlobalString("Status");
                case 10032:
                    return this.GetGlobalString("ApprovalSubmissionStatus");
                case 10033:
                    return this.GetGlobalString("VendorProjectStatus");
                case 10034:
                    return this.GetGlobalString("ManageUser");
                case 10037:
                    return this.GetGlobalString("SubmissionStatistics");
                case 10038:
                    return this.GetGlobalString("VendorShortList");
                case 10039:
                    return this.GetGlobalString("NonCompliant");
                case 10040:
                    return this.GetGlobalString("Score");
                case 10041:
                    return this.GetGlobalString("NegotiationProgress");
                case 10042:
                    return this.GetGlobalString("PricingComparison");
                case 10161:
                    return this.GetGlobalString("CombineEvaluationReport");
                case 10162:
                    return this.GetGlobalString("ResponseComparison");
                case 10163:
                    return this.GetGlobalString("ViewCommericalVendorResponse");
                case 10164:
                    return this.GetGlobalString("ViewTechnicalVendorResponse");
                case 10167:
                    return this.GetGlobalString("ManageCommercialInformation");
                case 10099:
                    return this.GetGlobalString("ShowVendorReports");
                case 10043:
                    return this.GetGlobalString("ExcutiveSummary");
                case 10098:
                    return this.GetGlobalString("ShowTimeLine");
                case 10044:
                    return this.GetGlobalString("DeliveryProgress");
                case 10045:
                    return this.GetGlobalString("Reminder");
                case 10046:
                    return this.GetGlobalString("ReminderInternal");
                case 10047:
                    return this.GetGlobalString("ReminderVendor");
                case 10048:
                    return this.GetGlobalString("Available");
                case 10049:
                    return this.GetGlobalString("TeamApproval");
                case 10050:
                    return this.GetGlobalString("AFEinProcess");
                case 10051:
                    return this.GetGlobalString("AwaitingPublication");
                case 10052:
                    return this.GetGlobalString("Published");
                case 10053:
                    return this.GetGlobalString("TenderClosedBidsAwaitingOpening");
                case 10054:
                    return this.GetGlobalString("BidsOpenEvaluating");
                case 10055:
                    return this.GetGlobalString("Negotiating");
                case 10056:
                    return this.GetGlobalString("TenderCommitteeApprovingWinningBid");
                case 10057:
                    return this.GetGlobalString("Awarded");
                case 10058:
                    return this.GetGlobalString("VariationOrderAFE");
                case 10060:
                    return this.GetGlobalString("ChangeStatus");
                case 10061:
                    return this.GetGlobalString("StartTeamApproval");
                case 10062:
                    return this.GetGlobalString("ManageAFE");
                case 10127:
                    return this.GetGlobalString("RestartPreparation");
                case 10064:
                    return this.GetGlobalString("ReOpenNegotiation");
                case 10066:
                    return this.GetGlobalString("SetContractStartDate");
                case 10067:
                    return this.GetGlobalString("CreateSupplementaryAFEInBudget");
                case 10068:
                    return this.GetGlobalString("CreateSupplementaryAFEOverBudget");
                case 10069:
                    return this.GetGlobalString("SetPublicationDate");
                case 10070:
                    return this.GetGlobalString("SendInvitationToTenderToVendor");
                case 10074:
                    return this.GetGlobalString("Attachments");
                case 10075:
                    return this.GetGlobalString("Deliverables");
                case 10136:
                    return this.GetGlobalString("CompareTenders");
                case 10076:
                    return this.GetGlobalString("SetProjectCurrency");
                case 10086:
                    return this.GetGlobalString("CatItemtypeEstimateUnit");
                case 10090:
                    return this.GetGlobalString("ManageInspections");
                case 10153:
                    return this.GetGlobalString("UpdatePunchlistStatus");
                case 10100:
                    return this.GetGlobalString("EditName");
                case 10101:
                    return this.GetGlobalString("EditID");
                case 10102:
                    return this.GetGlobalString("EditDepartment");
                case 10103:
                    return this.GetGlobalString("EditCategory");
                case 10104:
                    return this.GetGlobalString("EditItemType");
                case 10105:
                    return this.GetGlobalString("EditRFxType");
                case 10106:
                    return this.GetGlobalString("EditParticipation");
                case 10107:
                    return this.GetGlobalString("EditPublicationDates");
                case 10155:
                    return this.GetGlobalString("ManageLinkedTenders");
                case 10108:
                    return this.GetGlobalString("EditProjectVisibilityDate");
                case 10109:
                    return this.GetGlobalString("EditAuthenticatedUserOptions");
                case 10110:
                    return this.GetGlobalString("EditDisclosureOptions");
                case 10111:
                    return this.GetGlobalString("EditApprovalOptions");
                case 10112:
                    return this.GetGlobalString("EditProjectCosting");
                case 10113:
                    return this.GetGlobalString("EditProjectCurrency");
                case 10114:
                    return this.GetGlobalString("EditProjectDescription");
                case 10137:
                    return this.GetGlobalString("EditAdditionalLanguages");
                case 10151:
                    return this.GetGlobalString("EditPriceDiscount");
                case 10150:
                    return this.GetGlobalString("EditPricingItem");
                case 10139:
                    return this.GetGlobalString("ReOrderDocuments");
                case 10115:
                    return this.GetGlobalString("ManageInternalUserRoles");
                case 10116:
                    return this.GetGlobalString("ManageVendorUserRoles");
                case 10118:
                    return this.GetGlobalString("StartFinancialApproval");
                case 10119:
                    return this.GetGlobalString("StartPublicationApproval");
                case 10120:
                    return this.GetGlobalString("SendInvitationsToVendors");
                case 10121:
                    return this.GetGlobalString("PublishTender");
                case 10122:
                    return this.GetGlobalString("OpenBids");
                case 10123:
                    return this.GetGlobalString("ShortlistVendors");
                case 10134:
                    return this.GetGlobalString("SetTechNegEndDate");
                case 10133:
                    return this.GetGlobalString("SetFinNegEndDate");
                case 10165:
                    return this.GetGlobalString("SelectWinningBid");
                case 10125:
                    return this.GetGlobalString("ObtainSupplementaryAFE");
                case 10126:
                    return this.GetGlobalString("RecoverArchivedTender");
                case 10132:
                    return this.GetGlobalString("SetTenderCompletedStatus");
                case 10128:
                    return this.GetGlobalString("GenerateTenderDocuments");
                case 10135:
                    return this.GetGlobalString("SendEmailToUnsuccessfulBidders");
                case 10138:
                    return this.GetGlobalString("MakeTemplateAvailable");
                case 10129:
                    return this.GetGlobalString("VendorSubmitBid");
                case 10082:
                    return this.GetGlobalString("NotifyProjectItemDelivery");
                case 10083:
                    return this.GetGlobalString("NotifySystemMessages");
                case 10166:
                    return this.GetGlobalString("NotifyOpenInspections");
                case 10130:
                    return this.GetGlobalString("NotifyUnopenedCorrespondence");
                case 10131:
                    return this.GetGlobalString("NotifyOptionNeedAccepted");
                case 10084:
                    return this.GetGlobalString("EditVendorSubmission");
                case 10091:
                    return this.GetGlobalString("ManageTechnicalBidEvaluations");
                case 10092:
                    return this.GetGlobalString("ManageCommercialBidEvaluations");
                case 10147:
                    return this.GetGlobalString("EditProjectSubmitByDate");
                case 10148:
                    return this.GetGlobalString("EditProjectExpectResultByDate");
                case 10140:
                    return this.GetGlobalString("StartContentApproval");
                case 10141:
                    return this.GetGlobalString("StartBidSubmissionApproval");
                case 10142:
                    return this.GetGlobalString("StartProjectStartApproval");
                case 10143:
                    return this.GetGlobalString("StartContractAwardApproval");
                case 10144:
                    return this.GetGlobalString("SetBidSubmissionDate");
                case 10145:
                    return this.GetGlobalString("SetBidResult");
                case 10146:
                    return this.GetGlobalString("ShowBidPricing");
                case 10152:
                    return this.GetGlobalString("AcceptAndNegotiate");
                default:
                    return this.GetGlobalString("FunctionNameNotAvailable");
            }
        }

        #endregion
    }
}
