using System.Threading;
using System.Management;
using System.ServiceProcess;

using HARDMonitor.Properties;
using HARDMonitor.IO.Logger;

namespace HARDMonitor
{
    /// <summary>
    /// Represents the structure that holds Monitor settings.
    /// </summary>
    public struct MonitorSettings
    {
        #region Fields
        /// <summary>
        /// A ComputerInformation instance containing information about the computer to be logged.
        /// </summary>
        public readonly ComputerInformation computerInformation;
        /// <summary>
        /// A LogSettings array containing information about the enviorment to be logged.
        /// </summary>
        public readonly LogSettings[] logSettings;
        #endregion

        /// <summary>
        /// Create and insance of MonitorSettings structure.
        /// </summary>
        /// <param name="computerInformation">A ComputerInformation instance containing information about the computer to be logged.</param>
        /// <param name="logSettings">A LogSettings array containing information about the enviorment to be logged.</param>
        public MonitorSettings(ComputerInformation computerInformation, LogSettings[] logSettings)
        {
            // Pairs one computer with its log settings. Scheduler builds these only for computers
            // that have at least one LogSettings.
            this.computerInformation = computerInformation;
            this.logSettings = logSettings;
        }
    }
}
