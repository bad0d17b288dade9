/*
 * Maintains the UOM table as a collection of Uom items. Load reads every row, Add inserts a row
 * named from the "NewUOM" resource, isRemoveable decides whether a row may go and Remove deletes
 * it. A unit counts as in use when a HEADING row refers to it through UOM_ID. Remove does none of
 * isRemoveable's checks, and after a successful delete it clears the in-memory list, so a caller
 * reloads to see the rest. Load traces its failures, while the other methods put the message in
 * m_StatusMessage.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Web;

namespace BeldeRen
{
    public class UomList : BaseCollection
    {
        /// <summary>
        /// The fields the list can be sorted by (their names are the SortField values).
        /// </summary>
        public enum UomSortField { Name }

        public new Uom this[int index] { get { return (Uom)m_Items[index]; } }
        public new Uom ItemByID(string Name) { return (Uom)base.ItemByID(Name); }
        public new Uom ItemByID(int ID) { return (Uom)base.ItemByID(ID); }

        public UomList()
        {
            // The constructor always loads.
            this.Load();
        }

        public int Load()
        {
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();
                m_Command.CommandText = "SELECT TOP 100 PERCENT UOM_ID, NAME FROM UOM";

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new Uom((int)dr.GetSqlInt32(0), dr.GetString(1)));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // Errors are traced, not thrown; the returned count is the number of items read
                // before any failure.
                Debug.Trace(ex.Message);
            }
            finally
            {
                m_Command.Connection.Close();
                m_Command = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Checks if an item can be removed from the table.
        /// </summary>
        /// <param name="iID">The ID of the item.</param>
        /// <returns>True if removable otherwise false.</returns>
        public bool isRemoveable(int iID)
        {
            // Starting at -1 means a failed query leaves the result false.
            int l_intNumLinks = -1;

            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            pConn.Open();

            try
            {
                //*** DT3129 - cannot delete last item back
                string l_strSQL;

                pCmd.CommandText = "SELECT COUNT(UOM_ID) FROM UOM";
                int l_intNumItems = Convert.ToInt32(pCmd.ExecuteScalar());


                // With only one unit left the answer is false before any links are counted; this
                // early return closes the connection itself.
                if (l_intNumItems == 1)
                {
                    // Can't delete last item
                    pConn.Close();
                    return false;
                }


                // Counts headings using this unit. For example, unit 4 used by two headings gives
                // 2 and so false; only 0 gives true.
                l_strSQL = string.Format("SELECT COUNT(UOM_ID) FROM HEADING WHERE UOM_ID = {0}", iID.ToString());
                pCmd.CommandText = l_strSQL;
                l_intNumLinks = Convert.ToInt32(pCmd.ExecuteScalar());

                //*** DT3129 - End changes
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + " " + pCmd.CommandText;
            }

            pConn.Close();
            pCmd = null;
            pConn = null;

            return (l_intNumLinks == 0);
        }

        public void Remove(int iID)
        {
            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            // Open is outside the try, so a connection failure throws to the caller.
            pConn.Open();

            try
            {
                pCmd.CommandText = "DELETE FROM UOM WHERE(UOM_ID = " + iID.ToString() + ")";
                int l_intResult = pCmd.ExecuteNonQuery();

                // Exactly one deleted row is success, and the whole list is then cleared rather
                // than the one item dropped.
                if (l_intResult == 1)
                {
                    base.Clear();
                }
                else
                {
                    // Zero rows deleted (no such ID) keep the list and set a localized message
                    // followed by the ID.
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + pCmd.CommandText;
            }

            pConn.Close();
            pCmd = null;
            pConn = null;
        }

        /// <summary>
        /// Adds a new UOM to the collection and database.
        /// </summary>
        /// <returns>A Uom object.</returns>
        public Uom Add()
        {
            SqlConnection pConn = new SqlConnection();
            pConn.ConnectionString = Globals.ConnectionString;

            SqlCommand pCmd = new SqlCommand();
            pCmd.Connection = pConn;

            // As in Remove, a failed Open throws rather than returning null.
            pConn.Open();

            try
            {
                pCmd.CommandText = "INSERT INTO UOM (NAME) VALUES(@Name)";
                // Convert.ToString turns a missing resource into an empty string, so the insert
                // never gets a null name.
                pCmd.Parameters.AddWithValue("@Name", Convert.ToString(HttpContext.GetGlobalResourceObject("BasePage","NewUOM")));
                pCmd.ExecuteNonQuery();

                // @@IDENTITY is read on the same connection right after the insert, which is how
                // the new row's ID is found.
                pCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int l_intNewItemID = Convert.ToInt32(pCmd.ExecuteScalar().ToString());
                // The in-memory item gets an empty name while the stored row holds the resource
                // text. Its ID is the insert's identity.
                m_Items.Add(new Uom(l_intNewItemID, ""));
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

            // After a successful insert the new item is last, so that item is returned.
            if (m_Items.Count > 0)
                return (Uom)m_Items[m_Items.Count - 1];

            return null;
        }
    }

    /// <summary>
    /// An object class representing a unit of measurement used to describe levels in the system.
    /// </summary>
    public class Uom : BaseObject
    {
        /// <summary>
        /// Chains to the two-argument constructor with an empty name.
        /// </summary>
        public Uom(int iID) : this(iID, "") { }
        public Uom(int iID, string name)
            : base(iID, name) { }

        /// <summary>
        /// Reads and writes go through the base class by column and table rather than using the
        /// name given to the constructor.
        /// </summary>
        public string Name
        {
            get { return base.GetStringProperty("NAME", "UOM"); }
            set { base.UpdateField("NAME", "UOM", value); }
        }
    }
}
