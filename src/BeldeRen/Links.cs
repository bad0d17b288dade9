/*
 * Lists, creates and deletes LINK rows and tracks which user types each link is assigned to
 * through USER_TYPE_LINK. Links loads the links of one interface, optionally narrowed to a vendor
 * set beforehand with setVendor. The two-argument Load also passes a user type to every Link, so
 * the link's Selected property can read and toggle that assignment. Add and Remove open their own
 * connection and keep errors in the status message; a successful Remove clears the list, so it
 * must be loaded again.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data.SqlClient;

namespace BeldeRen
{
	public class Links : BeldeRen.BaseClasses.BaseCollection
    {
        int m_UserTypeID;
        /// <summary>
        /// A negative value, the default, means no vendor filter. setVendor must run before Load
        /// for the filter to apply.
        /// </summary>
        private int vendor = -1;
        public Link this[int index]
        {
            get { return (Link)this.m_Items[index]; }

        }

        public Link ItemByID(string Name)
        {
            return (Link)base.ItemByID(Name);
        }

        public Link ItemByID(int ID)
        {
            return (Link)base.ItemByID(ID);
        }

        public Links()
        {

        }

        public void setVendor(int i)
        {
            vendor = i;
        }

        /// <summary>
        /// Clears first, so after a query error the list is empty, the count is 0 and the status
        /// message holds the error and its SQL.
        /// </summary>
        internal int Load(int interfaceID)
        {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;

                cmd.Connection.Open();
                // For example, vendor 4 and interface 2 give VENDOR = 4 AND INTERFACE_ID = 2; with
                // -1 only the interface is filtered.
                if (vendor < 0)
                    cmd.CommandText = "SELECT TOP 100 PERCENT LINK_ID, NAME FROM LINK WHERE INTERFACE_ID = " + interfaceID;
                else
                    cmd.CommandText = "SELECT TOP 100 PERCENT LINK_ID, NAME FROM LINK WHERE VENDOR = " + vendor + " AND INTERFACE_ID = " + interfaceID;

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    this.m_Items.Add(new BeldeRen.Link(dr.GetInt32(0), dr.GetString(1)));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                this.m_StatusMessage = ex.Message + " " + cmd.CommandText;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return this.m_Items.Count;
        }

        /// <summary>
        /// Stores the user type for every Link created here. The links returned are all links of
        /// the interface, not only those assigned to that user type.
        /// </summary>
        internal int Load(int iUserTypeID, int interfaceID)
        {
            this.Clear();

            m_UserTypeID = iUserTypeID;

            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                cmd.Connection.Open();

                if (vendor < 0)
                {
                    sb.Append(" SELECT DISTINCT");
                    sb.Append(" dbo.LINK.LINK_ID, dbo.LINK.NAME");
                    // The left join yields one row per USER_TYPE_LINK match, or a single row with
                    // nulls when there is none. DISTINCT on ID and name folds these back, so a
                    // link assigned to three user types gives three joined rows but one item.
                    sb.Append(" FROM dbo.LINK LEFT OUTER JOIN");
                    sb.Append(" dbo.USER_TYPE_LINK ON dbo.LINK.LINK_ID = dbo.USER_TYPE_LINK.LINK_ID WHERE LINK.INTERFACE_ID = " + interfaceID);
                }
                else
                {
                    sb.Append(" SELECT DISTINCT");
                    sb.Append(" dbo.LINK.LINK_ID, dbo.LINK.NAME");
                    sb.Append(" FROM dbo.LINK LEFT OUTER JOIN");
                    sb.Append(" dbo.USER_TYPE_LINK ON dbo.LINK.LINK_ID = dbo.USER_TYPE_LINK.LINK_ID WHERE LINK.VENDOR = " + vendor + " AND LINK.INTERFACE_ID = " + interfaceID);
                }

                cmd.CommandText = sb.ToString();

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    this.m_Items.Add(new BeldeRen.Link(dr.GetInt32(0), dr.GetString(1), m_UserTypeID));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                this.m_StatusMessage = ex.Message + " " + cmd.CommandText;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return this.m_Items.Count;
        }

        /// <summary>
        /// Inserts a link with the localized default name and text, doubling quotes for the SQL
        /// literal, then takes the new ID as the insert's identity. Errors are dropped; if the insert
        /// fails nothing is added and null is returned.
        /// </summary>
        public Link Add()
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Utils.Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = conn;

            conn.Open();

            try
            {
                cmd.CommandText = "INSERT INTO LINK(NAME, [TEXT]) VALUES('" + Utils.Globals.GetBasePageString("Links.New").Replace("'", "''") + "', '" + Utils.Globals.GetBasePageString("Links.NewText").Replace("'", "''") + "')";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // The list item keeps the unescaped localized name.
                this.m_Items.Add(new Link(iID, Utils.Globals.GetBasePageString("Links.New")));
            }
            catch (Exception)
            {
                conn.Close();
                return null;
            }

            conn.Close();
            cmd = null;
            conn = null;

            if (this.m_Items.Count > 0)
            {
                return (Link)this.m_Items[this.m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes by ID. When exactly one row goes, the list is cleared and must be reloaded.
        /// Otherwise a localized message with the ID, or the error with its SQL, is kept in the
        /// status message.
        /// </summary>
        public void Remove(int iID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Utils.Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = conn;

            conn.Open();

            try
            {
                cmd.CommandText = "DELETE FROM LINK WHERE(LINK_ID = " + iID.ToString() + ")";
                int i = cmd.ExecuteNonQuery();

                if (i == 1)
                {
                    this.Clear();
                }
                else
                {
                    this.m_StatusMessage = Utils.Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
                }
            }
            catch (Exception ex)
            {
                this.m_StatusMessage = ex.Message + " " + cmd.CommandText;
            }

            conn.Close();
            cmd = null;
            conn = null;
        }
		
	}

    public class Link : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// Stays 0 for links built by the two-argument constructor, so Selected then works against
        /// user type 0.
        /// </summary>
        int m_UserTypeID;
        public Link(int iID, string name) : base(iID, name)
        {

        }

        public Link(int iID, string name, int iUserTypeID) : base(iID, name)
        {
            m_UserTypeID = iUserTypeID;
        }

        

        public string Name
        {
            get { return base.GetStringProperty("NAME", "LINK"); }
            set { base.UpdateField("NAME", "LINK", value); }
        }

        public bool Selected
        {
            // Any nonzero count reads as true; 2 matching rows still give true.
            get 
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Utils.Globals.ConnectionString;
                SqlCommand cmd = new SqlCommand();

                cmd.Connection = conn;

                conn.Open();

                cmd.CommandText = string.Format("SELECT COUNT (USER_TYPE_LINK_ID) FROM USER_TYPE_LINK WHERE USER_TYPE_ID = {0} AND LINK_ID = {1}", m_UserTypeID, m_ID);

                int iResult = Convert.ToInt32(cmd.ExecuteScalar());

                conn.Close();

                return Convert.ToBoolean(iResult);
                    }
            set
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Utils.Globals.ConnectionString;
                SqlCommand cmd = new SqlCommand();

                cmd.Connection = conn;

                conn.Open();

                // Inserting only when no row exists keeps one assignment per user type and link.
                // If a row exists, the command text is still the count query, so the final execute
                // just reruns it and nothing changes.
                if (value == true)
                {
                    //Check to see if Group has User Type
                    cmd.CommandText = string.Format("SELECT COUNT (USER_TYPE_LINK_ID) FROM USER_TYPE_LINK WHERE USER_TYPE_ID = {0} AND LINK_ID = {1}", m_UserTypeID, m_ID);

                    int iResult = Convert.ToInt32(cmd.ExecuteScalar());

                    if (iResult == 0)
                    {
                        // The interface ID is read from this link's own LINK row.
                        cmd.CommandText = string.Format("INSERT INTO USER_TYPE_LINK (USER_TYPE_ID, LINK_ID,INTERFACE_ID) VALUES({0},{1},{2})", m_UserTypeID, m_ID, InterfaceId);
                    }
                }
                else
                {
                    // Removes every matching row. Clearing a link that was never assigned affects
                    // 0 rows without an error.
                    cmd.CommandText = string.Format("DELETE FROM USER_TYPE_LINK WHERE USER_TYPE_ID = {0} AND LINK_ID = {1}", m_UserTypeID, m_ID);
                }

                cmd.ExecuteNonQuery();

                conn.Close();
            }
        }

        public int InterfaceId
        {
            get { return base.GetIntProperty("INTERFACE_ID", "LINK"); }
        }

        public int LinkID
        {
            get { return base.GetIntProperty("LINK_ID", "LINK"); }
        }

        public int UserTypeLinkID
        {
            get { return base.GetIntProperty("USER_TYPE_LINK_ID", "USER_TYPE_LINK", base.GetIntProperty("LINK_ID", "LINK", base.ID)); }
        }

        public string Text
        {
            get { return base.GetStringProperty("TEXT", "LINK"); }
            set { base.UpdateField("TEXT", "LINK", value); }
        }
    }
}
