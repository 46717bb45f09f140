/*
 * Exercises the shared DatabaseManager against the test database, covering computer records, log
 * settings and formulas, per-computer reading tables, identity reseeding, connection checks,
 * attaching database files and first-time initialization. Most checks call a manager method and
 * then read the result back in one of two ways: through another manager method, or as the text
 * that Database.Query or Database.Sql prints. In that text, row values are tab-separated and a
 * count line such as "(2 rows affected)" follows. Each test uses its own computer names so that
 * rows left by other tests don't collide with its checks. The initialization test replaces
 * DatabaseManager.Instance, so it points the config back to the HARDMonitor catalog and rebuilds
 * the manager before it ends.
 */
using System;
using System.IO;
using HARDMonitor;
using HARDMonitor.IO;
using HARDMonitor.IO.Logger;
using Xunit;

namespace Tests.HARDMonitor
{
    public class DatabaseManagerTests
    {
        /// <summary>
        /// Read when each test's class instance is built, since xUnit makes a new instance per
        /// test, so a manager rebuilt by an earlier test is the one used.
        /// </summary>
        private readonly DatabaseManager m_database = Database.Manager;

        /// <summary>
        /// Two settings, one averaging (IsAverage true) and one plain. Each has a single component
        /// whose last argument is the same name as the formula's fourth argument, the name
        /// GetBaseReadColumnNameFromDescription gives back.
        /// </summary>
        private static LogSettings[] ExampleLogSettings()
        {
            return new[] {
                new LogSettings(new LogSettings.FormulaManager("CPU usage", "( 1 - 'PercentProcessorTime' / 'Timestamp_Sys100NS' ) * 100", true, "CPU"),
                    new[] { new LogSettings.ComponentManager("CPU Total", "Win32_PerfRawData_PerfOS_Processor.Name='_Total'", "CPU") }),
                new LogSettings(new LogSettings.FormulaManager("Free memory", "'AvailableBytes' / 1048576", false, "FreeMB"),
                    new[] { new LogSettings.ComponentManager("Memory", "Win32_PerfRawData_PerfOS_Memory=@", "FreeMB") }) };
        }

        [Fact]
        public void ComputerIsInsertedReadUpdatedListedAndDeleted()
        {
            // The last argument false is read back as Kerberos, and true in the update further
            // down as NTLM.
            m_database.InsertComputerDataToDatabase("crud-pc", "WORK", "admin", "pa55", false);

            ComputerInformation computer = m_database.GetComputerInformation("crud-pc");
            Assert.Equal("WORK", computer.Domain);
            Assert.Equal("pa55", computer.Password);
            Assert.Equal(AuthenticationProtocol.Kerberos, computer.HandshakeAuthenticationProtocol);
            // The stored column holds something other than the plain password, yet
            // GetComputerInformation returns the plain text, so it is turned back on reading.
            Assert.DoesNotContain("pa55", Database.Query("SELECT Password FROM tblComputerInformation WHERE ComputerIdentificator = 'crud-pc'"));
            // Identifiers compare without case, as under SQL Server's default collation.
            Assert.Equal("WORK", m_database.GetComputerInformation("CRUD-PC").Domain);
            // Cleared before the duplicate insert so that the warning searched for next can be
            // tied to it.
            SingleLogger.singleLogger.ResetLogRecords();
            m_database.InsertComputerDataToDatabase("CRUD-PC", "OTHER", "", "", true);
            // The insert that differs only in case is refused, so one row matches the lower-cased
            // name. The count prints on its own line, hence the newlines around 1.
            Assert.Contains("\n1\n", Database.Query("SELECT count(*) FROM tblComputerInformation WHERE lower(ComputerIdentificator) = 'crud-pc'"));
            // The refused insert is logged.
            Assert.True(IOTests.WaitForText(SingleLogger.LogFileName, "Warning, ", "SQL Manager, ", "constraint"));

            m_database.UpdateComputerDataToDatabase("crud-pc", "HOME", "root", "other", true);
            computer = m_database.GetComputerInformation("crud-pc");
            Assert.Equal("other", computer.Password);
            Assert.Equal(AuthenticationProtocol.NTLM, computer.HandshakeAuthenticationProtocol);

            // "crud" is only part of the identifier and still finds the computer. A filter that
            // matches nothing gives an empty array rather than null.
            ComputerInformation listed = Array.Find(m_database.GetInformationForAllKnownComputers("crud"), c => c.ComputerIdentificator == "crud-pc");
            Assert.True(ComputerInformation.AreEqual(computer, listed));
            Assert.Empty(m_database.GetInformationForAllKnownComputers("nomatch"));
            // Without log settings the computer isn't among those currently logging.
            Assert.Null(Array.Find(m_database.GetInformationForCurrentlyLoggingComputers("crud"), c => c.ComputerIdentificator == "crud-pc"));

            m_database.DeleteComputerFromDatabase("crud-pc");
            // After deletion the lookup returns null rather than throwing.
            Assert.Null(m_database.GetComputerInformation("crud-pc"));
        }

        [Fact]
        public void LogSettingsAreSavedReadBackAndDeleted()
        {
            // A new computer starts off the log list, and saving log settings for it puts it on.
            m_database.InsertComputerDataToDatabase("log-pc", "", "", "", true);
            Assert.False(m_database.IsInLogList("log-pc"));

            m_database.SaveComputerLogSettings("log-pc", ExampleLogSettings());

            Assert.True(m_database.IsInLogList("log-pc"));
            Assert.Contains(m_database.GetInformationForCurrentlyLoggingComputers("log"), c => c.ComputerIdentificator == "log-pc");
            LogSettings[] settings = m_database.GetLogSettingsArray("log-pc");
            Assert.Equal(2, settings.Length);
            // No order of the settings is asserted, so each is found by its description.
            LogSettings cpu = Array.Find(settings, s => s.FormulaManagerObject.Description == "CPU usage");
            Assert.Equal("( 1 - 'PercentProcessorTime' / 'Timestamp_Sys100NS' ) * 100", cpu.FormulaManagerObject.CounterFormula);
            Assert.True(cpu.FormulaManagerObject.IsAverage);
            Assert.Equal("Win32_PerfRawData_PerfOS_Processor.Name='_Total'", cpu.ComponentManagerList[0].ComponentInstancePath);
            // One component per setting gives two for the computer.
            Assert.Equal(2, m_database.GetComponentManagerForComputerName("log-pc").Length);
            Assert.Contains("'1'", Database.Query("SELECT Formula FROM tblOperationTypes WHERE Description = 'CPU usage'"));

            LogSettings.FormulaManager memory = Array.Find(settings, s => s.FormulaManagerObject.Description == "Free memory").FormulaManagerObject;
            // The component is matched by its display name: "Memory" belongs to this setting,
            // "Disk" doesn't.
            Assert.True(m_database.LogEntryExists("log-pc", "Memory", memory));
            Assert.False(m_database.LogEntryExists("log-pc", "Disk", memory));

            // Deleting the log settings takes the computer off the list and leaves null rather
            // than an empty array, but the computer record stays.
            m_database.DeleteComputerLogSettings("log-pc");
            Assert.False(m_database.IsInLogList("log-pc"));
            Assert.Null(m_database.GetLogSettingsArray("log-pc"));
            Assert.NotNull(m_database.GetComputerInformation("log-pc"));
        }

        [Fact]
        public void FormulasAreListedWithTheirPropertyNames()
        {
            // No computer record is inserted first, and the formulas are still stored.
            m_database.SaveComputerLogSettings("formula-pc", ExampleLogSettings());

            Assert.Contains(m_database.GetAllFormulaManagerFromDatabase(), f => f.CounterFormula == "'AvailableBytes' / 1048576" && !f.IsAverage);
            Assert.Equal("FreeMB", m_database.GetBaseReadColumnNameFromDescription("Free memory"));
            // Several tests save the same example settings, yet the formulas table holds a single
            // row for this description.
            Assert.Single(m_database.GetAllFormulasFromDatabase().Select("Description = 'Free memory'"));
        }

        [Fact]
        public void UnknownPropertyNamesAreNotStoredAsFormulas()
        {
            m_database.SaveComputerLogSettings("unknown-pc", ExampleLogSettings());
            // A second save for a computer that already has two settings, with a formula whose
            // property name isn't known.
            m_database.SaveComputerLogSettings("unknown-pc", new[] { new LogSettings(new LogSettings.FormulaManager("Unknown", "'NoSuchProperty' * 2", false),
                new[] { new LogSettings.ComponentManager("X", "Win32_X=@", "X") }) });

            // As on SQL Server, the unsupplied @Formula makes the save fail: nothing is stored.
            Assert.Contains("(0 rows affected)", Database.Query("SELECT * FROM tblOperationTypes WHERE Description = 'Unknown'"));
            // The failed save leaves the earlier two settings as they were. The upper-case name
            // still finds the computer on the log list.
            Assert.Equal(2, m_database.GetLogSettingsArray("unknown-pc").Length);
            Assert.True(m_database.IsInLogList("UNKNOWN-PC"));
        }

        [Fact]
        public void WriterCreatesTheComputersTableAndInsertsRows()
        {
            // Both writes carry the same two pairs. The pair names become the columns selected
            // below, and the second write is thirty seconds after the first.
            PropertyValuePairCollection values = new PropertyValuePairCollection();
            values.Add(new PropertyValuePair("CPU", 75.0));
            values.Add(new PropertyValuePair("FreeMB", 512.0));
            DateTime moment = new DateTime(2026, 12, 18, 10, 30, 0);

            // The first write creates the computer's table and the second appends to it, giving
            // two rows.
            m_database.DataBaseWriter(new CollectedData("writer-pc", moment, values));
            m_database.DataBaseWriter(new CollectedData("writer-pc", moment.AddSeconds(30), values));

            string rows = Database.Query("SELECT CaptureMoment, CPU, FreeMB FROM [writer-pc]");
            Assert.Contains("(2 rows affected)", rows);
            Assert.Contains("\t75", rows);
            Assert.Contains("\t512", rows);
            // The second write's moment appears in the printed CaptureMoment.
            Assert.Contains("10:30:30", rows);

            // Clearing empties the table but keeps it, so the select succeeds with no rows.
            m_database.ClearTableData("writer-pc");
            Assert.Contains("(0 rows affected)", Database.Query("SELECT * FROM [writer-pc]"));
            m_database.DeleteTable("writer-pc");
            // After DeleteTable the count query still prints one row, and that row's value is 0.
            Assert.Contains("(1 rows affected)", Database.Query("SELECT count(*) FROM sqlite_master WHERE name = 'writer-pc'"));
            Assert.Contains("\n0", Database.Query("SELECT count(*) FROM sqlite_master WHERE name = 'writer-pc'"));
        }

        [Fact]
        public void ReseedStartsTheIdentityAgain()
        {
            // An identity seeded at 1. The two inserts take 1 and 2 and the delete empties the
            // table, so without the reseed the next row would get 3.
            Database.Query("CREATE TABLE [dbo].[tblReseed] ([ID] INT IDENTITY(1,1) PRIMARY KEY, [Name] VARCHAR(10))");
            Database.Query("INSERT INTO [dbo].[tblReseed] ([Name]) VALUES ('a'); INSERT INTO [dbo].[tblReseed] ([Name]) VALUES ('b'); DELETE FROM [tblReseed]");

            m_database.ReseedTable("tblReseed");
            Database.Query("INSERT INTO [dbo].[tblReseed] ([Name]) VALUES ('c')");

            // After ReseedTable the new row gets ID 1 again.
            Assert.Contains("1\tc", Database.Query("SELECT ID, Name FROM tblReseed"));
        }

        [Fact]
        public void TryConnectAnswersForASetUpInstanceOnly()
        {
            Assert.NotNull(Database.Manager);
            // Connecting works with an existing catalog and with no catalog given. It fails for a
            // catalog that doesn't exist and for an instance name that isn't set up.
            Assert.True(DatabaseManager.TryConnect(DatabaseManager.ConnString(Database.Server, "HARDMonitor")));
            Assert.False(DatabaseManager.TryConnect(DatabaseManager.ConnString(Database.Server, "NoSuchDb")));
            Assert.True(DatabaseManager.TryConnect(DatabaseManager.ConnString(Database.Server)));
            Assert.False(DatabaseManager.TryConnect(DatabaseManager.ConnString(".\\MISSING", "sa", "pw")));
        }

        [Fact]
        public void AttachDatabaseAttachesThenDetachesAndAttachesAgain()
        {
            string master = DatabaseManager.ConnString(Database.Server);
            string first = Path.Combine(Database.Folder, "first.mdf"), second = Path.Combine(Database.Folder, "second.mdf");
            // Two databases are created with one table each, so the attached one can be told apart
            // by which table it holds.
            Database.Sql("-S", Database.Server, "-setup", "-d", "first", "-Q", "CREATE TABLE tblFirst ([ID] INT)");
            Database.Sql("-S", Database.Server, "-setup", "-d", "second", "-Q", "CREATE TABLE tblSecond ([ID] INT)");
            File.Copy(Path.Combine(Database.Folder, "sqlserver", "TEST", "first.mdf"), first);
            File.Copy(Path.Combine(Database.Folder, "sqlserver", "TEST", "second.mdf"), second);

            // Attaching under the name "Attached" lists that name with the first file.
            Assert.True(DatabaseManager.AttachDatabase(master, first, "Attached", false));
            Assert.Contains("Attached\t" + first, Database.Sql("-S", Database.Server, "-Q", "SELECT name, filename FROM sysdatabases"));
            // Already attached: left as it is.
            Assert.True(DatabaseManager.AttachDatabase(master, second, "Attached", false));
            Assert.Contains("Attached\t" + first, Database.Sql("-S", Database.Server, "-Q", "SELECT name, filename FROM sysdatabases"));

            // With the last argument true the attached database is replaced. The second file's
            // table, still empty, is now found under the same name.
            Assert.True(DatabaseManager.AttachDatabase(master, second, "Attached", true));
            Assert.Contains("(0 rows affected)", Database.Sql("-S", Database.Server, "-d", "Attached", "-Q", "SELECT * FROM tblSecond"));
        }

        [Fact]
        public void InitializationFindsTheInstanceAttachesAndSavesTheConnection()
        {
            // Kept so the test can show that initialization builds a new manager instance.
            DatabaseManager before = Database.Manager;
            string file = Path.Combine(Database.Folder, "Initialized.mdf");
            File.Copy(Path.Combine(Database.Folder, "sqlserver", "TEST", "HARDMonitor.mdf"), file, true);

            // Initialization with the copied file returns null, and saves a connection string
            // naming the test server and the new catalog.
            Assert.Null(DatabaseManager.PeformDatabaseInitialization(true, file, "Initialized"));

            Assert.Equal(DatabaseManager.ConnString(Database.Server, "Initialized"), DatabaseManager.Instance.configFile.ConnectionString);
            Assert.NotSame(before, DatabaseManager.Instance);
            DatabaseManager.Instance.InsertComputerDataToDatabase("initialized-pc", "", "", "", true);
            Assert.NotNull(DatabaseManager.Instance.GetComputerInformation("initialized-pc"));
            // When the file exists the row is read back from the Initialized catalog. Otherwise
            // the search runs on an empty string and the check fails.
            Assert.Contains("initialized-pc", File.Exists(file) ? Database.Sql("-S", Database.Server, "-d", "Initialized", "-Q", "SELECT ComputerIdentificator FROM tblComputerInformation") : "");

            // Points the config back to HARDMonitor and rebuilds the manager, so later tests use
            // the usual catalog.
            DatabaseManager.Instance.configFile.ConnectionString = DatabaseManager.ConnString(Database.Server, "HARDMonitor");
            DatabaseManager.RebuildManager();
        }
    }
}
