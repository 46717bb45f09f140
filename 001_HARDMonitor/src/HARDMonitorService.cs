using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ServiceProcess;
using HARDMonitor.IO;
using System.Threading;

namespace HARDMonitor
{
	//!+ Class HARDMonitorService
	class HARDMonitorService : System.ServiceProcess.ServiceBase
	{
		//!+ Control the starting and shutdown of the HARD Monitor service.
		private System.Timers.Timer m_timerInitializer;
		private Scheduler m_schedulerService;
		private System.ComponentModel.IContainer components;
		private int m_intIntervalSeconds;
		private int m_intRescanInterval;
		private bool m_boolKeepDatabaseConnection;
		private bool m_boolDeleteLogTables;

		public HARDMonitorService()
		{
			InitializeComponent();
			// OnStart only starts this timer; the scheduler is built on the timer's thread about
			// 250 ms later.
			this.m_timerInitializer = new System.Timers.Timer(250); // an interval of a miliseconds after the OnStart event.
			this.m_timerInitializer.AutoReset = false; // elapses once, so one scheduler is built
			this.m_timerInitializer.Elapsed += new System.Timers.ElapsedEventHandler(this.timerInitializer_Elapsed);
			this.m_timerInitializer.Disposed += new EventHandler(this.timerInitializer_Disposed);
		}

		//!+ Event fires when the timer is ready to set the service running.
		//!~ Disconnect the timing class from the instance of scheduler.
		private void timerInitializer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Seconds and minutes become milliseconds: a 30 s log interval gives 30000, a 5 min
			// rescan gives 300000.
			this.m_schedulerService = new Scheduler(this.m_intIntervalSeconds * 1000, this.m_intRescanInterval * 60000,
				this.m_boolKeepDatabaseConnection, this.m_boolDeleteLogTables);
			this.m_schedulerService.Start();
			this.m_timerInitializer.Stop();
		}

		//!+ Event fired when the timer shuts down.
		private void timerInitializer_Disposed(object sender, EventArgs e)
		{
			// The scheduler is null if the timer never elapsed; any exception from Stop is
			// dropped.
			try
			{
				this.m_schedulerService.Stop();
			}
			catch (Exception)
			{
			}
		}

		//!+ Event fired when the service is started.
		protected override void OnStart(string[] args)
		{
			//!+ Check if either the GUI has specified configuration settings or we should pull default from registry.
			try
			{
			// Arguments are log interval in seconds, rescan interval in minutes, then
			// keep-connection flag; with none, saved settings are used.
			if (args != null && args.Length > 0)
			{
				if (args.Length == 1)
				{
					this.m_intIntervalSeconds = Convert.ToInt32(args[0]);
					// Compare before saving: a log interval different from the saved one marks the
					// log tables for deletion.
					if (this.m_intIntervalSeconds != DatabaseManager.Instance.configFile.LogInterval)
					{
						this.m_boolDeleteLogTables = true;
					}
					DatabaseManager.Instance.configFile.LogInterval = m_intIntervalSeconds;
					// With one argument only the log interval is saved to settings.
					this.m_intRescanInterval = 0; // in effect, never rescan.
					this.m_boolKeepDatabaseConnection = true; // in effect, always keep connected with database.
				}
				if (args.Length == 2)
				{
					this.m_intIntervalSeconds = Convert.ToInt32(args[0]);
					this.m_intRescanInterval = Convert.ToInt32(args[1]);
					this.m_boolKeepDatabaseConnection = true;
					if (this.m_intIntervalSeconds != DatabaseManager.Instance.configFile.LogInterval)
					{
						this.m_boolDeleteLogTables = true;
					}
					DatabaseManager.Instance.configFile.LogInterval = m_intIntervalSeconds;
					DatabaseManager.Instance.configFile.RescanInterval = m_intRescanInterval;
					DatabaseManager.Instance.configFile.KeepDatabaseConnection = true; // in effect, always keep connected with database.
				}
				// Arguments past the third are ignored.
				if (args.Length >= 3)
				{
					this.m_intIntervalSeconds = Convert.ToInt32(args[0]);
					this.m_intRescanInterval = Convert.ToInt32(args[1]);
					this.m_boolKeepDatabaseConnection = Convert.ToBoolean(args[2]);
					if (this.m_intIntervalSeconds != DatabaseManager.Instance.configFile.LogInterval)
					{
						this.m_boolDeleteLogTables = true;
					}
					DatabaseManager.Instance.configFile.LogInterval = m_intIntervalSeconds;
					DatabaseManager.Instance.configFile.RescanInterval = m_intRescanInterval;
					DatabaseManager.Instance.configFile.KeepDatabaseConnection = m_boolKeepDatabaseConnection;
				}
			}
			else
			{
				this.m_intIntervalSeconds = DatabaseManager.Instance.configFile.LogInterval;
				this.m_intRescanInterval = DatabaseManager.Instance.configFile.RescanInterval;
				this.m_boolKeepDatabaseConnection = DatabaseManager.Instance.configFile.KeepDatabaseConnection;
			}
			}
			catch (Exception)
			{
				// A failed conversion or settings access lands here and is logged, since a service
				// shows no dialog; the timer still starts with whatever fields were set.
				IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Service", "Initialization Data Incomplete. Start the HARDMonitor Service from the settings client.",
					IO.Logger.Logger.Name(IO.Logger.Logger.Severity.Error));
			}
			this.m_timerInitializer.Start();
		}

		//!+ Event fired when the service is terminated.
		protected override void OnStop()
		{
			// Disposing the timer raises its Disposed event, which stops the scheduler.
			this.m_timerInitializer.Dispose();
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// HARDMonitorService
			// 
			this.ServiceName = "HARDMonitor Service";
		}

		#endregion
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
	}
}
