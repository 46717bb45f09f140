using System;
using System.IO;
using HARDMonitor.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.HARDMonitor
{
    /// <summary>
    /// One SQL Server stand-in instance, TEST, with the HARDMonitor database made from the schema,
    /// and a working folder whose Settings.txt points at it, as the service finds them.
    /// </summary>
    internal static class Database
    {
        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "hardmonitor-tests-" + Guid.NewGuid().ToString("N"));
        internal const string Server = ".\\TEST";
        private static bool s_ready;

        internal static DatabaseManager Manager
        {
            get
            {
                if (!s_ready)
                {
                    s_ready = true;
                    Directory.CreateDirectory(Folder);
                    Environment.SetEnvironmentVariable("SQLSERVER_ROOT", Path.Combine(Folder, "sqlserver"));
                    Environment.SetEnvironmentVariable("WMI_ROOT", Path.Combine(Folder, "wmi"));
                    File.WriteAllLines(Path.Combine(Folder, "Settings.txt"), new[] {
                        "Connection String = Server=" + Server + ";Initial Catalog=HARDMonitor;Trusted_Connection=True;MultipleActiveResultSets=True",
                        "Log Interval = 30", "Rescan Interval = 5", "Keep Database Connection = True" });
                    Sql("-S", Server, "-setup", "-d", "HARDMonitor", "-i", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HARDMonitor.sql"));
                    // DatabaseManager reads Settings.txt from the current folder when first used.
                    Directory.SetCurrentDirectory(Folder);
                }
                return DatabaseManager.Instance;
            }
        }

        /// <summary>Runs the stand-in's sqlcmd and gives back what it prints.</summary>
        internal static string Sql(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlCmd.exe"), args);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        internal static string Query(string query)
        {
            return Sql("-S", Server, "-d", "HARDMonitor", "-Q", query);
        }
    }
}
