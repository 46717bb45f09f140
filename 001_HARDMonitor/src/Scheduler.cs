/*
 * Drives periodic data collection. Start loads the computers and their log settings from the
 * database and hands them to the WMI repository, whose RepositoryInitialized event starts the job
 * timer. Each tick marks the collector as running, starts or resumes a single background writer
 * thread, and has the repository collect into a shared buffer that the writer thread drains into
 * the database, suspending itself when the buffer is empty. A second timer, created only for a
 * non-zero rescan interval, asks the repository to rescan unreached computers. Stop halts both
 * timers, closes the database connection and closes the shared logger.
 */
using System;
using System.Timers;
using System.Management;
using System.Threading;
using System.Collections;
using System.ServiceProcess;

using HARDMonitor.Properties;
using HARDMonitor.IO;
using HARDMonitor.IO.Logger;

namespace HARDMonitor
{
    public class Scheduler
    {
        #region Constructors
        /// <summary>
        /// Both intervals go to System.Timers.Timer, so they are in milliseconds.
        /// </summary>
        public Scheduler(double tickInterval, double rescanInterval, bool keepDatabaseConnectionAfterLogJob, bool deleteLogTables)
        {
            // When rescanInterval is non-zero, this creates and starts the rescan timer, before
            // the repository and buffer are assigned below.
            this.UnreachedComputersRescanInterval = rescanInterval;
            this.m_boolDeleteLogTables = deleteLogTables;
            //the objet that stores data about qeueries
            this.m_recordsBuffer = new SafeBuffer<CollectedData>();
            //object that hold all computers to be checked
            this.m_wmiRepository = new WMIRepository();
            this.m_timerJobScheduler = new System.Timers.Timer(tickInterval);
            // Runs after the timer and repository are assigned so that its null checks pass and
            // the handlers get attached. keepDatabaseConnection is assigned after it because
            // Initialize resets it to false.
            this.Initialize();
            this.keepDatabaseConnection = keepDatabaseConnectionAfterLogJob;
        }

        #endregion

        #region Protected Methods
        protected virtual void Initialize()
        {
            this.m_boolIsCollectorRunning = false;
            // The constructor sets keepDatabaseConnection from its argument after this.
            this.keepDatabaseConnection = false;

            if (this.m_timerJobScheduler != null)
            {
                m_timerJobScheduler.Elapsed += new System.Timers.ElapsedEventHandler(timerJobScheduler_Elapsed);
            }

            if (this.m_wmiRepository != null)
            {
                this.m_wmiRepository.RepositoryInitialized += new WMIRepository.RepositoryInitializedEventHandler(wmiRepository_RepositoryInitialized);
                this.m_wmiRepository.CollecterJobCompleted += new WMIRepository.CollecterJobCompletedEventHandler(wmiRepository_CollecterJobCompleted);
            }
        }
        #endregion

        #region Event Handlers
        void wmiRepository_RepositoryInitialized(object sender, System.EventArgs e)
        {
            // Collection ticks begin only once the repository reports it is ready.
            this.m_timerJobScheduler.Start();
        }

        void wmiRepository_CollecterJobCompleted(object sender, System.EventArgs e)
        {
            this.m_boolIsCollectorRunning = false;
        }
        private void timerJobScheduler_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.m_boolIsCollectorRunning = true;
            StartDatabaseWriterThread();

            try
            {
                // A failure here is logged as a warning and leaves the timer running, so the next
                // tick tries again.
                m_wmiRepository.CollectAllData(m_recordsBuffer);
            }
            catch(System.Exception exception)
            {
                SingleLogger.singleLogger.Log("HARDMonitor Service Scheduler", exception.Message, Logger.Name(Logger.Severity.Warning));
            }
        }

        private void timerRescanUnreachedComputers_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.m_wmiRepository.RescanUnresolvedComputers();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Retrieves information about the computers wich logging is to be done.
        /// </summary>
        /// <returns>Returns an array of MonitorSettings containint informations about the computers to be logged.</returns>
        private MonitorSettings[] GetMonitorSettings()
        {
            ArrayList monitorSettingsList = new ArrayList();
            ComputerInformation[] computerInformationArray = m_dbmDatabase.GetInformationForCurrentlyLoggingComputers();
            
            if(computerInformationArray != null)
            {
                LogSettings[] tempLogSettings;

                foreach(ComputerInformation computerInformationObject in computerInformationArray)
                {
                    // Log tables are deleted only on the first call, because the flag is cleared
                    // at the end of this method.
                    if (m_boolDeleteLogTables)
                    {
                        HARDMonitor.IO.DatabaseManager.Instance.DeleteTable(computerInformationObject.ComputerIdentificator);
                    }

                    tempLogSettings = m_dbmDatabase.GetLogSettingsArray(computerInformationObject.ComputerIdentificator);
                    if (tempLogSettings != null && tempLogSettings.Length > 0)
                    {
                        monitorSettingsList.Add(new MonitorSettings(computerInformationObject, tempLogSettings));
                    }
                    else
                    {
                        // A computer without log settings has its settings deleted and is left out
                        // of the result.
                        m_dbmDatabase.DeleteComputerLogSettings(computerInformationObject.ComputerIdentificator);
                    }
                }
            }

            this.m_boolDeleteLogTables = false;

            // Returns an empty array when no computer is logging or none has settings.
            return (MonitorSettings[])monitorSettingsList.ToArray(typeof(MonitorSettings));
        }

        /// <summary>
        /// Creates a thread to perform writing of logging data to database.
        /// </summary>
        private void StartDatabaseWriterThread()
        {
            if (this.m_databaseWriterThread == null)
            {
                // Writes one buffered record per pass. When the buffer is empty, the thread
                // suspends itself. After it is resumed, it closes the connection if
                // keepDatabaseConnection is false and then returns to draining.
                this.m_databaseWriterThread = new Thread(delegate()
                {
                    while (true)
                    {
                        if (this.m_recordsBuffer.Count > 0)
                        {
                            this.m_dbmDatabase.DataBaseWriter(m_recordsBuffer.RemoveFirst());
                        }
                        else
                        {
                            this.m_databaseWriterThread.Suspend();
                            if (!this.keepDatabaseConnection)
                            {
                                HARDMonitor.IO.DatabaseManager.Instance.CloseDatabaseConnection(false);
                            }
                        }
                    }
                });

                this.m_databaseWriterThread.Name = "Database Writer";
                this.m_databaseWriterThread.IsBackground = true;
            }

            // The state includes Background because IsBackground is set before starting. A new
            // thread is started, a suspended one is resumed, and one in any other state is left
            // alone.
            if (this.m_databaseWriterThread.ThreadState == (ThreadState.Background | ThreadState.Unstarted))
            {
                this.m_databaseWriterThread.Start();
            }
            else if (this.m_databaseWriterThread.ThreadState == (ThreadState.Background | ThreadState.Suspended))
            {
                this.m_databaseWriterThread.Resume();
            }
        }
        #endregion

        #region Properties
        public double Interval
        {
            get { return this.m_timerJobScheduler.Interval; }
            set { this.m_timerJobScheduler.Interval = value; }
        }

        public double UnreachedComputersRescanInterval
        {
            get 
            {
                if (this.m_timerRescanUnreachedComputers != null)
                {
                    return this.m_timerRescanUnreachedComputers.Interval;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Zero only stops an existing timer. The timer object and its interval remain, so
                // the getter still reports the old interval.
                if (value == 0)
                {
                    if (this.m_timerRescanUnreachedComputers != null)
                    {
                        this.m_timerRescanUnreachedComputers.Stop();
                    }
                }
                else
                {
                    if (this.m_timerRescanUnreachedComputers == null)
                    {
                        this.m_timerRescanUnreachedComputers = new System.Timers.Timer(value);
                        this.m_timerRescanUnreachedComputers.Elapsed += new System.Timers.ElapsedEventHandler(timerRescanUnreachedComputers_Elapsed);
                        this.m_timerRescanUnreachedComputers.Start();
                    }
                    else
                    {
                        // Changing the interval here does not restart a timer that an earlier zero
                        // value stopped.
                        this.m_timerRescanUnreachedComputers.Interval = value;
                    }
                }
            }
        }
        #endregion

        #region Public Methods
        public void Start()
        {
            //get the database object
            this.m_dbmDatabase = HARDMonitor.IO.DatabaseManager.Instance;

            bool rescanComputers = false;
            
            try
            {
                // Throws when no rescan timer was ever created; the catch then leaves
                // rescanComputers false.
                rescanComputers = (this.m_timerRescanUnreachedComputers.Interval != 0);
            }
            catch(System.Exception){}

            this.m_wmiRepository.CreateRepository(this.GetMonitorSettings(), rescanComputers);
        }

        public void Stop()
        {
            if (this.m_timerJobScheduler.Enabled)
            {
                this.m_timerJobScheduler.Stop();
            }
            // Stops the rescan timer through the property setter.
            this.UnreachedComputersRescanInterval = 0;
            if (this.m_dbmDatabase != null)
            {
                this.m_dbmDatabase.CloseDatabaseConnection(true);
            }
            // Closes the process-wide logger; after this, entries passed to its Log methods are
            // still queued but no longer written.
            SingleLogger.singleLogger.Close();
        }
        #endregion

        #region Private Members

        private System.Timers.Timer m_timerJobScheduler;
        private System.Timers.Timer m_timerRescanUnreachedComputers;
        private HARDMonitor.IO.DatabaseManager m_dbmDatabase;
        private WMIRepository m_wmiRepository;
        private SafeBuffer<CollectedData> m_recordsBuffer;
        /// <summary>
        /// Set true at each tick and false when the repository reports that its collection job
        /// completed.
        /// </summary>
        private bool m_boolIsCollectorRunning;
        private Thread m_databaseWriterThread;
        /// <summary>
        /// When false, the writer thread closes the database connection each time it is resumed
        /// after emptying the buffer.
        /// </summary>
        public bool keepDatabaseConnection;
        bool m_boolDeleteLogTables;
        #endregion
    }
}
