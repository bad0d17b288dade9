/*
 * Currency rows from the CURRENCY table are loaded into the base collection's m_Items list by
 * several Load methods, each of which clears the list, opens a new SqlConnection from
 * Globals.ConnectionString, reads rows and returns how many items it holds. Static helpers read
 * the currency flagged DEFAULT (its ID, its symbol and format strings built from it) and manage
 * the per-project links and exchange rates in PROJECT_CURRENCY, including recomputing response
 * prices when a rate changes. Currency wraps one row and reads or writes its columns through
 * BaseObject helpers keyed by column and table name. Constructing a CurrencyList runs Load at
 * once. Exceptions inside the try blocks are caught: loaders trace them and keep what was read,
 * and the other methods fall back to a default value or set m_StatusMessage.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;

using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{	
	/// <summary>	
	/// Summary description for Currency.	
	/// </summary>	
	public class CurrencyList : BaseCollection
	{
		/// <summary>
		/// Currency
		/// </summary>
		/// <param name="index"></param>
		/// <returns>Currency</returns>
		public new Currency this[int index]  
		{
			get  
			{
				// The base collection's items are not typed as Currency, so each access casts back
				// to Currency.
				return (Currency)(m_Items[index]);
			}
		}
	
		/// <summary>
		/// Currency ItemByID
		/// </summary>
		/// <param name="Name"></param>
		/// <returns>Currency</returns>
		public new Currency ItemByID(String Name)
		{
			// Lookup by name is done by BaseCollection and the result is cast to Currency.
			return (Currency)base.ItemByID(Name);
		}

		/// <summary>
		/// Currency ItemByID
		/// </summary>
		/// <param name="ID"></param>
		/// <returns>Currency</returns>
		public new Currency ItemByID(Int32 ID)
		{
			// Lookup by numeric ID is done by BaseCollection and the result is cast to Currency.
			return (Currency)base.ItemByID(ID);
		}

		/// <summary>
		/// Currency
		/// </summary>
		public CurrencyList() : base()
		{
			// Every new list queries the database and starts out holding all currencies, so Add
			// appends to that full set.
			Load();
		}

		/// <summary>
		/// Remove additional currency if is not used in a project
		/// </summary>
		/// <param name="iProjectID">Project ID</param>
		/// <param name="iCurrencyID">Currency ID</param>
		/// <returns>bool value</returns>
		public static bool RemoveAdditionalCurrency(int iProjectID, int iCurrencyID)
		{
			// The connection is opened before the try block, so a failure to open is not caught
			// here.
			SqlConnection objConn = new SqlConnection();
			objConn.ConnectionString = Globals.ConnectionString;

			SqlCommand objCommand = new SqlCommand();
			objCommand.Connection = objConn;
			objConn.Open();

			bool bRemoved = false;

			try
			{
				// Counts the project's responses in this currency that carry a positive price.
				// ISNULL(PRICE, 0) > 0 leaves NULL and zero prices out, so unpriced responses do
				// not block removal.
				objCommand.CommandText = string.Format(@"SELECT COUNT(RESPONSE.RESPONSE_ID) FROM RESPONSE INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE RESPONSE.CURRENCY_ID = {0} AND HEADING.PROJECT_ID = {1} AND ISNULL(RESPONSE.PRICE, 0) > 0", iCurrencyID, iProjectID);
				// Convert.ToBoolean turns the count into true for any non-zero value. For example,
				// a count of 3 gives true and bRemoved false, so nothing is deleted; a count of 0
				// gives bRemoved true.
				bRemoved = !Convert.ToBoolean(objCommand.ExecuteScalar());
				if (bRemoved)
				{
					// Only the project-to-currency link is deleted. The CURRENCY row itself stays.
					objCommand.CommandText = string.Format("DELETE FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0} AND CURRENCY_ID = {1}", iProjectID, iCurrencyID);
					objCommand.ExecuteNonQuery();
				}
			}
			catch (System.Exception){}

			objConn.Close();
			objCommand = null;

			// True means the link delete was issued because no priced response used the currency.
			return bRemoved;
		}

		/// <summary>
		/// LoadAdditionalCurrencies
		/// </summary>
		/// <param name="iBaseCurrency">iBaseCurrency</param>
		/// <returns>int retVal</returns>
		public int LoadAdditionalCurrencies(int iBaseCurrency)
		{
			// Clearing first means the list holds only this query's result, not rows from the
			// constructor's Load.
			this.Clear();

			SqlCommand objCommand = new SqlCommand();

			try
			{
				objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				objCommand.Connection.Open();

				// Selects every currency except the base one. TOP 100 PERCENT returns all matching
				// rows.
				objCommand.CommandText = String.Format("SELECT TOP 100 PERCENT CURRENCY_ID, NAME FROM CURRENCY WHERE CURRENCY_ID <> {0}",iBaseCurrency);
				SqlDataReader objResult = objCommand.ExecuteReader();

				while (objResult.Read())
				{
					// The ID is read as SqlInt32 and cast to int, and the name comes from the
					// second column.
					m_Items.Add(new Currency((int)objResult.GetSqlInt32(0), objResult.GetString(1)));
				}
				objResult.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				// The connection is closed in finally. After a read error, the items added before
				// the failure remain in the list.
				objCommand.Connection.Close();
				objCommand = null;
			}

			// The returned count equals the number of rows read, because the list was cleared at
			// the start.
			return m_Items.Count;
		}

		/// <summary>
		/// LoadSupportedCurrencies
		/// </summary>
		/// <param name="iProjectID">iProjectID</param>
		/// <returns>int retVal</returns>
		public int LoadSupportedCurrencies(int iProjectID)
		{
			// Replaces the list's contents with this project's currencies.
			this.Clear();

			SqlCommand objCommand = new SqlCommand();

			try
			{
				objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				objCommand.Connection.Open();

				// Keeps only currencies that have a PROJECT_CURRENCY row for the project.
				objCommand.CommandText = String.Format(@"SELECT TOP 100 PERCENT CURRENCY_ID, NAME FROM CURRENCY WHERE CURRENCY_ID IN (SELECT CURRENCY_ID FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0})",iProjectID);
				SqlDataReader objResult = objCommand.ExecuteReader();

				while (objResult.Read())
				{
					m_Items.Add(new Currency((int)objResult.GetSqlInt32(0), objResult.GetString(1)));
				}
				objResult.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objCommand.Connection.Close();
				objCommand = null;
			}

			return m_Items.Count;
		}

		/// <summary>
		/// Collects the distinct currencies a vendor used in responses under one document's
		/// headings.
		/// </summary>
		public int LoadVendorDocumentCurrencies(int iDocumentID, int iVendorID)
		{
			this.Clear();

			SqlCommand objCommand = new SqlCommand();

			try
			{
				objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				objCommand.Connection.Open();

				// GETSUBHEADINGS supplies the heading set for the document, and only responses
				// with a positive LOCAL_PRICE count.
				objCommand.CommandText = String.Format(@"SELECT DISTINCT R.CURRENCY_ID FROM RESPONSE R INNER JOIN GETSUBHEADINGS({0}) H 
                                                    ON R.HEADING_ID = H.HEADING_ID WHERE R.VENDOR_ID = {1} AND ISNULL(R.LOCAL_PRICE , 0) > 0", iDocumentID, iVendorID);
				SqlDataReader objResult = objCommand.ExecuteReader();

				while (objResult.Read())
				{
					// Only IDs are selected, so each Currency is constructed with an empty name.
					m_Items.Add(new Currency((int)objResult.GetSqlInt32(0), ""));
				}
				objResult.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objCommand.Connection.Close();
				objCommand = null;
			}

			return m_Items.Count;
		}

		/// <summary>
		/// Collects the currencies a vendor answered in within a project, other than the project's
		/// own currency.
		/// </summary>
		public int LoadVendorInputCurrencies(int iProjectID, int iVendorID)
		{
			this.Clear();

			SqlCommand objCommand = new SqlCommand();

			try
			{
				objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				objCommand.Connection.Open();

				// The join on PROJECT lets each response's currency be compared with the project's
				// CURRENCY_ID, and that currency is excluded.
				objCommand.CommandText = String.Format(@"SELECT DISTINCT R.CURRENCY_ID
                FROM PROJECT P INNER JOIN RESPONSE R
                ON P.PROJECT_ID = R.PROJECT_ID  
                WHERE P.PROJECT_ID = {0} AND R.VENDOR_ID = {1} 
                AND R.CURRENCY_ID <> P.CURRENCY_ID" , iProjectID, iVendorID);
				SqlDataReader objResult = objCommand.ExecuteReader();

				while (objResult.Read())
				{
					// Only the ID column is read, so the name passed in is empty.
					m_Items.Add(new Currency((int)objResult.GetSqlInt32(0), ""));
				}
				objResult.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objCommand.Connection.Close();
				objCommand = null;
			}

			return m_Items.Count;
		}


		/// <summary>
		/// Load
		/// </summary>
		/// <returns>int retVal</returns>
		public int Load()
		{
			// Reloads the full currency table, replacing whatever an earlier Load call left in the
			// list.
			this.Clear();

			SqlCommand objCommand = new SqlCommand();

			try
			{
				objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				objCommand.Connection.Open();

				objCommand.CommandText = "SELECT TOP 100 PERCENT CURRENCY_ID, NAME FROM CURRENCY";
				SqlDataReader objResult = objCommand.ExecuteReader();

				while (objResult.Read())
				{
					m_Items.Add(new Currency((int)objResult.GetSqlInt32(0), objResult.GetString(1)));
				}
				objResult.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objCommand.Connection.Close();
				objCommand = null;
			}

			return m_Items.Count;
		}

		/// <summary>	
		/// Static GetDefaultCurrencyID method
		/// </summary>
		/// <returns>int retVal</returns>
		public static int GetDefaultCurrencyID()
		{
			// The value 1 is kept only if the query throws. If no row is flagged DEFAULT,
			// ExecuteScalar returns null and Convert.ToInt32(null) gives 0.
			int iRetVal = 1;

            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try 
			{
				// TOP 1 picks one row when several are flagged DEFAULT.
				objCommand.CommandText = "SELECT TOP 1 CURRENCY_ID FROM CURRENCY WHERE [DEFAULT] = 1";
				iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objConn.Close();
				objCommand = null;
				objConn = null;
			}

			return iRetVal;
		}	

		/// <summary>
		/// GetDefaultCurrencySymbol static method
		/// </summary>
		/// <returns>string retVal</returns>
		public static string GetDefaultCurrencySymbol()
		{
			// The result stays empty when there is no default row: ExecuteScalar returns null, the
			// ToString call throws, and the catch keeps "".
			string sRetVal = "";

            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try 
			{
				objCommand.CommandText = "SELECT SYMBOL FROM CURRENCY WHERE [DEFAULT] = 1";
				sRetVal = objCommand.ExecuteScalar().ToString();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objConn.Close();
				objCommand = null;
				objConn = null;
			}

			return sRetVal;
		}	

		/// <summary>
		/// GetDefaultCurrencyFormat static method
		/// </summary>
		/// <returns>string retVal</returns>
		public static string GetDefaultCurrencyFormat()
		{
			// "C" is the standard .NET currency format, and it is returned if the symbol cannot be
			// read.
			string sRetVal = "C";

            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try 
			{
				objCommand.CommandText = "SELECT SYMBOL FROM CURRENCY WHERE [DEFAULT] = 1";
				// Builds a three-section custom numeric format (positive; negative; zero) with the
				// symbol as a literal prefix. With "$", 1234.5 gives "$1,234.50", -3 gives
				// "-$3.00" and 0 gives "$0.00".
				sRetVal = String.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00",objCommand.ExecuteScalar().ToString());
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objConn.Close();
				objCommand = null;
				objConn = null;
			}

			return sRetVal;
		}	

		/// <summary>
		/// GetDefaultCurrencyFormatNoPoint static method
		/// </summary>
		/// <returns>string retVal</returns>
		public static string GetDefaultCurrencyFormatNoPoint()
		{
			string sRetVal = "C";

            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try 
			{
				objCommand.CommandText = "SELECT SYMBOL FROM CURRENCY WHERE [DEFAULT] = 1";
				// This is the same format as GetDefaultCurrencyFormat but without decimals. With
				// "$", 1234.4 gives "$1,234".
				sRetVal = String.Format("{0}#,##0;-{0}#,##0;{0}0",objCommand.ExecuteScalar().ToString());
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objConn.Close();
				objCommand = null;
				objConn = null;
			}

			return sRetVal;
		}	

		/// <summary>
		/// Add method
		/// </summary>
		/// <returns>Currency retVal</returns>
		public Currency Add()
		{
            // Inserts a placeholder currency and appends it to this list.
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try
			{
                // The localized "Currency.New" text has its single quotes doubled to fit the SQL
                // string literal. The symbol starts as '$', and SCOPE_IDENTITY in the same batch
                // returns the new key.
                objCommand.CommandText = "INSERT INTO CURRENCY (NAME,SYMBOL) VALUES('" + Globals.GetBasePageString("Currency.New").Replace("'", "''") + "', '$'); SELECT SCOPE_IDENTITY() AS MAXVAL";
                // The new row's ID is the identity generated by this insert.
                int iID = Convert.ToInt32(objCommand.ExecuteScalar().ToString());
                // The in-memory item uses the unescaped resource text as its name.
                m_Items.Add(new Currency(iID, Globals.GetBasePageString("Currency.New")));
			}
			catch (Exception e)
			{
				// On failure, the error and the SQL text are kept in m_StatusMessage and null is
				// returned, and nothing is added.
				m_StatusMessage = e.Message + ": " + objCommand.CommandText;
				objConn.Close();
				return null;
			}

			objConn.Close();
			objConn = null;
			objCommand = null;
		
			// Returns null when the insert failed. The list may already hold currencies from Load,
			// so the new currency is the last item.
			if (m_Items.Count > 0)
			{
				return (Currency)m_Items[m_Items.Count - 1];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// isRemoveable method
		/// </summary>
		/// <param name="iID">int iID</param>
		/// <returns>bool value</returns>
		public bool isRemoveable(int iID)
		{
			// Starts at -1 so that a failed project count makes the final comparison false.
			Int32 iRetVal = -1;

            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try
			{
				objCommand.CommandText = "SELECT COUNT(CURRENCY_ID) FROM CURRENCY";
				Int32 iCnt = Convert.ToInt32(objCommand.ExecuteScalar());

				// When exactly one currency exists, it cannot be removed, and the method returns
				// false before the project check.
				if (iCnt == 1)
				{
					objConn.Close();
					return false;
				}

				// Counts projects that use this currency as their own. The currency is removable
				// only when that count is 0; for example, 2 projects give false.
				objCommand.CommandText = "SELECT COUNT(CURRENCY_ID) FROM PROJECT WHERE CURRENCY_ID = " + iID.ToString();
				iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
			}
			catch (Exception e)
			{
				m_StatusMessage = e.Message + " " + objCommand.CommandText;
			}

			objConn.Close();
			objConn = null;
			objCommand = null;

			return iRetVal == 0;
		}

		/// <summary>
		/// Remove method
		/// </summary>
		/// <param name="iID">int iID</param>
		public void Remove(int iID)
		{
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try
			{
				// Deletes the currency row by ID. The row count is checked to see whether it
				// existed.
				objCommand.CommandText = "DELETE FROM CURRENCY WHERE(CURRENCY_ID = " + iID.ToString() + ")";
				int iResult = objCommand.ExecuteNonQuery();
				if (iResult == 1)
				{
					// After a successful delete the cached list is emptied, so the caller must
					// call Load again to see the remaining currencies.
					this.Clear();
				}
				else
				{
                    // When no row was deleted, the message is built from the BasePage resource key
                    // "AttchmentGroupNotRemove" plus the ID.
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID.ToString();
				}
			}
			catch (Exception e)
			{
				m_StatusMessage = e.Message + ": " + objCommand.CommandText;
			}

			objConn.Close();
			objConn = null;
			objCommand = null;
		}
	}

	/// <summary>
	/// Currency	
	/// </summary>	
	public class Currency : BaseClasses.BaseObject
	{
		# region Methods
		
		/// <summary>
		/// Currency constructor
		/// </summary>
		/// <param name="iID">iID</param>
		/// <param name="name">name</param>
		public Currency(int iID, string name) : base(iID, name)
		{
		}
		#endregion 

		#region Accessors

		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			// Reads and writes go through the BaseObject helpers against the NAME column of
			// CURRENCY.
			get {return GetStringProperty("NAME", "CURRENCY");}
			set {UpdateField("NAME", "CURRENCY", value);}
		}

		/// <summary>
		/// Returns the stored rate for this currency in the project. The value 1 is kept only if
		/// the query throws. A missing row gives Convert.ToDecimal(null) = 0, unlike the static
		/// overload, which turns 0 into 1.
		/// </summary>
		public decimal GetProjectExchangeRate(int iProjectID)
		{
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			decimal dRetVal = 1;
			try
			{
				objCommand.CommandText = String.Format("SELECT EXCHANGERATE FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0} AND CURRENCY_ID = {1}", iProjectID, this.ID);
				dRetVal = Convert.ToDecimal(objCommand.ExecuteScalar());
			}
			catch (Exception e)
			{
				m_StatusMessage = e.Message + ": " + objCommand.CommandText;
			}

			objConn.Close();
			objCommand = null;
		
			return dRetVal;
		}
		
		/// <summary>
		/// A missing row makes ExecuteScalar return null. The ToString call then throws, and the
		/// catch keeps the empty string.
		/// </summary>
		public static string GetName(int iCurrencyID)
		{
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			string sRetVal = "";
			try
			{
				objCommand.CommandText = String.Format("SELECT NAME FROM CURRENCY WHERE CURRENCY_ID = {0}", iCurrencyID);
				sRetVal = objCommand.ExecuteScalar().ToString();
			}
			catch (Exception){}

			objConn.Close();
			objCommand = null;

			return sRetVal;
		}

		public static string GetSymbol(int iCurrencyID)
		{
            // ID 0 returns an empty symbol without opening a connection.
            if (iCurrencyID == 0)
                return "";

            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			string sRetVal = "";
			try
			{
				// An unknown ID returns "", because the null scalar's ToString call is caught.
				objCommand.CommandText = String.Format("SELECT SYMBOL FROM CURRENCY WHERE CURRENCY_ID = {0}", iCurrencyID);
                sRetVal = objCommand.ExecuteScalar().ToString();
			}
			catch (Exception){}

			objConn.Close();
			objCommand = null;

			return sRetVal;
		}

		/// <summary>
		/// Both a missing row and a stored 0 give 1. For example, with no PROJECT_CURRENCY row,
		/// ExecuteScalar returns null, Convert gives 0, and the check sets 1.
		/// </summary>
		public static decimal GetProjectExchangeRate(int iProjectID, int iCurrencyID)
		{
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			decimal dRetVal = 1;
			try
			{
				objCommand.CommandText = String.Format("SELECT EXCHANGERATE FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0} AND CURRENCY_ID = {1}", iProjectID, iCurrencyID);
				dRetVal = Convert.ToDecimal(objCommand.ExecuteScalar());
				if (dRetVal == 0)
					dRetVal = 1;
			}
			catch (Exception){}

			objConn.Close();
			objCommand = null;
		
			return dRetVal;
		}

		/// <summary>
		/// When no link row exists, it inserts one, with a non-positive rate replaced by 1. When a
		/// row exists and the value is positive, it updates the rate and reprices responses. When a
		/// row exists and the value is zero or negative, nothing changes.
		/// </summary>
		public static void SetProjectExchangeRate(int iProjectID, int iCurrencyID, decimal value, int iUserContextID)
		{
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try
			{
				objCommand.CommandText = String.Format("SELECT COUNT(*) FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0} AND CURRENCY_ID = {1}", iProjectID, iCurrencyID);
				int iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
				
				if (iRetVal == 0)
				{
					if (value <= 0)
						value = 1;
					// InvariantCulture makes the decimal print with '.' whatever the server
					// culture is. Globals.SqlTimeZoneOffset is spliced in as SQL expression text
					// for UPDATE_TIME.
					objCommand.CommandText = string.Format(CultureInfo.InvariantCulture, @"INSERT INTO PROJECT_CURRENCY (PROJECT_ID, CURRENCY_ID, EXCHANGERATE, UPDATE_TIME, UPDATED_BY) VALUES({0}, {1}, {2}," + Globals.SqlTimeZoneOffset + ", {3})", iProjectID, iCurrencyID, value, iUserContextID);
					objCommand.ExecuteNonQuery();
				}
				else if(value > 0)
				{
					// The rate is stored first, and then the dependent response prices are
					// recomputed with the same value.
					objCommand.CommandText = String.Format(CultureInfo.InvariantCulture, @"UPDATE PROJECT_CURRENCY SET EXCHANGERATE = {0}, UPDATED_BY = {1}, UPDATE_TIME = " + Globals.SqlTimeZoneOffset + " WHERE PROJECT_ID = {2} AND CURRENCY_ID = {3}", value, iUserContextID, iProjectID, iCurrencyID);
					objCommand.ExecuteNonQuery();
					// For priced responses in this currency under the project's headings, PRICE
					// becomes LOCAL_PRICE × rate + LOCAL_COMPONENT_COST, with NULLs read as 0. For
					// example, local 100, rate 1.5 and component 20 give 170.
					objCommand.CommandText = String.Format(CultureInfo.InvariantCulture, @"UPDATE RESPONSE SET PRICE = ((ISNULL(LOCAL_PRICE,0) * {0}) + ISNULL(LOCAL_COMPONENT_COST, 0)) WHERE RESPONSE_ID IN (SELECT RESPONSE.RESPONSE_ID FROM RESPONSE INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE RESPONSE.CURRENCY_ID = {1} AND HEADING.PROJECT_ID = {2} AND ISNULL(RESPONSE.PRICE, 0) > 0)", value, iCurrencyID, iProjectID);
					objCommand.ExecuteNonQuery();
				}
			}
			catch (Exception){}
			
			objConn.Close();
			objCommand = null;
		}

		/// <summary>
		/// GetIsAdditionalCurrency reeturn boolean value which is TRUE if the currency is an additional currency
		/// </summary>
		/// <param name="iProjectID">int iProjectID</param>
		/// <param name="iCurrencyID">int iCurrencyID</param>
		/// <returns>bool value</returns>
		public static bool GetIsAdditionalCurrency(int iProjectID, int iCurrencyID)
		{
            // Returns true when a PROJECT_CURRENCY row links the project and the currency. Any
            // count above 0 converts to true.
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			bool bRetVal = false;
			try
			{
				objCommand.CommandText = String.Format("SELECT COUNT(*) FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0} AND CURRENCY_ID = {1}", iProjectID, iCurrencyID);
				bRetVal = Convert.ToBoolean(objCommand.ExecuteScalar());
			}
			catch (Exception){}

			objConn.Close();
			objCommand = null;
		
			return bRetVal;
		}

		/// <summary>
		/// isNull
		/// </summary>
		/// <returns>bool value</returns>
		public bool isNull
		{
			// Each read opens its own connection. The result is true when no CURRENCY row has this
			// ID, and also when the count query throws, because the count stays 0.
			get 
			{
                SqlConnection objConn = new SqlConnection();
                objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

                SqlCommand objCommand = new SqlCommand();
                objCommand.Connection = objConn;
                objConn.Open();

				int iRetVal = 0;
				try
				{
					objCommand.CommandText = "SELECT COUNT(CURRENCY_ID) FROM CURRENCY WHERE CURRENCY_ID = " + this.ID;
                    iRetVal = Convert.ToInt32(objCommand.ExecuteScalar());
				}
				catch (Exception e)
				{
					m_StatusMessage = e.Message + ": " + objCommand.CommandText;
				}
			
				objConn.Close();
				objCommand = null;
					
				return iRetVal == 0;
			}
		}

		public string Symbol
		{
			// The symbol is read from and written to the SYMBOL column of this currency's row.
			get {return GetStringProperty("SYMBOL", "CURRENCY");}
			set {UpdateField("SYMBOL", "CURRENCY", value);}
		}

		public decimal ExchangeRate
		{
			// XRATE is a column on the CURRENCY row itself, separate from the per-project
			// EXCHANGERATE in PROJECT_CURRENCY.
			get {return GetDecimalProperty("XRATE", "CURRENCY");}
			set {UpdateField("XRATE", "CURRENCY", value);}
		}

		public string CurrencyFormat
		{
			// Each read calls GetSymbol, which runs a query. Unlike the default format, a space
			// follows the symbol and the minus comes after it. With "$", -3 gives "$-3.00".
			get {return String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00",GetSymbol(this.ID));}
		}

		/// <summary>
		/// IsDefault
		/// </summary>
		public bool IsDefault
		{
			// The DEFAULT column is read as a bool and written back as 1 or 0.
			get {return GetBoolProperty("DEFAULT", "CURRENCY");}
			set {UpdateField("DEFAULT", "CURRENCY", value?1:0);}
		}
		#endregion 
	}
}
