/*
 * Fills the collection with one BaseObject per HEADING_SELECTION row, pairing each ID with text
 * from the BasePage resources. Both constructors call Load straight away, so a new list is already
 * filled. Load clears the list first and traces errors instead of throwing them, so a failure
 * leaves a short or empty list.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Resources;
using System.Web;

namespace BeldeRen
{
    /// <summary>
    /// Heading selections whose display text is looked up per ID in BasePage resources.
    /// </summary>
    public class HeadingSelectionList : BaseCollection
    {
        /// <summary>
        /// Only the first constructor sets this; the parameterless one leaves it null. Load does
        /// not read it.
        /// </summary>
        internal Application m_pApplication;

        public new BaseObject this[int index] { get { return (BaseObject)m_Items[index]; } }
        public new BaseObject ItemByID(string Name) { return (BaseObject)base.ItemByID(Name); }
        public new BaseObject ItemByID(int ID) { return (BaseObject)base.ItemByID(ID); }

        public HeadingSelectionList(Application pApplication)
        {
            m_pApplication = pApplication;
            Load();
        }

        public HeadingSelectionList()
        {
            Load();
        }

        /// <summary>
        /// Static, so it reads no list state and can be used while the list is being filled.
        /// </summary>
        protected static string GetGlobalString(string strKey)
        {
            return System.Web.HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }
        internal int Load()
        {
            // Clearing first makes a repeated Load replace the contents rather than append to
            // them.
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();
                m_Command.CommandText = "SELECT TOP 100 PERCENT HEADING_SELECTION_ID, NAME " +
                                        " FROM HEADING_SELECTION";

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    // The text shown comes from a key built from the ID, not from NAME: ID 2 gives
                    // "HEADINGSELECTION2". A missing key throws, is traced, and ends the load.
                    m_Items.Add(new BaseObject((int)dr.GetSqlInt32(0),
                        GetGlobalString(String.Format("HEADINGSELECTION{0}", (int)dr.GetSqlInt32(0)))));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // Callers get no exception, only fewer items, so an empty list may mean a failed
                // query.
                Debug.Trace(ex.Message);
            }
            finally
            {
                m_Command.Connection.Close();
                m_Command = null;
            }
            // After a failure this counts only the items added before the error.
            return m_Items.Count;
        }
    }
}
