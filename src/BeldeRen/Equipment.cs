/*
 * Maps one row of the EQUIPMENT table to properties. Each getter and setter passes a column name
 * and the table name "EQUIPMENT" to helpers inherited from BaseObject, so reads and writes go
 * through those helpers and not through fields declared here. The static parameter lookup is
 * separate from any instance: it opens its own connection from Globals.ConnectionString and reads
 * the parameter name linked to an equipment id through the CDB tables.
 */
using System;
using System.Data.SqlClient;

using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// A piece of equipment of a project.
	/// </summary>
	public class Equipment : BaseObject
	{
		/// <summary>
		/// Hands id and name straight to BaseObject; this class sets nothing else on construction.
		/// </summary>
		public Equipment(int ID, string Name) : base(ID, Name) 
		{
		}

		/// <summary>
		/// The value goes to the NAME column through UpdateField, and reads come back through
		/// GetStringProperty.
		/// </summary>
		public string Name
		{
			set{UpdateField("NAME","EQUIPMENT", value);}
			get{return GetStringProperty("NAME", "EQUIPMENT");}
		}

		/// <summary>
		/// Returns the NAME of the CDB_PARAMETER row whose CDB_PARAMETER_ID is stored on the
		/// CDB_EQUIPMENT row with this id, or an empty string when the query throws.
		/// </summary>
		public static string GetParameter(Int32 iEquipmentID)
		{
			SqlConnection cnn = new SqlConnection();
			cnn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cnn;
			// Open sits before the try, so a failure to connect reaches the caller instead of
			// being caught below.
			cnn.Open();
			string strReturn = "";
			
			try
			{
				cmd.CommandText = string.Format(@"SELECT dbo.CDB_PARAMETER.NAME
                FROM dbo.CDB_EQUIPMENT INNER JOIN
                dbo.CDB_PARAMETER ON dbo.CDB_EQUIPMENT.CDB_PARAMETER_ID = dbo.CDB_PARAMETER.CDB_PARAMETER_ID
                WHERE (dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_ID = {0})",iEquipmentID);
				// With no matching row, ExecuteScalar returns null and ToString throws; the empty
				// catch then leaves strReturn as "". A NULL name comes back as DBNull, whose
				// ToString is also "". For example, an id with no CDB_EQUIPMENT row yields "".
				strReturn = cmd.ExecuteScalar().ToString();
			}
			catch (Exception)
			{
			}
			finally
			{
				// Runs after both success and a caught error, so the connection opened above is
				// closed on either path.
				cnn.Close();
				cmd = null;
				cnn = null;
			}
			
			return strReturn;
		}

		public string Description
		{
			set{UpdateField("DESCRIPTION","EQUIPMENT", value);}
			get{return GetStringProperty("DESCRIPTION", "EQUIPMENT");}
		}

		public string AssetNumber
		{
			set{UpdateField("ASSET_NUMBER","EQUIPMENT", value);}
			get{return GetStringProperty("ASSET_NUMBER", "EQUIPMENT");}
		}

		/// <summary>
		/// Integer column, read through GetIntProperty rather than the string helper.
		/// </summary>
		public int UserID
		{
			set{UpdateField("USER_ID","EQUIPMENT", value);}
			get{return GetIntProperty("USER_ID", "EQUIPMENT");}
		}

		/// <summary>
		/// Date column, read through GetDateProperty.
		/// </summary>
		public System.DateTime UpdateDate
		{
			set{UpdateField("UPDATE_DATE","EQUIPMENT", value);}
			get{return GetDateProperty("UPDATE_DATE", "EQUIPMENT");}
		}

		/// <summary>
		/// CLASS_ID is read and written as an integer through the same base helpers.
		/// </summary>
		public int ClassID
		{
			set{UpdateField("CLASS_ID","EQUIPMENT", value);}
			get{return GetIntProperty("CLASS_ID", "EQUIPMENT");}
		}

		public int ProjectID
		{
			set{UpdateField("PROJECT_ID","EQUIPMENT", value);}
			get{return GetIntProperty("PROJECT_ID", "EQUIPMENT");}
		}

		/// <summary>
		/// UserDefined1 through UserDefined20 map one-to-one to the string columns USERDEF1 through
		/// USERDEF20, and the number in each property name matches its column.
		/// </summary>
		public string UserDefined1
		{
			set{UpdateField("USERDEF1","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF1", "EQUIPMENT");}
		}

		public string UserDefined2
		{
			set{UpdateField("USERDEF2","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF2", "EQUIPMENT");}
		}

		public string UserDefined3
		{
			set{UpdateField("USERDEF3","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF3", "EQUIPMENT");}
		}

		public string UserDefined4
		{
			set{UpdateField("USERDEF4","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF4", "EQUIPMENT");}
		}

		public string UserDefined5
		{
			set{UpdateField("USERDEF5","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF5", "EQUIPMENT");}
		}

		public string UserDefined6
		{
			set{UpdateField("USERDEF6","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF6", "EQUIPMENT");}
		}

		public string UserDefined7
		{
			set{UpdateField("USERDEF7","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF7", "EQUIPMENT");}
		}

		public string UserDefined8
		{
			set{UpdateField("USERDEF8","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF8", "EQUIPMENT");}
		}

		public string UserDefined9
		{
			set{UpdateField("USERDEF9","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF9", "EQUIPMENT");}
		}

		public string UserDefined10
		{
			set{UpdateField("USERDEF10","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF10", "EQUIPMENT");}
		}

		public string UserDefined11
		{
			set{UpdateField("USERDEF11","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF11", "EQUIPMENT");}
		}

		public string UserDefined12
		{
			set{UpdateField("USERDEF12","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF12", "EQUIPMENT");}
		}

		public string UserDefined13
		{
			set{UpdateField("USERDEF13","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF13", "EQUIPMENT");}
		}

		public string UserDefined14
		{
			set{UpdateField("USERDEF14","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF14", "EQUIPMENT");}
		}

		public string UserDefined15
		{
			set{UpdateField("USERDEF15","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF15", "EQUIPMENT");}
		}

		public string UserDefined16
		{
			set{UpdateField("USERDEF16","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF16", "EQUIPMENT");}
		}

		public string UserDefined17
		{
			set{UpdateField("USERDEF17","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF17", "EQUIPMENT");}
		}

		public string UserDefined18
		{
			set{UpdateField("USERDEF18","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF18", "EQUIPMENT");}
		}

		public string UserDefined19
		{
			set{UpdateField("USERDEF19","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF19", "EQUIPMENT");}
		}

		public string UserDefined20
		{
			set{UpdateField("USERDEF20","EQUIPMENT", value);}
			get{return GetStringProperty("USERDEF20", "EQUIPMENT");}
		}
	}
}
