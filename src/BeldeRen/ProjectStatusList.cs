/*
 * Loads every PROJECT_STATUS row into ProjectStatus items on construction. Load clears the items
 * first, and a database error is traced, leaving the list with whatever was read before it.
 * ProjectStatus exposes a read-only Name fetched through the base class.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    public class ProjectStatusList : BaseCollection
    {
        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        internal Application m_pApplication;

        public new ProjectStatus this[int index] { get { return (ProjectStatus)m_Items[index]; } }
        public new ProjectStatus ItemByID(string Name) { return (ProjectStatus)base.ItemByID(Name); }
        public new ProjectStatus ItemByID(int ID) { return (ProjectStatus)base.ItemByID(ID); }

        public ProjectStatusList(Application pApplication)
        {
            m_pApplication = pApplication;
            Load();
        }

        public ProjectStatusList()
        {
            Load();
        }
        internal int Load()
        {
            base.Clear();
            SqlCommand m_Command = new SqlCommand();
            try
            {
                m_Command.Connection = new SqlConnection();
                m_Command.Connection.ConnectionString = Globals.ConnectionString;
                m_Command.Connection.Open();
                // There is no ORDER BY, so item order is whatever the server returns.
                m_Command.CommandText = "SELECT TOP 100 PERCENT PROJECT_STATUS_ID, NAME FROM PROJECT_STATUS";

                SqlDataReader dr = m_Command.ExecuteReader();
                while (dr.Read())
                {
                    m_Items.Add(new ProjectStatus((int)dr.GetSqlInt32(0), dr.GetString(1)));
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
    }

     public class ProjectStatus : BaseObject
    {
        public ProjectStatus(int ID, string name)
            : base(ID, name) { }

        /// <summary>
        /// Read-only here. The value comes from the base class by column and table, not from the
        /// name passed to the constructor.
        /// </summary>
        public string Name { get { return base.GetStringProperty("NAME", "PROJECT_STATUS"); } }
    }
}
