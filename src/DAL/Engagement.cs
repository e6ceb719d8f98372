using System;
using System.Data.SqlClient;
using Renlenor.GTVB.GTSQLSMO;
using V6DataManager;

namespace Renlenor.DAL.Engagement
{
    public enum EventIDEnum
    {
        PythonInstall,
        ProcedureUpgrade,
        ArchiveFileUnlocked,
        FileUnlocked
    }

    /// <summary>Statements on an engagement database; its own tables are in Engagement.sql.</summary>
    internal static class EngagementDatabase
    {
        private static string _schema;

        /// <summary>The current connection of DataManager, which the caller has opened on the engagement.</summary>
        internal static SqlConnection Current
        {
            get { return DataManager.GetConnection(); }
        }

        internal static object Scalar(SqlConnection connection, string sql, params SqlParameter[] parameters)
        {
            using (SqlCommand cmd = new SqlCommand(sql, connection))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>Makes the event log and approval tables when the database lacks them.</summary>
        internal static SqlConnection WithSchema(SqlConnection connection)
        {
            if (_schema == null)
            {
                _schema = GTSMO.Script("DAL", "Engagement.sql");
            }
            Scalar(connection, _schema);
            return connection;
        }

        internal static bool HasEvent(string connectionString, EventIDEnum id)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                return Convert.ToInt32(Scalar(connection, "IF OBJECT_ID(N'dbo.tblEngagement_EventLog') IS NULL SELECT 0 "
                    + "ELSE SELECT COUNT(*) FROM dbo.tblEngagement_EventLog WHERE EventID = @id", new SqlParameter("@id", (int)id))) > 0;
            }
        }
    }

    public static class Engagement_EventLogCollection
    {
        /// <summary>Whether the engagement came in an archive package and has not been unlocked since it was archived.</summary>
        public static bool IsEngagementArchived(string connectionString, string packageVersion, string publishType)
        {
            return publishType == Renlenor.Packaging.PublishType.Archive.ToString() && !IsEngagementUnlockedArchive(connectionString);
        }

        /// <summary>Whether the engagement is an archive that was unlocked for editing.</summary>
        public static bool IsEngagementUnlockedArchive(string connectionString)
        {
            return EngagementDatabase.HasEvent(connectionString, EventIDEnum.ArchiveFileUnlocked);
        }
    }

    /// <summary>The file information row of the current engagement database.</summary>
    public class Renlenor_FileInfo
    {
        #region members

        private Guid _unlockKey;

        #endregion

        #region properties

        public Guid UnlockKey { get { return _unlockKey; } }

        #endregion

        public static Renlenor_FileInfo Get()
        {
            object key = EngagementDatabase.Scalar(EngagementDatabase.Current, "SELECT TOP 1 UnlockKey FROM dbo.tblRenlenor_FileInfo");
            Renlenor_FileInfo info = new Renlenor_FileInfo();
            info._unlockKey = key == null || key == DBNull.Value ? Guid.Empty : (Guid)key;
            return info;
        }

        public static void Update_UnlockKey(Guid key)
        {
            EngagementDatabase.Scalar(EngagementDatabase.Current, "UPDATE dbo.tblRenlenor_FileInfo SET UnlockKey = @key", new SqlParameter("@key", key));
        }
    }

    /// <summary>The event log of the current engagement database.</summary>
    public static class GTEventLog
    {
        public static void LogEvent(EventIDEnum id)
        {
            EngagementDatabase.Scalar(EngagementDatabase.WithSchema(EngagementDatabase.Current), "INSERT INTO dbo.tblEngagement_EventLog (EventID) VALUES (@id)", new SqlParameter("@id", (int)id));
        }

        /// <summary>Records that the file was unlocked by this user.</summary>
        public static void UnlockFile()
        {
            LogEvent(EventIDEnum.FileUnlocked);
        }
    }
}

namespace Renlenor.DAL.Explorer
{
    public static class Approval
    {
        /// <summary>Removes the final sign-offs of the current engagement: all of them for null, else the given team member's.</summary>
        public static void RemoveFinalSignoff(object teamMemberID)
        {
            Engagement.EngagementDatabase.Scalar(Engagement.EngagementDatabase.WithSchema(Engagement.EngagementDatabase.Current),
                "DELETE FROM dbo.tblExplorer_Approval WHERE IsFinalSignoff = 1 AND (@member IS NULL OR TeamMemberID = @member)",
                new System.Data.SqlClient.SqlParameter("@member", teamMemberID ?? DBNull.Value));
        }
    }
}
