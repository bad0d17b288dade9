/*
 * Loads, adds and removes sets of tender projects held in the inherited item list. Each loader
 * builds a SQL query against PROJECT and its link tables, then appends one Project per returned
 * row. Every Load method first clears the list, opens its own connection from
 * Globals.ConnectionString and closes it in finally, so the collection reflects only the most
 * recent load. Most loaders trace or store errors instead of throwing, which leaves whatever rows
 * were read before the failure. m_isTemplate steers the MASTER condition of Load, and the nested
 * DateRange, reached through DateRangeFilter, adds publication date conditions to the dashboard
 * query in LoadTendersByUser. GetUnits and getChildUnits expand a user's unit into a comma list of
 * descendant unit IDs for unit-based filters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Text;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen 
{
    /// <summary>
    /// Items are kept untyped in the inherited m_Items list, and the indexer and ItemByID overloads
    /// cast them back to Project. Anything added must therefore be a Project, or those casts throw
    /// InvalidCastException.
    /// </summary>
    public class Projects : BaseCollection
    {
        /// <summary>
        /// Written into the MASTER condition of Load as 1 or 0. It is set by the three-argument
        /// constructor and by Add(bool), so a Load after Add(true) lists templates rather than
        /// projects.
        /// </summary>
        internal bool m_isTemplate = false;

        #region Collection Methods

        /// <summary>
        /// Casts the stored item at the given position. An index outside 0 to Count minus one
        /// throws from the underlying list; it never returns null.
        /// </summary>
        public new Project this[int index]
        {
            get { return (Project)m_Items[index]; }
        }
        /// <summary>
        /// Returns the object in the collection with the correct ID. If the index is out of bounds, an
        /// exception is thrown.
        /// </summary>
        /// <param name="Name">The Name to Find</param>
        /// <returns>Returns the specified Project Object or null</returns>
        public new Project ItemByID(string Name)
        {
            // The lookup is done by the base collection and the result is only cast here. A null
            // from the base passes through as null, and an item that is not a Project throws on
            // the cast.
            return (Project)base.ItemByID(Name);
        }
        public new Project ItemByID(int ID)
        {
            // Integer overload used by Remove to reach the Project whose Delete and CopyToHistory
            // run inside its transaction. A null result there means the project was not loaded
            // into this collection.
            return (Project)base.ItemByID(ID);
        }
        #endregion

        /// <summary>
        /// A single filter instance kept for the life of the collection. Callers change its
        /// properties through DateRangeFilter, and LoadTendersByUser reads its Range text when it
        /// builds the non-template query, so settings carry over from one load to the next.
        /// </summary>
        internal DateRange m_DateRangeFilter = new DateRange();

        /// <summary>
        /// Sets m_isTemplate before the optional preload because Load reads it for the MASTER
        /// condition. With bPreload true, the list then holds the context user's role-linked
        /// templates or projects.
        /// </summary>
        public Projects(int iUserContextID, bool isTemplate, bool bPreload) :base(iUserContextID)
        {
            m_isTemplate = isTemplate;
            if (bPreload)
                Load();
        }

        /// <summary>
        /// Builds an empty collection with m_isTemplate false. Nothing is read until one of the
        /// Load methods is called.
        /// </summary>
        public Projects(int iUsercontextID) : base(iUsercontextID)
        {
        }

        /// <summary>
        /// Runs one loader, chosen by option, only when bPreload is true. m_isTemplate is never set
        /// here, so the default branch's Load always lists non-template projects.
        /// </summary>
        public Projects(int iUserContextID, ProjectOption option, bool bPreload) : base (iUserContextID)
        {
            if (bPreload)
            {                
                switch (option)
                { 
                    case ProjectOption.Templates:
                        LoadTemplates();
                        break;
                    case ProjectOption.Projects:
                        LoadProjects();
                        break;
                    case ProjectOption.ProjectsAwarded:
                        LoadAwardedProjects();
                        break;
                    case ProjectOption.Deferred:
                        LoadDeferred();
                        break;
                    case ProjectOption.Canceled:
                        LoadCanceled();
                        break;
                    case ProjectOption.PublishApproval:
                        LoadPublishingProjects();
                        break;
                    // Reports maps to LoadAll, the only preset that includes both templates and
                    // projects of every status.
                    case ProjectOption.Reports:
                        LoadAll();
                        break;
                    default:
                        Load();
                        break;
                }
            }
        }

        /// <summary>
        /// Read-only reference to m_DateRangeFilter. Callers cannot replace the object, but they
        /// set StartDate, EndDate and the two comparators on it before calling LoadTendersByUser.
        /// </summary>
        public DateRange DateRangeFilter
        {
            get
            {
                return m_DateRangeFilter;
            }
        }

        /// <summary>
        /// Appends the given project without clearing the list, checking for duplicates or touching
        /// the database, and always returns true. A project already in the list is added a second
        /// time.
        /// </summary>
        public bool Add(Project CopyProject)
        {
            m_Items.Add(CopyProject);
            return true;
        }

        /// <summary>
        /// Used by vendor pages to retrieve tenders that they've won
        /// </summary>
        /// <returns></returns>
        public int LoadAwardedProjects()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Keeps non-template projects whose VENDOR_UNIT_ID is positive; ISNULL maps a
                // missing vendor to 0, so those rows fail the > 0 test. No vendor condition is
                // applied, so every such project is listed whichever vendor calls it.
                cmd.CommandText = "SELECT PROJECT_ID, NAME FROM PROJECT WHERE MASTER=0 AND ISNULL(VENDOR_UNIT_ID, 0) > 0";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    // The explicit cast of a SqlInt32 to int throws SqlNullValueException on a
                    // NULL ID, and GetString throws on a NULL NAME. Either error lands in the
                    // catch and ends the load early.
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                // Failures are only traced. The method still returns normally, and the collection
                // keeps the projects added before the error.
                Debug.Trace(ex.Message);
            }
            finally
            {
                // Closing in finally releases the connection even when the query fails. This is
                // the only cleanup, because the command itself is just dropped.
                cmd.Connection.Close();
                cmd = null;
            }

            // Always returns 0, whatever was loaded, so callers read Count on the collection
            // instead.
            return 0;
        }

        /// <summary>
        /// Used to load the tenders of the given phase
        /// </summary>
        /// <returns></returns>
        public int LoadProjectByPhase(ProjectStatusPhase status)
        {
            // Maps each phase to its loader. That loader clears the list and returns the number of
            // projects it loaded.
            switch (status)
            {
                case ProjectStatusPhase.Preparation:
                    return LoadPreparationTenders();
                case ProjectStatusPhase.Published:
                    return LoadPublishedTenders();
                case ProjectStatusPhase.ClosedNegotiation:
                    return LoadClosedNegotiationTenders();
                case ProjectStatusPhase.Awarded:
                    return LoadAwardedTenders();
                case ProjectStatusPhase.Completed:
                    return LoadCompletedTenders();
                default:
                    // An unmatched phase returns 0 without clearing, so the collection keeps
                    // whatever an earlier load left in it.
                    return 0;
            }
        }

        /// <summary>
        /// Used to load the projects a vendor is linked to
        /// </summary>
        /// <returns></returns>
        public int LoadProjectsByVendor(int iVendorUnitID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Each link row for the unit contributes its COPY_PROJECT_ID when one is set,
                // otherwise its PROJECT_ID, and UNION drops repeated IDs. Example: links (4, no
                // copy), (6, copy 9) and (4, no copy) give 4 and 9.
                cmd.CommandText = string.Format("SELECT DISTINCT PROJECT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID = {0} AND COPY_PROJECT_ID IS NULL UNION SELECT DISTINCT COPY_PROJECT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID = {0} AND COPY_PROJECT_ID IS NOT NULL", iVendorUnitID);
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    // The name is passed as an empty string, unlike the loaders that read the NAME
                    // column.
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), "", m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load the sub projects of a project that a vendor is linked to
        /// </summary>
        /// <returns></returns>
        public int LoadSubProjectsByVendor(int iVendorUnitID, int iProjectID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Lists the children of iProjectID (matched on PARENT_ID) whose link row for the
                // vendor unit has SUBMISSION_STATUS 2. The join is on the child's own PROJECT_ID,
                // so each child needs its own link row for that unit.
                cmd.CommandText = string.Format("SELECT PROJECT.PROJECT_ID FROM PROJECT INNER JOIN UNIT_PROJECT_LINK ON UNIT_PROJECT_LINK.PROJECT_ID = PROJECT.PROJECT_ID WHERE UNIT_ID = {0} AND PARENT_ID = {1} AND SUBMISSION_STATUS = 2 ", iVendorUnitID, iProjectID);
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), "", m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load all projects
        /// </summary>
        /// <returns></returns>
        public int LoadAll()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // There is no MASTER or status condition, so templates and projects of every
                // status are all listed.
                cmd.CommandText = "SELECT PROJECT_ID, NAME FROM PROJECT";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load all projects that are not templates
        /// </summary>
        /// <returns></returns>
        public int LoadProjects()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // MASTER = 0 keeps non-template projects of every status.
                cmd.CommandText = "SELECT PROJECT_ID, NAME FROM PROJECT WHERE MASTER = 0";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load template projects
        /// </summary>
        /// <returns></returns>
        public int LoadTemplates()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // MASTER = 1 is the template flag, the same value Add(true) writes.
                cmd.CommandText = "SELECT PROJECT_ID, NAME FROM PROJECT WHERE MASTER = 1";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return 0;
        }

        /// <summary>
        /// Used to load all continuous template projects
        /// </summary>
        /// <returns></returns>
        public int LoadAvailableTemplates()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Narrows LoadTemplates to templates with PROJECT_STATUS_ID 2, the same value
                // LoadTendersByUser uses for its PublishedTemplates filter.
                cmd.CommandText = "SELECT PROJECT_ID, NAME FROM PROJECT WHERE MASTER = 1 AND PROJECT_STATUS_ID = 2";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load all continuous template projects of a particular category
        /// </summary>
        /// <returns></returns>
        public int LoadAvailableTemplatesByType(int iProjectTypeID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Same as LoadAvailableTemplates plus a PROJECT_TYPE_ID match. The integer is
                // formatted straight into the text, and a type with no templates gives an empty
                // list.
                cmd.CommandText = string.Format("SELECT PROJECT_ID, NAME FROM PROJECT WHERE MASTER = 1 AND PROJECT_STATUS_ID = 2 AND PROJECT_TYPE_ID = {0}", iProjectTypeID);

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load the tenders during the preparation phase
        /// </summary>
        /// <returns></returns>
        public int LoadPreparationTenders()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // The phase loaders share MASTER = 0 and, apart from the completed one,
                // PROJECT_STATUS_ID < 3. They split APPROVAL_STATUS_ID into bands: 0 to 3 here, 4
                // to 7 published, 8 to 9 closed and negotiation, and exactly 10 awarded. A NULL
                // APPROVAL_STATUS_ID matches no band, because comparisons with NULL are never
                // true.
                cmd.CommandText = "SELECT PROJECT_ID, [NAME], APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0) AND " + 
                    "(APPROVAL_STATUS_ID >= 0) AND (APPROVAL_STATUS_ID <= 3) AND (PROJECT_STATUS_ID < 3) ORDER BY [NAME]";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    // APPROVAL_STATUS_ID is selected, but only the ID and name columns are read.
                    // GetInt32 throws on a NULL ID, and the catch traces it.
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex) 
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            // Unlike the earlier loaders, the phase loaders return the item count. A result of 0
            // means either no match or a failure on the first row.
            return m_Items.Count;
        }

        /// <summary>
        /// Used to load the tenders during the publishing phase
        /// </summary>
        /// <returns></returns>
        public int LoadPublishedTenders()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // The band 4 to 7 overlaps the 4 to 6 of LoadPublishingProjects, but this query
                // also requires PROJECT_STATUS_ID below 3.
                cmd.CommandText = "SELECT PROJECT_ID, NAME, APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0) AND " + 
                    "(APPROVAL_STATUS_ID >= 4) AND (APPROVAL_STATUS_ID <= 7) AND (PROJECT_STATUS_ID < 3)";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Used to load the tenders during the closed and negotiation phase
        /// </summary>
        /// <returns></returns>
        public int LoadClosedNegotiationTenders()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = "SELECT PROJECT_ID, NAME, APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0) " + 
                    "AND (APPROVAL_STATUS_ID >= 8) AND (APPROVAL_STATUS_ID <= 9) AND (PROJECT_STATUS_ID < 3)";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Used to load the tenders during the awarding phase
        /// </summary>
        /// <returns></returns>
        public int LoadAwardedTenders()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Only APPROVAL_STATUS_ID exactly 10 counts here; LoadTendersToImportIntoCDB
                // widens this to 10, 11 and 12.
                cmd.CommandText = "SELECT PROJECT_ID, NAME, APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0) " + 
                    "AND (APPROVAL_STATUS_ID =10 ) AND (PROJECT_STATUS_ID < 3)";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Used to load the tenders to import into contract database
        /// </summary>
        /// <returns></returns>
        public int LoadTendersToImportIntoCDB()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Keeps awarded projects (approval 10 to 12 with AWARDED_DATE set) that are not in
                // statuses 3, 4, 6 or 7 and have no CDB_JOB row yet. The ISNULL in the subquery
                // matters: if any CDB_JOB.PROJECT_ID were NULL, NOT IN would compare every project
                // with NULL and return no rows at all.
                cmd.CommandText = "SELECT PROJECT_ID, NAME FROM PROJECT WHERE (MASTER=0) " +
                    "AND (APPROVAL_STATUS_ID IN(10,11,12) ) AND AWARDED_DATE IS NOT NULL AND (PROJECT_STATUS_ID NOT IN(3,4,6,7) AND PROJECT_ID NOT IN (SELECT ISNULL(PROJECT_ID,0) FROM CDB_JOB)) ORDER BY NAME";

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Used to load the completed projects
        /// </summary>
        /// <returns></returns>
        public int LoadCompletedTenders()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Completed is chosen by PROJECT_STATUS_ID 5 alone, with no approval condition.
                // The other phase loaders require PROJECT_STATUS_ID below 3, so a project never
                // shows up both here and in one of them.
                cmd.CommandText = "SELECT PROJECT_ID, NAME, APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0) " +
                    "AND (PROJECT_STATUS_ID = 5)";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Used to load the published projects
        /// </summary>
        /// <returns></returns>
        public int LoadPublishingProjects()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // There is no PROJECT_STATUS_ID condition, so projects of any status in approval
                // band 4 to 6 appear. The method returns 0 whatever the count.
                cmd.CommandText = "SELECT PROJECT_ID, NAME, APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0) " +
                    "AND (APPROVAL_STATUS_ID >= 4) AND (APPROVAL_STATUS_ID <= 6)";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load projects by filters
        /// </summary>
        /// <returns></returns>
        public int LoadByFilter(ProjectType pType,ProjectFilter oFilter)
        {
            base.Clear();
            SqlConnection cn = new SqlConnection(Globals.ConnectionString);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            // The connection opens before the try, so a failed Open throws to the caller. Failures
            // in the query itself are swallowed by the empty catch, and the method then returns
            // the count of rows read so far.
            cn.Open();
            try
            {
                // TOP (100) PERCENT returns every row. oFilter.FilterSQL is placed directly after
                // the type condition inside the closing bracket, so it must be empty or begin with
                // a connector such as AND. Example: type value 2 with FilterSQL " AND NAME LIKE
                // 'A%'" gives WHERE (PROJECT.MASTER = 0 AND PROJECT.PROJECT_TYPE_ID = 2  AND NAME
                // LIKE 'A%').
                cmd.CommandText = string.Format("SELECT TOP (100) PERCENT PROJECT_ID FROM PROJECT WHERE  (PROJECT.MASTER = 0 AND PROJECT.PROJECT_TYPE_ID = {0} {1})", (int)pType, oFilter.FilterSQL);
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new Project(dr.GetInt32(0), "", m_UserContextID));
                }
                dr.Close();
            }
            catch
            {
            }
            finally
            {
                cmd.Connection.Close();
                // Disposing the command does not dispose the connection; the Close call before it
                // is what releases the connection.
                cmd.Dispose();
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Runs the three-argument load, then keeps only the projects for which
        /// p.HasAccess(iUserID) is true, in their original order. Returns the filtered count.
        /// </summary>
        public int LoadTendersByUser(TypeFilter Filter, int iUserID, bool isTemplate, bool bValidRolesOnly)
        {
           LoadTendersByUser(Filter, iUserID, isTemplate);
           ArrayList validProjects = new ArrayList();
           foreach (Project p in m_Items)
           {
               if (p.HasAccess(iUserID))
                   validProjects.Add(p);
           }
           // m_Items is replaced by a new list instead of being edited in place, because removing
           // items from a list during its own foreach would throw.
           m_Items = validProjects;
           return m_Items.Count;
        }
        /// <summary>
        /// Used to load the dashboards' tenders
        /// </summary>
        /// <param name="Filter"></param>
        /// <returns></returns>
        public int LoadTendersByUser(TypeFilter Filter, int iUserID, bool isTemplate)
        {
            base.Clear();
             
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            // The connection opens outside the try, so an Open failure reaches the caller.
            // Everything after it fails silently through the empty catch and returns the count
            // read so far.
            cmd.Connection.Open();

            try
            {
                // Default clause, used when Filter has no case below: non-template projects with
                // PROJECT_STATUS_ID 1, 2, 5, 6 or 7.
                string strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID IN (1,2,5,6,7)";
                switch (Filter)
                {
                    case TypeFilter.Preparation:
                        // ISNULL treats a missing APPROVAL_STATUS_ID as 1, so such projects count
                        // as preparation. The next three cases split the rest into exactly 6, 7 to
                        // 9, and above 9.
                        strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) < 6";
                        break;
                    case TypeFilter.Publishing:
                        strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) = 6";
                        break;
                    case TypeFilter.Closed:
                        strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) IN (7,8,9)";
                        break;
                    case TypeFilter.ClosedNegotiation:
                        strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID < 3 AND ISNULL(PROJECT.APPROVAL_STATUS_ID,1) > 9";
                        break;
                    case TypeFilter.Completed:
                        strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID = 5 ";
                        break;
                    case TypeFilter.Canceled:
                        strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID = 7 ";
                        break;
                    case TypeFilter.Pending:
                        strProjectStatus = "AND MASTER = 0 AND PROJECT.PROJECT_STATUS_ID = 6 ";
                        break;
                    // Template filters force isTemplate to true and drop the leading AND, because
                    // the template query puts this clause directly after WHERE.
                    case TypeFilter.AllTemplates:
                        isTemplate = true;
                        strProjectStatus = " MASTER = 1 ";
                        break;
                    case TypeFilter.EditableTemplates:
                        isTemplate = true;
                        strProjectStatus = " MASTER = 1 AND PROJECT.PROJECT_STATUS_ID = 1 ";
                        break;
                    case TypeFilter.PublishedTemplates:
                        isTemplate = true;
                        strProjectStatus = " MASTER = 1 AND PROJECT.PROJECT_STATUS_ID = 2 ";
                        break;
                }
                // Limits non-template results to projects on which the user has any role link row;
                // no date window is applied to the link.
                string SQLsubProject = string.Format("PROJECT.PROJECT_ID IN (SELECT PROJECT_ID FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = {0})", iUserID);

                // User ID 1 is matched by units instead of role links: any project linked to a
                // unit in the list from GetUnits. Example: a hierarchy of "0,5,7" yields
                // PROJECT_ID IN (SELECT PROJECT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID IN
                // (0,5,7)).
                if (iUserID == 1)
                {
                    SQLsubProject = string.Format("PROJECT.PROJECT_ID IN (SELECT PROJECT_ID FROM UNIT_PROJECT_LINK WHERE UNIT_ID IN ({0}))", GetUnits(iUserID));
                }
 
                // The template query uses neither SQLsubProject nor the date range, so it lists
                // every template matching the clause for any iUserID. Callers must pair isTemplate
                // true with one of the template filters, because every other clause begins with
                // AND and would then follow WHERE directly.
                if (isTemplate == true)
                {
                    // Department is the fixed text 'Internal' and the cost columns are 0. The
                    // inner joins to PROJECT_STATUS and RFX_TYPE drop templates that have no
                    // matching status or RFx type, while item type and category are outer joins
                    // and may be NULL.
                    cmd.CommandText = String.Format
                   ( 
                      @"SELECT     TOP (100) PERCENT dbo.PROJECT.PROJECT_ID AS Project_ID, dbo.PROJECT.NAME AS Name, dbo.PROJECT.DESCRIPTION AS Description, 
                      dbo.CAT.NAME AS Category, 'Internal' AS Department, dbo.ITEM_TYPE.NAME AS ItemType, 
                      dbo.PROJECT.PUBLICATION_FROM AS PublicationDate, dbo.PROJECT.PUBLICATION_TO AS CloseDate, dbo.PROJECT.UPDATE_TIME AS LastUpdated, 
                      'PROJECTPHASE1' AS PublicationStatus, ('PROJECTSTATUS'+ CAST(dbo.PROJECT_STATUS.PROJECT_STATUS_ID AS NVARCHAR)) AS Status, dbo.RFX_TYPE.NAME AS RFxType, 
                      0 AS EstimatedCost, 0 AS AwardedCost, 0 AS UnitsOrdered,
                      CASE (dbo.PROJECT.OPEN_TENDER) WHEN 0 THEN 'Closed' ELSE 'Open' END AS OpenClosed, dbo.PROJECT.TENDER_ID AS TenderID, 
                      dbo.PROJECT.DATE_VISIBLE AS PublicViewDate
FROM         dbo.PROJECT INNER JOIN
                      dbo.PROJECT_STATUS ON dbo.PROJECT.PROJECT_STATUS_ID = dbo.PROJECT_STATUS.PROJECT_STATUS_ID INNER JOIN
                      dbo.RFX_TYPE ON dbo.PROJECT.RFX_TYPE_ID = dbo.RFX_TYPE.RFX_TYPE_ID LEFT OUTER JOIN
                      dbo.ITEM_TYPE ON dbo.PROJECT.ITEM_TYPE_ID = dbo.ITEM_TYPE.ITEM_TYPE_ID LEFT OUTER JOIN
                      dbo.CAT ON dbo.PROJECT.CAT_ID = dbo.CAT.CAT_ID
WHERE {0} {1} "
                        , strProjectStatus, ""
                    );
                }
                else
                {
                    // The inner joins through UNIT_PROJECT_LINK and UNIT, with UNIT_TYPE_ID = 1,
                    // require at least one linked unit of that type. There is no DISTINCT, so a
                    // project linked to two such units is returned and added twice. {3} is the
                    // user or unit condition, {0} the status clause and {4} the date range text;
                    // {1} and {2} are always empty.
                    cmd.CommandText = string.Format
                    (
                        @"SELECT     TOP (100) PERCENT dbo.PROJECT.PROJECT_ID AS Project_ID, dbo.PROJECT.NAME AS Name, dbo.PROJECT.DESCRIPTION AS Description, 
                      dbo.CAT.NAME AS Category, dbo.UNIT.NAME AS Department, dbo.ITEM_TYPE.NAME AS ItemType, 
                      dbo.PROJECT.PUBLICATION_FROM AS PublicationDate, dbo.PROJECT.PUBLICATION_TO AS CloseDate, dbo.PROJECT.UPDATE_TIME AS LastUpdated, 
                      ('PROJECTPHASE'+ CAST(ISNULL(dbo.PROJECT.APPROVAL_STATUS_ID,1) AS NVARCHAR)) AS PublicationStatus, ('PROJECTSTATUS'+ CAST(dbo.PROJECT_STATUS.PROJECT_STATUS_ID AS NVARCHAR)) AS Status, dbo.RFX_TYPE.NAME AS RFxType, 
                      ISNULL(dbo.PROJECT.ESTIMATED_COST, 0) AS EstimatedCost, ISNULL(dbo.PROJECT.AWARDED_COST, 0) AS AwardedCost, ISNULL(dbo.PROJECT.NO_OF_UNITS, 0) AS UnitsOrdered,
                      CASE (dbo.PROJECT.OPEN_TENDER) WHEN 0 THEN 'Closed' ELSE 'Open' END AS OpenClosed, dbo.PROJECT.TENDER_ID AS TenderID, 
                      dbo.PROJECT.DATE_VISIBLE AS PublicViewDate,
                    ISNULL(dbo.PROJECT.OPTION2, 0) AS ShowPricingComparisonAndHistoryAfterAwarding,
                    ISNULL(dbo.PROJECT.OPTION3, 0) AS ShowPricingComparisonAfterAwarding,
                    ISNULL(dbo.PROJECT.OPTION4, 0) AS DiscloseFinalProjectCostAfterAwarding,
                    ISNULL(dbo.PROJECT.OPTION5, 0) AS DisclosePricingComparisonAfterAwarding,
                    ISNULL(dbo.PROJECT.OPTION6, 0) AS DiscloseNameOfAwardedVendor,
                    ISNULL(dbo.PROJECT.OPTION7, 0) AS DiscloseNamesOfAllBiddingVendorsAfterAwarding,
                    ISNULL(dbo.PROJECT.OPTION8, 0) AS DiscloseContractDocumentsAfterAwarding
FROM         dbo.PROJECT INNER JOIN
                      dbo.UNIT_PROJECT_LINK ON dbo.PROJECT.PROJECT_ID = dbo.UNIT_PROJECT_LINK.PROJECT_ID INNER JOIN
                      dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID LEFT OUTER JOIN
                      dbo.APPROVAL_STATUS ON dbo.PROJECT.APPROVAL_STATUS_ID = dbo.APPROVAL_STATUS.APPROVAL_STATUS_ID LEFT OUTER JOIN
                      dbo.PROJECT_STATUS ON dbo.PROJECT.PROJECT_STATUS_ID = dbo.PROJECT_STATUS.PROJECT_STATUS_ID LEFT OUTER JOIN
                      dbo.RFX_TYPE ON dbo.PROJECT.RFX_TYPE_ID = dbo.RFX_TYPE.RFX_TYPE_ID LEFT OUTER JOIN
                      dbo.ITEM_TYPE ON dbo.PROJECT.ITEM_TYPE_ID = dbo.ITEM_TYPE.ITEM_TYPE_ID LEFT OUTER JOIN
                      dbo.CAT ON dbo.PROJECT.CAT_ID = dbo.CAT.CAT_ID
WHERE  ((dbo.UNIT.UNIT_TYPE_ID = 1) AND  ({3})) {0} {1} {2} {4}"
                    , strProjectStatus, "", "", SQLsubProject, DateRangeFilter.Range);
                }
                // Only Project_ID and Name are read from the wide select list; the other columns
                // are not kept on the items.
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch { }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Returns a SQL condition on [dbo].UNIT for callers that join that table. With iUnitID 0
        /// it covers the user's unit hierarchy from GetUnits, plus any unit with UNIT_TYPE_ID 2 for
        /// non-vendors; otherwise it matches the single unit. Example: a non-vendor with hierarchy
        /// "0,5,7" gets ([dbo].UNIT.UNIT_ID IN (0,5,7) OR [dbo].UNIT.UNIT_TYPE_ID = 2), and iUnitID
        /// 12 gives [dbo].UNIT.UNIT_ID = 12.
        /// </summary>
        public string GetUnitFilter(int iUnitID, int iUserID)
        {
            User currentUser = new User(iUserID,"");
            StringBuilder strBuilder= new StringBuilder();
            if (iUnitID == 0)
            {
                if (currentUser.isVendor == true)
                {
                    strBuilder.AppendFormat(" [dbo].UNIT.UNIT_ID IN ({0}) ", GetUnits(iUserID));
                }
                else
                {
                    strBuilder.AppendFormat(" ([dbo].UNIT.UNIT_ID IN ({0}) OR [dbo].UNIT.UNIT_TYPE_ID = 2) ", GetUnits(iUserID));
                }
            }
            else
            {
                strBuilder.AppendFormat(" [dbo].UNIT.UNIT_ID = {0} ", iUnitID);
            }
           
            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds a comma list that starts with 0, followed by the user's own unit and every
        /// descendant unit of the same UNIT_TYPE_ID. The leading 0 keeps the list non-empty, so an
        /// IN (...) built from it stays valid even when only "0" comes back.
        /// </summary>
        private string GetUnits(int iUserID)
        {
            SqlConnection cn = new SqlConnection(Globals.ConnectionString);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            string strHierarchy = "0";
            try
            {
                cmd.CommandText = string.Format("SELECT UNIT_ID FROM [USER] WHERE USER_ID = {0}",iUserID);
                // Convert.ToInt32 turns a null scalar for a missing user into 0, so the walk then
                // starts from unit 0.
                int iUnitID = Convert.ToInt32(cmd.ExecuteScalar());

                DataSet ds = new DataSet();
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                // Loads every unit that shares the start unit's type in one query, so the tree
                // walk in getChildUnits runs in memory. A unit of another type is never reached,
                // even when its parent is in the tree.
                cmd.CommandText = string.Format("SELECT UNIT_ID, PARENT_UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = (SELECT UNIT_TYPE_ID FROM UNIT WHERE UNIT_ID = {0})",iUnitID);
                dAdapter.SelectCommand = cmd;
                dAdapter.Fill(ds, "Units");

                StringBuilder strBuilder = new StringBuilder();

                strBuilder.Append("0");
                // getChildUnits appends ",<id>" for the start unit and for each of its
                // descendants. Example: rows (5, parent 1), (7, parent 5) and (9, parent 7) with
                // start unit 5 give "0,5,7,9".
                strHierarchy = getChildUnits(iUnitID, ref ds, ref strBuilder);
            }
            catch
            {
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
            // strHierarchy is assigned only after the walk completes, so any failure above returns
            // "0".
            return strHierarchy;
        }

        /// <summary>
        /// Depth-first walk: it appends the start unit, then recurses into every row whose
        /// PARENT_UNIT_ID (column 1) equals it, scanning the whole table at each level. One
        /// StringBuilder collects all levels, so only the outermost return value is used.
        /// </summary>
        private string getChildUnits(int iStartUnit, ref DataSet ds, ref StringBuilder sb)
        {
            sb.AppendFormat(",{0}", iStartUnit);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The (int) unboxing needs the parent column to hold a non-null int. A DBNull
                // throws InvalidCastException, which ends GetUnits with "0".
                if ((int)dr[1] == iStartUnit)
                {
                    getChildUnits((int)dr[0], ref ds, ref sb);
                }
            }

            return sb.ToString();
        }

        
        /// <summary>
        /// Used to get the child tenders of the given project
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadLinkedTenders(int iProjectID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Loads direct children only (PARENT_ID = iProjectID), sorted by name, with no
                // access or status check. Returns 0 whatever is loaded.
                cmd.CommandText = string.Format("SELECT PROJECT_ID, [NAME], APPROVAL_STATUS_ID FROM PROJECT WHERE PARENT_ID = {0} ORDER BY [NAME]", iProjectID);
                SqlDataReader Reader = cmd.ExecuteReader();

                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used by vendors to get submitted RFx and their linked projects
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadLinkedSubmittedTendersWithAccess(int iProjectID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = string.Format("SELECT PROJECT_ID, [NAME], APPROVAL_STATUS_ID FROM PROJECT WHERE PARENT_ID = {0} ORDER BY [NAME]", iProjectID);
                SqlDataReader reader = cmd.ExecuteReader();

                Project parentProj = new Project(iProjectID,m_UserContextID);
                bool hierarchyRevised = false;
                // Enum values compare by their underlying numbers, so this test takes every parent
                // status declared with a smaller value than Bids_open_Evaluating_Negotiating.
                // hierarchyRevised becomes true only when, in that case, at least one of the
                // parent's unit links is Submitted.
                if (parentProj.ApprovalStatus < ApprovalStatus.Bids_open_Evaluating_Negotiating)
                {
                    UnitProjectLinkList list = new UnitProjectLinkList(m_UserContextID, iProjectID, false);
                    foreach (UnitProjectLink upl in list)
                    {
                        if (upl.SubmissionStatus == BidSubmissionStatus.Submitted)
                        {
                            hierarchyRevised = true;
                            break;
                        }
                    }
                }
                // Each child must pass HasAccess for the context user. With hierarchyRevised,
                // every accessible child is added. Otherwise a child is added only when one of its
                // links has a status other than NoBid and Submitted, and the break stops a second
                // add. Example: a child whose links are NoBid and Submitted is skipped.
                while (reader.Read())
                {
                    Project p = new Project(reader.GetInt32(0),reader.GetString(1));
                    // This list is built with true as its third argument, while the parent's list
                    // above and the vendor overload pass false.
                    UnitProjectLinkList list = new UnitProjectLinkList(m_UserContextID, reader.GetInt32(0), true);
                    if (Project.HasAccess(m_UserContextID, reader.GetInt32(0)))
                    {
                        if (hierarchyRevised)
                        {
                            m_Items.Add(p);
                        }
                        else
                        {
                            foreach (UnitProjectLink upl in list)
                            {
                                if (upl.SubmissionStatus != BidSubmissionStatus.NoBid && upl.SubmissionStatus != BidSubmissionStatus.Submitted)
                                {
                                    m_Items.Add(p);
                                    break;
                                }
                            }
                        }
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used by vendors to get submitted RFx and their linked projects
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadLinkedSubmittedTendersWithAccess(int iProjectID, int iVendorID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = string.Format("SELECT PROJECT_ID, [NAME], APPROVAL_STATUS_ID FROM PROJECT WHERE PARENT_ID = {0} ORDER BY [NAME]", iProjectID);
                SqlDataReader reader = cmd.ExecuteReader();

                Project parentProj = new Project(iProjectID, m_UserContextID);
                bool hierarchyRevised = false;
                if (parentProj.ApprovalStatus < ApprovalStatus.Bids_open_Evaluating_Negotiating)
                {
                    UnitProjectLinkList list = new UnitProjectLinkList(m_UserContextID, iProjectID, false);
                    // Only the link for iVendorID is checked here. hierarchyRevised is true when
                    // that vendor has submitted on the parent, and the else branch keeps it false.
                    UnitProjectLink upl = list.GetUnitProjectLinkID(iVendorID);
                    if (upl.SubmissionStatus == BidSubmissionStatus.Submitted)
                    {
                        hierarchyRevised = true;
                    }
                    else
                    {
                        hierarchyRevised = false;
                    }
                }
                while (reader.Read())
                {
                    Project p = new Project(reader.GetInt32(0), reader.GetString(1));
                    
                    UnitProjectLinkList list = new UnitProjectLinkList(m_UserContextID, reader.GetInt32(0),false);
                    // When hierarchyRevised is false, the child's link for the same vendor decides
                    // inclusion: NoBid or Submitted exclude the child, and any other status
                    // includes it.
                    UnitProjectLink upl = list.GetUnitProjectLinkID(iVendorID);

                    // HasAccess is checked for the context user, not for iVendorID.
                    if (Project.HasAccess(m_UserContextID, reader.GetInt32(0)))
                    {
                        if (hierarchyRevised)
                        {
                            m_Items.Add(p);
                        }
                        else
                        {
                            if (upl.SubmissionStatus != BidSubmissionStatus.NoBid && upl.SubmissionStatus != BidSubmissionStatus.Submitted)
                            {
                                m_Items.Add(p);
                            }
                        }
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }
 
        /// <summary>
        /// Used by vendors to get the child tenders of the current project id
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadLinkedTendersWithAccess(int iProjectID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = string.Format("SELECT PROJECT_ID, [NAME], APPROVAL_STATUS_ID FROM PROJECT WHERE PARENT_ID = {0} ORDER BY [NAME]", iProjectID);
                SqlDataReader Reader = cmd.ExecuteReader();
                
                while (Reader.Read())
                {
                    // The context user is loaded for each row; its isVendor and UnitID drive the
                    // NoBid check below.
                    User usr = new User(m_UserContextID,"");
                    bool bAdd = true;
                    Project p = new Project(Reader.GetInt32(0), Reader.GetString(1));
                    // Vendors lose any child on which their own unit's link is NoBid. Other users
                    // see every child that passes HasAccess.
                    if (usr.isVendor == true)
                    {
                        UnitProjectLinkList list = new UnitProjectLinkList(m_UserContextID,Reader.GetInt32(0),false);
                        UnitProjectLink upl = list.GetUnitProjectLinkID(usr.UnitID);
                        if (upl.SubmissionStatus == BidSubmissionStatus.NoBid)
                        {
                            bAdd = false;
                        }
                    }

                    if (Project.HasAccess(m_UserContextID, Reader.GetInt32(0)))
                    {
                        if (bAdd)
                        {
                            m_Items.Add(p);
                        }
                    }
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load the deferred projects
        /// </summary>
        /// <returns></returns>

        public int LoadDeferred()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Non-template projects with PROJECT_STATUS_ID 6, the same value as the Pending
                // filter of LoadTendersByUser. Returns 0.
                cmd.CommandText = "SELECT PROJECT_ID, NAME, APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0)" +
                    " AND  PROJECT_STATUS_ID = 6";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Used to load the canceled projects
        /// </summary>
        /// <returns></returns>
        public int LoadCanceled()
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Non-template projects with PROJECT_STATUS_ID 7, the same value as the Canceled
                // dashboard filter. Returns 0.
                cmd.CommandText = "SELECT PROJECT_ID, NAME, APPROVAL_STATUS_ID FROM PROJECT WHERE (MASTER=0) " + 
                    "AND PROJECT_STATUS_ID = 7 ";
                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetString(1), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return 0;
        }

        /// <summary>
        /// Function to get team approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadTeamApprovals(int iUserID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Lists top-level projects (PARENT_ID NULL or 0) with PROJECT_STATUS_ID 2 and
                // TA_STATUS 2 on which m_UserContextID holds a ROLE_ID 6 link with
                // APPROVE_PUBLICATION still NULL. The link must be open: STARTING strictly before
                // the reference time from Globals.SqlTimeZoneOffset, and ENDING NULL or strictly
                // after it. DISTINCT folds several matching links into one project.
                cmd.CommandText = String.Format
                ( 
                    @"SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME 
FROM dbo.USER_PROJECT_ROLE_LINK INNER JOIN 
dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN 
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID 
WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING < {1}) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR(dbo.USER_PROJECT_ROLE_LINK.ENDING > {1})) AND 
(dbo.PROJECT.TA_STATUS = 2) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = 6) AND (dbo.PROJECT.PROJECT_STATUS_ID = 2) AND (ISNULL(dbo.PROJECT.PARENT_ID, 0) = 0) ORDER BY PROJECT.NAME", m_UserContextID, Globals.SqlTimeZoneOffset 
                );

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    // The name goes through GetValue(1).ToString(), so a NULL name becomes an
                    // empty string instead of throwing.
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetValue(1).ToString()));
                }
                Reader.Close();
            }
            catch(Exception e)
            {
                // Errors are kept in m_StatusMessage instead of traced, and the count of items
                // read so far is still returned.
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Function to get Content approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadContentApprovals(int iUserID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Same shape as LoadTeamApprovals, but on APPROVE_CONTENT and CA_STATUS 2, with
                // ROLE_ID formatted in as 100. There is no parent filter or ordering, so child
                // projects can appear too.
                cmd.CommandText = String.Format
                ( 
                    @"SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME 
FROM dbo.USER_PROJECT_ROLE_LINK INNER JOIN 
dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN 
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID 
WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_CONTENT IS NULL) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING < {2}) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR(dbo.USER_PROJECT_ROLE_LINK.ENDING > {2})) AND 
(dbo.PROJECT.CA_STATUS = 2) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND (dbo.PROJECT.PROJECT_STATUS_ID = 2)", m_UserContextID, 100, Globals.SqlTimeZoneOffset 
                );

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetValue(1).ToString()));
                }
                Reader.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Function to get sales approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadBidSubmissionApprovalsBySalesManager(int iUserID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Pending APPROVE_BID_SUBMISSION on a ROLE_ID 101 link for status-2 projects with
                // BSA_STATUS 2. There is no parent filter, so child projects can appear.
                cmd.CommandText = String.Format
                ( 
                    @"SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME 
FROM dbo.USER_PROJECT_ROLE_LINK INNER JOIN 
dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN 
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID 
WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING < {2}) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR(dbo.USER_PROJECT_ROLE_LINK.ENDING > {2})) AND 
(dbo.PROJECT.BSA_STATUS = 2) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND (dbo.PROJECT.PROJECT_STATUS_ID = 2)", m_UserContextID, 101, 
                    Globals.SqlTimeZoneOffset 
                );

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetValue(1).ToString()));
                }
                Reader.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Function to return Approcals Pending from the Branch Manager that include bids from Branch Salesperson to Confirm
        /// </summary>
        /// <returns></returns>
        public int LoadBidSubmissionApprovalsByBranchManager(int iUserID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Differs from the sales manager query only in BSA1_STATUS and ROLE_ID 103; both
                // read the same APPROVE_BID_SUBMISSION column.
                cmd.CommandText = String.Format
                (
                    @"SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME 
FROM dbo.USER_PROJECT_ROLE_LINK INNER JOIN 
dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN 
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID 
WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_BID_SUBMISSION IS NULL) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING < {2}) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR(dbo.USER_PROJECT_ROLE_LINK.ENDING > {2})) AND 
(dbo.PROJECT.BSA1_STATUS = 2) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = {1}) AND (dbo.PROJECT.PROJECT_STATUS_ID = 2)", m_UserContextID, 103,
                    Globals.SqlTimeZoneOffset
                );

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetValue(1).ToString()));
                }
                Reader.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        public int LoadBidToBeSubmittedInDays(int iUserID, int iDays)
        {
            base.Clear();

            SqlCommand cmd = new SqlCommand();

            string sqlDate = "";
            // Example: iDays 3 adds DATEDIFF(day, reference, SUBMIT_BY_DATE) = 3, which means due
            // exactly three calendar days later. With iDays 0 and SendReminderDaysEarly 5 it adds
            // <= 5, which also takes overdue dates because their difference is negative. With both
            // at 0 there is no date condition.
            if (iDays != 0)
            {
                sqlDate = string.Format(" AND DATEDIFF(day, " + Globals.SqlTimeZoneOffset + ", DBO.PROJECT.SUBMIT_BY_DATE) = {0} ", iDays);
            }
            else
            {
                if (Globals.SendReminderDaysEarly != 0)
                {
                    sqlDate = string.Format(" AND DATEDIFF(day, " + Globals.SqlTimeZoneOffset + ", DBO.PROJECT.SUBMIT_BY_DATE) <= {0} ", Globals.SendReminderDaysEarly);
                }
            }
           
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Users other than ID 1 are limited to projects where they hold a link active at
                // the reference time (STARTING <= it, ENDING NULL or >= it) for a role that has
                // FUNCTION_ID 10147 with PERMISSION 1. User 1 gets every matching project.
                if (iUserID != 1)
                {
                    // sqlDate ({1}) sits outside the IN subquery, so the day window applies to the
                    // outer PROJECT row. Only projects that are not yet submitted and have a
                    // SUBMIT_BY_DATE are kept.
                    cmd.CommandText = string.Format(
@"SELECT PROJECT_ID , NAME FROM PROJECT WHERE PROJECT_ID IN 
(SELECT DISTINCT DBO.PROJECT.PROJECT_ID
FROM DBO.USER_PROJECT_ROLE_LINK INNER JOIN DBO.[USER]
ON DBO.USER_PROJECT_ROLE_LINK.USER_ID = DBO.[USER].USER_ID
INNER JOIN DBO.PROJECT ON DBO.USER_PROJECT_ROLE_LINK.PROJECT_ID = DBO.PROJECT.PROJECT_ID
INNER JOIN DBO.FUNCTION_ROLE_RIGHTS 
ON DBO.FUNCTION_ROLE_RIGHTS.ROLE_ID = DBO.USER_PROJECT_ROLE_LINK.ROLE_ID
WHERE DBO.USER_PROJECT_ROLE_LINK.USER_ID = {0} 
AND DBO.PROJECT.MASTER = 0
AND ((DBO.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (DBO.USER_PROJECT_ROLE_LINK.ENDING >= {2}))
AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= {2}
AND DBO.FUNCTION_ROLE_RIGHTS.FUNCTION_ID = 10147 AND PERMISSION = 1 )
{1}
AND DBO.PROJECT.SUBMITTED_ON_DATE IS NULL 
AND DBO.PROJECT.SUBMIT_BY_DATE IS NOT NULL
AND DBO.PROJECT.PROJECT_STATUS_ID NOT IN (3,6,7)", iUserID, sqlDate, Globals.SqlTimeZoneOffset);
            
                }
                else
                {
                    cmd.CommandText = string.Format(
                @"SELECT DBO.PROJECT.PROJECT_ID , DBO.PROJECT.NAME FROM 
DBO.PROJECT WHERE 
DBO.PROJECT.SUBMITTED_ON_DATE IS NULL
AND DBO.PROJECT.SUBMIT_BY_DATE IS NOT NULL
AND DBO.PROJECT.MASTER = 0
{0}
AND DBO.PROJECT.PROJECT_STATUS_ID NOT IN (3,6,7)", sqlDate);
                }

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetValue(1).ToString()));
                }
                Reader.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Uses the same day-window rules as LoadBidToBeSubmittedInDays, applied to DECISION_BY. It
        /// covers projects already submitted (SUBMITTED_ON_DATE set) that are not in statuses 3, 6
        /// or 7.
        /// </summary>
        public int LoadBidDecisionExpectedInDays(int iUserID, int iDays)
        {
            base.Clear();

            SqlCommand cmd = new SqlCommand();

            string sqlDate = "";
            if (iDays != 0)
            {
                sqlDate = string.Format(" AND DATEDIFF(day, " + Globals.SqlTimeZoneOffset + ", DBO.PROJECT.DECISION_BY) = {0} ", iDays);
            }
            if (iDays != 0)
            {
                sqlDate = string.Format(" AND DATEDIFF(day, " + Globals.SqlTimeZoneOffset + ", DBO.PROJECT.DECISION_BY) = {0} ", iDays);
            }
            else
            {
                if (Globals.SendReminderDaysEarly != 0)
                {
                    sqlDate = string.Format(" AND DATEDIFF(day, " + Globals.SqlTimeZoneOffset + ", DBO.PROJECT.DECISION_BY) <= {0} ", Globals.SendReminderDaysEarly);
                }
            }

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // The role-based path checks FUNCTION_ID 10148. The path for user 1 also requires
                // BID_RESULT_DATE to be NULL, a condition the role-based path does not apply.
                if (iUserID != 1)
                {
                    cmd.CommandText = string.Format(
@"SELECT PROJECT_ID , NAME FROM PROJECT WHERE PROJECT_ID IN 
(SELECT DISTINCT DBO.PROJECT.PROJECT_ID FROM DBO.PROJECT 
INNER JOIN  DBO.USER_PROJECT_ROLE_LINK 
ON DBO.USER_PROJECT_ROLE_LINK.PROJECT_ID = DBO.PROJECT.PROJECT_ID 
INNER JOIN DBO.[USER]
ON DBO.USER_PROJECT_ROLE_LINK.USER_ID = DBO.[USER].USER_ID
INNER JOIN DBO.FUNCTION_ROLE_RIGHTS 
ON DBO.FUNCTION_ROLE_RIGHTS.ROLE_ID = DBO.USER_PROJECT_ROLE_LINK.ROLE_ID
AND DBO.PROJECT.MASTER = 0
WHERE DBO.USER_PROJECT_ROLE_LINK.USER_ID = {0} AND 
((DBO.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (DBO.USER_PROJECT_ROLE_LINK.ENDING >= {2}))
AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= {2}
AND DBO.FUNCTION_ROLE_RIGHTS.FUNCTION_ID = 10148 AND PERMISSION = 1)
{1}
AND SUBMITTED_ON_DATE IS NOT NULL
AND DBO.PROJECT.DECISION_BY IS NOT NULL
AND DBO.PROJECT.PROJECT_STATUS_ID NOT IN (3,6,7)", iUserID, sqlDate, Globals.SqlTimeZoneOffset);
                }
                else
                {
                    cmd.CommandText = string.Format(
                @"SELECT DBO.PROJECT.PROJECT_ID , DBO.PROJECT.NAME FROM 
DBO.PROJECT WHERE 
DBO.PROJECT.BID_RESULT_DATE IS NULL
AND DBO.PROJECT.MASTER = 0
{0}
AND DBO.PROJECT.SUBMITTED_ON_DATE IS NOT NULL
AND DBO.PROJECT.DECISION_BY IS NOT NULL
AND DBO.PROJECT.PROJECT_STATUS_ID NOT IN (3,6,7)", sqlDate);
                }

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetValue(1).ToString()));
                }
                Reader.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Function to get Purchase approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadPurchasingApprovals(int iUserID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Needs TA_STATUS 3 and PA_STATUS 2, plus a ROLE_ID 11 link whose
                // APPROVE_PUBLICATION is NULL. Like LoadTeamApprovals, it is keyed by
                // m_UserContextID, keeps only top-level projects and orders by name.
                cmd.CommandText = String.Format
                ( 
                    @"SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME 
FROM dbo.USER_PROJECT_ROLE_LINK INNER JOIN 
dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN 
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID 
WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_PUBLICATION IS NULL) AND  
(dbo.USER_PROJECT_ROLE_LINK.STARTING < {1}) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR(dbo.USER_PROJECT_ROLE_LINK.ENDING > {1})) AND 
(dbo.PROJECT.TA_STATUS = 3) AND (dbo.PROJECT.PA_STATUS = 2) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = 11) AND (dbo.PROJECT.PROJECT_STATUS_ID = 2) AND (ISNULL(dbo.PROJECT.PARENT_ID, 0) = 0) ORDER BY PROJECT.NAME", m_UserContextID, Globals.SqlTimeZoneOffset);

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), Reader.GetValue(1).ToString()));
                }
                Reader.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Function to get winning bid approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadWinningBidApprovals(int iUserID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Pending APPROVE_AWARDING on a ROLE_ID 4 link, for top-level status-2 projects
                // with APPROVAL_STATUS_ID 9.
                cmd.CommandText = String.Format
                ( 
                    @"SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME 
FROM dbo.USER_PROJECT_ROLE_LINK INNER JOIN 
dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN 
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID 
WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_AWARDING IS NULL) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING < {1}) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR(dbo.USER_PROJECT_ROLE_LINK.ENDING > {1})) AND 
(dbo.PROJECT.APPROVAL_STATUS_ID = 9) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = 4) AND (dbo.PROJECT.PROJECT_STATUS_ID = 2) AND (ISNULL(dbo.PROJECT.PARENT_ID, 0) = 0) ORDER BY PROJECT.NAME", m_UserContextID, Globals.SqlTimeZoneOffset 
                );

                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    // GetString(1) throws on a NULL name, unlike the sibling loaders that use
                    // GetValue().ToString(). The catch records the message in m_StatusMessage.
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1)));
                }
                Reader.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Function to get opening approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadOpeningApprovals(int iUserID)
        {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                SqlCommand cmd2 = new SqlCommand();
                cmd2.Connection = new SqlConnection();
                cmd2.Connection.ConnectionString = Globals.ConnectionString;
                cmd2.Connection.Open();
                cmd2.Connection.Close();
                // Unlike the other approval loaders, this query is keyed by the iUserID argument.
                // It needs APPROVE_OPENING pending, APPROVAL_STATUS_ID 7 and ROLE_ID 4, and its
                // failures are traced rather than stored in m_StatusMessage.
                cmd.CommandText = String.Format
                ( 
                    @"SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME 
FROM dbo.USER_PROJECT_ROLE_LINK INNER JOIN 
dbo.[USER] ON dbo.USER_PROJECT_ROLE_LINK.USER_ID = dbo.[USER].USER_ID INNER JOIN 
dbo.PROJECT ON dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = dbo.PROJECT.PROJECT_ID 
WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0}) AND (dbo.USER_PROJECT_ROLE_LINK.APPROVE_OPENING IS NULL) AND 
(dbo.USER_PROJECT_ROLE_LINK.STARTING < {2}) AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR(dbo.USER_PROJECT_ROLE_LINK.ENDING > {2})) AND 
(dbo.PROJECT.APPROVAL_STATUS_ID = {1}) AND (dbo.USER_PROJECT_ROLE_LINK.ROLE_ID = 4) AND (dbo.PROJECT.PROJECT_STATUS_ID = 2) AND (ISNULL(dbo.PROJECT.PARENT_ID, 0) = 0) ORDER BY PROJECT.NAME", iUserID, 7, Globals.SqlTimeZoneOffset 
                );


                SqlDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project((int)Reader.GetSqlInt32(0), Reader.GetString(1)));
                }


                Reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        
        /// <summary>
        /// Function to get AFE approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadAFEApprovals(int iUserID)
        {
            // Works in two passes: it first collects candidate project IDs, then checks each
            // project's chain of finance approvers.
            base.Clear();

            SqlCommand cmd = new SqlCommand();
            
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // This query selects tenders where AFE status is waiting approval i.e 2 and Project status is 2
                cmd.CommandText = string.Format("SELECT PROJECT_ID FROM PROJECT WHERE APPROVAL_STATUS_ID IN (1,2,3,4,5,6,7,8,9)  AND AFE_STATUS = {0} AND PROJECT_STATUS_ID = 2 AND MASTER = 0 ", 2);
                
                SqlDataReader reader;
                reader = cmd.ExecuteReader();
                ArrayList aList = new ArrayList();
                while (reader.Read())
                {
                    // Populate array list with projects satidfying the above condition
                    aList.Add(reader.GetInt32(0));
                }

                // The reader must be closed before the loop reuses cmd, because a SqlConnection
                // without multiple active result sets allows only one open reader at a time.
                reader.Close();

                int ctr;

                foreach (int id in aList)
                {
                    // Reads ROLE_ID 3 links that still have APPROVE_FINANCE NULL and are active at
                    // the reference time, in ascending APPROVAL_ORDER. Rows with equal
                    // APPROVAL_ORDER come back in no guaranteed order.
                    cmd.CommandText = string.Format("SELECT USER_PROJECT_ROLE_LINK_ID, USER_ID, APPROVAL_ORDER FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND APPROVE_FINANCE IS NULL AND ROLE_ID = 3 AND STARTING <= {1} AND (ENDING IS NULL OR ENDING >= {1}) ORDER BY APPROVAL_ORDER ASC", id, Globals.SqlTimeZoneOffset);

                    reader = cmd.ExecuteReader();
                    ctr = 0;

                    // ctr stops after the first row, so a project is added only when the context
                    // user is the first pending approver. Example: pending rows (order 1, user 12)
                    // and (order 2, user 40) add nothing for user 40 until user 12's
                    // APPROVE_FINANCE is set.
                    while (reader.Read())
                    {
                        if (ctr != 0)
                            break;
                        if (reader.GetInt32(1) == m_UserContextID)
                        {
                            // Add project id to the list
                            m_Items.Add(new Project(id, m_UserContextID));
                        }
                        ctr++;
                    }
                    reader.Close();
                }
            }
            catch(Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Finds projects whose headings are linked to iParagraphID. It adds one item per matching
        /// heading, so a project with two linked headings is added twice.
        /// </summary>
        public int LoadProjectByParagraph(int iParagraphID)
        {
            base.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT DBO.HEADING.PROJECT_ID FROM DBO.HEADING WHERE DBO.HEADING.HEADING_ID IN  ");
                sb.Append("  ( SELECT DBO.PARAGRAPH_HEADING_LINK.HEADING_ID FROM  ");
                sb.AppendFormat("  DBO.PARAGRAPH_HEADING_LINK WHERE DBO.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = {0} ) ", iParagraphID);
                cmd.CommandText = sb.ToString();
                SqlDataReader Reader;

                Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    m_Items.Add(new Project(Reader.GetInt32(0), ContextUserID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                // Failures are rethrown with the SQL text as the message and the original error as
                // the inner exception; finally still closes the connection.
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Function to get AFE approval tenders
        /// </summary>
        /// <returns></returns>
        public int LoadSupplementaryAFEApprovals(int iUserID)
        {
            base.Clear();

            SqlCommand cmd = new SqlCommand();
            
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Candidates are any status-2 projects with APPROVAL_STATUS_ID above 10, without
                // the MASTER or AFE_STATUS conditions of LoadAFEApprovals. The approver check that
                // follows uses the same first-pending-row rule.
                cmd.CommandText = "SELECT PROJECT_ID FROM PROJECT WHERE APPROVAL_STATUS_ID > 10 AND PROJECT_STATUS_ID = 2";
                
                SqlDataReader reader;
                reader = cmd.ExecuteReader();
                ArrayList aList = new ArrayList();
                while (reader.Read())
                {
                    aList.Add(reader.GetInt32(0));
                }

                reader.Close();

                // Condition implies info about supplementary or revised AFE
                int ctr;

                foreach (int id in aList)
                {
                    cmd.CommandText = string.Format("SELECT USER_PROJECT_ROLE_LINK_ID, USER_ID, APPROVAL_ORDER FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND APPROVE_FINANCE IS NULL AND ROLE_ID = 3 AND STARTING <= {1} AND (ENDING IS NULL OR ENDING >= {1}) ORDER BY APPROVAL_ORDER ASC", id, Globals.SqlTimeZoneOffset);

                    reader = cmd.ExecuteReader();
                    ctr = 0;

                    while (reader.Read())
                    {
                        if (ctr != 0)
                            break;
                        if (reader.GetInt32(1) == m_UserContextID)
                        {
                            m_Items.Add(new Project(id, m_UserContextID));
                        }
                        ctr++;
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Inserts a new project or template row, links the creator to it, appends the new Project
        /// and returns it.
        /// </summary>
        public Project Add(bool isMaster)
        {
            // Also switches m_isTemplate, so a later Load lists the kind of record just created.
            m_isTemplate = isMaster;
            int iProjectID;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();

            try
            {
                // Example: isMaster true inserts MASTER 1 and APPROVAL_STATUS_ID 0 and later links
                // ROLE_ID 2; false inserts MASTER 0 and APPROVAL_STATUS_ID 1 and links ROLE_ID 5.
                // PROJECT_STATUS_ID starts at 1, the creator is m_UserContextID, and the default
                // name goes in as the @NAME parameter.
                cmd.CommandText = string.Format("INSERT INTO PROJECT (NAME,PROJECT_STATUS_ID,MASTER,USER_ID,CREATE_DATE,UPDATE_TIME, UPDATE_USER_ID, APPROVAL_STATUS_ID) VALUES(@NAME,1,{0},{1}," + Globals.SqlTimeZoneOffset + "," + Globals.SqlTimeZoneOffset + ",{1}, {2})", Convert.ToInt32(isMaster), m_UserContextID, Convert.ToInt32(isMaster) == 1 ? 0 : 1);
                cmd.Parameters.AddWithValue("@NAME", Globals.GetBasePageString("Project.NewItem"));
                cmd.ExecuteNonQuery();

                // @@IDENTITY returns the last identity value created in the session, which is why
                // the insert and this query share one open connection.
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                iProjectID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

               if (m_UserContextID != 1) // No need to insert a role link because admin will automatically get access
                {
                    // The role link starts at the reference time with APPROVAL_ORDER 0 and no
                    // ENDING, so Load picks the project up immediately.
                    cmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, APPROVAL_ORDER, UPDATE_USER_ID, UPDATE_TIME) VALUES ({0},{1},{2}," + Globals.SqlTimeZoneOffset + ",0, {0}, " + Globals.SqlTimeZoneOffset + ")", m_UserContextID, iProjectID, isMaster?2:5);
                    cmd.ExecuteNonQuery();
                }
                // The collection is not cleared, so the new project is appended after any loaded
                // ones and is then returned as the last item.
                m_Items.Add(new Project(iProjectID, m_UserContextID));
            }
           catch (Exception ex)
            {
               // Any failure is rethrown with the SQL text. No transaction wraps these statements,
               // so a PROJECT row inserted before a later failure stays in the table.
               throw new Exception(cmd.CommandText, ex);
            }
               finally
            {
                cn.Close();
                cn.Dispose();
            }
            if (m_Items.Count > 0)
            {
                return (Project)m_Items[m_Items.Count - 1];
            }
            else
            {
                return null;
            }

        }
    
        /// <summary>
        ///Removes a project from the collection and from the database provided there are NO
        /// Tables that are related. Only 1 value can be removed at a time.
        /// </summary>
        /// <param name="iID">The ID that needs to be removed</param>
        /// <returns>True or False Depending on the removal's success</returns>
        public bool Remove(int iID)
        {
           
            bool bReturnValue=false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                SqlConnection cn = new SqlConnection();
                cn.ConnectionString = Globals.ConnectionString;
                cmd.Connection = cn;
                cn.Open();

                // A serializable transaction covers every statement of one call. Each branch
                // commits only on success, and the outer catch rolls back.
                SqlTransaction trans = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
                cmd.Transaction = trans;

                 cmd.CommandText =  string.Format("SELECT PROJECT_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {0}",iID);
                 // Removal takes two calls. A project not yet at PROJECT_STATUS_ID 3 is only set
                 // to 3 by the else branch; a project already at 3 is deleted for real. A missing
                 // project reads as status 0 through Convert.ToInt32 of a null scalar, so its
                 // update touches no rows and still reports true.
                 int iProjectStatus = Convert.ToInt32(cmd.ExecuteScalar());
                 
                 if(iProjectStatus == 3)
                 {
                     // The hard delete needs the project in this collection, because Delete and
                     // CopyToHistory are called on the item ItemByID returns and run on the same
                     // command and transaction. If ItemByID yields null, the call throws
                     // NullReferenceException and the outer catch rolls back.
                     if( ItemByID(iID).Delete(cmd))
                     {
                         try
                         {
                             //Move to history
                             ItemByID(iID).CopyToHistory(cmd);

                             // The history copy happens before the PROJECT row is deleted, inside
                             // the same transaction, so a rollback also undoes the copy.
                             cmd.CommandText = string.Format("DELETE FROM PROJECT WHERE(PROJECT_ID = {0})", iID);

                             int iRowsAffected = cmd.ExecuteNonQuery();
                             // Exactly one row must be deleted. Any other count rolls back and
                             // leaves a status message built from the base page string and the ID.
                             if (iRowsAffected == 1)
                             {
                                 // Clear empties the whole collection, not only the removed item,
                                 // so callers reload after a successful removal.
                                 this.Clear();
                                 bReturnValue = true;
                             }
                             else
                             {
                                 m_StatusMessage = BeldeRen.Utils.Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
                             }
                             if (bReturnValue == true)
                             {
                                 try
                                 {
                                     cmd.Transaction.Commit();
                                 }
                                 catch
                                 {
                                 }
                             }
                             else
                             {
                                 try
                                 {
                                     cmd.Transaction.Rollback();
                                 }
                                 catch
                                 {
                                 }
                             }
                         }
                         catch (Exception ex)
                         {
                             Debug.Trace(ex.Message);
                             try
                             {
                                 cmd.Transaction.Rollback();
                             }
                             catch (Exception ex2)
                             {
                                 // If the rollback itself fails, the wrapped exception reaches the
                                 // outer catch, which tries another rollback and stores the SQL
                                 // text in m_StatusMessage.
                                 throw new Exception(cmd.CommandText, ex2);
                             }
                         }
                         finally
                         {
                             // The inner finally closes the connection on the delete path, and the
                             // outer finally closes it again; closing an already closed
                             // SqlConnection is allowed.
                             cn.Close();
                             cmd.Dispose();
                         }
                     }
                 }
                 else
                 {
                     cmd.CommandText = string.Format("UPDATE PROJECT SET PROJECT_STATUS_ID = 3 WHERE PROJECT_ID = {0}", iID);
                     cmd.ExecuteNonQuery();
                     bReturnValue = true;

                     // As on the delete path, the whole collection is emptied after the status
                     // update.
                     this.Clear();

                     try
                     {
                         cmd.Transaction.Commit();
                     }
                     catch
                     {
                     }
                 }
            }
            catch(Exception exp)
            {
                try
                {
                    cmd.Transaction.Rollback();
                }
                catch
                {
                }
                // Errors are reported through m_StatusMessage with the failing SQL text, and the
                // method returns the current bReturnValue.
                m_StatusMessage = cmd.CommandText + " "+exp.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return bReturnValue;
        }

        /// <summary>
        /// This function loads the projects the user currently has a role on
        /// into the collection.
        /// </summary>
        /// <returns></returns>
        public int Load()
        {
            // Lists projects, or templates when m_isTemplate is set, on which the context user has
            // a role link active at the reference time.
            base.Clear();

            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT DISTINCT dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME");
                sb.Append(" FROM dbo.PROJECT INNER JOIN");
                sb.Append(" dbo.USER_PROJECT_ROLE_LINK ON dbo.PROJECT.PROJECT_ID = dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID");
                // STARTING, ENDING and the reference time are compared as float day numbers,
                // inclusive at both ends, and a NULL ENDING means the link never ends. DISTINCT
                // folds several active links on one project into one row.
                sb.AppendFormat(" WHERE (dbo.USER_PROJECT_ROLE_LINK.USER_ID = {0} AND MASTER={1} AND (CONVERT(float, " + Globals.SqlTimeZoneOffset + ") >= CONVERT(float, STARTING) AND ((ENDING IS NULL) OR (CONVERT(float, " + Globals.SqlTimeZoneOffset + ") <= CONVERT(float, ENDING)))) )", m_UserContextID, Convert.ToInt32(m_isTemplate));


                cmd.CommandText = sb.ToString();
                SqlDataReader Reader;
                Reader = cmd.ExecuteReader();

                while (Reader.Read())
                {
                    // Only the ID and the context user are passed; the selected NAME column is not
                    // read.
                    m_Items.Add(new Project(Reader.GetInt32(0), m_UserContextID));
                }
                Reader.Close();
            }
            catch (Exception ex)
            {
                // Unlike most loaders, failures are rethrown with the SQL text, so the preloading
                // constructors can throw too.
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Builds optional PUBLICATION_FROM and PUBLICATION_TO conditions for LoadTendersByUser.
        /// DateTime.MinValue and an empty comparator both mean not set.
        /// </summary>
        public class DateRange
        {
            private string m_StartComparitor = "";
            private string m_EndComparitor = "";
            private DateTime m_StartDate = DateTime.MinValue;
            private DateTime m_EndDate = DateTime.MinValue;

            public DateRange()
            {
            }

            public string Range
            {
                get
                {
                    string RetVal = "";
                    string RetVal2 = "";

                    // A start condition needs both a set StartDate and a comparator accepted by
                    // IsValidComparitor. The comparator is inserted as SQL text only after passing
                    // that check, and only the date parts are used, at midnight.
                    if (StartDate != DateTime.MinValue && IsValidComparitor(StartComparitor))
                    {
                        // Example: comparator >= with year Y, month 3 and day 5 gives AND
                        // PUBLICATION_FROM >= CONVERT(datetime,'Y-3-5 00:00:00', 120); month and
                        // day are not zero padded.
                        RetVal = string.Format(" AND PUBLICATION_FROM {0} CONVERT(datetime,'{1}-{2}-{3} 00:00:00', 120)", StartComparitor, StartDate.Year, StartDate.Month, StartDate.Day);
                    }
                    else
                    {
                        // With no StartDate, the comparator <> alone selects rows that have no
                        // PUBLICATION_FROM. An unset date with any other comparator, or a set date
                        // with an unknown comparator, adds nothing.
                        if (StartComparitor == "<>")
                        {
                            RetVal = " AND PUBLICATION_FROM IS NULL ";
                        }
                    }
                    if (EndDate != DateTime.MinValue && IsValidComparitor(EndComparitor))
                    {

                        // The end bound uses 23:59:59, so a <= comparison on EndDate includes that
                        // whole day up to its last full second.
                        RetVal2 = string.Format(" AND PUBLICATION_TO {0} CONVERT(datetime,'{1}-{2}-{3} 23:59:59', 120)", EndComparitor, EndDate.Year, EndDate.Month, EndDate.Day);
                    }
                    else
                    {
                        if (EndComparitor == "<>")
                        {
                            RetVal2 = " AND PUBLICATION_TO IS NULL";
                        }
                    }
                    // Both parts start with AND and are joined by a space. With nothing set, the
                    // result is a single space, which leaves the WHERE clause unchanged.
                    return string.Format("{0} {1}", RetVal, RetVal2);
                }
            }

            /// <summary>
            /// Accepts only the listed T-SQL comparison operators, including the !=, !&lt; and
            /// !&gt; forms. The match is exact, so an operator with surrounding spaces is rejected.
            /// </summary>
            private static bool IsValidComparitor(string comparitor)
            {
                switch (comparitor)
                {
                    case "=":
                    case "<":
                    case ">":
                    case "<=":
                    case ">=":
                    case "<>":
                    case "!=":
                    case "!<":
                    case "!>":
                        return true;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Not validated on set; Range checks the comparator each time it builds its text.
            /// </summary>
            public string StartComparitor
            {
                get { return m_StartComparitor; }
                set { m_StartComparitor = value; }
            }
            public string EndComparitor
            {
                get { return m_EndComparitor; }
                set { m_EndComparitor = value; }
            }
            public DateTime StartDate
            {
                get { return m_StartDate; }
                set { m_StartDate = value; }
            }
            public DateTime EndDate
            {
                get { return m_EndDate; }
                set { m_EndDate = value; }
            }
        }
    }
}
