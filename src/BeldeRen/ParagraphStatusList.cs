/*
 * Loads every PARAGRAPH_STATUS row into a collection of plain ID/name objects. Each name is looked
 * up in the "BasePage" global resources under a key the query builds from the ID. Both
 * constructors load at once, and Load clears the items before reading, so calling it again
 * replaces the list.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Web;

namespace BeldeRen
{
    public class ParagraphStatusList : BaseCollection
    {
        /// <summary>
        /// Set only by the constructor that takes it; the parameterless one leaves it null.
        /// </summary>
        internal Application m_pApplication;

        public new BaseObject this[int index] { get { return (BaseObject)m_Items[index]; } }
        public new BaseObject ItemByID(string Name) { return (BaseObject)base.ItemByID(Name); }
        public new BaseObject ItemByID(int ID) { return (BaseObject)base.ItemByID(ID); }

        public ParagraphStatusList(Application pApplication)
        {
            m_pApplication = pApplication;
            Load();
        }

        public ParagraphStatusList()
        {
            Load();
        }

        protected string GetGlobalString(string strKey)
        {
            // A missing key yields null and ToString then throws; in Load that exception is caught
            // and traced, keeping the items read so far.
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
                // The SQL builds the resource key, so status 2 comes back as "PARAGRAPHSTATUS2" in
                // the second column.
                m_Command.CommandText = "SELECT TOP 100 PERCENT PARAGRAPH_STATUS_ID, ('PARAGRAPHSTATUS'+ CAST(PARAGRAPH_STATUS_ID AS NVARCHAR)) AS StatusType " +
                                       " FROM PARAGRAPH_STATUS ";

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new BaseObject((int)dr.GetSqlInt32(0), GetGlobalString(dr.GetString(1))));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // Errors are traced, not thrown; the returned count shows how many items were
                // loaded before any failure.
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
