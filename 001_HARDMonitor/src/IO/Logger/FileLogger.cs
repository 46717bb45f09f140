using System;
using System.IO;
using System.Text;

namespace HARDMonitor.IO.Logger
{
    /// <summary>
    /// Represents the logging of errors to a log file.
    /// </summary>
    public sealed class FileLogger : Logger
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the FileLogger class.
        /// </summary>
        public FileLogger(string fileName)
        {
            this.m_strFileName = fileName;
        }

        /// <summary>
		/// Creates a log file with the name of current date.
		/// </summary>
		public FileLogger()
		{
           SetLogFileName();
        }
        #endregion

        #region Private

        //Creates log file with the current date + ".txt" suffix
		private void SetLogFileName()
		{
			// The day has two digits and the month has no leading zero. The file name is relative
			// to the current directory.
			m_strFileName = DateTime.Now.ToString("dd-M-yyyy") + ".txt";
		}
        #endregion

        #region Public Methods

        /// <summary>
        /// Resets the log entries (the log file is truncated).
        /// </summary>
        public override void ResetLogRecords()
        {
            // File.Create truncates an existing file to zero length. Dispose releases the handle
            // so appends can reopen it. A missing file is not created.
            if (File.Exists(m_strFileName))
            {
                File.Create(m_strFileName).Dispose();
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the log file name.
        /// </summary>
        public string LogFileName { 
            get 
            { 
                // Reading this property creates an empty file if none exists.
                if(!File.Exists(m_strFileName))
                    File.Create(m_strFileName).Dispose();
                    
                return m_strFileName;
            }
        }
        #endregion // of properties

        #region Overriden Methods

        /// <summary>
        /// Saves the log entry record to a log file.
        /// </summary>
        /// <param name="record">A LoggerRecord instance representing the Log entry.</param>  
        protected override void SaveLog(LoggerRecord record)
        {
           try
            {
                // One line per record: level, time, client and message joined by Separator,
                // written as UTF-16. Write failures are dropped so the logger thread keeps
                // running.
                File.AppendAllText(m_strFileName, record.Level + Separator + record.Date + Separator + record.Client + Separator + record.Message + Environment.NewLine, Encoding.Unicode);
            }
            catch (Exception)
            {
            }
        }
        #endregion // of methods

        #region Private Members

        private string m_strFileName;

        #endregion
    }
}
