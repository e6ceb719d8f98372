using System;

namespace GT_DataManager
{
    public static class SchemaManager
    {
        public static int CodeVersion() { throw new NotImplementedException(); }
        public static bool ConditionallyUpgradeDatabase(string database) { throw new NotImplementedException(); }
    }

    public static class VoyagerScriptManager
    {
        public static int CurrentPatchVersion() { throw new NotImplementedException(); }
        public static int DatabasePatchVersion(string database) { throw new NotImplementedException(); }
        public static string GetDatabaseName() { throw new NotImplementedException(); }
    }
}
