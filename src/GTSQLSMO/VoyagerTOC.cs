using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Renlenor.ApplicationData;

namespace Renlenor.GTVB.GTSQLSMO
{
    /// <summary>
    /// The version database: the table of contents of the Voyager databases on the server, made
    /// from VoyagerTOC.sql the first time it is needed.
    /// </summary>
    public static class VoyagerTOC
    {
        private const string Columns = "DBName, FileTypeID, CreationTime, ModifiedTime, CreatedFromDBName, CreatedFromDBRevisionNumber, PublicationTime, RevisionNumber";

        /// <summary>The empty Voyager database that new files are made from.</summary>
        public static string TemplateDBName
        {
            get { return "VoyagerV" + AppData.VersionString; }
        }

        public static string VersionDBName
        {
            get { return "VoyagerTOCV" + AppData.VersionString; }
        }

        /// <summary>Every row, as lists in the order of Columns; the type id is a long.</summary>
        public static ArrayList VersionDBGetFileInfoArrayList()
        {
            Open();
            ArrayList list = new ArrayList();
            foreach (DataRow row in GTSMO.Query(VersionDBName, "SELECT " + Columns + " FROM dbo.tblVoyagerTOC_FileInfo ORDER BY DBName").Rows)
            {
                ArrayList values = new ArrayList(row.ItemArray);
                values[1] = Convert.ToInt64(values[1]);
                list.Add(values);
            }
            return list;
        }

        /// <summary>The database's row, or null when it is not listed.</summary>
        public static DataRow VersionDBGetFileInfo(string database)
        {
            Open();
            DataTable rows = GTSMO.Query(VersionDBName, "SELECT " + Columns + " FROM dbo.tblVoyagerTOC_FileInfo WHERE DBName = @name", new SqlParameter("@name", database));
            return rows.Rows.Count > 0 ? rows.Rows[0] : null;
        }

        public static string VersionDBGetParentDBName(string database)
        {
            DataRow row = VersionDBGetFileInfo(database);
            return row == null || row["CreatedFromDBName"] == DBNull.Value ? null : (string)row["CreatedFromDBName"];
        }

        public static bool VoyagerDatabaseExists(string database)
        {
            return VersionDBGetFileInfo(database) != null;
        }

        /// <summary>Whether the database has the Voyager file tables and, when asked, its file information row.</summary>
        public static bool IsValidVoyagerDatabase(Database db, bool requireFileInfo)
        {
            return db.Tables["tblRenlenor_FileInfo"] != null && db.Tables["tblRenlenor_FileData"] != null
                && (!requireFileInfo || Convert.ToInt32(GTSMO.Scalar(db.Name, "SELECT COUNT(*) FROM dbo.tblRenlenor_FileInfo")) > 0);
        }

        public static int GetFileTypeID(Database db)
        {
            return FileTypeID(db.Name);
        }

        internal static int FileTypeID(string database)
        {
            object id = GTSMO.Scalar(database, "SELECT TOP 1 FileTypeID FROM dbo.tblRenlenor_FileData");
            return id == DBNull.Value ? 0 : Convert.ToInt32(id);
        }

        /// <summary>Brings the database's row up to date with the database; null is ignored.</summary>
        public static void SyncWithVoyagerDatabase(Database db)
        {
            if (db != null)
            {
                Sync(db.Name);
            }
        }

        internal static void Sync(string database)
        {
            Open();
            int type = FileTypeID(database);
            // Only GTI masters (1) and national files (2) keep revisions.
            DataRow revision = type == 1 || type == 2 ? GTSMO.LatestRevision(database, GTSMO.RevisionTable(type)) : null;
            // ModifiedTime is when the database last changed: its creation, then each new revision or publication.
            GTSMO.Query(VersionDBName,
                "UPDATE dbo.tblVoyagerTOC_FileInfo SET FileTypeID = @type, "
                + "ModifiedTime = CASE WHEN EXISTS (SELECT PublicationTime, RevisionNumber EXCEPT SELECT @published, @revision) THEN GETDATE() ELSE ModifiedTime END, "
                + "PublicationTime = @published, RevisionNumber = @revision WHERE DBName = @name; "
                + "IF @@ROWCOUNT = 0 INSERT INTO dbo.tblVoyagerTOC_FileInfo (DBName, FileTypeID, CreationTime, ModifiedTime, PublicationTime, RevisionNumber) "
                + "SELECT name, @type, create_date, create_date, @published, @revision FROM sys.databases WHERE name = @name",
                new SqlParameter("@name", database), new SqlParameter("@type", type),
                new SqlParameter("@published", revision == null ? DBNull.Value : revision["PublicationTime"]),
                new SqlParameter("@revision", revision == null ? 0 : Convert.ToInt32(revision["RevisionNumber"])));
        }

        /// <summary>Lists every Voyager database on the server; with removeMissing, drops rows of databases that are gone.</summary>
        public static void VersionDBPopulate(bool removeMissing)
        {
            CreateVersionDB();
            if (removeMissing)
            {
                GTSMO.Query(VersionDBName, "DELETE FROM dbo.tblVoyagerTOC_FileInfo WHERE DB_ID(DBName) IS NULL");
            }
            Server server = GTSMO.VoyagerServer();
            server.Databases.Refresh();
            foreach (Database db in server.Databases)
            {
                if (db.Name != VersionDBName && db.Name != TemplateDBName && GTSMO.get_IsDatabaseAccessible(db.Name) && IsValidVoyagerDatabase(db, true))
                {
                    Sync(db.Name);
                }
            }
        }

        /// <summary>Moves a row to a new name, or removes it when the new name is null.</summary>
        internal static void VersionDBRename(string oldName, string newName)
        {
            if (GTSMO.DatabaseExists(VersionDBName))
            {
                GTSMO.Query(VersionDBName, newName == null ? "DELETE FROM dbo.tblVoyagerTOC_FileInfo WHERE DBName = @old"
                    : "DELETE FROM dbo.tblVoyagerTOC_FileInfo WHERE DBName = @new; UPDATE dbo.tblVoyagerTOC_FileInfo SET DBName = @new WHERE DBName = @old",
                    new SqlParameter("@old", oldName), new SqlParameter("@new", (object)newName ?? DBNull.Value));
            }
        }

        private static void Open()
        {
            if (CreateVersionDB())
            {
                VersionDBPopulate(false);
            }
        }

        private static bool CreateVersionDB()
        {
            if (GTSMO.DatabaseExists(VersionDBName))
            {
                return false;
            }
            GTSMO.Query("master", "DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name); EXEC (@sql)", new SqlParameter("@name", VersionDBName));
            GTSMO.Query(VersionDBName, GTSMO.Script("GTSQLSMO", "VoyagerTOC.sql"));
            return true;
        }
    }

    /// <summary>Check-out and check-in state of a Voyager database.</summary>
    public static class CheckInOutSMO
    {
        /// <summary>Whether the database was checked out from another file.</summary>
        public static bool IsFileACheckout(string database)
        {
            return Convert.ToInt32(GTSMO.Scalar(database, "SELECT COUNT(*) FROM dbo.tblCheckInOut_FileFrom")) > 0;
        }

        /// <summary>Whether check-outs made from the database are still open (not checked in).</summary>
        public static bool DoesFileHaveCheckouts(string database)
        {
            return Convert.ToInt32(GTSMO.Scalar(database, "SELECT COUNT(*) FROM dbo.tblCheckInOut_FileTo WHERE TimestampIn IS NULL")) > 0;
        }
    }
}
