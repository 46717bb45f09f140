// Stand-in for SQL Server itself, behind SqlClient.cs: finds an instance's folder and a
// database's SQLite file, keeps the attach list in the instance's master.db, keeps each
// database's stored procedures in it, and turns the T-SQL the project sends into SQLite's.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal static class TSql
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly string[] TypeNames = { "datetime", "varchar", "nvarchar", "int", "bit", "char", "nchar", "text", "float", "bigint" };

        /// <summary>
        /// ".\SQL", "localhost\SQL" or "(local)\SQL" is the instance SQL; a bare host is the
        /// default instance, MSSQLSERVER.
        /// </summary>
        internal static string InstanceFolder(string server)
        {
            string root = Environment.GetEnvironmentVariable("SQLSERVER_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SqlServer");
            return Path.Combine(root, InstanceName(server));
        }

        internal static string InstanceName(string server)
        {
            // Only the part after the backslash is used, so any host name, remote or not, resolves
            // to a folder on this machine, where a real server name picks the computer to connect
            // to.
            int slash = server.IndexOf('\\');
            return slash < 0 ? "MSSQLSERVER" : server.Substring(slash + 1);
        }

        /// <summary>[dbo].[Name] or Name is the procedure Name.</summary>
        private static string ProcedureName(string name)
        {
            return Regex.Replace(name, @"^\[?dbo\]?\.|[\[\]]", "");
        }

        private static SqliteConnection OpenFile(string file)
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Version=3");
            connection.Open();
            Execute(connection, "CREATE TABLE IF NOT EXISTS __procedures (name TEXT PRIMARY KEY COLLATE NOCASE, parameters TEXT, body TEXT)");
            return connection;
        }

        private static SqliteConnection OpenMaster(string instanceFolder)
        {
            SqliteConnection master = OpenFile(Path.Combine(instanceFolder, "master.db"));
            Execute(master, "CREATE TABLE IF NOT EXISTS sysdatabases (name TEXT PRIMARY KEY COLLATE NOCASE, filename TEXT)");
            return master;
        }

        private static object Execute(SqliteConnection connection, string text, params object[] values)
        {
            using (SqliteCommand command = new SqliteCommand(text, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// No catalog is master; an attached name opens its file; another name its own file in
        /// the instance folder, which SqlCmd -setup -d makes.
        /// </summary>
        internal static SqliteConnection OpenDatabase(string instanceFolder, string catalog)
        {
            if (string.IsNullOrEmpty(catalog) || catalog.Equals("master", StringComparison.OrdinalIgnoreCase))
                return OpenMaster(instanceFolder);
            string file = AttachedFile(instanceFolder, catalog) ?? OwnFile(instanceFolder, catalog);
            if (!File.Exists(file))
                throw new InvalidOperationException("Cannot open database \"" + catalog + "\" requested by the login. The login failed.");
            return OpenFile(file);
        }

        internal static string OwnFile(string instanceFolder, string catalog)
        {
            return Path.Combine(instanceFolder, catalog + ".mdf");
        }

        private static string AttachedFile(string instanceFolder, string catalog)
        {
            using (SqliteConnection master = OpenMaster(instanceFolder))
                return Execute(master, "SELECT filename FROM sysdatabases WHERE name = @p0", catalog) as string;
        }

        /// <summary>
        /// The procedure's body; a declared parameter that is left out takes its default, and
        /// one without a default must be supplied.
        /// </summary>
        internal static string ProcedureBody(SqliteConnection connection, string name, List<KeyValuePair<string, object>> parameters)
        {
            string body = Execute(connection, "SELECT body FROM __procedures WHERE name = @p0", ProcedureName(name)) as string;
            if (body == null)
                throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            string declarations = Convert.ToString(Execute(connection, "SELECT parameters FROM __procedures WHERE name = @p0", ProcedureName(name)));
            foreach (Match declared in Regex.Matches(declarations, @"(@\w+)[^,=]*(=\s*('(?:[^']|'')*'|[^,\s]+))?"))
            {
                string parameter = declared.Groups[1].Value, value = declared.Groups[3].Value;
                if (parameters.Exists(supplied => supplied.Key.Equals(parameter, StringComparison.OrdinalIgnoreCase)))
                    continue;
                if (!declared.Groups[2].Success)
                    throw new InvalidOperationException("Procedure or function '" + ProcedureName(name) + "' expects parameter '" + parameter + "', which was not supplied.");
                // A default written as a bare literal such as 5 stays the string "5" here, while
                // SQL Server converts a default to the parameter's declared type.
                parameters.Add(new KeyValuePair<string, object>(parameter, value.Equals("NULL", StringComparison.OrdinalIgnoreCase) ? DBNull.Value : Value(value, parameters)));
            }
            return body;
        }

        private static object Value(string argument, List<KeyValuePair<string, object>> parameters)
        {
            argument = argument.Trim();
            if (argument.StartsWith("@"))
                foreach (KeyValuePair<string, object> parameter in parameters)
                    if (parameter.Key.Equals(argument, StringComparison.OrdinalIgnoreCase))
                        return parameter.Value;
            if (argument.StartsWith("N'"))
                argument = argument.Substring(1);
            return argument.StartsWith("'") ? argument.Substring(1, argument.Length - 2).Replace("''", "'") : argument;
        }

        private static string Unquote(string name)
        {
            return name.Trim().Trim('[', ']', '\'', '"').Replace("]]", "]");
        }

        /// <summary>
        /// Runs the T-SQL that SQLite has no counterpart for and returns null; any other text comes
        /// back to be translated and run.
        /// </summary>
        internal static string RunSpecial(SqlConnection connection, string text, List<KeyValuePair<string, object>> parameters)
        {
            text = Regex.Replace(text, @"^(\s*--[^\n]*\n)*", "");
            Match match = Regex.Match(text, @"^\s*CREATE\s+PROC(?:EDURE)?\s+((?:\[?dbo\]?\.)?\[?\w+\]?)(.*?)\bAS\b(.*)$", Options);
            if (match.Success)
            {
                // INSERT OR REPLACE silently overwrites a procedure of the same name, where SQL
                // Server's CREATE PROCEDURE fails because the object already exists.
                Execute(connection.sqlite, "INSERT OR REPLACE INTO __procedures (name, parameters, body) VALUES (@p0, @p1, @p2)", ProcedureName(match.Groups[1].Value), match.Groups[2].Value, match.Groups[3].Value.Trim());
                return null;
            }

            match = Regex.Match(text, @"^\s*DBCC\s+CHECKIDENT\s*\((.+?),\s*reseed\s*,\s*(-?\d+)\s*\)\s*;?\s*$", Options);
            if (match.Success)
            {
                string table = Unquote(match.Groups[1].Value);
                string definition = Execute(connection.sqlite, "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @p0", table) as string;
                if (definition == null || definition.IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) < 0)
                    throw new InvalidOperationException("Cannot find a table or object with the name '" + table + "', or it has no identity column.");
                Execute(connection.sqlite, "DELETE FROM sqlite_sequence WHERE name = @p0", table);
                // SQLite gives the next row seq + 1, so after a reseed to n the next identity is
                // always n + 1; SQL Server gives n itself when the table has had no rows since it
                // was created or truncated.
                Execute(connection.sqlite, "INSERT INTO sqlite_sequence (name, seq) VALUES (@p0, @p1)", table, long.Parse(match.Groups[2].Value));
                return null;
            }

            match = Regex.Match(text, @"^\s*TRUNCATE\s+TABLE\s+(.+?)\s*;?\s*$", Options);
            if (match.Success)
            {
                // Emptying a table also starts its identity again.
                string translated = Translate("DELETE FROM " + match.Groups[1].Value);
                Execute(connection.sqlite, translated);
                if (Execute(connection.sqlite, "SELECT name FROM sqlite_master WHERE name = 'sqlite_sequence'") != null)
                    Execute(connection.sqlite, "DELETE FROM sqlite_sequence WHERE name = @p0", Unquote(Regex.Replace(match.Groups[1].Value, @"^\[?dbo\]?\.", "")));
                return null;
            }

            // EXEC Procedure @Name = value, ...: the procedure's body with those parameters.
            match = Regex.Match(text, @"^\s*EXEC(?:UTE)?\s+(?!sp_(?:attach|detach)_db\b)(\S+)(.*)$", Options);
            if (match.Success)
            {
                // Only @name = value arguments are read, so positional arguments are dropped and
                // the procedure falls back on defaults or reports them missing, though SQL Server
                // accepts arguments by position.
                foreach (Match argument in Regex.Matches(match.Groups[2].Value, @"(@\w+)\s*=\s*('(?:[^']|'')*'|[^,\s]+)"))
                {
                    string value = argument.Groups[2].Value;
                    long number;
                    parameters.Add(new KeyValuePair<string, object>(argument.Groups[1].Value,
                        long.TryParse(value, out number) ? (object)number : Value(value, parameters)));
                }
                return ProcedureBody(connection.sqlite, match.Groups[1].Value, parameters);
            }

            if (!Regex.IsMatch(text, @"^\s*(IF\s+db_id|exec\s+sp_(attach|detach)_db)", Options))
                return text;

            // An IF without BEGIN/END governs only the statement that follows it.
            bool run = true;
            match = Regex.Match(text, @"^\s*IF\s+db_id\s*\(([^)]*)\)\s+IS\s+(NOT\s+)?NULL\s+(.*)$", Options);
            if (match.Success)
            {
                string name = Convert.ToString(Value(match.Groups[1].Value, parameters));
                bool exists = name.Equals("master", StringComparison.OrdinalIgnoreCase)
                    || AttachedFile(connection.instanceFolder, name) != null || File.Exists(OwnFile(connection.instanceFolder, name));
                run = exists == match.Groups[2].Success;
                text = match.Groups[3].Value;
            }
            foreach (string statement in Regex.Split(text, @"\bexec(?:ute)?\s+", Options))
            {
                if (statement.Trim().Length == 0)
                    continue;
                if (run)
                    RunSystemProcedure(connection.instanceFolder, statement, parameters);
                run = true;
            }
            return null;
        }

        private static void RunSystemProcedure(string instanceFolder, string statement, List<KeyValuePair<string, object>> parameters)
        {
            Match match = Regex.Match(statement.Trim().TrimEnd(';'), @"^(\w+)\s*(.*)$", Options);
            string[] arguments = match.Groups[2].Value.Split(',');
            string name = Convert.ToString(Value(arguments[0], parameters));
            using (SqliteConnection master = OpenMaster(instanceFolder))
            {
                switch (match.Groups[1].Value.ToLowerInvariant())
                {
                    case "sp_attach_db":
                        // Only the first file argument is kept and any existing file is accepted,
                        // while SQL Server's sp_attach_db takes up to 16 files and checks that
                        // they hold a database.
                        string file = Convert.ToString(Value(arguments[1], parameters));
                        if (Execute(master, "SELECT name FROM sysdatabases WHERE name = @p0", name) != null)
                            throw new InvalidOperationException("Database '" + name + "' already exists. Choose a different database name.");
                        if (!File.Exists(file))
                            throw new InvalidOperationException("Unable to open the physical file \"" + file + "\".");
                        Execute(master, "INSERT INTO sysdatabases (name, filename) VALUES (@p0, @p1)", name, Path.GetFullPath(file));
                        break;
                    case "sp_detach_db":
                        // Detaching a name that is not attached does nothing here, where SQL
                        // Server raises an error for a database that does not exist.
                        Execute(master, "DELETE FROM sysdatabases WHERE name = @p0", name);
                        break;
                    default:
                        throw new InvalidOperationException("Could not find stored procedure '" + match.Groups[1].Value + "'.");
                }
            }
        }

        /// <summary>
        /// [name] quoting and the [dbo]. prefix, VARCHAR(MAX), and INT IDENTITY(1,1) PRIMARY KEY
        /// become SQLite's; text columns compare without case, as under SQL Server's default
        /// collation; string literals are left as they are.
        /// </summary>
        internal static string Translate(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'')
                {
                    int end = i + 1;
                    while (end < text.Length && (text[end] != '\'' || (end + 1 < text.Length && text[end + 1] == '\'' && ++end > 0)))
                        end++;
                    result.Append(text, i, Math.Min(end, text.Length - 1) - i + 1);
                    i = end;
                }
                else if (c == '[')
                {
                    StringBuilder name = new StringBuilder();
                    int end = i + 1;
                    for (; end < text.Length; end++)
                    {
                        if (text[end] == ']' && end + 1 < text.Length && text[end + 1] == ']')
                            name.Append(text[++end]);
                        else if (text[end] == ']')
                            break;
                        else
                            name.Append(text[end]);
                    }
                    string identifier = name.ToString();
                    result.Append(Array.IndexOf(TypeNames, identifier.ToLowerInvariant()) >= 0 ? identifier : "\"" + identifier.Replace("\"", "\"\"") + "\"");
                    i = end;
                }
                else
                    result.Append(c);
            }
            string sql = Regex.Replace(result.ToString(), @"(""dbo""|\bdbo)\.", "", Options);
            sql = Regex.Replace(sql, @"\(\s*MAX\s*\)", "", Options);
            // Only a text column whose name was written in brackets gets NOCASE, so others compare
            // with case, and NOCASE folds only ASCII letters, unlike SQL Server's case-insensitive
            // default collation.
            sql = Regex.Replace(sql, @"(?<=""\s+)(N?(VAR)?CHAR|TEXT)\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", Options);
            // The seed and increment are dropped, so AUTOINCREMENT starts at 1 and steps by 1:
            // IDENTITY(100,5) behaves like IDENTITY(1,1).
            return Regex.Replace(sql, @"\bINT\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", Options);
        }
    }
}
