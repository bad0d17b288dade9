/*
 * Holds ExecSummary items for a project, backed by the EXEC_SUMMARY table. The constructors store
 * the project ID and the base class's m_UserContextID. LoadByHeading and the Add overloads without
 * a project argument use these stored values. The loads clear the list and wrap each row ID in an
 * item whose name is its PROJECT_ID as text. The Add that takes text values picks its own next ID
 * as MAX+1 and does not touch the list. The other two Add overloads let the database assign the
 * ID, read it back, set TrackID to it and append the item. Load errors are traced, the text Add
 * stores them in StatusMessage, and the other Add overloads rethrow them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
    public class ExecSummaries : BeldeRen.BaseClasses.BaseCollection
    {
        /// <summary>
        /// Set only by the project constructors. After the bool-only constructor it stays 0, so
        /// LoadByHeading and the Add overloads without a project argument then work with project 0.
        /// </summary>
        private int m_ProjectID;

        #region Constructors
        public ExecSummary this[int index]
        {
            get
            {
                return (ExecSummary)m_Items[index];
            }
        }

        public ExecSummary ItemByID(String Name)
        {
            return (ExecSummary)base.ItemByID(Name);
        }

        public ExecSummary ItemByID(int ID)
        {
            return (ExecSummary)base.ItemByID(ID);
        }

        public ExecSummaries(int iProject, int iUserContextID, bool Preload)
        {
            m_ProjectID = iProject;
            m_UserContextID = iUserContextID;
            if (Preload)
            {
                Load(m_ProjectID);
            }
        }

        /// <summary>
        /// When preloading, iDocumentID is passed into Load(project, document), which filters it
        /// against HEADING_ID.
        /// </summary>
        public ExecSummaries(int iProject, int iDocumentID, int iUserContextID, bool Preload)
        {
            m_ProjectID = iProject;
            m_UserContextID = iUserContextID;
            if (Preload)
            {
                Load(m_ProjectID, iDocumentID);
            }
        }

        /// <summary>
        /// Neither the project nor the user context is set here. The project stays 0, and the user
        /// context keeps the base class default.
        /// </summary>
        public ExecSummaries(bool Preload)
        {
            if (Preload)
            {
                Load();
            }
        }

        /// <summary>
        /// Hides the base Load. It reads every EXEC_SUMMARY row, but uses only the first two
        /// columns.
        /// </summary>
        new public int Load()
        {
            base.Clear();

            SqlCommand oSqlCmd = new SqlCommand();
            try
            {
                oSqlCmd.Connection = new SqlConnection();
                oSqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                oSqlCmd.Connection.Open();

                oSqlCmd.CommandText = "SELECT TOP 100 PERCENT EXEC_SUMMARY_ID,PROJECT_ID,TENDER_PROCESS,REVIEW,CLARIFIED,FINAL_RESULT,RECOMMENDATION FROM EXEC_SUMMARY";
                SqlDataReader sqlDR = oSqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    // The item name is the PROJECT_ID as text, so a row for project 7 is named
                    // "7". If PROJECT_ID is NULL, GetInt32 throws, and the catch below keeps the
                    // rows read so far.
                    m_Items.Add(new ExecSummary((int)sqlDR.GetSqlInt32(0), sqlDR.GetInt32(1).ToString()));
                }

                sqlDR.Close();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                oSqlCmd.Connection.Close();
                oSqlCmd = null;
            }

            return m_Items.Count;
        }
        #endregion

        #region Load
        /// <summary>
        /// Clears the list but does not add the summary it finds. It returns a new ExecSummary that
        /// carries the user context. When no row matches, ExecuteScalar gives null and ToString
        /// throws. The catch traces this, and null is returned.
        /// </summary>
        public ExecSummary LoadByHeading(int iHeadingID)
        {
            base.Clear();

            SqlCommand oSqlCmd = new SqlCommand();
            ExecSummary ex1 = null;
            try
            {
                oSqlCmd.Connection = new SqlConnection();
                oSqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                oSqlCmd.Connection.Open();

                oSqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT EXEC_SUMMARY_ID FROM EXEC_SUMMARY WHERE PROJECT_ID = {0} AND HEADING_ID = {1}", m_ProjectID, iHeadingID);
                // When several rows match, ExecuteScalar takes the first row, and with no ORDER BY
                // which row comes first is not defined.
                int id = System.Convert.ToInt32(oSqlCmd.ExecuteScalar().ToString());

                ex1 = new ExecSummary(id, "", m_UserContextID);
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                oSqlCmd.Connection.Close();
                oSqlCmd.Dispose();
            }

            return ex1;
        }

        /// <summary>
        /// Uses the caller's command and already open connection. It neither clears the list nor
        /// catches errors, so the caller handles both. iDocumentID is compared with HEADING_ID.
        /// </summary>
        public void Load(int iProjectID, int iDocumentID, SqlCommand sqlCMD)
        {
            sqlCMD.CommandText = string.Format("SELECT TOP 100 PERCENT EXEC_SUMMARY_ID, PROJECT_ID, TENDER_PROCESS, REVIEW, CLARIFIED, FINAL_RESULT, RECOMMENDATION FROM EXEC_SUMMARY WHERE PROJECT_ID ={0} AND HEADING_ID = {1}", iProjectID, iDocumentID);
            SqlDataReader sqlDR = sqlCMD.ExecuteReader();

            while (sqlDR.Read())
            {
                m_Items.Add(new ExecSummary((int)sqlDR.GetSqlInt32(0), sqlDR.GetInt32(1).ToString()));
            }

            sqlDR.Close();

        }

        /// <summary>
        /// Open is outside the try, so a connection failure reaches the caller. Query errors raised
        /// inside the three-argument Load are traced.
        /// </summary>
        public int Load(int iProjectID, int iDocumentID)
        {
            base.Clear();
            SqlCommand sqlCMD = new SqlCommand();

            sqlCMD.Connection = new SqlConnection();
            sqlCMD.Connection.ConnectionString = Globals.ConnectionString;
            sqlCMD.Connection.Open();
            try
            {
                Load(iProjectID, iDocumentID, sqlCMD);
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                sqlCMD.Connection.Close();
                sqlCMD = null;
            }

            return m_Items.Count;
        }

        public int Load(int iProjectID)
        {
            base.Clear();

            SqlCommand oSqlCmd = new SqlCommand();
            try
            {
                oSqlCmd.Connection = new SqlConnection();
                oSqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                oSqlCmd.Connection.Open();

                // The project ID is appended as text, for example " WHERE PROJECT_ID =5".
                oSqlCmd.CommandText = "SELECT TOP 100 PERCENT EXEC_SUMMARY_ID, PROJECT_ID, TENDER_PROCESS, REVIEW, CLARIFIED, FINAL_RESULT, RECOMMENDATION FROM EXEC_SUMMARY" + " WHERE PROJECT_ID =" + iProjectID;
                SqlDataReader sqlDR = oSqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    m_Items.Add(new ExecSummary((int)sqlDR.GetSqlInt32(0), sqlDR.GetInt32(1).ToString()));
                }

                sqlDR.Close();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                oSqlCmd.Connection.Close();
                oSqlCmd = null;
            }

            return m_Items.Count;
        }
        #endregion

        /// <summary>
        /// Add Exec Summary
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iTenderProcess"></param>
        /// <param name="iReview"></param>
        /// <param name="iClarified"></param>
        /// <param name="iFinalResult"></param>
        /// <param name="iRecommendation"></param>
        /// <returns></returns>
        public bool Add(int iProjectID
                        , string iTenderProcess
                        , string iReview
                        , string iClarified
                        , string iFinalResult
                        , string iRecommendation
                        )
        {
            // Create Instance of Connection and Command Object
            bool retVal = false;
            // Copies the arguments into local names. The values are passed below as SQL
            // parameters, unlike the other queries in this file.
            int iProject = iProjectID;
            string sTenderProcess = iTenderProcess;
            string sReview = iReview;
            string sClarified = iClarified;
            string sFinalResult = iFinalResult;
            string sRecommendation = iRecommendation;

            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlCon;
            sqlCon.Open();
            try
            {
                sqlCmd.CommandText = "SELECT MAX (EXEC_SUMMARY_ID) AS MAXVAL FROM [EXEC_SUMMARY]";
                // The next ID is the current maximum plus one, so a MAX of 41 gives 42. In an
                // empty table MAX returns NULL, Convert.ToInt32 throws on DBNull, and the catch
                // sets StatusMessage and false is returned.
                int iExecID = Convert.ToInt32(sqlCmd.ExecuteScalar()) + 1;
                sqlCmd.CommandText = @"INSERT INTO [EXEC_SUMMARY] (EXEC_SUMMARY_ID,PROJECT_ID,TENDER_PROCESS,REVIEW,CLARIFIED,FINAL_RESULT,RECOMMENDATION) VALUES(@ExecID,@ProjectID,@TenderProcess,@Review,@Clarified,@FinalResult,@Recommendation)";
                sqlCmd.Parameters.AddWithValue("@ExecID", iExecID);
                sqlCmd.Parameters.AddWithValue("@ProjectID", iProject);
                // A null string is sent as DBNull, so that column is stored as NULL.
                sqlCmd.Parameters.AddWithValue("@TenderProcess", (object)sTenderProcess ?? DBNull.Value);
                sqlCmd.Parameters.AddWithValue("@Review", (object)sReview ?? DBNull.Value);
                sqlCmd.Parameters.AddWithValue("@Clarified", (object)sClarified ?? DBNull.Value);
                sqlCmd.Parameters.AddWithValue("@FinalResult", (object)sFinalResult ?? DBNull.Value);
                sqlCmd.Parameters.AddWithValue("@Recommendation", (object)sRecommendation ?? DBNull.Value);
                // ExecuteNonQuery returns the number of rows affected. A count of 1 converts to
                // true and 0 to false.
                if (Convert.ToBoolean(sqlCmd.ExecuteNonQuery()))
                {
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are stored in StatusMessage together with the failing SQL. The method
                // then returns false, and no item is added to the list.
                base.StatusMessage = ex.Message + " " + sqlCmd.CommandText;
            }

            sqlCon.Close();
            sqlCmd = null;
            sqlCon = null;

            return retVal;
        }

        /// <summary>
        /// Inserts a row for the stored project and user. Unlike the text Add, failures are
        /// rethrown, and the connection is closed in finally.
        /// </summary>
        public ExecSummary Add()
        {
            // Create Instance of Connection and Command Object
            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlCon;
            sqlCon.Open();
            ExecSummary oExec=null;

            try
            {
                // TRACKID and HEADING_ID start at 0 and VERSION_ID at 1. The database assigns the
                // ID, which is then read back as the last identity value of this connection.
                sqlCmd.CommandText = string.Format(@"INSERT INTO EXEC_SUMMARY (PROJECT_ID, TRACKID, HEADING_ID, VERSION_ID, UPDATE_TIME, UPDATE_USER_ID) VALUES({0},0, 0,1," + Globals.SqlTimeZoneOffset + ", {1})", m_ProjectID, m_UserContextID);
                sqlCmd.ExecuteNonQuery();

                sqlCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(sqlCmd.ExecuteScalar().ToString());
                oExec = new BeldeRen.ExecSummary(iID, "", m_UserContextID);
                // TRACKID is inserted as 0 and then set to the row's own ID through the new item.
                oExec.TrackID = iID;
                m_Items.Add(oExec);
            }
            catch (Exception ex)
            {
                // The wrapping exception's message is the failing SQL text, and the original error
                // is kept as its inner exception.
                throw new Exception(sqlCmd.CommandText, ex);
            }
            finally
            {
                sqlCon.Close();
            }
            return oExec;
        }

        /// <summary>
        /// Same as Add(), except HEADING_ID comes from the argument.
        /// </summary>
        public ExecSummary Add(int iHeading)
        {
            // Create Instance of Connection and Command Object
            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlCon;
            sqlCon.Open();

            ExecSummary oExec = null;

            try
            {
                // The placeholders are {0} project, {2} heading and {1} user. Project 5, user 3
                // and heading 9 give VALUES(5,0, 9,1,<offset>, 3). SqlTimeZoneOffset is pasted in
                // as raw SQL for UPDATE_TIME.
                sqlCmd.CommandText = string.Format(@"INSERT INTO EXEC_SUMMARY (PROJECT_ID, TRACKID, HEADING_ID, VERSION_ID, UPDATE_TIME, UPDATE_USER_ID) VALUES({0},0, {2},1," + Globals.SqlTimeZoneOffset + ", {1})", m_ProjectID, m_UserContextID, iHeading);
                sqlCmd.ExecuteNonQuery();

                sqlCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(sqlCmd.ExecuteScalar().ToString());
                oExec = new BeldeRen.ExecSummary(iID, "", m_UserContextID);
                oExec.TrackID = iID;
                m_Items.Add(oExec);
            }
            catch (Exception ex)
            {
                throw new Exception(sqlCmd.CommandText, ex);
            }
            finally
            {
                sqlCon.Close();
            }

            return oExec;
           
        }
    }
}
