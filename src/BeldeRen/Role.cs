/*
 * Represents one ROLE row by its ID and name. The two static helpers each open their own
 * connection and run one scalar query for a role ID. Any error is traced and swallowed, and false
 * or an empty string is returned instead. The properties read and write single ROLE columns
 * through the BaseObject helpers, passing the column name and the table name.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Diagnostics;

namespace BeldeRen{
	/// <summary>
	/// Summary description for Role.
	/// </summary>
	public class Role: BaseObject
	{
		// ROLE_IDs a vendor user is given on a project: as a vendor user, or as a member of the vendor's tender team.
		public const int VendorUser = (int)RoleType.VendorUser, TeamMember = (int)RoleType.VENDOR_TENDER_MANAGER;

		/// <summary>
		/// Back-reference to the owning collection. Only the three-argument constructor sets it, so
		/// roles built with two arguments leave it null.
		/// </summary>
		internal Roles m_pRoles;
		
		#region "Constructor"

		public Role (int ID, string Name, Roles pRoles) : base(ID, Name)
		{
			this.m_pRoles = pRoles;
		}

		/// <summary>
		/// ISNULL maps a NULL VENDOR to 0. Convert.ToBoolean turns the null scalar from an unknown
		/// ID into false. So a missing row, a NULL column and a failed query all return false.
		/// </summary>
		public static bool isVendorRole(int iRoleID)
		{
			bool bIsVendor=false;

			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open();
				sqlCommand.CommandText = String.Format("SELECT ISNULL(VENDOR,0) FROM ROLE WHERE ROLE_ID = {0} " , iRoleID) ;
				bIsVendor= Convert.ToBoolean(sqlCommand.ExecuteScalar());
			}
			catch(Exception e )
			{
		
				Debug.Trace(e.Message );
			}
			finally
			{
				sqlCommand.Connection.Close();
				sqlCommand=null;
			}
			
			return bIsVendor;
		}

		/// <summary>
		/// For an unknown ID, ExecuteScalar returns null and ToString throws. The catch traces the
		/// error and the empty default is returned.
		/// </summary>
		public static string GetName(int iRoleID)
		{
			string strRoleName="";

			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open();
				sqlCommand.CommandText = String.Format("SELECT [NAME] FROM ROLE WHERE ROLE_ID = {0} " , iRoleID) ;
				strRoleName= sqlCommand.ExecuteScalar().ToString();
			}
			catch(Exception e )
			{
		
				Debug.Trace(e.Message );
			}
			finally
			{
				sqlCommand.Connection.Close();
				sqlCommand=null;
			}
			
			return strRoleName;
		}

		public Role (int ID, string Name) : base(ID, Name)
		{
		}


		#endregion
		#region "Properties"
		/// <summary>
		/// Each property below maps to one ROLE column. The getter reads it through the base
		/// helper, and the setter passes the value to UpdateField with the same column and table
		/// names.
		/// </summary>
		public int Vendor
		{
			get
			{
				return GetIntProperty("VENDOR", "ROLE");
			}
			set
			{
				this.UpdateField("VENDOR", "ROLE", value);
			}
		}

		public string Name
		{
			get
			{
				return GetStringProperty("NAME", "ROLE");
			}
			set
			{
				this.UpdateField("NAME", "ROLE", value);
			}
		}

		public string Description
		{
			get
			{
				return GetStringProperty("DESCRIPTION", "ROLE");
			}
			set
			{
				this.UpdateField("DESCRIPTION", "ROLE", value);
			}
		}

		public int AllProj
		{
			get
			{
				return GetIntProperty("ALLPROJ", "ROLE");
			}
			set
			{
				this.UpdateField("ALLPROJ", "ROLE", value);
			}
		}

		public int TPI
		{
			get
			{
				return GetIntProperty("TPI", "ROLE");
			}
			set
			{
				this.UpdateField("TPI", "ROLE", value);
			}
		}

		/// <summary>
		/// A LOCK value of 1 is what Roles.isRemoveable counts as a locked role.
		/// </summary>
		public bool isLocked
		{
			get
			{
				return GetBoolProperty("LOCK","ROLE");
			}
			set
			{
				this.UpdateField("LOCK","ROLE", value);
			}
		}
		#endregion

	}


}
