/*
 * Maps one CDB_EQUIPMENT_ITEM row onto properties. Each getter reads a column through the base
 * class helpers, and each setter writes it back with UpdateField. The price properties are
 * computed from QTY and UnitPrice, and their strings use the currency symbol found through
 * JobEquipmentID. CopyToHistory opens its own connection and inserts this row, selected by ID,
 * into CDB_EQUIPMENT_ITEM_HISTORY.
 */
using System;
using System.Data.SqlClient;
using System.Web;

using BeldeRen.BaseClasses ;
using BeldeRen.Utils ;

namespace BeldeRen
{
	/// <summary>
    /// An equipment line item of a job.
	/// </summary>
	public class EquipmentItem:BaseObject
	{
        public EquipmentItem (int ID, int iUserContextID):base(ID,iUserContextID)
        {
            
        }

        /// <summary>
        /// EquipmentItemList.Load builds each item through this constructor with an empty name.
        /// </summary>
        public EquipmentItem(int ID, string Name):base (ID,Name)
        {
        }


        //---------------------------------------------------------------------
        public string Name
        {
            // The column and table are passed as plain strings, so each pair must match the
            // database schema exactly or the call fails at run time.
            get{return GetStringProperty("NAME","CDB_EQUIPMENT_ITEM");}
            set{UpdateField ("NAME","CDB_EQUIPMENT_ITEM",value);}
        }

        //---------------------------------------------------------------------
        public string Description 
        { 
            get{return GetStringProperty("DESCRIPTION","CDB_EQUIPMENT_ITEM");} 
            set{UpdateField ("DESCRIPTION","CDB_EQUIPMENT_ITEM",value);}
        }

        //---------------------------------------------------------------------
        public int  JobEquipmentID
        {
            // Price strings use this id to look up the currency symbol.
            get{return GetIntProperty("CDB_JOB_EQUIPMENT_ID", "CDB_EQUIPMENT_ITEM");} 
            set {UpdateField("CDB_JOB_EQUIPMENT_ID","CDB_EQUIPMENT_ITEM",value);}
        }

        //---------------------------------------------------------------------
        public void CopyToHistory()
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            // Open sits outside the try, so a connection failure reaches the caller, while a
            // failed insert is only recorded.
            myConnection.Open();
            try
            {
                // Copies only this item and leaves DESCRIPTION out, unlike the list copy. Errors
                // go to m_StatusMessage instead of being thrown.
                myCommand.CommandText = String.Format("INSERT INTO CDB_EQUIPMENT_ITEM_HISTORY(CDB_EQUIPMENT_ITEM_ID, CDB_JOB_EQUIPMENT_ID, QTY,UNITPRICE, UPDATE_TIME, UPDATE_BY) SELECT CDB_EQUIPMENT_ITEM_ID, CDB_JOB_EQUIPMENT_ID, QTY,UNITPRICE, UPDATE_TIME, UPDATE_BY FROM CDB_EQUIPMENT_ITEM WHERE CDB_EQUIPMENT_ITEM_ID = {0}",ID);
                // UPDATE_TIME and UPDATE_BY are copied as they stand in the row, so the history
                // entry carries the last write's stamp, not the time of the copy. If no row has
                // this ID, nothing is inserted and no message is set.
                myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The message joins the exception text and the SQL that failed, so the status
                // shows which statement went wrong.
                m_StatusMessage = ex.Message + ": " + myCommand.CommandText;
            }

            // The catch swallows every exception, so this close is reached whenever Open
            // succeeded.
            myConnection.Close();
            myCommand = null;
            myConnection = null;
        }

        //---------------------------------------------------------------------
        public decimal QTY
        {
            // ExtendedPrice is QTY times UnitPrice, rounded to 2 places with Math.Round's default
            // to-even rule. For example, 3 x 1.235 = 3.705 gives 3.70.
            get{return GetDecimalProperty("QTY","CDB_EQUIPMENT_ITEM");}
            // ExtendedPrice has no column of its own and is recomputed from the QTY and UnitPrice
            // getters on each read.
            set{UpdateField("QTY","CDB_EQUIPMENT_ITEM",value);}
        }

        //---------------------------------------------------------------------
        public decimal UnitPrice
        {
            // UnitPriceString and ExtendedPriceString put the job's currency symbol before the
            // digits. With "$", 1234.5 gives "$1,234.50", -2 gives "-$2.00" and zero gives
            // "$0.00".
            get{return GetDecimalProperty("UNITPRICE", "CDB_EQUIPMENT_ITEM");}
            set{UpdateField("UNITPRICE","CDB_EQUIPMENT_ITEM",value);}
        }

        //---------------------------------------------------------------------
        public decimal ExtendedPrice {get{return Math.Round((QTY*UnitPrice),2);}}

        //---------------------------------------------------------------------
        public string ExtendedPriceString {get{return ExtendedPrice.ToString(String.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00",JobEquipment.GetCurrencySymbol(JobEquipmentID)));}}

        //---------------------------------------------------------------------
        public string UnitPriceString {get{return UnitPrice.ToString(String.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00", JobEquipment.GetCurrencySymbol(JobEquipmentID)));}}

        //---------------------------------------------------------------------
        public DateTime UpdateTime
        {
            get{return GetDateProperty("UPDATE_TIME", "CDB_EQUIPMENT_ITEM");}
            set{UpdateField("UPDATE_TIME", "CDB_EQUIPMENT_ITEM",value);}
        }
		/// <summary>
		/// Adds no formatting of its own. The text comes from DateFormat applied to UpdateTime.
		/// </summary>
		public string UpdateTimeString
		{
			get {return DateFormat.ToStringDDMMMYYYY(UpdateTime);}
		}

        //---------------------------------------------------------------------
        public int  UpdateBy
        {
            get{return GetIntProperty("UPDATE_BY", "CDB_EQUIPMENT_ITEM");}
            set{UpdateField("UPDATE_BY", "CDB_EQUIPMENT_ITEM",value);}
        }
	}
}
