/*
 * Maintains a list of link rows that tie a component, part, equipment and class together in the
 * COMPONENT_PART_EQUIPMENT_LINK table. The list keeps four filter values given to its constructor.
 * Load fetches the IDs of rows matching them and wraps each ID in a link object. Add inserts a row
 * built from all four values and appends the new ID. RemoveAll deletes rows by component alone.
 * Each link object holds only its ID and reaches its columns through base-class property helpers.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    public class ComponentPartEquipmentLinkList : BaseCollection
    {
        /// <summary>
        /// Load filters on ComponentID, PartID and EquipmentID, Add writes all four values, and
        /// RemoveAll uses only ComponentID.
        /// </summary>
        int ComponentID;
        int PartID;
        int EquipmentID;
        int ClassID;

        public ComponentPartEquipmentLink this[int index]
        {
            get { return (ComponentPartEquipmentLink)m_Items[index]; }

        }

        public ComponentPartEquipmentLink ItemByID(string Name)
        {
            return (ComponentPartEquipmentLink)base.ItemByID(Name);
        }

        public ComponentPartEquipmentLink ItemByID(int ID)
        {
            return (ComponentPartEquipmentLink)base.ItemByID(ID);
        }

        /// <summary>
        /// With Preload false the list stays empty until Load is called.
        /// </summary>
        public ComponentPartEquipmentLinkList(int UserContextID, int ComponentID, int PartID, int EquipmentID, int ClassID, Boolean Preload)
            : base(UserContextID)
        {
            this.ComponentID = ComponentID;
            this.PartID = PartID;
            this.EquipmentID = EquipmentID;
            this.ClassID = ClassID;

            if (Preload) Load();

        }

        public ComponentPartEquipmentLink Add()
        {
            SqlConnection Connection1 = new SqlConnection();
            Connection1.ConnectionString = Globals.ConnectionString;
            SqlCommand MyCommand = new SqlCommand();
            MyCommand.Connection = Connection1;
            Connection1.Open();

            try
            {
                // ClassID is written to the new row here but never used as a filter by Load.
                MyCommand.CommandText = string.Format("INSERT INTO COMPONENT_PART_EQUIPMENT_LINK " +
                    " (COMPONENT_ID, PART_ID, EQUIPMENT_ID, CLASS_ID) " +
                    "VALUES({0}, {1}, {2}, {3})",
                    this.ComponentID, PartID, EquipmentID, ClassID);
                MyCommand.ExecuteNonQuery();
                // The new row's ID is the last identity value generated in this session, read on
                // the same open connection.
                MyCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";

                // If the identity value is missing, the conversion throws and the catch below
                // returns null.
                int ID = Convert.ToInt32(MyCommand.ExecuteScalar().ToString());
                m_Items.Add(new ComponentPartEquipmentLink(ID));
            }
            catch (System.Exception e)
            {
                // Records the error together with the SQL that failed. The connection is closed
                // here because the return skips the close further down.
                m_StatusMessage = e.Message + ": " + MyCommand.CommandText;
                Connection1.Close();
                return null;
            }
            Connection1.Close();
            MyCommand = null;
            Connection1 = null;
            // If the insert or ID read fails, nothing is added to the list and null is returned.
            if (m_Items.Count <= 0) return null;
            // The last item is the one just appended by this call.
            return (ComponentPartEquipmentLink)m_Items[m_Items.Count - 1];
        }

        #region Member Functions ***************************************************

        public int Load()
        {

            this.Clear(); //clear the list of any pre-existing items

            //Next get the connection, read the link ids and build the list
            SqlCommand MyCommand = new SqlCommand();
            try
            {
                MyCommand.Connection = new SqlConnection();
                MyCommand.Connection.ConnectionString = Globals.ConnectionString;
                MyCommand.Connection.Open();
                // An EquipmentID of zero drops the equipment filter. For example, ComponentID 5,
                // PartID 7 and EquipmentID 0 load every link for component 5 and part 7, whatever
                // their equipment.
                if (EquipmentID != 0)
                {
                    MyCommand.CommandText = string.Format("SELECT TOP 100 PERCENT COMPONENT_PART_EQUIPMENT_LINK_ID " +
                        " FROM COMPONENT_PART_EQUIPMENT_LINK WHERE COMPONENT_ID = {0} AND " +
                         "PART_ID = {1} AND EQUIPMENT_ID = {2}", this.ComponentID, this.PartID, this.EquipmentID);
                }
                else
                {
                    MyCommand.CommandText = string.Format("SELECT TOP 100 PERCENT COMPONENT_PART_EQUIPMENT_LINK_ID " +
                        " FROM COMPONENT_PART_EQUIPMENT_LINK WHERE COMPONENT_ID = {0} AND " +
                        "PART_ID = {1}", this.ComponentID, this.PartID);

                }
                SqlDataReader MyReader = MyCommand.ExecuteReader();
                while (MyReader.Read())
                {
                    // Only the ID column is read, and each link object fetches its other fields
                    // later.
                    m_Items.Add(new ComponentPartEquipmentLink((System.Int32)MyReader.GetSqlInt32(0)));
                }
                MyReader.Close();
            }
            catch (System.Exception e)
            {
                // Failures are only traced, not stored in the status message. Any items read
                // before the error stay in the list and are counted in the return value.
                BeldeRen.Debug.Trace(e.Message);
            }
            finally
            {
                // The finally block closes the connection on both success and failure.
                MyCommand.Connection.Close();
                MyCommand = null;
            }
            return m_Items.Count;
        }

        public void RemoveAll()
        {
            SqlConnection Connection1 = new SqlConnection();
            Connection1.ConnectionString = Globals.ConnectionString;
            SqlCommand MyCommand = new SqlCommand();
            MyCommand.Connection = Connection1;
            Connection1.Open();
            try
            {
                // This deletes every link for the component, whatever part, equipment or class the
                // list was built with.
                MyCommand.CommandText = string.Format("DELETE FROM COMPONENT_PART_EQUIPMENT_LINK WHERE COMPONENT_ID = {0}", ComponentID);
                int AffectedRows = MyCommand.ExecuteNonQuery();
                // The in-memory list is cleared only when at least one row was deleted. When no
                // rows match, the status text comes from the global resource instead.
                if (AffectedRows >= 1) Clear();
                else m_StatusMessage = System.Web.HttpContext.GetGlobalResourceObject("BasePage", "Status.NotRemove").ToString();
            }
            catch (System.Exception e)
            {
                // When the delete fails, the list is left unchanged.
                m_StatusMessage = e.Message + ": " + MyCommand.CommandText;
            }
            Connection1.Close();
            MyCommand = null;
            Connection1 = null;
        }

        #endregion
    }

    /// <summary>
    /// A single link row identified by its ID. Each property reads or writes one column of that row
    /// through the base class.
    /// </summary>
    public class ComponentPartEquipmentLink : BaseObject
    {
        public ComponentPartEquipmentLink(int ID)
            : base(ID, "")
        {
        }

        public string EquipmentName
        {
            // The name is looked up in the EQUIPMENT table using the link's EquipmentID, so each
            // call first reads the link row and then the equipment row.
            get { return this.GetStringProperty("NAME", "EQUIPMENT", this.EquipmentID); }
        }

        public int ComponentID
        {
            get { return this.GetIntProperty("COMPONENT_ID", "COMPONENT_PART_EQUIPMENT_LINK"); }
            // The setter passes the value straight to the base-class update for this column. No
            // local copy is kept, so the next get reads the column again.
            set { this.UpdateField("COMPONENT_ID", "COMPONENT_PART_EQUIPMENT_LINK", value); }
        }

        public int PartID
        {
            get { return this.GetIntProperty("PART_ID", "COMPONENT_PART_EQUIPMENT_LINK"); }
            set { this.UpdateField("PART_ID", "COMPONENT_PART_EQUIPMENT_LINK", value); }
        }

        public int EquipmentID
        {
            get { return this.GetIntProperty("EQUIPMENT_ID", "COMPONENT_PART_EQUIPMENT_LINK"); }
            set { this.UpdateField("EQUIPMENT_ID", "COMPONENT_PART_EQUIPMENT_LINK", value); }
        }

        public int ClassID
        {
            get { return this.GetIntProperty("CLASS_ID", "COMPONENT_PART_EQUIPMENT_LINK"); }
            set { this.UpdateField("CLASS_ID", "COMPONENT_PART_EQUIPMENT_LINK", value); }
        }

    }
}
