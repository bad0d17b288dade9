using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// The users linked to one reminder: the current REMINDER_USER_LINK rows of the reminder, those
    /// without a REMINDER_HISTORY_ID.
    /// </summary>
    public class ReminderUserLinkList : BaseCollection
    {
        int m_ReminderID = 0;
        int m_UserID = 0;

        public ReminderUserLinkList(int iUserContextID, int iReminderID, bool Preload) : base(iUserContextID)
        {
            m_ReminderID = iReminderID;
            if (Preload)
            {
                Load();
            }
        }

        /// <summary>
        /// Loads the links of the reminder and keeps iUserID as the user that Add links.
        /// </summary>
        public ReminderUserLinkList(int iUserContextID, int iReminderID, int iUserID) : base(iUserContextID)
        {
            m_ReminderID = iReminderID;
            m_UserID = iUserID;
            Load();
        }

        public ReminderUserLink this[int index]
        {
            get { return (ReminderUserLink)m_Items[index]; }
        }

        public ReminderUserLink ItemByID(int ID)
        {
            return (ReminderUserLink)base.ItemByID(ID);
        }

        /// <summary>
        /// Clears the collection and reloads it. Errors are only traced, and the count read so far
        /// is returned.
        /// </summary>
        public int Load()
        {
            this.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection(Globals.ConnectionString);
                cmd.Connection.Open();
                cmd.CommandText = @"SELECT REMINDER_USER_LINK_ID FROM REMINDER_USER_LINK
                                    WHERE REMINDER_ID = @ReminderID AND REMINDER_HISTORY_ID IS NULL ORDER BY REMINDER_USER_LINK_ID";
                cmd.Parameters.AddWithValue("@ReminderID", m_ReminderID);
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new ReminderUserLink((int)dr.GetSqlInt32(0), m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception excp)
            {
                Debug.Trace(excp.Message);
            }
            finally
            {
                if (cmd.Connection != null)
                    cmd.Connection.Close();
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Links the user given to the constructor to the reminder and reloads the list. Returns
        /// the new link, or null when nothing was inserted (errors are kept in m_StatusMessage).
        /// </summary>
        public ReminderUserLink Add()
        {
            SqlCommand cmd = new SqlCommand();
            int iNewID = 0;
            try
            {
                cmd.Connection = new SqlConnection(Globals.ConnectionString);
                cmd.Connection.Open();
                cmd.CommandText = @"INSERT INTO REMINDER_USER_LINK (REMINDER_ID, USER_ID) VALUES (@ReminderID, @UserID)";
                cmd.Parameters.AddWithValue("@ReminderID", m_ReminderID);
                cmd.Parameters.AddWithValue("@UserID", m_UserID);
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"SELECT MAX(REMINDER_USER_LINK_ID) FROM REMINDER_USER_LINK WHERE REMINDER_ID = @ReminderID AND USER_ID = @UserID";
                iNewID = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
            }
            finally
            {
                if (cmd.Connection != null)
                    cmd.Connection.Close();
            }
            Load();
            return iNewID > 0 ? ItemByID(iNewID) : null;
        }

        /// <summary>
        /// Deletes one current link by its id. History copies are not touched.
        /// </summary>
        public static bool Remove(int iReminderUserLinkID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection(Globals.ConnectionString);
                cmd.Connection.Open();
                cmd.CommandText = @"DELETE FROM REMINDER_USER_LINK WHERE REMINDER_USER_LINK_ID = @LinkID AND REMINDER_HISTORY_ID IS NULL";
                cmd.Parameters.AddWithValue("@LinkID", iReminderUserLinkID);
                return cmd.ExecuteNonQuery() > 0;
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
                return false;
            }
            finally
            {
                if (cmd.Connection != null)
                    cmd.Connection.Close();
            }
        }
    }
}
