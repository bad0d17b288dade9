using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// The part types (PART_TYPE rows). Add and Remove act on the database directly.
    /// </summary>
    public class PartTypes : BaseCollection
    {
        public PartType this[int index]
        {
            get { return (PartType)m_Items[index]; }
        }

        public PartType ItemByID(int ID)
        {
            return (PartType)base.ItemByID(ID);
        }

        public PartTypes(bool Preload)
        {
            if (Preload)
                Load(false);
        }

        /// <summary>
        /// With bOnlyUsed only the types that parts use are loaded.
        /// </summary>
        public PartTypes(bool bOnlyUsed, bool Preload)
        {
            if (Preload)
                Load(bOnlyUsed);
        }

        /// <summary>
        /// Clears and loads the part types by name. Errors are only traced.
        /// </summary>
        public int Load(bool bOnlyUsed)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection(Globals.ConnectionString);
                cmd.Connection.Open();
                cmd.CommandText = "SELECT PART_TYPE_ID, NAME FROM PART_TYPE"
                    + (bOnlyUsed ? " WHERE PART_TYPE_ID IN (SELECT PART_TYPE_ID FROM PART)" : "")
                    + " ORDER BY NAME";
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new PartType(dr.GetInt32(0), m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                if (cmd.Connection != null)
                    cmd.Connection.Close();
            }
            return m_Items.Count;
        }

        /// <summary>
        /// True when no part uses the type.
        /// </summary>
        public bool isRemovable(int iPartTypeID)
        {
            using (SqlConnection cnn = new SqlConnection(Globals.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT COUNT(PART_ID) FROM PART WHERE PART_TYPE_ID = @PartTypeID", cnn))
            {
                cmd.Parameters.AddWithValue("@PartTypeID", iPartTypeID);
                cnn.Open();
                return Convert.ToInt32(cmd.ExecuteScalar()) == 0;
            }
        }

        /// <summary>
        /// Deletes the type when no part uses it and takes it out of the list. Returns whether it
        /// was deleted.
        /// </summary>
        public bool Remove(int iPartTypeID)
        {
            if (!isRemovable(iPartTypeID))
            {
                m_StatusMessage = "The part type is in use.";
                return false;
            }
            using (SqlConnection cnn = new SqlConnection(Globals.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("DELETE FROM PART_TYPE WHERE PART_TYPE_ID = @PartTypeID", cnn))
            {
                cmd.Parameters.AddWithValue("@PartTypeID", iPartTypeID);
                cnn.Open();
                cmd.ExecuteNonQuery();
            }
            PartType item = ItemByID(iPartTypeID);
            if (item != null)
                m_Items.Remove(item);
            return true;
        }

        /// <summary>
        /// Inserts a part type (named by the caller afterwards) and adds it to the list; the new
        /// id is the insert's identity. Returns null when the insert fails.
        /// </summary>
        public PartType Add()
        {
            using (SqlConnection cnn = new SqlConnection(Globals.ConnectionString))
            using (SqlCommand cmd = new SqlCommand())
            {
                cmd.Connection = cnn;
                try
                {
                    cnn.Open();
                    cmd.CommandText = "INSERT INTO PART_TYPE ([NAME], UPDATE_TIME, USER_ID) VALUES ('', " + Globals.SqlTimeZoneOffset + ", @UserID)";
                    cmd.Parameters.AddWithValue("@UserID", m_UserContextID);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "SELECT @@IDENTITY";
                    PartType item = new PartType(Convert.ToInt32(cmd.ExecuteScalar()), m_UserContextID);
                    m_Items.Add(item);
                    return item;
                }
                catch (Exception e)
                {
                    m_StatusMessage = e.Message + ": " + cmd.CommandText;
                    return null;
                }
            }
        }
    }
}
