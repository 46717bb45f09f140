using System;
using System.Collections;
using System.Management;
using System.Threading;

namespace HARDMonitor
{
    /// <summary>
    /// Matches all the known WMIInterpretor instances against the given repository, to be later selected.
    /// </summary>
    public class WMIRepository
    {
        #region Private instances

        private ArrayList m_computerRepository;
        private ArrayList m_pendingMonitorSettings;

        private int m_intTotalComputerToBeProcessed;

        private bool m_boolRepositoryInitializedEventFired;
        private bool m_boolBuildUnresolvedRepository;

        private bool m_boolUnresolvedComputersScannerRunning;
        private bool m_boolLastValueInUnresolvedRepositoryFlag;

        #endregion

        #region Construction (including default)

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WMIRepository()
        {
            m_computerRepository = ArrayList.Synchronized(new ArrayList());
            m_pendingMonitorSettings = ArrayList.Synchronized(new ArrayList());
        }


        #endregion

        #region Events

        /// <summary>
        /// Signifies an initial event to be used at the time the repository has built its initial repository with the same
        /// order as the computers have been inserted into the configuration file.
        /// It is not guaranteed that the matching order will always be followed.
        /// </summary>
        internal event RepositoryInitializedEventHandler RepositoryInitialized;
        internal delegate void RepositoryInitializedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Signifies an event using which the Collecting instances would know when their job is done.
        /// </summary>
        internal event CollecterJobCompletedEventHandler CollecterJobCompleted;
        internal delegate void CollecterJobCompletedEventHandler(object sender, EventArgs e);
        
        #endregion

        #region Private functionality

        protected class ConnectorAsyncState
        {
            public readonly MonitorSettings monitorSettings;
            public ManagementScope managementScope;

            public ConnectorAsyncState(MonitorSettings monitorSettings, ManagementScope managementScope)
            {
                this.monitorSettings = monitorSettings;
                this.managementScope = managementScope;
            }
        }

        private void AddInterpretorEntry(MonitorSettings monitorSettings)
        {
            ConnectionOptions con = new ConnectionOptions();

            if (monitorSettings.computerInformation.Username != string.Empty &&
                monitorSettings.computerInformation.Password != string.Empty)
            {
                con.Username = monitorSettings.computerInformation.Username;
                con.Password = monitorSettings.computerInformation.Password;
            }

            if (!String.IsNullOrEmpty(monitorSettings.computerInformation.Domain))
            {
                switch (monitorSettings.computerInformation.HandshakeAuthenticationProtocol)
                {
                    case (AuthenticationProtocol.NTLM):
                        con.Authority = "NTLMDomain:";
                        con.Impersonation = ImpersonationLevel.Default;
                        break;

                    case (AuthenticationProtocol.Kerberos):
                        con.Authority = "Kerberos:";
                        con.Impersonation = ImpersonationLevel.Impersonate;
                        break;
                }
                con.Authority += monitorSettings.computerInformation.Domain;
            }

            //For StdRegProv functionality
            con.EnablePrivileges = true;

            //SetConnectionTimeout
            con.Timeout = monitorSettings.computerInformation.connectTimeout;

            ManagementPath computerIPPath;
            string path = System.Net.IPAddress.Loopback.ToString();

            if (!String.IsNullOrEmpty(monitorSettings.computerInformation.ComputerIdentificator))
                path = String.Format(@"\\{0}\root\cimv2", monitorSettings.computerInformation.ComputerIdentificator);

            computerIPPath = new ManagementPath(path);

            ManagementScope scope = new ManagementScope(computerIPPath, con);


            Thread connectionThread = new System.Threading.Thread(ConnectScope);
            connectionThread.IsBackground = true;
            connectionThread.Start(new ConnectorAsyncState(monitorSettings, scope));
            
        }
        
        private void ConnectScope(object connectorAsyncState)
        {
            bool isConnectionFailure = true;

            try
            {
                //Connect
                ((ConnectorAsyncState)connectorAsyncState).managementScope.Connect();
                if (((ConnectorAsyncState)connectorAsyncState).managementScope.IsConnected)
                {
                    if (Monitor.TryEnter(m_computerRepository.SyncRoot, Timeout.Infinite))
                    {
                        m_computerRepository.Add(new WMInterogator(((ConnectorAsyncState)connectorAsyncState).managementScope, ((ConnectorAsyncState)connectorAsyncState).monitorSettings.logSettings));

                        if (RepositoryInitialized != null && !m_boolRepositoryInitializedEventFired)
                        {
                            m_boolRepositoryInitializedEventFired = true;
                            RepositoryInitialized(this, new EventArgs());
                        }

                        Monitor.PulseAll(m_computerRepository.SyncRoot);
                        Monitor.Exit(m_computerRepository.SyncRoot);

                        isConnectionFailure = false;
                    }
                }
            }
            catch (ManagementException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Runtime.InteropServices.COMException) { }
            catch (InvalidCastException) { }

            if (isConnectionFailure && m_boolBuildUnresolvedRepository && !m_pendingMonitorSettings.Contains(((ConnectorAsyncState)connectorAsyncState).monitorSettings))
                m_pendingMonitorSettings.Add(((ConnectorAsyncState)connectorAsyncState).monitorSettings);
            else if (!isConnectionFailure)
                m_pendingMonitorSettings.Remove(((ConnectorAsyncState)connectorAsyncState).monitorSettings);
        }

        private void TryResolve(MonitorSettings monitorSettings)
        {
            System.Net.NetworkInformation.Ping pinger = new System.Net.NetworkInformation.Ping();
            pinger.PingCompleted += new System.Net.NetworkInformation.PingCompletedEventHandler(pinger_PingCompleted);
            pinger.SendAsync(monitorSettings.computerInformation.ComputerIdentificator, monitorSettings);
           
        }

        void pinger_PingCompleted(object sender, System.Net.NetworkInformation.PingCompletedEventArgs e)
        {
            ((System.Net.NetworkInformation.Ping)sender).Dispose();
            if (e.Reply != null && e.Reply.Status == System.Net.NetworkInformation.IPStatus.Success)
            {
                AddInterpretorEntry((MonitorSettings)e.UserState);
            }
            if (m_boolLastValueInUnresolvedRepositoryFlag)
            {
                m_boolLastValueInUnresolvedRepositoryFlag = false;
                m_boolUnresolvedComputersScannerRunning = false;
            }
        }


        #endregion

        #region Public functionality

        /// <summary>
        /// Populates the WMI repository by connecting to every computer within the monitorSettingsList, should they be turned on and accessible.
        /// Since this computer is connecting in an asynchronous manner, no given order is guaranteed at this point.
        /// </summary>
        /// <param name="monitorSettingsList">An list of MonitorSettings instances to be interrogated.</param>
        public void CreateRepository(MonitorSettings[] monitorSettingsList, bool buildUnresolvedRepository)
        {
            m_boolRepositoryInitializedEventFired = false;

            m_boolBuildUnresolvedRepository = buildUnresolvedRepository;
            m_intTotalComputerToBeProcessed = monitorSettingsList.Length;

            m_computerRepository.Clear();
            for (int i = 0; i < monitorSettingsList.Length; i++)
            {
                try
                {
                    AddInterpretorEntry(monitorSettingsList[i]);
                }
                catch (Exception ex)
                {
                    IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Service Repository", ex.Message, IO.Logger.Logger.Name(IO.Logger.Logger.Severity.Warning));
                }
            }
        }

        /// <summary>
        /// Once the timed object "knocks", the unresolved repository has to again be iterated untill it's empty, or there's a major BSOD.
        /// </summary>
        public void RescanUnresolvedComputers()
        {
            if (!m_boolUnresolvedComputersScannerRunning)
            {
                if (Monitor.TryEnter(m_pendingMonitorSettings.SyncRoot, Timeout.Infinite))
                {
                    if (m_pendingMonitorSettings.Count != 0)
                    {
                        m_boolUnresolvedComputersScannerRunning = true;

                        //Try to resolve all of them
                        for (int i = 0; i < m_pendingMonitorSettings.Count; i++)
                        {
                            if (i == m_pendingMonitorSettings.Count - 1)
                            {
                                m_boolLastValueInUnresolvedRepositoryFlag = true;
                            }

                            TryResolve((MonitorSettings)m_pendingMonitorSettings[i]);
                        }
                    }

                    Monitor.PulseAll(m_pendingMonitorSettings.SyncRoot);
                    Monitor.Exit(m_pendingMonitorSettings.SyncRoot);
                }
            }
        }


        #region Collector functionality

        private delegate void Collector(SafeBuffer<CollectedData> safeBuffer);

        /// <summary>
        /// Using all the existing repository elements, populated into the computerRepository, collects the information given by the active user plugins (dlls).
        /// </summary>
        /// <param name="collectedDataBuffer">Storage of CollectedData generic objects to be populated from within this local buffer AND then exported.</param>
        /// <exception cref="Exception">A rather non-critical exception is thrown when the computerRepository has NOT been populated in advance using CreateRepository method.</exception>
        public void CollectAllData(SafeBuffer<CollectedData> collectedDataBuffer)
        {
            //Populate all of them asynchronously
            if (m_computerRepository.Count == 0)
                throw new Exception("The repository must be first populated using the CreateRepository method.");

            // The job is completed when the last collector still running finishes.
            int runningCollectors = m_computerRepository.Count;

            for (int i = 0; i < m_computerRepository.Count; i++)
            {
                Collector collectorDelegate = new Collector(((WMInterogator)m_computerRepository[i]).CollectData);

                collectorDelegate.BeginInvoke(
                    collectedDataBuffer,
                    delegate(IAsyncResult result)
                    {
                        // A computer that stops answering fails its collection; that is logged, and
                        // the service goes on.
                        try
                        {
                            collectorDelegate.EndInvoke(result);
                        }
                        catch (Exception ex)
                        {
                            IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Service Repository", ex.Message, IO.Logger.Logger.Name(IO.Logger.Logger.Severity.Warning));
                        }

                        if (Interlocked.Decrement(ref runningCollectors) == 0)
                        {
                            if (CollecterJobCompleted != null)
                                CollecterJobCompleted(this, new EventArgs());
                        }
                    }
                    , null);
            }
        }

        #endregion

        #endregion



    }
}
