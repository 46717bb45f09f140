using System.ServiceProcess;


namespace HARDMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            System.Threading.ThreadPool.SetMaxThreads(300, 2000); 

            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new HARDMonitorService() 
			};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
