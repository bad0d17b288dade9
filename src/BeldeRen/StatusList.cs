/*
 * Loads every row of the STATUS table into a collection of Status objects and exposes typed
 * indexers and ID lookups over the base collection. The display names come from localized
 * resources. With Preload true the constructor runs Load at once; otherwise the list stays empty
 * until Load is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BeldeRen.BaseClasses;
using System.Web;
using BeldeRen;
using BeldeRen.Utils;


namespace BeldeRen
{
    public class StatusList : BaseCollection
    {

        public new Status this[int index]
        {
            get { return (Status)m_Items[index]; }
        }

        public new Status ItemByID(String Name)
        {
            return (Status)base.ItemByID(Name);

        }
        public new Status ItemByID(int ID)
        {
            return (Status)base.ItemByID(ID);
        }


        public StatusList(int iContextUserID, bool Preload)
            : base(iContextUserID)
        {
            if (Preload)
            {
                Load();
            }
        }

        /// <summary>
        /// Clears first so a reload does not duplicate items, then adds one Status per STATUS row.
        /// The name column is 'STATUS' plus the ID, so ID 2 gives the key STATUS2, which is looked
        /// up in the BasePage global resources. Errors are traced, not thrown, and the count of
        /// items added before any error is returned.
        /// </summary>
        internal int Load()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = "SELECT TOP 100 PERCENT STATUS_ID, ('STATUS'+ CAST(STATUS_ID AS NVARCHAR)) AS NAME FROM STATUS";

                SqlDataReader rs = cmd.ExecuteReader();
                while (rs.Read())
                {
                    m_Items.Add(new Status((int)rs.GetSqlInt32(0),
                        HttpContext.GetGlobalResourceObject("BasePage", rs.GetString(1)).ToString()
                        , m_UserContextID));
                }
                rs.Close();
            }
            catch (Exception Ex)
            {
                Debug.Trace(Ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

    }
}
