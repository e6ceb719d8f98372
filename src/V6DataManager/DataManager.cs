using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace V6DataManager
{
    /// <summary>The current connection to the Voyager SQL Server and the settings that reach it.</summary>
    public static class DataManager
    {
        // The schema version of this code: 800 is version 8.0.0.
        private const int SchemaVersion = 800;

        private static SqlConnection _connection;

        /// <summary>The server from the RenlenorSQLServer appSetting; this machine when not set.</summary>
        public static string RenlenorSQLServer
        {
            get { return Setting("RenlenorSQLServer", "localhost"); }
        }

        /// <summary>The SQL login; empty means Windows (integrated) security.</summary>
        public static string GetSQLUserID()
        {
            return Setting("RenlenorSQLUserID", string.Empty);
        }

        public static string GetSQLPassword()
        {
            return Setting("RenlenorSQLPassword", string.Empty);
        }

        private static string Setting(string key, string fallback)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>The current connection while it is open, else null.</summary>
        public static SqlConnection GetConnection()
        {
            return _connection != null && _connection.State == ConnectionState.Open ? _connection : null;
        }

        /// <summary>Makes a connection with the given string the current one, opened when asked.</summary>
        public static void GetConnection(string connectionString, bool open)
        {
            CloseConnection();
            _connection = new SqlConnection(connectionString);
            if (open)
            {
                _connection.Open();
            }
        }

        public static void CloseConnection()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }

        public static int CodeVersion()
        {
            return SchemaVersion;
        }
    }
}
