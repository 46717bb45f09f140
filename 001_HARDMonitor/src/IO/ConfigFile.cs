/*
 * Reads and writes four settings in a plain text file whose lines have the form "Name = value".
 * Every property access reopens the file. A getter scans for the first line starting with the
 * exact prefix and parses the rest. A setter loads all lines, replaces the first matching one and
 * writes the whole file back. Nothing but the file path is kept between calls, so edits by other
 * writers show up on the next read. Every I/O and parse error is swallowed, so getters fall back
 * to defaults and setters simply return.
 */
using System;
using System.IO;

namespace HARDMonitor.IO
{
    public class ConfigFile
    {
        /// <summary>
        /// Path of the file used on every property access; it is not checked here, so a missing
        /// file only shows up as default values from the getters.
        /// </summary>
        internal string ConfigurationFile;

        #region Variables parameterizing the configuration file

        /// <summary>
        /// Each prefix includes the spaces around the equals sign, so a line must match it exactly,
        /// case and spacing included; "Connection String=x" would not be found.
        /// </summary>
        private string _CONNECTION_STRING_ = "Connection String = ";
        private string _LOG_INTERVAL_ = "Log Interval = ";
        private string _RESCAN_INTERVAL_ = "Rescan Interval = ";
        private string _KEEP_DATABASE_CONNECTION = "Keep Database Connection = ";

        #endregion

        #region Constructions (including default)

        public ConfigFile(string configurationFile)
        {
            ConfigurationFile = configurationFile;
        }

        #endregion

        #region Properties

        public string ConnectionString
        {
            get { return GetConnectionString(); }
            set { SetConnectionString(value); }
        }

        public int LogInterval
        {
            get { return GetLogInterval(); }
            set { SetLogInterval(value); }
        }

        public int RescanInterval
        {
            get { return GetRescanInterval(); }
            set { SetRescanInterval(value); }
        }

        public bool KeepDatabaseConnection
        {
            get { return GetKeepDatabaseConnectionValue(); }
            set { SetKeepDatabaseConnectionValue(value); }
        }

        #endregion

        #region Private functionality


        /// <summary>
        /// Returns the text after the prefix on the first matching line, kept verbatim including
        /// trailing spaces; null means no such line or the file could not be opened.
        /// </summary>
        private string GetConnectionString()
        {
            string connectionString = null;

            // Declared outside the try so the finally block can close it even when reading fails.
            StreamReader strm = null;

            try
            {
                strm = new StreamReader( ConfigurationFile );

                while ( !strm.EndOfStream )
                {
                    String lineContent = strm.ReadLine();

                    //Trying to find the connection string property
                    if ( lineContent != "" )
                        if ( lineContent.Length >= _CONNECTION_STRING_.Length )
                            if ( lineContent.Substring( 0, _CONNECTION_STRING_.Length ) == _CONNECTION_STRING_ )
                            {
                                // Example: the line "Connection String = Server=a;Db=b" gives
                                // "Server=a;Db=b"; equals signs inside the value are kept because
                                // only the prefix length is cut off.
                                connectionString = lineContent.Substring( _CONNECTION_STRING_.Length );

                                // Only the first match counts; later duplicates of the key are
                                // ignored here and also by the setter.
                                break;
                            }
                }
            }
            catch ( Exception )
            {
                //Ignored
            }
            finally
            {
                // Closes the file also when a value can't be read.
                if ( strm != null ) strm.Close();
            }

            return connectionString;
        }

        /// <summary>
        /// Rewrites only the first line with the prefix; when none exists no line is appended, so
        /// the file is written back unchanged and the new value is lost.
        /// </summary>
        private void SetConnectionString(string connectionString)
        {
            try
            {
                // The whole file is read into memory first, since the same path is then
                // overwritten.
                string[] wholeConfigFile = File.ReadAllLines( ConfigurationFile );

                for ( int i = 0; i < wholeConfigFile.Length; i++ )
                {
                    if ( wholeConfigFile[i] != "" )
                        if ( wholeConfigFile[i].Length >= _CONNECTION_STRING_.Length )
                            if ( wholeConfigFile[i].Substring( 0, _CONNECTION_STRING_.Length ) == _CONNECTION_STRING_ )
                            {
                                wholeConfigFile[i] = _CONNECTION_STRING_ + connectionString;

                                break;
                            }
                }

                // Every line is written back, so the lines holding the other keys are kept as they
                // were.
                File.WriteAllLines( ConfigurationFile, wholeConfigFile );
            }
            catch ( Exception )
            {
                //Ignored
            }
        }

        /// <summary>
        /// Returns 0 when the line is missing; a value Convert.ToInt32 cannot parse, such as "10s",
        /// throws inside the try and also yields 0, because logInterval is only assigned after a
        /// successful parse.
        /// </summary>
        private int GetLogInterval()
        {
            int logInterval = 0;

            StreamReader strm = null;

            try
            {
                strm = new StreamReader( ConfigurationFile );

                while ( !strm.EndOfStream )
                {
                    String lineContent = strm.ReadLine();

                    //Trying to find the logInterval string property
                    if (lineContent != "")
                        if ( lineContent.Length >= _LOG_INTERVAL_.Length )
                            if ( lineContent.Substring( 0, _LOG_INTERVAL_.Length ) == _LOG_INTERVAL_ )
                            {
                                // Convert.ToInt32 tolerates surrounding whitespace, so "Log
                                // Interval =  15 " gives 15.
                                logInterval = Convert.ToInt32( lineContent.Substring( _LOG_INTERVAL_.Length ) );

                                break;
                            }
                }
            }
            catch ( Exception )
            {
                //Ignored
            }
            finally
            {
                // Closes the file also when a value can't be read.
                if ( strm != null ) strm.Close();
            }

            return logInterval;
        }

        private void SetLogInterval(int logInterval)
        {
            try
            {
                string[] wholeConfigFile = File.ReadAllLines( ConfigurationFile );

                for ( int i = 0; i < wholeConfigFile.Length; i++ )
                {
                    if ( wholeConfigFile[i] != "" )
                        if ( wholeConfigFile[i].Length >= _LOG_INTERVAL_.Length )
                            if ( wholeConfigFile[i].Substring( 0, _LOG_INTERVAL_.Length ) == _LOG_INTERVAL_ )
                            {
                                // The value is written with ToString and read back by
                                // GetLogInterval through Convert.ToInt32, so a value set here
                                // round-trips.
                                wholeConfigFile[i] = _LOG_INTERVAL_ + logInterval.ToString();

                                break;
                            }
                }

                File.WriteAllLines( ConfigurationFile, wholeConfigFile );
            }
            catch ( Exception )
            {
                //Ignored
            }
        }

        /// <summary>
        /// Same scan as GetLogInterval with its own prefix; missing or unparsable values give 0.
        /// </summary>
        private int GetRescanInterval()
        {
            int rescanInterval = 0;

            StreamReader strm = null;

            try
            {
                strm = new StreamReader( ConfigurationFile );

                while ( !strm.EndOfStream )
                {
                    String lineContent = strm.ReadLine();

                    //Trying to find the rescanInterval string property
                    if (lineContent != "")
                        if ( lineContent.Length >= _RESCAN_INTERVAL_.Length )
                            if ( lineContent.Substring( 0, _RESCAN_INTERVAL_.Length ) == _RESCAN_INTERVAL_ )
                            {
                                rescanInterval = Convert.ToInt32( lineContent.Substring( _RESCAN_INTERVAL_.Length ) );

                                break;
                            }
                }
            }
            catch ( Exception )
            {
                //Ignored
            }
            finally
            {
                // Closes the file also when a value can't be read.
                if ( strm != null ) strm.Close();
            }

            return rescanInterval;
        }

        /// <summary>
        /// Like SetLogInterval, a file without a "Rescan Interval = " line is not extended.
        /// </summary>
        private void SetRescanInterval(int rescanInterval)
        {
            try
            {
                string[] wholeConfigFile = File.ReadAllLines( ConfigurationFile );

                for ( int i = 0; i < wholeConfigFile.Length; i++ )
                {
                    if ( wholeConfigFile[i] != "" )
                        if ( wholeConfigFile[i].Length >= _RESCAN_INTERVAL_.Length )
                            if ( wholeConfigFile[i].Substring( 0, _RESCAN_INTERVAL_.Length ) == _RESCAN_INTERVAL_ )
                            {
                                wholeConfigFile[i] = _RESCAN_INTERVAL_ + rescanInterval.ToString();

                                break;
                            }
                }

                File.WriteAllLines( ConfigurationFile, wholeConfigFile );
            }
            catch ( Exception )
            {
                //Ignored
            }
        }

        /// <summary>
        /// Defaults to true when the file or line is missing or the value can't be parsed, unlike
        /// the interval getters, which default to 0.
        /// </summary>
        private bool GetKeepDatabaseConnectionValue()
        {
            bool keepDatabaseConnection = true;

            StreamReader strm = null;

            try
            {
                strm = new StreamReader( ConfigurationFile );

                while ( !strm.EndOfStream )
                {
                    String lineContent = strm.ReadLine();

                    //Trying to find the keepDatabaseConnection string property
                    if ( lineContent != "" )
                        if ( lineContent.Length >= _KEEP_DATABASE_CONNECTION.Length )
                            if ( lineContent.Substring( 0, _KEEP_DATABASE_CONNECTION.Length ) == _KEEP_DATABASE_CONNECTION )
                            {
                                // Convert.ToBoolean accepts "True" or "false" in any case but not
                                // "1" or "yes"; those throw and leave the default true.
                                keepDatabaseConnection = Convert.ToBoolean( lineContent.Substring( _KEEP_DATABASE_CONNECTION.Length ) );

                                break;
                            }
                }
            }
            catch ( Exception )
            {
                //Ignored
            }
            finally
            {
                // Closes the file also when a value can't be read.
                if ( strm != null ) strm.Close();
            }

            return keepDatabaseConnection;
        }

        private void SetKeepDatabaseConnectionValue(bool keepDatabaseConnection)
        {
            try
            {
                string[] wholeConfigFile = File.ReadAllLines( ConfigurationFile );

                for ( int i = 0; i < wholeConfigFile.Length; i++ )
                {
                    if ( wholeConfigFile[i] != "" )
                        if ( wholeConfigFile[i].Length >= _KEEP_DATABASE_CONNECTION.Length )
                            if ( wholeConfigFile[i].Substring( 0, _KEEP_DATABASE_CONNECTION.Length ) == _KEEP_DATABASE_CONNECTION )
                            {
                                // bool.ToString writes "True" or "False", which the getter parses
                                // back.
                                wholeConfigFile[i] = _KEEP_DATABASE_CONNECTION + keepDatabaseConnection.ToString();

                                break;
                            }
                }

                File.WriteAllLines( ConfigurationFile, wholeConfigFile );
            }
            catch ( Exception )
            {
                //Ignored
            }
        }


        #endregion
    }
}
