/*
 * Loads monthly sales totals from SQL Server table-valued functions into MonthlyTotal items,
 * filtered by one unit or a unit list, a bid result and a date range. The constructors store the
 * filters and can run the submitted-sales load at once; the LoadAccepted methods query the
 * accepted-sales functions with the same filters. Each load clears the list, orders rows by month
 * offset then unit ID, and returns the count; errors are traced and rows read before the failure
 * are kept. The two filter methods then thin a loaded list to one item per month or one per unit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Collections;
using System.Globalization;

namespace BeldeRen
{
    /// <summary>
    /// Summary description for MonthlyTotalCollection.
    /// </summary>
    public class MonthlyTotalList : BaseCollection
    {
        /// <summary>
        /// Only the single-unit constructor sets this; after the list constructor it stays 0.
        /// </summary>
        private int m_UnitID;
        private int m_BidResult;
        private DateTime mFromDate;
        private DateTime mEndDate = DateTime.MinValue;
        public new MonthlyTotal this[int index]
        {
            get { return (MonthlyTotal)m_Items[index]; }
        }
        public new MonthlyTotal ItemByID(int ID)
        {
            return (MonthlyTotal)base.ItemByID(ID);
        }


        public MonthlyTotalList(int UnitID, int iBidResult, int iUserContextID, DateTime FromDate, DateTime EndDate, bool Preload) : base(iUserContextID)
        {
            mFromDate = FromDate;
            mEndDate = EndDate;
            m_UnitID = UnitID;
            m_BidResult = iBidResult;
            if (Preload)
                Load();
        }

        /// <summary>
        /// The unit list is not stored, so later Load(string) or LoadAccepted(string) calls must
        /// pass it again, and a parameterless Load on this instance queries with unit ID 0.
        /// </summary>
        public MonthlyTotalList(string UnitList, int iBidResult, int iUserContextID, DateTime FromDate, DateTime EndDate, bool Preload) : base(iUserContextID)
        {
            mEndDate = EndDate;
            mFromDate = FromDate;
            m_BidResult = iBidResult;
            if (Preload)
                Load(UnitList);
        }

        /// <summary>
        /// Keeps the first item for each MonthOffSet in current order. After a load the rows are
        /// sorted by offset then unit, so offsets 5, 5, 6 with units 2, 3, 2 keep the first and
        /// third rows.
        /// </summary>
        public void FilterDuplicateMonths()
        {
            ArrayList tempItems = new ArrayList();
            foreach (MonthlyTotal mt in m_Items)
            {
                // Set when an item with the same offset has already been kept.
                bool addMe = false;
                foreach (MonthlyTotal t in tempItems)
                {
                    if (mt.MonthOffSet == t.MonthOffSet)
                    {
                        addMe = true;
                        break;
                    }
                }
                if (addMe)
                    continue;
                tempItems.Add(mt);
            }
            m_Items.Clear();
            // The filtered list replaces m_Items; each item is compared with all kept items, so
            // the cost grows with the square of the count.
            m_Items = tempItems;   
        }


        /// <summary>
        /// Same scan keyed by UnitID; with the load order this keeps each unit's row with the
        /// smallest month offset.
        /// </summary>
        public void FilterDuplicateUnits()
        {
            //REMOVE DUPLICATE VALUE
            ArrayList tempItems = new ArrayList();
            foreach (MonthlyTotal mt in m_Items)
            {
                bool addMe = false;
                foreach (MonthlyTotal t in tempItems)
                {
                    if (mt.UnitID == t.UnitID)
                    {
                        addMe = true;
                        break;
                    }
                }
                if (addMe)
                    continue;
                tempItems.Add(mt);
            }
            m_Items.Clear();
            m_Items = tempItems;
        }

        public int LoadAccepted()
        {
            Clear();
            // Create and execute command

            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();

                SqlDataReader dr = null;

                // Dates use the invariant culture and the ISO 8601 form with a T, which CONVERT
                // reads the same under any server language; seconds are always written as 00, so
                // 15:07:45 becomes 15:07:00.
                DBCommand.CommandText = string.Format("SELECT * FROM DBO.GETSALEACCEPTEDREPORT({0},{1},CONVERT(DATETIME,'{2}'), CONVERT(DATETIME,'{3}'))order by monthoffset , unitid",
                   m_UnitID, m_BidResult, mFromDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture), mEndDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture));

                dr = DBCommand.ExecuteReader();

                while (dr.Read())
                {
                    // Columns are read by position as ID, unit ID, month name, total and offset,
                    // so the function's column order must match; a NULL in any of them throws and
                    // ends the load.
                    m_Items.Add(new MonthlyTotal((int)dr.GetSqlInt32(0), dr.GetInt32(1), dr.GetString(2), dr.GetDecimal(3), dr.GetInt32(4)));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
            return m_Items.Count;
        }

        public int LoadAccepted(string strUnitList)
        {
            Clear();
            // Create and execute command

            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();

                SqlDataReader dr = null;

                DBCommand.CommandText = string.Format("SELECT * FROM DBO.GETCUSTOMSALEACCEPTEDREPORT(@UnitList,{0},CONVERT(DATETIME,'{1}'), CONVERT(DATETIME,'{2}'))order by monthoffset , unitid",
                    m_BidResult, mFromDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture), mEndDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture));
                // The unit list is passed as a parameter, and null is sent as an empty string.
                DBCommand.Parameters.AddWithValue("@UnitList", strUnitList ?? string.Empty);

                dr = DBCommand.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new MonthlyTotal((int)dr.GetSqlInt32(0), dr.GetInt32(1), dr.GetString(2), dr.GetDecimal(3), dr.GetInt32(4)));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
            return m_Items.Count;
        }

        public int Load()
        {
            Clear();
            // Create and execute command

            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();

                SqlDataReader dr = null;

                // Same query shape as LoadAccepted, but against the submitted-sales function.
                DBCommand.CommandText = string.Format("SELECT * FROM DBO.GETSALESUBMITTEDREPORT({0},{1},CONVERT(DATETIME,'{2}'), CONVERT(DATETIME,'{3}'))order by monthoffset , unitid",
                   m_UnitID, m_BidResult, mFromDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture), mEndDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture));

                dr = DBCommand.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new MonthlyTotal((int)dr.GetSqlInt32(0), dr.GetInt32(1), dr.GetString(2), dr.GetDecimal(3), dr.GetInt32(4)));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
            return m_Items.Count;
        }

        public int Load(string strUnitList)
        {
            Clear();
            // Create and execute command

            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();
                SqlDataReader dr = null;
                DBCommand.CommandText = string.Format("SELECT * FROM DBO.GETCUSTOMSALESUBMITTEDREPORT(@UnitList,{0},CONVERT(DATETIME,'{1}'), CONVERT(DATETIME,'{2}'))order by monthoffset , unitid",
                    m_BidResult, mFromDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture), mEndDate.ToString("yyyy-MM-ddTHH:mm:00", CultureInfo.InvariantCulture));
                // As in LoadAccepted(string), a null list is sent as an empty string.
                DBCommand.Parameters.AddWithValue("@UnitList", strUnitList ?? string.Empty);
                dr = DBCommand.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new MonthlyTotal((int)dr.GetSqlInt32(0), dr.GetInt32(1), dr.GetString(2), dr.GetDecimal(3), dr.GetInt32(4)));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
            return m_Items.Count;
        }
    }
}
