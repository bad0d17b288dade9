using System;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data.SqlTypes;

using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// The list of inspection statuses.
	/// </summary>
	public class InspectionStatusList : BaseCollection
	{
		/// <summary>
		/// Loads in the constructor, so every new list queries the database.
		/// </summary>
		public InspectionStatusList()
		{
			Load();
		}

		/// <summary>
		/// Load the list from the DB.
		/// </summary>
		/// <returns>The number of items found.</returns>
		private int Load()
		{ 
			// Errors are only traced, so a failed load leaves an empty or partial list instead of
			// throwing. The connection is closed in finally.
			Clear();
			SqlCommand cmd = new SqlCommand();
			
			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_STATUS_ID,NAME FROM INSPECTION_STATUS");
                
                SqlDataReader dr = cmd.ExecuteReader();
				while ( dr.Read() ) 
				{
					m_Items.Add(new InspectionStatus((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1)));
				}		
				dr.Close();
			}
			catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		}
	} // End of class InspectionStatusList

	public class InspectionStatus : BaseObject
	{
		/// <summary>
		/// The name passed here is fixed at construction. The Name property reads the current
		/// database value.
		/// </summary>
		public InspectionStatus(int iID,string Name) : base(iID, Name) {}

		/// <summary>
		/// Inspection status name.
		/// </summary>
		public string Name
		{
			get{return base.GetStringProperty("NAME","INSPECTION_STATUS");}
			set{base.UpdateField("NAME","INSPECTION_STATUS", value);}
		}
	} // End of class InspectionStatus
} // end of namespace
