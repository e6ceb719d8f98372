using System;

namespace Renlenor.DAL.Engagement
{
    public enum EventIDEnum
    {
        PythonInstall,
        ProcedureUpgrade,
        ArchiveFileUnlocked
    }

    public static class Engagement_EventLogCollection
    {
        public static bool IsEngagementArchived(string connectionString, string packageVersion, string publishType) { throw new NotImplementedException(); }
        public static bool IsEngagementUnlockedArchive(string connectionString) { throw new NotImplementedException(); }
    }

    public class Renlenor_FileInfo
    {
        public Guid UnlockKey { get; private set; }
        public static Renlenor_FileInfo Get() { throw new NotImplementedException(); }
        public static void Update_UnlockKey(Guid key) { throw new NotImplementedException(); }
    }

    public static class GTEventLog
    {
        public static void LogEvent(EventIDEnum id) { throw new NotImplementedException(); }
        public static void UnlockFile() { throw new NotImplementedException(); }
    }
}

namespace Renlenor.DAL.Explorer
{
    public static class Approval
    {
        public static void RemoveFinalSignoff(object signoff) { throw new System.NotImplementedException(); }
    }
}
