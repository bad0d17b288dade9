/*
 * Holds USER_RESPONSE_LINK rows for one response. Load keeps only rows whose USER_ID equals the
 * list's user context ID, while LoadResponseUserLinkList takes every distinct link for the
 * response, whatever the user. Both public loaders open a connection and pass a command to the
 * internal overload. That overload clears the list first and wraps any failure in an exception
 * whose message is the SQL text. Add inserts one link, reads its identity and appends it.
 */
using System;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data.SqlTypes;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class UserResponseLinkList : BaseCollection
	{
		private Response m_Response;

		public UserResponseLink this[int index]
		{
			get{return (UserResponseLink) m_Items[index];}
		}

		public UserResponseLink ItemByID(string Name)
		{
			return (UserResponseLink) base.ItemByID(Name);
		}

		public UserResponseLink ItemByID(int ID)
		{	
			return (UserResponseLink) base.ItemByID(ID);
		}

		public UserResponseLinkList(int UserContextID) : base(UserContextID)
		{
		}

		public UserResponseLinkList(int iUserContextID, int iResponseID, bool Preload) : base(iUserContextID)
		{
			if(Preload)Load(iResponseID);
		}

		/// <summary>
		/// This constructor uses the base parameterless constructor and keeps the Response.
		/// Preloading takes every user's links for that response, not only the context user's.
		/// </summary>
		public UserResponseLinkList(Response oResponse, bool Preload) : base()
		{
			m_Response = oResponse;
			if(Preload)LoadResponseUserLinkList(oResponse.ID);
		}

		public int Load(int ResponseID) 
		{ 
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			int returnVal = 0;

			try 
			{
				returnVal = Load(ResponseID, cmd);
			}

			catch (Exception ex) 
			{
				throw;
			}

			finally
			{
				cmd.Connection.Close();
				conn.Close();
				cmd = null;
				conn = null;
			}
			
			return returnVal;
		}
			
		// passes in DB command
		internal int Load(int ResponseID, System.Data.SqlClient.SqlCommand cmd) 
		{ 
			Clear();
			try 
			{
				// Both IDs are integers concatenated into the text, e.g. response 12 and user 5
				// give RESPONSE_ID = 12 AND USER_ID = 5.
				cmd.CommandText = "SELECT TOP 100 PERCENT USER_RESPONSE_LINK_ID " +
					"FROM USER_RESPONSE_LINK WHERE RESPONSE_ID  = " + ResponseID + " AND USER_ID = " + m_UserContextID;
				SqlDataReader dr = cmd.ExecuteReader();
				while (dr.Read()) 
				{
					m_Items.Add(new UserResponseLink((int)dr.GetSqlInt32(0), m_UserContextID));                    
				}	
				dr.Close();
			}
			catch (Exception ex)
			{
				throw new Exception(cmd.CommandText, ex);
			}
			return m_Items.Count;
		}


		public UserResponseLink Add(int iUserID,int ResponseID)
		{
			UserResponseLink oLink = null;
			SqlConnection conn = new SqlConnection(Globals.ConnectionString);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			try 
			{
				// The same user ID fills both USER_ID and UPDATE_USER_ID, and UPDATE_TIME takes
				// the SQL expression in Globals.SqlTimeZoneOffset exactly as written into the
				// statement.
				cmd.CommandText = 
					"INSERT INTO USER_RESPONSE_LINK (RESPONSE_ID, USER_ID, UPDATE_USER_ID, UPDATE_TIME) " +
					"VALUES({0},{1},{1}, " + Globals.SqlTimeZoneOffset + ")";

				cmd.CommandText = string.Format(cmd.CommandText, ResponseID, iUserID);
				cmd.ExecuteNonQuery();

				// The new ID is the insert's identity, read after the insert.
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				// @@IDENTITY is tied to the session, so this depends on the insert and this query
				// sharing the one open connection.
				int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				oLink = new UserResponseLink(iID, m_UserContextID);
				m_Items.Add(oLink);
			}
			catch(Exception ex)
			{
				throw new Exception(cmd.CommandText, ex);
			}
			cmd.Connection.Close();
			conn.Close();
			cmd = null;
			conn = null;
			return oLink;
		}

		// pre load response user link list
		public int LoadResponseUserLinkList(int iResponseID)
		{
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			int returnVal = 0;

			try 
			{
				returnVal = LoadResponseUserLinkList(iResponseID, cmd);
			}

			catch (Exception ex) 
			{
				throw;
			}

			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
			}
			return returnVal;
		}

		// pass in DB command
		internal int LoadResponseUserLinkList(int iResponseID,System.Data.SqlClient.SqlCommand sqlCMD) 
		{ 
			Clear();

			try 
			{
				// DISTINCT removes repeated link IDs, and without ORDER BY the order of the items
				// is unspecified.
				sqlCMD.CommandText = "SELECT DISTINCT USER_RESPONSE_LINK_ID FROM USER_RESPONSE_LINK WHERE RESPONSE_ID={0}";
				sqlCMD.CommandText = string.Format(sqlCMD.CommandText, iResponseID);

				SqlDataReader dr = sqlCMD.ExecuteReader();
				while (dr.Read()) 
				{
					m_Items.Add(new UserResponseLink((int)dr.GetSqlInt32(0), m_UserContextID));
				}
				dr.Close();
			}

			catch (Exception ex) 
			{
				throw new Exception(sqlCMD.CommandText, ex);
			}
			return m_Items.Count;
		}
	} // end of public class UserResponseLinkList
} // end of namespace
