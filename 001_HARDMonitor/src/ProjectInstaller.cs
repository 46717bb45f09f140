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
		private ServiceInstaller serviceInstallerDemoProj;
		private ServiceProcessInstaller serviceProcessInstallerDemoProj;

		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs under LocalSystem, so no user name or password is needed; starts automatically at
		/// boot as HARDMonitor Service.
		/// </summary>
		private void InitializeComponent()
		{
			//					   
			// serviceProcessInstallerDemoProj
			//					   
			this.serviceProcessInstallerDemoProj = new ServiceProcessInstaller();
			this.serviceProcessInstallerDemoProj.Account = ServiceAccount.LocalSystem;
			this.serviceProcessInstallerDemoProj.Password = null;
			this.serviceProcessInstallerDemoProj.Username = null;
			// 
			// serviceInstallerDemoProj
			// 
			this.serviceInstallerDemoProj = new ServiceInstaller();
			this.serviceInstallerDemoProj.Description = "Logs remote computer information into a local database.";
			this.serviceInstallerDemoProj.DisplayName = "HARDMonitor Service";
			this.serviceInstallerDemoProj.ServiceName = "HARDMonitor Service";
			this.serviceInstallerDemoProj.StartType = ServiceStartMode.Automatic;
			Installers.AddRange(new Installer[] {this.serviceProcessInstallerDemoProj, this.serviceInstallerDemoProj});
		}
		public ProjectInstaller()
		{
			InitializeComponent();
		}
	}
}
