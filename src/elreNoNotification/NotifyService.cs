namespace elreNoNotification
{
	using System;
	using System.Data.SqlClient;
	using System.ServiceProcess;
	using System.Globalization;
	using System.Threading;
	using System.Timers;

	using BeldeRen;
	using BeldeRen.Utils;
	using BeldeRen.BaseClasses;
	using Pop3;

	public class NotifyService : ServiceBase
	{
		private System.ComponentModel.Container components;
		private System.Timers.Timer m_timer;
		private System.Timers.Timer m_StartUpTimer;
		private NotifyProcess m_NotifyProcess = new NotifyProcess();
		private Pop3Process m_Pop3Process = new Pop3Process();
		private DateTime m_TimeToRun;

		public NotifyService() : base()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			InitializeComponent();
			
			m_timer = new System.Timers.Timer(30000);  // Check every 30 seconds
			m_StartUpTimer = new System.Timers.Timer(10000);  // Fire once after 10 seconds

			m_StartUpTimer.Elapsed += new ElapsedEventHandler(this.m_StartUpTimer_Elapsed);
			m_StartUpTimer.Enabled = false;

			m_timer.Enabled = false;
			m_timer.Elapsed += new System.Timers.ElapsedEventHandler(this.m_timer_Elapsed);

			m_TimeToRun = System.Convert.ToDateTime("01/01/2006 " + Globals.NotifyTime);
			
		}

		
		// The main entry point for the process
		static void Main()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			BeldeRen.Debug.Trace(NotificationServiceResource.StartingMessage); 

			
			System.ServiceProcess.ServiceBase[] ServicesToRun;
	
			// More than one user Service may run within the same process. To add
			// another service to this process, change the following line to
			// create a second service object.
			ServicesToRun = new System.ServiceProcess.ServiceBase[] { new NotifyService() };

			System.ServiceProcess.ServiceBase.Run(ServicesToRun);
			
			
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			// 
			// NotifyService
			// 
			this.ServiceName = "elreNoNotification";

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );

		}


		protected override void OnStart(string[] args)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			m_timer.Enabled = true;
			m_StartUpTimer.Enabled = true;
			BeldeRen.Debug.Trace(string.Format(NotificationServiceResource.NotificationStartInfo, Globals.NotifyTime));

			m_NotifyProcess.Started = false;
		}

		protected override void OnStop()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			BeldeRen.Debug.Trace(string.Format(NotificationServiceResource.NotificationStopInfo, Globals.TimeZoneOffSet)); 
			m_timer.Enabled = false;
			m_StartUpTimer.Enabled = false;
			m_Pop3Process.Stop();
		}

		private void m_StartUpTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			m_StartUpTimer.Enabled = false;
			m_Pop3Process.Start();
			m_NotifyProcess.Started = false;
			// Reset time to start timer
			m_timer.Enabled = true;
		}

		private void m_timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			DateTime dtCurrent = Globals.TimeZoneOffSet;
			int nHours = System.Convert.ToInt32(dtCurrent.ToString("%H"));
			
			// Notification
			if (nHours == m_TimeToRun.Hour
				&& dtCurrent.Minute == m_TimeToRun.Minute
				&& !m_NotifyProcess.Started)
				m_NotifyProcess.Start();

			// Reset send time
			int nMinutesSinceRun = ((nHours * 60 + dtCurrent.Minute) - (m_TimeToRun.Hour * 60 + m_TimeToRun.Minute) + 1440) % 1440;
			if (nMinutesSinceRun > 10
				&& m_NotifyProcess.Started)
				m_NotifyProcess.Started = false;
		}

	}
}
