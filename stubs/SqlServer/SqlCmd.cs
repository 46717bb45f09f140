// Stand-in for SQL Server's sqlcmd and setup, over the SQL Server stand-in:
//   SqlCmd -S .\SQL -setup [-d DB]         makes the instance's folder and the registry values
//                                          SQL Server's setup leaves (Windows authentication),
//                                          and the database DB when it is not there
//   SqlCmd -S .\SQL -d DB -i script.sql    runs the script's batches (split at GO)
//   SqlCmd -S .\SQL -d DB -Q "query"       runs one query and prints the rows it gives back
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

static class SqlCmd
{
    static int Main(string[] args)
    {
        string server = ".", database = null, input = null, query = null;
        bool setup = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "-S": server = args[++i]; break;
                case "-d": database = args[++i]; break;
                case "-i": input = args[++i]; break;
                case "-Q": query = args[++i]; break;
                case "-setup": setup = true; break;
                // Any other argument stops the run with the usage line and exit code 1, where real
                // sqlcmd accepts many more options.
                default: Console.Error.WriteLine("usage: SqlCmd -S server [-setup] [-d database] [-i file | -Q query]"); return 1;
            }
        }
        try
        {
            if (setup)
                Setup(server, database);
            if (input == null && query == null)
                return 0;
            string connectionString = String.Format("Server={0};Initial Catalog={1};Trusted_Connection=True;MultipleActiveResultSets=True", server, database);
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                string[] batches = input != null ? Regex.Split(File.ReadAllText(input), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase) : new[] { query };
                foreach (string batch in batches)
                {
                    if (batch.Trim().Length == 0)
                        continue;
                    DataTable table = new DataTable();
                    new SqlDataAdapter(new SqlCommand(batch, connection)).Fill(table);
                    Print(table);
                }
            }
            return 0;
        }
        catch (Exception exception)
        {
            // The first failing batch ends the run with exit code 1 and skips the batches after
            // it, while sqlcmd by default reports the error and goes on.
            Console.Error.WriteLine(exception.Message);
            return 1;
        }
    }

    static void Setup(string server, string database)
    {
        string instance = TSql.InstanceName(server);
        Directory.CreateDirectory(TSql.InstanceFolder(server));
        if (database != null)
            File.Open(TSql.OwnFile(TSql.InstanceFolder(server), database), FileMode.OpenOrCreate).Close();
        RegistryKey root = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");
        string[] installed = root.GetValue("InstalledInstances") as string[] ?? new string[0];
        if (Array.IndexOf(installed, instance) < 0)
        {
            Array.Resize(ref installed, installed.Length + 1);
            installed[installed.Length - 1] = instance;
            root.SetValue("InstalledInstances", installed, RegistryValueKind.MultiString);
        }
        using (RegistryKey names = root.CreateSubKey(@"Instance Names\SQL"))
            names.SetValue(instance, "MSSQL." + instance);
        using (RegistryKey login = root.CreateSubKey(@"MSSQL." + instance + @"\MSSQLServer"))
            login.SetValue("LoginMode", 1, RegistryValueKind.DWord);
        root.Close();
    }

    static void Print(DataTable table)
    {
        // A statement with no result columns prints nothing here, not sqlcmd's rows-affected
        // count, and rows come out tab-separated without sqlcmd's dashed header line.
        if (table.Columns.Count == 0)
            return;
        string[] cells = new string[table.Columns.Count];
        for (int i = 0; i < cells.Length; i++)
            cells[i] = table.Columns[i].ColumnName;
        Console.WriteLine(string.Join("\t", cells));
        foreach (DataRow row in table.Rows)
            Console.WriteLine(string.Join("\t", Array.ConvertAll(row.ItemArray, Convert.ToString)));
        Console.WriteLine("({0} rows affected)", table.Rows.Count);
    }
}
