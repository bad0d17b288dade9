/*
 * Holds the history records of one equipment item as a BaseCollection. Load clears the list, opens
 * a new SQL connection and selects the ids of the item's history rows. It adds one
 * EquipmentItemHistory per id with an empty name; the column values are not read at this point.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Collection of history records for an equipment item.
	/// </summary>
	public class EquipmentItemHistoryList:BaseCollection
	{
		// Fields 
		private int EquipmentItemID;

		public EquipmentItemHistory this[int index]
		{			
			get 
			{
				return(EquipmentItemHistory)m_Items[index];
			}
		}

		public EquipmentItemHistory ItemByID( string Name )
		{
			return(EquipmentItemHistory) base.ItemByID(Name);
		}		
		
		public EquipmentItemHistory ItemByID( int ID )
		{
			return(EquipmentItemHistory) base.ItemByID(ID);
		}

		public EquipmentItemHistoryList( int EquipmentItemID )
		{
			this.EquipmentItemID = EquipmentItemID;
		}

		/// <summary>
		/// With Preload false the list stays empty until Load is called.
		/// </summary>
		public EquipmentItemHistoryList( bool Preload, int EquipmentItemID )
		{
			this.EquipmentItemID = EquipmentItemID;
			if( Preload )
			{
				Load( EquipmentItemID );
			}
		}

		/// <summary>
		/// Loads by the id passed in, not the one stored by the constructor. On a database error
		/// the message is traced and the count of rows added before the failure is returned.
		/// </summary>
		public int Load( int EquipmentItemID )
		{			
			// Empty the list
			Clear();
   						
			SqlCommand comm = new SqlCommand();
			
			try
			{
				comm.Connection = new SqlConnection();
				comm.Connection.ConnectionString = Globals.ConnectionString;
				comm.Connection.Open();                  
				comm.CommandText = string.Format("SELECT CDB_EQUIPMENT_ITEM_HISTORY_ID FROM CDB_EQUIPMENT_ITEM_HISTORY WHERE CDB_EQUIPMENT_ITEM_ID = {0}",  EquipmentItemID);

				SqlDataReader reader = comm.ExecuteReader();
				
				while (reader.Read())
					m_Items.Add(new EquipmentItemHistory((int) reader.GetSqlInt32(0), "") );

				reader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				comm.Connection.Close();
				comm = null;
			}
			return m_Items.Count;
		}			
	}
}
