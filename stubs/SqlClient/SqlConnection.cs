// Stand-in for System.Data.SqlClient on a "Server=(LocalDb)\<instance>" connection (Mono refuses
// LocalDB connection strings and no SQL Server exists here): only the members and the statements
// that 003's SqlExpressInstaller uses. It works on the state that stubs/localdb/sqllocaldb keeps:
// <LOCALDB_HOME>/<instance>/running marks a started instance, and each attached database is the
// file databases/<name>, holding its data file path and its log file path on two lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    public class SqlException : Exception
    {
        /// <summary>
        /// Public in this stub; the real SqlException is sealed, has no public constructor, and is
        /// only raised by the client library.
        /// </summary>
        public SqlException(string message) : base(message) { }
    }

    public class SqlConnection : IDisposable
    {
        readonly string _instance;

        /// <summary>
        /// Any string is accepted and only a "Server=(LocalDb)\x;" part is read. Anything else
        /// leaves the instance empty and fails at Open. The real SqlConnection parses every keyword
        /// and throws ArgumentException on one it does not support.
        /// </summary>
        public SqlConnection(string connectionString)
        {
            Match server = Regex.Match(connectionString, @"Server=\(LocalDb\)\\([^;]*);", RegexOptions.IgnoreCase);
            _instance = server.Success ? server.Groups[1].Value.Trim() : "";
        }

        internal string InstanceFolder
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("LOCALDB_HOME");
                if (String.IsNullOrEmpty(home))
                    home = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".sqllocaldb");
                return Path.Combine(home, _instance);
            }
        }

        internal bool IsOpen { get; private set; }

        /// <summary>Opens only on an instance that exists and runs.</summary>
        public void Open()
        {
            if (_instance.Length == 0 || !File.Exists(Path.Combine(InstanceFolder, "running")))
                throw new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible: (LocalDb)\\" + _instance);
            IsOpen = true;
        }

        public void Close() { IsOpen = false; }

        public void Dispose() { Close(); }

        public SqlCommand CreateCommand() { return new SqlCommand(this); }
    }

    public class SqlParameterCollection
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void AddWithValue(string parameterName, object value) { _values[parameterName] = value; }

        internal string this[string name]
        {
            get
            {
                object value;
                if (!_values.TryGetValue(name, out value))
                    throw new SqlException("Must declare the scalar variable \"" + name + "\".");
                return Convert.ToString(value);
            }
        }
    }

    public class SqlCommand : IDisposable
    {
        readonly SqlConnection _connection;

        /// <summary>
        /// Internal here, so commands come only from CreateCommand; the real SqlCommand also has
        /// public constructors.
        /// </summary>
        internal SqlCommand(SqlConnection connection) { _connection = connection; }

        public string CommandText { get; set; }

        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        string DatabaseFile(string name) { return Path.Combine(_connection.InstanceFolder, "databases", name); }

        public object ExecuteScalar()
        {
            if (!_connection.IsOpen)
                throw new InvalidOperationException("ExecuteScalar requires an open connection.");
            if (Regex.IsMatch(CommandText, @"^\s*select\s+count\(\*\)\s+from\s+master\.dbo\.sysdatabases\s+where\s+name\s*=\s*@dbname\s*$", RegexOptions.IgnoreCase))
                return File.Exists(DatabaseFile(Parameters["@dbname"])) ? 1 : 0;
            // Any other statement throws in this stub, whereas the real class sends it to the
            // server to run.
            throw new SqlException("Statement not supported by the LocalDB stand-in: " + CommandText);
        }

        public int ExecuteNonQuery()
        {
            if (!_connection.IsOpen)
                throw new InvalidOperationException("ExecuteNonQuery requires an open connection.");
            Match alter = Regex.Match(CommandText, @"^\s*ALTER DATABASE ""((?:[^""]|"""")+)"" MODIFY FILE \( NAME = ""((?:[^""]|"""")+)"", FILENAME = '((?:[^']|'')+)'\)\s*$", RegexOptions.IgnoreCase);
            if (Regex.IsMatch(CommandText, @"^\s*sp_attach_db\s+@dbname\s*=\s*@dbname\s*,\s*@filename1\s*=\s*@filename1\s*$", RegexOptions.IgnoreCase))
            {
                string name = Parameters["@dbname"], dataFile = Parameters["@filename1"];
                if (File.Exists(DatabaseFile(name)))
                    throw new SqlException("Database '" + name + "' already exists. Choose a different database name.");
                if (!File.Exists(dataFile))
                    throw new SqlException("Unable to open the physical file \"" + dataFile + "\".");
                string logFile = Path.Combine(Path.GetDirectoryName(dataFile), Path.GetFileNameWithoutExtension(dataFile) + "_log.ldf");
                Directory.CreateDirectory(Path.GetDirectoryName(DatabaseFile(name)));
                File.WriteAllLines(DatabaseFile(name), new[] { dataFile, logFile });
            }
            else if (alter.Success)
            {
                string name = alter.Groups[1].Value.Replace("\"\"", "\"");
                if (!File.Exists(DatabaseFile(name)))
                    throw new SqlException("Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
                if (alter.Groups[2].Value.Replace("\"\"", "\"") != name + "_log")
                    throw new SqlException("MODIFY FILE failed. File '" + alter.Groups[2].Value + "' does not exist.");
                string[] files = File.ReadAllLines(DatabaseFile(name));
                File.WriteAllLines(DatabaseFile(name), new[] { files[0], alter.Groups[3].Value.Replace("''", "'") });
            }
            else if (Regex.IsMatch(CommandText, @"^\s*sp_detach_db\s+@dbname\s*=\s*@dbname\s*$", RegexOptions.IgnoreCase))
            {
                string name = Parameters["@dbname"];
                if (!File.Exists(DatabaseFile(name)))
                    throw new SqlException("The database '" + name + "' does not exist. Supply a valid database name.");
                File.Delete(DatabaseFile(name));
            }
            else
                throw new SqlException("Statement not supported by the LocalDB stand-in: " + CommandText);
            return -1;
        }

        public void Dispose() { }
    }
}
