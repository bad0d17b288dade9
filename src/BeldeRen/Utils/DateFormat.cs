/*
 * Formats a DateTime as text in two fixed layouts: a compact digits-only form, and a form with the
 * day, an abbreviated English month and the year. The second layout gets its month name from a
 * private lookup.
 */
using System;
using System.Diagnostics;

namespace BeldeRen.Utils
{
	/// <summary>
	/// Utility class for date formatting
	/// </summary>
	public class DateFormat
	{
		#region Static methods
		public static string ToStringYYYYMMDD(DateTime date)
		{
			string strDateString = "";
			
			try
			{
				// Month and day are zero-padded by hand to two digits, so month 3 and day 12 give
				// "03" and "12". The year is written without padding.
				strDateString = string.Format("{0}{1}{2}",
					date.Year,
					date.Month>9?date.Month.ToString():"0" + date.Month.ToString(),
					date.Day>9?date.Day.ToString():"0" + date.Day.ToString()
				);
			}
			catch (Exception exp)
			{         
				System.Diagnostics.Debug.WriteLine(exp.Message);
				strDateString = "19000101";
			}
			return strDateString;
		}

		public static string ToStringDDMMMYYYY(DateTime date)
		{
			string strDateString = "";
			
			try
			{
				// The month name is cut to three letters and upper-cased, so day 5 of month 9
				// gives "05 SEP " followed by the year.
				strDateString = (date.Day>9?date.Day.ToString():"0" + date.Day.ToString()) + " " + getMonth(date.Month).Substring(0,3).ToUpper() + " " + date.Year.ToString();
			}
			catch (Exception exp)
			{         
				strDateString = exp.Message;
				System.Diagnostics.Debug.WriteLine(exp.Message);
			}
			return strDateString;
		}

		private static string getMonth(int value)
		{
			string month = "";

			// Values outside 1 to 12 match no case and return an empty string. DateTime.Month
			// always falls in that range.
			switch(value.ToString())
			{
				case "1":
					month = "January";
					break;
				case "2":
					month = "Febuary";
					break;
				case "3":
					month = "March";
					break;
				case "4":
					month = "April";
					break;
				case "5":
					month = "May";
					break;
				case "6":
					month = "June";
					break;
				case "7":
					month = "July";
					break;
				case "8":
					month = "August";
					break;
				case "9":
					month = "September";
					break;
				case "10":
					month = "October";
					break;
				case "11":
					month = "November";
					break;
				case "12":
					month = "December";
					break;
			}
			return month;
		}
		#endregion
	}
}
