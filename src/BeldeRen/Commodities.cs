/*
 * Loads commodity rows (ID and name) from the COMMODITY table into the inherited item list, and
 * offers lookups, a removability check, deletion and insertion against that table. Each database
 * method opens its own connection from Globals.ConnectionString, and errors go to m_StatusMessage
 * or Debug.Trace instead of reaching the caller. Commodity wraps one row, and its Name property
 * reads and writes the NAME column through base-class helpers.
 */
namespace BeldeRen {
    using System;
    using System.Web;
    using System.Data;
    using System.Data.SqlClient;
    using BeldeRen.Utils;
    using BeldeRen.BaseClasses;

    public class CommodityList : BaseCollection {
        public Commodity this[int index] {
            get {
                return (Commodity)m_Items[index];
            }
        }

        public Commodity ItemByID(string Name) {
            return (Commodity)base.ItemByID(Name);
        }

        public Commodity ItemByID(int ID) {
            return (Commodity)base.ItemByID(ID);
        }

        /// <summary>
        /// Building a list queries the database at once, so a new instance already holds every
        /// commodity row.
        /// </summary>
        public CommodityList() {
            Load();
        }

        /// <summary>
        /// Clears the cached items before refilling and returns the resulting count; after an error
        /// that count covers only the rows read before the failure.
        /// </summary>
        public int Load() {
            base.Clear();
            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = "SELECT TOP 100 PERCENT COMMODITY_ID, NAME FROM COMMODITY";
               
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read()) {
                    // Column 0 becomes the ID and column 1 the name; a NULL NAME makes GetString
                    // throw, which ends the loop with the rows read so far kept.
                    m_Items.Add(new Commodity(dr.GetSqlInt32(0).Value, dr.GetString(1)));
                }
                dr.Close();
                   
            } catch(Exception ex) {
                Debug.Trace(ex.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        public bool isRemoveable(int iID) {
            // Starts at -1, and a failed query sets it back to -1, so any failure reports the
            // commodity as not removable.
            int iChildCount = -1;
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            try {
                cmd.CommandText = "SELECT COUNT(COMMODITY_ID) FROM COMMODITY";
                int iComCnt = Convert.ToInt32(cmd.ExecuteScalar());
                // When only one commodity exists it is reported as not removable, whatever
                // references it.
                if(iComCnt == 1) {
                    conn.Close();
                    return false;
                }
                // HEADING is counted first and PARAGRAPH only when no heading uses the ID;
                // removable means both counts are zero. Example: 0 headings and 3 paragraphs leave
                // iChildCount at 3, so false.
                cmd.CommandText = string.Format("SELECT COUNT(COMMODITY_ID) FROM HEADING WHERE COMMODITY_ID = {0}", iID.ToString());
                iChildCount = Convert.ToInt32(cmd.ExecuteScalar());
                if (iChildCount == 0) {
                    cmd.CommandText = string.Format("SELECT COUNT(COMMODITY_ID) FROM  PARAGRAPH WHERE COMMODITY_ID = {0}",iID.ToString());
                    iChildCount = Convert.ToInt32(cmd.ExecuteScalar());
                }
            } catch (Exception ex) {
                m_StatusMessage = ex.Message + " " + cmd.CommandText;
                iChildCount = -1;
            }
            conn.Close();
            cmd = null;
            conn = null;
            return iChildCount == 0;
        }

        public void Remove(int iID) {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            try {
                cmd.CommandText = "DELETE FROM COMMODITY WHERE(COMMODITY_ID = " + iID.ToString() + ")";
                int iCnt = cmd.ExecuteNonQuery();
                // Only a delete of exactly one row clears the cached items, so callers need Load
                // to see the current rows; zero rows deleted sets a resource message with the ID.
                if(iCnt == 1) {
                    base.Clear();
                } else {
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() +" "+ iID.ToString();
                }

            } catch(Exception ex) {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
            }
            conn.Close();
            cmd = null;
            conn = null;
        }

        public Commodity Add() {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            try {
                // The insert and SCOPE_IDENTITY run in one batch, so the scalar result is the
                // identity of this new row; single quotes in the default name are doubled for the
                // SQL literal.
                cmd.CommandText = String.Format("INSERT INTO COMMODITY (NAME) VALUES('{0}'); SELECT SCOPE_IDENTITY() AS MAXVAL",
                    Globals.GetBasePageString("Commodity.New").Replace("'","''"));

                // The new row's ID is the identity value generated by this insert.
                int iMaxCommodity = System.Convert.ToInt32(cmd.ExecuteScalar().ToString());
                m_Items.Add(new Commodity(iMaxCommodity,  HttpContext.GetGlobalResourceObject("BasePage", "Commodity.New").ToString()));

            } catch (Exception ex) {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                conn.Close();
                return null;
            }
            conn.Close();
            cmd = null;
            conn = null;
            // The commodity just added was appended last, so the final item is returned.
            if(m_Items.Count > 0)
                return (Commodity)m_Items[m_Items.Count - 1];
            else
                return null;
        }
    }

    /// <summary>
    /// Holds one commodity row, with ID and name passed to the base object.
    /// </summary>
    public class Commodity : BeldeRen.BaseClasses.BaseObject {

        public Commodity(int iID, string name) : base(iID, name) {
        }

        public string Name {
            get {
                // Reads and writes the NAME column of the COMMODITY table through the base
                // object's field helpers.
                return GetStringProperty("NAME", "COMMODITY");
            }
            set {
                UpdateField("NAME", "COMMODITY", value);
            }
        }
    }
}
