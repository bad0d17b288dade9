using System;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Summary description for UserTypeLinkList.
	/// </summary>
	public class UserTypeLinkList : BaseCollection
	{
		private Application userlinklist_Application;
		/// <summary>
		/// These hold the filter from the last Load(linkID, userTypeID) and are the values Add
		/// inserts. Both start at 0.
		/// </summary>
		private int m_User_Type_ID;
		private int m_Link_ID;
		/// <summary>
		/// Returns an item by its index value.
		/// </summary>
		public UserTypeLink this[int index]
		{
			get{return (UserTypeLink)m_Items[index];}
		}
		/// <summary>
		/// Returns an item by its name.
		/// </summary>
		public UserTypeLink ItemByID(string Name)
		{
			return (UserTypeLink)base.ItemByID(Name);
		}
		/// <summary>
		/// Returns an item by its database ID.
		/// </summary>
		public UserTypeLink ItemByID(int ID)
		{
			return (UserTypeLink)base.ItemByID(ID);
		}
		/// <summary>
		/// Instantiates the UserTypeLinkList class.
		/// </summary>
		/// <param name="app">The current application.</param>
		public UserTypeLinkList(Application app)
		{
			userlinklist_Application = app;
	    	m_User_Type_ID = 0;
			m_Link_ID = 0;
		}
		/// <summary>
		/// Adds a user type link to the collection.
		/// </summary>
		/// <returns>A UserTypeLink instance.</returns>
		public UserTypeLink Add()
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			try
			{            
				// The pair comes from the last filtered Load. Load() without arguments does not
				// change it.
				myCommand.CommandText = "INSERT INTO USER_TYPE_LINK (LINK_ID, USER_TYPE_ID) VALUES("+m_Link_ID+","+m_User_Type_ID+")";
				myCommand.ExecuteNonQuery();
				// The insert's identity is taken as the row just inserted.
				myCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iID = Convert.ToInt32(myCommand.ExecuteScalar().ToString());
				m_Items.Add (new UserTypeLink(iID));
			}
			catch(Exception ex)
			{
				Debug.Trace(myCommand.CommandText);
				Debug.Trace(ex.Message);
				myConnection.Close();
				return null;
			}
			myConnection.Close();
			myCommand = null;
			myConnection = null;
			// If the insert failed, null was returned above; otherwise this returns the new item.
			if(m_Items.Count > 0)
				return (UserTypeLink)m_Items[m_Items.Count-1];
			else
				return null;
		}
		/// <summary>
		/// Removes a user type link by ID.
		/// </summary>
		/// <param name="iID">The database ID to remove.</param>
		public void Remove(int iID)
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			try
			{
				myCommand.CommandText = "DELETE FROM USER_TYPE_LINK WHERE(USER_TYPE_LINK_ID = " + iID.ToString() + ")";
				int recs = myCommand.ExecuteNonQuery();
				// Exactly one deleted row clears the cached list, so the caller must reload. Any
				// other count leaves the list as it is and sets m_StatusMessage.
				if(recs == 1)
					this.Clear();
				else
					m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
				
			}
			catch(Exception ex)
			{
				Debug.Trace(myCommand.CommandText);
				Debug.Trace(ex.Message);
				m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
			}
			myConnection.Close();
			myCommand = null;
			myConnection = null;
		}
		/// <summary>
		/// Loads the links matching both ids and remembers the pair for Add. It returns the item
		/// count. On error the message is traced, and the count covers only the rows read before
		/// the failure.
		/// </summary>
		public int Load(int linkID, int userTypeID)
		{
			this.Clear();
			SqlCommand myCommand = new SqlCommand();
			m_Link_ID = linkID;
			m_User_Type_ID = userTypeID;
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Globals.ConnectionString;
				myCommand.Connection.Open();
				
				// TOP 100 PERCENT returns every matching row.
				myCommand.CommandText = string.Format("SELECT TOP 100 PERCENT USER_TYPE_LINK_ID FROM USER_TYPE_LINK WHERE LINK_ID={0} AND USER_TYPE_ID={1}",linkID,userTypeID);
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
					m_Items.Add(new UserTypeLink((int)myReader.GetSqlInt32(0)));
				myReader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand = null;
			}
			return m_Items.Count;
		}		
		public int Load()
		{
			this.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Globals.ConnectionString;
				myCommand.Connection.Open();
			
				myCommand.CommandText = "SELECT TOP 100 PERCENT USER_TYPE_LINK_ID FROM USER_TYPE_LINK";
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
					m_Items.Add(new UserTypeLink((int)myReader.GetSqlInt32(0)));
				myReader.Close();
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand = null;
			}
			return m_Items.Count;
		}
	}

	/// <summary>
	/// Summary description for UserTypeLink.
	/// </summary>
	public class UserTypeLink : BaseObject
	{
		public UserTypeLink(int ID) : base(ID," ")
		{
		}
		public int ID{get{return GetIntProperty("USER_TYPE_LINK_ID","USER_TYPE_LINK");}}
		/// <summary>
		/// LINK_ID is read from USER_TYPE_LINK and then resolved through the LINK table. UserTypeID
		/// is resolved the same way through USER_TYPE.
		/// </summary>
		public int LinkID{get{return GetIntProperty("LINK_ID","LINK",GetIntProperty("LINK_ID","USER_TYPE_LINK"));}}
		public int UserTypeID{get{return GetIntProperty("USER_TYPE_ID","USER_TYPE",GetIntProperty("USER_TYPE_ID","USER_TYPE_LINK"));}}
	}
}
