/*
 * Writes user activity to USER_LOG, one row per call. Most overloads first resolve the client host
 * name with a DNS lookup of the REMOTE_HOST server variable, keeping "Undefined" when that fails.
 * Each then opens its own connection and inserts the row, taking LOGTIME from the
 * Globals.SqlTimeZoneOffset SQL fragment. The overloads differ in which context columns they fill:
 * project, heading, paragraph and detail IDs, log type and action. Insert errors are swallowed,
 * but Open sits outside the try, so a connection failure reaches the caller.
 */
using System.Net;
using System.Net.Sockets;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Only the static methods do any work; the instance constructor ignores its argument.
	/// </summary>
	public struct UserLog
	{

		public UserLog( int i )
		{
		}

		/// <summary>
		/// Logs the user activity
		/// </summary>
		public static void Add(int iUserID, string strMessage)
		{
			SqlConnection objConnection = new SqlConnection(Globals.ConnectionString);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand();
			System.DateTime i = Globals.TimeZoneOffSet;
			try
			{
				sqlCommand.Connection= objConnection;
				// The user ID is formatted into the SQL text, while the message goes in as the
				// @Description parameter.
				sqlCommand.CommandText = string.Format("INSERT INTO USER_LOG (USER_ID, DESCRIPTION, LOGTIME) VALUES({0},@Description, " + Globals.SqlTimeZoneOffset + ")", iUserID);
				sqlCommand.Parameters.AddWithValue("@Description", strMessage ?? string.Empty);
				sqlCommand.ExecuteNonQuery();
			}
			catch{}
			// Close runs after the try/catch, so the connection is released even when the insert
			// fails.
			objConnection.Close();
			objConnection = null;
			sqlCommand = null;
		}



		/// <summary>
		/// Records an action on one paragraph detail. The project and heading IDs come from
		/// heading, the paragraph and detail IDs come from pd, and both enums are stored as their
		/// int values. A null heading, pd or request makes the insert throw inside the try, so the
		/// row is dropped without notice.
		/// </summary>
		public static void AddParagraphLog(LogType logType, ActionWith actionWith, int iUserID, string strMessage,Heading heading,ParagraphDetail pd, HttpRequest request)
		{
			string hostName = "Undefined";
			IPHostEntry IPEntry;
			try
			{
				// Reverse lookup of the client address. Any failure, including a missing server
				// variable, leaves hostName as "Undefined".
				IPEntry = Dns.GetHostEntry(request.ServerVariables["REMOTE_HOST"]);
				hostName = IPEntry.HostName;	
			}
			catch{}
			SqlConnection objConnection = new SqlConnection(Globals.ConnectionString);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand();
			System.DateTime i = Globals.TimeZoneOffSet;
			try
			{
				sqlCommand.Connection= objConnection;
				
				sqlCommand.CommandText = string.Format("INSERT INTO USER_LOG (USER_ID, DESCRIPTION, LOGTIME, HOST_NAME, HOST_IP,PROJECT_ID,HEADING_ID,PARAGRAPH_ID,PARAGRAPH_DETAIL_ID,LOG_TYPE,ACTION_WITH) VALUES({0},@Description, " + Globals.SqlTimeZoneOffset + ",@HostName,@HostIP,{1},{2},{3},{4},{5},{6})",iUserID,heading.ProjectID,heading.ID,pd.ParagraphID,pd.ID,(int)logType,(int)actionWith);
				sqlCommand.Parameters.AddWithValue("@Description", strMessage ?? string.Empty);
				sqlCommand.Parameters.AddWithValue("@HostName", hostName);
				// HOST_IP receives request.UserHostName, or an empty string when that is null.
				sqlCommand.Parameters.AddWithValue("@HostIP", request.UserHostName ?? string.Empty);
				sqlCommand.ExecuteNonQuery();
			}
			catch{}
			objConnection.Close();
			objConnection = null;
			sqlCommand = null;
		}
		/// <summary>
		/// Works like AddParagraphLog without the paragraph columns; the heading supplies
		/// PROJECT_ID and HEADING_ID.
		/// </summary>
		public static void Add(LogType logType,ActionWith actionWith, int iUserID, string strMessage, Heading oDoc,HttpRequest request)
		{
			string hostName = "Undefined";
			IPHostEntry IPEntry;
			try
			{
				IPEntry = Dns.GetHostEntry(request.ServerVariables["REMOTE_HOST"]);
				hostName = IPEntry.HostName;	
			}
			catch{}
			SqlConnection objConnection = new SqlConnection(Globals.ConnectionString);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand();
			System.DateTime i = Globals.TimeZoneOffSet;
			try
			{
				sqlCommand.Connection= objConnection;
				
				sqlCommand.CommandText = string.Format("INSERT INTO USER_LOG (USER_ID, DESCRIPTION, LOGTIME, HOST_NAME, HOST_IP,PROJECT_ID,HEADING_ID,LOG_TYPE,ACTION_WITH) VALUES({0},@Description, " + Globals.SqlTimeZoneOffset + ",@HostName,@HostIP,{1},{2},{3},{4})",iUserID,oDoc.ProjectID,oDoc.ID,(int)logType,(int)actionWith);
				sqlCommand.Parameters.AddWithValue("@Description", strMessage ?? string.Empty);
				sqlCommand.Parameters.AddWithValue("@HostName", hostName);
				sqlCommand.Parameters.AddWithValue("@HostIP", request.UserHostName ?? string.Empty);
				sqlCommand.ExecuteNonQuery();
			}
			catch{}
			objConnection.Close();
			objConnection = null;
			sqlCommand = null;
		}
		/// <summary>
		/// Uses the same SQL as the Heading overload, with the Document's ID written to HEADING_ID.
		/// </summary>
		public static void Add(LogType logType,ActionWith actionWith, int iUserID, string strMessage, Document oDoc,HttpRequest request)
		{
			string hostName = "Undefined";
			IPHostEntry IPEntry;
			try
			{
				IPEntry = Dns.GetHostEntry(request.ServerVariables["REMOTE_HOST"]);
				hostName = IPEntry.HostName;	
			}
			catch{}
			SqlConnection objConnection = new SqlConnection(Globals.ConnectionString);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand();
			System.DateTime i = Globals.TimeZoneOffSet;
			try
			{
				sqlCommand.Connection= objConnection;
				
				sqlCommand.CommandText = string.Format("INSERT INTO USER_LOG (USER_ID, DESCRIPTION, LOGTIME, HOST_NAME, HOST_IP,PROJECT_ID,HEADING_ID,LOG_TYPE,ACTION_WITH) VALUES({0},@Description, " + Globals.SqlTimeZoneOffset + ",@HostName,@HostIP,{1},{2},{3},{4})",iUserID,oDoc.ProjectID,oDoc.ID,(int)logType,(int)actionWith);
				sqlCommand.Parameters.AddWithValue("@Description", strMessage ?? string.Empty);
				sqlCommand.Parameters.AddWithValue("@HostName", hostName);
				sqlCommand.Parameters.AddWithValue("@HostIP", request.UserHostName ?? string.Empty);
				sqlCommand.ExecuteNonQuery();
			}
			catch{}
			objConnection.Close();
			objConnection = null;
			sqlCommand = null;
		}

		/// <summary>
		/// Logs an event with no project context, leaving out PROJECT_ID and ACTION_WITH.
		/// </summary>
		public static void Add(LogType logType, int iUserID, string strMessage, HttpRequest request)
		{
			string hostName = "Undefined";
			IPHostEntry IPEntry;
			try
			{
				IPEntry = Dns.GetHostEntry(request.ServerVariables["REMOTE_HOST"]);
				hostName = IPEntry.HostName;	
			}
			catch{}
			
			SqlConnection objConnection = new SqlConnection(Globals.ConnectionString);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand();
			System.DateTime i = Globals.TimeZoneOffSet;
			try
			{
				sqlCommand.Connection= objConnection;
				
				sqlCommand.CommandText = string.Format("INSERT INTO USER_LOG (USER_ID, DESCRIPTION, LOGTIME, HOST_NAME, HOST_IP,LOG_TYPE) VALUES({0},@Description, " + Globals.SqlTimeZoneOffset + ",@HostName,@HostIP,{1})",iUserID,(int)logType);
				sqlCommand.Parameters.AddWithValue("@Description", strMessage ?? string.Empty);
				sqlCommand.Parameters.AddWithValue("@HostName", hostName);
				sqlCommand.Parameters.AddWithValue("@HostIP", request.UserHostName ?? string.Empty);
				sqlCommand.ExecuteNonQuery();
			}
			catch{}
			objConnection.Close();
			objConnection = null;
			sqlCommand = null;
		}

		/// <summary>
		/// Sets the log out time
		/// </summary>
		public static void AddLogout(LogType logType, int iUserID)
		{
			string hostName = "Undefined";
			
			SqlConnection objConnection = new SqlConnection(Globals.ConnectionString);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand();
			System.DateTime i = Globals.TimeZoneOffSet;
			try
			{
				sqlCommand.Connection= objConnection;
				
				sqlCommand.CommandText = string.Format("INSERT INTO USER_LOG (USER_ID, DESCRIPTION, LOGTIME, HOST_NAME, HOST_IP,LOG_TYPE) VALUES({0},'{1}', " + Globals.SqlTimeZoneOffset + ",'{2}','{3}',{4})",iUserID,"Logout",hostName,hostName,(int)logType);
				sqlCommand.ExecuteNonQuery();
			}
			catch{}
			objConnection.Close();
			objConnection = null;
			sqlCommand = null;
		}

		

		/// <summary>
		/// Logs an action tied to a project only, with no heading or paragraph IDs.
		/// </summary>
		public static void Add(LogType logType,ActionWith actionWith, int iUserID, string strMessage,int iProjecctID, HttpRequest request)
		{
			string hostName = "Undefined";
			IPHostEntry IPEntry;
			try
			{
				IPEntry = Dns.GetHostEntry(request.ServerVariables["REMOTE_HOST"]);
				hostName = IPEntry.HostName;	
			}
			catch{}
			SqlConnection objConnection = new SqlConnection(Globals.ConnectionString);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand();
			System.DateTime i = Globals.TimeZoneOffSet;
			try
			{
				sqlCommand.Connection= objConnection;
				
				sqlCommand.CommandText = string.Format("INSERT INTO USER_LOG (USER_ID, DESCRIPTION, LOGTIME, HOST_NAME, HOST_IP,PROJECT_ID,LOG_TYPE,ACTION_WITH) VALUES({0},@Description, " + Globals.SqlTimeZoneOffset + ",@HostName,@HostIP,{1},{2},{3})",iUserID,iProjecctID,(int)logType,(int)actionWith);
				sqlCommand.Parameters.AddWithValue("@Description", strMessage ?? string.Empty);
				sqlCommand.Parameters.AddWithValue("@HostName", hostName);
				sqlCommand.Parameters.AddWithValue("@HostIP", request.UserHostName ?? string.Empty);
				sqlCommand.ExecuteNonQuery();
			}
			catch{}
			objConnection.Close();
			objConnection = null;
			sqlCommand = null;
		}


	}
}
