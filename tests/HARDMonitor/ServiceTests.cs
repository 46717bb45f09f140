/*
 * Runs the monitoring service end to end against the test database and a folder tree under
 * Database.Folder/wmi, one folder per computer and one file per instance path of "Property =
 * value" lines. Scheduler tests start a scheduler, poll the per-computer tables through Rows until
 * they fill, then stop it. Stopping ends the database connection and the single logger's thread,
 * so every such test calls Restore in finally before the checks that follow. The rest covers
 * SafeBuffer's blocking reads, PropertyValuePair equality, CollectedData.UpdateValues and the
 * service's OnStart handling of its arguments.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using HARDMonitor;
using HARDMonitor.IO;
using HARDMonitor.IO.Logger;
using Xunit;

namespace Tests.HARDMonitor
{
    public class ServiceTests
    {
        /// <summary>
        /// A property rather than a field, so each use sees the manager as Restore last rebuilt it.
        /// </summary>
        private DatabaseManager m_database
        {
            get { return Database.Manager; }
        }

        private static string WmiFolder(string computer)
        {
            return Path.Combine(Database.Folder, "wmi", computer);
        }

        private static void WriteInstance(string computer, string instancePath, string text)
        {
            Directory.CreateDirectory(WmiFolder(computer));
            File.WriteAllText(Path.Combine(WmiFolder(computer), instancePath), text);
        }

        private void AddComputer(string computer, string instancePath, string formula)
        {
            m_database.InsertComputerDataToDatabase(computer, "", "", "", true);
            m_database.SaveComputerLogSettings(computer, new[] { new LogSettings(new LogSettings.FormulaManager("Free memory", formula, false, "FreeMB"),
                new[] { new LogSettings.ComponentManager("Memory", instancePath, "FreeMB") }) });
        }

        /// <summary>
        /// Polls up to 150 times at 100 ms, about fifteen seconds, then checks once more so the
        /// result is the last state seen.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 150 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        private static int Rows(string table)
        {
            string output = Database.Query("SELECT count(*) FROM [" + table + "]");
            string[] lines = output.Split('\n');
            // The printed output is the header "count(*)" and then the value. Anything else, such
            // as the error printed for a table not yet created, counts as 0 rows.
            return lines.Length > 1 && lines[0].Trim() == "count(*)" ? int.Parse(lines[1].Trim()) : 0;
        }

        /// <summary>Stop ends the database connection and the single logger's thread; the next test needs both.</summary>
        private static void Restore()
        {
            DatabaseManager.RebuildManager();
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // LoggerJob and m_LoggerThread are private, so the new background thread is bound to
            // the single logger by reflection and stored where the logger keeps its thread.
            Thread thread = new Thread((ThreadStart)Delegate.CreateDelegate(typeof(ThreadStart), SingleLogger.singleLogger, typeof(Logger).GetMethod("LoggerJob", flags)));
            thread.IsBackground = true;
            thread.Start();
            typeof(Logger).GetField("m_LoggerThread", flags).SetValue(SingleLogger.singleLogger, thread);
        }

        [Fact]
        public void TicksCollectEachComputersReadingsIntoItsTable()
        {
            WriteInstance("tick-a", "Win32_PerfRawData_PerfOS_Memory=@", "AvailableBytes = 536870912\n");
            WriteInstance("tick-b", "Win32_PerfRawData_PerfOS_Memory=@", "AvailableBytes = 1073741824\n");
            AddComputer("tick-a", "Win32_PerfRawData_PerfOS_Memory=@", "'AvailableBytes' / 1048576");
            AddComputer("tick-b", "Win32_PerfRawData_PerfOS_Memory=@", "'AvailableBytes' / 1048576");
            // The settings name a class with no instance file, and the folder holds only an
            // unrelated one, so reading this component fails.
            AddComputer("tick-missing", "Win32_NoSuchClass=@", "'AvailableBytes' / 1048576");
            WriteInstance("tick-missing", "Other=@", "");
            // Gets an identifier through the stored procedure but no log settings.
            Database.Query("EXEC InsertOrGetIDForComputerIdentificator @ComputerIdentificator = 'tick-nosettings'");

            Scheduler scheduler = new Scheduler(300, 0, true, false);
            scheduler.Start();
            try
            {
                // Two rows for each computer show that at least two ticks ran for both.
                Assert.True(WaitFor(() => Rows("tick-a") >= 2 && Rows("tick-b") >= 2));
                // A computer that stops answering is logged, and the others are still collected.
                Directory.Move(WmiFolder("tick-b"), WmiFolder("tick-b") + "-off");
                Assert.True(IOTests.WaitForText(SingleLogger.LogFileName, "Warning, ", "Service Repository, ", WmiFolder("tick-b")));
                // Counted after the warning, so a later extra row shows tick-a is still collected.
                int rows = Rows("tick-a");
                Assert.True(WaitFor(() => Rows("tick-a") > rows));
            }
            finally
            {
                // In finally so that a failed check doesn't leave the scheduler running, and
                // Restore brings the connection back for the checks below.
                scheduler.Stop();
                Restore();
            }
            // 536870912 and 1073741824 bytes over 1048576 give 512 and 1024.
            Assert.Contains("\t512", Database.Query("SELECT CaptureMoment, FreeMB FROM [tick-a]"));
            Assert.Contains("\t1024", Database.Query("SELECT CaptureMoment, FreeMB FROM [tick-b]"));
            // CaptureMoment prints month/day/year.
            Assert.Contains(DateTime.Now.ToString("MM/dd/yyyy"), Database.Query("SELECT CaptureMoment FROM [tick-a]"));
            // A component whose instance can't be read gives 0 and an error log record.
            Assert.Contains("\t0", Database.Query("SELECT CaptureMoment, FreeMB FROM [tick-missing]"));
            Assert.True(IOTests.WaitForText(SingleLogger.LogFileName, "Information, ", "Win32_NoSuchClass=@"));
            // A logging computer without log settings is taken off the log list.
            Assert.False(m_database.IsInLogList("tick-nosettings"));
        }

        [Fact]
        public void RescanJoinsAComputerOnceItAnswers()
        {
            // Mono's Ping throws at once for a name it can't resolve, which ends the rescan: only
            // this computer is left on the log list.
            foreach (ComputerInformation computer in m_database.GetInformationForCurrentlyLoggingComputers())
                m_database.DeleteComputerLogSettings(computer.ComputerIdentificator);
            // localhost has settings but no instance folder yet, so at first nothing is collected
            // into its table.
            AddComputer("localhost", "Win32_PerfRawData_PerfOS_Memory=@", "'AvailableBytes' / 1048576");
            Directory.CreateDirectory(Path.Combine(Database.Folder, "wmi"));
            if (Directory.Exists(WmiFolder("localhost")))
                Directory.Delete(WmiFolder("localhost"), true);

            Scheduler scheduler = new Scheduler(300, 700, true, false);
            scheduler.Start();
            try
            {
                Thread.Sleep(1000);
                Assert.Equal(0, Rows("localhost"));
                WriteInstance("localhost", "Win32_PerfRawData_PerfOS_Memory=@", "AvailableBytes = 2097152\n");
                // Writing the instance file lets a later rescan add the computer, and its rows
                // start to fill.
                Assert.True(WaitFor(() => Rows("localhost") >= 2));
                // Joined once: later rescans add no second collector, so one row a tick.
                Thread.Sleep(2000);
                int before = Rows("localhost");
                Thread.Sleep(3000);
                // The 4 to 14 range leaves timing slack around the rate of a single collector. A
                // second collector would double the rows.
                Assert.InRange(Rows("localhost") - before, 4, 14);
            }
            finally
            {
                scheduler.Stop();
                Restore();
            }
        }
    
        [Fact]
        public async Task RecordsBufferGivesEachRecordToOneReaderAsSoonAsItIsThere()
        {
            SafeBuffer<int> buffer = new SafeBuffer<int>();
            // Added before the reader comes: taken at once.
            buffer.Add(1);
            // RemoveFirst blocks until a record is there. The race with a 2 s delay turns a hang
            // into a failed check.
            Task<int> reader = Task.Run(() => buffer.RemoveFirst());
            Assert.Same(reader, await Task.WhenAny(reader, Task.Delay(2000)));
            Assert.Equal(1, await reader);

            // Two readers waiting and one record: the other reader waits for the next.
            Task<int[]> readers = Task.WhenAll(Task.Run(() => buffer.RemoveFirst()), Task.Run(() => buffer.RemoveFirst()));
            await Task.Delay(300);
            // Counting wakes the waiting readers, which go on waiting.
            Assert.Equal(0, buffer.Count);
            // Record 2 goes to one waiting reader while the other keeps waiting. Record 3 ends
            // that wait, and the values sum to 5 whichever reader took which.
            buffer.Add(2);
            await Task.Delay(300);
            // Off this thread, so that a buffer left locked can't hang the test.
            _ = Task.Run(() => buffer.Add(3));
            Assert.Same(readers, await Task.WhenAny(readers, Task.Delay(2000)));
            int[] taken = await readers;
            Assert.Equal(5, taken[0] + taken[1]);

            // A reader interrupted while it waits leaves the buffer unlocked.
            Thread interrupted = new Thread(() => { try { buffer.RemoveFirst(); } catch (ThreadInterruptedException) { } });
            interrupted.Start();
            await Task.Delay(300);
            // Interrupt throws ThreadInterruptedException in the waiting reader. An Add that
            // finishes within 2 s afterwards shows the buffer was released.
            interrupted.Interrupt();
            interrupted.Join();
            Task adding = Task.Run(() => buffer.Add(4));
            Assert.Same(adding, await Task.WhenAny(adding, Task.Delay(2000)));
        }

        [Fact]
        public void PairsWithTheSameNameAndAnEqualValueAreEqual()
        {
            PropertyValuePair pair = new PropertyValuePair("CPU", 5.0);

            Assert.True(pair.Equals(new PropertyValuePair("CPU", 5.0)));
            Assert.True(PropertyValuePair.AreEqual(pair, new PropertyValuePair("CPU", 5.0)));
            // Same name, different value: not equal.
            Assert.False(PropertyValuePair.AreEqual(pair, new PropertyValuePair("CPU", 6.0)));
        }

        [Fact]
        public void UpdateValuesCountsTheValuesItOverwrote()
        {
            PropertyValuePairCollection values = new PropertyValuePairCollection();
            values.Add(new PropertyValuePair("CPU", 1));
            values.Add(new PropertyValuePair("FreeMB", 2));
            CollectedData data = new CollectedData("pc", DateTime.Now, values);

            // Two values are stored. One new value overwrites one, and three overwrite only the
            // two that exist.
            Assert.Equal(1, data.UpdateValues(new object[] { 10 }));
            Assert.Equal(2, data.UpdateValues(new object[] { 10, 20, 30 }));
        }

        private static void StartService(params string[] args)
        {
            // The service type is found by name and built with its non-public constructor, and
            // OnStart and OnStop are invoked through reflection.
            Type type = typeof(Scheduler).Assembly.GetType("HARDMonitor.HARDMonitorService");
            object service = Activator.CreateInstance(type, true);
            type.GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { args });
            // The scheduler is built 250 ms after OnStart; OnStop then stops it.
            Thread.Sleep(1500);
            type.GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
            Restore();
        }

        [Fact]
        public void OnStartSavesItsArgumentsAndAChangedLogIntervalDropsTheLogTablesOnce()
        {
            AddComputer("drop-pc", "Win32_PerfRawData_PerfOS_Memory=@", "'AvailableBytes' / 1048576");
            PropertyValuePairCollection values = new PropertyValuePairCollection();
            values.Add(new PropertyValuePair("FreeMB", 1));
            m_database.DataBaseWriter(new CollectedData("drop-pc", DateTime.Now, values));
            // One more than the saved interval, so OnStart sees a changed interval.
            int interval = m_database.configFile.LogInterval + 1;

            StartService(interval.ToString());
            Assert.Equal(interval, m_database.configFile.LogInterval);
            // The changed interval empties drop-pc's table, and the argument is saved to the
            // config.
            Assert.Equal(0, Rows("drop-pc"));

            DatabaseManager.Instance.DataBaseWriter(new CollectedData("drop-pc", DateTime.Now, values));
            // The interval is the same as saved, so the row written after the first start stays.
            // The second argument becomes the rescan interval.
            StartService(interval.ToString(), "3");
            Assert.Equal(3, m_database.configFile.RescanInterval);
            Assert.Equal(1, Rows("drop-pc"));

            // The third argument sets KeepDatabaseConnection. It is set back to true afterwards,
            // since other tests expect the default.
            StartService(interval.ToString(), "4", "False");
            Assert.Equal(4, m_database.configFile.RescanInterval);
            Assert.False(m_database.configFile.KeepDatabaseConnection);
            m_database.configFile.KeepDatabaseConnection = true;
        }
    }
}
