/*
 * Maps one row of the CDB_EQUIPMENT_ITEM_HISTORY table to typed properties on top of BaseObject.
 * Each getter reads a named column through the base class's typed Get...Property helpers. Each
 * setter hands the new value to UpdateField with the same column and table names, so the column
 * string in a getter and its setter must stay identical.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	/// A history record of an equipment item.
	/// </summary>
	public class EquipmentItemHistory:BaseObject
	{
		#region Constructors 
		/// <summary>
		/// Both constructors pass straight to BaseObject, one with a user context and one with a
		/// display name.
		/// </summary>
		public EquipmentItemHistory( int ID, int iUserContextID ) : base(ID, iUserContextID )
		{}
		public EquipmentItemHistory( int ID, string Name ) : base(ID, Name ) 
		{}
		#endregion
		#region Properties
		/// <summary>
		/// Links the history row to its equipment item; EquipmentItemHistoryList selects rows by
		/// this same column.
		/// </summary>
		public int EquipmentItemID
		{
			get{ return GetIntProperty("CDB_EQUIPMENT_ITEM_ID", "CDB_EQUIPMENT_ITEM_HISTORY" ); }
			set
			{
				base.UpdateField("CDB_EQUIPMENT_ITEM_ID", "CDB_EQUIPMENT_ITEM_HISTORY", value ); 
			}
		}
		public string Description
		{
			get{ return GetStringProperty("DESCRIPTION", "CDB_EQUIPMENT_ITEM_HISTORY" ); }
			set
			{
				base.UpdateField("DESCRIPTION", "CDB_EQUIPMENT_ITEM_HISTORY", value ); 
			}
		}
		
		public int JobEquipmentID
		{
			get{ return GetIntProperty("CDB_JOB_EQUIPMENT_ID", "CDB_EQUIPMENT_ITEM_HISTORY" ); }
			set
			{
				base.UpdateField("CDB_JOB_EQUIPMENT_ID", "CDB_EQUIPMENT_ITEM_HISTORY", value ); 
			}
		}
		/// <summary>
		/// Quantity and unit price are both read and written as decimals from their own columns.
		/// </summary>
		public decimal QTY
		{
			get{ return GetDecimalProperty("QTY", "CDB_EQUIPMENT_ITEM_HISTORY" ); }
			set
			{
				base.UpdateField("QTY", "CDB_EQUIPMENT_ITEM_HISTORY", value ); 
			}
		}

		public decimal UnitPrice
		{
			get{ return GetDecimalProperty("UNITPRICE", "CDB_EQUIPMENT_ITEM_HISTORY" ); }
			set
			{
				base.UpdateField("UNITPRICE", "CDB_EQUIPMENT_ITEM_HISTORY", value ); 
			}
		}
		/// <summary>
		/// UPDATE_TIME and UPDATE_BY are ordinary columns; nothing in this class fills them in by
		/// itself.
		/// </summary>
		public DateTime UpdateTime
		{
			get{ return GetDateProperty("UPDATE_TIME", "CDB_EQUIPMENT_ITEM_HISTORY" ); }
			set
			{
				base.UpdateField("UPDATE_TIME", "CDB_EQUIPMENT_ITEM_HISTORY", value ); 
			}
		}
        public int UpdateBy
        {
            get { return GetIntProperty("UPDATE_BY", "CDB_EQUIPMENT_ITEM_HISTORY"); }
            set
            {
                base.UpdateField("UPDATE_BY", "CDB_EQUIPMENT_ITEM_HISTORY", value);
            }
        }
		#endregion
	}
}
