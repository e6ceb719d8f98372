// Stand-in for Microsoft.SqlServer.Management.Smo and .Common (SQL Server Management Objects): a
// thin client over System.Data.SqlClient with only the members this product calls. The served SMO
// package can't be used here: its readers are Microsoft.Data.SqlClient ones, and its Configuration
// type clashes with System.Configuration.Configuration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Common
{
    /// <summary>The server's connection; statements run on it as sent.</summary>
    public class ServerConnection
    {
        private readonly SqlConnection _connection;

        public ServerConnection(SqlConnection connection) { _connection = connection; }

        internal SqlConnection Connection
        {
            get
            {
                if (_connection.State != ConnectionState.Open)
                {
                    _connection.Open();
                }
                return _connection;
            }
        }

        internal SqlCommand Command(string sql, params SqlParameter[] parameters)
        {
            SqlCommand cmd = new SqlCommand(sql, Connection);
            // A timeout of 0 lets each statement run without limit, whereas SMO's ServerConnection
            // applies its StatementTimeout setting.
            cmd.CommandTimeout = 0;
            cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        internal DataSet ExecuteWithResults(string sql, params SqlParameter[] parameters)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter adapter = new SqlDataAdapter(Command(sql, parameters)))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        public DataSet ExecuteWithResults(string sql) { return ExecuteWithResults(sql, new SqlParameter[0]); }

        /// <summary>
        /// Sends the text to the server as one batch, so a GO line fails as a syntax error here,
        /// while SMO's ExecuteNonQuery splits the script into batches on GO.
        /// </summary>
        public int ExecuteNonQuery(string sql) { return Command(sql).ExecuteNonQuery(); }

        public SqlDataReader ExecuteReader(string sql) { return Command(sql).ExecuteReader(); }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    public enum ShrinkMethod { NoTruncate }

    public class Server
    {
        public Server(ServerConnection connection)
        {
            ConnectionContext = connection;
            Databases = new DatabaseCollection(this);
            Settings = new Settings(this);
        }

        public ServerConnection ConnectionContext { get; }
        public DatabaseCollection Databases { get; }
        public Settings Settings { get; }
    }

    /// <summary>The server's default folders, read from the server, without a trailing separator.</summary>
    public class Settings
    {
        private readonly Server _server;
        internal Settings(Server server) { _server = server; }

        // Older servers lack the SERVERPROPERTY; their folders are in the instance's registry.
        private string Read(string property, string registryValue)
        {
            object value = _server.ConnectionContext.Command(
                "DECLARE @v nvarchar(4000) = CONVERT(nvarchar(4000), SERVERPROPERTY(@property)); "
                + "IF @v IS NULL EXEC master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer', @value, @v OUTPUT; "
                + "SELECT @v",
                new SqlParameter("@property", property), new SqlParameter("@value", registryValue)).ExecuteScalar();
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value).TrimEnd('\\', '/');
        }

        public string BackupDirectory { get { return Read("InstanceDefaultBackupPath", "BackupDirectory"); } }
        public string DefaultFile { get { return Read("InstanceDefaultDataPath", "DefaultData"); } }
        public string DefaultLog { get { return Read("InstanceDefaultLogPath", "DefaultLog"); } }
    }

    /// <summary>The server's databases, read once and again after Refresh.</summary>
    public class DatabaseCollection : IEnumerable
    {
        private readonly Server _server;
        private List<Database> _databases;

        internal DatabaseCollection(Server server) { _server = server; }

        private List<Database> List
        {
            get
            {
                if (_databases == null)
                {
                    _databases = new List<Database>();
                    foreach (DataRow row in _server.ConnectionContext.ExecuteWithResults("SELECT name FROM sys.databases ORDER BY name").Tables[0].Rows)
                    {
                        _databases.Add(new Database(_server, (string)row["name"]));
                    }
                }
                return _databases;
            }
        }

        /// <summary>The database of that name, or null.</summary>
        public Database this[string name]
        {
            // Names match ignoring case, whatever the server's collation, while SMO compares names
            // by the server's collation.
            get { return List.Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public bool Contains(string name) { return this[name] != null; }

        public void Refresh() { _databases = null; }

        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Database
    {
        private readonly Server _server;

        internal Database(Server server, string name)
        {
            _server = server;
            Name = name;
            LogFiles = new LogFileCollection(this);
            StoredProcedures = new StoredProcedureCollection(this);
            Tables = new TableCollection(this);
        }

        public string Name { get; }
        public LogFileCollection LogFiles { get; }
        public StoredProcedureCollection StoredProcedures { get; }
        public TableCollection Tables { get; }

        /// <summary>Runs the batch in this database.</summary>
        public DataSet ExecuteWithResults(string sql) { return ExecuteWithResults(sql, new SqlParameter[0]); }

        internal DataSet ExecuteWithResults(string sql, params SqlParameter[] parameters)
        {
            SqlConnection connection = _server.ConnectionContext.Connection;
            string previous = connection.Database;
            connection.ChangeDatabase(Name);
            try
            {
                return _server.ConnectionContext.ExecuteWithResults(sql, parameters);
            }
            finally
            {
                connection.ChangeDatabase(previous);
            }
        }

        internal bool HasObject(string name, string type)
        {
            object id = ExecuteWithResults("SELECT OBJECT_ID(N'dbo.' + QUOTENAME(@name), @type)",
                new SqlParameter("@name", name), new SqlParameter("@type", type)).Tables[0].Rows[0][0];
            return id != DBNull.Value;
        }
    }

    public class LogFile
    {
        private readonly Database _database;
        private readonly int _fileId;
        internal LogFile(Database database, int fileId) { _database = database; _fileId = fileId; }

        /// <summary>Shrinks the log file without truncating it, the one method this product uses.</summary>
        public void Shrink(int newSizeInMB, ShrinkMethod method)
        {
            // The method argument is ignored and the shrink always runs with NOTRUNCATE, while SMO
            // also honours the other ShrinkMethod values, such as TruncateOnly.
            _database.ExecuteWithResults("DBCC SHRINKFILE (@file, @size, NOTRUNCATE)",
                new SqlParameter("@file", _fileId), new SqlParameter("@size", newSizeInMB));
        }
    }

    public class LogFileCollection
    {
        private readonly Database _database;
        internal LogFileCollection(Database database) { _database = database; }

        public LogFile this[int index]
        {
            get
            {
                DataRowCollection rows = _database.ExecuteWithResults("SELECT file_id FROM sys.database_files WHERE type = 1 ORDER BY file_id").Tables[0].Rows;
                return new LogFile(_database, (int)rows[index]["file_id"]);
            }
        }
    }

    /// <summary>
    /// Has no members, unlike SMO's StoredProcedure with its properties and methods, so callers can
    /// only test the indexer's result for null. The same holds for Table.
    /// </summary>
    public class StoredProcedure
    {
    }

    public class StoredProcedureCollection
    {
        private readonly Database _database;
        internal StoredProcedureCollection(Database database) { _database = database; }

        /// <summary>The procedure of that name in the dbo schema, or null.</summary>
        public StoredProcedure this[string name] { get { return _database.HasObject(name, "P") ? new StoredProcedure() : null; } }
    }

    public class Table
    {
    }

    public class TableCollection
    {
        private readonly Database _database;
        internal TableCollection(Database database) { _database = database; }

        /// <summary>The table of that name in the dbo schema, or null.</summary>
        public Table this[string name] { get { return _database.HasObject(name, "U") ? new Table() : null; } }
    }
}
