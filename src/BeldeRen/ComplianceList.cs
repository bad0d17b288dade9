/*
 * Fills a collection of ID/name pairs from the COMPLIANCE table, taking each display name from the
 * "BasePage" global resources instead of from the table. Construction can load at once, and Load
 * can be called again later because it always clears the items first. Database or resource
 * failures are traced rather than thrown, so the returned count is the only sign that a load
 * stopped early.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Resources;
using System.Web;

namespace BeldeRen
{
    public class ComplianceList : BaseCollection
    {
        /// <summary>
        /// Set only by the two-argument constructor; the other constructor leaves it null.
        /// </summary>
        internal Application m_pApplication;

        public new BaseObject this[int index] { get { return (BaseObject)m_Items[index]; } }
        public new BaseObject ItemByID(string Name) { return (BaseObject)base.ItemByID(Name); }
        public new BaseObject ItemByID(int ID) { return (BaseObject)base.ItemByID(ID); }

        public ComplianceList(Application pApplication, bool Preload)
        {
            m_pApplication = pApplication;
            if (Preload)
                Load();
        }

        public ComplianceList(bool Preload)
        {
            if (Preload)
                Load();
        }

        protected string GetGlobalString(string strKey)
        {
            // A missing key makes GetGlobalResourceObject return null, so ToString throws; inside
            // Load that exception is caught and traced, keeping only the items added before it.
            return System.Web.HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }
        internal int Load()
        {
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();
                m_Command.CommandText = "SELECT TOP 100 PERCENT COMPLIANCE_ID, NAME " +
                                        "FROM COMPLIANCE";

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    // The display name is looked up under "COMPLIANCE" plus the row's ID, so ID 3
                    // uses the key "COMPLIANCE3".
                    m_Items.Add(new BaseObject((int)dr.GetSqlInt32(0),
                        GetGlobalString(String.Format("COMPLIANCE{0}", (int)dr.GetSqlInt32(0)))));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                m_Command.Connection.Close();
                m_Command = null;
            }
            return m_Items.Count;
        }
    }
}
