/*
 * A menu entry whose assignment to a role for one interface is stored as rows in ROLE_MENU_LINK.
 * Selected reads or changes that assignment over a new connection on each access. It uses the role
 * ID and the owning MenuList's interface_ID and ContextUserID, so it needs the four-argument
 * constructor. Name and Text map to columns of the MENU table through the base class helpers.
 */
using System;
using System.Data.SqlClient;

using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class Menu : BaseObject
	{
		private bool m_isSelected;
		private int m_RoleID;
		internal MenuList m_MenuList;

		public Menu(int iID, string Name):base(iID, Name)
		{
		}

		public Menu(int iID, string name, int iRoleID, MenuList menuList):base(iID, name)
		{
			m_RoleID = iRoleID;
			m_isSelected = false;
			this.m_MenuList = menuList;
		}

		/// <summary>
		/// Convert.ToBoolean maps any non-zero int to true, so any matching link makes this true;
		/// for example, 2 links give true.
		/// </summary>
		public bool Selected
		{
			get
			{
				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = Globals.ConnectionString;
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = conn;
				conn.Open();
				cmd.CommandText = string.Format(@"SELECT COUNT (ROLE_MENU_LINK_ID) FROM ROLE_MENU_LINK WHERE ROLE_ID = {0} AND MENU_ID = {1} AND INTERFACE_ID = {2}", m_RoleID, m_ID, m_MenuList.interface_ID);
				Int32 count=Convert.ToInt32(cmd.ExecuteScalar());
				conn.Close();
				return Convert.ToBoolean(count);
			}
			set
			{
				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = Globals.ConnectionString;
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = conn;
				conn.Open();
				// True inserts a link only when none exists for this role, menu and interface;
				// false deletes the role's links for this menu whatever their interface.
				if(value)
				{
					cmd.CommandText = string.Format(@"SELECT COUNT (ROLE_MENU_LINK_ID) FROM ROLE_MENU_LINK WHERE ROLE_ID = {0} AND MENU_ID = {1} AND INTERFACE_ID = {2}", m_RoleID, m_ID, m_MenuList.interface_ID);
					Int32 count=Convert.ToInt32(cmd.ExecuteScalar());
					if(count==0)
						cmd.CommandText = string.Format(@"INSERT INTO ROLE_MENU_LINK (ROLE_ID, MENU_ID, UPDATE_TIME, USER_ID, INTERFACE_ID) VALUES({0},{1}," + Globals.SqlTimeZoneOffset + ",{2},{3})", m_RoleID, m_ID, m_MenuList.ContextUserID, m_MenuList.interface_ID);
				}
				else
					cmd.CommandText = string.Format(@"DELETE FROM ROLE_MENU_LINK WHERE ROLE_ID = {0} AND MENU_ID = {1}", m_RoleID, m_ID);
				
				int result = cmd.ExecuteNonQuery();
				conn.Close();
				// m_isSelected changes only when the statement affected at least one row.
				if(result!=0)
					m_isSelected = value;
			}
		}
		#region Properties

		/// <summary>
		/// Reads MENU_ID through the base helper instead of returning m_ID.
		/// </summary>
		public int ID 
		{
			get	
			{
				return GetIntProperty("MENU_ID", "MENU");
			}
		}

		public string Name
		{
			get 
			{
				return GetStringProperty("NAME", "MENU");
			}
			set
			{
				UpdateField("NAME", "MENU", value);
			}
		}

		public string Text
		{
			get 
			{
				return GetStringProperty("TEXT", "MENU");
			}
			set
			{
				UpdateField("TEXT", "MENU", value);
			}
		}

		#endregion
	}
}
