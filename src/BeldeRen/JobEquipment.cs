/*
 * Represents one CDB_JOB_EQUIPMENT row. Most properties read and write a single column through the
 * base helpers, keyed by column and table name. The static lookups and the priced properties run
 * their own SQL on a new connection built from Globals.ConnectionString. The public Delete opens a
 * serializable transaction and hands its command to Delete(SqlCommand), which copies the equipment
 * items and this row to history before deleting the row. UnitPrice is the quantity-weighted total
 * of the items divided by this row's QTY, and the string properties format it with the job's
 * currency symbol.
 */
using System;
using System.Data;
using System.Data.SqlClient ;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	///  Strongly typed JobEquipment object which inherits from BaseObject.
	/// </summary>
	public class JobEquipment : BaseObject
	{
        		
		public JobEquipment(int ID, int iUserContextID) : base(ID, iUserContextID)
		{
		}

		/// <summary>
		/// Takes the name from the caller without querying, which is how JobEquipmentList.Load
		/// builds its entries.
		/// </summary>
		public JobEquipment(int ID, string Name) : base(ID, Name)
		{
		}
        
		public int JobID
		{
            get { return GetIntProperty("CDB_JOB_ID", "CDB_JOB_EQUIPMENT"); }
            set	{ UpdateField("CDB_JOB_ID", "CDB_JOB_EQUIPMENT", value); }

		}
		
		// required to get the parameter name
		public static string GetParameter(int iJobEquipmentID)
		{
	                // Returns the NAME of the CDB_PARAMETER joined through this row's
	                // CDB_PARAMETER_ID. If no row matches, ExecuteScalar gives null and ToString
	                // throws. The empty catch then leaves the empty string as the result.
	                SqlConnection mySqlConnection = new SqlConnection() ;
			mySqlConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand mySqlCommand = new SqlCommand() ;
			mySqlCommand.Connection = mySqlConnection ;
			// The connection is opened before the try, so a failure to connect reaches the caller
			// instead of producing the empty string.
			mySqlConnection.Open() ;
			string strSQL = "";

			try
			{
				mySqlCommand.CommandText = string.Format(@"SELECT    dbo.CDB_PARAMETER.NAME
                FROM dbo.CDB_PARAMETER INNER JOIN
                dbo.CDB_JOB_EQUIPMENT ON dbo.CDB_PARAMETER.CDB_PARAMETER_ID = dbo.CDB_JOB_EQUIPMENT.CDB_PARAMETER_ID
                WHERE (dbo.CDB_JOB_EQUIPMENT.CDB_JOB_EQUIPMENT_ID = {0})",iJobEquipmentID);
				strSQL = mySqlCommand.ExecuteScalar().ToString();
                
			}
			catch(Exception)
			{
			}	
			mySqlConnection.Close();
			mySqlCommand = null ;
			mySqlConnection = null ;

			return strSQL;
		}


		public static int GetJobEquipmentID(int iJobID, int iEquipmentID)
		{
	                SqlConnection mySqlConnection = new SqlConnection() ;
			mySqlConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand mySqlCommand = new SqlCommand() ;
			mySqlCommand.Connection = mySqlConnection ;
			mySqlConnection.Open() ;
			int eqID = 0;

			try
			{
				// TOP 1 picks a single id when several rows link the same job and equipment. With
				// no match ExecuteScalar returns null, and Convert.ToInt32(null) gives 0, so 0
				// means not found.
				mySqlCommand.CommandText = string.Format(@"SELECT TOP 1 CDB_JOB_EQUIPMENT_ID FROM CDB_JOB_EQUIPMENT WHERE CDB_JOB_ID = {0} AND CDB_EQUIPMENT_ID = {1}",iJobID, iEquipmentID);
                eqID = Convert.ToInt32(mySqlCommand.ExecuteScalar());
                
			}
			catch(Exception)
			{
			}	
			mySqlConnection.Close();
			mySqlCommand = null ;
			mySqlConnection = null ;

			return eqID;
		}

		public static string GetCurrencySymbol(int iJobEquipmentID)
		{
	                SqlConnection mySqlConnection = new SqlConnection() ;
			mySqlConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand mySqlCommand = new SqlCommand() ;
			mySqlCommand.Connection = mySqlConnection ;
			mySqlConnection.Open() ;
			string strSQL = "";

			try
			{
				// ISNULL around the subquery makes the outer SELECT return exactly one row,
				// holding '' when the job or currency is missing, so ToString has a value to work
				// on.
				mySqlCommand.CommandText = string.Format(@"SELECT ISNULL((SELECT CURRENCY.SYMBOL FROM CURRENCY INNER JOIN CDB_JOB ON 
                                                 CDB_JOB.CURRENCY_ID = CURRENCY.CURRENCY_ID INNER JOIN CDB_JOB_EQUIPMENT ON
                                                CDB_JOB_EQUIPMENT.CDB_JOB_ID = CDB_JOB.CDB_JOB_ID WHERE CDB_JOB_EQUIPMENT.CDB_JOB_EQUIPMENT_ID = {0}),'') AS CURRENCYSYMBOL", iJobEquipmentID);
				strSQL = mySqlCommand.ExecuteScalar().ToString();
                
			}
			catch(Exception)
			{
			}	
			mySqlConnection.Close();
			mySqlCommand = null ;
			mySqlConnection = null ;

			return strSQL;
		}

		public int EquipmentID
		{
			get { return GetIntProperty("CDB_EQUIPMENT_ID", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("CDB_EQUIPMENT_ID", "CDB_JOB_EQUIPMENT", value);}
		}

		/// <summary>
		/// Inserts a snapshot of the current row into CDB_JOB_EQUIPMENT_HISTORY through its own
		/// connection, not the caller's transaction. A failure is recorded in m_StatusMessage with
		/// the SQL text instead of being thrown.
		/// </summary>
		public void CopyToHistory()
		{
			SqlConnection mySqlConnection = new SqlConnection() ;
			mySqlConnection.ConnectionString = Globals.ConnectionString ;
			SqlCommand mySqlCommand = new SqlCommand() ;
			mySqlCommand.Connection = mySqlConnection ;
			mySqlConnection.Open() ;
			try
			{
				mySqlCommand.CommandText = string.Format("INSERT INTO CDB_JOB_EQUIPMENT_HISTORY(CDB_JOB_EQUIPMENT_ID, CDB_JOB_ID,CDB_EQUIPMENT_ID, NAME, QTY,CDB_PARAMETER_ID, PARAMETER_VALUE, UPDATE_TIME, UPDATE_BY, DESCRIPTION, INCLUDE_AS_COMPLETE) SELECT CDB_JOB_EQUIPMENT_ID, CDB_JOB_ID,CDB_EQUIPMENT_ID, NAME, QTY,CDB_PARAMETER_ID, PARAMETER_VALUE, UPDATE_TIME, UPDATE_BY, DESCRIPTION, INCLUDE_AS_COMPLETE FROM CDB_JOB_EQUIPMENT WHERE CDB_JOB_EQUIPMENT_ID = {0}", ID);

				mySqlCommand.ExecuteNonQuery() ;
			}
			catch(Exception e)
			{
				m_StatusMessage = e.Message + ": " + mySqlCommand.CommandText;
			}
			mySqlConnection.Close();
			mySqlCommand = null;
			mySqlConnection = null;
		}
		
		public decimal ExchangeRate
		{
			get 
			{ 
				// Builds a new Job on every read, so each access costs a fresh lookup.
				Job job = new Job(this.JobID, m_UserContextID) ;
				return job.ExchangeRate;
			}
		}
		
		/// <summary>
		/// Deletes the JobEquipment object 
		/// </summary>
		public bool Delete()
		{
			// Commits only when Delete(SqlCommand) returns true and rolls back when it returns
			// false. On an exception it rolls back and rethrows, wrapping the last command text as
			// the message.
			bool r = false ;
			SqlCommand cmd = new SqlCommand() ;
			
			try
			{
				SqlConnection tsConnection = new SqlConnection() ;
				tsConnection.ConnectionString = Globals.ConnectionString ;
				cmd.Connection = tsConnection ;
				tsConnection.Open() ;

				
				SqlTransaction tsTransaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable) ;
						
				cmd.Transaction = tsTransaction;
				
				r = Delete(cmd);
				
				if(r == true)
					cmd.Transaction.Commit() ;
				else
					cmd.Transaction.Rollback() ;

			}
			catch(Exception e)
			{
				cmd.Transaction.Rollback() ;
				throw new Exception(cmd.CommandText, e);
			}
			finally
			{
				cmd.Connection.Close() ;
				cmd.Dispose() ;
			}
				
			return r ;
			
		}

		/// <summary>
		/// Expects cmd to carry an open connection and a transaction. It returns false so the
		/// caller rolls back, or true after the row is deleted.
		/// </summary>
		internal bool Delete(SqlCommand cmd)
		{
			try
			{
                EquipmentItemList jel = new EquipmentItemList (true, this.ID);
                jel.CopyToHistory(this.ID);
                
                // Stops only when Remove reports failure while items remain. A false Remove with
                // Count 0 still goes on to delete the row.
                if(!jel.Remove(this.ID) && jel.Count > 0)
                    return false;

				// The row is copied to history before the DELETE, so its final values are kept.
				CopyToHistory();

				cmd.CommandText = string.Format("DELETE CDB_JOB_EQUIPMENT WHERE CDB_JOB_EQUIPMENT_ID = {0}",this.ID); 
				cmd.ExecuteNonQuery() ;
			}
			catch
			{
				// Rethrowing lets the public Delete roll back the transaction.
				throw ;
			}
			return true;
		}
		
		public string EquipmentLocation
		{
			get 
			{ 
				// Two lookups per read: CostEquipment for this EquipmentID gives a LocationID, and
				// Location resolves that to its Name.
				CostEquipment costEq = new CostEquipment(this.EquipmentID, m_UserContextID) ;
				Location location = new Location(costEq.LocationID, "") ;
				return location.Name; 
			}
		}
		
        public string Name 
		{
			get { return GetStringProperty("NAME", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("NAME", "CDB_JOB_EQUIPMENT", value);}
		}

        public string Description
		{
			get { return GetStringProperty("DESCRIPTION", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("DESCRIPTION", "CDB_JOB_EQUIPMENT", value);}
		}
        
		public decimal QTY
		{
			get { return GetDecimalProperty("QTY", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("QTY", "CDB_JOB_EQUIPMENT", value);}
		}
		
		public decimal UnitPrice
		{
			get 
			{ 
				decimal dUnitPrice = 0 ;
				SqlConnection mySqlConnection = new SqlConnection() ;
				mySqlConnection.ConnectionString = Globals.ConnectionString ;
				SqlCommand mySqlCommand = new SqlCommand() ;
				mySqlCommand.Connection = mySqlConnection ;
				mySqlConnection.Open() ;
				try
				{
                    
					// A QTY of 0 returns 0 to avoid dividing by zero. Otherwise the SQL sums
					// UNITPRICE*QTY over the items, with NULLs counted as 0, and divides by this
					// row's QTY. Example: items 2×10 and 1×30 sum to 50, and with QTY 5 the result
					// is 10. With no items SUM is NULL, so Convert.ToDecimal throws, and the catch
					// returns 0 with m_StatusMessage set.
					mySqlCommand.CommandText = string.Format(@"IF (SELECT QTY FROM CDB_JOB_EQUIPMENT WHERE  CDB_JOB_EQUIPMENT_ID = {0}) = 0
	                    SELECT 0 AS UNITPRICE
                    ELSE
	                    SELECT (SUM(ISNULL(CDB_EQUIPMENT_ITEM.UNITPRICE, 0)*ISNULL(CDB_EQUIPMENT_ITEM.QTY,0))/(SELECT QTY FROM CDB_JOB_EQUIPMENT WHERE  CDB_JOB_EQUIPMENT_ID = {0}))AS UNITPRICE FROM CDB_EQUIPMENT_ITEM WHERE CDB_JOB_EQUIPMENT_ID = {0}", this.ID);
					dUnitPrice = Convert.ToDecimal(mySqlCommand.ExecuteScalar());
				}
				catch(Exception e)
				{
					m_StatusMessage = e.Message + ": " + mySqlCommand.CommandText;
				}
				mySqlConnection.Close();
				mySqlCommand = null;
				mySqlConnection = null;
				
				return dUnitPrice;
			}
		}

		public string UnitPriceString
		{
			get
			{
				// The three format sections cover positive, negative and zero values. The symbol
				// goes before the digits, with the minus sign ahead of it: with symbol "£", 1234.5
				// gives "£1,234.50", -3 gives "-£3.00" and 0 gives "£0.00".
				return UnitPrice.ToString(string.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00", Job.GetCurrencySymbol(this.JobID)));
			}

		}

		public string TotalPriceString
		{
			get
			{
				// Multiplying by QTY undoes the division in UnitPrice, giving the item total. Each
				// call reruns the UnitPrice query.
				return (UnitPrice * QTY).ToString(string.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00", Job.GetCurrencySymbol(this.JobID)));
			}

		}

		public int ParameterID
		{
			get { return GetIntProperty("CDB_PARAMETER_ID", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("CDB_PARAMETER_ID", "CDB_JOB_EQUIPMENT", value);}
		}

		public string ParameterName
		{
			get { ItemParameter param = new ItemParameter(this.ParameterID,""); return param.Name;}
		}

		public bool IncludeAsComplete
		{
            get { return GetBoolProperty("INCLUDE_AS_COMPLETE", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("INCLUDE_AS_COMPLETE", "CDB_JOB_EQUIPMENT", value);}
		}

		public string IncludeAsCompleteString
		{
			get 
			{
                // Reads the same column as IncludeAsComplete and maps false to "No" and true to
                // "Yes".
                if(GetBoolProperty("INCLUDE_AS_COMPLETE", "CDB_JOB_EQUIPMENT") == false)
					return "No";
				else
					return "Yes";
			}
		}

		public decimal ParameterValue
		{
            get { return GetDecimalProperty("PARAMETER_VALUE", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("PARAMETER_VALUE", "CDB_JOB_EQUIPMENT", value);}
		}

		public DateTime UpdateTime
		{
            get { return GetDateProperty("UPDATE_TIME", "CDB_JOB_EQUIPMENT");}
			set { UpdateField("UPDATE_TIME", "CDB_JOB_EQUIPMENT", value);}
		}

		public string UpdateTimeString
		{
			get
			{
				// Day, abbreviated month, four-digit year and 24-hour time. The month name follows
				// the current culture.
				return UpdateTime.ToString("dd MMM yyyy HH:mm");
			}

		}

		public int UpdateBy
		{
            get { return GetIntProperty("UPDATE_BY", "CDB_JOB_EQUIPMENT"); }
            set { UpdateField("UPDATE_BY", "CDB_JOB_EQUIPMENT", value); }
		}
	}

}
