/*
 * Holds a list of Role objects read from the ROLE table and writes role changes back to it. Each
 * loader clears the list, opens its own connection, fills m_Items row by row and returns the
 * count. On an error it traces the message and returns the count of rows read so far. The vendor
 * field sets the filter that Load applies. AddRole, CreateCopy and Remove change the database and
 * then the list, and Remove consults isRemoveable first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Diagnostics;

namespace BeldeRen 
{
	/// <summary>
	/// Summary description for Roles.
	/// </summary>
	public class Roles: BaseCollection	
	{
		// ROLE_IDs of the approver roles that Project.Pricing looks up, as RoleType numbers them.
		public const int Vendor = (int)RoleType.PROJECT_TEAM, VendorDocumentAdmin = (int)RoleType.PURCHASING_APPROVER, EFA = (int)RoleType.AFE_APPROVER,
			TechnicalEvaluator = (int)RoleType.TENDER_COMMITEE_MEMBER, EA = (int)RoleType.CONTENT_APPROVER, BSA = (int)RoleType.BID_SUBMISSION_APPROVER_SALESMANAGER, BSA1 = (int)RoleType.BID_SUBMISSION_APPROVER_BRANCHMANAGER;
		internal int m_ProjectID;

		/// <summary>
		/// Casts the stored item, so every entry added to m_Items must be a Role.
		/// </summary>
		public new Role this[int index]
		{
			get
			{
				return (Role)m_Items[index] ;
			}
		}

		public new Role ItemByID(string Name)
		{
			return (Role)base.ItemByID(Name) ;
		}

		public new Role ItemByID(int ID)
		{
			return (Role)base.ItemByID(ID );
		}

		/// <summary>
		/// Filter value for the VENDOR = clause in Load. With the default of -1, Load matches only
		/// rows whose VENDOR is -1.
		/// </summary>
		internal int vendor = -1;

		#region "Constructor"
		public Roles(int iUserContextID) : base(iUserContextID)
		{
		}

		public Roles()
		{
			LoadAll();
		}


		/// <summary>
		/// When PreLoad is false, the list stays empty and bIsVendor is ignored.
		/// </summary>
		public Roles(bool bIsVendor, bool PreLoad)
		{
			if (PreLoad)
			{
				LoadByUserType(bIsVendor);
			}
		}


		/// <summary>
		/// Maps isVendor to the VENDOR value 1 or 0 before Load runs, since Load reads the field.
		/// </summary>
		public Roles(bool Preload, bool isVendor, int UserContextID) : base(UserContextID)
		{
			if (isVendor)
			{
				this.vendor = 1;
			}
			else
			{
				this.vendor = 0;
			}
			if (Preload) 
			{
				Load();
			}

		}

		#endregion

		#region "Methods"
		/// <summary>
		/// Reads every role with no filter. The roles are built without the back-reference, so
		/// their m_pRoles stays null.
		/// </summary>
		public new int LoadAll()
		{ 
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open();
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT ROLE_ID, NAME FROM ROLE" ;
				
				SqlDataReader sqlReader = sqlCommand.ExecuteReader();
				while (sqlReader.Read())
				{
					m_Items.Add(new Role((int)sqlReader.GetSqlInt32(0),sqlReader.GetString(1)));
				}
				sqlReader.Close();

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

			return m_Items.Count;
		}

		/// <summary>
		/// Both queries leave out TPI roles, counting a NULL TPI as 0. The vendor query needs
		/// VENDOR = 1, so a NULL VENDOR falls into the non-vendor list. For example, a row with
		/// VENDOR NULL and TPI NULL is listed only when isVendor is false.
		/// </summary>
		public int LoadByUserType(bool isVendor)
		{ 
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open();
				if (isVendor)
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT ROLE_ID, NAME FROM ROLE WHERE VENDOR = 1 AND ISNULL(TPI,0) = 0" ;
				else
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT ROLE_ID, NAME FROM ROLE WHERE ISNULL(VENDOR,0) = 0 AND ISNULL(TPI,0) = 0" ;
				
				SqlDataReader sqlReader = sqlCommand.ExecuteReader();
				while (sqlReader.Read())
				{
					m_Items.Add(new Role((int)sqlReader.GetSqlInt32(0),sqlReader.GetString(1)));
				}
				sqlReader.Close();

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

			return m_Items.Count;
		}

		/// <summary>
		/// Inserts a row named with the localized Role.New string, quotes doubled for the SQL
		/// literal, and INTERFACE_ID 0. The connection is opened before the try, so a failed Open
		/// reaches the caller instead of being traced.
		/// </summary>
		public Role AddRole()
		{   
			SqlConnection sqlConnection = new SqlConnection();
			
			sqlConnection.ConnectionString = Globals.ConnectionString;

			SqlCommand sqlCommand = new SqlCommand();

			sqlCommand.Connection = sqlConnection; 
			sqlConnection.Open();
			
			Role newRole = null;
			try
			{
				sqlCommand.CommandText = "INSERT INTO Role (NAME,INTERFACE_ID) VALUES('" + Globals.GetBasePageString("Role.New").Replace("'","''") + "', 0)";
				sqlCommand.ExecuteNonQuery();
				// The new ID is the identity of the row just inserted.
				sqlCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int r = Convert.ToInt32(sqlCommand.ExecuteScalar().ToString());
				newRole = new Role(r, Globals.GetBasePageString("Role.New"), this);
				// The new role holds a reference to this collection and joins the loaded list
				// without a reload.
				m_Items.Add(newRole);
			}
			catch(Exception e )
			{
				Debug.Trace(e.Message );
			}
			sqlConnection.Close();
			sqlCommand=null;
			sqlConnection = null;

			// After a successful insert the new role is returned. Null is returned when the insert
			// or ID lookup fails.
			if (newRole != null)
			{
				return newRole;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Creates a new role with the default name, then copies the source role's
		/// FUNCTION_ROLE_RIGHTS rows to it in one INSERT ... SELECT. The source name and other ROLE
		/// columns are not copied.
		/// </summary>
		public Role CreateCopy(int iRole)
		{
			Role newRole= this.AddRole();
			SqlConnection sqlConnection = new SqlConnection();
			sqlConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection;
			sqlConnection.Open();
			try
			{
				// If AddRole returned null, reading newRole.ID throws here. The catch traces the
				// error and null is returned.
				sqlCommand.CommandText = string.Format("INSERT INTO FUNCTION_ROLE_RIGHTS(ROLE_ID, FUNCTION_ID, PERMISSION)  SELECT {0},FUNCTION_ID, PERMISSION FROM FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = {1}" , newRole.ID,iRole );
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception e )
			{
				Debug.Trace(e.Message );
			}
			sqlConnection.Close();
			sqlCommand=null;
			sqlConnection = null;
			return newRole;
		}



		/// <summary>
		/// Sums blockers in i and reports the role removable only when i stays 0. A locked role
		/// counts 1. For an unlocked role, user context 1 checks each user-project-role link with
		/// UserProjectRoleLink.isRemovable and stops at the first that blocks. Any other context
		/// counts all links plus ROLE_MENU_LINK rows, so 2 links and 1 menu entry give i = 3 and a
		/// result of false.
		/// </summary>
		public bool isRemoveable(int iID)
		{   
			int i = 0;
			SqlConnection sqlConnection = new SqlConnection();
			sqlConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection;
			sqlConnection.Open();
            try
			{
				sqlCommand.CommandText = String.Format("SELECT COUNT(ROLE_ID) FROM ROLE WHERE ROLE_ID={0} AND LOCK = 1",iID.ToString()) ;
				i = Convert.ToInt32(sqlCommand.ExecuteScalar());
				if (i == 0)
				{
					if (m_UserContextID == 1)
					{
						UserProjectRoleLinkList oUserlinkList = new UserProjectRoleLinkList(m_UserContextID);
						
						oUserlinkList.LoadByRole(iID);
						foreach(UserProjectRoleLink link in oUserlinkList)
						{
							if (!UserProjectRoleLink.isRemovable(link))
							{
								i = i +1;
								break;
							}

						}
					}
					else
					{
						sqlCommand.CommandText = String.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID={0}",iID.ToString()) ;
						i = Convert.ToInt32(sqlCommand.ExecuteScalar());
						sqlCommand.CommandText = "SELECT COUNT(ROLE_MENU_LINK_ID) FROM ROLE_MENU_LINK WHERE ROLE_ID = " + iID;
						i = i + Convert.ToInt32(sqlCommand.ExecuteScalar());	
					}
		
				}
			}
			catch(Exception e )
			{
				Debug.Trace(e.Message );
				// A failed check counts as a blocker, so an error makes the role not removable.
				i = 1;
			}
			finally
			{
				sqlConnection.Close();
				sqlCommand=null;
				sqlConnection = null;
			}

			// Removable only when no blocker was counted and no check failed.
			return (!Convert.ToBoolean(i));
		}

		/// <summary>
		/// Runs isRemoveable first, which uses its own connection. When it passes, the role's
		/// user-project-role links are removed through UserProjectRoleLinkList.Remove, then its
		/// rights rows, and finally the ROLE row.
		/// </summary>
		public bool Remove(int iID)
		{   
			SqlConnection sqlConnection = new SqlConnection();
			sqlConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection;
			sqlConnection.Open();
			bool bSuccess = false;

            try
			{
				if (isRemoveable(iID))
				{
					UserProjectRoleLinkList oRoles = new UserProjectRoleLinkList(m_UserContextID);

					oRoles.LoadByRole(iID);
					foreach (UserProjectRoleLink link in oRoles)
						UserProjectRoleLinkList.Remove(link.ID, m_UserContextID, false);
					int iDeleted =0;

					sqlCommand.CommandText = String.Format("DELETE FROM FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = {0}" , iID);
					sqlCommand.ExecuteNonQuery();

					sqlCommand.CommandText = String.Format("DELETE FROM ROLE WHERE ROLE_ID = {0}" , iID);
					iDeleted = sqlCommand.ExecuteNonQuery();

					// Success means exactly one ROLE row was deleted. The whole list is then
					// cleared, not just this role, so callers must reload before reading it again.
					if (iDeleted == 1)
					{
						this.Clear();
						bSuccess =  true;
					}
					else
					{
                        // This message carries the role ID, while the not-removable message below
                        // does not. An exception sets no message at all.
                        m_StatusMessage = Globals.GetBasePageString("Role.NotRemove") + " " + iID ;
					}
				}
				else
				{
					m_StatusMessage = Globals.GetBasePageString("Role.NotRemove");
				}
			}
			catch(Exception e )
			{
				
				
				Debug.Trace(e.Message );
			}
			finally
			{
				sqlConnection.Close();
				sqlCommand=null;
				sqlConnection = null;
			}

			return bSuccess;
		}

		/// <summary>
		/// Removes the role with the given ID from the loaded list
		/// </summary>
		/// <param name="iID"></param>
		public void RemoveFromList(int iID)
		{
			// Changes only the in-memory list; the database row is left as it is.
			for ( int i=0; i<m_Items.Count; i++)
			{
				Role thisRole = (Role)m_Items[i] ;
				if (thisRole.ID == iID)
				{
					m_Items.RemoveAt(i);
				}
			}
		}
		#endregion

		/// <summary>
		/// Only sets the filter; Load must be called to apply it.
		/// </summary>
		public void setVendor(int i)
		{
			this.vendor = i;
		}

		/// <summary>
		/// Filters on VENDOR = vendor, so rows with a NULL VENDOR are not matched. Unlike the other
		/// loaders, each role here gets this collection as its back-reference.
		/// </summary>
		public int Load()
		{
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open();
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT ROLE_ID, NAME FROM ROLE WHERE VENDOR = "+this.vendor.ToString() ;
				
				SqlDataReader sqlReader = sqlCommand.ExecuteReader();
				while (sqlReader.Read())
				{
					m_Items.Add(new Role((int)sqlReader.GetSqlInt32(0),sqlReader.GetString(1),this));
				}
				sqlReader.Close();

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

			return m_Items.Count;
		}

		/// <summary>
		/// Lists each role used on the project once, by ID only. Names are left empty, so callers
		/// that need them must look them up, for example with Role.GetName.
		/// </summary>
		public int LoadRoleFromUserProjectRoleLink(int iProjectID)
		{
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection();
				sqlCommand.Connection.ConnectionString = Globals.ConnectionString;
				sqlCommand.Connection.Open();
				sqlCommand.CommandText = String.Format("SELECT DISTINCT ROLE_ID FROM USER_PROJECT_ROLE_LINK" +
					"  WHERE  PROJECT_ID = {0}" , iProjectID );
				
				SqlDataReader sqlReader = sqlCommand.ExecuteReader();
				while (sqlReader.Read())
				{
					m_Items.Add(new Role((int)sqlReader.GetSqlInt32(0),""));
				}
				sqlReader.Close();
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

			return m_Items.Count;
		}
	}

}
