using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Collection of trade categories held in the base m_Items list. The default constructor fills
	/// it from the Trade table straight away.
	/// </summary>
	public class TradeList : BeldeRen.BaseClasses.BaseCollection
	{
		public Trade this[int index] 
		{
			get 
			{ 
				return (Trade)m_Items[index]; 
			}
		}

		public Trade ItemByID(string Name)
		{
			return (Trade)base.ItemByID (Name);
		}

		public Trade ItemByID(int ID)
		{
			return (Trade)base.ItemByID (ID);
		}

		public TradeList()
		{
            Load();
		}

        /// <summary>
        /// Passing false leaves the list empty until Load is called, which saves a database round
        /// trip.
        /// </summary>
        public TradeList(bool Preload)
        {
            if (Preload)
                Load();
        }

        /// <summary>
        /// Load the Vendor Trade table objects into the Trade collection
        /// </summary>
        public int Load()
        {
            // Clearing first makes Load a full refresh, so calling it twice never duplicates
            // trades.
            base.Clear();

            SqlCommand sqlComm = new SqlCommand();
            try
            {
                sqlComm.Connection = new SqlConnection();
                sqlComm.Connection.ConnectionString = Globals.ConnectionString;
                sqlComm.Connection.Open();
                sqlComm.CommandText = "SELECT TOP 100 PERCENT Trade_ID, NAME FROM Trade";

                SqlDataReader reader = sqlComm.ExecuteReader();
                while (reader.Read())
                {
                    m_Items.Add(new Trade(reader.GetSqlInt32(0).Value, reader.GetString(1)));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // Errors are only traced, so after a failure the returned count can be zero or
                // partial instead of raising an exception.
                Debug.Trace(ex.Message);
            }
            finally
            {
                sqlComm.Connection.Close();
                sqlComm = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Add a new Trade inserts a dummy record in the database
        /// and returns the Trade object once it has been created
        /// </summary>
        /// <returns>Trade object</returns>
		public Trade Add()
		{
			SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;

			SqlCommand sqlComm = new SqlCommand();
			sqlComm.Connection = conn;
			conn.Open();

			try
			{
                // The new row takes its placeholder name from the NewTrade global resource, while
                // the in-memory Trade gets an empty name.
                sqlComm.CommandText = "INSERT INTO TRADE (NAME) VALUES(@Name)";
                sqlComm.Parameters.AddWithValue("@Name", Convert.ToString(HttpContext.GetGlobalResourceObject("BasePage", "NewTrade")));
				sqlComm.ExecuteNonQuery();
					
				//Figure out the next id
				sqlComm.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				// The insert's identity is taken as the row just inserted.
				int iTemp = Convert.ToInt32(sqlComm.ExecuteScalar().ToString()); 

				//Add to collection
                m_Items.Add(new Trade(iTemp, ""));

			}
			catch (Exception ex)
			{
				// Failures are kept in m_StatusMessage together with the SQL text instead of being
				// thrown.
				m_StatusMessage = ex.Message + ": " + sqlComm.CommandText;
				return null;
			}
			finally
			{
				conn.Close();
                sqlComm = null;
				conn = null;
			}
            // The newly added trade is the last item. Null comes back when the list is empty or the insert failed.
            if (m_Items.Count > 0)
			    return (Trade)m_Items[m_Items.Count - 1];
            else
                return null;
		}

        /// <summary>
        /// Remove Trade from collection and from the database
        /// </summary>
        /// <param name="iID">The unique ID of the Link</param>
        public void Remove(int iID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.Connection = conn;
            conn.Open();

            try
            {
                sqlComm.CommandText = "DELETE FROM Trade WHERE(Trade_ID = " + iID.ToString() + ")";
                int i = sqlComm.ExecuteNonQuery();
                // Vendor links are deleted only when exactly one trade row was removed, so an
                // unknown ID leaves links untouched.
                if (i == 1)
                {
                    // The cached list is emptied rather than having one item removed. Call Load
                    // before reading it again.
                    base.Clear();
                    sqlComm.CommandText = "DELETE VENDOR_TRADE_LINK WHERE TRADE_ID = " + iID.ToString();
                    i = sqlComm.ExecuteNonQuery();

                }
                else
                {
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + sqlComm.CommandText;
            }
            finally
            {
                conn.Close();
                sqlComm = null;
                conn = null;
            }
 
        }
	}

    public class Trade : BaseObject
    {
        public Trade(Int32 iID, string name)
	        : base(iID, name)
        {
        }
        public string Name
        {
            // Reads the NAME column of this trade's row. The setter writes back through
            // UpdateField.
            get { return base.GetStringProperty("NAME", "Trade"); }
            set { base.UpdateField("Name", "Trade", value); }
        }
    }
}
