using System;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public static class VoyagerTranslationDatabase
    {
        public static string TranslationDBPrefix { get { throw new NotImplementedException(); } }
        public static bool DoesDatabaseExist(SqlConnection connection, string database) { throw new NotImplementedException(); }
    }
}
