using System;
using System.Collections;
using System.Data;
using Microsoft.SqlServer.Management.Smo;

namespace Renlenor.GTVB.GTSQLSMO
{
    /// <summary>The version database: the table of contents of the Voyager databases on the server.</summary>
    public static class VoyagerTOC
    {
        public static string TemplateDBName { get { throw new NotImplementedException(); } }
        public static string VersionDBName { get { throw new NotImplementedException(); } }
        public static ArrayList VersionDBGetFileInfoArrayList() { throw new NotImplementedException(); }
        public static DataRow VersionDBGetFileInfo(string database) { throw new NotImplementedException(); }
        public static bool IsValidVoyagerDatabase(Database db, bool flag) { throw new NotImplementedException(); }
        public static int GetFileTypeID(Database db) { throw new NotImplementedException(); }
        public static void SyncWithVoyagerDatabase(Database db) { throw new NotImplementedException(); }
        public static string VersionDBGetParentDBName(string database) { throw new NotImplementedException(); }
        public static void VersionDBPopulate(bool flag) { throw new NotImplementedException(); }
        public static bool VoyagerDatabaseExists(string database) { throw new NotImplementedException(); }
    }

    /// <summary>Check-out and check-in state of a Voyager database.</summary>
    public static class CheckInOutSMO
    {
        public static bool IsFileACheckout(string database) { throw new NotImplementedException(); }
        public static bool DoesFileHaveCheckouts(string database) { throw new NotImplementedException(); }
    }
}
