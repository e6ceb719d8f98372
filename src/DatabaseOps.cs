/*
 * Manages the program's SQL Server databases through SMO. It turns the table-of-contents rows from
 * VoyagerTOC into RenlenorDataBase objects and picks the latest database by type or by base name.
 * It also renames databases to the scheme DBName_Create builds, and backs up, restores, checks and
 * drops databases. GenerateRenlenorDatabase is the shared step that builds one RenlenorDataBase
 * from a TOC row for the lookup and rename methods. Copy2005DBto2008 chains a backup on a linked
 * server into RestoreCopyOnlyBackupAs, which runs CheckDB and deletes the restored database when
 * the check fails.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using Microsoft.SqlServer.Management.Smo;
using V6DataManager;

namespace Renlenor.Packaging
{
	/// <summary>
	/// Holds only static methods; the public constructor sets up no state.
	/// </summary>
	public class DatabaseOps 
	{
		public DatabaseOps()
		{
		}

		/// <summary>
		/// Builds one RenlenorDataBase per row from VersionDBGetFileInfoArrayList, each row being
		/// an ArrayList laid out as listed below. Type id 1 maps to Master, 2 to National, 3 to
		/// Test and any other value to Unknown; a row with id 4 still appears, with DBType Unknown.
		/// al[1] must hold a boxed long and al[7] a boxed int, since these are unboxing casts and
		/// throw InvalidCastException otherwise. An empty source gives an empty list.
		/// </summary>
		public static ArrayList InitializeAllExistingRenlenorDatabaseList()
		{
			ArrayList new_db_list = new ArrayList();
			ArrayList db_list = Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBGetFileInfoArrayList();

			//Translate file type ids
			foreach (ArrayList al in db_list)
			{
				DataBaseType dbtype = DataBaseType.Unknown;
				long fileTypeId = (long)al[1];
				// The range check lets only 1 to 3 into the switch, so its default branch is
				// reached only by 3.
				if (fileTypeId <= 3 && fileTypeId >= 1)
				{
					switch (fileTypeId)
					{
						case 1:
							dbtype = DataBaseType.Master;
							break;
						case 2:
							dbtype = DataBaseType.National;
							break;
						default:
							dbtype = DataBaseType.Test;
							break;
					}
				}

				// al[0] = name
				// al[1] = type id
				// al[2] = Creation Time
				// al[3] = Modified Time
				// AL[4] = Created From DB Name
				// AL[5] = Created From DB Revision Number
				// AL[6] = Publication Time
				// AL[7] = Revision Number

				RenlenorDataBase cdb = new RenlenorDataBase(al[0].ToString(), dbtype);
				// Times are kept as strings; GetLatestDatabase parses them back with
				// Convert.ToDateTime.
				cdb.CreationTime = al[2].ToString();
				cdb.ModifiedTime = al[3].ToString();
				cdb.CreatedFromDBName = al[4].ToString();
				cdb.CreatedFromDBRevisionNumber = al[5].ToString();
				cdb.PublicationTime = al[6].ToString();
				cdb.RevisionNumber = (int)al[7];

				new_db_list.Add(cdb);
			}

			new_db_list.TrimToSize();
			return new_db_list;
		}


		/// <summary>
		/// Returns the latest database of type dt from the full list, or null if none has that
		/// type. The first match seeds currdb and is then compared with itself, which never
		/// replaces it because its ModifiedTime is not earlier than its own. A later match wins
		/// only if its creation time is not earlier, its modified time is strictly later and its
		/// revision is not lower. Example: current (created T, modified T+5, rev 3) against
		/// candidate (T, T+6, rev 3) picks the candidate; with rev 2 it is skipped.
		/// </summary>
		public static RenlenorDataBase GetLatestDatabase(DataBaseType dt)
		{
			try
			{
				ArrayList ald = InitializeAllExistingRenlenorDatabaseList();
				bool first = true;
				RenlenorDataBase currdb = null;
				foreach (RenlenorDataBase cdb in ald)
				{
					if (cdb.DBType == dt)
					{
						if (first)
						{
							first = false;
							currdb = cdb;
						}

						// Each comparison reparses the strings, so an unparsable time or a
						// revision above 32767 throws here, and the catch rethrows it unchanged.
						if (DateTime.Compare(Convert.ToDateTime(currdb.CreationTime), Convert.ToDateTime(cdb.CreationTime)) <= 0 &&
							DateTime.Compare(Convert.ToDateTime(currdb.ModifiedTime), Convert.ToDateTime(cdb.ModifiedTime)) < 0 &&
							Convert.ToInt16(currdb.RevisionNumber) <= Convert.ToInt16(cdb.RevisionNumber))
						{
							currdb = cdb;
						}
					}
				}

				return currdb;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Resolves sDB to a database: if a TOC row's name equals sDB exactly, that database is
		/// returned. Otherwise sDB is treated as a base name, and the latest row whose extracted
		/// base name equals it is chosen. Returns null when neither matches.
		/// </summary>
		public static RenlenorDataBase GetLatestDatabase(string sDB)
		{
			try
			{
				RenlenorDataBase latestdb = null;
				ArrayList al = Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBGetFileInfoArrayList();
				DateTime creationtime = DateTime.MinValue, modifiedtime = DateTime.MinValue;
				int revno = 0;
				string latestdbname = null;
				bool found = false;

				// This pass only sets a flag; the result for an exact match is built after the
				// loops.
				foreach (ArrayList ald in al)
				{
					if (ald[0].Equals(sDB))
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					foreach (ArrayList ald in al)
					{
						string dbbasename = null;
						Guid dbFileID = Guid.Empty, dbRevisionID = Guid.Empty;
						// DBName_Extract fills dbbasename from the full name; string Equals makes
						// the base-name match case-sensitive.
						Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Extract(ald[0].ToString(), ref dbbasename, ref dbFileID, ref dbRevisionID);

						if (dbbasename.Equals(sDB))
						{
							// Only the first base-name match sets latestdbname here; later winners
							// replace it below.
							if (latestdbname == null || String.IsNullOrEmpty(latestdbname))
								latestdbname = ald[0].ToString();

							// The first base-name match seeds the times and revision and is
							// returned unless a later match overrides it.
							if (creationtime != DateTime.MinValue && modifiedtime != DateTime.MinValue)
							{
								// For later matches, each newer creation or modified time is
								// adopted on its own and marks the row as the new pick, so a row
								// can win on modified time alone. Example: stored (T, T+5, rev 2),
								// row (T-1, T+6): modified time rises, the row wins, and
								// creationtime stays T.
								bool override_existing = false;
								if (DateTime.Compare(creationtime, Convert.ToDateTime(ald[2])) < 0)
								{
									creationtime = Convert.ToDateTime(ald[2]);
									override_existing = true;
								}

								if (DateTime.Compare(modifiedtime, Convert.ToDateTime(ald[3])) < 0)
								{
									modifiedtime = Convert.ToDateTime(ald[3]);
									override_existing = true;
								}

								// After the updates above, the revision counts only when the row
								// now equals both stored times, having tied or just set them; then
								// a revision not lower than revno is adopted. An empty revision
								// string skips Convert.ToInt16.
								if (DateTime.Compare(creationtime, Convert.ToDateTime(ald[2])) == 0 &&
									DateTime.Compare(modifiedtime, Convert.ToDateTime(ald[3])) == 0 &&
									!String.IsNullOrEmpty(ald[7].ToString()) && revno <= Convert.ToInt16(ald[7]))
								{
									revno = Convert.ToInt16(ald[7]);
									override_existing = true;
								}

								if (override_existing)
								{
									latestdbname = ald[0].ToString();
									// Each override rebuilds the result from the TOC by name.
									latestdb = DatabaseOps.GenerateRenlenorDatabase(latestdbname);
								}
							}
							else
							{
								creationtime = Convert.ToDateTime(ald[2]);
								modifiedtime = Convert.ToDateTime(ald[3]);
								// An empty revision leaves revno at 0, so any later row tying both
								// times with a revision replaces this one.
								if (!String.IsNullOrEmpty(ald[7].ToString()))
									revno = Convert.ToInt16(ald[7]);
								latestdb = DatabaseOps.GenerateRenlenorDatabase(latestdbname);
							}
						}
					}
				}

				// An exact match takes priority, because the base-name loop runs only when found
				// is false.
				if (found)
				{
					latestdb = DatabaseOps.GenerateRenlenorDatabase(sDB);
				}

				return latestdb;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Looks up sdb on the server; if it is a valid database whose name fails DBName_IsValid,
		/// renames it to the name DBName_Create builds from its tblRenlenor_FileInfo row and
		/// resyncs the TOC. Returns the RenlenorDataBase for the final name, or null when sdb is
		/// not found or not valid.
		/// </summary>
		public static RenlenorDataBase CorrectDatabaseName(string sdb)
		{
			try
			{
				RenlenorDataBase corrected_db = null;
				Database db = null;
				string dbName = null;
				string dbCreatedFromDBName = string.Empty;
				Guid dbFileID = Guid.Empty, dbRevisionID = Guid.Empty;

				//find database
				foreach (Database tdb in Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Databases)
				{
					if (tdb.Name == sdb)
					{
						db = tdb;
						dbName = tdb.Name;
						break;
					}
				}

				if (db != null && Renlenor.GTVB.GTSQLSMO.VoyagerTOC.IsValidVoyagerDatabase(db, true))
				{
					if (!Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_IsValid(db.Name))
					{
						DataSet ds = null;
						// Master takes the latest revision from tblMasterFile_Revisions, and
						// National and Job take it from tblNationalFile_Revisions. Every other
						// type selects NULL, which leaves dbRevisionID as Guid.Empty.
						switch ((DataBaseType)Renlenor.GTVB.GTSQLSMO.VoyagerTOC.GetFileTypeID(db))
						{
							case DataBaseType.Master:
								ds = db.ExecuteWithResults("SELECT DBName, FileID, (SELECT RevisionID FROM tblMasterFile_Revisions WHERE RevisionNumber=(SELECT MAX(RevisionNumber) FROM tblMasterFile_Revisions)) AS RevisionID FROM tblRenlenor_FileInfo");
								break;
							case DataBaseType.National:
							case DataBaseType.Job:
								ds = db.ExecuteWithResults("SELECT DBName, FileID, (SELECT RevisionID FROM tblNationalFile_Revisions WHERE RevisionNumber=(SELECT MAX(RevisionNumber) FROM tblNationalFile_Revisions)) AS RevisionID FROM tblRenlenor_FileInfo");
								break;
							default:
								ds = db.ExecuteWithResults("SELECT DBName, FileID, NULL AS RevisionID FROM tblRenlenor_FileInfo");
								break;
						}

						dbCreatedFromDBName = string.Empty;
						dbFileID = Guid.Empty;
						dbRevisionID = Guid.Empty;

						// Only the first result row is read, so the table must have at least one
						// row or Rows[0] throws; a NULL column keeps the empty default set just
						// above.
						if (ds.Tables[0].Rows[0]["DBName"] != System.DBNull.Value)
							dbCreatedFromDBName = ds.Tables[0].Rows[0]["DBName"].ToString();
						if (ds.Tables[0].Rows[0]["FileID"] != System.DBNull.Value)
							dbFileID = (Guid)ds.Tables[0].Rows[0]["FileID"];
						if (ds.Tables[0].Rows[0]["RevisionID"] != System.DBNull.Value)
							dbRevisionID = (Guid)ds.Tables[0].Rows[0]["RevisionID"];

						string sOldName = db.Name;
						// The new name combines the source name, file id and revision id; a
						// database already holding that name is deleted before the rename.
						dbName = Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Create(dbCreatedFromDBName, dbFileID, dbRevisionID);
						//delete current record with the same name
						Renlenor.GTVB.GTSQLSMO.GTSMO.DeleteDatabase(dbName);
						Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();

						// db is dropped because its Name no longer matches the database once it is
						// renamed.
						db = null;
						//rename new name
						Renlenor.GTVB.GTSQLSMO.GTSMO.RenameDatabase(sOldName, dbName);
						Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();

						Database db_inner = null;

						//select db again
						foreach (Database tdb in Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Databases)
						{
							// The loop keeps the last database with the new name; if none matches,
							// db_inner stays null and is passed on as null.
							if (tdb.Name == dbName)
							{
								db_inner = tdb;
							}
						}
						Renlenor.GTVB.GTSQLSMO.VoyagerTOC.SyncWithVoyagerDatabase(db_inner);
					}

					// Reached for both renamed and already valid databases: dbName is either the
					// new name or sdb unchanged.
					corrected_db = DatabaseOps.GenerateRenlenorDatabase(dbName);
				}

				return corrected_db;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Backs up sDB on the linked server named in the statements, then copies the file into the
		/// local server's backup directory. RestoreCopyOnlyBackupAs then restores it there under
		/// the same name.
		/// </summary>
		public static void Copy2005DBto2008(string sDB)
		{
			string backup_dir = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Settings.BackupDirectory;
			string file_dir = backup_dir;
			// The query runs remotely through EXEC ... AT, so the literal is nested twice: each
			// single quote in sDB becomes four, and the outer and inner strings each halve that
			// count back to one.
			string stmt = "exec('select filename from master..sysdatabases where name = N''" + sDB.Replace("'", "''''") + "''')  at [.\\GTEXPLORERSERVER]";
			DataSet ds = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteWithResults(stmt);
			// When the linked server returns the file path, the backup is written beside that
			// database's data file; otherwise it goes to the local backup directory.
			if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)//QUERY SUCCESSFUL
			{
				file_dir = System.IO.Path.GetDirectoryName(ds.Tables[0].Rows[0][0].ToString());
			}

			string tmp_revbak = file_dir + @"\" + sDB + "." + Renlenor.GTVB.GTSQLSMO.GTSMO.PackageBackupExtension;

			// A leftover file at the temporary path is deleted before the backup is written.
			if (System.IO.File.Exists(tmp_revbak))
			{
				System.IO.File.Delete(tmp_revbak);
			}

			// Doubling ] escapes the identifier, and doubling single quotes covers the one level
			// of quoting the outer exec string adds. COPY_ONLY keeps this backup out of the
			// regular backup sequence.
			stmt = "exec ('backup database [" + sDB.Replace("]", "]]").Replace("'", "''") + "] to DISK=''" + DB_Translation.Paths.FormatLocalFileNameForSQL(tmp_revbak) + "'' WITH INIT, COPY_ONLY') at [.\\GTEXPLORERSERVER]";
			Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteNonQuery(stmt);

			string into_revbak = backup_dir + @"\" + sDB + "." + Renlenor.GTVB.GTSQLSMO.GTSMO.PackageBackupExtension;
			// The copy is skipped when both paths are equal, for example when the path query
			// returned no row; otherwise it overwrites any existing file.
			if (tmp_revbak != into_revbak)
				System.IO.File.Copy(tmp_revbak, into_revbak, true);
			DatabaseOps.RestoreCopyOnlyBackupAs(into_revbak, sDB);
		}

		/// <summary>
		/// Writes a full copy-only backup of sDB to sFile on the local server, but only after
		/// IsValidFullFileName accepts the path; otherwise it throws with the file name in the
		/// message.
		/// </summary>
		public static void CreateCopyOnlyBackup(string sDB, string sFile)
		{
			try
			{
				if (DB_Translation.Paths.IsValidFullFileName(sFile))
				{
					string sql = "backup database [" + sDB.Replace("]", "]]") + "] to DISK='" + DB_Translation.Paths.FormatLocalFileNameForSQL(sFile) + "' WITH INIT, COPY_ONLY";
					Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteNonQuery(sql);
				}
				else
				{
					throw new Exception("Invalid characters in filename: " + sFile);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Restores sFile over sDB, moving each data file to the default data folder as sDB.mdf and
		/// each log file to the default log folder as sDB_Log.ldf, then verifies the result with
		/// CheckDB. If the check fails, the database is deleted and a translated error is shown in
		/// a message box instead of throwing. If it passes, the first log file is shrunk.
		/// </summary>
		public static void RestoreCopyOnlyBackupAs(string sFile, string sDB)
		{
			// Get the default file and log folders
			string dataPath = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Settings.DefaultFile;
			string logPath = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Settings.DefaultLog;

			// Query for existing processes for this DB and kill if exists
			System.Data.SqlClient.SqlDataReader reader;
			// Other sessions using sDB are killed so the restore WITH REPLACE can proceed; @@SPID
			// excludes this connection. The rows are loaded into a DataTable and the reader is
			// closed before the KILL commands run on the same connection.
			reader = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteReader("SELECT SPId FROM MASTER..SysProcesses WHERE DBId = DB_ID('" + sDB.Replace("'", "''") + "') and  SPId <> @@SPId");
			DataTable dbproc = new DataTable();
			dbproc.Load(reader);
			reader.Close();
			foreach (DataRow spid in dbproc.Rows)
			{
				// A failed KILL, such as for a session that has already ended, is ignored so the
				// remaining sessions are still processed.
				try
				{
					Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteNonQuery("KILL " + spid[0]);
				}
				catch
				{
					;
				}
			}

			// Restore database with replace option
			string stmtRestore = @"RESTORE DATABASE [" + sDB.Replace("]", "]]") + "] FROM DISK = N'" + DB_Translation.Paths.FormatLocalFileNameForSQL(sFile) + "' WITH REPLACE";

			// format logical file list
			reader = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteReader("Restore FILELISTONLY FROM disk = N'" + DB_Translation.Paths.FormatLocalFileNameForSQL(sFile) + "'");
			// FILELISTONLY returns one row per file in the backup. A Type starting with D adds a
			// data MOVE and one starting with L adds a log MOVE; other types add nothing.
			while (reader.Read())
			{
				string fileType = reader.GetString(reader.GetOrdinal("Type"));
				if (fileType.StartsWith("D")) // data
				{
					stmtRestore += (", MOVE N'" + DB_Translation.Paths.FormatLocalFileNameForSQL(reader.GetString(reader.GetOrdinal("LogicalName"))) + "' TO N'" + dataPath + "\\" + DB_Translation.Paths.FormatLocalFileNameForSQL(sDB) + ".mdf'");
				}
				if (fileType.StartsWith("L")) // log
				{
					stmtRestore += (", MOVE N'" + DB_Translation.Paths.FormatLocalFileNameForSQL(reader.GetString(reader.GetOrdinal("LogicalName"))) + "' TO N'" + logPath + "\\" + DB_Translation.Paths.FormatLocalFileNameForSQL(sDB) + "_Log.ldf'");
				}
			}
			reader.Close();

			// Restore DB
			Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteNonQuery(stmtRestore);
			// The server is released after the restore and before the check runs.
			Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();

			// Check the DB
			if (!CheckDB(sDB))
			{
				// Failed check for corruption - delete db
				Renlenor.GTVB.GTSQLSMO.GTSMO.DeleteDatabase(sDB);
				Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();

				// Format basename for user msg
				string dbbasename = null;
				// The user message shows only the base name extracted from sDB.
				Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Extract(sDB, ref dbbasename);

				// Create error string
				string s_errdbinst = Translator.TranslateString("TITLE_DATABASE_INSTALL_FAIL");
				string s_dbinstallfail = Translator.TranslateString("MSG_DATABASE_INSTALL_FAIL");
				string s_dbinstallfail1 = Translator.TranslateString("MSG_DATABASE_INSTALL_FAIL_1");
				string errdbinst = s_dbinstallfail + " " + dbbasename + " " + s_dbinstallfail1;

				// Display error message
				GT_Util.ProgressBarEngine.EndIndefinate();
				DevComponents.DotNetBar.MessageBoxEx.Show(Renlenor.ApplicationData.AppData.RenlenorMain, errdbinst, s_errdbinst);
				System.Windows.Forms.Application.DoEvents();
				return;
			}

			// Shrink the log file
			Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Databases[sDB].LogFiles[0].Shrink(0, ShrinkMethod.NoTruncate);
		}

		/// <summary>
		/// Returns false when DBCC CHECKDB reports any row with Level above 10, and true otherwise,
		/// including when no rows come back. TABLERESULTS returns messages as rows so Level can be
		/// read, and NO_INFOMSGS leaves out informational ones. The loop reads every row before
		/// closing, so a single severe row fails the check.
		/// </summary>
		public static bool CheckDB(string sDB)
		{
			bool retVal = true;
			// Check for corruption
			System.Data.SqlClient.SqlDataReader reader;
			reader = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteReader("DBCC CHECKDB ([" + sDB.Replace("]", "]]") + "]) WITH TABLERESULTS, NO_INFOMSGS");
			while (reader.Read())
			{
				int level = reader.GetInt32(reader.GetOrdinal("Level"));
				if (level > 10)
				{
					retVal = false;
				}
			}
			reader.Close();
			Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();
			return retVal;
		}

		/// <summary>
		/// Builds a RenlenorDataBase from the TOC row VersionDBGetFileInfo returns for sdb, or null
		/// when there is none. Only name, type, times and revision are filled; publication time and
		/// the source-database fields stay unset, unlike in
		/// InitializeAllExistingRenlenorDatabaseList.
		/// </summary>
		public static RenlenorDataBase GenerateRenlenorDatabase(string sdb)
		{
			try
			{
				RenlenorDataBase latest_cdb = null;
				DataRow dr = Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBGetFileInfo(sdb);

				if (dr != null)
				{
					// The stored id is cast directly to the enum, with no 1-to-3 mapping, so the
					// column value must unbox to the enum's underlying type.
					DataBaseType dbtype = (DataBaseType)dr["FileTypeID"];
					latest_cdb = new RenlenorDataBase(sdb, dbtype);
					latest_cdb.CreationTime = dr["CreationTime"].ToString();
					latest_cdb.ModifiedTime = dr["ModifiedTime"].ToString();
					latest_cdb.RevisionNumber = Convert.ToInt16(dr["RevisionNumber"]);
				}

				return latest_cdb;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Drops every Master database listed in the TOC, then the TOC database and, if present,
		/// the template database, logging each step to dropdatabase.log. When the TOC database is
		/// missing, nothing is dropped and the names of all server databases are logged instead.
		/// Errors are logged and rethrown.
		/// </summary>
		public static void DropAllGTIMasterDatabasesAndTOCs(bool showmsgbox)
		{
			string logfile = "dropdatabase.log";
			try
			{
				bool isvoyagerdbexists = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Databases[Renlenor.GTVB.GTSQLSMO.VoyagerTOC.TemplateDBName] != null;
				bool istocdbexists = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Databases[Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBName] != null;

				if (istocdbexists)
				{
					DB_Translation.Log.Text("Retreiving renlenor db list...", false, true, logfile);
					ArrayList al = DatabaseOps.InitializeAllExistingRenlenorDatabaseList();

					ArrayList drops = new ArrayList();

					DB_Translation.Log.Text("Building drop database list...", true, true, logfile);
					foreach (RenlenorDataBase cdb in al)
					{
						if (cdb.DBType == DataBaseType.Master)
							drops.Add(cdb.Name);
					}

					// Drops run in list order: Master databases first, then the TOC, then the
					// template.
					drops.Add(Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBName);
					if (isvoyagerdbexists)
						drops.Add(Renlenor.GTVB.GTSQLSMO.VoyagerTOC.TemplateDBName);

					Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();
					DB_Translation.Log.Text("Iterating through drop db list...", true, true, logfile);
					foreach (string Item in drops)
					{
						// A failing DROP ends the loop, so later entries stay in place and the
						// exception reaches the catch below.
						string sql = "DROP DATABASE [" + Item.Replace("]", "]]") + "]";
						Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().ConnectionContext.ExecuteNonQuery(sql);
						DB_Translation.Log.Text("Dropped database: " + Item, true, true, logfile);
					}
					Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();

					if (showmsgbox)
						DevComponents.DotNetBar.MessageBoxEx.Show("Databases dropped.", "Operation Success");
				}
				else
				{
					if (showmsgbox)
						DevComponents.DotNetBar.MessageBoxEx.Show("Could not delete databases - the following database could not be found: " + Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBName, "Operation Failed");

					DB_Translation.Log.Text("Database list: ", true, true, logfile);
					foreach (Database item in Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer().Databases)
					{
						DB_Translation.Log.Text(item.Name, true, true, logfile);
					}
					Renlenor.GTVB.GTSQLSMO.GTSMO.ReleaseServer();
				}
				DB_Translation.Log.Text("Drop gti databases operation finished wihtout errors", true, true, logfile);
			}
			catch (Exception ex)
			{
				DB_Translation.Log.Text(ex.ToString(), true, true, logfile);
				throw;
			}
		}

		/// <summary>
		/// Returns true when tblCheckInOut_FileFrom in sdb has at least one row with a non-null ID.
		/// The count is read with ReadInt16.
		/// </summary>
		public static bool IsCheckout(string sdb)
		{
			bool retVal = false;
			int records = 0;
			Server server = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer();
			DataSet rs = server.ConnectionContext.ExecuteWithResults("SELECT ISNULL(COUNT(ID),0) AS RecordCount FROM [" + sdb.Replace("]", "]]") + "].[dbo].[tblCheckInOut_FileFrom]");
			if (rs != null && rs.Tables.Count > 0 && rs.Tables[0].Rows.Count > 0)
			{
				records = Renlenor.DAL.DataRowUtil.ReadInt16(rs.Tables[0].Rows[0], "RecordCount");
			}
			retVal = (records > 0);
			return retVal;
		}

		/// <summary>
		/// Returns true when tblCheckInOut_FileTo in sdb has any row with a null TimestampIn. The
		/// join and ordering only shape rows that are never returned.
		/// </summary>
		public static bool HasCheckouts(string sdb)
		{
			bool retVal = false;
			Server server = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer();
			sdb = sdb.Replace("]", "]]");
			DataSet rs = server.ConnectionContext.ExecuteWithResults("SELECT ft.*, et.LastName + ', ' + et.FirstName AS TeamMemberName FROM [" + sdb + "].[dbo].[tblCheckInOut_FileTo] ft LEFT OUTER JOIN [" + sdb + "].[dbo].[tblExplorer_EngagementTeam] et ON et.TeamMemberID=ft.TeamMemberID WHERE ft.TimestampIn IS NULL ORDER BY [TimestampOut] DESC");
			if (rs != null && rs.Tables.Count > 0 && rs.Tables[0].Rows.Count > 0)
			{
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Runs the database's PackageDatabaseInfo procedure, passing the numeric value of
		/// EventIDEnum.PythonInstall, and returns its result sets. Returns null for a null
		/// database, for a type outside Test, Master, Job and National, or when the server,
		/// database or procedure is not found.
		/// </summary>
		public static DataSet GetDBInfoForVP0(RenlenorDataBase cdb)
		{
			DataSet retVal = null;
			if (cdb != null && (cdb.DBType == DataBaseType.Test
				|| (cdb.DBType == DataBaseType.Master 
						|| cdb.DBType == DataBaseType.Job
						|| cdb.DBType == DataBaseType.National))
				)
			{
				Server server = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer();
				string spname = @"PackageDatabaseInfo";
				if (server != null && server.Databases[cdb.Name] != null && server.Databases[cdb.Name].StoredProcedures[spname] != null)
				{
					retVal = server.ConnectionContext.ExecuteWithResults("EXEC [" + cdb.Name.Replace("]", "]]") + "].[dbo].[" + spname + "] " + Convert.ToInt16(Renlenor.DAL.Engagement.EventIDEnum.PythonInstall).ToString());
				}
			}
			return retVal;
		}

        /// <summary>
        /// Returns a DataSet with the tblRenlenor_FileInfo rows of sdb plus FileTypeID and
        /// FileVersion. For Master and National files it also adds the latest revision's id, number
        /// and publication time. Returns null when the database or any of the four tables is
        /// missing, or when the type id is not 1, 2 or 3.
        /// </summary>
        public static DataSet GetDBInfo(string sdb)
        {
            string DataFileTableName = null;
            bool isModern = true;
            int FileTypeID = -1;
            DataSet rsDataFile = null;
            DataSet rs = null;

            Server server = Renlenor.GTVB.GTSQLSMO.GTSMO.VoyagerServer();
            if (server.Databases[sdb] != null
                && server.Databases[sdb].Tables["tblRenlenor_FileData"] != null
                && server.Databases[sdb].Tables["tblRenlenor_FileInfo"] != null
                && server.Databases[sdb].Tables["tblMasterFile_Revisions"] != null
                && server.Databases[sdb].Tables["tblNationalFile_Revisions"] != null)
            {
                // Escaping comes after the SMO lookups, which need the raw name, and before the
                // name is placed inside brackets.
                sdb = sdb.Replace("]", "]]");
                // get the file type id and latest revision info from the data table
                rsDataFile = server.ConnectionContext.ExecuteWithResults("SELECT TOP 1 FileTypeID from [" + sdb + "].[dbo].[tblRenlenor_FileData]");
                if (rsDataFile != null && rsDataFile.Tables.Count > 0 && rsDataFile.Tables[0].Rows.Count > 0)
                {
                    DataRow dr0 = rsDataFile.Tables[0].Rows[0];
                    FileTypeID = Renlenor.DAL.DataRowUtil.ReadInt16(dr0, "FileTypeID");
                    // Type 1 reads revisions from tblMasterFile_Revisions and type 2 from
                    // tblNationalFile_Revisions. Any other id leaves DataFileTableName null and
                    // isModern false, so the revision columns become NULL; for example, id 3
                    // builds the second query.
                    if (FileTypeID == 1)
                    {
                        DataFileTableName = @"tblMasterFile_Revisions";
                    }
                    else if (FileTypeID == 2)
                    {
                        DataFileTableName = @"tblNationalFile_Revisions";
                    }
                    isModern = (FileTypeID == 1
                                || FileTypeID == 2);
                    rsDataFile.Dispose();
                    rsDataFile = null;
                }

                // get the toc data
                StringBuilder stmt = new StringBuilder();
                if (isModern)
                {
                    stmt.Append(@"SELECT [" + sdb + "].[dbo].[tblRenlenor_FileInfo].*");
                    stmt.Append(", (SELECT TOP 1 FileTypeID from [" + sdb + "].[dbo].[tblRenlenor_FileData]) as FileTypeID");
                    stmt.Append(", (SELECT TOP 1 FileVersion from [" + sdb + "].[dbo].[tblRenlenor_FileData]) as FileVersion");
                    stmt.Append(", (SELECT TOP 1 RevisionID from [" + sdb + "].[dbo].[" + DataFileTableName + "] where RevisionNumber = (SELECT Max(RevisionNumber) from [" + sdb + "].[dbo].[" + DataFileTableName + "])) as RevisionID");
                    stmt.Append(", (SELECT TOP 1 RevisionNumber from [" + sdb + "].[dbo].[" + DataFileTableName + "] where RevisionNumber = (SELECT Max(RevisionNumber) from [" + sdb + "].[dbo].[" + DataFileTableName + "])) as RevisionNumber");
                    stmt.Append(", (SELECT TOP 1 PublicationTime from [" + sdb + "].[dbo].[" + DataFileTableName + "] where RevisionNumber = (SELECT Max(RevisionNumber) from [" + sdb + "].[dbo].[" + DataFileTableName + "])) as PublicationTime");
                    stmt.Append(" FROM [" + sdb + "].[dbo].[tblRenlenor_FileInfo]");
                }
                else
                {
                    stmt.Append(@"SELECT [" + sdb + "].[dbo].[tblRenlenor_FileInfo].*");
                    stmt.Append(", (SELECT TOP 1 FileTypeID from [" + sdb + "].[dbo].[tblRenlenor_FileData]) as FileTypeID");
                    stmt.Append(", (SELECT TOP 1 FileVersion from [" + sdb + "].[dbo].[tblRenlenor_FileData]) as FileVersion");
                    stmt.Append(", Null as RevisionID");
                    stmt.Append(", Null as RevisionNumber");
                    stmt.Append(", Null as PublicationTime");
                    stmt.Append(" FROM [" + sdb + "].[dbo].[tblRenlenor_FileInfo]");
                }
                // FileTypeID stays -1 when tblRenlenor_FileData is empty, so no query runs and
                // null is returned even though the tables exist.
                if (FileTypeID == 1 || FileTypeID == 2 || FileTypeID == 3)
                {
                    rs = server.ConnectionContext.ExecuteWithResults(stmt.ToString());
                }
            }
            return rs;
        }
    }
}
