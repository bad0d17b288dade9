/*
 * Lists, creates and deletes equipment locations in CDB_EQUIPMENT_LOCATION and wraps each row as a
 * Location. It also provides the Debug tracer that the collection loaders use for query errors.
 * LocationList fills itself from one query and creates locations with a localized default name. It
 * removes a location together with its equipment and items once no job equipment or heading
 * depends on them. Location reads its columns through BaseObject helpers and loads its cost
 * equipment on first use.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.Utils;

namespace BeldeRen
{
    public class Debug
    {
        public Debug()
        {
        }

        /// <summary>
        /// Writes the message behind the time zone offset. It then raises a new exception for
        /// syntax and non-boolean expression errors, so those reach the caller even when Trace runs
        /// inside a catch block. Other messages are only written.
        /// </summary>
        public static void Trace(string Message)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0}: {1}", Globals.TimeZoneOffSet.ToString(), Message));

            if (Message.IndexOf("Incorrect syntax") != -1 ||
                Message.IndexOf("An expression of non-boolean") != -1)
            {
                throw new Exception(string.Format("Database Exception: {0}", Message));
            }
        }
    }

    public class LocationList : BeldeRen.BaseClasses.BaseCollection
    {
        /// <summary>
        /// The fields the list can be sorted by (their names are the SortField values).
        /// </summary>
        public enum LocationSortField { Name }

        public Location this[int index]
        {
            get { return (Location)this.m_Items[index]; }

        }

        public Location ItemByID(string Name)
        {
            return (Location)base.ItemByID(Name);
        }

        public Location ItemByID(int ID)
        {
            return (Location)base.ItemByID(ID);
        }

        /// <summary>
        /// Unlike the bool constructor, the parameterless one always queries the database.
        /// </summary>
        public LocationList()
        {
            Load();
        }

        public LocationList(bool Preload)
        {
            if (Preload)
            {
                Load();
            }
        }

        public int Load()
        {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = "SELECT TOP 100 PERCENT CDB_EQUIPMENT_LOCATION_ID, NAME FROM CDB_EQUIPMENT_LOCATION";

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    this.m_Items.Add(new Location(dr.GetInt32(0), dr.GetString(1)));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return this.m_Items.Count;
        }

        /// <summary>
        /// Removes a location, its equipment and their items only when no job equipment refers to
        /// that equipment and no heading refers to those items; otherwise it returns false. No
        /// transaction is used, so each statement takes effect on its own.
        /// </summary>
        public bool Remove(int iID, bool bUnlink)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = conn;

            conn.Open();

            bool bRemoved = false;

            try
            {
                // Unlink heading from equipment
                if (bUnlink)
                {
                    // This update stays in place even if a later check refuses the removal.
                    cmd.CommandText = string.Format(@"UPDATE HEADING SET CDB_ITEM_ID = 0 WHERE CDB_ITEM_ID IN 
                        (SELECT CDB_ITEM_ID FROM CDB_ITEM 
                        WHERE CDB_EQUIPMENT_ID IN
                        (SELECT CDB_EQUIPMENT_ID FROM CDB_EQUIPMENT 
                        WHERE CDB_EQUIPMENT_LOCATION_ID = {0}))", iID);
                    
                    cmd.ExecuteNonQuery();
                }

                //Make sure there are no children
                cmd.CommandText = string.Format(@"SELECT COUNT(CDB_JOB_EQUIPMENT_ID) FROM CDB_JOB_EQUIPMENT
                WHERE CDB_EQUIPMENT_ID IN 
                (SELECT CDB_EQUIPMENT_ID FROM CDB_EQUIPMENT 
                WHERE CDB_EQUIPMENT_LOCATION_ID = {0})", iID);

                // Convert.ToBoolean of the count is false only for 0, so a single job equipment
                // row stops the removal.
                if (Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar())) == false)
                {
                    cmd.CommandText = string.Format(@"SELECT COUNT(HEADING_ID) FROM HEADING 
                        WHERE ISNULL(CDB_ITEM_ID,0) IN 
                        (SELECT CDB_ITEM_ID FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID IN
                        (SELECT CDB_EQUIPMENT_ID FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_LOCATION_ID = {0}))", iID);

                    if (Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar())) == false)
                    {

                        // Remove any components.

                        // Purge Children
                        cmd.CommandText = string.Format(@"DELETE FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID IN(SELECT CDB_EQUIPMENT_ID FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_LOCATION_ID = {0})", iID);
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = string.Format(@"DELETE FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_LOCATION_ID = {0}", iID);
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = string.Format("DELETE FROM CDB_EQUIPMENT_LOCATION WHERE(CDB_EQUIPMENT_LOCATION_ID = {0})", iID);
                        cmd.ExecuteNonQuery();

                        bRemoved = true;

                        // Callers must reload the list after a successful removal.
                        this.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                // An error partway through leaves the earlier statements in effect, records the
                // error with its SQL and returns false.
                this.m_StatusMessage = ex.Message + ": " + cmd.CommandText;
            }

            conn.Close();
            cmd = null;
            conn = null;

            return bRemoved;
        }

        /// <summary>
        /// The new ID is the identity of the insert. A failure is recorded
        /// in the status message, and the last existing item, or null, is returned.
        /// </summary>
        public Location Add()
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = conn;

            conn.Open();

            try
            {

                cmd.CommandText = string.Format("INSERT INTO CDB_EQUIPMENT_LOCATION (NAME) VALUES('{0}')", Convert.ToString(System.Web.HttpContext.GetGlobalResourceObject("BasePage", "NewLocation")).Replace("'", "''"));
                cmd.ExecuteNonQuery();

                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // An empty name is passed; Name reads the stored value from the row, not this
                // field.
                this.m_Items.Add(new Location(iID, ""));
            }
            catch (Exception ex)
            {
                this.m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                conn.Close();
                return null;
            }

            conn.Close();
            cmd = null;
            conn = null;

            if (this.m_Items.Count > 0)
            {
                return (Location)this.m_Items[this.m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }
    }

    public class Location : BeldeRen.BaseClasses.BaseObject
    {
        protected CostEquipmentList m_LinkedCostEquipments;

        public Location(int iID, string name)
            : base(iID, name)
        {
            // Created empty without loading; LinkedCostEquipments fills it on first use.
            this.m_LinkedCostEquipments = new CostEquipmentList(false);
        }

        public int Order
        {
            get { return base.GetIntProperty("SORTORDER", "CDB_EQUIPMENT_LOCATION"); }
            set { base.UpdateField("SORTORDER", "CDB_EQUIPMENT_LOCATION", value); }
        }

        public string Name
        {
            get { return base.GetStringProperty("NAME", "CDB_EQUIPMENT_LOCATION"); }
            set { base.UpdateField("NAME", "CDB_EQUIPMENT_LOCATION", value); }
        }

        public CostEquipmentList LinkedCostEquipments
        {
            get 
            {
                // An empty list is loaded again on every access, so a location without cost
                // equipment queries each time it is read.
                if (this.m_LinkedCostEquipments.Count == 0)
                {
                    this.m_LinkedCostEquipments.Load(this); 
                }

                return this.m_LinkedCostEquipments;
            }
        }
    }
}
