using System;
using System.Data.SqlClient;

namespace V6DataManager
{
    /// <summary>The current connection to the Voyager SQL Server.</summary>
    public static class DataManager
    {
        public static string RenlenorSQLServer { get { throw new NotImplementedException(); } }
        public static string GetSQLUserID() { throw new NotImplementedException(); }
        public static string GetSQLPassword() { throw new NotImplementedException(); }
        public static SqlConnection GetConnection() { throw new NotImplementedException(); }
        public static void GetConnection(string connectionString, bool open) { throw new NotImplementedException(); }
        public static void CloseConnection() { throw new NotImplementedException(); }
        public static int CodeVersion() { throw new NotImplementedException(); }
    }
}
