// Stand-in for SQL Server's client (System.Data.SqlClient): the classes DatabaseManager calls,
// with only the members it calls. Each SQL Server instance is a folder under the root that
// SQLSERVER_ROOT names and each database an SQLite file, run through Mono.Data.Sqlite; the T-SQL
// the project sends is turned into SQLite's by TSql.cs.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        private string m_connectionString;
        internal SqliteConnection sqlite;
        internal string instanceFolder;

        public SqlConnection(string connectionString)
        {
            m_connectionString = connectionString;
        }

        public ConnectionState State
        {
            get { return sqlite == null ? ConnectionState.Closed : sqlite.State; }
        }

        /// <summary>
        /// Opening an open connection replaces its database in this stub, unlike SqlClient, which
        /// throws InvalidOperationException.
        /// </summary>
        public void Open()
        {
            if (string.IsNullOrEmpty(m_connectionString))
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = m_connectionString;
            object server, catalog;
            builder.TryGetValue("Server", out server);
            builder.TryGetValue("Initial Catalog", out catalog);
            instanceFolder = TSql.InstanceFolder(Convert.ToString(server));
            if (!IO.Directory.Exists(instanceFolder))
                throw new InvalidOperationException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible.");
            sqlite = TSql.OpenDatabase(instanceFolder, Convert.ToString(catalog));
        }

        public void Close()
        {
            if (sqlite != null)
            {
                sqlite.Close();
                sqlite.Dispose();
                sqlite = null;
            }
        }

        public void Dispose()
        {
            Close();
            // As SQL Server's, a disposed connection forgets its connection string.
            m_connectionString = null;
        }
    }

    public class SqlParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

        public void AddWithValue(string parameterName, object value)
        {
            items.Add(new KeyValuePair<string, object>(parameterName, value));
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public class SqlCommand : IDisposable
    {
        private readonly string m_commandText;
        private readonly SqlConnection m_connection;
        private readonly SqlParameterCollection m_parameters = new SqlParameterCollection();

        public SqlCommand(string commandText, SqlConnection connection)
        {
            m_commandText = commandText;
            m_connection = connection;
            CommandType = CommandType.Text;
        }

        public CommandType CommandType { get; set; }

        public SqlParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        /// <summary>
        /// Runs what SQLite can't (attach, detach, procedure definitions) and gives back the SQLite
        /// command for the rest, or null when nothing is left to run.
        /// </summary>
        internal SqliteCommand Prepare()
        {
            // This message names ExecuteNonQuery for every execute method and for Fill, unlike
            // SqlClient, whose message names the method called.
            if (m_connection == null || m_connection.sqlite == null)
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection.");
            // As SqlClient, a parameter whose Value is null is not sent (DBNull.Value is sent as NULL).
            List<KeyValuePair<string, object>> parameters = m_parameters.items.FindAll(parameter => parameter.Value != null);
            string text = CommandType == CommandType.StoredProcedure
                ? TSql.ProcedureBody(m_connection.sqlite, m_commandText, parameters)
                : TSql.RunSpecial(m_connection, m_commandText, parameters);
            if (text == null)
                return null;
            SqliteCommand command = new SqliteCommand(TSql.Translate(text), m_connection.sqlite);
            foreach (KeyValuePair<string, object> parameter in parameters)
                command.Parameters.Add(new SqliteParameter(parameter.Key, parameter.Value));
            return command;
        }

        public int ExecuteNonQuery()
        {
            SqliteCommand command = Prepare();
            return command == null ? -1 : command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            SqliteCommand command = Prepare();
            return command == null ? null : command.ExecuteScalar();
        }

        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(Prepare().ExecuteReader());
        }

        public SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqlDataReader(Prepare().ExecuteReader(behavior));
        }

        public void Dispose()
        {
        }
    }

    public class SqlDataReader : IDisposable
    {
        private readonly SqliteDataReader m_reader;

        internal SqlDataReader(SqliteDataReader reader)
        {
            m_reader = reader;
        }

        public bool Read()
        {
            return m_reader.Read();
        }

        public void Close()
        {
            m_reader.Close();
        }

        public void Dispose()
        {
            m_reader.Dispose();
        }
    }

    public class SqlDataAdapter
    {
        private readonly SqlCommand m_command;

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            m_command = selectCommand;
        }

        /// <summary>
        /// Fill throws here on a closed connection, unlike SqlClient's adapter, which opens a
        /// closed connection for the fill and closes it afterwards.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            SqliteCommand command = m_command.Prepare();
            return command == null ? 0 : new SqliteDataAdapter(command).Fill(dataTable);
        }
    }
}
