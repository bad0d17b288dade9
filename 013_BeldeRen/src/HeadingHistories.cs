using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace BeldeRen
{
    /// <summary>
    /// Collection of HeadingHistory versions, filled by Load or LoadDeliveryTrackingHistory and
    /// extended by Add or AddDeliveryHistory.
    /// </summary>
    public class HeadingHistories : BaseClasses.JalroRio
    {
        public new HeadingHistory this[int index]
        {
            get
            {
                return (HeadingHistory)m_Items[index];
            }
        }
        public new HeadingHistory ItemByID(string Name)
        {
            return (HeadingHistory)base.ItemByID(Name);
        }
        public new HeadingHistory ItemByID(int ID)
        {
            return (HeadingHistory)base.ItemByID(ID);
        }
        public HeadingHistories(int iUserContextID)
            : base(iUserContextID)
        {
        }
        /// <summary>
        /// Snapshots the current HEADING row of oHeading as a new HEADING_HISTORY row and appends
        /// it. On failure the error goes to m_StatusMessage, and the method returns the last item
        /// already held, or null when the collection is empty.
        /// </summary>
        public HeadingHistory Add(Heading oHeading)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Utils.Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();

            try
            {
                // INSERT ... SELECT pairs columns by position, so both lists must keep the same
                // order and length. A new column goes into both lists at the same place.
                oCmd.CommandText = string.Format("INSERT INTO HEADING_HISTORY (VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, " +                   
                    "FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, " +
                    "SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ,  POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, COMMENTS, " +
                    "COMPLETED_DATE, REQ_DATE_DAYS, REQ_COM_DATE_DAYS, CLASS_ID,  " +
                    "RESPONSE_ALLOWED, RESPONSE_REQUIRED, COMPLIANCE_SELECT_REQUIRED,UNIT , UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, " +
                    "T_MAX, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID,CDB_ITEM_ID,CONTENT_DEFAULT)SELECT VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID," +
                    " PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, " +
                    "SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER,  COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, " +
                    "COMMENTS, COMPLETED_DATE, REQ_DATE_DAYS, REQ_COM_DATE_DAYS , CLASS_ID,   RESPONSE_ALLOWED ,RESPONSE_REQUIRED, COMPLIANCE_SELECT_REQUIRED, UNIT , " +
                    "UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, T_MAX, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID,CDB_ITEM_ID,CONTENT_DEFAULT FROM HEADING WHERE HEADING_ID = {0} ", oHeading.ID); 

                oCmd.ExecuteNonQuery();
                // The new row's id is read back as the largest HEADING_HISTORY_ID in the whole
                // table after the insert.
                oCmd.CommandText = "SELECT MAX(HEADING_HISTORY_ID) AS MAXVAL FROM HEADING_HISTORY";

                int iID = System.Convert.ToInt32(oCmd.ExecuteScalar().ToString());
                m_Items.Add(new HeadingHistory(iID, "", this, m_UserContextID));
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message + " " + oCmd.CommandText;
            }

            oConn.Close();
            oCmd = null;
            oConn = null;
            
            if (m_Items.Count <= 0)
            {
                return null;
            }
            else
            {
                return (HeadingHistory)m_Items[m_Items.Count - 1];
            }
        }

        /// <summary>
        /// Same snapshot as Add, but the column list stops at T_MAX. UNIT_PRICE, QTY, ISPRICING,
        /// CURRENCY_ID, COMMODITY_ID, CDB_ITEM_ID and CONTENT_DEFAULT are not copied.
        /// </summary>
        public HeadingHistory AddDeliveryHistory(Heading oHeading)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Utils.Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();

            try
            {
                oCmd.CommandText = string.Format("INSERT INTO HEADING_HISTORY (VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, " +
                    "FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, " +
                    "SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ,  POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, COMMENTS, " +
                    "COMPLETED_DATE, REQ_DATE_DAYS, REQ_COM_DATE_DAYS, CLASS_ID,  " +
                    "RESPONSE_ALLOWED, RESPONSE_REQUIRED, COMPLIANCE_SELECT_REQUIRED,UNIT , UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, T_MAX)" +
                    "SELECT VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID," +
                    " PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, " +
                    "SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER,  COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, " +
                    "COMMENTS, COMPLETED_DATE, REQ_DATE_DAYS, REQ_COM_DATE_DAYS , CLASS_ID,   RESPONSE_ALLOWED ,RESPONSE_REQUIRED, COMPLIANCE_SELECT_REQUIRED, UNIT , " +
                    "UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, T_MAX FROM HEADING WHERE HEADING_ID = {0} ", oHeading.ID);

                oCmd.ExecuteNonQuery();
                oCmd.CommandText = "SELECT MAX(HEADING_HISTORY_ID) AS MAXVAL FROM HEADING_HISTORY";

                int iID = System.Convert.ToInt32(oCmd.ExecuteScalar().ToString());
                m_Items.Add(new HeadingHistory(iID, "", this, m_UserContextID));
                // The delivery-tracking flag is written through a second instance with the same
                // ID. The instance stored in the collection and returned is a different object.
                HeadingHistory oHeadingHist = new HeadingHistory(iID, "", this, m_UserContextID);
                oHeadingHist.isDeliveryTrackingHistory=true;
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message + " " + oCmd.CommandText;
            }

            oConn.Close();
            oCmd = null;
            oConn = null;

            if (m_Items.Count <= 0)
            {
                return null;
            }
            else
            {
                return (HeadingHistory)m_Items[m_Items.Count - 1];
            }
        }
        
        
        /// <summary>
        /// Deletes every history row whose HEADING_ID equals iID, so the argument is a heading id,
        /// not a history id. The in-memory list is cleared only when exactly one row is deleted.
        /// Zero or several rows leave the list as it was and set the status message.
        /// </summary>
        public void Remove(int iID)
        {
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Utils.Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();

            try
            {
                oCmd.CommandText = "DELETE FROM HEADING_HISTORY WHERE(HEADING_ID = " + iID.ToString() + ")";
                int iRetVal = oCmd.ExecuteNonQuery();
                if (iRetVal == 1)
                {
                    Clear();
                }
                else
                {
                    m_StatusMessage = Utils.Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
                }
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message + " " + oCmd.CommandText;
            }

            oConn.Close();
            oCmd = null;
            oConn = null;
        }
          
        /// <summary>
        /// Track passed to the most recent Load or LoadDeliveryTrackingHistory call.
        /// </summary>
        int trackID;
        /// <summary>
        /// Clears the collection, then loads id and name of every version on the track, newest
        /// UPDATE_TIME first. Returns the count. On error the message goes to m_StatusMessage and
        /// the count covers only rows read before the failure.
        /// </summary>
        public int Load(int trackID)
        {
            this.trackID = trackID;
            Clear();
            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                oCmd.Connection.Open();

                oCmd.CommandText = string.Format("SELECT TOP 100 PERCENT HEADING_HISTORY_ID, NAME FROM HEADING_HISTORY WHERE TRACKID = {0} ORDER BY UPDATE_TIME DESC", trackID);

                SqlDataReader oDR = oCmd.ExecuteReader();
                while (oDR.Read())
                {
                    m_Items.Add(new HeadingHistory((int)oDR.GetSqlInt32(0), oDR.GetString(1), this, m_UserContextID));
                }
                oDR.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message + " " + oCmd.CommandText;
            }
            finally
            {
                // Runs on success and on failure, so the connection opened above is closed either
                // way.
                oCmd.Connection.Close();
                oCmd = null;
                
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Same as Load, but lists only versions flagged IS_DELIVERY_TRACKING = 1, the flag
        /// AddDeliveryHistory sets.
        /// </summary>
        public int LoadDeliveryTrackingHistory(int trackID)
        {
            this.trackID = trackID;
            Clear();
            SqlCommand oCmd = new SqlCommand();
            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                oCmd.Connection.Open();

                oCmd.CommandText = string.Format("SELECT TOP 100 PERCENT HEADING_HISTORY_ID, NAME FROM HEADING_HISTORY WHERE TRACKID = {0} AND IS_DELIVERY_TRACKING = 1 ORDER BY UPDATE_TIME DESC", trackID);

                SqlDataReader oDR = oCmd.ExecuteReader();
                while (oDR.Read())
                {
                    m_Items.Add(new HeadingHistory((int)oDR.GetSqlInt32(0), oDR.GetString(1), this, m_UserContextID));
                }
                oDR.Close();
            }
            catch (Exception e)
            {
                m_StatusMessage = e.Message + " " + oCmd.CommandText;
            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
                
            }

            return m_Items.Count;
        }
    }
}
