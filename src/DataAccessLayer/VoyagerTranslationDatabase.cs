using System.Data.SqlClient;

namespace DataAccessLayer
{
    /// <summary>The translation databases: a Voyager database's companion is named with this prefix.</summary>
    public static class VoyagerTranslationDatabase
    {
        public static string TranslationDBPrefix
        {
            get { return "Translation_"; }
        }

        public static bool DoesDatabaseExist(SqlConnection connection, string database)
        {
            using (SqlCommand cmd = new SqlCommand("SELECT DB_ID(@name)", connection))
            {
                cmd.Parameters.AddWithValue("@name", (object)database ?? System.DBNull.Value);
                return cmd.ExecuteScalar() != System.DBNull.Value;
            }
        }
    }
}
