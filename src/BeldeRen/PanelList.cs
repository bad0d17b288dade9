/*
 * Holds Panels items read from the PANEL table. The parameterless constructor always loads, and
 * the bool constructor loads only when asked. Add inserts one row with the localized default name
 * and appends the new item to the list. Remove deletes a panel and its VENDOR_PANEL_LINK rows.
 * Load sends errors to the trace, while Add and Remove record them in m_StatusMessage.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen;
using BeldeRen.BaseClasses;


namespace BeldeRen
{
    public class PanelList : BaseCollection
    {
        /// <summary>
        /// The indexer and both ItemByID overloads hide the base members with new and cast to
        /// Panels, so a call made through a BaseCollection reference gets the uncast base version.
        /// </summary>
        new public Panels this[int index]
        {
            get { return (Panels)m_Items[index]; }
        }

        new public Panels ItemByID(string Name)
        {
            return (Panels)base.ItemByID(Name);
        }

        new public Panels ItemByID(int ID)
        {
            return (Panels)base.ItemByID(ID);     
        }
        
        public PanelList()
        {
            this.Load();
        }
        
        public PanelList(bool Preload)
        {
            if (Preload == true)
            {
                this.Load();
            }
        }
      
        public int Load()
        {
            // The list is cleared first, so each call replaces its contents. After an error the
            // list holds only the rows read before the failure, and the return value is that
            // count.
            base.Clear();
            SqlCommand SQLCmd = new SqlCommand();
            try
            {
                SQLCmd.Connection = new SqlConnection();
                SQLCmd.Connection.ConnectionString = Globals.ConnectionString;
                SQLCmd.Connection.Open();

                // TOP 100 PERCENT returns every row. There is no ORDER BY, so items arrive in
                // whatever order the server returns them.
                SQLCmd.CommandText = "SELECT TOP 100 PERCENT PANEL_ID, NAME FROM PANEL";
                SqlDataReader dr = SQLCmd.ExecuteReader();
                
                while (dr.Read())
                {
                    m_Items.Add(new Panels((int)dr.GetSqlInt32(0), dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                SQLCmd.Connection.Close();
                SQLCmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Inserts a panel with the localized default name and takes the insert's identity as its
        /// ID. Returns the new item, or null after a failure, whose message is in m_StatusMessage.
        /// </summary>
        public Panels Add()
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;

            SqlCommand SQLCmd = new SqlCommand();
            SQLCmd.Connection = oConn;
            oConn.Open();

            try
            {
                SQLCmd.CommandText = string.Format("INSERT INTO PANEL (NAME) VALUES('{0}')", Globals.GetBasePageString("Panel.New").Replace("'", "''"));
                SQLCmd.ExecuteNonQuery();
                // The identity query runs on the same open connection as the insert, so it reports
                // the ID generated by that insert.
                SQLCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iNewID = Convert.ToInt32(SQLCmd.ExecuteScalar().ToString());
                // The in-memory name is the unescaped resource string, while the inserted text had
                // its quotes doubled only for SQL.
                m_Items.Add(new Panels(iNewID, Globals.GetBasePageString("Panel.New")));
            }
            catch (Exception ex) {
                m_StatusMessage = ex.Message + ": " + SQLCmd.CommandText;
                oConn.Close();
                return null;
            }
            oConn.Close();
            SQLCmd = null;
            oConn = null;
            if (m_Items.Count > 0)
            {
                return (Panels)m_Items[m_Items.Count - 1];
            }
            return null;
        }

        public void Remove(int iID)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;

            SqlCommand SQLCmd = new SqlCommand();
            SQLCmd.Connection = oConn;
            oConn.Open();

            try
            {
                // The link rows are deleted only when exactly one panel row was removed. On
                // success the whole in-memory list is cleared, so callers must call Load again to
                // see the remaining panels.
                SQLCmd.CommandText = "DELETE FROM PANEL WHERE(PANEL_ID = " + iID.ToString() + ")";
                int iRowsAffected = SQLCmd.ExecuteNonQuery();
                if (iRowsAffected == 1)
                {
                    base.Clear();
                    SQLCmd.CommandText = "DELETE VENDOR_PANEL_LINK WHERE PANEL_ID = " + iID.ToString();
                    iRowsAffected = SQLCmd.ExecuteNonQuery();
                }
                else
                {
                    // When no row or more than one row matched, nothing else is deleted, and the
                    // status message gives the localized text followed by the ID.
                    m_StatusMessage = System.Web.HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + SQLCmd.CommandText;
            }
            oConn.Close();
            SQLCmd = null;
            oConn = null;
        }
    }
}
