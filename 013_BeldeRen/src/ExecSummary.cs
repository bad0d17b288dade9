using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// Represents a single Executive Summary
    /// </summary>
    public class ExecSummary : BrimeTra
    {        
        internal ExecSummaryHistories m_eExecSummaryHistories;
        /// <summary>
        /// Each instance starts with its own empty history collection, which AddToHistory fills.
        /// </summary>
        public ExecSummary(int iID, string Name, int iContextUserID)
            : base(iID, Name, iContextUserID)
        {
            this.m_eExecSummaryHistories = new ExecSummaryHistories();
        }

        public ExecSummary(int iID) : this(iID, "") { }
        public ExecSummary(int iID, string Name)
            : base(iID, Name)
        {
            this.m_eExecSummaryHistories = new ExecSummaryHistories();
        }

        /// <summary>
        /// Runs the copy in its own serializable transaction, so the insert, the ID lookup and the
        /// re-pointing update all apply or none do. On any failure it rolls back and rethrows. The
        /// connection is closed in every case.
        /// </summary>
        public ExecSummary Copy(int iDocumentID, int iProjectID)
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            SqlTransaction Trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = Trans;
            ExecSummary eTagsItem = null;
            try
            {
                eTagsItem = this.Copy(iDocumentID, iProjectID, cmd);
                cmd.Transaction.Commit();
            }
            catch
            {
                cmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return eTagsItem;
        }        

        /// <summary>
        /// Uses the caller's command and transaction and never commits. It duplicates every stored
        /// column of this summary, then moves the copy to iProjectID with HEADING_ID set to
        /// iDocumentID. Version, track, update time and editor stay those of the source.
        /// </summary>
        internal ExecSummary Copy(int iDocumentID, int iProjectID, SqlCommand cmd)
        {             
            ExecSummary eResult = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("INSERT INTO [EXEC_SUMMARY] ([PROJECT_ID],[VERSION_ID],[TRACKID]");
                sb.Append(",[HEADING_ID],[UPDATE_TIME],[UPDATE_USER_ID],[DESCRIPTION]");
                sb.Append(",[TENDER_PROCESS],[REVIEW],[CLARIFIED],[FINAL_RESULT],[RECOMMENDATION])");
                sb.Append(" SELECT [PROJECT_ID],[VERSION_ID],[TRACKID]");
                sb.Append(",[HEADING_ID],[UPDATE_TIME],[UPDATE_USER_ID],[DESCRIPTION]");
                sb.Append(",[TENDER_PROCESS],[REVIEW],[CLARIFIED],[FINAL_RESULT],[RECOMMENDATION]");
                sb.AppendFormat(" FROM [EXEC_SUMMARY] WHERE EXEC_SUMMARY_ID={0}", this.ID);
                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();

                // The copy is taken to be the row with the highest EXEC_SUMMARY_ID, so this query
                // must follow the INSERT on the same command and transaction.
                cmd.CommandText = "\tSELECT MAX(EXEC_SUMMARY_ID) AS MAXVAL FROM EXEC_SUMMARY";
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // Only these two columns differ from the source row. Every other column keeps its
                // copied value.
                cmd.CommandText = string.Format(
                    "UPDATE EXEC_SUMMARY SET PROJECT_ID = {0}, HEADING_ID = {1} WHERE EXEC_SUMMARY_ID = {2}",
                    iProjectID, iDocumentID, iID);
                cmd.ExecuteNonQuery();

                // The returned object carries the new ID, an empty name and this summary's user
                // context.
                eResult = new ExecSummary(iID, "", this.m_UserContextID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return eResult;
        }

        public void AddToHistory()
        {
            this.m_eExecSummaryHistories.AddExecSummaryHistory(this);
        }
        
        public int ProjectID
        {
            get { return this.GetIntProperty("PROJECT_ID", "EXEC_SUMMARY"); }
            set { this.UpdateField("PROJECT_ID", "EXEC_SUMMARY", value); }
        }

        public int VersionID
        {
            get { return this.GetIntProperty("VERSION_ID", "EXEC_SUMMARY"); }
            set { this.UpdateField("VERSION_ID", "EXEC_SUMMARY", value); }
        }

        public int TrackID
        {
            get { return this.GetIntProperty("TRACKID", "EXEC_SUMMARY"); }
            set { this.UpdateField("TRACKID", "EXEC_SUMMARY", value); }
        }

        public int HeadingID
        {
            get { return this.GetIntProperty("HEADING_ID", "EXEC_SUMMARY"); }
            set { this.UpdateField("HEADING_ID", "EXEC_SUMMARY", value); }
        }

        public DateTime UpdateTime
        {
            get { return this.GetDateProperty("UPDATE_TIME", "EXEC_SUMMARY"); }
            set { this.UpdateField("UPDATE_TIME", "EXEC_SUMMARY", value); }
        }

        public int UpdateUserID
        {
            get { return this.GetIntProperty("UPDATE_USER_ID", "EXEC_SUMMARY"); }
            set { this.UpdateField("UPDATE_USER_ID", "EXEC_SUMMARY", value); }
        }

        public string Description
        {
            get { return this.GetStringProperty("DESCRIPTION", "EXEC_SUMMARY"); }
            set { this.UpdateField("DESCRIPTION", "EXEC_SUMMARY", value); }
        }

        public string TenderProcess
        {
            get { return this.GetStringProperty("TENDER_PROCESS", "EXEC_SUMMARY"); }
            set { this.UpdateField("TENDER_PROCESS", "EXEC_SUMMARY", value); }
        }

        public string Review
        {
            get { return this.GetStringProperty("REVIEW", "EXEC_SUMMARY"); }
            set { this.UpdateField("REVIEW", "EXEC_SUMMARY", value); }
        }

        public string Clarified
        {
            get { return this.GetStringProperty("CLARIFIED", "EXEC_SUMMARY"); }
            set { this.UpdateField("CLARIFIED", "EXEC_SUMMARY", value); }
        }

        public string FinalResult
        {
            get { return this.GetStringProperty("FINAL_RESULT", "EXEC_SUMMARY"); }
            set { this.UpdateField("FINAL_RESULT", "EXEC_SUMMARY", value); }
        }

        public string Recommendation
        {
            get { return this.GetStringProperty("RECOMMENDATION", "EXEC_SUMMARY"); }
            set { this.UpdateField("RECOMMENDATION", "EXEC_SUMMARY", value); }
        }
        
        /// <summary>
        /// Reads the editor from USER by UpdateUserID and joins first and last name with one space.
        /// For example, FIRSTNAME "A" and LASTNAME "B" give "A B". An empty last name still leaves
        /// the trailing space.
        /// </summary>
        public string UserName
        {
            get
            {
                string fn = this.GetStringProperty("FIRSTNAME", "USER", this.UpdateUserID);
                string ln = this.GetStringProperty("LASTNAME", "USER", this.UpdateUserID);
                return fn + " " + ln;
            }
        }
        public string Currency
        {
            get
            {
                // There are two lookups: the project's CURRENCY_ID, then that currency's NAME. An
                // empty name is returned as "n/a".
                int iCurrencyID = this.GetIntProperty("CURRENCY_ID", "PROJECT", ProjectID);
                string currency = GetStringProperty("NAME", "CURRENCY", iCurrencyID);
                if (currency != "")
                { return currency; }
                else
                { return "n/a"; }
            }
        }
        /// <summary>
        /// Follows the current ProjectID, so it changes after a Copy or after ProjectID is set.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return GetStringProperty("NAME", "PROJECT", ProjectID);
            }
        }
    }
}
