/*
 * Builds and installs compressed database packages, and applies a localized install folder to the
 * machine. Creation backs up each selected database into the server's backup folder. It describes
 * the backups and any chosen files in an XMLContents document written to a temp folder, and runs
 * 7zr.exe to pack everything into one package. It then checks the result and, for install types,
 * starts a new revision of the source database. Installation extracts a package into a folder and
 * walks its item list: database items pass schema, overwrite, archive-patch and published checks
 * around a restore, and file items are copied to a target folder. Static fields carry the creation
 * result, the compressor's exit flag and an archive's unlock key between calls, so every creation
 * path shares them.
 */
using Renlenor.ApplicationData;
using Renlenor.DAL;
using Renlenor.DAL.Engagement;
using Renlenor.GTVB.GTSQLSMO;
using Renlenor.GTVB.PromptMessage;
using DevComponents.DotNetBar;
using DevComponents.Schedule.Model;
using GT_DataManager;
using GT_Util;
using GTInterfaces;
using GTVB;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using VoyagerCommonUI;
using V6DataManager;

namespace Renlenor.Packaging
{
    /// <summary>
    /// class to encapsulate a Voyager Package - A compressed file containing all of the necessary pieces
    /// required to exchange about a single database item, or BACKUP.
    /// </summary>
    public class PackageFile
    {
        #region "Events"

        /// <summary>
        /// Raised from proc_Exited, so it fires on the thread that raises the compressor's
        /// Process.Exited event, as soon as 7zr.exe exits and before the package is validated.
        /// </summary>
        public delegate void PackageCreatedEventHandler();
        public static event PackageCreatedEventHandler PackageCreated;

        public static event EventHandler Exited;

        #endregion

        #region "Fields"

        /// <summary>
        /// Shared result of the latest package creation. CreatePackage sets it true up front and
        /// false on an invalid package or a failed compress or check; the GUI and command-line
        /// paths read it after creation returns.
        /// </summary>
        public static bool _bPackageCreationSucessfull = false;
        private static int iVersion = 0;
        /// <summary>
        /// Relative log name passed to DB_Translation.Log.Text for invalid-package and
        /// database-not-found messages.
        /// </summary>
        private static string _logfile = "PackageFile.log";
        /// <summary>
        /// Set false just before 7zr.exe starts and true by proc_Exited; CreatePackage polls it to
        /// know when the compressor has finished.
        /// </summary>
        private static bool processfinished = false;
        public static string VOYAGER_DEVELOPER_COPY = "_COPY_FOR_COMPARISON";
        /// <summary>
        /// Unlock key of the last archive package. CreatePackage stores the database's key here
        /// before writing an empty key into the database, and the ref overload of
        /// CommandLineCreatePackage hands it back to its caller.
        /// </summary>
        private static Guid _unlockKey = Guid.Empty;

        #endregion

        #region Package creation and installation

        /// <summary>
        /// Shows the publish dialog for db and, when the user confirms with OK, runs the creation
        /// the dialog prepared, returning its result. A null db returns false without any dialog,
        /// and Cancel returns false because the shared flag is reset first.
        /// </summary>
        public static bool CreatePackageWithGui(RenlenorDataBase db)
        {
            if (db == null) return false;

            try
            {
                _bPackageCreationSucessfull = false;

                //this next call is for pre Publish Server.
                frmPublishPackage psfrm = new frmPublishPackage(db, AppData.ExecutableType);
                if (psfrm.ShowDialog(AppData.RenlenorMain) == DialogResult.OK)
                {
                    try
                    {
                        Cursor currentCursor = Cursor.Current;
                        // DoEvents lets the wait cursor paint before the long creation blocks the
                        // UI thread.
                        Cursor.Current = Cursors.WaitCursor; Application.DoEvents();
                        _bPackageCreationSucessfull = psfrm.ExecutePackageCreation();
                        // The previous cursor is restored only when creation returns normally; an
                        // exception skips this line and is rethrown.
                        Cursor.Current = currentCursor;
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
                return _bPackageCreationSucessfull;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #region "Overload for New Publish Method"

        /// <summary>
        /// Runs DatabaseOps.CheckDB only for the three support publish types. A failed check for
        /// those types shows the MSG_INCLUDE_ERROR_DB message and then resets the flag, and other
        /// types never run the check, so this returns true for every input.
        /// </summary>
        public static bool ValidateDatabaseForPackageCreation(PublishType p, string sDB)
        {
            bool bSuccessFlag = true;
            //The Following are the only options where we require special validation on the Database.
            if (p == PublishType.Engagement_Support || p == PublishType.GTI_Support || p == PublishType.National_Support)
            {
                bSuccessFlag = DatabaseOps.CheckDB(sDB);
            }

            if (!bSuccessFlag)
            {
                switch (p)
                {
                    case PublishType.GTI_Support:
                    case PublishType.National_Support:
                    case PublishType.Engagement_Support:

                        // DBName_Extract fills sDbName from the full database name, so the message
                        // shows the extracted name instead of the full one.
                        string sDbName = null;
                        GTSMO.DBName_Extract(sDB, ref sDbName);

                        string sMessageTitle = Translator.TranslateString("TITLE_DATABASE_ERROR");
                        string sMessage = Translator.TranslateString("MSG_INCLUDE_ERROR_DB");
                        string sMessage2 = Translator.TranslateString("MSG_INCLUDE_ERROR_DB_1");
                        string sErrorMessage = sMessage + " " + sDbName + " " + sMessage2;

                        MessageBoxEx.Show(AppData.RenlenorMain, sErrorMessage, sMessageTitle);

                        //We can continue to create the package without the database.
                        bSuccessFlag = true;
                        break;
                }
            }

            if (!bSuccessFlag)
            {
                string sDbName = null;
                GTSMO.DBName_Extract(sDB, ref sDbName);

                string sMessageTitle = Translator.TranslateString("TITLE_DATABASE_ERROR");
                string sMessage = Translator.TranslateString("MSG_CANNOT_INCLUDE_DB");
                string sMessage2 = Translator.TranslateString("MSG_CANNOT_INCLUDE_DB_1");
                string sErrorMessage = sMessage + " " + sDbName + " " + sMessage2;

                MessageBoxEx.Show(AppData.RenlenorMain, sErrorMessage, sMessageTitle);
            }

            return bSuccessFlag;
        }

        public static String sArchiveFilePath;

        /// <summary>
        /// Writes one package for pi and returns the shared success flag. It checks the package
        /// contents and backs up each database into the server backup folder. It writes
        /// Contents.XML into a temp folder, runs 7zr.exe over the XML, the backups and the chosen
        /// files, and validates the archive. It then writes an XML sidecar for archives, deletes
        /// temporaries, runs post-create steps, attaches the XML on NTFS and starts a new revision
        /// for install types. gui only controls the error message box; any exception ends the
        /// progress bar, is logged and rethrown.
        /// </summary>
        public static bool CreatePackage(PublishInfo pi, bool gui)
        {
            //get compression rate
            int ic = (int)pi.CompressionRate;
            // 7zr.exe compression switch built from the enum's integer value; a value of 5 gives "
            // -mx5", which is appended after the file list in the arguments.
            string compressionrate = " -mx" + ic.ToString();

            try
            {
                string executionParameters = "";
                string dbname = "";
                Guid fileID = Guid.Empty;
                Guid revID = Guid.Empty;
                RenlenorDataBase db = pi.SelectedDatabase;
                GTSMO.DBName_Extract(db.Name, ref dbname, ref fileID, ref revID);
                Decimal rev = db.RevisionNumber;

                // Starts true; only the invalid-package check and the compress check below turn it
                // false.
                _bPackageCreationSucessfull = true;

                // IsPackageValid checks the lists, comment and target name for the publish type.
                // On failure the expected and actual contents are logged, and no temp folder,
                // backup or package is made.
                if (!pi.IsPackageValid(pi.DatabaseList, pi.FileList, pi.Comment, pi.VP0FileName))
                {
                    LogPackageInvalidError(pi);
                    _bPackageCreationSucessfull = false;
                }
                else
                {
                    // Install packages record a publish date on the source database before its
                    // backup is taken below, so the backup includes it.
                    if (pi.PublishType == PublishType.Engagement_Install || pi.PublishType == PublishType.National_Install)
                    {
                        GTSMO.SetPublishDate(pi.SelectedDatabase.Name);
                    }

                    // Range 0 to 1000; each database, file, include path and polling tick below
                    // calls Step once.
                    ProgressBarEngine.Begin(0, 1000, Translator.TranslateString("CREATING_VOYAGER_DATA_PACKAGE"));
                    //define intermediate directory that will hold files
                    string tempdir = Path.GetTempFileName();
                    //because the GetTempFileName makes a real file, we should delete it and make a directory
                    File.Delete(tempdir);
                    Directory.CreateDirectory(tempdir);

                    //define XML content output file
                    string XMLOutputFile = tempdir + @"\Contents.XML";

                    string sPackageFileName = pi.VP0FileName;
                    ArrayList Databases = pi.DatabaseList;
                    ArrayList Files = pi.FileList;

                    //initialize comment for XMLCONTENT document.
                    ArrayList AL_All = new ArrayList();
                    //add imbedded XMLContent file
                    AL_All.Add(XMLOutputFile);

                    //add to an array list to delete
                    ArrayList DeleteQueue = new ArrayList();
                    // Only the XML and the server-side backups are queued for deletion; the chosen
                    // files are packed from where they are and left in place.
                    DeleteQueue.Add(XMLOutputFile);

                    // One slot per database, one per file and one for the comment; index fills
                    // them in that order.
                    XMLContents c = new XMLContents();
                    c.Items = new XMLContentsItem[Databases.Count + Files.Count + 1];
                    c.PublishType = pi.PublishType;
                    c.Creator = WindowsIdentity.GetCurrent().Name;
                    c.ComputerName = c.Creator.Substring(0, c.Creator.IndexOf("\\"));
                    c.ApplicationVersion = AppData.GetVersionString(DataManager.CodeVersion(), VoyagerScriptManager.CurrentPatchVersion());
                    c.CurrentCulture = System.Globalization.CultureInfo.CurrentCulture.ToString();
                    c.Creator = c.Creator.Substring(c.Creator.IndexOf("\\") + 1);
                    c.PackageCreationTime = System.DateTime.Now.ToString();

                    // index counts filled Items slots across both loops, so the comment lands in
                    // the slot after the last file.
                    int index = 0;
                    foreach (PackageDatabaseItem pdi in Databases)
                    {
                        // This check passes for every database, so each listed database gets a
                        // backup, an Items slot and an include entry.
                        if (ValidateDatabaseForPackageCreation(c.PublishType, pdi.renlenorDataBase.Name))
                        {
                            // Details from GetDBInfoForVP0 are copied onto the item and later into
                            // the XML item; when no row comes back, the item keeps the values it
                            // already had.
                            DataSet ds = DatabaseOps.GetDBInfoForVP0(pdi.renlenorDataBase);
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                DataRow dr = ds.Tables[0].Rows[0];
                                pdi.CreatedFromDBPublishDate = DataRowUtil.ReadString(dr, "CreatedFromDBPublishDate");
                                pdi.CreatedFromDBFileID = DataRowUtil.ReadString(dr, "CreatedFromDBFileID");
                                pdi.CreatedFromDBRevisionID = DataRowUtil.ReadString(dr, "CreatedFromDBRevisionID");

                                pdi.ClientName = DataRowUtil.ReadString(dr, "CompanyName");
                                // These flags are read as small integers; Convert.ToBoolean turns
                                // 0 into false and any other value into true.
                                pdi.IsCheckout = Convert.ToBoolean(DataRowUtil.ReadInt16(dr, "IsCheckout"));
                                pdi.HasCheckouts = Convert.ToBoolean(DataRowUtil.ReadInt16(dr, "HasCheckouts"));
                                pdi.IsArchived = Convert.ToBoolean(DataRowUtil.ReadInt16(dr, "IsArchived"));
                                pdi.DatabaseLanguage = DataRowUtil.ReadString(dr, "DatabaseLanguage");
                            }

                            //use backup directory from server.
                            string serverBackupOutputFile = GTSMO.VoyagerServer().Settings.BackupDirectory + @"\" + pdi.renlenorDataBase.Name + "." + GTSMO.PackageBackupExtension;
                            //delete file if it exists!
                            if (File.Exists(serverBackupOutputFile))
                            {
                                File.Delete(serverBackupOutputFile);
                            }
                            //create a backup if if is viable
                            DatabaseOps.CreateCopyOnlyBackup(pdi.renlenorDataBase.Name, serverBackupOutputFile);
                            // FileID and RevisionID are parsed back out of the full database name
                            // and stored in the XML, so an installer can rebuild the same name
                            // from the display name and both IDs.
                            Guid FileID = Guid.Empty;
                            Guid RevisionID = Guid.Empty;
                            string sName = "";
                            GTSMO.DBName_Extract(pdi.renlenorDataBase.Name, ref sName, ref FileID, ref RevisionID);
                            XMLDatabaseItem xmlDI = new XMLDatabaseItem();
                            xmlDI.BackupFileName = Path.GetFileName(serverBackupOutputFile);
                            pdi.BackupFileName = xmlDI.BackupFileName;
                            // Translation items keep their own package type; every other item's
                            // type is mapped from the database's type, which gives NotSet for
                            // types outside the mapped ones.
                            if (pdi.Type == DBType.Translation)
                            {
                                xmlDI.Type = pdi.Type;
                            }
                            else
                            {
                                xmlDI.Type = RenlenorDBTypeToPackageDBType(pdi.renlenorDataBase.DBType);
                            }

                            xmlDI.DisplayName = pdi.DisplayName;
                            xmlDI.FullName = pdi.renlenorDataBase.Name;
                            // The FileID stored is the one parsed from the name above, not a value
                            // taken from the item.
                            xmlDI.FileID = FileID;

                            xmlDI.PublishDate = pdi.PublishDate;
                            // For the selected database of an Engagement or National install, the
                            // publish date becomes PublicationTime from the national or GTI file
                            // info when that row and value exist; otherwise the item's own
                            // PublishDate stays.
                            if (pi.PublishType == PublishType.Engagement_Install && xmlDI.FullName.Equals(pi.SelectedDatabase.Name))
                            {
                                DataRow dr = GTSMO.GetNationalFileInfo(xmlDI.FullName);
                                if (dr != null && dr["PublicationTime"] != DBNull.Value)
                                {
                                    xmlDI.PublishDate = Convert.ToDateTime(dr["PublicationTime"]).ToString();
                                }
                            }
                            else if (pi.PublishType == PublishType.National_Install && xmlDI.FullName.Equals(pi.SelectedDatabase.Name))
                            {
                                DataRow dr = GTSMO.GetGTIFileInfo(xmlDI.FullName);
                                if (dr != null && dr["PublicationTime"] != DBNull.Value)
                                {
                                    xmlDI.PublishDate = Convert.ToDateTime(dr["PublicationTime"]).ToString();
                                }
                            }
                            // Lineage and date fields are copied from the item as given, without
                            // checks.
                            xmlDI.CreatedFromDBName = pdi.CreatedFromDBName;
                            xmlDI.CreatedFromDBRevisionNumber = pdi.CreatedFromDBRevisionNumber;
                            xmlDI.CreationDate = pdi.CreationDate;
                            xmlDI.ModifiedDate = pdi.ModifiedDate;

                            xmlDI.RevisionID = RevisionID;
                            xmlDI.RevisionNumber = pdi.renlenorDataBase.RevisionNumber;
                            xmlDI.HiddenFromUser = pdi.renlenorDataBase.Hidden;

                            // Master and engagement databases report their own schema and patch
                            // level; any other type is stamped with the running code version and
                            // only the database's patch level.
                            if (xmlDI.Type == DBType.GTIMaster
                                || xmlDI.Type == DBType.NationalMasterProduction
                                || xmlDI.Type == DBType.NationalOfficeMaster
                                || xmlDI.Type == DBType.Engagement)
                            {
                                xmlDI.SchemaVersion = GTSMO.GetDBVersion(pdi.renlenorDataBase.Name).ToString();
                                // SchemaVersion is the bare number that InstallPackage compares
                                // with its code version, while DatabaseVersion joins schema and
                                // patch through AppData.GetVersionString for display.
                                xmlDI.DatabaseVersion = AppData.GetVersionString(GTSMO.GetDBVersion(pdi.renlenorDataBase.Name), VoyagerScriptManager.DatabasePatchVersion(pdi.renlenorDataBase.Name));
                            }
                            else
                            {
                                xmlDI.SchemaVersion = DataManager.CodeVersion().ToString();
                                xmlDI.DatabaseVersion = AppData.GetVersionString(DataManager.CodeVersion(), VoyagerScriptManager.DatabasePatchVersion(pdi.renlenorDataBase.Name));
                            }

                            // Archive packages carry the unlock key read through
                            // Renlenor_FileInfo, and an empty key is then written back through
                            // Update_UnlockKey. The key is also kept in _unlockKey for the
                            // command-line caller; other types store an empty key.
                            if (pi.PublishType == PublishType.Archive)
                            {
                                Renlenor_FileInfo fi = Renlenor_FileInfo.Get();
                                xmlDI.UnlockKey = fi.UnlockKey;
                                _unlockKey = fi.UnlockKey;
                                Renlenor_FileInfo.Update_UnlockKey(Guid.Empty);
                            }
                            else
                            {
                                xmlDI.UnlockKey = Guid.Empty;
                            }

                            //to remove need to restore database
                            xmlDI.ClientName = pdi.ClientName;
                            xmlDI.CreatedFromDBPublishDate = pdi.CreatedFromDBPublishDate;
                            xmlDI.CreatedFromDBFileID = pdi.CreatedFromDBFileID;
                            xmlDI.CreatedFromDBRevisionID = pdi.CreatedFromDBRevisionID;
                            xmlDI.DatabaseLanguage = pdi.DatabaseLanguage;
                            xmlDI.HasCheckouts = pdi.HasCheckouts;
                            xmlDI.IsArchived = pdi.IsArchived;
                            xmlDI.IsCheckout = pdi.IsCheckout;

                            c.Items[index] = xmlDI;
                            index++;

                            //add to list of files to install/extract during installation.
                            AL_All.Add(serverBackupOutputFile);
                            DeleteQueue.Add(serverBackupOutputFile);

                            ProgressBarEngine.Step();
                        }
                    }

                    // Files are packed from the full path in DisplayName. Only the bare name goes
                    // into the XML, typed Mpr for a .mpr extension in any letter case and Other
                    // otherwise.
                    foreach (PackageFileItem pfi in Files)
                    {
                        XMLFileItem xmlFI = new XMLFileItem();
                        xmlFI.FileName = Path.GetFileName(pfi.DisplayName);
                        if (Path.GetExtension(pfi.DisplayName).ToLower().Equals(".mpr"))
                        {
                            xmlFI.Type = XMLFileItem_Type.Mpr;
                        }
                        else
                        {
                            xmlFI.Type = XMLFileItem_Type.Other;
                        }

                        c.Items[index] = xmlFI;
                        index++;

                        //add to list of files to install/extract during installation.
                        AL_All.Add(pfi.DisplayName);

                        ProgressBarEngine.Step();
                    }

                    // The comment always takes the last slot, even when the comment text is empty.
                    XMLCommentItem xci = new XMLCommentItem();
                    xci.Text = pi.Comment;
                    c.Items[index] = xci;

                    // The XML is written before the item-count check below, so it is on disk even
                    // when creation is then aborted.
                    c.SerializeWithoutEncryption(XMLOutputFile);

                    ProgressBarEngine.Step();

                    // An existing package of the same name is removed first, so 7zr.exe's add
                    // command builds a new archive instead of adding to the old one.
                    if (File.Exists(sPackageFileName))
                    {
                        File.Delete(sPackageFileName);
                    }

                    //add all input files to full list of temp input file paths
                    if (AL_All != null && AL_All.Count > 1)
                    {

                        // More than one entry means at least one backup or file besides the XML.
                        // Each path that exists becomes an include switch, for example
                        // -i!"C:\Temp\tmp1.tmp\Contents.XML".
                        foreach (string fullpath in AL_All)
                        {
                            if (File.Exists(fullpath))
                            {
                                executionParameters += " -i!\"" + fullpath + "\"";
                            }
                            ProgressBarEngine.Step();
                        }

                        #region VP0

                        // 7zr.exe is expected in the application's base folder; BaseFolder is
                        // concatenated directly, so it must end with a separator.
                        string baseDir = AppData.BaseFolder;
                        string sSevenZrLocation = baseDir + @"7zr.exe";

                        Process proc = new Process();
                        // EnableRaisingEvents is needed for Exited to fire, and that event is what
                        // ends the wait loop below.
                        proc.EnableRaisingEvents = true;
                        proc.StartInfo.FileName = sSevenZrLocation;
                        // Arguments are: add, 7z format, quoted package path, the include
                        // switches, then the compression switch. The include paths are absolute,
                        // so the working directory only matters for relative names.
                        proc.StartInfo.Arguments = "a -t7z \"" + sPackageFileName + "\"" + executionParameters + compressionrate;
                        proc.StartInfo.CreateNoWindow = true;
                        proc.StartInfo.WorkingDirectory = tempdir;
                        // UseShellExecute must be false to redirect the streams; both are captured
                        // so their text can go into the error log.
                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.RedirectStandardError = true;
                        proc.StartInfo.RedirectStandardOutput = true;
                        proc.Exited += new EventHandler(proc_Exited);
                        // Reset before Start, so a flag left true by an earlier run cannot end
                        // this wait early.
                        processfinished = false;
                        Trace.WriteLine("Begin compress - " + System.DateTime.Now.ToString());
                        proc.Start();
                        // Both outputs are read while the compressor runs, so a full pipe cannot
                        // stop it before it exits.
                        Task<string> errorRead = proc.StandardError.ReadToEndAsync();
                        Task<string> outputRead = proc.StandardOutput.ReadToEndAsync();
                        // Waits on this thread, pumping messages so the UI stays responsive and
                        // stepping the progress bar every 70 ms until proc_Exited sets the flag.
                        while (!processfinished)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(70);
                            ProgressBarEngine.Step();
                        }
                        Trace.WriteLine("End compress - " + System.DateTime.Now.ToString());
                        // The compressor has exited; the exit code is read before its outputs.
                        int errorLevel = proc.ExitCode;
                        // Result blocks until each asynchronous read has reached the end of its
                        // stream.
                        string errorOutput = errorRead.Result;
                        string standardOutput = outputRead.Result;

                        // Even with exit code 0, the package is tested with
                        // Voyager7z.ValidatePackage; a nonzero code or a failed test marks
                        // creation as failed.
                        Voyager7z z = new Voyager7z();
                        bool validated = z.ValidatePackage(sSevenZrLocation, sPackageFileName);
                        // For a failed test, the validator's own text is logged first, then the
                        // exit code and both outputs.
                        if (errorLevel != 0 || !validated)
                        {
                            if (!validated)
                            {
                                DB_Translation.Log.Error(z.ToString());
                            }

                            _bPackageCreationSucessfull = false;
                            // The exit code and both outputs go only to error.log; with gui set,
                            // the user sees a generic message pointing to the log.
                            string errorMessage = "***********************************" + "|7zip Exit Code: " + errorLevel + "|Error Output:|" + errorOutput + "|Standard Output:|" + standardOutput + "***********************************";
                            if (gui)
                                MessageBoxEx.Show(Translator.TranslateString("MORE_INFO_ERRORLOG"), Translator.TranslateString("CREATE_PKG_ERRORS"));
                            //Do not show to the user, but log the error message.
                            DB_Translation.Log.Text(errorMessage, false, true, "error.log");
                        }

                        #endregion

                        //now we want to put all of the files into the sqlDataSet object,
                        //the problem is that we need to keep the two collections separated
                        //because we need to work with them differently for both vp0 files
                        //and build directory/file structure.
                        ArrayList AL_all = Databases;
                        AL_all.AddRange(Files);

                        #region VPA

                        //VPA files
                        if (pi.PublishType == PublishType.Archive)
                        {
                            //premesis - all VPA files should be identical to VP0 files with the exception of the XMLContents included, 
                            //plus a .XML file saved alongside the VPA file - containining the exact same XMLContents document.

                            //X = .VPA
                            //becomes = .XML
                            //XNDP001_EI_10701_FA6564AF_00010_X.VPA

                            if (File.Exists(sPackageFileName) && File.Exists(XMLOutputFile))
                            {
                                // Strips the extension to build the sidecar XML name, e.g. "X.VPA"
                                // becomes "X.xml".
                                string sXML = sPackageFileName.Substring(0, sPackageFileName.LastIndexOf("."));
                                sXML += ".xml";
                                try
                                {
                                    // The sidecar is written only when both the package and the
                                    // XML exist, replacing an older sidecar. A copy failure ends
                                    // the progress bar and propagates, so the cleanup steps below
                                    // do not run.
                                    File.Copy(XMLOutputFile, sXML, true);
                                }
                                catch (Exception ex)
                                {
                                    //We are going to abort this process IF the file does not copy.
                                    ProgressBarEngine.End();
                                    throw;
                                }
                            }
                        }
                        #endregion

                        //delete temp XML file and db files
                        foreach (string file in DeleteQueue)
                        {
                            if (File.Exists(file))
                                File.Delete(file);
                        }

                        // Removes the temp folder and anything left in it, after the queued files
                        // are deleted.
                        Directory.Delete(tempdir, true);
                        // PostCreatePackageOps runs only after the compress and the package test
                        // both succeeded.
                        if (_bPackageCreationSucessfull)
                            pi.PostCreatePackageOps();

                        // The NTFS step depends only on the package file existing, not on the
                        // success flag.
                        if (File.Exists(sPackageFileName))
                        {
                            bool bIsNTFS = false;
                            // Only a rooted path that does not start with a backslash, so not a
                            // UNC path, is checked for its drive format; other paths are treated
                            // as non-NTFS.
                            if (Path.IsPathRooted(sPackageFileName) && !sPackageFileName.StartsWith("\\"))
                            {
                                DriveInfo di = new DriveInfo(Path.GetPathRoot(sPackageFileName));
                                bIsNTFS = di != null && di.DriveFormat.Equals("NTFS");
                            }

                            if (bIsNTFS && c != null)
                            {
                                // On NTFS, the serialized XMLContents is also attached to the
                                // package file through NTFSFile, besides the copy inside the
                                // archive.
                                string xml = XMLOperations.ToXml(c, typeof(XMLContents));
                                NTFSFile f = new NTFSFile();
                                f.AddXMLContentsStream(sPackageFileName, xml);
                            }
                        }

                        // Install packages start a new revision of the source database only after
                        // the package has been written and checked.
                        if (_bPackageCreationSucessfull && (pi.PublishType == PublishType.Engagement_Install || pi.PublishType == PublishType.National_Install))
                        {
                            GTSMO.NewRevision(pi.SelectedDatabase.Name);
                        }
                    }
                    else
                    {
                        // Reached when the list holds only the XML, meaning no database or file
                        // was added.
                        Alert_VP0CreationAborted();
                    }
                }

                ProgressBarEngine.End();
                return _bPackageCreationSucessfull;
            }
            catch (Exception ex)
            {
                ProgressBarEngine.End();
                DB_Translation.Log.Error(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Tells the user that creation stopped because no items were left to pack.
        /// </summary>
        private static void Alert_VP0CreationAborted()
        {
            string sMessageTitle = Translator.TranslateString("TITLE_VP0_CREATION_ABORTED");
            string sMessage = Translator.TranslateString("MSG_NO_ITEMS_LEFT_AFTER_VALIDATION");

            MessageBoxEx.Show(AppData.RenlenorMain, sMessage, sMessageTitle);
        }

        #endregion

        /// <summary>
        /// Exited handler for the compressor: setting the flag releases CreatePackage's polling
        /// loop, then PackageCreated is raised if anything subscribed. It runs on the thread that
        /// raises Process.Exited, not on the UI thread.
        /// </summary>
        private static void proc_Exited(object sender, EventArgs e)
        {
            processfinished = true;
            if (PackageCreated != null)
            {
                PackageCreated();
            }
        }

        /// <summary>
        /// Logs the publish type with PublishInfo's expected and actual contents, so a rejected
        /// package can be diagnosed from the log.
        /// </summary>
        private static void LogPackageInvalidError(PublishInfo pi)
        {
            string message = "Packagefile creation aborted because package is Invalid - One or more required items are missing based on publish type.";
            message += "|PublishType: " + pi.PublishType.ToString();
            message += "|" + pi.ExpectedTOC();
            message += "|" + pi.ActualTOC();

            DB_Translation.Log.Text(message, true, true, _logfile);
        }

        #region "Overloaded methods for Command Line"

        /// <summary>
        /// Uses no comment with the given compression rate.
        /// </summary>
        public static bool CommandLineCreatePackage(PublishType pt, string sDB, string vp0filename, CompressionRate compRate)
        {
            return CommandLineCreatePackage(pt, sDB, vp0filename, null, compRate);
        }

        /// <summary>
        /// Goes through the ref overload with _unlockKey itself as the ref target, so the key stays
        /// in the static field; uses normal compression and no comment.
        /// </summary>
        public static bool CommandLineCreatePackage(PublishType pt, string sDB, string vp0filename)
        {
            return CommandLineCreatePackage(pt, sDB, vp0filename, ref _unlockKey, null);
        }

        /// <summary>
        /// Runs creation with normal compression, then copies the key stored during creation into
        /// unlockKey.
        /// </summary>
        public static bool CommandLineCreatePackage(PublishType pt, string sDB, string vp0filename, ref Guid unlockKey, string sComment)
        {
            bool bCreatedPackageSuccess = CommandLineCreatePackage(pt, sDB, vp0filename, sComment, CompressionRate.NormalCompression);
            // Only archive packages set _unlockKey; for other types it stays empty.
            unlockKey = _unlockKey;
            return bCreatedPackageSuccess;
        }

        /// <summary>
        /// Resolves sDB to a database on the server, builds a PublishInfo for it and runs
        /// CreatePackage(object) on a separate STA thread while this thread waits in Join. Returns
        /// the shared success flag, which stays false when the database is not found. An exception
        /// from the worker is rethrown here with its original stack trace.
        /// </summary>
        public static bool CommandLineCreatePackage(PublishType pt, string sDB, string vp0filename, string sComment, CompressionRate compRate)
        {
            try
            {
                _bPackageCreationSucessfull = false;
                // Cleared so a key from an earlier archive cannot carry over into this result.
                _unlockKey = Guid.Empty;
                RenlenorDataBase cdb = null;
                // National installs take the latest database for sDB, and the other listed types
                // take DatabaseOps.CorrectDatabaseName. Any publish type not listed leaves cdb
                // null and is logged as not found.
                switch (pt)
                {
                    case PublishType.GTI_Install:
                        cdb = DatabaseOps.CorrectDatabaseName(sDB);
                        break;
                    case PublishType.National_Install:
                        cdb = DatabaseOps.GetLatestDatabase(sDB);
                        break;
                    case PublishType.Engagement_Install:
                        cdb = DatabaseOps.CorrectDatabaseName(sDB);
                        break;
                    case PublishType.CheckIn:
                        cdb = DatabaseOps.CorrectDatabaseName(sDB);
                        break;
                    case PublishType.CheckOut:
                        cdb = DatabaseOps.CorrectDatabaseName(sDB);
                        break;
                    case PublishType.Archive:
                        cdb = DatabaseOps.CorrectDatabaseName(sDB);
                        break;
                    case PublishType.GTI_Custom:
                        cdb = DatabaseOps.CorrectDatabaseName(sDB);
                        break;
                    case PublishType.Guest_Archive:
                        cdb = DatabaseOps.CorrectDatabaseName(sDB);
                        break;
                }

                if (cdb != null)
                {
                    // The executable type passed here is always VoyagerExeType.GTI, whatever
                    // program calls this.
                    PublishInfo pi = new PublishInfo(cdb, VoyagerExeType.GTI, pt, sComment);

                    pi.SetVP0Filename(vp0filename);
                    pi.CompressionRate = compRate;

                    //Make this available in a thread
                    Thread t = new Thread(CreatePackage);
                    t.Name = "Commandline Create Package";
                    t.Priority = ThreadPriority.Normal;
                    t.SetApartmentState(ApartmentState.STA);
                    Cursor currentCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    // Slot 0 holds the PublishInfo, slot 1 the gui flag (false, so no error box),
                    // and slot 2 receives any exception from the worker.
                    object[] packageThreadParameters = new object[3] { pi, false, null };
                    t.Start(packageThreadParameters);
                    t.Join();
                    Cursor.Current = currentCursor;
                    // An exception of the creation thread is raised again here, for the caller.
                    if (packageThreadParameters[2] != null)
                    {
                        ExceptionDispatchInfo.Capture((Exception)packageThreadParameters[2]).Throw();
                    }
                }
                else
                {
                    DB_Translation.Log.Text("Package Creation aborted - submitted database could not be found on server." + "|" + "Database: \t" + sDB,
                                            true, true,
                                            _logfile);
                }

                return _bPackageCreationSucessfull;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Thread entry point; expects object[] { PublishInfo, bool gui, null } and casts without
        /// checks. An exception is left in the third slot for the starting thread.
        /// </summary>
        private static void CreatePackage(object parameters)
        {
            object[] thrdParams = (object[])parameters;

            PublishInfo pi = (PublishInfo)thrdParams[0];
            bool bGui = Convert.ToBoolean(thrdParams[1]);

            try
            {
                // Catching here keeps an exception from ending the process on this worker thread;
                // it is handed to the joining thread through slot 2 instead.
                CreatePackage(pi, bGui);
            }
            catch (Exception ex)
            {
                thrdParams[2] = ex;
            }
        }

        #endregion

        /// <summary>
        /// Launch modal archive manager form
        /// </summary>
        /// <returns>The desired action, based on the modal form... Create = 0, Open=1, Cancel=2</returns>
        public static UnlockedArchiveAction ArchiveManager(bool userIsAdmin)
        {
            // The action is read from the form before it is disposed; afterwards a collection and
            // pending finalizers are forced and messages pumped before returning.
            frmArchiveManager fam = new frmArchiveManager();
            fam.UserIsAdmin = userIsAdmin;
            fam.ShowDialog();
            UnlockedArchiveAction a = fam.ArchiveAction;
            fam.Dispose();
            fam = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Application.DoEvents();
            return a;
        }

        /// <summary>
        /// Lets the user pick and review a package in frmPackageViewer, then installs the listed
        /// items only when the viewer closed with OK; otherwise an empty list is returned. The
        /// returned list names databases the caller should open next.
        /// </summary>
        public static List<string> ImportPackage()
        {
            try
            {
                List<String> AL_paths = new List<string>(); //va.arraylist tranformation.
                bool bRetVal = false;

                frmPackageViewer pvwr = new frmPackageViewer();
                if (pvwr.ShowDialog(AppData.RenlenorMain) == DialogResult.OK)
                {
                    bRetVal = true;
                }

                // The viewer's results are copied out before Dispose, because the install call
                // below needs them after the form is gone.
                string sUnzipdir = pvwr.ExtractDirectory;
                string sVP0File = pvwr.VP0File;
                ArrayList AL_InstallList = pvwr.PackageItems;
                string sPackageVersion = pvwr.PackageVersion;
                PublishType pt = pvwr.PackagePublishType;
                pvwr.Dispose();
                pvwr = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Application.DoEvents();

                if (bRetVal)
                {
                    AL_paths = InstallPackage(new PackageFile.InstallMethodArgs()
                    {
                        VP0file = sVP0File,
                        Unzipdir = sUnzipdir,
                        InstallList = AL_InstallList,
                        PackageVersion = sPackageVersion,
                        PublishType = pt
                    });
                }

                return AL_paths;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Inputs for InstallPackage. Unset flags mean an interactive install that is not a
        /// roll-forward and not an unlocked archive, and PublishType defaults to NotSet.
        /// </summary>
        public class InstallMethodArgs
        {
            public string VP0file;
            public string Unzipdir;
            public ArrayList InstallList;
            public bool SilentInstall;
            public string PackageVersion;
            public bool RollForwardOperation;
            public bool UnlockedArchive;
            public PublishType PublishType = PublishType.NotSet;
        }

        /// <summary>
        /// Overload that discards the completion flag.
        /// </summary>
        public static List<string> InstallPackage(InstallMethodArgs args)
        {
            bool retUpgraded = false;
            return InstallPackage(args, ref retUpgraded);
        }

        public enum UnlockedArchiveAction
        {
            Create = 0,
            Open = 1,
            Cancel = 2,
            CheckIn = 3
        }

        /// <summary>
        /// Installs a package: extracts every entry of VP0file flat into unzipdir, then handles
        /// each InstallList item in order. A database item is checked for schema version and
        /// prompted for upgrade and overwrite unless silent. It is then restored from its backup,
        /// checked for archive patch level and published state, and upgraded or listed for the
        /// caller. A file item is copied to a target folder. bCompleted becomes true once a
        /// database is restored under its own name. Returns the names of national databases that
        /// need an upgrade, and deletes unzipdir at the end.
        /// </summary>
        public static List<string> InstallPackage(InstallMethodArgs args, ref bool bCompleted)
        {
            bCompleted = false;

            try
            {
                string VP0file = args.VP0file;
                string unzipdir = args.Unzipdir;
                ArrayList AL_InstallList = args.InstallList;
                bool bSilentInstall = args.SilentInstall;
                string sPackageVersion = args.PackageVersion;
                bool bRollForwardOperation = args.RollForwardOperation;
                bool bUnlockedArchive = args.UnlockedArchive;
                PublishType pt = args.PublishType;

                Cursor currentCursor = Cursor.Current;

                ProgressBarEngine.BeginIndefinate(Translator.TranslateString("EXTRACTING_FILES_FROM_PKG"));

                bool bUserIsGT = false;
                // With bUserIsGT false, this is true for every executable type except Engagement;
                // it chooses the upgrade prompt text and buttons.
                bool bNotEngagementUser = bUserIsGT || !(AppData.ExecutableType == VoyagerExeType.Engagement);
                bool bShowUpgradeWarning = false;
                bool bEngagementExecutable = false;
                bool bNeedsUpgrade = false;
                bool databaseUpgrade = false;
                bool bUpgradeAccepted = false;
                bool bInvalid = false;
                bool bIsPublished = false;
                bool _bExecuteOperation = false;

                string extractingdir = AppData.BaseFolder;
                string extractedDB = null;
                string overwrite = Translator.TranslateString("PROMPT_OVERWRITE");
                string overwritewarning = Translator.TranslateString("OVERWRITE_WARNING");
                string upgradeWarning = Translator.TranslateString("PROMPT_UPGRADESCHEMA_TITLE");
                string upgradeaccept = Translator.TranslateString("PROMPT_UPGRADESCHEMA");
                string upgradewarning = Translator.TranslateString("MSG_SCHEMATOONEW");
                if (bNotEngagementUser) upgradeaccept = Translator.TranslateString("PROMPT_UPGRADESCHEMA_GTIUSER");

                string _upgradetitlefail = Translator.TranslateString("MSG_SCHEMATOONEWTITLE");
                string upgraderequiredfail = Translator.TranslateString("MSG_SCHEMATOONEW"); ;
                string colon = Translator.TranslateString("ONLYCOLON");
                string upgradefailedtitle = Translator.TranslateString("MSG_UPGRD_PUB_FAILED_TITLE");
                string upgradefailedmsg = Translator.TranslateString("MSG_UPGRD_PUB_FAILED_MSG1");
                string upgradefailedmsg2 = Translator.TranslateString("MSG_UPGRD_PUB_FAILED_MSG2");
                string upgradefailedmsg3 = Translator.TranslateString("MSG_UPGRD_PUBINSTALLED_FAILED_MSG1");
                string Percent = Translator.TranslateString("PUNCT_PER");

                string sRevisionText = null;

                DialogResult dlgResult = DialogResult.Cancel;

                //Used to get install path with the Renlenor_installed files info list.
                List<string> dbFileLocatons = new List<string>();

                // unzipdir must end with a backslash, because file paths below are built as
                // unzipdir plus the bare name.
                ExtractInstallFiles(VP0file, unzipdir);

                //we're done with the indefinite progress bar
                ProgressBarEngine.EndIndefinate();

                foreach (PackageItem pi in AL_InstallList)
                {
                    if (pi.GetType().Equals(typeof(PackageDatabaseItem)))
                    {
                        // Refreshing the server's list lets the Contains check below see databases
                        // restored by earlier items.
                        GTSMO.VoyagerServer().Databases.Refresh();
                        //set flag to check upgrade status
                        _bExecuteOperation = true;
                        // For each database item, the execute flag starts true and the invalid
                        // flag false; the prompts below clear or set them.
                        bInvalid = false;

                        PackageDatabaseItem pdi = (PackageDatabaseItem)pi;

                        bNeedsUpgrade = false;
                        bShowUpgradeWarning = false;
                        decimal currentVersion = 0;
                        // Only package version 1.2 and later carries a usable publish date per
                        // database; a version that does not parse, or is older, leaves
                        // bIsPublished unchanged.
                        if (decimal.TryParse(sPackageVersion, out currentVersion) && currentVersion >= 1.2M)
                        {
                            bIsPublished = !String.IsNullOrEmpty(pdi.PublishDate);
                        }

                        string outputdir = GTSMO.VoyagerServer().Settings.BackupDirectory;
                        string displayName = pdi.DisplayName;
                        string displayMessage = displayName;
                        Guid FileID = pdi.FileID;
                        Guid RevID = pdi.RevisionID;
                        string SchemaVersion = pdi.SchemaVersion;
                        Guid UnlockKey = pdi.UnlockKey;

                        sRevisionText = null;
                        // Items other than engagements show their revision number in prompts, for
                        // example "Name Revision 3 " with the label translated.
                        if (pi.Type != DBType.Engagement.ToString())
                        {
                            sRevisionText = Translator.TranslateString("REVISION_NUMBER") + " " + pdi.renlenorDataBase.RevisionNumber.ToString() + " ";
                        }

                        displayMessage += " " + sRevisionText;

                        // A package schema newer than this code version cannot be installed and
                        // falls through to the message in the else branch; an equal schema
                        // installs directly, and an older one may need the upgrade warning.
                        if (Convert.ToInt16(SchemaVersion) <= SchemaManager.CodeVersion())
                        {
                            #region "WARNING-SCHEMA-MISMATCH"
                            // Only the two national master types set bNeedsUpgrade; the warning
                            // shows for those and for engagements, but never for guest archives.
                            // For example, an engagement with schema 6 under code version 7 shows
                            // the warning without setting bNeedsUpgrade.
                            if (Convert.ToInt16(SchemaVersion) < SchemaManager.CodeVersion())
                            {
                                //Set a Flag in this case so we know we need to upgrade and
                                //Handle the upgrade process properly.
                                //Upgrade warning
                                if (pi.Type == DBType.NationalMasterProduction.ToString()
                                    || pi.Type == DBType.NationalOfficeMaster.ToString())
                                {
                                    bNeedsUpgrade = true;
                                }
                                bShowUpgradeWarning = bNeedsUpgrade
                                                    || pi.Type == DBType.Engagement.ToString();
                                bShowUpgradeWarning = bShowUpgradeWarning && pt != PublishType.Guest_Archive;
                            }

                            // restoredb is the server name built from the display name and both
                            // IDs; an empty name, or one starting with
                            // TranslationVoyagerInstallerDatabase, is used unchanged.
                            string restoredb = displayName;
                            //Overwrite warning
                            if (!String.IsNullOrEmpty(displayName) && !displayName.StartsWith(@"TranslationVoyagerInstallerDatabase"))
                            {
                                restoredb = GTSMO.DBName_Create(displayName, FileID, RevID);
                            }
                            // Silent installs skip every prompt. No upgrade is accepted, so an
                            // item that needs the upgrade warning is not restored, while an
                            // existing database with the same name is overwritten without asking.
                            if (!bSilentInstall)
                            {
                                if (bShowUpgradeWarning)
                                {
                                    // A published database that needs the warning gets one Yes/No
                                    // question: Yes installs it without upgrading, and No marks it
                                    // invalid. The version text is "1." plus the schema as two
                                    // digits, so schema 7 gives "1.07".
                                    if (bIsPublished)
                                    {
                                        string overwritegtmessage = upgradefailedmsg + " " + displayMessage + Percent + " " + upgradefailedmsg2 + " 1." + Convert.ToInt16((pi as PackageDatabaseItem).SchemaVersion).ToString("00") + upgradefailedmsg3;
                                        dlgResult = MessageBoxEx.Show(AppData.RenlenorMain, overwritegtmessage, upgradefailedtitle, MessageBoxButtons.YesNo);
                                        if (dlgResult == DialogResult.Yes)
                                        {
                                            bEngagementExecutable = true;
                                        }
                                        else
                                        {
                                            bInvalid = true;
                                        }
                                    }
                                    else if (!bUpgradeAccepted)
                                    {
                                        // The upgrade question is asked at most once per install:
                                        // after a Yes, bUpgradeAccepted and databaseUpgrade stay
                                        // true, so later items install and upgrade without asking.
                                        bool textOnly = false;
                                        // Engagement executables get Yes/No. Other executables get
                                        // Yes/No/Cancel, except an unlocked archive below schema
                                        // 5, which gets the plain upgrade text with Yes/No.
                                        if (!bNotEngagementUser)
                                        {
                                            dlgResult = MessageBoxEx.Show(AppData.RenlenorMain, upgradeaccept, upgradeWarning, MessageBoxButtons.YesNo);
                                        }
                                        else
                                        {
                                            if (bUnlockedArchive)
                                            {
                                                if (Convert.ToInt16(SchemaVersion) >= 5)
                                                {
                                                    dlgResult = MessageBoxEx.Show(AppData.RenlenorMain, upgradeaccept, upgradeWarning, MessageBoxButtons.YesNoCancel);
                                                }
                                                else
                                                {
                                                    dlgResult = MessageBoxEx.Show(AppData.RenlenorMain, Translator.TranslateString("PROMPT_UPGRADESCHEMA"), upgradeWarning, MessageBoxButtons.YesNo);
                                                }
                                                textOnly = true;
                                            }
                                            else
                                            {
                                                dlgResult = MessageBoxEx.Show(AppData.RenlenorMain, upgradeaccept, upgradeWarning, MessageBoxButtons.YesNoCancel);
                                            }
                                        }

                                        // Yes accepts the upgrade and Cancel always marks the item
                                        // invalid. No also marks it invalid for engagement
                                        // executables and for the text-only unlocked-archive
                                        // prompt; No from any other executable installs the item
                                        // without upgrading.
                                        if (dlgResult == DialogResult.Yes)
                                        {
                                            //Upgrade If Required
                                            databaseUpgrade = true;
                                            bUpgradeAccepted = true;
                                        }
                                        else if ((!bNotEngagementUser && dlgResult == DialogResult.No)
                                            || (textOnly && dlgResult == DialogResult.No)
                                            || (dlgResult == DialogResult.Cancel))
                                        {
                                            bInvalid = true;
                                        }
                                        else if (bNotEngagementUser && dlgResult == DialogResult.No)
                                        {
                                            bEngagementExecutable = true;
                                        }
                                    }
                                }

                                Application.DoEvents();

                                //We want to do Overwrite mesage ONLY if we don't get
                                //Another Do Not Continue Flag from Upgrade Messaging
                                if (!bInvalid)
                                {
                                    // The overwrite question is asked only when the item will be
                                    // restored: no warning is needed, the upgrade was accepted, or
                                    // install without upgrade was chosen.
                                    if (!bShowUpgradeWarning || bShowUpgradeWarning && databaseUpgrade != false || bEngagementExecutable)
                                    {
                                        // An existing database with the target name needs
                                        // confirmation; any answer but Yes stops the restore and
                                        // marks the item invalid.
                                        if (GTSMO.VoyagerServer().Databases.Contains(restoredb))
                                        {
                                            ProgressBarEngine.EndIndefinate();

                                            string overwriteprefix = Translator.TranslateString("DATABASE_EXISTS_OVERWRITE");
                                            dlgResult = DialogResult.Cancel;

                                            if (bUserIsGT)
                                            {
                                                dlgResult = MessageBoxEx.Show(AppData.RenlenorMain, overwriteprefix + " " + displayMessage + overwrite, overwritewarning, MessageBoxButtons.YesNoCancel);
                                            }
                                            else
                                            {
                                                overwriteprefix = Translator.TranslateString("OVERWRITE_WARNING_USER_PREFIX");
                                                overwrite = Translator.TranslateString("OVERWRITE_WARNING_USER");
                                                dlgResult = MessageBoxEx.Show(AppData.RenlenorMain, overwriteprefix + " " + displayMessage + overwrite, overwritewarning, MessageBoxButtons.YesNo);
                                            }

                                            if (dlgResult != DialogResult.Yes)
                                            {
                                                _bExecuteOperation = false;
                                            }

                                            if (dlgResult == DialogResult.Cancel || (!bUserIsGT && dlgResult == DialogResult.No))
                                            {
                                                bInvalid = true;
                                            }
                                        }
                                    }
                                }

                                System.Windows.Forms.Application.DoEvents();
                            }

                            // Restores only when the schema gate above passes, the item is still
                            // valid and the overwrite prompt did not clear the execute flag.
                            if ((!bShowUpgradeWarning || bShowUpgradeWarning && databaseUpgrade != false || bEngagementExecutable) && !bInvalid
                                && (_bExecuteOperation || bUserIsGT && !_bExecuteOperation))
                            {
                                string fn = Path.GetFileName(pdi.BackupFileName);
                                string restorefile = null;

                                // The backup was extracted under its bare file name; if that file
                                // is missing, the item is skipped without a message.
                                if (File.Exists(unzipdir + fn))
                                {
                                    string orderoperation = Translator.TranslateString("INSTALLING_DATABASE");

                                    //update the label before stepping thru an operation
                                    ProgressBarEngine.BeginIndefinate(orderoperation);

                                    // This branch restores under a new name: FileID and RevID
                                    // inside restoredb are each replaced with a new GUID, so an
                                    // existing database keeps its data. The copied backup is
                                    // deleted afterwards.
                                    if (!_bExecuteOperation)
                                    {
                                        //file in explorer wants a specific dest folder - set
                                        string newguid = restoredb.Replace(FileID.ToString(), Guid.NewGuid().ToString());
                                        newguid = newguid.Replace(RevID.ToString(), Guid.NewGuid().ToString());

                                        restorefile = outputdir + @"\" + Path.GetFileName(newguid + "." + GTSMO.PackageBackupExtension);
                                        File.Copy(unzipdir + fn, restorefile, true);
                                        DatabaseOps.RestoreCopyOnlyBackupAs(restorefile, newguid);

                                        extractedDB = newguid;
                                    }
                                    else
                                    {
                                        //Copy file to location against StartUp Catalog Server, then install on the
                                        //appropriate instance configured in Configuration File.
                                        File.Copy(unzipdir + fn, outputdir + @"\" + fn, true);
                                        // The backup is restored from the server's backup folder
                                        // over the restoredb name, and bCompleted tells the caller
                                        // that this happened.
                                        DatabaseOps.RestoreCopyOnlyBackupAs(outputdir + @"\" + fn, restoredb);

                                        extractedDB = restoredb;
                                        bCompleted = true;
                                    }

                                    //we're done with the indefinite progress bar
                                    ProgressBarEngine.EndIndefinate();

                                    #region "Only ONE Revision Level back for an Engagement!"

                                    // Upgrade preconditions are checked only after the restore,
                                    // against the restored database; an engagement that is checked
                                    // out or has checkouts fails.
                                    if (bShowUpgradeWarning)
                                    {
                                        //pre do schema upgrade validation
                                        if (databaseUpgrade)
                                        {
                                            //update the label before stepping thru an operation
                                            ProgressBarEngine.BeginIndefinate(Translator.TranslateString("VERIFY_DB_CAN_UPGRADE"));

                                            bInvalid = !AllowSchemaUpgrade(pi);

                                            //we're done with the indefinite progress bar
                                            ProgressBarEngine.EndIndefinate();
                                        }
                                    }
                                    #endregion

                                    // On failure, the database named by the item's
                                    // renlenorDataBase is deleted before the temporary backups are
                                    // removed.
                                    if (bInvalid)
                                    {
                                        //also clean away if we failed this test.
                                        GTSMO.DeleteDatabase(pdi.renlenorDataBase.Name);
                                    }

                                    if (!bInvalid)
                                    {
                                        ProgressBarEngine.BeginIndefinate(Translator.TranslateString("CHK_DB_STATE"));

                                        // The archive patch check runs next; it may prompt and
                                        // delete the database, and its result replaces bInvalid.
                                        bInvalid = EngagementPatchedArchived_Manager(pt, sPackageVersion, pi, bRollForwardOperation);

                                        //we're done with the indefinite progress bar
                                        ProgressBarEngine.EndIndefinate();
                                    }

                                    // The published-state check runs last, and it gets the upgrade
                                    // flag only when the warning applied to this item.
                                    if (!bInvalid)
                                    {
                                        ProgressBarEngine.BeginIndefinate(Translator.TranslateString("CHK_DB_STATE"));

                                        //if this is a published database install, we need to put it
                                        //back the way it was
                                        bInvalid = PublishedDBManager(bIsPublished, pi, (!bShowUpgradeWarning ? false : databaseUpgrade));

                                        //we're done with the indefinite progress bar
                                        ProgressBarEngine.EndIndefinate();
                                    }

                                    // Both copies of the backup are removed whatever the outcome:
                                    // the extracted one and the one in the server's backup folder.
                                    File.Delete(unzipdir + fn);
                                    File.Delete(outputdir + @"\" + fn);
                                    if (!String.IsNullOrEmpty(restorefile))
                                    {
                                        File.Delete(restorefile);
                                    }

                                    //we're done with the indefinite progress bar
                                    ProgressBarEngine.EndIndefinate();

                                    if (!bInvalid)
                                    {
                                        // For items that showed the warning and were not installed
                                        // as-is, national masters are returned to the caller and
                                        // engagements are upgraded here.
                                        if (bShowUpgradeWarning && !bEngagementExecutable)
                                        {
                                            if (bNeedsUpgrade)
                                            {
                                                // The restored national master is added to the
                                                // result list instead of being upgraded here.
                                                dbFileLocatons.Add(restoredb);
                                            }
                                            else
                                            {
                                                ProgressBarEngine.BeginIndefinate(Translator.TranslateString("UPGRADING_ENGAGEMENT"));

                                                VoyagerTranslation.CorruptDataCleanUp cdc = new VoyagerTranslation.CorruptDataCleanUp();

                                                //upgrade the schema and validate
                                                bool bValid = SchemaManager.ConditionallyUpgradeDatabase(restoredb);

                                                GC.Collect();
                                                GC.WaitForPendingFinalizers();

                                                // After a successful upgrade, the ProcedureUpgrade
                                                // event is logged. A connection to restoredb is
                                                // opened for this only when none is open, and only a
                                                // connection opened here is closed again.
                                                if (bValid)
                                                {
                                                    bool bCcInUse = false;
                                                    if (DataManager.GetConnection() == null)
                                                    {
                                                        DataManager.GetConnection(GTSMO.BuildConnectionString(DataManager.RenlenorSQLServer, restoredb, DataManager.GetSQLUserID(), DataManager.GetSQLPassword()), true);
                                                        bCcInUse = true;
                                                    }

                                                    GTEventLog.LogEvent(DAL.Engagement.EventIDEnum.ProcedureUpgrade);

                                                    if (bCcInUse)
                                                    {
                                                        DataManager.CloseConnection();
                                                    }

                                                    //we're done with the indefinite progress bar
                                                    ProgressBarEngine.EndIndefinate();

                                                    Application.DoEvents();
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            #region "Chuck it out if not upgradable"

                            //Wrong schema and a schema upgrade isn't possible. -- we should never reach this point as there is a check in the import method  
                            string message = upgraderequiredfail + " " +
                                Renlenor.ApplicationData.AppData.GenerateSchemaVersion(Convert.ToInt16(SchemaVersion)).Replace("_", ".") +
                                " " + colon + " " + pdi.DisplayName;

                            // The message gives the package's schema through
                            // AppData.GenerateSchemaVersion with underscores turned into dots,
                            // followed by the item's display name.
                            MessageBoxEx.Show(AppData.RenlenorMain, message, _upgradetitlefail);

                            Application.DoEvents();

                            #endregion
                        }

                        // The wait cursor is set after every database item, whether or not it was
                        // restored.
                        Cursor.Current = Cursors.WaitCursor;
                        // Unlocking runs for unlocked-archive installs whose item was not marked
                        // invalid; a package with an empty key only produces a message.
                        if (bUnlockedArchive && !bInvalid)
                        {
                            if (UnlockKey == Guid.Empty)
                            {
                                MessageBoxEx.Show(AppData.RenlenorMain, Translator.TranslateString("MSG_MISSING_UNLOCKKEY"), upgradeWarning,MessageBoxButtons.OK);
                            }
                            else
                            {
                                //update the label before stepping thru an operation
                                ProgressBarEngine.BeginIndefinate(Translator.TranslateString("UNLOCKING_ARCHIVE"));

                                //we NEED to open this connection because we do DataManager.CloseConnection after
                                //calling ValidateConnection (in VoyagerTranslation:ModuleEvents.cs)
                                bool bOpenConnection = false;
                                if (DataManager.GetConnection() == null)
                                {
                                    // The connection targets the name rebuilt from the display
                                    // name and both IDs, the same rule used for restoredb with
                                    // ordinary names.
                                    string dbOpenMe = GTSMO.DBName_Create(displayName, FileID, RevID);
                                    DataManager.GetConnection(GTSMO.BuildConnectionString(DataManager.RenlenorSQLServer, dbOpenMe, DataManager.GetSQLUserID(), DataManager.GetSQLPassword()), true);
                                    bOpenConnection = true;
                                }

                                // The key is written first, then the file is unlocked, the event
                                // is logged and final signoff data is removed, all on the
                                // connection that is current at this point.
                                Renlenor_FileInfo.Update_UnlockKey(UnlockKey);
                                GTEventLog.UnlockFile();
                                GTEventLog.LogEvent(DAL.Engagement.EventIDEnum.ArchiveFileUnlocked);

                                //Clear approval data in the case of Final Signoff...
                                DAL.Explorer.Approval.RemoveFinalSignoff(null);

                                if (bOpenConnection)
                                {
                                    DataManager.CloseConnection();
                                }

                                //we're done with the indefinite progress bar
                                ProgressBarEngine.EndIndefinate();
                            }
                        }
                    }
                    else if (pi.GetType().Equals(typeof(PackageFileItem)))
                    {
                        //set flag to check upgrade status
                        _bExecuteOperation = true;

                        // The target for file items defaults to the common application data
                        // folder; the rules below may replace it.
                        PackageFileItem pfi = (PackageFileItem)pi;
                        string fileName = Path.GetFileName(pfi.DisplayName);
                        string targetpath = null;
                        string fileoverwritewarning = Translator.TranslateString("FILE_EXISTS_OVERWRITE");
                        bool bFileExists = false;


                        targetpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\";

                        if (!String.IsNullOrEmpty(pfi.DisplayName))
                        {
                            //transaltion instlals need to go in the non hard coded location
                            //so that GTTranslation or a published translation can find the
                            //mpr that was most recently installed/created from import.
                            if (pfi.Type == XMLFileItem_Type.Mpr.ToString() && !pfi.DisplayName.StartsWith(@"TranslationGTI Masterfile", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Mpr files that do not start with TranslationGTI Masterfile go to
                                // the Translations folder under the install directory found
                                // through InstallFinder, but only when that folder exists.
                                string dest = String.Concat(InstallFinder.GetInstallDirectoryUsingAPI(GTApplications.GTTranslation2_00ProductID), @"Voyager Translation\Translations\");

                                if (System.IO.Directory.Exists(dest))
                                {
                                    targetpath = dest;
                                }
                            }

                            // This installer database goes to the AppDomain base directory, or to
                            // a fixed folder when the workstation ID matches one name; either is
                            // used only if the folder exists.
                            if (pfi.DisplayName == "VoyagerInstallerDatabase.mdb")
                            {
                                SqlConnection con = new SqlConnection();
                                string servername = con.WorkstationId;//adds backslash to break name property
                                string csd = null;
                                con.Dispose();
                                con = null;

                                //CHANGE CSD BASED ON SERVER NAME        08/17/06
                                if (servername.Equals("devhost.example"))
                                {
                                    csd = @"C:\Program Files\FenvoZo\VoyagerV" + AppData.VersionString + @"\";
                                }
                                else
                                {
                                    csd = System.AppDomain.CurrentDomain.BaseDirectory;
                                }

                                if (System.IO.Directory.Exists(csd))
                                {
                                    targetpath = csd;
                                }
                            }
                        }

                        //overwrite
                        bFileExists = File.Exists(targetpath + fileName);

                        // Interactive installs ask before overwriting, and any answer but Yes
                        // skips the file; silent installs overwrite.
                        if (!bSilentInstall)
                        {
                            //check to see if File Already exists.
                            if (bFileExists)
                            {
                                string overwritemessage = fileoverwritewarning + " " + pfi.DisplayName + " " + overwrite;

                                //message pattern
                                if (MessageBoxEx.Show(overwritemessage, overwritewarning, MessageBoxButtons.YesNoCancel)
                                        != DialogResult.Yes)
                                {
                                    _bExecuteOperation = false;
                                }
                            }
                        }

                        Application.DoEvents();

                        if (_bExecuteOperation)
                        {
                            if (bFileExists)
                            {
                                File.Delete(targetpath + fileName);
                            }

                            if (File.Exists(unzipdir + fileName))
                            {
                                //update the label before stepping thru an operation
                                ProgressBarEngine.BeginIndefinate(Translator.TranslateString("INSTALLING") + " " + pfi.DisplayName);

                                File.Copy(unzipdir + fileName, targetpath + fileName, true);

                                //we're done with the indefinite progress bar
                                ProgressBarEngine.EndIndefinate();
                            }
                        }
                    }
                }

                GTSMO.ReleaseServer();

                //Added for Delayed Restore Problem, that causes install to be incomplete when user looks at the database icon.
                if (extractedDB != null && GTSMO.DatabaseExists(extractedDB))
                {
                    //Test to ensure database is accessible before continuing to do anything...
                    int attempts = 0;
                    // Only the last restored database is waited for: it is polled every 200 ms,
                    // with the server released between checks, until GTSMO reports it accessible.
                    while (!GTSMO.get_IsDatabaseAccessible(extractedDB))
                    {
                        System.Threading.Thread.Sleep(200);
                        GTSMO.ReleaseServer();
                        attempts++;
                    }
                }

                ProgressBarEngine.BeginIndefinate(Translator.TranslateString("REFRESH_DB_LIST"));
                //clear dblist
                VoyagerTOC.VersionDBPopulate(true);
                //we're done with the indefinite progress bar
                ProgressBarEngine.EndIndefinate();

                ProgressBarEngine.BeginIndefinate(Translator.TranslateString("CLEANING_UP"));
                // The extraction folder and its contents are removed only when every item finished
                // without an exception.
                Directory.Delete(unzipdir, true);
                //we're done with the indefinite progress bar
                ProgressBarEngine.EndIndefinate();

                //we are going to return this list and use it to open the database that
                //the user should next operate on...
                return dbFileLocatons;
            }
            catch (Exception ex)
            {
                //we're done with the indefinite progress bar
                ProgressBarEngine.EndIndefinate();

                // Any failure ends the indefinite progress bar before rethrowing, so the bar does
                // not stay on screen.
                throw;
            }
        }

        /// <summary>
        /// Decides whether a restored item is dropped as an upgraded, published office master. When
        /// the package did not mark the item published and an upgrade applies, FileTypeID and
        /// PublicationTime are read from the database. Only that path sets bOfficeMaster, so this
        /// returns true only for a NationalOfficeMaster with a publication time. The user is then
        /// asked whether to keep it, and No deletes it.
        /// </summary>
        private static bool PublishedDBManager(bool bPublished,
                                    PackageItem pi, bool bNeedsUpgrade)
        {
            bool bInvalid = false;
            string dbname = ((pi as PackageDatabaseItem).renlenorDataBase.Name);
            bool bOfficeMaster = false;
            //This short circuits the need for all these tests.
            if (!bPublished)
            {
                if (bNeedsUpgrade)
                {
                    DataSet ds = DatabaseOps.GetDBInfo(dbname);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        int fileTypeId = -1;
                        DataRow dr = ds.Tables[0].Rows[0];
                        fileTypeId = DataRowUtil.ReadInt16(dr, "FileTypeID");
                        bOfficeMaster = fileTypeId == (int)DAL.GT_SQLFileType.NationalOfficeMaster;
                        // A PublicationTime equal to DateTime.MinValue counts as unpublished.
                        bPublished = DataRowUtil.ReadDateTime(dr, "PublicationTime") != DateTime.MinValue;
                    }
                    // The DataSet is disposed whether or not it had a row.
                    if (ds != null)
                    {
                        ds.Dispose();
                    }
                    ds = null;
                }
            }
            if (bPublished)
            {
                if (bNeedsUpgrade)
                {
                    if (bOfficeMaster)
                    {
                        //service office file upgraded. Prompt to restore unpublished file
                        //we're done with the indefinite progress bar
                        ProgressBarEngine.EndIndefinate();

                        string upgradefailedtitle = Translator.TranslateString("MSG_UPGRD_PUB_FAILED_TITLE");
                        string upgradefailedmsg = Translator.TranslateString("MSG_UPGRD_PUB_FAILED_MSG1");
                        string upgradefailedmsg2 = Translator.TranslateString("MSG_UPGRD_PUBINSTALLED_FAILED_MSG");
                        string upgradefailedmsg3 = Translator.TranslateString("MSG_UPGRD_PUBINSTALLED_FAILED_MSG1");
                        string Percent = Translator.TranslateString("PUNCT_PER");
                        string warning = upgradefailedmsg + " " +
                                         (pi as PackageDatabaseItem).DisplayName + Percent + " " +
                                         upgradefailedmsg2 + " 1." + Convert.ToInt16((pi as PackageDatabaseItem).SchemaVersion).ToString("00") + upgradefailedmsg3;

                        DialogResult di = MessageBoxEx.Show(AppData.RenlenorMain, warning, upgradefailedtitle, MessageBoxButtons.YesNo);
                        if (di != DialogResult.Yes)
                        {
                            //we the user doesn't say yes to retain the office master file
                            //we need to delete it
                            GTSMO.DeleteDatabase(dbname);
                        }
                        System.Windows.Forms.Application.DoEvents();

                        // Invalid whatever the answer: Yes only keeps the database on the server;
                        // it is not upgraded or added to the result list.
                        bInvalid = true;
                    }
                }
            }

            return bInvalid;
        }

        /// <summary>
        /// Returns whether the restored database may be upgraded. Only engagements are checked: one
        /// that is checked out, or that has checkouts, is refused with a message for that reason,
        /// and being checked out is reported first. Every other type is allowed.
        /// </summary>
        private static bool AllowSchemaUpgrade(PackageItem pi)
        {
            bool bRetValue = true;
            PackageDatabaseItem pdi = (PackageDatabaseItem)pi;

            //ok, so this is complicated, but once i started moving it around, it hit
            //me that the best thing would be to check match an extracted database with
            //the schema it came from, instead of relying on XMLContents headers for
            //inputs. This is likely to change in the future to have an internal focus
            //on hte XMLContentsItem instead (for interoperability with external XMLContent
            //files, which are a better way to gather corollaries), but now we are onto
            //restoring the schema, and this plays an important role in determining the
            //correct state of what is in the file, whether or not we can proceed with the
            //installation, or if we should kill the file to avoid killing the script
            //manager operation with an untested database (see 2/2/2007).
            if (pi.Type == DBType.Engagement.ToString())
            {
                //engagements have numerous checks, while national
                //database are safe for at least a year (we hope).
                //as of November 25 2006, Database version enforcement
                //is an issue...

                //engagements are done here
                bRetValue = false;
                //dchecks
                bool bChkOut = DatabaseOps.IsCheckout(pdi.renlenorDataBase.Name);
                bool bHasChkOut = DatabaseOps.HasCheckouts(pdi.renlenorDataBase.Name);

                //and the result...
                bRetValue = (!bChkOut && !bHasChkOut);

                //check result...
                if (!bRetValue)
                {
                    //indefinite progress bar
                    ProgressBarEngine.EndIndefinate();

                    if (bChkOut)
                    {
                        MessageBoxEx.Show(AppData.RenlenorMain, Translator.TranslateString("UPGRADE_FAIL_ISCHKOUT") + " " + pi.DisplayName, Translator.TranslateString("OPERATION_FAILED"));
                    }
                    else if (bHasChkOut)
                    {
                        MessageBoxEx.Show(AppData.RenlenorMain, Translator.TranslateString("UPGRADE_FAIL_HASCHKOUT") + " " + pi.DisplayName, Translator.TranslateString("OPERATION_FAILED"));
                    }

                    Application.DoEvents();
                }
            }

            return bRetValue;
        }

        /// <summary>
        /// Checks an installed engagement's archive state against the running code. It applies only
        /// to engagements on the server, and only to guest archives, archives not being rolled
        /// forward, or unlocked archives. A schema or patch difference then prompts or fails; a
        /// refused or failed item is deleted and true is returned, otherwise false.
        /// </summary>
        public static bool EngagementPatchedArchived_Manager(PublishType oPublishType, string sPackageVersion, PackageItem pi, bool bRollForwardOperation)
        {
            bool bInvalid = false;
            PackageDatabaseItem pdi = (PackageDatabaseItem)pi;
            VoyagerScriptManager.GetDatabaseName();

            if (pi.Type == DBType.Engagement.ToString() && GTSMO.VoyagerServer().Databases[pdi.renlenorDataBase.Name] != null)
            {
                String strConnection = GTSMO.BuildConnectionString(DataManager.RenlenorSQLServer, pdi.renlenorDataBase.Name, DataManager.GetSQLUserID(), DataManager.GetSQLPassword());
                // Archive state is read from the engagement's event log over a connection built
                // for that database; the unlocked-archive test runs only when it is not archived.
                bool bIsArchived = DAL.Engagement.Engagement_EventLogCollection.IsEngagementArchived(strConnection, sPackageVersion, oPublishType.ToString());
                bool bIsGuestArchive = oPublishType == PublishType.Guest_Archive;
                bool bUnlockedArchive = false;
                if (!bIsArchived)
                {
                    bUnlockedArchive = DAL.Engagement.Engagement_EventLogCollection.IsEngagementUnlockedArchive(strConnection);
                }

                if (bIsGuestArchive || (bIsArchived && !bRollForwardOperation) || bUnlockedArchive)
                {
                    int inputversion = 0;
                    // A schema that does not parse stays 0 and so counts as different from the
                    // code version.
                    int.TryParse(pdi.SchemaVersion, out inputversion);
                    int engversion = DataManager.CodeVersion();
                    int engpatch = VoyagerScriptManager.DatabasePatchVersion(pdi.renlenorDataBase.Name);
                    int vpatch = VoyagerScriptManager.CurrentPatchVersion();

                    // Example: package schema 7, code 7, database patch 2 and current patch 3 give
                    // the same schema with a patch gap, which only asks Yes/No. Schema 6 against
                    // code 7 is a hard failure that shows both version strings.
                    if ((inputversion != engversion) || (engpatch != vpatch))
                    {
                        bool bDeleteDatabase = false;
                        //show a message
                        //we're done with the indefinite progress bar
                        ProgressBarEngine.EndIndefinate();

                        //compatible unless there's a patch issue. in that case, we want to warn.
                        string dbVersion = AppData.GetVersionString(inputversion, engpatch);
                        // dbVersion pairs the package schema with the database's patch level, and
                        // engVersion pairs the code version with the current patch level.
                        string engVersion = AppData.GetVersionString(engversion, vpatch);
                        // Same schema: each archive kind has its own warning text, and No marks
                        // the item invalid and deletes it. Guest archive is tested first, so its
                        // text wins when several flags hold.
                        if (inputversion == engversion)
                        {
                            if (oPublishType == PublishType.Guest_Archive)
                            {
                                DialogResult dlgResult = MessageBoxEx.Show(Translator.TranslateString("PATCH_MISMATCH_6"), Translator.TranslateString("Warning"), MessageBoxButtons.YesNo);
                                System.Windows.Forms.Application.DoEvents();

                                if (dlgResult != DialogResult.Yes)
                                {
                                    bInvalid = true;
                                    bDeleteDatabase = true;
                                }
                            }
                            else if (bIsArchived)
                            {
                                DialogResult dlgResult = MessageBoxEx.Show(Translator.TranslateString("PATCH_MISMATCH_4"), Translator.TranslateString("Warning"), MessageBoxButtons.YesNo);
                                System.Windows.Forms.Application.DoEvents();

                                if (dlgResult != DialogResult.Yes)
                                {
                                    bInvalid = true;
                                    bDeleteDatabase = true;
                                }
                            }
                            else if (bUnlockedArchive)
                            {
                                DialogResult dlgResult = MessageBoxEx.Show(Translator.TranslateString("PATCH_MISMATCH_7"), Translator.TranslateString("Warning"), MessageBoxButtons.YesNo);
                                System.Windows.Forms.Application.DoEvents();

                                if (dlgResult != DialogResult.Yes)
                                {
                                    bInvalid = true;
                                    bDeleteDatabase = true;
                                }
                            }
                        }
                        else
                        {
                            // Different schema: the matching error text is shown with both
                            // versions, and the database is always deleted.
                            if (oPublishType == PublishType.Guest_Archive)
                            {
                                MessageBoxEx.Show(Translator.TranslateString("PATCH_MISMATCH_1") + pdi.DisplayName + Translator.TranslateString("PATCH_MISMATCH_5") + " " + dbVersion + Translator.TranslateString("PATCH_MISMATCH_3") + " " + engVersion,
                                    Translator.TranslateString("OPERATION_FAILED"));
                                System.Windows.Forms.Application.DoEvents();

                                bDeleteDatabase = true;
                                bInvalid = true;
                            }
                            else if (bIsArchived)
                            {
                                MessageBoxEx.Show(Translator.TranslateString("PATCH_MISMATCH_1") + pdi.DisplayName + Translator.TranslateString("PATCH_MISMATCH_2") + " " + dbVersion + Translator.TranslateString("PATCH_MISMATCH_3") + " " + engVersion,
                                                    Translator.TranslateString("OPERATION_FAILED"));
                                System.Windows.Forms.Application.DoEvents();

                                bDeleteDatabase = true;
                                bInvalid = true;
                            }
                            else if (bUnlockedArchive)
                            {
                                MessageBoxEx.Show(Translator.TranslateString("PATCH_MISMATCH_1") + pdi.DisplayName + Translator.TranslateString("PATCH_MISMATCH_8") + " " + dbVersion + Translator.TranslateString("PATCH_MISMATCH_3") + " " + engVersion,
                                                    Translator.TranslateString("OPERATION_FAILED"));
                                System.Windows.Forms.Application.DoEvents();

                                bDeleteDatabase = true;
                                bInvalid = true;
                            }
                        }

                        if (bDeleteDatabase)
                        {
                            GTSMO.DeleteDatabase(pdi.renlenorDataBase.Name);
                        }
                    }
                }
                // The server is released after every engagement check, whether or not anything was
                // deleted.
                GTSMO.ReleaseServer();
            }

            return bInvalid;
        }

        /// <summary>
        /// Writes the three VIS settings into the user-settings section of exe's configuration file
        /// and saves it, logging each step to sw. Group, section and setting names are matched
        /// without regard to case, and settings not already in the file are not added. Any
        /// exception is written to sw and not rethrown, so callers go on to the next executable.
        /// </summary>
        public static void SetNationalOfficeDefaultVISUserSettings(string useVis, string webServer, string dbServer, StreamWriter sw, string exe)
        {
            try
            {
                sw.WriteLine("");
                sw.WriteLine("SetNationalOfficeDefaultVISUserSettings...");
                sw.WriteLine("useVis: " + useVis);
                sw.WriteLine("webServer: " + webServer);
                sw.WriteLine("dbServer: " + dbServer);
                sw.WriteLine("exe: " + exe);

                Configuration config = ConfigurationManager.OpenExeConfiguration(exe);
                sw.WriteLine("config.FilePath: " + config.FilePath);
                // Mono enumerates the group names, not the groups, and leaves a group's Name
                // unset, so each group is looked up by its name.
                foreach (string groupName in config.SectionGroups.Keys)
                {
                    ConfigurationSectionGroup csg = config.SectionGroups[groupName];
                    // Group names are compared in lower case, so userSettings matches in any
                    // letter case.
                    if (groupName.ToLower() == "usersettings")
                    {
                        foreach (ConfigurationSection cs in csg.Sections)
                        {
                            if (cs.SectionInformation.Name.ToLower() == "applicationdata.properties.settings")
                            {
                                ClientSettingsSection css = (ClientSettingsSection)cs;
                                // ForceSave makes Save write the section even when the
                                // configuration system does not register the value edits as
                                // changes.
                                css.SectionInformation.ForceSave = true;
                                foreach (SettingElement se in css.Settings)
                                {
                                    if (se.Name.ToLower() == "usevis")
                                    {
                                        // The value is stored as the inner text of the setting's
                                        // value element, so useVis "true" becomes
                                        // <value>true</value>.
                                        se.Value.ValueXml.InnerText = useVis;
                                        sw.WriteLine("se.Name: " + se.Name);
                                        sw.WriteLine("se.Value.ValueXml.InnerText: " + se.Value.ValueXml.InnerText);
                                    }
                                    else if (se.Name.ToLower() == "viswebserver")
                                    {
                                        se.Value.ValueXml.InnerText = webServer;
                                        sw.WriteLine("se.Name: " + se.Name);
                                        sw.WriteLine("se.Value.ValueXml.InnerText: " + se.Value.ValueXml.InnerText);
                                    }
                                    else if (se.Name.ToLower() == "visdbserver")
                                    {
                                        se.Value.ValueXml.InnerText = dbServer;
                                        sw.WriteLine("se.Name: " + se.Name);
                                        sw.WriteLine("se.Value.ValueXml.InnerText: " + se.Value.ValueXml.InnerText);
                                    }
                                }
                            }
                        }
                    }
                }
                config.Save();
                sw.WriteLine("config.Save() called.");
            }
            catch (Exception e)
            {
                sw.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Same pattern as the VIS method, for the default feed and the feed list; the list setting
        /// is written only when feeds is not null.
        /// </summary>
        public static void SetRSSFeeUserSettings(string defaultfeed, StringCollection feeds, StreamWriter sw, string exe)
        {
            try
            {
                sw.WriteLine("");
                sw.WriteLine("SetRSSFeeUserSettings...");
                sw.WriteLine("useVis: " + defaultfeed);
                sw.WriteLine("feeds is null: " + (feeds == null).ToString());
                if (feeds != null)
                {
                    foreach (string s in feeds)
                    {
                        sw.Write("feed: " + s);
                    }
                }
                sw.WriteLine("exe: " + exe);


                Configuration config = ConfigurationManager.OpenExeConfiguration(exe);
                sw.WriteLine("config.FilePath: " + config.FilePath);
                // Mono enumerates the group names, not the groups, and leaves a group's Name
                // unset, so each group is looked up by its name.
                foreach (string groupName in config.SectionGroups.Keys)
                {
                    ConfigurationSectionGroup csg = config.SectionGroups[groupName];
                    if (groupName.ToLower() == "usersettings")
                    {
                        foreach (ConfigurationSection cs in csg.Sections)
                        {
                            if (cs.SectionInformation.Name.ToLower() == "applicationdata.properties.settings")
                            {
                                ClientSettingsSection css = (ClientSettingsSection)cs;
                                css.SectionInformation.ForceSave = true;
                                foreach (SettingElement se in css.Settings)
                                {
                                    if (se.Name.ToLower() == "defaultrssfeed")
                                    {
                                        se.Value.ValueXml.InnerText = defaultfeed;
                                        sw.WriteLine("se.Name: " + se.Name);
                                        sw.WriteLine("se.Value.ValueXml.InnerText: " + se.Value.ValueXml.InnerText);
                                    }
                                    else if (se.Name.ToLower() == "rssbulletinfeeds" && feeds != null)
                                    {
                                        // The StringCollection is serialized with XmlSerializer
                                        // into indented UTF-8 without an XML declaration, to
                                        // become the setting's inner XML.
                                        XmlSerializer xs = new XmlSerializer(feeds.GetType());

                                        MemoryStream sms = new MemoryStream();
                                        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                                        xmlWriterSettings.OmitXmlDeclaration = true;
                                        xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;
                                        xmlWriterSettings.Indent = true;
                                        xmlWriterSettings.IndentChars = "     ";
                                        xmlWriterSettings.NewLineChars = "\r\n";
                                        xmlWriterSettings.NewLineOnAttributes = true;

                                        XmlWriter xmlWriter = XmlWriter.Create(sms, xmlWriterSettings);

                                        xs.Serialize(xmlWriter, feeds);

                                        // turn stream into string, for easy reading/debugging
                                        string xml = System.Text.Encoding.UTF8.GetString(sms.ToArray());

                                        // Encoding.UTF8 makes the writer emit a byte-order mark,
                                        // which GetString keeps as the first character, and
                                        // Substring(1) drops it. The result is then padded with a
                                        // newline and five spaces on each side so it sits indented
                                        // inside the value element.
                                        xml = "\r\n     " + xml.Substring(1) + "\r\n     ";

                                        se.Value.ValueXml.InnerXml = xml;
                                        sw.WriteLine("se.Name: " + se.Name);
                                        sw.WriteLine("xml: " + xml);
                                        sw.WriteLine("se.Value.ValueXml.InnerXml: " + se.Value.ValueXml.InnerXml);
                                    }
                                }
                            }
                        }
                    }
                }
                config.Save();
                sw.WriteLine("config.Save() called.");
            }
            catch (Exception e)
            {
                sw.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Applies a localized install folder to this machine. VIS and RSS settings go into each
        /// present executable's config, and top-level files and report layouts are copied into the
        /// base and reports folders. Locale subfolders are mirrored, and then package files are
        /// installed silently. Returns the database list from those installs for the caller to
        /// open.
        /// </summary>
        public static List<string> LocalizeInstall(string sInstallDir)
        {
            try
            {
                // Field executables install only names containing _NI_, engagement executables
                // only _EI_, and others any .vp0.
                string sExtension = "*.vp0";
                if (AppData.ExecutableType == VoyagerExeType.Field)
                {
                    sExtension = "*_NI_*.vp0";
                }
                else if (AppData.ExecutableType == VoyagerExeType.Engagement)
                {
                    sExtension = "*_EI_*.vp0";
                }

                List<string> dbFileLocations = new List<string>();

                // Quotes from a command-line path are removed and a trailing backslash is added,
                // so "C:\Inst" becomes C:\Inst\.
                sInstallDir = sInstallDir.Replace("\"", "");
                if (!sInstallDir.EndsWith("\\"))
                {
                    sInstallDir += "\\";
                }
                string sInstallRootDir = sInstallDir;

                // Engagement installs read from the Localized subfolder unless the path already
                // ends there; sInstallRootDir keeps the original folder.
                if (AppData.ExecutableType == VoyagerExeType.Engagement && !sInstallDir.EndsWith(@"Localized\", StringComparison.OrdinalIgnoreCase))
                {
                    sInstallDir += "Localized\\";
                }
                string sSettingsDir = AppData.BaseFolder;

                // localized.log in the base folder is overwritten on each run.
                using (StreamWriter sw = new StreamWriter((sSettingsDir + "localized.log")))
                {
                    if (File.Exists(sInstallDir + "VIS.txt"))
                    {
                        char[] chPV = { ' ' }; //parse char
                        string[] sPV = System.IO.File.ReadAllLines(sInstallDir + "VIS.txt");

                        string useVis = string.Empty;
                        string webServer = string.Empty;
                        string dbServer = string.Empty;

                        foreach (string s in sPV)
                        {
                            // Each line is split at its first space, so "VISDBServer my server"
                            // gives key VISDBServer and value "my server". Lines without a space
                            // and unknown keys are ignored, and a key that repeats later wins.
                            string[] lineArray = s.Split(chPV, 2);
                            if (lineArray.Length == 2)
                            {
                                if (lineArray[0] == "UseVIS")
                                {
                                    useVis = lineArray[1].Trim();
                                }
                                else if (lineArray[0] == "VISDBServer")
                                {
                                    dbServer = lineArray[1].Trim();
                                }
                                else if (lineArray[0] == "VISWebServer")
                                {
                                    webServer = lineArray[1].Trim();
                                }
                            }
                        }

                        // The same values go into the config of each of the three executables that
                        // exists on disk.
                        if (File.Exists(AppData.GTIExecutable))
                        {
                            SetNationalOfficeDefaultVISUserSettings(useVis, webServer, dbServer, sw, AppData.GTIExecutable);
                        }
                        if (File.Exists(AppData.NationalExecutable))
                        {
                            SetNationalOfficeDefaultVISUserSettings(useVis, webServer, dbServer, sw, AppData.NationalExecutable);
                        }
                        if (File.Exists(AppData.FieldExecutable))
                        {
                            SetNationalOfficeDefaultVISUserSettings(useVis, webServer, dbServer, sw, AppData.FieldExecutable);
                        }
                    }
                    sw.WriteLine("");
                    sw.WriteLine("RSSFeed Config");
                    sw.WriteLine("sInstallDir + Renlenor.ApplicationData.RSSFeedConfig.RSSFEED_FILE: " + sInstallDir + "RSSFeed.xml");
                    // RSSFeed.xml is read from the localized folder; when DeSerialize returns
                    // null, the feed settings are skipped.
                    Renlenor.ApplicationData.RSSFeedConfig config = Renlenor.ApplicationData.RSSFeedConfig.DeSerialize(sInstallDir + "RSSFeed.xml");
                    sw.WriteLine("config is null: " + (config == null).ToString());
                    if (config != null)
                    {
                        sw.WriteLine("config.DefaultRSSFeed: " + config.DefaultRSSFeed);
                        if (config.RSSBulletinFeeds != null)
                        {
                            sw.WriteLine("config.RSSBulletinFeeds: " + config.RSSBulletinFeeds);
                        }
                        if (File.Exists(AppData.GTIExecutable))
                        {
                            SetRSSFeeUserSettings(config.DefaultRSSFeed, config.RSSBulletinFeeds, sw, AppData.GTIExecutable);
                        }
                        if (File.Exists(AppData.NationalExecutable))
                        {
                            SetRSSFeeUserSettings(config.DefaultRSSFeed, config.RSSBulletinFeeds, sw, AppData.NationalExecutable);
                        }
                        if (File.Exists(AppData.FieldExecutable))
                        {
                            SetRSSFeeUserSettings(config.DefaultRSSFeed, config.RSSBulletinFeeds, sw, AppData.FieldExecutable);
                        }
                    }

                    if (Directory.Exists(sInstallDir))
                    {
                        // Every top-level file of the localized folder is copied into the base
                        // folder, replacing files of the same name.
                        string[] sPFiles = Directory.GetFiles(sInstallDir, "*.*");
                        foreach (string sFile in sPFiles)
                        {
                            string sFileName = Path.GetFileName(sFile);
                            File.Copy(sFile, sSettingsDir + sFileName, true);
                        }
                    }
                    // Layouts in the root Reports folder go to the versioned Reports folder under
                    // common application data, which is created when missing.
                    if (Directory.Exists(sInstallRootDir + "Reports"))
                    {
                        string[] sPFiles = Directory.GetFiles(sInstallRootDir + "Reports", "*.lyt");

                        sw.WriteLine("sreportstoinstall.length: " + sPFiles.Length);

                        foreach (string sFile in sPFiles)
                        {
                            string sReportsFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\VoyagerV" + AppData.VersionString + @"\Reports\";

                            sw.WriteLine();
                            sw.WriteLine("sReportsFolder: " + sReportsFolder);

                            if (!Directory.Exists(sReportsFolder))
                                Directory.CreateDirectory(sReportsFolder);

                            string sFileName = Path.GetFileName(sFile);
                            sw.WriteLine("copy from: " + sFile);
                            sw.WriteLine("copy   to:" + sReportsFolder + sFileName);
                            File.Copy(sFile, sReportsFolder + sFileName, true);
                        }
                    }
                    // Subfolders of the localized Reports folder are mirrored one level deep into
                    // that same Reports folder, *.lyt files only.
                    if (Directory.Exists(sInstallDir + "Reports"))
                    {
                        string[] sPDirectories = Directory.GetDirectories(sInstallDir + "Reports");

                        foreach (string sDirectory in sPDirectories)
                        {
                            DirectoryInfo di = new DirectoryInfo(sDirectory);
                            string sDirectoryName = di.Name;
                            di = null;
                            GC.Collect();
                            GC.WaitForPendingFinalizers();

                            string sReportsFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\VoyagerV" + AppData.VersionString + @"\Reports\";

                            if (!Directory.Exists(sReportsFolder + sDirectoryName))
                                Directory.CreateDirectory(sReportsFolder + sDirectoryName);

                            string[] sPFiles = Directory.GetFiles(sDirectory, "*.lyt");
                            foreach (string sFile in sPFiles)
                            {
                                string sFileName = Path.GetFileName(sFile);
                                File.Copy(sFile, sReportsFolder + sDirectoryName + @"\" + sFileName, true);
                            }
                        }
                    }

                    // Reports is left out of the locale mirroring below because it was handled
                    // above.
                    List<String> specialFolders = new List<string>();
                    specialFolders.Add("Reports");

                    string localeName = CultureInfo.CurrentCulture.Name;
                    string installExecutable = null;
                    bool IsEngagement = AppData.ExecutableType == VoyagerExeType.Engagement;
                    string EngagementInstallVP0 = null;
                    bool bInstallVP0s = false;

                    // Each other subfolder is mirrored into the base folder under the same name,
                    // and the folder to install packages from is chosen. For engagements it is the
                    // folder matching the current culture, such as "fr-FR" or "fr", else "en"; for
                    // other executables it is Install_VP0.
                    foreach (string s in Directory.GetDirectories(sInstallDir))
                    {
                        DirectoryInfo di = new DirectoryInfo(s);
                        if (!specialFolders.Contains(di.Name))
                        {
                            if (!Directory.Exists(sSettingsDir + di.Name))
                                Directory.CreateDirectory(sSettingsDir + di.Name);

                            string sLocaleDir = sSettingsDir + di.Name + @"\";

                            //copy files that are not VP0s and not readonly ones.
                            string[] filesInDir = Directory.GetFiles(di.FullName, "*.*");
                            List<string> vp0sInDir = Directory.GetFiles(di.FullName, sExtension).ToList();
                            bool bCleanInstall_VP0 = false;
                            foreach (string file in filesInDir)
                            {
                                string destinationPath = sLocaleDir + Path.GetFileName(file);
                                if (destinationPath.ToLower().EndsWith(".vp0", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (String.IsNullOrEmpty(EngagementInstallVP0))
                                    {
                                        // The first destination folder that receives any .vp0 is
                                        // kept as the fallback when no locale or Install_VP0
                                        // folder is chosen.
                                        EngagementInstallVP0 = Path.GetDirectoryName(destinationPath);
                                    }
                                    //Take logical language version Or system language version.
                                    if (IsEngagement)
                                    {
                                        if (di.Name.Equals(localeName, StringComparison.InvariantCultureIgnoreCase)
                                            || di.Name.Equals(localeName.Substring(0, 2), StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            installExecutable = Path.GetDirectoryName(destinationPath);
                                        }
                                        else if (String.IsNullOrEmpty(installExecutable) && di.Name.Equals("en", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            installExecutable = Path.GetDirectoryName(destinationPath);
                                        }
                                    }
                                    else if (di.Name.Equals("Install_VP0", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        installExecutable = Path.GetDirectoryName(destinationPath);
                                        bInstallVP0s = true;
                                        // Before the first package is copied into Install_VP0, all
                                        // old .vp0 files there are removed, read-only ones
                                        // included, so only this install's packages remain.
                                        if (!bCleanInstall_VP0)
                                        {
                                            string[] toDelete = Directory.GetFiles(installExecutable, "*.vp0");
                                            foreach (string delete in toDelete)
                                            {
                                                FileInfo delFile = new FileInfo(delete);
                                                delFile.IsReadOnly = false;
                                                delFile.Delete();
                                            }
                                            bCleanInstall_VP0 = true;
                                        }
                                    }
                                }

                                //need the source file to match the destination file here...
                                if (!file.EndsWith(".vp0", StringComparison.InvariantCultureIgnoreCase) || vp0sInDir.Contains(file))
                                {
                                    // Non-package files are always copied, and packages only when
                                    // they match the executable's pattern. The copy is skipped
                                    // when source and target are the same file, as when the
                                    // install folder is the base folder itself.
                                    if (!Path.GetFullPath(file).Equals(Path.GetFullPath(destinationPath)))
                                    {
                                        File.Copy(file, destinationPath, true);
                                    }

                                }
                            }
                        }
                    }
                    sw.WriteLine();
                    sw.WriteLine("copy install ingredients: " + AppData.ExecutableType.ToString());
                    // Non-engagement executables also keep a copy of every top-level install file
                    // in FieldInstallFiles.
                    if (Renlenor.ApplicationData.AppData.ExecutableType != VoyagerExeType.Engagement)
                    {
                        string sInstall_FilesDir = sSettingsDir + @"FieldInstallFiles\";
                        sw.Write("sfileinstallfiledir: " + sInstall_FilesDir);
                        if (!Directory.Exists(sInstall_FilesDir))
                            Directory.CreateDirectory(sInstall_FilesDir);

                        if (System.IO.Directory.Exists(sInstallRootDir))
                        {
                            string[] sPFiles = Directory.GetFiles(sInstallRootDir, "*.*");

                            sw.WriteLine("install_ingredients.Length: " + sPFiles.Length);
                            foreach (string sFile in sPFiles)
                            {
                                string sFileName = Path.GetFileName(sFile);
                                sw.WriteLine("copy from: " + sFile);
                                sw.WriteLine("copy   to:" + sInstall_FilesDir + sFileName);
                                sw.WriteLine();
                                File.Copy(sFile, sInstall_FilesDir + sFileName, true);
                            }
                        }
                    }

                    // The chosen locale or Install_VP0 folder takes precedence over the fallback
                    // folder.
                    string vp0parentdir = String.IsNullOrEmpty(installExecutable) ? EngagementInstallVP0 : installExecutable;
                    String VP0file = null;

                    if (!String.IsNullOrEmpty(vp0parentdir))
                    {
                        DateTime curr = DateTime.MinValue;

                        string[] files = Directory.GetFiles(vp0parentdir, sExtension);
                        foreach (string f in files)
                        {
                            // From Install_VP0, every matching package is installed and their
                            // lists are gathered; otherwise only the file with the latest
                            // last-write time is kept, so of two files written on different days
                            // the later one wins.
                            if (bInstallVP0s)
                            {
                                // Each package is opened through InstallInfo and installed without
                                // prompts, with PublishType left as NotSet.
                                InstallInfo ii = new InstallInfo(f, true);

                                PackageFile.InstallMethodArgs imargs = new PackageFile.InstallMethodArgs();
                                imargs.VP0file = ii.VP0FileName;
                                imargs.Unzipdir = ii.ExtractDirectory;
                                imargs.InstallList = ii.InstallItemList;
                                imargs.SilentInstall = true;
                                imargs.PackageVersion = ii.PackageVersion;

                                dbFileLocations.AddRange(PackageFile.InstallPackage(imargs));
                            }
                            else
                            {
                                if (String.IsNullOrEmpty(VP0file))
                                {
                                    VP0file = f;
                                }

                                DateTime next = File.GetLastWriteTime(f);
                                if (DateTime.Compare(next, curr) > 0)
                                {
                                    VP0file = f;
                                    curr = next;
                                }
                            }
                        }
                    }

                    // The newest package is installed silently, and its list replaces the result.
                    if (!String.IsNullOrEmpty(VP0file) && !bInstallVP0s)
                    {
                        InstallInfo ii = new InstallInfo(VP0file, true);
                        dbFileLocations = PackageFile.InstallPackage(
                            new PackageFile.InstallMethodArgs()
                            {
                                VP0file = ii.VP0FileName,
                                Unzipdir = ii.ExtractDirectory,
                                InstallList = ii.InstallItemList,
                                SilentInstall = true,
                                PackageVersion = ii.PackageVersion
                            });

                    }
                }

                //we are going to return this list and use it to open the database that
                //the user should next operate on...
                return dbFileLocations;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Maps four database types to package types: GTI to GTIMaster, National to
        /// NationalMasterProduction, ServiceOffice to NationalOfficeMaster and Engagement to
        /// Engagement. Any other value gives NotSet.
        /// </summary>
        public static DBType RenlenorDBTypeToPackageDBType(DataBaseType dbtype)
        {
            try
            {
                DBType packageDbType = DBType.NotSet;
                switch (dbtype)
                {
                    case DataBaseType.GTI:
                        packageDbType = DBType.GTIMaster;
                        break;
                    case DataBaseType.National:
                        packageDbType = DBType.NationalMasterProduction;
                        break;
                    case DataBaseType.ServiceOffice:
                        packageDbType = DBType.NationalOfficeMaster;
                        break;
                    case DataBaseType.Engagement:
                        packageDbType = DBType.Engagement;
                        break;
                }

                return packageDbType;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Reverse of the mapping above; package types outside those four, such as Translation,
        /// give NotSet.
        /// </summary>
        public static DataBaseType PackageDBTypeToRenlenorDBType(DBType dbt)
        {
            try
            {
                DataBaseType dbType = DataBaseType.NotSet;
                switch (dbt)
                {
                    case DBType.GTIMaster:
                        dbType = DataBaseType.GTI;
                        break;
                    case DBType.NationalMasterProduction:
                        dbType = DataBaseType.National;
                        break;
                    case DBType.NationalOfficeMaster:
                        dbType = DataBaseType.ServiceOffice;
                        break;
                    case DBType.Engagement:
                        dbType = DataBaseType.Engagement;
                        break;
                }
                return dbType;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs 7zr.exe with e, which extracts all entries into one folder without their stored
        /// paths, and -y, which answers yes to prompts such as overwriting. It returns only after
        /// the process exits.
        /// </summary>
        private static void ExtractInstallFiles(string VP0file, string unzipdir)
        {
            try
            {
                string extractingdir = AppData.BaseFolder;

                Process compiler = new Process();
                compiler.EnableRaisingEvents = false;

                compiler.StartInfo.FileName = extractingdir + "7zr.exe";
                // The folder's trailing backslash is left out: where the arguments are split with
                // backslash escapes, as under Mono, it would escape the closing quote.
                compiler.StartInfo.Arguments = "e -t7z \"" + VP0file + "\" -o\"" + unzipdir.TrimEnd('\\') + "\"";
                compiler.StartInfo.Arguments += " -y";
                compiler.StartInfo.CreateNoWindow = true;
                compiler.StartInfo.WorkingDirectory = unzipdir;
                compiler.StartInfo.UseShellExecute = false;
                compiler.Start();
                compiler.WaitForExit();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the package's contents and, for each item in alPackageItemsToVerify whose Text
        /// matches a package item, copies whether it is present. Returns false when ReadVP0File
        /// does not return 0 or when any matched item is absent; items with no match do not change
        /// the result. The list's items are updated in place, and the extraction folder is deleted
        /// only after a successful read.
        /// </summary>
        public static bool AllItemsExistInPackage(string vp0filename, ref ArrayList alPackageItemsToVerify)
        {
            //Validate that the package is the correct type for the application with which we are working
            InstallInfo dummy = new InstallInfo();
            dummy.VP0FileName = vp0filename;
            int retVal = dummy.ReadVP0File();
            bool bPackageIsValid = false;
            if (retVal == 0)
            {
                dummy.ReadXMLContents();

                dummy.SetItemPresentInPackageState();
                bPackageIsValid = true;
                foreach (PackageItem pi2 in dummy.ItemList)
                {
                    foreach (PackageItem pi in alPackageItemsToVerify)
                    {
                        if (pi2.Text.Equals(pi.Text))
                        {
                            pi.ItemPresentInPackage = pi2.ItemPresentInPackage;
                            if (!pi.ItemPresentInPackage)
                                bPackageIsValid = false;
                        }
                    }
                }

                System.IO.Directory.Delete(dummy.ExtractDirectory, true);
            }

            return bPackageIsValid;
        }
    }
}
