using System;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using BeldeRen.Utils;
using System.Web;

namespace BeldeRen
{
    /// <summary>
    /// The cost items (CDB_ITEM rows) of one piece of cost equipment. Remove and Add act on the
    /// database directly, not only on the in-memory list.
    /// </summary>
    public class CostItemList : BaseCollection
    {
        /// <summary>
        /// The fields the list can be sorted by (their names are the SortField values).
        /// </summary>
        public enum CostItemSortField { Name }

        public new CostItem this[int index]
        {
            get { return (CostItem)m_Items[index]; }
        }
        public new CostItem ItemByID(int ID)
        {
            return (CostItem)base.ItemByID(ID);
        }

        /// <summary>
        /// Add inserts new rows under this equipment. Only the (int, bool) constructor sets it.
        /// </summary>
        protected int m_EquipmentID;

        public CostItemList(bool Preload)
        {
            if (Preload)
                Load();
        }

        public CostItemList(int iEquipmentID, bool Preload)
        {
            m_EquipmentID = iEquipmentID;
            if (Preload)
                Load(new CostEquipment(iEquipmentID, ""));
        }

        /// <summary>
        /// Clears and loads the items of the equipment, ordered by name.
        /// </summary>
        public int Load(CostEquipment oEquipment)
        {
            m_EquipmentID = oEquipment.ID;
            return Load(@"SELECT TOP 100 PERCENT CDB_ITEM_ID FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID = @EquipmentID ORDER BY NAME ASC", oEquipment.ID);
        }

        /// <summary>
        /// Clears and loads every cost item.
        /// </summary>
        public int Load()
        {
            return Load(@"SELECT TOP 100 PERCENT CDB_ITEM_ID FROM CDB_ITEM ORDER BY NAME ASC", 0);
        }

        private int Load(string strSQL, int iEquipmentID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = strSQL;
                cmd.Parameters.AddWithValue("@EquipmentID", iEquipmentID);

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new CostItem(dr.GetSqlInt32(0).Value, m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// With bUnlink the headings linked to the item are unlinked first. The item is deleted
        /// only when no heading links to it any more.
        /// </summary>
        public bool Remove(int iID, bool bUnlink)
        {
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();
            bool bRemoved = false;
            try
            {
                cmd.Parameters.AddWithValue("@ItemID", iID);
                if (bUnlink)
                {
                    cmd.CommandText = @"UPDATE HEADING SET CDB_ITEM_ID = 0 WHERE CDB_ITEM_ID = @ItemID";
                    cmd.ExecuteNonQuery();
                }

                cmd.CommandText = @"SELECT COUNT(HEADING_ID) FROM HEADING WHERE ISNULL(CDB_ITEM_ID,0) = @ItemID";
                if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                {
                    cmd.CommandText = @"DELETE FROM CDB_ITEM WHERE CDB_ITEM_ID = @ItemID";
                    cmd.ExecuteNonQuery();
                    bRemoved = true;
                    Clear();
                }
                else
                    m_StatusMessage = "The cost item is still linked to headings.";
            }
            catch (Exception e)
            { m_StatusMessage = e.Message + ": " + cmd.CommandText; }
            finally
            {
                cnn.Close();
                cmd = null;
                cnn = null;
            }
            return bRemoved;
        }

        /// <summary>
        /// Inserts a row with the localized NewCostItem name under the equipment and takes the
        /// insert's identity as the new row's id. On failure it returns null.
        /// </summary>
        public CostItem Add()
        {
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();
            try
            {
                cmd.CommandText = @"INSERT INTO CDB_ITEM (NAME, CDB_EQUIPMENT_ID) VALUES(@Name, @EquipmentID)";
                cmd.Parameters.AddWithValue("@Name", Convert.ToString(HttpContext.GetGlobalResourceObject("BasePage", "NewCostItem")));
                cmd.Parameters.AddWithValue("@EquipmentID", m_EquipmentID);
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"SELECT @@IDENTITY AS MAXVAL";
                int iNewID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                m_Items.Add(new CostItem(iNewID, ""));
            }
            catch (Exception e)
            { m_StatusMessage = e.Message + ": " + cmd.CommandText; return null; }
            finally
            {
                cnn.Close();
            }
            if (m_Items.Count > 0)
                return (CostItem)m_Items[m_Items.Count - 1];
            else
                return null;
        }
    }
}
