/*
 * Keeps an in-memory list of Heading objects and fills it from the HEADING table through SQL
 * Server queries, with one loader per selection: children of a heading or document, project
 * filters, commitment and delivery states, pricing, scores and whole subtrees. Each loader clears
 * the list, reads HEADING_ID values and wraps each one in a new Heading with a user context.
 * Loading by a parent heading or document also records that parent, and both Add methods need it
 * to know where a new or moved heading goes. Find and Remove walk downward by loading each
 * heading's sub-heading collection on demand, so a search costs database round trips per visited
 * node. Reorder, OrderUp and OrderDown renumber the siblings under one parent from 1 and write
 * every position back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
namespace BeldeRen
{
    /// <summary>
    /// Public members mostly open a connection of their own; the internal overloads that take a
    /// SqlCommand run on the caller's connection and any transaction attached to it, and never open
    /// or close it.
    /// </summary>
    public class Headings : BaseCollection
    {
        /// <summary>
        /// Parent document recorded by Load(Document, SqlCommand); Add uses its ID as the parent
        /// only when m_ParentHeading is null. The queries treat the document's ID as a HEADING_ID
        /// and a PARENT_ID, so documents sit in the same table as headings.
        /// </summary>
        internal Document m_Document;
        /// <summary>
        /// Set by Load(Heading, SqlCommand) and nulled by the user-context constructor; when
        /// present it wins over m_Document as the parent for Add.
        /// </summary>
        private Heading m_ParentHeading;

        #region "Sheading Search Functionality"

        /// <summary>
        /// Searches this list and then, depth first, the subtrees below it, all on the caller's
        /// command, so the lookups join whatever transaction that command carries.
        /// </summary>
        public Heading ItemByID(int ID, SqlCommand cmd)
        {
            return Find(ID, cmd);
        }

        /// <summary>
        /// Same search, but Find opens a fresh connection for each top-level heading whose subtree
        /// it has to load.
        /// </summary>
        public Heading ItemByID(int ID)
        {
            return Find(ID);
        }

        #endregion

        public Heading this[int index]
        {
            get { return (Heading)m_Items[index]; }
        }
        public int Count
        {
            get { return m_Items.Count; }
        }

        #region Constructors

        /// <summary>
        /// Starts with no parent heading, so Add falls back to m_Document if that is set; the user
        /// context is assigned directly rather than through the base constructor.
        /// </summary>
        public Headings(int iUserContextID)
        {
            m_ParentHeading = null;
            m_UserContextID = iUserContextID;
        }
        public Headings() { }
        /// <summary>
        /// Loads the children of parentID only when preLoad is true. No user context is passed to
        /// the base, so the new Heading objects get whatever value m_UserContextID holds by
        /// default.
        /// </summary>
        public Headings(int parentID, bool preLoad)
        {
            if (preLoad)
            {
                Load(parentID);
            }
        }

        public Headings(int parentID, bool preLoad, int iUserContextID) :
            base(iUserContextID)
        {
            if (preLoad)
            {
                Load(parentID);
            }
        }
        /// <summary>
        /// preLoad with AllSubHeadings loads the document's whole subtree and returns early;
        /// preLoad alone loads only its direct children and records the document for Add. Without
        /// preLoad the list stays empty and m_Document stays null.
        /// </summary>
        public Headings(Document oDocument, bool preLoad, bool AllSubHeadings, int iUserContextID) :
            base(iUserContextID)
        {
            if (preLoad)
            {
                if (AllSubHeadings)
                {
                    LoadAllSubHeadings(oDocument);
                    return;
                }
            }

            if (preLoad)
            {
                Load(oDocument);
            }
        }
        /// <summary>
        /// Same choices as the overload above, without passing a user context to the base.
        /// </summary>
        public Headings(Document oDocument, bool preLoad, bool AllSubHeadings)
        {
            if (preLoad)
            {
                if (AllSubHeadings)
                {
                    LoadAllSubHeadings(oDocument);
                    return;
                }
            }

            if (preLoad)
            {
                Load(oDocument);
            }
        }


        #endregion

        #region Methods
        /// <summary>
        /// Compares the direct items first, then visits them again and, for each, opens its own
        /// connection, loads that heading's children and searches them recursively through the
        /// command-taking Find. The first match wins; null means the ID is neither in this list nor
        /// below any item. Loading replaces the contents of each visited heading's sub-heading
        /// collection.
        /// </summary>
        internal Heading Find(int iHeadingID)
        {
            Heading foundHeading = null;

            foreach (Heading oHeading in m_Items)
            {
                if (oHeading.ID == iHeadingID)
                {
                    return oHeading;
                }
            }

            // Second pass, reached only when no direct item matched.
            foreach (Heading oHeading in m_Items)
            {
                SqlConnection oConn;
                SqlCommand oCmd;
                oConn = new SqlConnection();
                oConn.ConnectionString = Globals.ConnectionString;
                oCmd = new SqlCommand();
                oCmd.Connection = oConn;
                oConn.Open();

                try
                {
                    // Loading must come before the search, because the sub-heading collection
                    // holds only what was last loaded into it.
                    oHeading.m_SubHeadings.Load(oHeading, oCmd);
                    foundHeading = oHeading.m_SubHeadings.Find(iHeadingID, oCmd);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    oCmd.Connection.Close();
                    oConn.Close();
                    oCmd = null;
                    oConn = null;
                }



                // Stops at the first subtree that contains the ID; later items are not loaded.
                if (foundHeading != null)
                {

                    return foundHeading;
                }
            }
            return null;
        }
        /// <summary>
        /// Appends to the in-memory list only; nothing is written to the database.
        /// </summary>
        public void Add(Heading heading, bool isnullObj)
        {
            m_Items.Add(heading);
        }
        /// <summary>
        ///  Load Heading Out of the approved time
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadComOutstanding(int iProjectID)
        {
            // Clearing first means a failed query leaves only the rows read before the failure,
            // and the count returned matches that list.
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Outstanding here means COM_DATE is still null while a required date is set,
                // either directly or as a non-zero day count; a null REQ_COM_DATE_DAYS counts as 0
                // through ISNULL.
                oCmd.CommandText = String.Format("SELECT HEADING_ID FROM HEADING WHERE COM_DATE IS NULL AND (REQ_COM_DATE IS NOT NULL OR ISNULL(REQ_COM_DATE_DAYS, 0) <> 0) AND PROJECT_ID={0}", iProjectID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                // Errors are only traced; the caller sees them as a smaller count, possibly 0.
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }


        /// <summary>
        ///  Load Heading that in approved time
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadComDelivered(int iProjectID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Same requirement test as LoadComOutstanding but with COM_DATE filled, so for one
                // project the two results split the headings that carry a required commitment
                // date.
                oCmd.CommandText = String.Format("SELECT HEADING_ID FROM HEADING WHERE COM_DATE IS NOT NULL AND (REQ_COM_DATE IS NOT NULL OR ISNULL(REQ_COM_DATE_DAYS, 0) <> 0) AND PROJECT_ID={0}", iProjectID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }


        /// <summary>
        ///  Load Heading using TrackID
        /// </summary>
        /// <param name="TrackID"></param>
        /// <returns></returns>
        public int LoadHeadingByTrackID(int TrackID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Not limited to a project: every heading whose TRACKID equals the value is
                // returned, in no set order.
                oCmd.CommandText = String.Format("SELECT HEADING_ID FROM HEADING WHERE TRACKID = {0}", TrackID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }



        /// <summary>
        /// Load Heading  out of approved time
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadDelOutstanding(int iProjectID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Same pattern as the COM loaders on REQ_DATE, REQ_DATE_DAYS and DEL_DATE: a
                // delivery is required but DEL_DATE is still null.
                oCmd.CommandText = String.Format("SELECT HEADING_ID FROM HEADING WHERE (REQ_DATE IS NOT NULL OR ISNULL(REQ_DATE_DAYS, 0) <> 0) AND DEL_DATE IS NULL AND PROJECT_ID={0}", iProjectID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }
        /// <summary>
        /// Load Delivered Heading
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadDelDelivered(int iProjectID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Complement of LoadDelOutstanding within the project: same requirement test, but
                // DEL_DATE is set.
                oCmd.CommandText = String.Format("SELECT HEADING_ID FROM HEADING WHERE (REQ_DATE IS NOT NULL OR ISNULL(REQ_DATE_DAYS, 0) <> 0) AND DEL_DATE IS NOT NULL AND PROJECT_ID={0}", iProjectID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }


        /// <summary>
        /// Depth first in pre-order: each item is compared, then its children are loaded on cmd and
        /// searched before the next sibling is tried, unlike the connection-opening Find, which
        /// compares all direct items first. For items A (with child A1) and B, a search for B's ID
        /// loads and searches A's subtree before B is compared. cmd.CommandText is left holding the
        /// last query run.
        /// </summary>
        internal Heading Find(int iHeadingID, SqlCommand cmd)
        {
            Heading foundHeading = null;
            try
            {

                foreach (Heading oHeading in m_Items)
                {
                    if (oHeading.ID == iHeadingID)
                    {
                        return oHeading;
                    }

                    oHeading.m_SubHeadings.Load(oHeading, cmd);
                    foundHeading = oHeading.m_SubHeadings.Find(iHeadingID, cmd);

                    if (foundHeading != null)
                    {
                        return foundHeading;
                    }
                }
            }
            catch
            {
                throw;
            }

            return null;
        }

        /// <summary>
        /// Any exception from the inner load is discarded and the method returns 0, with the list
        /// as the inner load left it; the connection is closed either way.
        /// </summary>
        public int Load(Heading ParentHeading)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            int iResult = 0;

            try
            {
                iResult = Load(ParentHeading, oCmd);
            }
            catch
            {
            }

            oCmd.Connection.Close();
            oConn.Close();
            oCmd = null;
            oConn = null;

            return iResult;
        }
        /// <summary>
        /// Records the parent before querying, so Add targets this heading even if the query then
        /// fails. Children come back in SORT_ORDER order; a failure is rethrown with the SQL text
        /// as message and the original as inner exception.
        /// </summary>
        internal int Load(Heading ParentHeading, SqlCommand cmd)
        {
            m_ParentHeading = ParentHeading;
            this.Clear();
            try
            {

                cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID "
                    + " FROM HEADING WHERE PARENT_ID = " + ParentHeading.ID
                    + " ORDER BY SORT_ORDER ASC";
                SqlDataReader oReader = cmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), m_UserContextID));
                }
                oReader.Close();
            }
            catch (Exception Ex)
            {
                throw new Exception(cmd.CommandText, Ex);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Unlike Load(Heading), errors reach the caller; the finally block still closes the
        /// connection.
        /// </summary>
        public int Load(Document ParentDocument)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            int iResult = 0;

            try
            {
                iResult = Load(ParentDocument, oCmd);
            }
            catch
            {
                throw;
            }
            finally
            {


                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }

            return iResult;
        }
        /// <summary>
        /// The document's ID is matched against PARENT_ID, the same column that links headings to
        /// parent headings, so a document's top-level headings load exactly like children of a
        /// heading.
        /// </summary>
        internal int Load(Document ParentDocument, SqlCommand cmd)
        {
            m_Document = ParentDocument;
            this.Clear();
            try
            {
                cmd.CommandText = String.Format("SELECT TOP 100 PERCENT HEADING_ID"
                    + " FROM HEADING WHERE PARENT_ID = {0}"
                    + " ORDER BY SORT_ORDER ASC", ParentDocument.ID);
                SqlDataReader oReader = cmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), m_UserContextID));
                }
                oReader.Close();

            }
            catch (Exception Ex)
            {
                throw new Exception(cmd.CommandText, Ex);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Load headings that have a response in the project
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public int LoadHeadingForAcceptNotNull(int iProjectID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // DISTINCT makes each heading with at least one response in the project appear
                // once, however many vendors or responses it has; rows come in no set order.
                oCmd.CommandText = "SELECT DISTINCT HEADING_ID FROM RESPONSE WHERE PROJECT_ID=" + iProjectID;
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }
        public int Load(Project oProject)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Returns headings of the project at every level; SORT_ORDER is numbered per
                // parent, so headings from different parents interleave.
                oCmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID, NAME"
                    + " FROM HEADING WHERE PROJECT_ID = " + oProject.ID
                    + " ORDER BY SORT_ORDER ASC";
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }
        /// <summary>
        /// Loads children of a raw ID and leaves m_ParentHeading and m_Document unchanged, so Add
        /// still targets whatever parent they held before, if any.
        /// </summary>
        public int Load(int parentID)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            int iResult = 0;

            try
            {
                iResult = Load(parentID, oCmd);
            }
            catch
            {
                throw;
            }
            finally
            {


                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }

            return iResult;
        }

        public int LoadAllHeadings()
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Loads every heading in the table, across all projects, ordered only by
                // SORT_ORDER.
                oCmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID , NAME"
                    + " FROM HEADING "
                    + "ORDER BY SORT_ORDER ASC";
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }

        public int LoadAllHeadingsWithScore(int iProjectID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // A heading qualifies when POINTS or T_MAX is above 0, nulls counting as 0.
                oCmd.CommandText = String.Format("SELECT TOP 100 PERCENT HEADING_ID , NAME FROM HEADING WHERE PROJECT_ID = {0} AND (ISNULL(POINTS, 0) > 0 OR ISNULL(T_MAX, 0) > 0) ORDER BY SORT_ORDER ASC", iProjectID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);
            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }

        public int LoadAllSubHeadingsWithPricing(int iDocumentID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();


                // Candidate IDs come from the database function GetSubHeadings called with the
                // document ID; of those, only headings with VENDOR_PRICE_REQ above 0 are kept.
                oCmd.CommandText = string.Format("SELECT TOP 100 PERCENT HEADING_ID , NAME FROM HEADING WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND ISNULL(VENDOR_PRICE_REQ, 0) > 0 ORDER BY SORT_ORDER ASC", iDocumentID);

                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);
            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }


        public int LoadAllHeadingsWithPricing(int iProjectID)
        {
            this.Clear();

            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // Project-wide form of the pricing filter above, not bounded to one document.
                oCmd.CommandText = string.Format("SELECT TOP 100 PERCENT HEADING_ID , NAME FROM HEADING WHERE PROJECT_ID = {0} AND ISNULL(VENDOR_PRICE_REQ, 0) > 0 ORDER BY SORT_ORDER ASC", iProjectID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), ContextUserID));
                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);
            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }


            return m_Items.Count;
        }


        /// <summary>
        /// Same query as Load(Heading, SqlCommand) but from a bare ID, so no parent is recorded.
        /// </summary>
        internal int Load(int ParentID, SqlCommand cmd)
        {
            this.Clear();
            try
            {

                cmd.CommandText = "SELECT TOP 100 PERCENT HEADING_ID"
                    + " FROM HEADING WHERE PARENT_ID = " + ParentID
                    + " ORDER BY SORT_ORDER ASC";
                SqlDataReader oReader = cmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), m_UserContextID));
                }
                oReader.Close();
            }
            catch (Exception Ex)
            {
                throw new Exception(cmd.CommandText, Ex);
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Inserts a new child under m_ParentHeading, or under m_Document when there is no parent
        /// heading, and returns it; with neither set it returns null and touches no data. The new
        /// row takes the parent's HEADING_TYPE_ID and the parent object's project, and goes last
        /// among its siblings.
        /// </summary>
        public Heading Add(int iUserID)
        {
            int iParentID = -1;
            int iProjectID = 0;
            Heading oHeading = null;
            if (m_ParentHeading != null)
            {
                iParentID = m_ParentHeading.ID;
                iProjectID = m_ParentHeading.ProjectID;
            }
            else if (m_Document != null)
            {
                iParentID = m_Document.ID;
                iProjectID = m_Document.ProjectID;
            }
            if (iParentID != -1)
            {
                SqlConnection	oConn = new SqlConnection(Globals.ConnectionString);
                SqlCommand oCmd = new SqlCommand();
                oCmd.Connection = oConn;
                oConn.Open();

                try
                {
                    oCmd.CommandText = String.Format("SELECT HEADING_TYPE_ID FROM HEADING WHERE HEADING_ID = {0}", iParentID);
                    // The type is looked up by HEADING_ID even when the parent is a document. If
                    // no row matches, ExecuteScalar returns null and the ToString call throws,
                    // which is rethrown wrapped below.
                    int iParentHeadingTypeID = System.Convert.ToInt32(oCmd.ExecuteScalar().ToString());
                    oCmd.CommandText = String.Format("SELECT COUNT(HEADING_ID) FROM HEADING WHERE PARENT_ID = {0}", iParentID);
                    // SORT_ORDER becomes count + 1: with 3 existing children the new heading gets
                    // 4, the end of a list numbered 1 to 3.
                    int childrenCount = System.Convert.ToInt32(oCmd.ExecuteScalar().ToString());
                    // Built in two steps: the name from the Heading.New resource string, with
                    // single quotes doubled so it stays a valid SQL literal, and the
                    // SqlTimeZoneOffset text are concatenated in, then String.Format fills {0} to
                    // {4} with parent, sort position, type, project and user.
                    oCmd.CommandText = "INSERT INTO HEADING " +
                      "(NAME, PARENT_ID, SORT_ORDER, HEADING_TYPE_ID, TRACKID,HEADING_SELECTION_ID,UPDATE_TIME, PROJECT_ID, UPDATE_USER_ID)" +
                      " VALUES('" + Globals.GetBasePageString("Heading.New").Replace("'", "''") + "',{0},{1},{2},0,1," + Globals.SqlTimeZoneOffset +  ",{3},{4})";
                    oCmd.CommandText = String.Format(oCmd.CommandText, iParentID, childrenCount + 1, iParentHeadingTypeID, iProjectID, iUserID);

                    oCmd.ExecuteNonQuery();


                    // @@IDENTITY returns the last identity value generated on this connection in
                    // any scope; the code takes it as the new heading's ID.
                    oCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";

                    int ihid = System.Convert.ToInt32(oCmd.ExecuteScalar().ToString());

                    oHeading = new Heading(ihid, m_UserContextID);
                    m_Items.Add(oHeading);
                    // The row was inserted with TRACKID 0; the object's TrackID is then set to the
                    // new ID.
                    oHeading.TrackID = ihid;
                }
                catch (Exception Ex)
                {

                    // The message is the SQL text last assigned to the command, which shows which
                    // step failed.
                    throw new Exception(oCmd.CommandText, Ex);
                }

                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }
            
            return oHeading;
        }

        /// <summary>
        /// Runs the move in a serializable transaction: commit when it succeeds, roll back when it
        /// returns false or throws, and rethrow the exception.
        /// </summary>
        public bool Add(Heading CopyHeading)
        {
            SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            SqlTransaction oTrans = oCmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            oCmd.Transaction = oTrans;

            bool bRet = false;
            try
            {
                bRet = Add(CopyHeading, oCmd);

                //If successful commit the changes, otherwise roll back
                if (bRet)
                {
                    oCmd.Transaction.Commit();
                }
                else
                {
                    oCmd.Transaction.Rollback();
                }
            }
            catch
            {
                oCmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }

            return bRet;
        }

        /// <summary>
        /// Moves an existing heading under this collection's parent by rewriting its PARENT_ID; no
        /// copy is made and SORT_ORDER keeps its old value. Returns false when there is no parent
        /// or when the move would make a heading its own ancestor.
        /// </summary>
        internal bool Add(Heading CopyHeading, SqlCommand cmd)
        {

            try
            {
                int iParentID = -1;
                if (m_ParentHeading != null)
                {

                    iParentID = m_ParentHeading.ID;
                }
                else if (m_Document != null)
                {

                    iParentID = m_Document.ID;
                }
                if (iParentID != -1)
                {
                    // The subtree must be loaded first, since Find only searches what has been
                    // loaded into the sub-heading collections.
                    CopyHeading.m_SubHeadings.Load(CopyHeading, cmd);
                    //Valid::See if we would creat circular relationship
                    if (CopyHeading.ID != iParentID && CopyHeading.m_SubHeadings.Find(iParentID, cmd) == null)
                    {
                        // Reached only when the target is neither the heading nor one of its
                        // descendants: moving 5 under 9, where 9 is a grandchild of 5, fails
                        // because Find(9) in 5's loaded subtree is not null, and moving 5 under 5
                        // fails on the first test.
                        cmd.CommandText = String.Format("UPDATE HEADING SET PARENT_ID = {0} WHERE HEADING_ID ={1}", iParentID, CopyHeading.ID);
                        cmd.ExecuteNonQuery();

                        // The moved heading is appended at the end of the in-memory list, whatever
                        // its stored SORT_ORDER.
                        m_Items.Add(CopyHeading);
                        return true;
                    }
                }
            }
            catch (Exception Ex)
            {

                throw new Exception(cmd.CommandText, Ex);
             
            }



            return false;
        }


        /// <summary>
        /// iID must be in this list or somewhere below it; otherwise Find returns null and the
        /// Delete call throws. The heading's own Delete runs first, and only if it reports success
        /// are the related rows removed on cmd, ending with the HEADING row itself.
        /// </summary>
        internal bool Remove(int iID, SqlCommand cmd)
        {
            bool bRet = false;

            if (Find(iID, cmd).Delete(cmd))
            {
                try
                {
                    // A fresh Heading is loaded on cmd to reach its inspection list, and its
                    // inspections are removed through that list before the link and response rows.
                    Heading h = new Heading(iID, "",cmd);
                    foreach (Inspection hh in h.InspectionList)
                    { 
                        h.InspectionList.Remove(hh.ID,cmd);
                    }
                    // Paragraph links go first: the four statements after this pick paragraphs
                    // with no link left, so deleting these links is what makes this heading's
                    // paragraphs eligible.
                    cmd.CommandText = string.Format("DELETE FROM HEADING_PART_LINK WHERE (HEADING_ID = {0})", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format("DELETE FROM PARAGRAPH_HEADING_LINK WHERE (HEADING_ID = {0})", iID);
                    cmd.ExecuteNonQuery();

                    // Paragraphs are cleared from the outside in: history, attachments of their
                    // details, the details, then the paragraphs. The selection covers every
                    // paragraph in the heading's project that has no link at all, including ones
                    // never linked to this heading. The project is read from this heading's row,
                    // so that row must survive until the last statement.
                    cmd.CommandText = string.Format(@"DELETE FROM PARAGRAPH_DETAIL_HISTORY WHERE PARAGRAPH_ID IN (
                    SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = {0}) AND PARAGRAPH_ID NOT IN 
                    (SELECT PARAGRAPH_ID FROM PARAGRAPH_HEADING_LINK))", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format(@"DELETE FROM ATTACHMENT WHERE PARAGRAPH_DETAIL_ID IN (
                    SELECT PARAGRAPH_DETAIL_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID IN (SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = {0}) AND PARAGRAPH_ID NOT IN 
                    (SELECT PARAGRAPH_ID FROM PARAGRAPH_HEADING_LINK)))", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format(@"DELETE FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID IN (
                    SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = {0}) AND PARAGRAPH_ID NOT IN 
                    (SELECT PARAGRAPH_ID FROM PARAGRAPH_HEADING_LINK))", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format(@"DELETE FROM PARAGRAPH WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = {0}) AND PARAGRAPH_ID NOT IN 
                    (SELECT PARAGRAPH_ID FROM PARAGRAPH_HEADING_LINK)", iID);
                    cmd.ExecuteNonQuery();

                    // The remaining rows are keyed directly by HEADING_ID: attachments,
                    // correspondence, response history, then responses.
                    cmd.CommandText = string.Format("DELETE FROM ATTACHMENT WHERE (HEADING_ID = {0})", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format("DELETE FROM CORRESPOND WHERE(HEADING_ID = {0})", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format("DELETE FROM RESPONSE_HISTORY WHERE(HEADING_ID = {0})", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format("DELETE FROM RESPONSE WHERE(HEADING_ID = {0})", iID);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = string.Format("DELETE FROM HEADING WHERE(HEADING_ID = {0})", iID);
                    int iRecordsAffected = cmd.ExecuteNonQuery();
                    // Success means exactly one HEADING row was deleted; the whole in-memory list
                    // is then cleared, so callers must reload it before using the collection
                    // again.
                    if (iRecordsAffected == 1)
                    {
                        bRet = true;
                        this.Clear();
                    }
                    else
                    {
                        // Zero or several deleted rows leave bRet false and put the resource text
                        // plus the ID in the status message.
                        m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
                    }
                }
                catch (Exception Ex)
                {
                    m_StatusMessage = Ex.Message;
                    throw new Exception(cmd.CommandText, Ex);
                }
            }
            else
            {
                // Delete refused: the heading's own status message is copied here, after a second
                // search that reloads the subtrees.
                m_StatusMessage = Find(iID, cmd).StatusMessage;
            }
            return bRet;
        }

        /// <summary>
        /// Wraps the removal in a serializable transaction. Exceptions from the inner Remove are
        /// discarded, so they show only as false and a rollback; commit happens only on true.
        /// </summary>
        public bool Remove(int iID)
        {

            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            SqlTransaction oTrans = oCmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            oCmd.Transaction = oTrans;
            bool bRet = false;
            try
            {
                bRet = Remove(iID, oCmd);
            }
            catch
            {


            }

            if (bRet)
            {
                oCmd.Transaction.Commit();
            }
            else
            {
                oCmd.Transaction.Rollback();
            }
            oCmd.Connection.Close();
            oConn.Close();
            oCmd = null;
            oConn = null;
            return bRet;

        }
        /// <summary>
        /// Moves iSourceNode next to iDestNode among the children of iParentID in project
        /// iProjectID, reparenting it first if needed. Positions are rebuilt as 1..n from the
        /// current SORT_ORDER, adjusted in memory, and written back for every sibling, so gaps or
        /// duplicates in stored values disappear. Exceptions end the method silently after the
        /// connection is closed.
        /// </summary>
        public void Reorder(int iSourceNode, int iDestNode, int iProjectID, int iParentID, DropPosition dropPosition)
        {
            int iSourceNodeSortOrder = 0; ;
            int iDestNodeSortOrder = 0;

            SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();

            try
            {                
                // The reparent has to happen before the sibling list is read, so the source counts
                // among iParentID's children.
                Heading oHeading = new Heading(iSourceNode, "");
                if (oHeading.ParentID != iParentID)
                {
                    oCmd.CommandText = String.Format("UPDATE HEADING SET PARENT_ID = {0} WHERE HEADING_ID = {1}", iParentID, iSourceNode);
                    oCmd.ExecuteNonQuery();
                }

                // The array is sized from this count and filled by the next query, which uses the
                // same parent and project filter.
                oCmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE PARENT_ID = {1} AND PROJECT_ID = {0}", iProjectID, iParentID);
                int iNumHeadings = System.Convert.ToInt32(oCmd.ExecuteScalar());

                int[,] iArray = new int[iNumHeadings, 3];

                oCmd.CommandText = String.Format("SELECT HEADING_ID, PARENT_ID, SORT_ORDER FROM HEADING WHERE PARENT_ID = {1} AND PROJECT_ID = {0} ORDER BY SORT_ORDER ASC", iProjectID, iParentID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                int iIndex = 0;
                while (oReader.Read())
                {
                    iArray[iIndex, 0] = oReader.GetInt32(0);
                    iArray[iIndex, 1] = oReader.GetInt32(1);
                    // Column 2 is a fresh position 1..n in sort order, not the stored SORT_ORDER,
                    // so equal or gapped stored values still get distinct slots.
                    iArray[iIndex, 2] = iIndex + 1;
                    iIndex++;
                }

                oReader.Close();


         

                // A node not in the list keeps position 0.
                for (int i = 0; i < iNumHeadings; i++)
                {
                    if (iArray[i, 0] == iSourceNode)
                    {
                        iSourceNodeSortOrder = iArray[i, 2];
                    }

                    if (iArray[i, 0] == iDestNode)
                    {
                        iDestNodeSortOrder = iArray[i, 2];
                    }
                }

                // Dropping above a sibling while moving up, or below one while moving down, takes
                // the target's position; otherwise it is shifted by one toward the drop side.
                if ((iDestNodeSortOrder < iSourceNodeSortOrder && dropPosition == DropPosition.Above) ||
                    (iDestNodeSortOrder > iSourceNodeSortOrder && dropPosition == DropPosition.Below))
                {
                }
                else
                {
                    // Worked cases with A1 B2 C3 D4 E5: B below D keeps target 4; B above D
                    // becomes 3; D above B keeps 2; D below B becomes 3.
                    if (dropPosition == DropPosition.Above)
                    {
                        iDestNodeSortOrder = iDestNodeSortOrder - 1;
                    }
                    else
                    {
                        iDestNodeSortOrder = iDestNodeSortOrder + 1;
                    }
                }



                // The shift runs only when both positions are non-zero after the adjustment.
                // Moving down, the source takes the target slot and everything between moves up
                // one: B from 2 to 4 gives C 2, D 3, B 4. Moving up is the mirror: D from 4 to 2
                // gives D 2, B 3, C 4.
                if (iSourceNodeSortOrder != 0 && iDestNodeSortOrder != 0)
                {
                    if (iDestNodeSortOrder > iSourceNodeSortOrder)
                    {
                        for (int i = 0; i < iNumHeadings; i++)
                        {
                            if (iArray[i, 2] == iSourceNodeSortOrder)
                            {
                                iArray[i, 2] = iDestNodeSortOrder;
                            }
                            else if (iArray[i, 2] >= iSourceNodeSortOrder && iArray[i, 2] <= iDestNodeSortOrder)
                            {
                                iArray[i, 2] = iArray[i, 2] - 1;
                            }
                        }
                    }
                    if (iSourceNodeSortOrder > iDestNodeSortOrder)
                    {
                        for (int i = 0; i < iNumHeadings; i++)
                        {
                            if (iArray[i, 2] == iSourceNodeSortOrder)
                            {
                                iArray[i, 2] = iDestNodeSortOrder;
                            }
                            else if (iArray[i, 2] >= iDestNodeSortOrder && iArray[i, 2] <= iSourceNodeSortOrder)
                            {
                                iArray[i, 2] = iArray[i, 2] + 1;
                            }
                        }
                    }
                }

                // Every sibling is written, not only those whose position changed.
                for (int i = 0; i < iNumHeadings; i++)
                {
                    oCmd.CommandText = String.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", iArray[i, 2], iArray[i, 0]);
                    oCmd.ExecuteNonQuery();
                }

                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }
            catch
            {
                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }
        }

        /// <summary>
        /// Swaps the heading with the sibling above it under iParentID, across all projects, inside
        /// a transaction; the first heading wraps to the end. Stored SORT_ORDER is first renumbered
        /// 1..n as in Reorder.
        /// </summary>
        public void OrderUp(int iHeadingID, int iParentID)
        {
            SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            oCmd.Transaction = oConn.BeginTransaction();

            try
            {

                oCmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE PARENT_ID = {0}", iParentID);
                int iNumHeadings = System.Convert.ToInt32(oCmd.ExecuteScalar());

                int[,] iArray = new int[iNumHeadings, 3];

                oCmd.CommandText = String.Format("SELECT HEADING_ID, PARENT_ID, SORT_ORDER FROM HEADING WHERE PARENT_ID = {0} ORDER BY SORT_ORDER ASC", iParentID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                int iIndex = 0;
                while (oReader.Read())
                {
                    iArray[iIndex, 0] = oReader.GetInt32(0);
                    iArray[iIndex, 1] = oReader.GetInt32(1);
                    iArray[iIndex, 2] = iIndex + 1;
                    iIndex++;
                }

                oReader.Close();

                for (int i = 0; i < iNumHeadings; i++)
                {
                    if (iArray[i, 0] == iHeadingID)
                    {
                        // Wrap: with A1 B2 C3, moving A up gives A 3, B 1, C 2, that is B C A.
                        if (i == 0)
                        {
                            iArray[i, 2] = iNumHeadings;
                            for (int k = 1; k < iNumHeadings; k++)
                            {
                                iArray[k, 2] = iArray[k, 2] - 1;
                            }
                        }
                        else
                        {
                            //reorder the fields in the array
                            iArray[i, 2] = iArray[i, 2] - 1;
                            // Otherwise a plain swap with the previous slot: moving C in A1 B2 C3
                            // gives A1 C2 B3.
                            iArray[i - 1, 2] = iArray[i - 1, 2] + 1;
                        }
                        // Only the first match is handled; if the ID is absent, only the
                        // renumbering is written.
                        break;
                    }
                }
                for (int i = 0; i < iNumHeadings; i++)
                {
                    oCmd.CommandText = String.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", iArray[i, 2], iArray[i, 0]);
                    oCmd.ExecuteNonQuery();
                }
                // Commit only after all updates; on error the catch closes the connection and
                // rethrows without committing.
                oCmd.Transaction.Commit();

                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }
            catch
            {
                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
                throw;
            }

        }

        /// <summary>
        /// Returns two counts for one vendor in one project: [0] is the number of distinct headings
        /// with at least one paragraph link, and [1] is that number minus the distinct headings the
        /// vendor has responses for. Example: 10 linked headings and responses on 7 give {10, 3}.
        /// Responses are not limited to linked headings, so [1] can go below 0.
        /// </summary>
        public static int[] GetDataRatio(int projID,int vendorID)
        {
            SqlCommand oCmd = new SqlCommand();
            int[] iarray = new int[2];
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();

                StringBuilder sb = new StringBuilder();
                // Two scalar subqueries side by side produce a single row with columns A and B.
                sb.Append("SELECT (");
                sb.Append( "SELECT COUNT(DISTINCT dbo.HEADING.HEADING_ID) AS Expr1 ");
                sb.Append(" FROM dbo.HEADING INNER JOIN " );
                sb.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID ");
                sb.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0})) A,", projID);
                sb.Append("(SELECT count (DISTINCT HEADING_ID)as responses ");
                sb.Append( " FROM dbo.RESPONSE " );
                sb.AppendFormat(" WHERE (VENDOR_ID = {0}) AND (PROJECT_ID = {1}) ) B" , vendorID,projID);

                oCmd.CommandText = sb.ToString();

                SqlDataReader oReader = oCmd.ExecuteReader();

                // The query returns exactly one row, so the loop body runs once.
                while (oReader.Read())
                {
                    iarray[0] = oReader.GetInt32(0);
                    iarray[1] = iarray[0] - oReader.GetInt32(1);

                }

                oReader.Close();

            }
            catch (Exception Ex)
            {
                throw Ex;

            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }

            return iarray;
        }

        /// <summary>
        /// Mirror of OrderUp: swaps with the sibling below, and the last heading wraps to the top.
        /// </summary>
        public void OrderDown(int iHeadingID, int iParentID)
        {
            SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            oCmd.Transaction = oConn.BeginTransaction();

            try
            {
                oCmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE PARENT_ID = {0}", iParentID);
                int iNumHeadings = System.Convert.ToInt32(oCmd.ExecuteScalar());

                int[,] iArray = new int[iNumHeadings, 3];

                oCmd.CommandText = String.Format("SELECT HEADING_ID, PARENT_ID, SORT_ORDER FROM HEADING WHERE PARENT_ID = {0} ORDER BY SORT_ORDER ASC", iParentID);
                SqlDataReader oReader = oCmd.ExecuteReader();

                int iIndex = 0;
                while (oReader.Read())
                {
                    iArray[iIndex, 0] = oReader.GetInt32(0);
                    iArray[iIndex, 1] = oReader.GetInt32(1);
                    iArray[iIndex, 2] = iIndex + 1;
                    iIndex++;
                }

                oReader.Close();

                for (int i = 0; i < iNumHeadings; i++)
                {
                    if (iArray[i, 0] == iHeadingID)
                    {
                        // Wrap: with A1 B2 C3, moving C down gives C 1, A 2, B 3.
                        if (i == iNumHeadings - 1)
                        {
                            iArray[i, 2] = 1;
                            for (int k = 0; k < iNumHeadings - 1; k++)
                            {
                                iArray[k, 2] = iArray[k, 2] + 1;
                            }
                        }
                        else
                        {
                            //reorder the fields in the array
                            iArray[i, 2] = iArray[i, 2] + 1;
                            // Plain swap: moving A in A1 B2 C3 gives B1 A2 C3.
                            iArray[i + 1, 2] = iArray[i + 1, 2] - 1;
                        }
                        break;
                    }
                }
                for (int i = 0; i < iNumHeadings; i++)
                {
                    oCmd.CommandText = String.Format("UPDATE HEADING SET SORT_ORDER = {0} WHERE HEADING_ID = {1}", iArray[i, 2], iArray[i, 0]);
                    oCmd.ExecuteNonQuery();
                }
                oCmd.Transaction.Commit();

                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
            }
            catch
            {
                oCmd.Connection.Close();
                oConn.Close();
                oCmd = null;
                oConn = null;
                throw;
            }

        }
        /// <summary>
        /// An ID with its parent ID, the flat input that GetSubHeadings walks.
        /// </summary>
        internal struct TreeItem
        {
            public int ID;
            public int ParentID;
            public TreeItem(int iID, int iParentID)
            {
                ID = iID;
                ParentID = iParentID;
            }
        }
        /// <summary>
        /// Loads the document's whole subtree in one query: a recursive common table expression
        /// starts at the document's own row and follows PARENT_ID links downward, so the result
        /// includes that row at depth 0. m_Document is not set here. Errors go to m_StatusMessage
        /// and the list keeps what was read before the failure.
        /// </summary>
        public int LoadAllSubHeadings(Document ParentDocument)
        {
            this.Clear();
            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Globals.ConnectionString;
                oCmd.Connection.Open();
                // No ORDER BY, so rows come in whatever order the engine yields, not by
                // SORT_ORDER. SQL Server stops a recursive CTE after 100 levels unless
                // MAXRECURSION says otherwise.
                oCmd.CommandText = String.Format(@"
BEGIN
SET NOCOUNT ON;
DECLARE @heading_id int
SET @heading_id = {0}; 
WITH RECURSIVE_SELECT (HEADING_ID, [NAME], PARENT_ID, DOCUMENT_ID, Depth)
AS
(
    SELECT HEADING_ID, [NAME], PARENT_ID, @heading_id AS DOCUMENT_ID, 0 AS Depth
    FROM HEADING WHERE HEADING_ID = @heading_id
    UNION ALL
    SELECT HEADING.HEADING_ID, HEADING.NAME, HEADING.PARENT_ID, @heading_id as DOCUMENT_ID, RECURSIVE_SELECT.Depth + 1 AS Depth FROM HEADING
    JOIN RECURSIVE_SELECT ON HEADING.PARENT_ID = RECURSIVE_SELECT.HEADING_ID
)
SELECT HEADING_ID FROM RECURSIVE_SELECT
END"
,
                    ParentDocument.ID);

                SqlDataReader oReader = oCmd.ExecuteReader();

                while (oReader.Read())
                {
                    m_Items.Add(new Heading((int)oReader.GetSqlInt32(0), m_UserContextID));
                }

                oReader.Close();
            }
            catch (Exception Ex)
            {
                m_StatusMessage = Ex.Message;
            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Appends a comma and the ID for every descendant of iCurrentID, depth first in array
        /// order. Example: items (2,1), (3,2), (4,1) walked from 1 append ,2,3,4. The parent links
        /// must form no cycle, or the recursion never ends.
        /// </summary>
        private void GetSubHeadings(ref TreeItem[] arTreeItems, int iCurrentID, ref string strUnitIDList)
        {
            foreach (TreeItem oItem in arTreeItems)
            {
                if (oItem.ParentID == iCurrentID)
                {
                    strUnitIDList += "," + oItem.ID;
                    GetSubHeadings( ref arTreeItems, oItem.ID, ref strUnitIDList);
                }
            }
        }


        #endregion
    }
}
