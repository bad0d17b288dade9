/*
 * Holds one row of a monthly sales report: a unit ID, a month label, a decimal total and a month
 * offset, all fixed at construction. UnitName and MonthYear are computed on each read, the first
 * by building a BusinessUnit and the second by asking SQL Server to turn the offset into a date.
 */
using System;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Summary description for MonthlyTotal.
	/// </summary>
	public class MonthlyTotal:BaseObject
	{
        private int mUnitID;
        private int mMonthOffSet;
        private string mMonthName = string.Empty;
        private decimal mTotal;
        public MonthlyTotal(int iID, int UnitID, string MonthName, decimal Total, int MonthOffSet)
            : base(iID, "")
		{
            mUnitID = UnitID;
            mTotal = Total;
            mMonthName = MonthName;  
            mMonthOffSet=MonthOffSet;
		}

        public int UnitID { get { return mUnitID; } }
        public string UnitName { get { BusinessUnit bu = new BusinessUnit(UnitID, ""); return bu.Name; } }
        public string MonthName { get { return mMonthName; } }
        public decimal Total { get { return mTotal; } }
        public int MonthOffSet { get { return mMonthOffSet; } }
        
        public string MonthYear
        {
            get
            {
                DateTime dt = DateTime.MinValue;
                SqlCommand DBCommand = new SqlCommand();
                try
                {

                    DBCommand.Connection = new SqlConnection();
                    DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                    DBCommand.Connection.Open();
                    // DATEADD from day zero counts whole months from SQL Server's base date, so
                    // offset 0 gives January of the base year and offset 13 gives February of the
                    // following year.
                    DBCommand.CommandText = string.Format("SELECT DATEADD(MONTH, {0} , 0) ", MonthOffSet);
                    dt = Convert.ToDateTime(DBCommand.ExecuteScalar());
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
                // MinValue here means the query failed; the month abbreviation follows the current
                // culture.
                if (dt != DateTime.MinValue)
                    return dt.ToString("MMM yyyy");                
                else
                    return "-";
            }
        }
	}
}
