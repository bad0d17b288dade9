/*
 * Manages links between vendors and trades in the VENDOR_Trade_LINK table: loading all links for a
 * trade, checking whether a trade–vendor pair exists, deleting a pair and inserting a new one.
 * Loaded items hold only their row ID, and their other values are read per property. Add inserts
 * the trade and vendor given to the three-argument constructor, which also loads that trade's
 * existing links, so the new link is appended after them. Each database method opens and closes
 * its own connection.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Holds the links between vendors and trades
    /// </summary>
    public class VendorTradeLinkList : BaseCollection
    {
        public new VendorTradeLink this[int index]
        {
            get { return (VendorTradeLink)m_Items[index]; }
        }

        public new VendorTradeLink ItemByID(String Name)
        {
            return (VendorTradeLink)base.ItemByID(Name);

        }
        public new VendorTradeLink ItemByID(int ID)
        {
            return (VendorTradeLink)base.ItemByID(ID);
        }


        /// <summary>
        /// These are the trade and vendor IDs Add inserts; only the three-argument constructor sets
        /// them, otherwise they stay 0.
        /// </summary>
        private int m_TradeID;
        private int m_VendorUserID;

        public VendorTradeLinkList(int UserContextID)
            : base(UserContextID)
        { }
        /// <summary>
        /// With Preload false the list stays empty until LoadVendorByTrade is called.
        /// </summary>
        public VendorTradeLinkList(int iUserContextID, int iTradeID, bool Preload)
            : base(iUserContextID)
        {
            if (Preload)
            {
                LoadVendorByTrade(iTradeID);
            }
        }

        /// <summary>
        /// Stores the pair for a later Add and loads the links the trade already has.
        /// </summary>
        public VendorTradeLinkList(int iUserContextid, int iTradeID, int iVendorUserID)
        {
            m_UserContextID = iUserContextid;
            m_TradeID = iTradeID;
            m_VendorUserID = iVendorUserID;
            LoadVendorByTrade(iTradeID);
        }

        /// <summary>
        /// Replaces the contents with one link per row whose Trade_ID matches, so a trade with
        /// three vendors yields three items. Database errors are traced rather than thrown, and the
        /// return value is the number of items loaded before any error.
        /// </summary>
        public int LoadVendorByTrade(int iTradeID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = "SELECT TOP 100 PERCENT VENDOR_Trade_LINK_ID FROM VENDOR_Trade_LINK  WHERE Trade_ID = @TradeID";
                cmd.Parameters.AddWithValue("@TradeID", iTradeID);

                SqlDataReader rs = cmd.ExecuteReader();
                while (rs.Read())
                {
                    m_Items.Add(new VendorTradeLink((int)rs.GetSqlInt32(0), m_UserContextID));

                }
                rs.Close();
            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Returns true when at least one row matches both IDs; any database error is traced and
        /// the method then returns false.
        /// </summary>
        public bool isExist(int iTradeID, int iVendorID)
        {
            int iCount = 0;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = "SELECT COUNT(VENDOR_Trade_LINK_ID) FROM VENDOR_Trade_LINK WHERE Trade_ID = @TradeID AND VENDOR_USER_ID = @VendorID ";
                cmd.Parameters.AddWithValue("@TradeID", iTradeID);
                cmd.Parameters.AddWithValue("@VendorID", iVendorID);

                iCount = Convert.ToInt32(cmd.ExecuteScalar());

                if (iCount > 0)
                    return true;
                else
                    return false;

            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return false;
        }


        /// <summary>
        /// Returns true only when exactly one row was affected; a count of 0 or more than one gives
        /// false. A failing statement is rethrown, wrapped in an exception whose message is the SQL
        /// text.
        /// </summary>
        public static bool Delete(int TradeID, int VendorID)
        {
            Boolean deleted = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();

            try
            {
                string strQuery = "DELETE FROM VENDOR_TRADE_LINK WHERE VENDOR_USER_ID = @VendorID AND TRADE_ID = @TradeID";

                cmd.CommandText = strQuery;
                cmd.Parameters.AddWithValue("@VendorID", VendorID);
                cmd.Parameters.AddWithValue("@TradeID", TradeID);
                int presult = cmd.ExecuteNonQuery();
                if (presult == 1) deleted = true;
                else deleted = false;
            }
            catch (Exception Ex)
            {
                throw new Exception(cmd.CommandText, Ex);
            }
            con.Close();
            cmd = null;
            con = null;

            return deleted;
        }

        /// <summary>
        /// Static counterpart of isExist: true for a count of 1 or more, false for 0, but a
        /// database error is rethrown with the SQL text as its message.
        /// </summary>
        public static bool IsExist(int TradeID, int VendorID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                string strQuery = "SELECT COUNT(*) FROM VENDOR_TRADE_LINK  WHERE TRADE_ID = @TradeID AND VENDOR_USER_ID = @VendorID ";
                cmd.CommandText = strQuery;
                cmd.Parameters.AddWithValue("@TradeID", TradeID);
                cmd.Parameters.AddWithValue("@VendorID", VendorID);

                int iCount = (int)cmd.ExecuteScalar();
                if (iCount >= 1)
                {
                    return true;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(cmd.CommandText, Ex);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return false;
        }

        /// <summary>
        /// Creates a new VendorTradeLink object
        /// </summary>
        public VendorTradeLink Add()
        {
            SqlConnection con = new SqlConnection();
            con.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();

            try
            {
                cmd.CommandText = "INSERT INTO VENDOR_Trade_LINK (Trade_ID, VENDOR_USER_ID) VALUES(@TradeID, @VendorUserID)";
                cmd.Parameters.AddWithValue("@TradeID", m_TradeID);
                cmd.Parameters.AddWithValue("@VendorUserID", m_VendorUserID);

                cmd.ExecuteNonQuery();

                // The parameters are cleared before the follow-up query on the same connection;
                // @@IDENTITY gives the last identity value generated on that connection, which
                // becomes the new link's ID.
                cmd.Parameters.Clear();
                // The insert's identity is taken as the ID of the row just inserted.
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int itempID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                m_Items.Add(new VendorTradeLink(itempID, m_UserContextID));


            }
            catch (Exception Ex)
            {
                // Errors are not thrown; the message and the SQL text of the failing step are kept
                // in m_StatusMessage.
                m_StatusMessage = Ex.Message + ": " + cmd.CommandText;
            }

            con.Close();
            cmd = null;
            con = null;

            // The result is the last item of the list, which is the new link after a successful
            // insert; null is returned only when the list is empty.
            if (m_Items.Count > 0)
            {
                return (VendorTradeLink)m_Items[m_Items.Count - 1];
            }
            else
                return null;
        }
    }
}
