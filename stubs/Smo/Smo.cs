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
    /// <summary>One open connection to the server; statements run on it as sent.</summary>
    public class ServerConnection
    {
        private readonly string _connectionString;
        private SqlConnection _connection;

        public ServerConnection(string connectionString) { _connectionString = connectionString; }

        public string ConnectionString { get { return _connectionString; } }

        internal SqlConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    _connection = new SqlConnection(_connectionString);
                }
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

        public int ExecuteNonQuery(string sql) { return Command(sql).ExecuteNonQuery(); }

        public SqlDataReader ExecuteReader(string sql) { return Command(sql).ExecuteReader(); }

        public void Disconnect()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    public enum ShrinkMethod { Default, NoTruncate, TruncateOnly, EmptyFile }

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

    /// <summary>The server's folders, read from the server's own properties.</summary>
    public class Settings
    {
        private readonly Server _server;
        internal Settings(Server server) { _server = server; }

        private string Read(string sql)
        {
            object value = _server.ConnectionContext.Command(sql).ExecuteScalar();
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value).TrimEnd('\\', '/');
        }

        public string BackupDirectory { get { return Read("SELECT CONVERT(nvarchar(4000), SERVERPROPERTY('InstanceDefaultBackupPath'))"); } }
        public string DefaultFile { get { return Read("SELECT CONVERT(nvarchar(4000), SERVERPROPERTY('InstanceDefaultDataPath'))"); } }
        public string DefaultLog { get { return Read("SELECT CONVERT(nvarchar(4000), SERVERPROPERTY('InstanceDefaultLogPath'))"); } }
    }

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

        public Database this[string name]
        {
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

        internal string Quoted { get { return "[" + Name.Replace("]", "]]") + "]"; } }
        internal Server Parent { get { return _server; } }

        /// <summary>Runs the batch in this database.</summary>
        public DataSet ExecuteWithResults(string sql)
        {
            _server.ConnectionContext.Command("USE " + Quoted).ExecuteNonQuery();
            try
            {
                return _server.ConnectionContext.ExecuteWithResults(sql);
            }
            finally
            {
                _server.ConnectionContext.Command("USE [master]").ExecuteNonQuery();
            }
        }

        internal bool HasObject(string name, string type)
        {
            object id = _server.ConnectionContext.Command("SELECT OBJECT_ID(@name, @type)",
                new SqlParameter("@name", Quoted + ".[dbo].[" + name.Replace("]", "]]") + "]"),
                new SqlParameter("@type", type)).ExecuteScalar();
            return id != null && id != DBNull.Value;
        }
    }

    public class LogFile
    {
        private readonly Database _database;
        private readonly string _name;
        internal LogFile(Database database, string name) { _database = database; _name = name; }

        public void Shrink(int newSizeInMB, ShrinkMethod method)
        {
            string option = method == ShrinkMethod.NoTruncate ? ", NOTRUNCATE" : method == ShrinkMethod.TruncateOnly ? ", TRUNCATEONLY" : method == ShrinkMethod.EmptyFile ? ", EMPTYFILE" : "";
            _database.ExecuteWithResults("DBCC SHRINKFILE (N'" + _name.Replace("'", "''") + "', " + newSizeInMB + option + ")");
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
                DataRowCollection rows = _database.Parent.ConnectionContext.ExecuteWithResults(
                    "SELECT name FROM sys.master_files WHERE database_id = DB_ID(@db) AND type = 1 ORDER BY file_id",
                    new SqlParameter("@db", _database.Name)).Tables[0].Rows;
                return new LogFile(_database, (string)rows[index]["name"]);
            }
        }
    }

    public class StoredProcedure
    {
        internal StoredProcedure(string name) { Name = name; }
        public string Name { get; }
    }

    public class StoredProcedureCollection
    {
        private readonly Database _database;
        internal StoredProcedureCollection(Database database) { _database = database; }
        public StoredProcedure this[string name] { get { return _database.HasObject(name, "P") ? new StoredProcedure(name) : null; } }
    }

    public class Table
    {
        internal Table(string name) { Name = name; }
        public string Name { get; }
    }

    public class TableCollection
    {
        private readonly Database _database;
        internal TableCollection(Database database) { _database = database; }
        public Table this[string name] { get { return _database.HasObject(name, "U") ? new Table(name) : null; } }
    }
}
