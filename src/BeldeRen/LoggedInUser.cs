/*
 * Holds one logged-in session's host name, IP address, login time and a User built from the user
 * ID, keeping the session ID both here and on that User so the two stay in step.
 */
using System;
using System.Web;
using System.Data.Common;

using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class LoggedInUser
	{
		DateTime m_LoggedInTime;
		string m_HostName;
		string m_IPAddress;

		User m_pUser;
		string m_SessionID;
		public LoggedInUser( string strSessionID, int iUserID, string strHostName, string strIPAddress )
		{
			// Read once at construction; no member changes it afterwards.
			m_LoggedInTime = Globals.TimeZoneOffSet;
			m_SessionID = strSessionID;
			m_HostName = strHostName;
			m_IPAddress = strIPAddress;
			m_pUser = new User( iUserID, "");
			// This goes through the User property, so it must follow the m_pUser assignment or it
			// would dereference null.
			User.SessionID = strSessionID;
		}

		public User User
		{
			get { return m_pUser; }
		}

		public string SessionID
		{
			get { return m_SessionID; }
			set
			{
				m_SessionID = value;
				User.SessionID = value;
			}
		}

		public string HostName
		{
			get { return m_HostName; }
		}
	
		public string IPAddress
		{
			get { return m_IPAddress; }
		}

		public DateTime LoginTime
		{
			get { return m_LoggedInTime; }
		}
	}
}
