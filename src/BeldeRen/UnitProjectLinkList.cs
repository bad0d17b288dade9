/*
 * Holds the unit-to-project links of one project, using direct SQL on UNIT_PROJECT_LINK and
 * wrapping each row id in a UnitProjectLink built with the caller's user context. Each Load method
 * calls base.Clear() and refills the list from its own query. The Filter methods then prune that
 * list in memory by SubmissionStatus and isInspect, so a filter acts only on what the last load or
 * add left. Add, AddTPI and GetUnitProjectLinkID write or look up one row and append it. Database
 * methods open their own connection from Globals.ConnectionString and trace caught exceptions
 * instead of rethrowing, so callers see a null link, false or a short count.
 */
namespace BeldeRen
{
    using System;
    using System.Collections;
    using System.Data.SqlClient;
    using BeldeRen.BaseClasses;
    using BeldeRen.Utils;

    public class UnitProjectLinkList : BaseCollection
    {
        /// <summary>
        /// Only the constructor assigns this field, and it sets it to false, so Add's duplicate
        /// check and its insert both use INSPECT 0.
        /// </summary>
        private bool m_isInspect;
        private bool m_isVendor;
        /// <summary>
        /// Fixed at construction and used to scope the project queries. Load, LoadByVendor, Remove
        /// and IsTpiUnit ignore it, and the static Duplicate takes its project ids as arguments.
        /// </summary>
        private int m_ProjectID;

        /// <summary>
        /// Passes Preload as false, so no query runs until a Load method is called.
        /// </summary>
        public UnitProjectLinkList(int iUserContextID, int iProjectID) : this(iUserContextID, iProjectID, false) { }
        /// <summary>
        /// With Preload true the constructor runs LoadByProject at once. Construction then opens a
        /// connection and fills the list with every link of the project, whatever its unit type or
        /// INSPECT value.
        /// </summary>
        public UnitProjectLinkList(int iUserContextID, int iProjectID, bool Preload) : base(iUserContextID)
        {
            this.m_ProjectID = iProjectID;
            this.m_isVendor = false;
            this.m_isInspect = false;
            if (Preload)
            {
                this.LoadByProject();
            }
        }

        public UnitProjectLink ItemByID(string Name)
        {
            return (UnitProjectLink)base.ItemByID(Name);
        }

        /// <summary>
        /// Both ItemByID overloads only cast what the base lookup returns. What happens when
        /// nothing matches is decided by the base class.
        /// </summary>
        public UnitProjectLink ItemByID(int ID)
        {
            return (UnitProjectLink)base.ItemByID(ID);
        }

        /// <summary>
        /// Links UnitID to this project unless a row with the same project, unit and INSPECT value
        /// already exists. For example, with project 7 a second Add(12) finds a count of 1, traces
        /// the message and returns null without touching the list. The connection is opened before
        /// the try, so a failure to open reaches the caller instead of being traced.
        /// </summary>
        public UnitProjectLink Add(int UnitID)
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            UnitProjectLink link = null;
            try
            {
                command.CommandText = string.Format("SELECT COUNT(UNIT_PROJECT_LINK_ID) FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0} AND INSPECT={1} AND UNIT_ID = {2}", this.m_ProjectID, this.m_isInspect ? 1 : 0, UnitID);
                int num = Convert.ToInt32(command.ExecuteScalar());
                if (num == 0)
                {
                    command.CommandText = string.Format("INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID, INSPECT) VALUES({0},{1},{2})", this.m_ProjectID, UnitID, this.m_isInspect ? 1 : 0);
                    command.ExecuteNonQuery();
                    // The new link's id is read as this insert's identity right after the insert.
                    command.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                    int iID = Convert.ToInt32(command.ExecuteScalar().ToString());
                    link = new UnitProjectLink(iID, this.m_UserContextID);
                    // Only the insert branch appends, so the list grows exactly when a row was
                    // written.
                    this.m_Items.Add(link);
                }
                else
                {
                    Debug.Trace("Unit is already assigned to the project");
                }
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            // Close runs after the catch, so it also runs when a query failed and was traced.
            connection.Close();
            command = null;
            connection = null;
            // The result is the new link when the insert ran. If the unit was already linked, or
            // an error was traced, it is null.
            return link;
        }

        /// <summary>
        /// Ensures the unit has a link to this project with INSPECT 1, either by inserting a new
        /// row with that value or by switching existing rows to it. Unlike Add, it returns a link
        /// in both branches and null only after a traced error.
        /// </summary>
        public UnitProjectLink AddTPI(int UnitID)
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            UnitProjectLink link = null;
            try
            {
                // This check ignores INSPECT, so any existing link for the unit goes to the UPDATE
                // branch below. That branch adds the existing link to the list and returns it.
                command.CommandText = string.Format("SELECT COUNT(UNIT_PROJECT_LINK_ID) FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0} AND UNIT_ID = {1}", this.m_ProjectID, UnitID);
                if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                {
                    command.CommandText = string.Format("INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID, INSPECT) VALUES({0},{1},1)", this.m_ProjectID, UnitID);
                    command.ExecuteNonQuery();
                    // The new id is taken the same way as in Add, from the insert's identity.
                    command.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                    int iID = Convert.ToInt32(command.ExecuteScalar().ToString());
                    link = new UnitProjectLink(iID, this.m_UserContextID);
                    this.m_Items.Add(link);
                }
                else
                {
                    // The UPDATE sets INSPECT on every row for this project and unit. If there are
                    // several, the SELECT below returns the first id the server yields.
                    command.CommandText = string.Format("UPDATE UNIT_PROJECT_LINK SET INSPECT = 1 WHERE PROJECT_ID = {0} AND UNIT_ID = {1}", this.m_ProjectID, UnitID);
                    command.ExecuteNonQuery();
                    command.CommandText = string.Format("SELECT UNIT_PROJECT_LINK_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0} AND UNIT_ID = {1}", this.m_ProjectID, UnitID);
                    link = new UnitProjectLink(Convert.ToInt32(command.ExecuteScalar()), this.m_UserContextID);
                    this.m_Items.Add(link);
                }
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            connection.Close();
            command = null;
            connection = null;
            return link;
        }

        /// <summary>
        /// Appends an existing object with no database write and no duplicate check, so the same
        /// link can end up in the list twice.
        /// </summary>
        public void Add(UnitProjectLink u)
        {
            this.m_Items.Add(u);
        }

        /// <summary>
        /// Replaces all links of iToProjectID with copies of iFromProjectID's links. The copies
        /// keep INSPECT, the submission and mail columns and INCLUDE, but get fresh ids because
        /// UNIT_PROJECT_LINK_ID is not in the column list, and COPY_PROJECT_ID is not copied.
        /// Example: if project 3 links units 10 and 11 and project 5 links unit 12, Duplicate(3, 5)
        /// leaves project 5 with units 10 and 11 only. Passing the same id twice deletes that
        /// project's links, copies from the now empty set and commits an empty project.
        /// </summary>
        public static void Duplicate(int iFromProjectID, int iToProjectID)
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            command.Transaction = connection.BeginTransaction();
            try
            {
                // The target project's links are deleted first, so copying twice does not double
                // them. The delete and the insert run in one transaction, so a failed insert
                // leaves the target project's links as they were.
                command.CommandText = string.Format("DELETE FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0}", iToProjectID);
                command.ExecuteNonQuery();
                command.CommandText = string.Format("INSERT INTO UNIT_PROJECT_LINK (UNIT_ID, PROJECT_ID,        INSPECT, SUBMISSION_STATUS, SUBMISSION_STATUS_DATE, UPDATE_USER_ID, UPDATE_TIME, MAIL_SENT, SENT_DETAIL, INCLUDE) \r\n                                                                         SELECT  UNIT_ID, {0} AS PROJECT_ID, INSPECT, SUBMISSION_STATUS, SUBMISSION_STATUS_DATE, UPDATE_USER_ID, UPDATE_TIME, MAIL_SENT, SENT_DETAIL, INCLUDE FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {1}", iToProjectID, iFromProjectID);
                command.ExecuteNonQuery();
                command.Transaction.Commit();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
                command.Transaction.Rollback();
            }
            connection.Close();
            command = null;
            connection = null;
        }

        /// <summary>
        /// Keeps every link whose SubmissionStatus is anything other than NotSuccessful, so links
        /// with any other status stay. Like every filter here, it copies the kept links into a new
        /// ArrayList in their existing order and swaps it in.
        /// </summary>
        public void FilterAwarded()
        {
            ArrayList list = new ArrayList();
            foreach (UnitProjectLink link in this.m_Items)
            {
                if (link.SubmissionStatus != BidSubmissionStatus.NotSuccessful)
                {
                    list.Add(link);
                }
            }
            // Clearing before the swap also empties the old ArrayList for any code still holding a
            // reference to it.
            this.m_Items.Clear();
            this.m_Items = list;
        }

        /// <summary>
        /// Keeps Received, Shortlisted, UserValueChanged and NotSuccessful links, and NotReceived
        /// links only when isInspect is true. Example: from links with Received, NotReceived
        /// without inspect and NotReceived with inspect, the first and third stay. Every other
        /// status is dropped.
        /// </summary>
        public void FilterNoBids()
        {
            ArrayList list = new ArrayList();
            foreach (UnitProjectLink link in this.m_Items)
            {
                if ((link.SubmissionStatus == BidSubmissionStatus.Received) || (((link.SubmissionStatus == BidSubmissionStatus.NotReceived) && link.isInspect) || ((link.SubmissionStatus == BidSubmissionStatus.Shortlisted) || (link.SubmissionStatus == BidSubmissionStatus.UserValueChanged))) || (link.SubmissionStatus == BidSubmissionStatus.NotSuccessful))
                {
                    list.Add(link);
                }
            }
            this.m_Items.Clear();
            this.m_Items = list;
        }

        /// <summary>
        /// Keeps the same statuses as FilterNoBids but drops every NotReceived link, whatever
        /// isInspect says.
        /// </summary>
        public void FilterNoBidsAndTPI()
        {
            ArrayList list = new ArrayList();
            foreach (UnitProjectLink link in this.m_Items)
            {
                if ((link.SubmissionStatus == BidSubmissionStatus.Received) || (link.SubmissionStatus == BidSubmissionStatus.Shortlisted) || (link.SubmissionStatus == BidSubmissionStatus.UserValueChanged) || (link.SubmissionStatus == BidSubmissionStatus.NotSuccessful))
                {
                    list.Add(link);
                }
            }
            this.m_Items.Clear();
            this.m_Items = list;
        }

        /// <summary>
        /// Keeps Received, Shortlisted and NotSuccessful links, and NotReceived only with
        /// isInspect. Unlike FilterNoBids it drops UserValueChanged, and it keeps NotSuccessful
        /// links.
        /// </summary>
        public void FilterNoBidsAndUnsuccessful()
        {
            ArrayList list = new ArrayList();
            foreach (UnitProjectLink link in this.m_Items)
            {
                if (((link.SubmissionStatus == BidSubmissionStatus.Received) || ((link.SubmissionStatus == BidSubmissionStatus.NotReceived) && link.isInspect)) || ((link.SubmissionStatus == BidSubmissionStatus.Shortlisted) || (link.SubmissionStatus == BidSubmissionStatus.NotSuccessful)))
                {
                    list.Add(link);
                }
            }
            this.m_Items.Clear();
            this.m_Items = list;
        }

        /// <summary>
        /// Keeps only Shortlisted links. LoadVendorByProjectPhase uses this when OnlyShortlist is
        /// true.
        /// </summary>
        public void FilterNotShortlisted()
        {
            ArrayList list = new ArrayList();
            foreach (UnitProjectLink link in this.m_Items)
            {
                if (link.SubmissionStatus == BidSubmissionStatus.Shortlisted)
                {
                    list.Add(link);
                }
            }
            this.m_Items.Clear();
            this.m_Items = list;
        }

        /// <summary>
        /// Keeps a link when its status is NotSuccessful or when isInspect is true, so an
        /// inspection link stays whatever its status.
        /// </summary>
        public void FilterUnsuccessful()
        {
            ArrayList list = new ArrayList();
            foreach (UnitProjectLink link in this.m_Items)
            {
                if ((link.SubmissionStatus == BidSubmissionStatus.NotSuccessful) || link.isInspect)
                {
                    list.Add(link);
                }
            }
            this.m_Items.Clear();
            this.m_Items = list;
        }

        /// <summary>
        /// Looks up this project's link for iUnitID and appends it. When no row exists,
        /// ExecuteScalar returns null, which Convert.ToInt32 turns into 0, so the method returns
        /// null and leaves the list alone. The query ignores INSPECT, so when there are several
        /// rows the first one returned is used.
        /// </summary>
        public UnitProjectLink GetUnitProjectLinkID(int iUnitID)
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            UnitProjectLink link = null;
            try
            {
                command.CommandText = string.Format("SELECT UNIT_PROJECT_LINK_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0}  AND UNIT_ID = {1}", this.m_ProjectID, iUnitID);
                int iID = Convert.ToInt32(command.ExecuteScalar());
                if (iID != 0)
                {
                    link = new UnitProjectLink(iID, this.m_UserContextID);
                    this.m_Items.Add(link);
                }
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            connection.Close();
            command = null;
            connection = null;
            return link;
        }

        /// <summary>
        /// Checks the iProjectID argument, not m_ProjectID. The finally block closes the connection
        /// on every path, including the returns inside the try, and a failed query gives false just
        /// like no match.
        /// </summary>
        public bool IsTpiUnit(int iUnitID, int iProjectID)
        {
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("SELECT COUNT(*) FROM dbo.UNIT_PROJECT_LINK  WHERE PROJECT_ID={0} AND UNIT_ID={1} AND INSPECT=1", iProjectID, iUnitID);
                // COUNT(*) comes back from SQL Server as a boxed int, so the direct cast to int
                // works.
                if (((int)command.ExecuteScalar()) > 0)
                {
                    return true;
                }
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
                return false;
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return false;
        }

        /// <summary>
        /// Loads every link with INSPECT 0 across all projects, because m_ProjectID does not narrow
        /// this query. The returned count covers only the rows read before any error that was
        /// traced.
        /// </summary>
        public int Load()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                // TOP 100 PERCENT returns every matching row, and with no ORDER BY the order is
                // whatever the server yields.
                command.CommandText = "SELECT TOP 100 PERCENT UNIT_PROJECT_LINK_ID FROM UNIT_PROJECT_LINK WHERE INSPECT = 0";
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink((int)reader.GetSqlInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads all links of this project, of any unit type and INSPECT value. The constructor
        /// calls this when Preload is true.
        /// </summary>
        public int LoadByProject()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("SELECT TOP 100 PERCENT UNIT_PROJECT_LINK_ID FROM UNIT_PROJECT_LINK WHERE UNIT_PROJECT_LINK.PROJECT_ID = {0}", this.m_ProjectID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink((int)reader.GetSqlInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Takes the UNIT_ID from the USER row for iVendorUserID and loads that unit's links in
        /// every project, ordered by SUBMISSION_STATUS ascending. If no user row matches, the IN
        /// list is empty and so is the result.
        /// </summary>
        public int LoadByVendor(int iVendorUserID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("SELECT TOP 100 PERCENT UNIT_PROJECT_LINK_ID  FROM UNIT_PROJECT_LINK WHERE UNIT_ID IN  (SELECT UNIT_ID FROM [USER] WHERE USER_ID={0}) ORDER BY SUBMISSION_STATUS", iVendorUserID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink((int)reader.GetSqlInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads this project's links whose units have UNIT_TYPE_ID 2, then filters them. When
        /// ApprovalStatus is past Awarded, FilterNoBids applies and OnlyShortlist is ignored.
        /// Otherwise OnlyShortlist true keeps Shortlisted links only, and false keeps them all.
        /// </summary>
        public int LoadVendorByProjectPhase(bool OnlyShortlist)
        {
            Project project = new Project(this.m_ProjectID, this.m_UserContextID);
            this.LoadVendorUnitsByProject();
            // The test compares numeric enum values, with ProjectApprovalStatus.Awarded cast into
            // ApprovalStatus for the comparison.
            if (project.ApprovalStatus > (ApprovalStatus)ProjectApprovalStatus.Awarded)
            {
                this.FilterNoBids();
                return base.Count;
            }
            if (OnlyShortlist)
            {
                this.FilterNotShortlisted();
            }
            return base.Count;
        }

        /// <summary>
        /// Selects links of this project whose unit has UNIT_TYPE_ID 2 and whose SUBMISSION_STATUS
        /// is 2. INSPECT is not checked.
        /// </summary>
        public int LoadShortlistedVendorUnitsByProject()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("\r\n                SELECT dbo.UNIT_PROJECT_LINK.UNIT_PROJECT_LINK_ID\r\n                    FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n                    dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID\r\n                WHERE (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND SUBMISSION_STATUS = {1}", this.m_ProjectID, 2);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink(reader.GetInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Selects this project's links with INSPECT 1 whose unit has UNIT_TYPE_ID 2. AddTPI writes
        /// or updates these rows.
        /// </summary>
        public int LoadTPIUnitByProject()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("\r\n                SELECT dbo.UNIT_PROJECT_LINK.UNIT_PROJECT_LINK_ID\r\n                    FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n                    dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID\r\n                WHERE (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.UNIT_PROJECT_LINK.INSPECT = 1) AND (dbo.UNIT.UNIT_TYPE_ID = 2)", this.m_ProjectID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink(reader.GetInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Selects this project's type-2 unit links, leaving out the project's VENDOR_UNIT_ID unit
        /// and links with INSPECT 1. Because a comparison with NULL is unknown in SQL, rows with a
        /// NULL INSPECT drop out too, and a NULL VENDOR_UNIT_ID returns no rows at all.
        /// </summary>
        public int LoadUnsuccessVendorUnitsByProject()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("\r\n                 SELECT dbo.UNIT_PROJECT_LINK.UNIT_PROJECT_LINK_ID\r\n                    FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n                    dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID \r\n\t\t\t\t\tINNER JOIN DBO.PROJECT ON DBO.UNIT_PROJECT_LINK.PROJECT_ID = DBO.PROJECT.PROJECT_ID\r\n                WHERE (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_TYPE_ID = 2)\r\n\t\t\t\tAND (DBO.UNIT_PROJECT_LINK.UNIT_ID <> DBO.PROJECT.VENDOR_UNIT_ID) AND (DBO.UNIT_PROJECT_LINK.INSPECT <> 1)", this.m_ProjectID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink(reader.GetInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Compares iVendorID with UNIT.UNIT_ID, and unit type is not checked. The SQL batch picks
        /// the column to match: COPY_PROJECT_ID when the project's PROJECT_STATUS_ID is 4,
        /// PROJECT_ID otherwise. If the project row is missing, the subquery yields NULL, the IF
        /// test is not true, and the ELSE branch runs.
        /// </summary>
        public int LoadVendorUnit(int iVendorID)
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("\r\n                IF (SELECT PROJECT_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {0}) = 4\r\n                    BEGIN\r\n                        SELECT dbo.UNIT_PROJECT_LINK.UNIT_PROJECT_LINK_ID\r\n                        FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n                        dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID\r\n                        WHERE (dbo.UNIT_PROJECT_LINK.COPY_PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_ID = {1})\r\n                    END\r\n                ELSE\r\n                    BEGIN\r\n                        SELECT dbo.UNIT_PROJECT_LINK.UNIT_PROJECT_LINK_ID\r\n                        FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n                        dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID\r\n                        WHERE (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_ID = {1})\r\n                    END", this.m_ProjectID, iVendorID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink(reader.GetInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Matches type-2 unit links on COPY_PROJECT_ID instead of PROJECT_ID, so it finds the rows
        /// that carry this project in that column.
        /// </summary>
        public int LoadVendorUnitsByArchiveCopyProject()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("\r\n                SELECT dbo.UNIT_PROJECT_LINK.UNIT_PROJECT_LINK_ID\r\n                    FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n                    dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID\r\n                WHERE (dbo.UNIT_PROJECT_LINK.COPY_PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_TYPE_ID = 2)", this.m_ProjectID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink(reader.GetInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads every type-2 unit link of this project, whatever its INSPECT value or status.
        /// LoadVendorByProjectPhase starts from this list.
        /// </summary>
        public int LoadVendorUnitsByProject()
        {
            base.Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                command.CommandText = string.Format("\r\n                SELECT dbo.UNIT_PROJECT_LINK.UNIT_PROJECT_LINK_ID\r\n                    FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n                    dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID\r\n                WHERE (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_TYPE_ID = 2)", this.m_ProjectID);
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.m_Items.Add(new UnitProjectLink(reader.GetInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                Debug.Trace(exception.Message);
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return this.m_Items.Count;
        }

        /// <summary>
        /// Deletes no row: it sets INSPECT to 0 on link iID, which undoes AddTPI's mark. The id
        /// does not have to belong to this project. When exactly one row changes it calls
        /// base.Clear(), the same call each Load method makes before refilling. When no row changes
        /// it traces the message with the id.
        /// </summary>
        public void Remove(int iID)
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            try
            {
                command.CommandText = string.Format("UPDATE UNIT_PROJECT_LINK SET INSPECT = 0 WHERE UNIT_PROJECT_LINK_ID = {0}", iID);
                if (command.ExecuteNonQuery() == 1)
                {
                    base.Clear();
                }
                else
                {
                    Debug.Trace(Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID);
                }
            }
            catch (Exception exception)
            {
                // The command text is traced before the message, so the trace shows the id that
                // failed.
                Debug.Trace(command.CommandText);
                Debug.Trace(exception.Message);
            }
            connection.Close();
            command = null;
            connection = null;
        }

        /// <summary>
        /// Read-only access by position. An index outside the list makes ArrayList throw, and
        /// positions shift after any load or filter.
        /// </summary>
        public UnitProjectLink this[int index]
        {
            get
            {
                return (UnitProjectLink)this.m_Items[index];
            }
        }
    }
}
