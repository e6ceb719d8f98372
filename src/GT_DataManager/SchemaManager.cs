using System;
using Renlenor.GTVB.GTSQLSMO;
using V6DataManager;

namespace GT_DataManager
{
    /// <summary>The schema version of the code and of its databases.</summary>
    public static class SchemaManager
    {
        public static int CodeVersion()
        {
            return DataManager.CodeVersion();
        }

        /// <summary>
        /// True when the database's schema is at the code's version. No upgrade scripts ship with
        /// this code, so an older or newer schema can't be brought to it and gives false.
        /// </summary>
        public static bool ConditionallyUpgradeDatabase(string database)
        {
            return GTSMO.GetDBVersion(database) == CodeVersion();
        }
    }

    /// <summary>The patch levels of the code and of its databases.</summary>
    public static class VoyagerScriptManager
    {
        // The patch level of this code: no patch scripts ship with it.
        private const int PatchVersion = 0;

        public static int CurrentPatchVersion()
        {
            return PatchVersion;
        }

        /// <summary>The highest patch applied to the database; 0 when none is recorded.</summary>
        public static int DatabasePatchVersion(string database)
        {
            return Convert.ToInt32(GTSMO.Scalar(database, "IF OBJECT_ID(N'dbo.tblVoyager_Patches') IS NULL SELECT 0 ELSE SELECT ISNULL(MAX(PatchVersion), 0) FROM dbo.tblVoyager_Patches"));
        }

        /// <summary>The database of the current connection, or null when none is open.</summary>
        public static string GetDatabaseName()
        {
            return DataManager.GetConnection() == null ? null : DataManager.GetConnection().Database;
        }
    }
}
