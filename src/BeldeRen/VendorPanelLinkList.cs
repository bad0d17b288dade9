/*
 * Keeps the VENDOR_PANEL_LINK rows for one panel as VendorPanelLink items that hold only their
 * link ID and user context. Panel, vendor and vendor details are fetched when read, through the
 * base class and User. The list can check whether a panel/vendor pair exists, add a link for the
 * panel and vendor given to the three-argument constructor, and delete a pair through a static
 * method that needs no instance. Load and the existence check trace their failures and answer
 * empty or false, Add reports through m_StatusMessage, and Delete throws.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Web;

namespace BeldeRen
{
    public class VendorPanelLinkList : BaseCollection
    {
        /// <summary>
        /// m_PanelID and m_VendorUserID are set only by the three-argument constructor. Add inserts
        /// them, so from a list built any other way Add writes 0 for both.
        /// </summary>
        private int m_PanelID;
        private int m_VendorUserID;


        public new VendorPanelLink this[int index] { get { return (VendorPanelLink)m_Items[index]; } }
        public new VendorPanelLink ItemByID(string Name) { return (VendorPanelLink)base.ItemByID(Name); }
        public new VendorPanelLink ItemByID(int ID) { return (VendorPanelLink)base.ItemByID(ID); }

        public VendorPanelLinkList(int UserContextID)
            : base(UserContextID) { }

        /// <summary>
        /// iPanelID here only drives the load; it is not kept in m_PanelID.
        /// </summary>
        public VendorPanelLinkList(int iUserContextID, int iPanelID, bool Preload)
            : base (iUserContextID)
        {
            if (Preload)
            {

                LoadVendorByPanel(iPanelID);
            }
        }


        /// <summary>
        /// Uses the parameterless base constructor and sets m_UserContextID itself; it always
        /// loads.
        /// </summary>
        public VendorPanelLinkList(int iUserContextid, int iPanelID, int iVendorUserID)
        {
            m_UserContextID = iUserContextid;
            m_PanelID = iPanelID;
            m_VendorUserID = iVendorUserID;
            LoadVendorByPanel(iPanelID);
        }


        public int LoadVendorByPanel(int iPanelID)
        {
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();

                // Only link IDs are read; each item fetches its other columns later by that ID.
                m_Command.CommandText = string.Format("SELECT TOP 100 PERCENT VENDOR_PANEL_LINK_ID FROM VENDOR_PANEL_LINK " +
                                                        " WHERE PANEL_ID ={0}"
                                                        , iPanelID);

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    // Each item gets the list's user context and an empty name.
                    m_Items.Add(new VendorPanelLink((int)dr.GetSqlInt32(0), m_UserContextID));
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

        public static bool Delete(int PANELID, int VendorID)
        {
            bool l_blnSuccess = false;
            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            pConn.Open();

            try
            {
                // Matches on both vendor and panel, so other vendors on the same panel are left
                // untouched.
                string l_strSQL = "DELETE FROM VENDOR_PANEL_LINK WHERE VENDOR_USER_ID = " + VendorID + " AND PANEL_ID = " + PANELID;
                pCmd.CommandText = l_strSQL;
                int l_intResult = pCmd.ExecuteNonQuery();

                // True only when exactly one row was deleted. No matching link gives false, and so
                // would two duplicate rows even though both are gone.
                if (l_intResult == 1)
                {
                    l_blnSuccess = true;
                }
                else
                {
                    l_blnSuccess = false;
                }
            }
            catch (Exception ex)
            {
                // The new exception carries the SQL text as its message and the database error as
                // its inner exception.
                throw new Exception(pCmd.CommandText, ex);
            }

            pConn.Close();
            pCmd = null;
            pConn = null;

            return l_blnSuccess;
        }

        public bool isExist(int iPanelID, int iVendorID)
        {
            int l_intCount = 0;
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();
                m_Command.CommandText = string.Format("SELECT COUNT(VENDOR_PANEL_LINK_ID) FROM VENDOR_PANEL_LINK " +
                                                        "WHERE PANEL_ID = {0} AND VENDOR_USER_ID = {1} ", iPanelID, iVendorID);
                // COUNT always yields one number, so 0 here means no link.
                l_intCount = Convert.ToInt32(m_Command.ExecuteScalar());
                

                // Returning here still runs the finally block, which closes the connection.
                if (l_intCount > 0)
                    return true;
            }
            catch (Exception ex)
            {
                // A failed query is traced and answers false, the same as no link.
                Debug.Trace(ex.Message);
            }
            finally
            {
                m_Command.Connection.Close();
                m_Command = null;
            }
            return false;
        }


        /// <summary>
        /// Inserts m_PanelID and m_VendorUserID, then takes the insert's identity as the
        /// new row's ID. On failure the message goes to m_StatusMessage and null is returned.
        /// </summary>
        public VendorPanelLink Add()
        {
            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            pConn.Open();

            try
            {
                pCmd.CommandText = string.Format("INSERT INTO VENDOR_PANEL_LINK (PANEL_ID, VENDOR_USER_ID) " +
                                                    "VALUES({0}, {1})", m_PanelID, m_VendorUserID);
                pCmd.ExecuteNonQuery();

                // @@IDENTITY is read on the same connection right after the insert to get the new
                // link's ID.
                pCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int l_intNewItemID = Convert.ToInt32(pCmd.ExecuteScalar().ToString());
                m_Items.Add(new VendorPanelLink(l_intNewItemID, m_UserContextID));
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + pCmd.CommandText;
                pConn.Close();
                return null;
            }

            pConn.Close();
            pCmd = null;
            pConn = null;

            if (m_Items.Count > 0)
                return (VendorPanelLink)m_Items[m_Items.Count - 1];

            return null;
        }
    }

    /// <summary>
    /// Holds only a link ID and user context; each property asks the base class or a new User
    /// object when read.
    /// </summary>
    public class VendorPanelLink : BaseObject
    {
 

        public VendorPanelLink(int ID, int UserContextID)
            : base(ID, "", UserContextID) { }

        public String VendorFullName
        {
            get
            {
                // A new User is built on every read, and VendorID is itself read through the base
                // class each time.
                User pUser = new User(this.VendorID, "");
                return pUser.fullName;
            }
        }

        public int PanelID { get { return base.GetIntProperty("PANEL_ID", "VENDOR_PANEL_LINK"); } }
        public int VendorID { get { return base.GetIntProperty("VENDOR_USER_ID", "VENDOR_PANEL_LINK"); } }

        public string VendorUnitName
        {
            get
            {
                User _User = new User(this.VendorID, "");
                return _User.BusinessUnitName;
            }
        }

        /// <summary>
        /// Combines two reads. For example, full name "A B" and unit "Sales" give "A B (Sales)",
        /// and each part builds its own User.
        /// </summary>
        public string VendorWithUnit
        {
            get
            {
                return string.Format("{0} ({1})", this.VendorFullName, this.VendorUnitName);
            }
        }
    }
}
