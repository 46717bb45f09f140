using System;
using System.Threading;
using System.Collections.Generic;

namespace HARDMonitor.IO.Logger
{
    /// <summary>
    /// Represents the base class for a logger.
    /// </summary>
    public abstract class Logger
    {
        /// <summary>
        /// Value writes these numbers; Name writes the member names.
        /// </summary>
        public enum Severity
        {
            Information     = 1,
            Warning         = 2,
            Error           = 3
        }

        #region Public Properties

        /// <summary>
        /// Value for the Log levels.
        /// </summary>
        public static string Value(Severity sev_type)
        {
            return ((int)sev_type).ToString();
        }

        /// <summary>
        /// Name for the Log levels.
        /// </summary>
        public static string Name(Severity sev_type)
        {
            return sev_type.ToString();
        }

        #endregion

        #region ctor()

        /// <summary>
        /// Every logger starts its own drain thread. It runs as a background thread so it never
        /// keeps the service process alive.
        /// </summary>
        public Logger()
        {
            m_LoggerThread = new Thread(LoggerJob);
            m_LoggerThread.IsBackground = true;
            m_LoggerThread.Start();
        }
        #endregion

        ~Logger()
        {
            m_LoggerThread.Abort();
        }

        #region thread function for Logger 
        /// <summary>
        /// Runs until aborted. GetMsg blocks while the queue is empty, so an idle thread waits
        /// rather than spins.
        /// </summary>
        private void LoggerJob()
        {
            do
            {
                SaveLog(Buffer.GetMsg());
            } while (true);
        }
        #endregion

        #region Inner Classes

        /// <summary>
        /// Represents a specific (single) log entry.
        /// </summary>
        protected class LoggerRecord
        {
            #region Constructor

            public LoggerRecord(string level, string client, string message)
            {
                this.m_level = level;
                this.m_strClient = client;
                this.m_strMessage = message;
            }
            #endregion

            #region Properties
            public string Level
            {
                get { return m_level; }
            }

            public string Date
            {
                get { return m_dtLogMoment.ToString(); }
            }

            public string Client
            {
                get { return m_strClient; }
            }

            public string Message
            {
                get { return m_strMessage; }
            }
            #endregion

            #region Fields
            /// <summary>
            /// The timestamp is taken when Log is called, not when the record reaches the file.
            /// </summary>
            private readonly DateTime m_dtLogMoment = DateTime.Now;
            private string m_level;
            private string m_strClient;
            private string m_strMessage;
            #endregion
        }
        #endregion Inner Class LoggerRecord

        #region writer reader class for syncronization of logger messages
        /// <summary>
        /// Each Logger instance has its own Buffer, drained by its own thread.
        /// </summary>
        private class WriterReader
        {
            Queue<LoggerRecord> m_MsgQueue = new Queue<LoggerRecord>();

            internal void AddMsg(LoggerRecord logRecord)
            {
                lock (m_MsgQueue)
                {
                    m_MsgQueue.Enqueue(logRecord);
                    // Wakes one thread waiting in GetMsg. Pulse is only legal while holding the
                    // lock.
                    Monitor.Pulse(m_MsgQueue);
                }
            }

            internal LoggerRecord GetMsg()
            {
                LoggerRecord Rcd;

                lock (m_MsgQueue)
                {
                    // Loops rather than tests once, so the queue is re-checked after every wake-up
                    // before Dequeue.
                    while(Count == 0)
                    {
                        Monitor.Wait(m_MsgQueue);
                    }
                    Rcd = m_MsgQueue.Dequeue();
                }

                return Rcd;
            }

            internal int Count {get{ return m_MsgQueue.Count; }}
        }

        private WriterReader Buffer = new WriterReader();
        #endregion

        #region Protected Methods

        /// <summary>
        /// Saves the log entry.
        /// </summary>
        /// <param name="record">An LogerRecord instance representing the Log entry.</param>
        protected abstract void SaveLog(LoggerRecord record);

        #endregion

        #region Public Methods

        /// <summary>
        /// Logs an Exception object resulted in a catch block.
        /// </summary>
        /// <param name="client">The location where the event happened.</param>
        /// <param name="exception">The exception whose message is logged.</param>
        public void Log(string client, Exception exception, string level)
        {
            Log(client, exception.Message, level);
        }

        /// <summary>
        /// Logs a string event.
        /// </summary>
        /// <param name="client">The location where the event happened.</param>
        /// <param name="message">The event message.</param>
        public void Log(string client, string message, string level)
        {
            // Only enqueues. The file write happens later on the logger thread, so callers never
            // block on disk I/O.
            Buffer.AddMsg(new LoggerRecord(level, client, message));
        }

        /// <summary>
        /// Stops the logging thread.
        /// </summary>
        public void Close()
        {
            // Records still in the queue when the thread is aborted are not written. Exceptions
            // from Abort are discarded.
            if (m_LoggerThread != null)
            {
                try
                {
                    m_LoggerThread.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Resets the stored log data.
        /// </summary>
        public abstract void ResetLogRecords();
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the separator for logging.
        /// </summary>
        public string Separator
        {
            get { return _SEPARATOR_; }
            set { _SEPARATOR_ = value; }
        }
        #endregion

        #region Private 
        private string _SEPARATOR_ = ", ";
        private Thread m_LoggerThread;
        #endregion

    }
}
