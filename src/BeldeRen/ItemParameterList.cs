using System;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Collection of all CDB_PARAMETER rows. Constructing it always queries the database, so every
    /// new instance reflects the table at that moment.
    /// </summary>
    public class ItemParameterList : BaseCollection
    {
        #region Constructor&Destructor
        /// <summary>
        /// Default ItemParameterList Constructor
        /// </summary>
        public ItemParameterList()
        {
            Load();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns ItemParameter by number
        /// </summary>
        /// <param name="index">number in list</param>
        /// <returns>ItemParameter object</returns>
        public ItemParameter this[int index]
        {
            get
            {
                return (ItemParameter)m_Items[index];
            }
        }
        /// <summary>
        /// Returns ItemParameter object by ID
        /// </summary>
        /// <param name="Name">itemParameter name</param>
        public new ItemParameter ItemByID(string Name)
        {
            return (ItemParameter)base.ItemByID(Name);
        }
        /// <summary>
        /// Return ItemParameter by ID from m_items hashtable
        /// </summary>
        /// <param name="ID">ItemParameter ID</param>
        public new ItemParameter ItemByID(int ID)
        {
            return (ItemParameter)base.ItemByID(ID);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads ItemParameters from database
        /// </summary>
        /// <returns>count of elements</returns>
        public int Load()
        {
            // Clearing first makes a reload replace the contents instead of appending a second
            // copy of every row.
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = "SELECT TOP 100 PERCENT CDB_PARAMETER_ID, NAME " +
                                  "FROM CDB_PARAMETER";
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    m_Items.Add(new ItemParameter(reader.GetSqlInt32(0).Value, reader.GetString(1)));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // Load failures are only traced, so the caller gets a short or zero count and no
                // exception.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Checks, is itemparameter with specified ID can be removed
        /// </summary>
        /// <param name="iID"> id of ItemParameter</param>
        /// <returns>true - can be removed. false - cannot be removed</returns>
        public bool isRemoveable(int iID)
        {
            // Stays -1 if either query throws, so a failed check answers false (not removable)
            // rather than true.
            int iCount = -1;

            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();

            try
            {
                //Если есть только одного параметра  из параметров\\
                cmd.CommandText = "SELECT COUNT(CDB_PARAMETER_ID) FROM CDB_PARAMETER";
                Int32 iTmpCount = Convert.ToInt32(cmd.ExecuteScalar());
                // The last remaining parameter is never removable, whether or not equipment uses
                // it.
                if (iTmpCount == 1)        return false; 

                //Может ли удалить параметра?\\
                cmd.CommandText = string.Format("SELECT COUNT(CDB_PARAMETER_ID) FROM CDB_EQUIPMENT " +
                                  "WHERE CDB_PARAMETER_ID = {0}", iID.ToString());

                // Removable only when no CDB_EQUIPMENT row refers to this parameter ID.
                iCount = Convert.ToInt32(cmd.ExecuteScalar());                                                
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + " " + cmd.CommandText;
            }
            cn.Close();
            cmd = null;
            cn = null;
            return (iCount == 0);
        }

        /// <summary>
        /// Removes ItemParameter from database
        /// </summary>
        /// <param name="iID">id of ItemParameter</param>
        public void Remove(int iID)
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            try
            {
                cmd.CommandText = "DELETE FROM CDB_PARAMETER " +
                                  "WHERE(CDB_PARAMETER_ID = " + iID.ToString() + ")";
                int count = cmd.ExecuteNonQuery();
                // The in-memory list is cleared only when exactly one row was deleted, and it
                // stays empty until Load is called again. When no row matches, the list keeps its
                // contents and the status message carries the ID.
                if (count == 1)
                {

                    this.Clear();
                }
                else
                {
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
            }
            cn.Close();
            cmd = null;
            cn = null;
        }
        /// <summary>
        /// Adds new ItemParameter to database and hashtable
        /// </summary>
        /// <returns>ItemParameter object</returns>
        public ItemParameter Add()
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            try
            {

                // The stored name comes from the global resource, but the object added to the list
                // gets an empty name.
                cmd.CommandText = "INSERT INTO CDB_PARAMETER (NAME) VALUES(@NAME)";
                cmd.Parameters.AddWithValue("@NAME", Convert.ToString(HttpContext.GetGlobalResourceObject("BasePage", "NewItemParameter")));
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();

                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                // The insert's identity is taken as the new row's ID.
                int id = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                m_Items.Add(new ItemParameter(id, ""));
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                cn.Close();
                return null;
            }
            cn.Close();
            cmd = null;
            cn = null;

            // If the insert or the ID lookup throws, nothing is added and the caller gets null.
            if (m_Items.Count > 0) return (ItemParameter)m_Items[m_Items.Count - 1];
            else return null;
        }

        #endregion
    }
}
