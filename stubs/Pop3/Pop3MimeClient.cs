// Stand-in for the POP3 MIME client library (namespace Pop3) used by the notification service; hands the POP3 work on to MailKit.
namespace Pop3
{
	using System;

	using MailKit.Net.Pop3;
	using MailKit.Security;
	using MimeKit;

	/// <summary>
	/// Receives the trace lines of a Pop3MimeClient.
	/// </summary>
	public delegate void TraceHandler(string traceText);

	/// <summary>
	/// POP3 client that logs in on Connect and returns each mail as an RxMailMessage.
	/// Message numbers are 1-based as in the POP3 protocol; deletions take effect at Disconnect (QUIT).
	/// </summary>
	public class Pop3MimeClient
	{
		private readonly string m_Host;
		private readonly int m_Port;
		private readonly bool m_UseSsl;
		private readonly string m_Username;
		private readonly string m_Password;
		private readonly Pop3Client m_Client = new Pop3Client();

		public event TraceHandler Trace;

		public Pop3MimeClient(string host, int port, bool useSsl, string username, string password)
		{
			m_Host = host;
			m_Port = port;
			m_UseSsl = useSsl;
			m_Username = username;
			m_Password = password;
		}

		/// <summary>Timeout in milliseconds for each server answer.</summary>
		public int ReadTimeout
		{
			get { return m_Client.Timeout; }
			set { m_Client.Timeout = value; }
		}

		/// <summary>Keep the raw text of each received mail (the MIME parser keeps it anyway).</summary>
		public bool IsCollectRawEmail { get; set; }

		/// <summary>Connects to the server and logs in.</summary>
		public void Connect()
		{
			CallTrace("Connect to {0}:{1}", m_Host, m_Port);
			m_Client.Connect(m_Host, m_Port, m_UseSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
			CallTrace("Log in as {0}", m_Username);
			m_Client.Authenticate(m_Username, m_Password);
		}

		/// <summary>STAT: number of mails and their total size in bytes.</summary>
		public bool GetMailboxStats(out int numberOfMails, out int mailboxSize)
		{
			numberOfMails = m_Client.Count;
			mailboxSize = (int)m_Client.Size;
			CallTrace("STAT {0} {1}", numberOfMails, mailboxSize);
			return true;
		}

		/// <summary>RETR: fetches and parses mail number messageNo (1-based); email is null when that fails.</summary>
		public bool GetEmail(int messageNo, out RxMailMessage email)
		{
			email = null;
			try
			{
				CallTrace("RETR {0}", messageNo);
				MimeMessage message = m_Client.GetMessage(messageNo - 1);
				email = RxMailMessage.FromMime(message);
				return true;
			}
			catch (Exception ex)
			{
				CallTrace("RETR {0} failed: {1}", messageNo, ex.Message);
				return false;
			}
		}

		/// <summary>DELE: marks mail number messageNo (1-based) for deletion.</summary>
		public void DeleteEmail(int messageNo)
		{
			CallTrace("DELE {0}", messageNo);
			m_Client.DeleteMessage(messageNo - 1);
		}

		/// <summary>QUIT: ends the session, which carries out the deletions.</summary>
		public void Disconnect()
		{
			CallTrace("QUIT");
			if (m_Client.IsConnected)
				m_Client.Disconnect(true);
		}

		private void CallTrace(string format, params object[] args)
		{
			TraceHandler handler = Trace;
			if (handler != null)
				handler("POP3 " + string.Format(format, args));
		}
	}
}
