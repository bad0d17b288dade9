/*
 * Loads, creates and deletes cost equipment rows in CDB_EQUIPMENT, and exposes a single row's
 * columns as properties. CostEquipmentList fills m_Items either with one location's equipment or
 * with every row. Each SQL call opens its own connection from Globals.ConnectionString and closes
 * it in a finally block. Remove refuses to delete equipment that job equipment still references,
 * or that headings reference through its cost items, and puts the reason in m_StatusMessage.
 * CostEquipment reads and writes single columns through the base-class helpers and loads its
 * linked cost items on first use.
 */
using System;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using BeldeRen.Utils;
using System.Web;

namespace BeldeRen
{
    public class CostEquipmentList : BaseCollection
    {
        /// <summary>
        /// The fields the list can be sorted by (their names are the SortField values).
        /// </summary>
        public enum CostEquipmentSortField { Name }

        public new CostEquipment this[int index]
        {
            get { return (CostEquipment)m_Items[index]; }
        }
        public new CostEquipment ItemByID(string Name)
        {
            return (CostEquipment)base.ItemByID(Name);
        }
        public new CostEquipment ItemByID(int ID)
        {
            return (CostEquipment)base.ItemByID(ID);
        }

        /// <summary>
        /// Gives Add the CDB_EQUIPMENT_LOCATION_ID for each new row. Only the (int, bool)
        /// constructor sets it, so a list built any other way inserts with location 0.
        /// </summary>
        protected int m_LocatinID;
        /// <summary>
        /// Set by Load(Location) to the location it loaded.
        /// </summary>
        protected Location m_Location;


        /// <summary>
        /// Stores only the user context; the list stays empty until a Load call.
        /// </summary>
        public CostEquipmentList(int iUserContextID)
        {
            m_UserContextID = iUserContextID;
        }

        /// <summary>
        /// The location id is kept for Add whether or not Preload is set. With Preload the list is
        /// filled with that location's equipment, looked up through a Location built with an empty
        /// name.
        /// </summary>
        public CostEquipmentList(int iLocationId, bool Preload)
        {
            this.m_LocatinID = iLocationId;
            if (Preload)
            {
                Location oLocation = new Location(iLocationId, "");
                Load(oLocation);
            }
        }
        /// <summary>
        /// Loads every equipment row at once, the same as CostEquipmentList(true).
        /// </summary>
        public CostEquipmentList()
        {
            Load();
        }
        public CostEquipmentList(bool Preload)
        {
            //add equipment items to list
            if (Preload)
                Load();
        }


        /// <summary>
        /// Owns the connection for a one-location load. It opens the connection, hands a command to
        /// the internal overload and closes the connection in finally, so a failed query still
        /// throws to the caller.
        /// </summary>
        public int Load(Location oLocation)
        {
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();
            int iRetVal = 0;
            try
            {
                iRetVal = Load(oLocation, cmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cnn.Close();
                cmd = null;
                cnn = null;
            }
            return iRetVal;
        }

        /// <summary>
        /// Serves callers that already hold an open command, which it reuses by overwriting
        /// CommandText. The list is cleared first, so a reload replaces the items instead of
        /// appending to them. Items come back sorted by NAME, each built from its id and the list's
        /// user context. Any error is rethrown wrapped, with the SQL text as the message.
        /// </summary>
        internal int Load(Location oLocation, SqlCommand cmd)
        {
            m_Location = oLocation;
            Clear();
            try
            {
                cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT CDB_EQUIPMENT_ID FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_LOCATION_ID = {0} ORDER BY NAME ASC", oLocation.ID);

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new CostEquipment(dr.GetSqlInt32(0).Value, m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Loads every equipment row regardless of location, in no set order, and gives each item
        /// its NAME. Unlike Load(Location) this does not throw: the message goes to Debug.Trace and
        /// the count of rows read so far is returned.
        /// </summary>
        public int Load()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = @"SELECT TOP 100 PERCENT CDB_EQUIPMENT_ID, NAME FROM CDB_EQUIPMENT";

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new CostEquipment(dr.GetSqlInt32(0).Value, dr.GetString(1)));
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
        /// Returns true only when both reference checks find no rows and both deletes have run;
        /// otherwise it returns false, with m_StatusMessage saying why. All the commands share one
        /// connection and run without a transaction.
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
                // Clearing the HEADING links first lets the heading check below pass. This update
                // stays in place even when the job-equipment check then refuses the removal.
                if (bUnlink)
                {
                    //unlink heading
                    cmd.CommandText = String.Format(
                        @"UPDATE HEADING SET CDB_ITEM_ID = 0 WHERE CDB_ITEM_ID IN (SELECT CDB_ITEM_ID FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID = {0})", iID);
                    cmd.ExecuteNonQuery();
                }

                cmd.CommandText = String.Format(
                    @"SELECT COUNT(CDB_JOB_EQUIPMENT_ID) FROM CDB_JOB_EQUIPMENT WHERE CDB_EQUIPMENT_ID = {0}", iID);
                // The count is converted to a bool, so any non-zero count, for example 3, gives
                // true and blocks the removal; only 0 lets it go on.
                if (Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar())) == false)
                {

                    cmd.CommandText = String.Format(
                        @"SELECT COUNT(HEADING_ID) FROM HEADING WHERE ISNULL(CDB_ITEM_ID,0) IN (SELECT CDB_ITEM_ID FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID = {0})", iID);
                    // ISNULL turns a null heading link into item 0, so such headings block removal
                    // only if this equipment owns an item whose id is 0.
                    if (Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar())) == false)
                    {

                        // The cost items are deleted before the equipment row they reference.
                        cmd.CommandText = String.Format(@"DELETE FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID = {0}", iID);
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = String.Format(@"DELETE FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_ID = {0}", iID);
                        cmd.ExecuteNonQuery();
                        bRemoved = true;
                        // The list is emptied after a delete, so callers must reload it to see the
                        // remaining equipment.
                        Clear();
                    }
                    else
                        m_StatusMessage = Globals.GetBasePageString("CouldNotRemoveEquipment");

                }
                else
                    m_StatusMessage = Globals.GetBasePageString("CouldNotRemoveEquipment");

            }
            catch (Exception e)
            { m_StatusMessage = e.Message + ": " + cmd.CommandText; }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
                cnn = null;
            }

            // No exception escapes this method: the catch above stores the message and the failing
            // SQL, and false is returned.
            return bRemoved;
        }


        /// <summary>
        /// Inserts a row with the localized NewCostEquipment name and takes the insert's identity
        /// as the new row's id. On failure it returns null.
        /// </summary>
        public CostEquipment Add()
        {
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();
            try
            {
                // The name is passed as a parameter, while the location id is formatted into the
                // SQL text.
                cmd.CommandText = String.Format(@"INSERT INTO CDB_EQUIPMENT (NAME, CDB_EQUIPMENT_LOCATION_ID) VALUES(@Name, {0})", m_LocatinID);
                cmd.Parameters.AddWithValue("@Name", Convert.ToString(HttpContext.GetGlobalResourceObject("BasePage", "NewCostEquipment")));
                cmd.ExecuteNonQuery();

                // Runs on the same open connection straight after the insert, so it returns the
                // last identity generated there, which becomes the new item's id.
                cmd.CommandText = @"SELECT @@IDENTITY AS MAXVAL";
                int iNewID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                // The item is appended with only the id and an empty name; the localized name
                // exists only in the database row.
                m_Items.Add(new CostEquipment(iNewID, ""));
            }
            catch (Exception e)
            { m_StatusMessage = e.Message + ": " + cmd.CommandText; cnn.Close(); return null; }
            cnn.Close();
            cmd = null;
            cnn = null;
            // Returns the item just appended, which is the last entry in m_Items.
            if (m_Items.Count > 0)
                return (CostEquipment)m_Items[m_Items.Count - 1];
            else
                return null;
        }
    }

    public class CostEquipment : BaseObject
    {

        /// <summary>
        /// Created empty in both constructors and filled on the first read of LinkedCostItemList.
        /// </summary>
        protected CostItemList m_LinkedCostItemList;

        public CostEquipment(int iID, string name)
            : base(iID, name)
        {
            m_LinkedCostItemList = new CostItemList(false);
        }
        public CostEquipment(int iID, int iUserContextID)
            : base(iID, iUserContextID)
        {
            m_LinkedCostItemList = new CostItemList(false);
        }

        /// <summary>
        /// Each property passes its column name and CDB_EQUIPMENT to the base helpers, and the
        /// setter hands the value to UpdateField.
        /// </summary>
        public string Name
        {
            get { return GetStringProperty("NAME", "CDB_EQUIPMENT"); }
            set { UpdateField("NAME", "CDB_EQUIPMENT", value); }
        }
        public int LocationID
        {
            get { return GetIntProperty("CDB_EQUIPMENT_LOCATION_ID", "CDB_EQUIPMENT"); }
            set { UpdateField("CDB_EQUIPMENT_LOCATION_ID", "CDB_EQUIPMENT", value); }
        }

        /// <summary>
        /// Returns 0 when no row matches, because Convert.ToInt32 turns the null scalar into 0. It
        /// also returns 0 when the query fails, since the exception is caught and ignored.
        /// </summary>
        public static int GetLocationID(int iEquipmentID)
        {
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();

            int iLocationID = 0;
            try
            {
                cmd.CommandText = String.Format("SELECT TOP 1 CDB_EQUIPMENT_LOCATION_ID FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_ID = {0}", iEquipmentID);
                iLocationID = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception)
            {
            }
            finally
            {
                cnn.Close();
                cmd = null;
                cnn = null;
            }
            return iLocationID;
        }

        /// <summary>
        /// Returns the equipment's CDB_PARAMETER_ID. ISNULL turns a null column into 0, a missing
        /// equipment row gives 0 through Convert.ToInt32 of null, and any error leaves the initial
        /// 0.
        /// </summary>
        public static int GetParameterValue(int iEquipmentID)
        {
            #region Initialia Variables
            int iParameterID = 0;
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;
            #endregion
            #region Execute Command
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();
            try
            {
                cmd.CommandText = string.Format(" SELECT ISNULL(CDB_PARAMETER_ID, 0) AS PARAMETERID FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_ID = {0}", iEquipmentID);
                iParameterID = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception)
            {
            }
            finally
            {
                cnn.Close();
                cmd = null;
                cnn = null;
            }
            #endregion
            return iParameterID;
        }
        /// <summary>
        /// Returns the linked CDB_PARAMETER NAME, and the left join gives '' when the equipment has
        /// no parameter. With no matching equipment row, ExecuteScalar returns null and ToString
        /// throws; the catch swallows that and "" is returned.
        /// </summary>
        public static string GetParameterString(int iEquipmentID)
        {
            #region Initialia Variables
            string sParameterValue = "";
            SqlConnection Cnn = new SqlConnection();
            Cnn.ConnectionString = Globals.ConnectionString;
            #endregion
            #region Execute Command
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Cnn;
            Cnn.Open();
            try
            {
                cmd.CommandText = string.Format(@" SELECT ISNULL(dbo.CDB_PARAMETER.NAME, '') AS PNAME
                    FROM  dbo.CDB_EQUIPMENT LEFT OUTER JOIN
                          dbo.CDB_PARAMETER ON dbo.CDB_EQUIPMENT.CDB_PARAMETER_ID = dbo.CDB_PARAMETER.CDB_PARAMETER_ID
                    WHERE (dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_ID = {0})", iEquipmentID);
                sParameterValue = cmd.ExecuteScalar().ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                Cnn.Close();
                cmd = null;
                Cnn = null;
            }
            #endregion
            return sParameterValue;
        }
        public int ParameterID
        {
            get { return GetIntProperty("CDB_PARAMETER_ID", "CDB_EQUIPMENT"); }
            set { UpdateField("CDB_PARAMETER_ID", "CDB_EQUIPMENT", value); }
        }

        public CostItemList LinkedCostItemList
        {
            get
            {
                // A count of 0 triggers a load, so equipment with no linked items queries the
                // database again on every read.
                if (m_LinkedCostItemList.Count == 0)
                    m_LinkedCostItemList.Load(this);
                return m_LinkedCostItemList;
            }
        }
    }
}
