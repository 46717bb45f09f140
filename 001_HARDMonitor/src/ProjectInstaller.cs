/*
 * Registers the service with Windows at install time: the install tool finds this class through
 * RunInstaller and installs an automatically starting service that runs as LocalSystem.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
namespace HARDMonitor
{
	//!+ Base class for class ProjectInstaller implementing installer
	[RunInstaller(true)]
    public class ProjectInstaller : Installer
	{
		private System.ComponentModel.IContainer components;
		private ServiceInstaller serviceInstaller;
		private ServiceProcessInstaller serviceProcessInstaller;

		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The ServiceName set here must stay equal to the one HARDMonitorService sets, so the
		/// installed entry matches the running service.
		/// </summary>
		private void InitializeComponent()
		{
			//					   
			// serviceProcessInstaller
			//					   
			this.serviceProcessInstaller = new ServiceProcessInstaller();
			this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
			this.serviceProcessInstaller.Password = null;
			this.serviceProcessInstaller.Username = null;
			// 
			// serviceInstaller
			// 
			this.serviceInstaller = new ServiceInstaller();
			this.serviceInstaller.Description = "Logs remote computer information into a local database.";
			this.serviceInstaller.DisplayName = "HARDMonitor Service";
			this.serviceInstaller.ServiceName = "HARDMonitor Service";
			this.serviceInstaller.StartType = ServiceStartMode.Automatic;
			Installers.AddRange(new Installer[] {this.serviceProcessInstaller, this.serviceInstaller});
		}
		public ProjectInstaller()
		{
			InitializeComponent();
		}
	}
}
