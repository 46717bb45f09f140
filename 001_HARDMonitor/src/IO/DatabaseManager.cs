#region Namespace Imports

using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Management;
using System.Collections;
using System.Windows.Forms;

using Microsoft.Win32;

using HARDMonitor.IO.Logger;

#endregion
namespace HARDMonitor.IO
{
	/// <summary>
	/// Class DatabaseManger is used as database for the HARDMonitorService.
	/// 
	/// It is implemented using the singleton pattern, so there should be only one instance running
	/// anytime.
	/// </summary>
	public class DatabaseManager
		{
		#region member variables and properties

		/// <summary>
		/// Instance of the DatabaseManager.
		/// </summary>
		private static DatabaseManager	m_dbmDatabase;

		/// <summary>
		/// Serializes RebuildManager calls.
		/// </summary>
		private static readonly object	m_objRebuildLock = new object();

		/// <summary>
		/// Contains the settings loaded from the ConfigFile.
		/// </summary>
		public  ConfigFile				configFile;

		/// <summary>
		/// Contains the ConnectionString for the database, must be set in the txt config file.
		/// </summary>
		private string					m_strDatabaseConnectionString;

		/// <summary>
		/// Contains a new SqlConnection, created by the connection string.
		/// </summary>
		private SqlConnection			m_sqlconnDataBaseConnection;
		#endregion

		#region constuctor

		/// <summary>
		/// Instantiates a new instance of DatabaseManager.
		/// </summary>
		private DatabaseManager()
			{
			try
				{
				// initialize the config file
				string strLocation	= Assembly.GetExecutingAssembly().Location;
				       // Cuts the executable file name but keeps the trailing backslash, so
				       // "C:\Svc\HARDMonitorService.exe" becomes "C:\Svc\". Settings.txt is
				       // therefore always read from the service's own folder, not the working
				       // directory.
				       strLocation	= strLocation.Substring(0, strLocation.LastIndexOf("\\") + 1);
				configFile			= new ConfigFile(strLocation + "Settings.txt");

				// fetch the connection string and try to connect to the database
				m_strDatabaseConnectionString	= configFile.ConnectionString;
				// The connection is only created here, not opened. Each database method opens it
				// lazily through IsDatabaseConnectionClosed and OpenDatabaseConnection.
				m_sqlconnDataBaseConnection		= new SqlConnection(m_strDatabaseConnectionString);
				}
			catch (Exception exc)
				{
				// write message to log and show messagebox
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Error));
				// Any failure while reading the settings or building the connection is logged,
				// shown to the user, and ends the application. The instance is then left with
				// whichever fields were set before the failure.
				System.Windows.Forms.MessageBox.Show(exc.Message, "HARDMonitor Service Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
				}
			}

		/// <summary>
		/// Static constructor for the DatabaseManager, initializes the singleton.
		/// </summary>
		static DatabaseManager()
			{
			// The static constructor runs once, before the first access to Instance. The settings
			// file is therefore read the first time any static member of this class is touched.
			m_dbmDatabase = new DatabaseManager();
			}
		#endregion

		#region instance property

		/// <summary>
		/// Property returns the current (and only) running instance of the DatabaseManager.
		/// </summary>
		public static DatabaseManager Instance
			{
			get{return m_dbmDatabase;}
			}

		#endregion

		#region identifier escaping

		/// <summary>
		/// Escapes a name for use inside square brackets of a SQL statement.
		/// </summary>
		/// <param name="name">Table or column name.</param>
		/// <returns>Name with every closing bracket doubled.</returns>
		private static string EscapeIdentifier(string name)
			{
			// Only the closing bracket needs doubling inside [ ] quoting, so "a]b" becomes "a]]b"
			// and stays one identifier. A null name is passed through as null.
			return name == null ? null : name.Replace("]", "]]");
			}
		#endregion

		#region DatabaseWriter

		/// <summary>
		/// Method interprets the received DataCollection object, creats the corresponding columns within the database and
		/// inserts the values into the newly created columns
		/// </summary>
		/// <param name="paramCollectedData">
		/// Contains the strings to insert into the properties as well as the string contains the name of the
		/// targeted database table.
		/// </param>
		public void DataBaseWriter(CollectedData paramCollectedData)
			{
			try
				{
				// check connection state and open, if lost
				if (IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				// statement to build table
				TableCreator(TableCreationSQLStatementBuilder(paramCollectedData));
				
				// get the values and insert them
				string strInsertStatementText = AssembleInsertStatementText(paramCollectedData);
				SqlCommand sqlcommandSQLCommand = new SqlCommand(strInsertStatementText, m_sqlconnDataBaseConnection);
				// Parameter names are "@" plus the property name. They must match the names
				// AssembleInsertStatementText wrote into the statement, so both sides read the
				// same ColumnNamesAndValues list in the same order.
				sqlcommandSQLCommand.Parameters.AddWithValue("@CaptureMoment", paramCollectedData.CollectMoment);
				for (int intPos = 0; intPos < paramCollectedData.ColumnNamesAndValues.Count; intPos++)
					sqlcommandSQLCommand.Parameters.AddWithValue("@" + paramCollectedData.ColumnNamesAndValues[intPos].propertyName, paramCollectedData.ColumnNamesAndValues[intPos].value);

				// execute the statement
				if (strInsertStatementText != "")
					sqlcommandSQLCommand.ExecuteNonQuery();

				// dispose the command
				sqlcommandSQLCommand.Dispose();
				}
			catch (Exception exc)
				{
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));
				}
			}

		/// <summary>
		/// Method creates the insert statement to insert the data into the storage table in the database.
		/// </summary>
		/// <param name="paramCollectedData">
		/// Object containing some infos (name of storing table, columns etc.)
		/// </param>
		/// <returns>
		/// Returns the SQL statement as string.
		/// </returns>
		private string AssembleInsertStatementText(CollectedData paramCollectedData)
			{
			try
				{
				// initialize everything
				string strInsertStatementText	= string.Empty;
				string strColumnNames			= string.Empty;
				string strValues				= string.Empty;
					
				// first case of first loop-iteration
				if (paramCollectedData.ColumnNamesAndValues.Count > 0)
					{
					// The leading ", " separates the fixed @Capturemoment from the first property
					// parameter. It is only added when there is at least one property. With none,
					// both strings stay empty and the method returns an empty statement.
					strColumnNames	+= ", ";
					strValues		+= ", ";
					}

				// create the part for every single column
				for (int intColumn = 0; intColumn < paramCollectedData.ColumnNamesAndValues.Count; intColumn++)
					{
					strColumnNames	= strColumnNames + paramCollectedData.computerIdentificator + "." + paramCollectedData.ColumnNamesAndValues[intColumn].propertyName;
					strValues		= strValues      + "@" + paramCollectedData.ColumnNamesAndValues[intColumn].propertyName;

					// if the loop is in its last iteration, stop it and do not insert the "," (comma)
					if (intColumn < paramCollectedData.ColumnNamesAndValues.Count  - 1)
						{
						strColumnNames	+= ", ";
						strValues		+= ", ";
						}
					}

				// if the column names and values are not empty, finalize the query string
				if (strColumnNames != string.Empty && strValues != string.Empty)
					{
					// The INSERT has no column list, so values bind by position. CaptureMoment
					// comes first, then the properties in list order. This must match the column
					// order that TableCreationSQLStatementBuilder produces for the same
					// CollectedData, or values land in the wrong columns. With properties A and B
					// the text is "INSERT INTO [dbo].[id] VALUES (@Capturemoment, @A, @B);".
					strInsertStatementText = "INSERT INTO [dbo].[" + EscapeIdentifier(paramCollectedData.computerIdentificator) + "] " +
						"VALUES (@Capturemoment" + strValues + ");";
					}

				// return the string
				return strInsertStatementText;
				}
			catch (Exception exc)
				{
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));
				return null;
				}
			}
		#endregion

		#region connection

		/// <summary>
		/// Tries using a newly created SqlConnection to connect to the given connection string.
		/// </summary>
		/// <param name="connString">
		/// Must contain a valid connection string, use public connecton string builders for this purpose.
		/// </param>
		/// <returns>
		/// True, if connection could be connected and closed. False, for every problem.
		/// </returns>
		public static bool TryConnect(string connString)
			{
			try
				{
				// The connection is opened and closed only to prove that the server and
				// credentials are reachable. Every failure, of any kind, returns false.
				using (SqlConnection conn = new SqlConnection(connString))
					{
					conn.Open();
					conn.Close();
					}
				return true;
				}
			catch(Exception)
				{
				return false;
				}
			}

		/// <summary>
		/// Returns a connection string for the given parameters. Use for SQLServer
		/// with Authentication Mode set to Mixted! No Initial Catatlog will be used,
		/// just the server name and the username and password.
		/// </summary>
		/// <param name="Server">
		/// Server name as string.
		/// 
		/// e.g. ".\\SQLExpress"
		/// </param>
		/// <param name="Username">
		/// Username as string.
		/// 
		/// e.g. "sa"
		/// </param>
		/// <param name="Password">
		/// Password as string.
		/// 
		/// e.g. "1234"
		/// </param>
		/// <returns>
		/// Returns a valid Connection string for seting up a new Connection Manager.
		/// </returns>
		public static string ConnString(string Server, string Username, string Password)
			{
			// MultipleActiveResultSets lets several readers or commands be active on one
			// connection at once. The single shared connection of this manager depends on that
			// when one query is still open while another runs.
			return String.Format("Server={0};User ID={1};Password={2};MultipleActiveResultSets=True", Server, Username, Password);
			}

		/// <summary>
		/// Returns a connection string for the given parameters. Use for SQLServer
		/// operating in windows authentication mode. Username and Password are getting
		/// ignored! Use "ConnString(string Server, string Username, string Password)" 
		/// instead.
		/// </summary>
		/// <param name="Server">
		/// Server name as string.
		/// 
		/// e.g. ".\\SQLExpress"
		/// </param>
		/// <returns>
		/// Returns a valid Connection string for seting up a new Connection Manager.
		/// </returns>
		public static string ConnString(string Server)
			{
			return String.Format("Server={0};Trusted_Connection=True;MultipleActiveResultSets=True", Server);
			}

		/// <summary>
		/// Returns a connection string for the given parameters. Use for SQLServer
		/// with Authentication Mode set to Mixted!
		/// </summary>
		/// <param name="Server">
		/// Server name as string.
		/// 
		/// e.g. ".\\SQLExpress"
		/// </param>
		/// <param name="Username">
		/// Username as string.
		/// 
		/// e.g. "sa"
		/// </param>
		/// <param name="Password">
		/// Password as string.
		/// 
		/// e.g. "1234"
		/// </param>
		/// <param name="catalog">
		/// Initial Catalog (Database Scope) as string.
		/// 
		/// e.g. "master"
		/// </param>
		/// <returns>
		/// Returns a valid Connection string for seting up a new Connection Manager.
		/// </returns>
		public static string ConnString(string Server, string Username, string Password, string catalog)
			{
			return String.Format("Server={0};Initial Catalog={1};User ID={2};Password={3};MultipleActiveResultSets=True", Server, catalog, Username, Password);
			}

		/// <summary>
		/// Returns a connection string for the given parameters. Use for SQLServer
		/// operating in windows authentication mode. Username and Password are getting
		/// ignored! Use "ConnString(string Server, string Username, string Password, string catalog)" 
		/// instead.
		/// </summary>
		/// <param name="Server">
		/// Server name as string.
		/// 
		/// e.g. ".\\SQLExpress"
		/// </param>
		/// <param name="catalog">
		/// Initial Catalog (Database Scope) as string.
		/// 
		/// e.g. "master"
		/// </param>
		/// <returns>
		/// Returns a valid Connection string for seting up a new Connection Manager.
		/// </returns>
		public static string ConnString(string Server, string catalog)
			{
			return String.Format("Server={0};Initial Catalog={1};Trusted_Connection=True;MultipleActiveResultSets=True", Server, catalog);
			}

		/// <summary>
		/// Attaches an existing .mdf database if detachExisting is false, else it detaches and attaches .mdf databases.
		/// </summary>
		/// <param name="connStr">
		/// Connection string with initial catalog = master database scope.
		/// </param>
		/// <param name="databasePath">
		/// The full qualified path to the .mdf database, e.g. "z:\\Stuff\\Data.mdf"
		/// </param>
		/// <param name="catalogName">
		/// The name of the database to enforce. 
		/// 
		/// e.g. "Europe" will enforce use of u:\\Stuff\\Europe.mdf
		///		 with database name "EU".
		/// </param>
		/// <param name="detachExisting">
		/// Detaches an .mdf database with the given catalogName.
		/// This could be useful for detaching sample databases or
		/// databases with the same name but different physical name.
		/// </param>
		/// <returns>
		/// Returns true, if the attach/detach process succeeds.
		/// </returns>
		public static bool AttachDatabase(string connStr, string databasePath, string catalogName, bool detachExisting)
			{
			try
				{
				using (SqlConnection conn = new SqlConnection(connStr))
					{
					// create attach/detach statements
					string	CmdTxt = String.Empty;
					// The log file is expected next to the data file under the same base name, so
					// "z:\Stuff\Data.mdf" gives "z:\Stuff\Data_log.ldf". Replace affects every
					// ".mdf" in the path, not only the extension.
					string	LogPath = databasePath.Replace(".mdf", "_log.ldf");
					
					// do not detach existing database
					if (detachExisting == false)
						{
						// Attaches only when no database with that name exists yet. An existing
						// database is left untouched, and the command then does nothing.
						CmdTxt = "IF db_id(@CatalogName) IS NULL " + "exec sp_attach_db @CatalogName, @DatabasePath, @LogPath";
						}

					// detach database if exists an d attach it again
					else
						{
						// In T-SQL an IF without BEGIN/END governs only the next statement. The
						// detach runs only when the database exists, but the attach after it runs
						// in either case.
						CmdTxt = "IF db_id(@CatalogName) IS NOT NULL " + "exec sp_detach_db @CatalogName " + "exec sp_attach_db @CatalogName, @DatabasePath, @LogPath";
						}

					// setup connection
					SqlCommand attachCommand = new SqlCommand(CmdTxt, conn);
					// A null catalog name is sent as an empty string, because AddWithValue cannot
					// take a null value.
					attachCommand.Parameters.AddWithValue("@CatalogName", (object)catalogName ?? string.Empty);
					attachCommand.Parameters.AddWithValue("@DatabasePath", databasePath);
					attachCommand.Parameters.AddWithValue("@LogPath", LogPath);
					conn.Open();

					// create and/or attach database
					attachCommand.ExecuteNonQuery();
					conn.Close();
					attachCommand.Dispose();
					}
				}
			catch (Exception exc)
				{
				// Any failure, including an open error or a failing stored procedure, is shown in
				// a message box and reported as false. Nothing is logged here.
				MessageBox.Show(exc.Message, "Attach database failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
				}
			return true;
			}

		/// <summary>
		/// Performs the database initialization and connection process, including
		/// detection of available local instances and their security settings.
		/// </summary>
		/// <param name="firstRun">
		/// Starts the database creation and configuration process.
		/// Normal Operation: false.
		/// First Run (to create database etcetera): true.
		/// </param>
		/// <param name="databasePath">
		/// The exact storage location of the database, e.g. "u:\\Stuff\\Europe.mdf"
		/// </param>
		/// <param name="catalogName">
		/// The name of the database to hardcode enforce. 
		/// 
		/// e.g. "Europe" will enforce use of u:\\Stuff\\Europe.mdf
		///		 with database name "EU".
		/// </param>
		/// <returns>
		/// Returns the found server name, or null if the database could be attached.
		/// </returns>
		public static string PeformDatabaseInitialization(bool firstRun, string databasePath, string catalogName)
			{
			// pre-init the used string to localhost, search from here
			string SuggestionLocal = "localhost";

			// local machine registry key SQL Server instances
			RegistryKey SQLServerInst = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server");

			// list all installed instances
			string[]    KeyValue      = (string[]) SQLServerInst.GetValue("InstalledInstances");

			// iterate instance names
			foreach (string InstanceName in KeyValue)
				{
				// init the connection Manager with default instance name
				SuggestionLocal = ".\\" + InstanceName;

				// find the appropriate instance details, security login enabled (2) or disabled (1)
				int SqlAuthMode = 0;
				// For each name in InstalledInstances, this looks up the instance's registry
				// folder under every "Instance Names" subkey. The first subkey that maps the name
				// to a folder with a LoginMode value wins. Subkeys without that mapping throw and
				// are skipped, and SqlAuthMode stays 0 if none match.
				foreach (string subKeys in Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names").GetSubKeyNames())
					{
					try
						{
						SqlAuthMode = Convert.ToInt32(Registry.LocalMachine.
							OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\" + Registry.LocalMachine.
							OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\" + subKeys).
							GetValue(InstanceName).ToString() + "\\MSSQLServer").
							GetValue("LoginMode"));
						}
					catch (Exception)
						{
						continue;
						}
					break;
					}

				// try to connect the database
				if (SqlAuthMode != 0)
					{
					// connect to an instance with security mode = NMT Integrated
					switch (SqlAuthMode)
						{
						// windows NMT authentication
						case 1:

							// The trusted connection goes to the instance without an initial
							// catalog. The attach must run in that scope, before the catalog it
							// creates exists.
							if (TryConnect(DatabaseManager.ConnString(SuggestionLocal)) == true)
								if (AttachDatabase(DatabaseManager.ConnString(SuggestionLocal), 
									databasePath, 
									catalogName, 
									firstRun) == true)
									{
									// set connection string
									DatabaseManager.Instance.configFile.ConnectionString
										= DatabaseManager.ConnString(SuggestionLocal, catalogName);

									// rebuild the database manager for further access
									DatabaseManager.RebuildManager();
									// Null signals success. The settings now point at the attached
									// catalog, and the singleton was rebuilt from them.
									return null;
									}

							break;

						// mixted security mode
						case 2:

							// reset the localhost indicator and retry with next instance
							SuggestionLocal = "localhost";

							break;
						}
					}
				}
			// Reached only when no instance could be connected and attached. The caller gets the
			// last instance tried, or "localhost" if that one was mixed mode or the list was
			// empty.
			return SuggestionLocal;
			}
		#endregion

		#region Opening and Closing Database Connection

		/// <summary>
		/// Method tries to open the database connection
		/// by using the member variable m_sqlconnDataBaseConnection.
		/// </summary>
		private void OpenDatabaseConnection()
			{
			// Open failures are logged but not rethrown. The command that follows then fails on
			// its own, and its caller's handler deals with it.
			try	{m_sqlconnDataBaseConnection.Open();}
			catch(Exception exc){SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Error));}
			}

		/// <summary>
		/// Boolean method checks if the database connection is closed.
		/// </summary>
		/// <returns>
		/// Boolean depending on the connection state.
		/// </returns>
		private bool IsDatabaseConnectionClosed(){return (m_sqlconnDataBaseConnection != null && m_sqlconnDataBaseConnection.State == ConnectionState.Closed);}

		/// <summary>
		/// Method tries to close the database connection
		/// by using the member variable m_sqlconnDataBaseConnection.
		/// </summary>
		/// <param name="disposeConnection">
		/// Load a true at disposeConnection to also dispose the database connection on call.
		/// </param>
		public void CloseDatabaseConnection(bool disposeConnection)
			{
			try
				{
				if(m_sqlconnDataBaseConnection != null)
					{
					m_sqlconnDataBaseConnection.Close();
					// Once disposed, the connection cannot be reopened by OpenDatabaseConnection.
					// After a disposing close the manager needs RebuildManager before further use.
					if(disposeConnection)
						m_sqlconnDataBaseConnection.Dispose();
					}
				}
			catch(Exception exc){SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));}
			}
		#endregion

		#region TableCreationSQLStatementBuilder

		/// <summary>
		/// Method creates a SQL Statement to create a table with the received name and it's properties.
		/// </summary>
		/// <param name="paramCollectedData">Object containing some infos (name of table, columns etc.).</param>
		/// <returns>Returns the SQL statement as string.</returns>
		public string TableCreationSQLStatementBuilder(CollectedData paramCollectedData)
			{
			try
				{
				// init the default statement text 
				const string strCreateTable	= "CREATE TABLE [dbo].[";
				// The table is named after the computer identifier and always starts with a
				// non-null datetime CaptureMoment column. Every reading column follows as
				// VARCHAR(MAX) NOT NULL. For identifier "PC1" with properties A and B, the result
				// is "CREATE TABLE [dbo].[PC1] ( [CaptureMoment] [datetime] NOT NULL , [A]
				// [VARCHAR](MAX)  NOT NULL , [B] [VARCHAR](MAX)  NOT NULL )".
				string strStatementText		= strCreateTable + EscapeIdentifier(paramCollectedData.computerIdentificator) + "] ( [CaptureMoment] [datetime] NOT NULL ";

				// init end of statement text
				const string strCreateTableEnd	= ")";
				string strStatementTextPart		= "";

				// first case of first loop-iteration
				if (paramCollectedData.ColumnNamesAndValues.Count > 0)
					strStatementTextPart += ", ";

				// every name-value-pair within the enumeration produces a new part of the statement to create a field
				// which demands an open block "[" and a close of this block "]" around the names of properties
				for (int intColumnNumber = 0;intColumnNumber < paramCollectedData.ColumnNamesAndValues.Count;intColumnNumber++)
					{
					strStatementTextPart = strStatementTextPart + "[" + EscapeIdentifier(paramCollectedData.ColumnNamesAndValues[intColumnNumber].propertyName) + "] [VARCHAR](MAX)  NOT NULL ";

					// if the loop is not in it's last iteration, this statement part gets injected a "," (comma),
					// because the word "NOT NULL" is present yet
					if (intColumnNumber < paramCollectedData.ColumnNamesAndValues.Count - 1)
						strStatementTextPart += ", ";
					}

				// finalize the statement text with the closing bracket
				strStatementText += strStatementTextPart + strCreateTableEnd;

				// return the finalized statement text
				return strStatementText;
				}
			catch(Exception){return "";}
			}
		#endregion

		#region TableCreator

		/// <summary>
		/// Method checks if table has to be created and creates the table in the case of true
		/// by using the received SQL statement.
		/// </summary>
		/// <param name="paramStatementText">SQL statement.</param>
		public void TableCreator(string paramStatementText)
			{
			try
				{
				// if database connection closed, open a new one
				if(IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				// create an SQL command to alter the table with the received properties
				SqlCommand sqlcommandSQLCommand = new SqlCommand(paramStatementText, m_sqlconnDataBaseConnection);
				sqlcommandSQLCommand.ExecuteNonQuery();
				sqlcommandSQLCommand.Dispose();
				}
			catch(Exception exc){SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));}
			}
		#endregion

		#region ClearTableData

		/// <summary>
		/// Method deletes given tables content by using the received table name.
		/// </summary>
		/// <param name="tableName">Table name which should be cleared.</param>
		public void ClearTableData(string tableName)
			{
			try
				{
				// if connection closed, open it
				if (IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				// deletion query
				string strExec = "TRUNCATE TABLE [" + EscapeIdentifier(tableName) + "];";
					
				// delete the table
				SqlCommand sqlcommandSQLCommand = new SqlCommand(strExec, m_sqlconnDataBaseConnection);
				sqlcommandSQLCommand.ExecuteNonQuery();
				sqlcommandSQLCommand.Dispose();
				}
			catch(Exception exc)
				{
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));
				}
			}
		#endregion

		#region DeleteTable

		/// <summary>
		/// Method deletes given table by using the received table name.
		/// </summary>
		/// <param name="tableName">Table name which should be deleted.</param>
		public void DeleteTable(string tableName)
			{
			try
				{
				// if connection closed, open it
				if(IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				// deletion query
				string strExec = "DROP TABLE [" + EscapeIdentifier(tableName) + "];";
					
				// delete the table
				SqlCommand sqlcommandSQLCommand = new SqlCommand(strExec, m_sqlconnDataBaseConnection);
				sqlcommandSQLCommand.ExecuteNonQuery();
				sqlcommandSQLCommand.Dispose();
				}
			catch(Exception exc)
				{
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));
				}
			}
		#endregion

		#region ReseedTable

		/// <summary>
		/// Resets identity field of a database to zero.
		/// </summary>
		/// <param name="paramTableName">Database table where the identity field is located.</param>
		public void ReseedTable(string paramTableName)
			{
			try
				{
				// if connection closed, open it
				if (IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				// create exec-string
				string strExec = "DBCC CHECKIDENT ([" + EscapeIdentifier(paramTableName) + "], reseed, 0)";
					
				// set default table config
				SqlCommand sqlcommandSQLCommand = new SqlCommand(strExec, m_sqlconnDataBaseConnection);
				sqlcommandSQLCommand.ExecuteNonQuery();
				sqlcommandSQLCommand.Dispose();
				}
			catch(Exception exc)
				{
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));
				}
			}
		#endregion

		#region LogEntryExists

		/// <summary>
		/// Method checks if the log already contains the given entry.
		/// </summary>
		public bool LogEntryExists(string computerIdentificator, string componentName, LogSettings.FormulaManager formulaUsed)
			{
			// All three parameters go in as values with null replaced by an empty string. The
			// subqueries compare them with the computer identifier and the operation description.
			// A true result means at least one log setting row matches.
			if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();
			string sqlString = "";
			sqlString += "SELECT tblLogSettings.ReadColumnName FROM tblLogSettings ";
			sqlString += "WHERE tblLogSettings.ComputerToLogID=";
			sqlString += "(SELECT tblComputerInformation.ID FROM tblComputerInformation WHERE ";
			sqlString += "tblComputerInformation.ComputerIdentificator=@ComputerIdentificator) ";
			sqlString += "AND tblLogSettings.OperationTypeID=(";
			sqlString += "SELECT tblOperationTypes.ID FROM tblOperationTypes WHERE tblOperationTypes.Description=@Description) ";
			sqlString += "AND tblLogSettings.ComponentName=@ComponentName";
			SqlCommand sqlCommand = new SqlCommand(sqlString, m_sqlconnDataBaseConnection);
			sqlCommand.Parameters.AddWithValue("@ComputerIdentificator", (object)computerIdentificator ?? string.Empty);
			sqlCommand.Parameters.AddWithValue("@Description", (object)formulaUsed.Description ?? string.Empty);
			sqlCommand.Parameters.AddWithValue("@ComponentName", (object)componentName ?? string.Empty);
			try
				{
				using (SqlDataReader reader = sqlCommand.ExecuteReader())
					{
					if (reader.Read()) return true;
					}
				}
			finally { sqlCommand.Dispose(); }
			return false;
			}
		#endregion

		#region RebuildManager

		/// <summary>
		/// Rebuilds the database manager.
		/// That means create a new singleton instance.
		/// </summary>
		public static void RebuildManager()
			{
			// The lock is taken on an object that is never replaced, so rebuilds run one at a
			// time. The old instance's connection is closed; code that still holds a reference
			// to the old instance opens it again on its next call. Only later reads of Instance
			// see the new one. The new instance rereads Settings.txt and builds a fresh
			// connection from its connection string.
			lock (m_objRebuildLock)
				{
				m_dbmDatabase.CloseDatabaseConnection(false);
				m_dbmDatabase = new DatabaseManager();
				}
			}
		#endregion

		#region DeleteComputerLogSettings

		/// <summary>
		/// Method deletes LogSettings of a specific computer that belong to the user-Identifier which is passed.
		/// </summary>
		/// <param name="paramComputerIdentifier">User-Identifier.</param>
		public void DeleteComputerLogSettings(string paramComputerIdentifier)
			{
			try
				{
				// info: ComputerIdentificator = computer name from wmi + user defined suffix
				// paramComputerIdentifier = ComputerIdentificator

				// if connection closed, open it
				if (IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				int intIDComputerInformation;

				// invokes SQL function that calculates computer's ID in Database
				SqlCommand sqlcommandIDCalculation = new SqlCommand("GetIDForComputerIdentificator", m_sqlconnDataBaseConnection);
				sqlcommandIDCalculation.CommandType = CommandType.StoredProcedure;
				sqlcommandIDCalculation.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentifier);
				// ExecuteScalar returns null when no computer matches, and Convert.ToInt32 turns
				// that into 0. ID 0 then simply matches no log list entry.
				intIDComputerInformation = Convert.ToInt32(sqlcommandIDCalculation.ExecuteScalar());
				sqlcommandIDCalculation.Dispose();

				// Delete LogSettings if it exists
				if (ExistsLogSettingsForDataBaseID(intIDComputerInformation))
					{
					// Invokes SQL stored Procedure to Delete the Log Settings
					SqlCommand sqlcommandDeleteLogSettings = new SqlCommand("DeleteLogSettingsForComputer", m_sqlconnDataBaseConnection);
					sqlcommandDeleteLogSettings.CommandType = CommandType.StoredProcedure;
					sqlcommandDeleteLogSettings.Parameters.AddWithValue("@ComputerIdentificator", intIDComputerInformation);
					sqlcommandDeleteLogSettings.ExecuteNonQuery();
					sqlcommandDeleteLogSettings.Dispose();
					}

				sqlcommandIDCalculation.Dispose();
				}
			catch(Exception exc)
				{
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Information));
				}
			}
		#endregion

		#region ExistsLogSettingsForDataBaseID

		/// <summary>
		/// Method checks if log settings exist for the computer with the passed database ID.
		/// </summary>
		/// <param name="paramID">Unique database ID of a specific computer.</param>
		/// <returns>Boolean depending on success. True = has log settings, false = has no log settings.</returns>
		private bool ExistsLogSettingsForDataBaseID(int paramID)
			{
			try
				{
				// if connection closed, open it
				if (IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				// get all IDs from all computers being logged
				SqlCommand sqlcommandComputerID = new SqlCommand("SELECT tblComputersToLog.ComputerID FROM tblComputersToLog", m_sqlconnDataBaseConnection);
				SqlDataAdapter sqldataadapterComputerID = new SqlDataAdapter(sqlcommandComputerID);
				DataTable dtLoggingComputerIDs = new DataTable();
				sqldataadapterComputerID.Fill(dtLoggingComputerIDs);
				
				// If one computerID matches the one we passed => return true
				for (int intColumnCounter = 0;intColumnCounter < dtLoggingComputerIDs.Rows.Count;intColumnCounter++)
					{
					// Each ComputerID goes through ToString and Convert.ToInt32. A NULL value
					// becomes an empty string, which throws and makes the whole check report
					// false.
					if (paramID == Convert.ToInt32(dtLoggingComputerIDs.Rows[intColumnCounter]["ComputerID"].ToString()))
						return true;
					}

				return false;
				}
			catch(Exception){return false;}
			}
		#endregion

		#region DeleteComputerFromDatabase

		/// <summary>
		/// Method deletes given computer from database by using the received computer identification address.
		/// </summary>
		/// <param name="paramComputerIdentifier">Computer identification address as string.</param>
		public void DeleteComputerFromDatabase(string paramComputerIdentifier)
			{
			try
				{
				// if connection closed, open it
				if (IsDatabaseConnectionClosed())
					OpenDatabaseConnection();

				// Log settings are removed before the computer row. The settings reference the
				// computer by ID, and deleting in the other order may be refused when those rows
				// still exist.
				DeleteComputerLogSettings(paramComputerIdentifier);

				// Deletes a Computer from the Database
				SqlCommand sqlcommandDeleteComputer = new SqlCommand("DeleteComputerFromComputerInformation", m_sqlconnDataBaseConnection);
				sqlcommandDeleteComputer.CommandType = CommandType.StoredProcedure;
				sqlcommandDeleteComputer.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentifier);
				sqlcommandDeleteComputer.ExecuteNonQuery();
				sqlcommandDeleteComputer.Dispose();
				}
			catch(Exception exc)
				{
				SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Information));
				}
			}
		#endregion

		#region GetInformationForCurrentlyLoggingComputers

		/// <summary>
		/// Method returns an array of ComputerInformation objects containing Informations about all currently being logged computers in the database.
		/// </summary>
		/// <returns>Array of ComputerInformation objects (strings).</returns>
		public ComputerInformation[] GetInformationForCurrentlyLoggingComputers()
			{
			try
				{
				ComputerInformation[] obj = new ComputerInformation[0];
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();
				string sqlString = "SELECT tblComputerInformation.ID, tblComputerInformation.ComputerIdentificator, tblComputerInformation.Domain,";
				sqlString += "tblComputerInformation.Username, tblComputerInformation.Password, tblComputerInformation.AuthenticationProtocol ";
				sqlString += "FROM tblComputerInformation, tblComputersToLog WHERE tblComputersToLog.ComputerID = tblComputerInformation.ID";
				SqlCommand sqlCommand = new SqlCommand(sqlString, m_sqlconnDataBaseConnection);
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
				DataTable dataTable = new DataTable();
				sqlDataAdapter.Fill(dataTable);

				// Decrypt the Passwords form the Database
				for (int i = 0; i < dataTable.Rows.Count; i++)
					{
					// Decryption happens in place in the DataTable before each row becomes a
					// ComputerInformation, so callers receive the plain password. Empty values are
					// skipped because they were stored unencrypted.
					if (!string.IsNullOrEmpty(dataTable.Rows[i]["Password"].ToString()))
						dataTable.Rows[i]["Password"] = Crypter.Decrypt(dataTable.Rows[i]["Password"].ToString(), dataTable.Rows[i]["ComputerIdentificator"].ToString());
					}

				for (int i = 0; i < dataTable.Rows.Count; i++)
					{
					// The array grows by one per row, so an empty result returns an empty array,
					// not null. Null means an error was caught.
					Array.Resize(ref obj, obj.Length + 1);
					obj[obj.Length - 1] = new ComputerInformation(dataTable.Rows[i]);
					}
				return obj;
				}
			catch(Exception){return null;}
			}
		/// <summary>
		/// Method returns an array of objects containing Informations about all currently being logged computers in the database.
		/// </summary>
		/// <returns>Array of objects (strings).</returns>
		public ComputerInformation[] GetInformationForCurrentlyLoggingComputers(string beginSequenceFilter)
			{
			try
				{
				ComputerInformation[] obj = new ComputerInformation[0];
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();
				string sqlString = "SELECT tblComputerInformation.ID, tblComputerInformation.ComputerIdentificator, tblComputerInformation.Domain,";
				sqlString += "tblComputerInformation.Username, tblComputerInformation.Password, tblComputerInformation.AuthenticationProtocol ";
				sqlString += "FROM tblComputerInformation, tblComputersToLog WHERE tblComputersToLog.ComputerID = tblComputerInformation.ID";

				// fast and irregular search string for begin character sequences
				if (!string.IsNullOrEmpty(beginSequenceFilter))
					sqlString += " AND tblComputerInformation.ComputerIdentificator LIKE @BeginSequenceFilter";

				SqlCommand sqlCommand = new SqlCommand(sqlString, m_sqlconnDataBaseConnection);
				if (!string.IsNullOrEmpty(beginSequenceFilter))
					sqlCommand.Parameters.AddWithValue("@BeginSequenceFilter", beginSequenceFilter + "%");
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
				DataTable dataTable = new DataTable();
				sqlDataAdapter.Fill(dataTable);

				// Decrypt the Passwords form the Database
				for (int i = 0; i < dataTable.Rows.Count; i++)
					{
					if (!string.IsNullOrEmpty(dataTable.Rows[i]["Password"].ToString()))
						dataTable.Rows[i]["Password"] = Crypter.Decrypt(dataTable.Rows[i]["Password"].ToString(), dataTable.Rows[i]["ComputerIdentificator"].ToString());
					}

				for (int i = 0; i < dataTable.Rows.Count; i++)
					{
					Array.Resize(ref obj, obj.Length + 1);
					obj[obj.Length - 1] = new ComputerInformation(dataTable.Rows[i]);
					}
				return obj;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region GetInformationForAllKnownComputers

		/// <summary>
		/// Method returns an array of objects containing Informations about all computers in the database.
		/// </summary>
		/// <returns>Array of objects (strings).</returns>
		public ComputerInformation[] GetInformationForAllKnownComputers(string beginSequenceFilter)
			{
			try
				{
				ComputerInformation[] obj = new ComputerInformation[0];
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();
				string sqlString = "SELECT tblComputerInformation.ID, tblComputerInformation.ComputerIdentificator, tblComputerInformation.Domain,";
				sqlString += "tblComputerInformation.Username, tblComputerInformation.Password, tblComputerInformation.AuthenticationProtocol ";
				sqlString += "FROM tblComputerInformation";

				// fast and irregular search string for begin character sequences
				if (!string.IsNullOrEmpty(beginSequenceFilter))
					sqlString += " WHERE tblComputerInformation.ComputerIdentificator LIKE @BeginSequenceFilter";

				SqlCommand sqlCommand = new SqlCommand(sqlString, m_sqlconnDataBaseConnection);
				if (!string.IsNullOrEmpty(beginSequenceFilter))
					sqlCommand.Parameters.AddWithValue("@BeginSequenceFilter", beginSequenceFilter + "%");
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
				DataTable dataTable = new DataTable();
				sqlDataAdapter.Fill(dataTable);

				// Decrypt the Passwords form the Database
				for (int i = 0; i < dataTable.Rows.Count; i++)
					{
					if (!string.IsNullOrEmpty(dataTable.Rows[i]["Password"].ToString()))
						dataTable.Rows[i]["Password"] = Crypter.Decrypt(dataTable.Rows[i]["Password"].ToString(), dataTable.Rows[i]["ComputerIdentificator"].ToString());
					}

				for (int i = 0; i < dataTable.Rows.Count; i++)
					{
					Array.Resize(ref obj, obj.Length + 1);
					obj[obj.Length - 1] = new ComputerInformation(dataTable.Rows[i]);
					}
				return obj;
				}
			catch(Exception){return null;}
			}
		public ComputerInformation[] GetInformationForAllKnownComputers()
			{
			// A null filter selects all computers, the same as an empty one.
			return this.GetInformationForAllKnownComputers(null);
			}
		#endregion

		#region GetComputerInformation

		/// <summary>
		/// Returns filled ComputerInformation object by the entry of a table named tblComputerInformation of the database.
		/// </summary>
		/// <param name="computerIdentificator">Computer name as string.</param>
		/// <returns>Filled ComputerInformation object by the entry of a table named tblComputerInformation of the database.</returns>
		public ComputerInformation GetComputerInformation(string computerIdentificator)
			{
			if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();
			string sqlString = "SELECT tblComputerInformation.ComputerIdentificator, tblComputerInformation.Domain,";
			sqlString += "tblComputerInformation.Username, tblComputerInformation.Password, tblComputerInformation.AuthenticationProtocol ";
			// The identifier is placed in a quoted literal, with each single quote doubled so
			// "O'Neil" becomes 'O''Neil'. A null identifier throws before the try, and that
			// exception reaches the caller.
			sqlString += "FROM tblComputerInformation WHERE tblComputerInformation.ComputerIdentificator='" + computerIdentificator.Replace("'", "''") +"'";
			SqlCommand sqlCommand = new SqlCommand(sqlString, m_sqlconnDataBaseConnection);
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
			try
				{
				DataTable dataTable = new DataTable();
				sqlDataAdapter.Fill(dataTable);
				AuthenticationProtocol autPro;
				// The column indexes follow the SELECT order: 0 identifier, 1 domain, 2 username,
				// 3 password, 4 authentication protocol. An unknown identifier leaves the table
				// empty, so Rows[0] throws and null is returned.
				if (Convert.ToBoolean(dataTable.Rows[0][4]))
					autPro = AuthenticationProtocol.NTLM;
				else autPro = AuthenticationProtocol.Kerberos;

				// Decrypt the Password
				if (!string.IsNullOrEmpty(dataTable.Rows[0][3].ToString()))
					dataTable.Rows[0][3] = Crypter.Decrypt(dataTable.Rows[0][3].ToString(), dataTable.Rows[0][0].ToString());

				return new ComputerInformation(autPro, dataTable.Rows[0][0].ToString(), dataTable.Rows[0][1].ToString(), dataTable.Rows[0][2].ToString(), dataTable.Rows[0][3].ToString());
				}
			catch(Exception){return null;}
			}
		#endregion

		#region InsertComputerDataToDatabase

		/// <summary>
		/// Method inserts computer data to Computer Information table.
		/// </summary>
		/// <param name="paramMachineID">Computer identification as string.</param>
		/// <param name="paramDomainName">Domain name as string.</param>
		/// <param name="paramUserName">Username as string.</param>
		/// <param name="paramPassword">Password as string.</param>
		/// <param name="paramAuthentificationProtocol">Bool that indicates if authentication protocol should be used.</param>
		public void InsertComputerDataToDatabase(string paramMachineID, string paramDomainName, string paramUserName, string paramPassword, bool paramAuthentificationProtocol)
			{
			try
				{
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();

				// Invokes StoredProcedure InsertComputerData
				SqlCommand sqlcommandInsertComputerInformation = new SqlCommand("InsertComputerData", m_sqlconnDataBaseConnection);
				sqlcommandInsertComputerInformation.CommandType = CommandType.StoredProcedure;
				sqlcommandInsertComputerInformation.Parameters.AddWithValue("@ComputerIdentificator", paramMachineID);
				sqlcommandInsertComputerInformation.Parameters.AddWithValue("@Domain", paramDomainName);
				sqlcommandInsertComputerInformation.Parameters.AddWithValue("@Username", paramUserName);
				if (!string.IsNullOrEmpty(paramPassword))
					sqlcommandInsertComputerInformation.Parameters.AddWithValue("@Password", Crypter.Encrypt(paramPassword,paramMachineID));
				else sqlcommandInsertComputerInformation.Parameters.AddWithValue("@Password", string.Empty);
				sqlcommandInsertComputerInformation.Parameters.AddWithValue("@AuthenticationProtocol", paramAuthentificationProtocol);
				sqlcommandInsertComputerInformation.ExecuteNonQuery();
				sqlcommandInsertComputerInformation.Dispose();
				}
			catch(Exception exc){SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));}
			}
		#endregion

		#region UpdateComputerDataToDatabase

		/// <summary>
		/// Method updates computer data from Computer Information table.
		/// </summary>
		/// <param name="paramMachineID">Computer identification as string.</param>
		/// <param name="paramDomainName">Domain name as string.</param>
		/// <param name="paramUserName">Username as string.</param>
		/// <param name="paramPassword">Password as string.</param>
		/// <param name="paramAuthentificationProtocol">Bool that indicates if authentication protocol should be used.</param>
		public void UpdateComputerDataToDatabase(string paramMachineID, string paramDomainName, string paramUserName, string paramPassword, bool paramAuthentificationProtocol)
			{
			// Unlike the insert, this has no catch, so connection and stored procedure errors
			// reach the caller.
			if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();

			// Invokes StoredProcedure UpdateComputerInformation
			SqlCommand sqlcommandUpdateComputerInformation = new SqlCommand("UpdateComputerInformation", m_sqlconnDataBaseConnection);
			sqlcommandUpdateComputerInformation.CommandType = CommandType.StoredProcedure;
			sqlcommandUpdateComputerInformation.Parameters.AddWithValue("@ComputerIdentificator", paramMachineID);
			sqlcommandUpdateComputerInformation.Parameters.AddWithValue("@Domain", paramDomainName);
			sqlcommandUpdateComputerInformation.Parameters.AddWithValue("@Username", paramUserName);
			if (!string.IsNullOrEmpty(paramPassword))
				sqlcommandUpdateComputerInformation.Parameters.AddWithValue("@Password", Crypter.Encrypt(paramPassword,paramMachineID));
			else sqlcommandUpdateComputerInformation.Parameters.AddWithValue("@Password", string.Empty);
			sqlcommandUpdateComputerInformation.Parameters.AddWithValue("@AuthenticationProtocol", paramAuthentificationProtocol);
			sqlcommandUpdateComputerInformation.ExecuteNonQuery();
			sqlcommandUpdateComputerInformation.Dispose();
			}
		#endregion

		#region ClearDatabase

		/// <summary>
		/// Method clears the database by truncating the table named "tbl".
		/// </summary>
		public void ClearDatabase()
			{
			// "tbl" is passed as a fixed table name. TRUNCATE clears the table's rows but keeps
			// its structure.
			try {ClearTableData("tbl");}
			catch(Exception exc){SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));}
			}
		#endregion

		#region GetComponentManagerForComputerName

		/// <summary>
		/// Returns an array of ComponentManagers of the computer with the specific identification address.
		/// </summary>
		/// <param name="paramComputerIdentificator">Computer identification address as string.</param>
		/// <returns>Instances array.</returns>
		public LogSettings.ComponentManager[] GetComponentManagerForComputerName(string paramComputerIdentificator)
			{
			try
				{
				LogSettings.ComponentManager[] obj = new LogSettings.ComponentManager[0];
				if(IsDatabaseConnectionClosed()) OpenDatabaseConnection();

				// invokes sql function that returns Component Managers for the given passed computer name
				SqlCommand sqlcommandGetComponentManagers = new SqlCommand("GetComponentManagerForComputerName", m_sqlconnDataBaseConnection);
				sqlcommandGetComponentManagers.CommandType = CommandType.StoredProcedure;
				sqlcommandGetComponentManagers.Parameters.AddWithValue("@CompIdentificator", paramComputerIdentificator);

				// create DataAdapters to process all returned rows
				SqlDataAdapter sqldataadapterComponentManagers = new SqlDataAdapter(sqlcommandGetComponentManagers);
				DataTable dtComponentManagers = new DataTable();
				sqldataadapterComponentManagers.Fill(dtComponentManagers);

				// How to Access the Returned Information
				for (int intComponentManagerCounter = 0;intComponentManagerCounter < dtComponentManagers.Rows.Count;intComponentManagerCounter++)
					{
					Array.Resize(ref obj, obj.Length + 1);
					// The row must provide ComponentName, ComponentInstancePath and
					// ReadColumnName. A missing column throws, and the method returns null instead
					// of a partial array.
					obj[obj.Length - 1] = new LogSettings.ComponentManager(dtComponentManagers.Rows[intComponentManagerCounter]["ComponentName"].ToString(),
						dtComponentManagers.Rows[intComponentManagerCounter]["ComponentInstancePath"].ToString(),
						dtComponentManagers.Rows[intComponentManagerCounter]["ReadColumnName"].ToString());
					}
				return obj;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region GetAllFormulasFromDatabase

		/// <summary>
		/// Method returns all Formulas from the table tblOperationTypes.
		/// </summary>
		/// <returns>All Formulas from the table tblOperationTypes as DataTable.</returns>
		public DataTable GetAllFormulasFromDatabase()
			{
			try
				{
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();

				// gets all existing instances by using SqlStatement, this will be used like an exec if it will be used by the
				// DataAdapter...
				SqlCommand sqlcommandInstances = new SqlCommand("SELECT tblOperationTypes.Description, tblOperationTypes.Formula, tblOperationTypes.IsAverage," +
					" tblOperationTypes.BaseReadColumnName FROM tblOperationTypes", m_sqlconnDataBaseConnection);

				// Fills the DataTable with the data from the Database for better performance
				SqlDataAdapter sqldataadapterInstances = new SqlDataAdapter(sqlcommandInstances);
				DataTable dtFormulas = new DataTable();
				sqldataadapterInstances.Fill(dtFormulas);

				// translate the formulas in WQl form
				for (int i = 0; i < dtFormulas.Rows.Count; i++)
					dtFormulas.Rows[i]["Formula"] = GetFormulaFromIDs(dtFormulas.Rows[i]["Formula"].ToString());
					
				return dtFormulas;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region GetAllFormulaManagerFromDatabase

		/// <summary>
		/// Returns an array with all WMI Log Formulas from the table tblOperationTypes.
		/// </summary>
		/// <returns>Array with all WMI Log Formulas from the table tblOperationTypes.</returns>
		public LogSettings.FormulaManager[] GetAllFormulaManagerFromDatabase()
			{
			ArrayList arrayList = new ArrayList();
			// If the formula query fails, GetAllFormulasFromDatabase returns null and the Rows
			// access throws. Because this method has no catch, the exception reaches the caller.
			foreach (DataRow dataRow in this.GetAllFormulasFromDatabase().Rows)
				arrayList.Add(new LogSettings.FormulaManager(dataRow["Description"].ToString(), dataRow["Formula"].ToString(),
					Convert.ToBoolean(dataRow["IsAverage"].ToString()), dataRow["BaseReadColumnName"].ToString()));
			return (LogSettings.FormulaManager[])arrayList.ToArray(typeof(LogSettings.FormulaManager));
			}
		#endregion

		#region GetBaseReadColumnNameFromDescription

		/// <summary>
		/// Returns the base read column name for a given formula description from database.
		/// </summary>
		/// <param name="paramDescription">Formula.</param>
		/// <returns>BaseReadColumnName associated with the given formula description.</returns>
		public string GetBaseReadColumnNameFromDescription(string paramDescription)
			{
			if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();
			SqlCommand sqlcommandBaseReadColumnName = new SqlCommand("SELECT tblOperationTypes.BaseReadColumnName FROM tblOperationTypes " +
					"WHERE tblOperationTypes.Description = @Description", m_sqlconnDataBaseConnection);
			sqlcommandBaseReadColumnName.Parameters.AddWithValue("@Description", paramDescription);
			// No matching description makes ExecuteScalar return null, and ToString then throws to
			// the caller. A DBNull base column comes back as an empty string.
			return sqlcommandBaseReadColumnName.ExecuteScalar().ToString();
			}
		#endregion

		#region IsInLogList

		/// <summary>
		/// Checks if the computer identificator is stored within the log list.
		/// Returns true if it is.
		/// </summary>
		public bool IsInLogList(string computerIdentificator)
			{
			bool returnValue = false;
			SqlCommand sqlCommand = null;
			SqlDataReader sqlDataReader = null;
			try
				{
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();
				string query = "SELECT tblComputerInformation.ID FROM tblComputerInformation, tblComputersToLog WHERE tblComputerInformation.ID=";
				// Single quotes are doubled so the identifier stays inside its literal. A null
				// identifier throws inside the try, so the method reports false.
				query += "tblComputersToLog.ComputerID AND tblComputerInformation.ComputerIdentificator='" + computerIdentificator.Replace("'", "''") + "'";
				sqlCommand = new SqlCommand(query, m_sqlconnDataBaseConnection);
				// SingleRow is used because only whether any row exists matters.
				sqlDataReader = sqlCommand.ExecuteReader(CommandBehavior.SingleRow);
				if (sqlDataReader.Read())
					returnValue = true;
				sqlDataReader.Close();
				sqlDataReader.Dispose();
				}
			catch (Exception) { }

			finally
				{
				// The finally block closes and disposes the reader again after the normal path.
				// Reader and command are released even when ExecuteReader or Read throw.
				if (sqlCommand != null)
					sqlCommand.Dispose();
				if (sqlDataReader != null)
					{
					sqlDataReader.Close();
					sqlDataReader.Dispose();
					}
				}
			return returnValue;
			}
		#endregion

		#region GetLogSettingsArray

		/// <summary>
		/// Returns array of LogSettings objects of the computer with the specific identification address.
		/// </summary>
		/// <param name="paramComputerIdentificator">Computer identification address as string.</param>
		/// <returns>Array of LogSettings objects.</returns>
		public LogSettings[] GetLogSettingsArray(string paramComputerIdentificator)
			{
			try
				{
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();

				LogSettings[] obj = new LogSettings[0];
				int intComputerDatabaseID;

				// Gets the ID of the given ComputerName
				intComputerDatabaseID = GetIDForComputerIdentificator(paramComputerIdentificator);

				// Gets the Operations per given ComputerName
				DataTable dtLogSettingsDataTable = GetOperationsPerComputerIdentificator(paramComputerIdentificator);

				// resize obj array
				for (int intLogSettingsCounter = 0; intLogSettingsCounter < dtLogSettingsDataTable.Rows.Count; intLogSettingsCounter++)
					{
					// invokes sql function that returns Component Managers for the given passed ComponentName and for a given OperationID
					Array.Resize(ref obj, obj.Length + 1);
					
					// Gets the FormulaManager for the Operation
					DataTable dtFormulaManager = GetFormulaManagerForOperationID(dtLogSettingsDataTable, intLogSettingsCounter);

					// Gets the hits for the per ComputerName passed OperationID and ComputerDatabseID
					DataTable dtComponentManagerData = GetComponentManagerForOperationID(intComputerDatabaseID, dtLogSettingsDataTable,
						intLogSettingsCounter);

					// Each operation type must return at least one FormulaManager row. With none,
					// Rows[0] throws and the whole method returns null. The stored formula is in
					// ID form and is converted back to WQL names here.
					obj[obj.Length - 1] = new LogSettings(new LogSettings.FormulaManager(dtFormulaManager.Rows[0]["Description"].ToString(),
						GetFormulaFromIDs(dtFormulaManager.Rows[0]["Formula"].ToString()),
						Convert.ToBoolean(dtFormulaManager.Rows[0]["IsAverage"]), dtFormulaManager.Rows[0]["BaseReadColumnName"].ToString()),
						GetComponentManagerArray(dtComponentManagerData));
					}

				// check for nothing in array
				if (obj.Length == 0)
					return null;

				return obj;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region GetIDForComputerIdentificator

		/// <summary>
		/// Returns the ID of the Computer with the specific identification address.
		/// </summary>
		/// <param name="paramComputerIdentificator">Copmuter identification address as string.</param>
		/// <returns>ID as int.</returns>
		private int GetIDForComputerIdentificator(string paramComputerIdentificator)
			{
			try
				{
				int returnValue;
				SqlCommand sqlcommandIDForCompID = new SqlCommand("GetIDForComputerIdentificator", m_sqlconnDataBaseConnection);
				sqlcommandIDForCompID.CommandType = CommandType.StoredProcedure;
				sqlcommandIDForCompID.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentificator);
				returnValue = Convert.ToInt32(sqlcommandIDForCompID.ExecuteScalar());
				sqlcommandIDForCompID.Dispose();
				return returnValue;
				}
			catch(Exception){return -1;}
			}
		#endregion

		#region GetComponentManagerForOperationID

		/// <summary>
		/// Returns all Components per specific OperationID and specific ComputerDatabaseID from the the passed DataTable.
		/// </summary>
		/// <param name="intComputerDatabaseID">Database ID of a computer as int.</param>
		/// <param name="dtLogSettingsDataTable">OperationID's as DataTable.</param>
		/// <param name="i">Integer point to the position of the operation id within the passed DataTable.</param>
		/// <returns>Needed ComponentManagers  as DataTable</returns>
		private DataTable GetComponentManagerForOperationID(int intComputerDatabaseID, DataTable dtLogSettingsDataTable, int i)
			{
			try
				{
				// invokes sql function that returns Component Managers for the given passed ComponentName and for a given OperationID
				SqlCommand sqlcommandComponentManager = new SqlCommand("GetComponentManagerForOperationID", m_sqlconnDataBaseConnection);
				sqlcommandComponentManager.CommandType = CommandType.StoredProcedure;
				// The operation type is read from row i of the operations table, so i must lie
				// within its rows. An out-of-range index throws and gives null.
				sqlcommandComponentManager.Parameters.AddWithValue("@OperationID", dtLogSettingsDataTable.Rows[i]["OperationTypeID"]);
				sqlcommandComponentManager.Parameters.AddWithValue("@CompID", intComputerDatabaseID);

				// Gets the hits for the per ComputerName passed OperationID and ComputerDatabseID
				DataTable dtComponentManagerData = new DataTable();
				SqlDataAdapter sqldataadapterComponentManager = new SqlDataAdapter(sqlcommandComponentManager);
				sqldataadapterComponentManager.Fill(dtComponentManagerData);
				return dtComponentManagerData;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region GetFormulaManagerForOperationID

		/// <summary>
		/// Returns the FormulaManager data for a specific OperationID from the the passed DataTable.
		/// </summary>
		/// <param name="dtLogSettingsDataTable">OperationID's as DataTable.</param>
		/// <param name="i">Integer point to the position of the operation id within the passed DataTable.</param>
		/// <returns>Needed FormulaManager data as DataTable</returns>
		private DataTable GetFormulaManagerForOperationID(DataTable dtLogSettingsDataTable, int i)
			{
			try
				{
				// Invoke SQL Function to get The FormulaManager Parameters
				SqlCommand sqlcommandGetFormulaManager = new SqlCommand("GetFormulaManagerForOperationID", m_sqlconnDataBaseConnection);
				sqlcommandGetFormulaManager.CommandType = CommandType.StoredProcedure;
				sqlcommandGetFormulaManager.Parameters.AddWithValue("@OperationID", dtLogSettingsDataTable.Rows[i]["OperationTypeID"]);

				// Gets the FormulaManager for the Operation
				DataTable dtFormulaManager = new DataTable();
				SqlDataAdapter sqldataadapterFormulaManager = new SqlDataAdapter(sqlcommandGetFormulaManager);
				sqldataadapterFormulaManager.Fill(dtFormulaManager);
				return dtFormulaManager;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region GetOperationsPerComputerIdentificator

		/// <summary>
		/// Returns all Operations for the given passed ComputerName as DataTable.
		/// </summary>
		/// <param name="paramComputerIdentificator">Identification address of a computer as string.</param>
		/// <returns>OperationID's as DataTable</returns>
		private DataTable GetOperationsPerComputerIdentificator(string paramComputerIdentificator)
			{
			// Gets the Operation per ComputerName
			SqlCommand sqlcommandOperationPerComputerIdentificator = new SqlCommand("SELECT DISTINCT (tblLogSettings.OperationTypeID) FROM tblLogSettings, tblComputerInformation WHERE " +
																					"tblLogSettings.ComputerToLogID = (SELECT (tblComputerInformation.ID) FROM tblComputerInformation WHERE " +
																					"(@CompID = tblComputerInformation.ComputerIdentificator)) ", m_sqlconnDataBaseConnection);

			sqlcommandOperationPerComputerIdentificator.Parameters.AddWithValue("@CompID", paramComputerIdentificator);

			// and transfer them to a DataTable
			SqlDataAdapter sqldataadapterOperationPerComputerIdentificator = new SqlDataAdapter(sqlcommandOperationPerComputerIdentificator);
			DataTable dtOperationPerComputerIdentificator = new DataTable();
			sqldataadapterOperationPerComputerIdentificator.Fill(dtOperationPerComputerIdentificator);

			return dtOperationPerComputerIdentificator;
			}
		#endregion

		#region GetComponentManagerArray

		/// <summary>
		/// Returns array of ComponentManagers from the passed DataTable.
		/// </summary>
		/// <param name="paramComponentTable">ComponentManagers as a DataTable.</param>
		/// <returns>Array of ComponentManagers.</returns>
		private LogSettings.ComponentManager[] GetComponentManagerArray(DataTable paramComponentTable)
			{
			try
				{
				// resize obj array with first entry
				LogSettings.ComponentManager[] obj = new LogSettings.ComponentManager[0];

				// fill all entries
				for (int intPos = 0; intPos < paramComponentTable.Rows.Count; intPos++)
					{
					Array.Resize(ref obj, obj.Length + 1);

					// give the ComponentManger all settings
					obj[obj.Length - 1] = new LogSettings.ComponentManager(paramComponentTable.Rows[intPos]["ComponentName"].ToString(),
						paramComponentTable.Rows[intPos]["ComponentInstancePath"].ToString(),
						paramComponentTable.Rows[intPos]["ReadColumnName"].ToString());
					}
				return obj;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region GetFormulaFromIDs

		/// <summary>
		/// Converts back a Formula with database IDs (e.g. 4.2) to a WQL Formula.
		/// </summary>
		/// <param name="paramFormulaWithIDs">Formula with database IDs.</param>
		/// <returns>Formula in WQL form as string.</returns>
		private string GetFormulaFromIDs(string paramFormulaWithIDs)
			{
			try
				{
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();

				string formulaWithWQLNames = "";

				SqlCommand sqlCommand = new SqlCommand("GetPropertyNameFromID", m_sqlconnDataBaseConnection);
				sqlCommand.CommandType = CommandType.StoredProcedure;

				// The formula is consumed character by character. Text outside quotes is copied
				// unchanged, and each quoted number is replaced by the property name the stored
				// procedure returns for it, keeping the quotes. "('4'+'7')*100" becomes "('" +
				// name(4) + "'+'" + name(7) + "')*100".
				while (paramFormulaWithIDs != string.Empty)
					{
					// Searching for SubExpressions.
					if (paramFormulaWithIDs[0] != '\'')
						{
						// Property are the only expressions that are surrounded by quotes.
						formulaWithWQLNames += paramFormulaWithIDs[0];
						paramFormulaWithIDs = paramFormulaWithIDs.Remove(0, 1);
						}
					else
						{
						// If a Property is found we search for the closing quote
						formulaWithWQLNames += '\'';
						paramFormulaWithIDs = paramFormulaWithIDs.Remove(0, 1);

						sqlCommand.Parameters.Clear();
						// The text up to the next quote must parse as an integer. A missing
						// closing quote gives IndexOf -1, so Substring throws, and a non-numeric
						// ID makes Convert throw. Either way the method returns null.
						sqlCommand.Parameters.AddWithValue("@Identifier", Convert.ToInt32(paramFormulaWithIDs.Substring(0, paramFormulaWithIDs.IndexOf('\''))));

						// If no property exists for the ID, ExecuteScalar returns null and
						// ToString throws, so the whole formula becomes null.
						formulaWithWQLNames += sqlCommand.ExecuteScalar().ToString() + "'";

						// after finding it, we paste the value of the corresponding database id in place
						paramFormulaWithIDs = paramFormulaWithIDs.Remove(0, paramFormulaWithIDs.IndexOf('\'') + 1);
						}
					}
				return formulaWithWQLNames;
				}
			catch(Exception){return null;}
			}
		#endregion

		#region SaveComputerLogSettings

		/// <summary>
		/// Saves LogSettings array by a given Computer designation address into the Database.
		/// </summary>
		/// <param name="paramComputerIdentifier">Computer designation addresse as string.</param>
		/// <param name="paramLogSettingsArray">LogSettings array what should be saved into the database.</param>
		public void SaveComputerLogSettings(string paramComputerIdentifier, LogSettings[] paramLogSettingsArray)
			{
			try
				{
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();

				// Gets The Computer ID from the Database
				int IdComputerTolog = GetIDForLoggingComputer(paramComputerIdentifier);

				// Insert Computer to Log-List if does not already exist and insert Log.
				int intOperationTypeID;
				// One operation type ID is looked up or created per LogSettings entry. Every
				// component of that entry is inserted against the same computer and operation
				// type.
				for (int i = 0; i < paramLogSettingsArray.Length; i++)
					{
					// Search if Formula  - Description + similar formula exists in database, if not - insert new entry
					intOperationTypeID = GetOperationTypeIDFromFormulaDescription(paramLogSettingsArray, i);


					// Insert Components to be logged
					for (int j = 0; j < paramLogSettingsArray[i].ComponentManagerList.Length; j++)
						{
						// write all the logging ids and settings
						SqlCommand sqlcommandInsertLogSetting = new SqlCommand("InsertComponentManagertoLogSettingsTable", m_sqlconnDataBaseConnection);
						sqlcommandInsertLogSetting.CommandType = CommandType.StoredProcedure;

						sqlcommandInsertLogSetting.Parameters.Clear();
						sqlcommandInsertLogSetting.Parameters.AddWithValue("@ComputerToLogID", IdComputerTolog);
						sqlcommandInsertLogSetting.Parameters.AddWithValue("@OperationTypeID", intOperationTypeID);
						sqlcommandInsertLogSetting.Parameters.AddWithValue("@ComponentName", paramLogSettingsArray[i].ComponentManagerList[j].ComponentName);
						sqlcommandInsertLogSetting.Parameters.AddWithValue("@ComponentInstancePath", paramLogSettingsArray[i].ComponentManagerList[j].ComponentInstancePath);
						sqlcommandInsertLogSetting.Parameters.AddWithValue("@ReadColumnName", paramLogSettingsArray[i].ComponentManagerList[j].StorageColumnName);
						sqlcommandInsertLogSetting.ExecuteNonQuery();
						}
					}
				}
			catch(Exception exc){SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", exc.Message, Logger.Logger.Name(Logger.Logger.Severity.Warning));}
			}

		/// <summary>
		/// Returns the OperationTypeID from the given description within the passed LogSettings array and with the localized index.
		/// </summary>
		/// <param name="paramLogSettingsArray">Array of LogSettings objects.</param>
		/// <param name="i">Position within the paramLogSettings array.</param>
		/// <returns>The ID as int from database.</returns>
		private int GetOperationTypeIDFromFormulaDescription(LogSettings[] paramLogSettingsArray, int i)
			{
			int intOperationTypeID;
			SqlCommand sqlcommandGetOperationTypeID = new SqlCommand("GetOperationTypeIDFromDescription", m_sqlconnDataBaseConnection);
			sqlcommandGetOperationTypeID.CommandType = CommandType.StoredProcedure;
			sqlcommandGetOperationTypeID.Parameters.Clear();
			sqlcommandGetOperationTypeID.Parameters.AddWithValue("@Description", paramLogSettingsArray[i].FormulaManagerObject.Description);
			sqlcommandGetOperationTypeID.Parameters.AddWithValue("@Formula",
				GetFormulaWithIDs(paramLogSettingsArray[i].FormulaManagerObject.CounterFormula));
			sqlcommandGetOperationTypeID.Parameters.AddWithValue("@IsAverage", paramLogSettingsArray[i].FormulaManagerObject.IsAverage);
			sqlcommandGetOperationTypeID.Parameters.AddWithValue("@BaseReadColumnName", paramLogSettingsArray[i].FormulaManagerObject.BaseStorageColumnName);
			// The stored procedure receives description, ID-form formula, average flag and base
			// column together. Lookup and insertion of a missing operation type are left to it, as
			// its callers' comments describe.
			intOperationTypeID = Convert.ToInt32(sqlcommandGetOperationTypeID.ExecuteScalar());
			return intOperationTypeID;
			}

		/// <summary>
		/// Returns the ID of the Computer or inserts a computer if it is not already in the database with the specific Computer identification address.
		/// </summary>
		/// <param name="paramComputerIdentifier">Computer identification address as string.</param>
		/// <returns>ID from int.</returns>
		private int GetIDForLoggingComputer(string paramComputerIdentifier)
			{
			int IdComputerTolog;
			SqlCommand sqlcommandIDForCompID = new SqlCommand("InsertOrGetIDForComputerIdentificator", m_sqlconnDataBaseConnection);
			sqlcommandIDForCompID.CommandType = CommandType.StoredProcedure;
			sqlcommandIDForCompID.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentifier);
			// The stored procedure returns the existing ID or inserts the computer first. Calling
			// this twice for one identifier is expected to yield the same ID.
			IdComputerTolog = Convert.ToInt32(sqlcommandIDForCompID.ExecuteScalar());
			sqlcommandIDForCompID.Dispose();
			return IdComputerTolog;
			}

		/// <summary>
		/// Converts a WQL Formula into a Formula with PropertyID (Format: 4.2).
		/// </summary>
		/// <param name="paramFormulaWithWQLNames">WQL Formula as string.</param>
		/// <returns>WQL Formula with the ID of the according PropertyName as string.</returns>
		private string GetFormulaWithIDs(string paramFormulaWithWQLNames)
			{
			try
				{
				if (IsDatabaseConnectionClosed()) OpenDatabaseConnection();

				string formulaWithIDs = "";

				SqlCommand sqlcommandPropertyID = new SqlCommand("GetPropertyIDFromName", m_sqlconnDataBaseConnection);
				sqlcommandPropertyID.CommandType = CommandType.StoredProcedure;

				string id = string.Empty;
				// This is the reverse of GetFormulaFromIDs. Each quoted property name is replaced
				// by its database ID, and everything outside quotes is copied as is. Both methods
				// must keep the same quoting rule so a formula survives the round trip.
				while (paramFormulaWithWQLNames != string.Empty)
					{
					// Searching for SubExpressions.
					if (paramFormulaWithWQLNames[0] != '\'')
						{
						// Property are the only expressions that are surrounded by quotes.
						formulaWithIDs += paramFormulaWithWQLNames[0];
						paramFormulaWithWQLNames = paramFormulaWithWQLNames.Remove(0, 1);
						}
					else
						{
						// If a Property is found we search for the closing quote
						formulaWithIDs += '\'';
						paramFormulaWithWQLNames = paramFormulaWithWQLNames.Remove(0, 1);

						sqlcommandPropertyID.Parameters.Clear();
						sqlcommandPropertyID.Parameters.AddWithValue("@PropertyName", paramFormulaWithWQLNames.Substring(0, paramFormulaWithWQLNames.IndexOf('\'')));

						// An unknown property name yields a null scalar, which throws and makes
						// this method return null. That null is then stored as the formula
						// parameter by the caller.
						id = sqlcommandPropertyID.ExecuteScalar().ToString();
						formulaWithIDs += id + "'";

						// after finding it, we paste the value of the corresponding database id in place
						paramFormulaWithWQLNames = paramFormulaWithWQLNames.Remove(0, paramFormulaWithWQLNames.IndexOf('\'') + 1);
						}
					}
				return formulaWithIDs;
				}
			catch(Exception){return null;}
			}
		#endregion
		}
	}
