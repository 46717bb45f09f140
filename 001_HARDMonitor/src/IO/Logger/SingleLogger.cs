namespace HARDMonitor.IO.Logger
{
    /// <summary>
    /// Represents a single logger.
    /// </summary>
    public sealed class SingleLogger
    {
        #region Static Properties

        /// <summary>
        /// Gets the single logger.
        /// </summary>
        public static Logger singleLogger
        {
            get { return SingleLogger.m_logger; }
        }

        /// <summary>
        /// Gets the single logger name.
        /// </summary>
        public static string LogFileName
        {
            get { return SingleLogger.DEFAULT_LOG_FILE_NAME; }
        }
        #endregion

        #region Static Fields

        /// <summary>
        /// DEFAULT_LOG_FILE_NAME is a const, so it is available here despite being declared below.
        /// First use of SingleLogger starts the writer thread.
        /// </summary>
        private static readonly Logger m_logger = new FileLogger(DEFAULT_LOG_FILE_NAME);
        private const string DEFAULT_LOG_FILE_NAME = "errlog.txt";

        #endregion

    }
}
