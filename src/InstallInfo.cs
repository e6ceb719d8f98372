/// Description: This class contains the information read from the VP0 file.
/// It also evaluates if the package is suitable for installation.
/// For example:    an prerequisite install package may not be accepted.
///                 by an Arms Length.



#region namespaces

using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Renlenor;
using Renlenor.ApplicationData;
using GT_Util;
using Renlenor.GTVB.GTSQLSMO;
using DB_Translation;
using GT_DataManager;

#endregion


namespace Renlenor.Packaging
{
    #region PackageItem

    /// <summary>
    /// One row in a package list view: DisplayName reads and writes the row's Text, and the row
    /// checkbox carries selection. ReadXMLContents fills Type from the package entry's type, as a
    /// string.
    /// </summary>
    public class PackageItem : ListViewItem
    {
        #region members

        public string Type;
        /// <summary>
        /// Only SetItemPresentInPackageState sets this, and it only ever sets it to true. An item
        /// whose file was not found keeps its earlier value, which is false for a new item.
        /// </summary>
        public bool ItemPresentInPackage;

        #endregion

        #region properties
        public string DisplayName { get { return this.Text; } set { this.Text = value; } }
        #endregion
    }

    /// <summary>
    /// Built by ReadXMLContents from one XMLDatabaseItem of the package contents, copying the
    /// entry's database metadata onto the list row.
    /// </summary>
    public class PackageDatabaseItem : PackageItem
    {
         #region members

        public string PublishDate;
        public string CreationDate;
        public string ModifiedDate;
        public string CreatedFromDBName;
        public string CreatedFromDBRevisionNumber;
        public string CreatedFromDBPublishDate;
        public string CreatedFromDBFileID;
        public string CreatedFromDBRevisionID;
        /// <summary>
        /// This field hides the inherited string Type. Code that holds the item as a PackageItem,
        /// as ReadXMLContents does, reads and writes the string field and not this one.
        /// </summary>
        public DBType Type;
        public bool DisplayThisItem;
        /// <summary>
        /// SetItemPresentInPackageState looks for this name as a substring of the comma-joined list
        /// of extracted file paths.
        /// </summary>
        public string BackupFileName; //The name of the .VMD file.  Used to verify parse of the install file vs this file.  Change parse if backup filenames change
        /// <summary>
        /// FileID and RevisionID are passed by ref to GTSMO.DBName_Extract together with the
        /// database name when the item is built.
        /// </summary>
        public Guid FileID;
        public Guid RevisionID;
        public string Language;
        public string SchemaVersion;
        public Guid UnlockKey;
        public string ClientName;
        public bool IsCheckout;
        public bool HasCheckouts;
        public bool IsArchived;
        public string DatabaseLanguage;
        public string DatabaseVersion;
        public RenlenorDataBase renlenorDataBase;
        #endregion

        #region properties
        /// <summary>
        /// This is the same flag as the list row's checkbox, so checking the row in the UI changes
        /// it too.
        /// </summary>
        public bool IncludeInOperation { set { this.Checked = value; } get { return this.Checked; } }
        
        #endregion 
    }

    public class PackageFileItem : PackageItem
    {
        #region members
        public string FileType;
        #endregion
    }
    #endregion

    public class InstallInfo
    {
        
        /// <summary>
        /// Chooses what the unlock-key constructor does. With NotSet the constructor only stores
        /// the file name.
        /// </summary>
        public enum UnlockedArchiveAction
        {
            InsertUnlockKey,
            GetUnlockKey,
            NotSet
        }

        #region constructors

        /// <summary>
        /// GuiInstall is the inverse of the silent flag. _init reads the package and decides
        /// AllowInstall. A silent run whose read returned 0 then marks every item for installation.
        /// </summary>
        public InstallInfo(string vp0file, bool silentInstallOption)
        {
            try
            {
                this.GuiInstall = !silentInstallOption;
                this.VP0FileName = vp0file;
                int rc = this._init();
                if ((silentInstallOption) && (rc == 0))
                {
                    // Runs only after _init returned 0. If the contents were never found, ItemList
                    // is null, so InstallItemList stays null and ReadyToInstall returns false.
                    this.InstallAllPrep();
                }
            }
            catch (Exception)
            {
                throw;
            }
            
        }
        /// <summary>
        /// Overloaded constructor to get at Guid Unlocked Key Property before package stuff is inited.
        /// Reads an existing Unlocked VP0 and returns the Guid.  Also writes the Guid to the
        /// package's .xml file.
        /// </summary>
        /// <param name="vp0UnlockedFile"></param>
        /// <param name="ArchiveUnlockKey"></param>
        /// <param name="action"></param>
        public InstallInfo(string vp0UnlockedFile, ref Guid ArchiveUnlockKey, UnlockedArchiveAction action)
        {
            // Neither _init nor ReadXMLContents runs here, so ItemList, InstallItemList and
            // CurrentItem stay null. GetUnlockKey writes its result into the ref argument;
            // InsertUnlockKey reads the key from it.
            try
            {
                this.VP0FileName = vp0UnlockedFile;
                switch (action)
                {
                    case UnlockedArchiveAction.GetUnlockKey:
                        ArchiveUnlockKey = this._getUnlockKey();
                        break;
                    case UnlockedArchiveAction.InsertUnlockKey:
                        this._insertUnlockKey(ArchiveUnlockKey);
                        break;
                    case UnlockedArchiveAction.NotSet:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            	throw;
            }
        }

        /// <summary>
        /// Overloaded Constructor.
        /// </summary>
        /// <param name="vp0file"></param>
        public InstallInfo(string vp0file)
        {
            // Stores the path only. Nothing is read until _init runs through OpenExistingVPOFile
            // or BrowseVp0File, or a caller uses ReadVP0File or ReadVP0FileProperties directly.
            VP0FileName = vp0file;
        }

        /// <summary>
        /// Overloaded constructor, read properties only via. cmd. line args in UI, doesnt init Install Item List.
        /// </summary>
        public InstallInfo()
            : this(null, false)
        {

        }
        #endregion

        #region methods
        /// <summary>
        /// Assigns the same ArrayList, not a copy, so a change to one list shows in the other.
        /// </summary>
        private void InstallAllPrep()
        {
            this.InstallItemList = this.ItemList;
        }

        /// <summary>
        /// Returns ReadVP0File's code: 0 or -1. Reset runs first so nothing from an earlier package
        /// survives. The steps after the read need _xmlContents. A return of 0 with no contents,
        /// for example when VP0FileName is null, leaves AllowInstall false and ItemList null.
        /// </summary>
        private int _init()
        {
            try
            {
                int iRC = -1;
                this.Reset();
                iRC = this.ReadVP0File();
                if ((iRC == 0) && (this.Verify_XMLContents()))
                {
                    // _et and _pt must both be set before SetAllowInstall, which reads them.
                    this._et = AppData.ExecutableType;
                    this.ReadXMLContents();
                    this._pt = this.XMLContents.PublishType;
                    // Prefers ContentsFileVersion and falls back to PackageVersion.ToString(), so
                    // PackageVersion is non-null once contents were read.
                    this._strPackageVersion = (this.XMLContents.ContentsFileVersion == null) ? this.XMLContents.PackageVersion.ToString() : this.XMLContents.ContentsFileVersion;
                    this.SetAllowInstall();
                    if (this.VerifyItemList())
                    {
                        // CurrentItem is the first database or file entry, in package order. If
                        // the list is empty it stays null from Reset.
                        this._currentItem = (PackageItem)this.ItemList[0];
                    }
                }
                return iRC;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Looks for the contents in three places, and the first one found wins: the alternate data
        /// stream, then the .xml next to the package, then Contents.XML extracted from the archive.
        /// It returns the first item's UnlockKey, or Guid.Empty when all three fail. The first item
        /// is expected to be an XMLDatabaseItem; any other type makes the cast throw.
        /// </summary>
        private Guid _getUnlockKey()
        {
            Guid returnVal = Guid.Empty;

            // Only the last extension is dropped: "C:\x\pkg.VP0" becomes "C:\x\pkg.xml".
            String sXMLFilePath = this.VP0FileName.Substring(0, this.VP0FileName.LastIndexOf(".")) + ".xml";
            try
            {
                this.Reset();
                bool bFileExists = false;

                //Attempt 1, check vp0 alt data stream.
                this._xmlContents = this.ReadVP0FileProperties();
                if (this._xmlContents != null)
                {
                    bFileExists = true;
                }

                //Attempt 2, check vp0.xml file.
                if ((!bFileExists) && (File.Exists(sXMLFilePath)))
                {
                    this._xmlContents = Renlenor.Packaging.XMLContents.DeSerialize(sXMLFilePath);
                    bFileExists = true;
                }

                //Attempt 3, extract file from install pkg.
                if (!bFileExists)
                {
                    //Extraction of xmlcontents only needed, use temporary directory.
                    String tempExtractionDir = Path.GetTempFileName();
                    // GetTempFileName creates an empty file under a unique name. Deleting it frees
                    // that name for use as a private directory.
                    File.Delete(tempExtractionDir);
                    Directory.CreateDirectory(tempExtractionDir);
                    this.ExtractDirectory = tempExtractionDir + "\\";

                    string AppDirectory7z = AppData.BaseFolder;
                    Process proc7z = new Process();
                    proc7z.EnableRaisingEvents = false;
                    proc7z.StartInfo.FileName = AppDirectory7z + "7zr.exe";
                    // The 7-Zip "e" command extracts every file flat into the -o folder. The
                    // folder must follow -o with no space, which is why it is concatenated
                    // directly.
                    proc7z.StartInfo.Arguments = "e -t7z \"" + VP0FileName + "\" -o" + "\"" + tempExtractionDir + "\"";
                    proc7z.StartInfo.CreateNoWindow = true;
                    proc7z.StartInfo.WorkingDirectory = tempExtractionDir;
                    proc7z.StartInfo.UseShellExecute = false;
                    proc7z.Start();
                    // Waiting is needed so that Contents.XML exists before it is checked. The exit
                    // code is not read here; a missing Contents.XML is what counts as not found.
                    proc7z.WaitForExit();
                    proc7z.Dispose();
                    proc7z = null;

                    // Get the XMLfile
                    String sContentsFile = tempExtractionDir + "\\Contents.XML";
                    if (File.Exists(sContentsFile))
                    {
                        this._xmlContents = Renlenor.Packaging.XMLContents.DeSerialize(sContentsFile);
                        bFileExists = true;
                    }
                    // The directory is removed recursively, but ExtractDirectory still holds its
                    // now-deleted path.
                    Directory.Delete(tempExtractionDir, true);
                }
                if (bFileExists)
                {
                    returnVal = ((XMLDatabaseItem)this._xmlContents.Items[0]).UnlockKey;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return returnVal;
        }

        /// <summary>
        /// Finds the contents with the same three-step lookup as _getUnlockKey and stores the key
        /// in the first item. It always writes an unencrypted .xml beside the package. The data
        /// stream is rewritten only when it was the source.
        /// </summary>
        private void _insertUnlockKey(Guid ArchiveUnlockKey)
        {
            bool bFileExists = false;
            bool bWriteToXMLFile = false;
            bool bWriteToStream = false;
            String sXMLFilePath = this.VP0FileName.Substring(0, this.VP0FileName.LastIndexOf(".")) + ".xml";
            try
            {

                //Attempt 1, check vp0 alt data stream.
                this._xmlContents = this.ReadVP0FileProperties();
                if (this._xmlContents != null)
                {
                    bFileExists = true;
                    // The stream is read first by _getUnlockKey, so the key goes there too.
                    bWriteToStream = true;
                }

                //Attempt 2, check vp0.xml file.
                if ((!bFileExists) && (File.Exists(sXMLFilePath)))
                {
                    this._xmlContents = Renlenor.Packaging.XMLContents.DeSerialize(sXMLFilePath);
                    bFileExists = true;
                    bWriteToXMLFile = true; //Fileexists, but need to overwrite.
                }
                
                //Attempt 3, extract file from install pkg.
                if (!bFileExists)
                {
                    // Only this path clears earlier state. When the stream or .xml supplied the
                    // contents, the other fields keep their values.
                    this.Reset();
                    //Extraction of xmlcontents only needed, use temporary directory.
                    String tempExtractionDir = Path.GetTempFileName();
                    File.Delete(tempExtractionDir);
                    Directory.CreateDirectory(tempExtractionDir);
                    this.ExtractDirectory = tempExtractionDir + "\\";
                    // Here 7zr.exe is looked up in the AppDomain base directory, whereas
                    // _getUnlockKey and ReadVP0File use AppData.BaseFolder.
                    string AppDirectory7z = System.AppDomain.CurrentDomain.BaseDirectory;
                    Process proc7z = new Process();
                    proc7z.EnableRaisingEvents = false;
                    proc7z.StartInfo.FileName = AppDirectory7z + "7zr.exe";
                    proc7z.StartInfo.Arguments = "e -t7z \"" + VP0FileName + "\" -o" + "\"" + tempExtractionDir + "\"";
                    proc7z.StartInfo.CreateNoWindow = true;
                    proc7z.StartInfo.WorkingDirectory = tempExtractionDir;
                    proc7z.StartInfo.UseShellExecute = false;
                    proc7z.Start();
                    proc7z.WaitForExit();
                    proc7z.Dispose();
                    // Get the XMLfile
                    String sContentsFile = tempExtractionDir + "\\Contents.XML";
                    if (File.Exists(sContentsFile))
                    {
                        this._xmlContents = XMLContents.DeSerialize(sContentsFile);
                    }
                    else
                    {
                        // When the archive has no Contents.XML, an empty XMLContents is used, and
                        // the key is then set on its first item.
                        this._xmlContents = new XMLContents();
                    }
                    Directory.Delete(tempExtractionDir, true);
                }
                //SET UNLOCK GUID
                ((XMLDatabaseItem)this._xmlContents.Items[0]).UnlockKey = ArchiveUnlockKey;
                if (bWriteToXMLFile)
                {
                    // The .xml was the source here, so it is deleted before being written again.
                    File.Delete(sXMLFilePath);
                }
                // This runs in every path. After the call, "pkg.xml" exists next to "pkg.VP0" even
                // when the key came from the data stream.
                this._xmlContents.SerializeWithoutEncryption(sXMLFilePath);
                if (bWriteToStream)
                {
                    NTFSFile ntfs = new NTFSFile();
                    // The stream receives the whole contents serialized as XML, now holding the
                    // new key, so the next stream read returns it.
                    ntfs.AddXMLContentsStream(VP0FileName, XMLOperations.ToXml(this._xmlContents, typeof(XMLContents)));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Clears all per-package state. VP0FileName, GuiInstall, the executable type and the
        /// publish type keep their last values, so PublishType still reports the previous package
        /// after a reset.
        /// </summary>
        public void Reset()
        {
            this.AllowInstall = false;
            this._comment = null;
            this._currentItem = null;
            this._itemList = null;
            this._xmlContents = null;
            this.ExtractDirectory = null;
            this.InstallItemList = null;
            this._strPackageVersion = null;
        }
        /// <summary>
        /// True only when ItemList is non-null and holds at least one entry.
        /// </summary>
        private bool VerifyItemList()
        {
            try
            {
                bool bRC = false;
                if ((ItemList != null) && (this.ItemList.Count > 0))
                {
                    bRC = true;
                }
                return bRC;
            }
            catch (Exception)
            {
                throw;
            }
        }
        private bool Verify_XMLContents()
        {
            return (!(this._xmlContents == null));
        }
        /// <summary>
        /// Read the contents of the VP0 file.
        /// </summary>
        public void ReadXMLContents()
        {
            try
            {
                this._itemList = new ArrayList();
                foreach (XMLContentsItem xmlItem in this._xmlContents.Items)
                {
                    // Check to see if we've got a database item
                    if (xmlItem.GetType().Equals(typeof(XMLDatabaseItem)))
                    {
                        XMLDatabaseItem db = (XMLDatabaseItem)xmlItem;
                        // The package database type is converted to the application's type before
                        // the RenlenorDataBase is built from the full name.
                        RenlenorDataBase renlenorDataBase = new RenlenorDataBase(db.FullName, PackageFile.PackageDBTypeToRenlenorDBType(db.Type));
                        renlenorDataBase.RevisionNumber = db.RevisionNumber;
                        PackageItem item = new PackageDatabaseItem();
                        (item as PackageDatabaseItem).renlenorDataBase = renlenorDataBase;
                        item.Type = db.Type.ToString();
                        (item as PackageDatabaseItem).DisplayThisItem = !db.HiddenFromUser;
                        (item as PackageDatabaseItem).IncludeInOperation = true;
                        item.Checked = true;
                        (item as PackageDatabaseItem).BackupFileName = db.BackupFileName;
                        String dbName=""; //Bug11279
                        // dbName starts empty and the display name is whatever this call leaves in
                        // it. FileID and RevisionID are passed by ref in the same call.
                        GTSMO.DBName_Extract((item as PackageDatabaseItem).renlenorDataBase.Name, ref dbName, ref (item as PackageDatabaseItem).FileID, ref (item as PackageDatabaseItem).RevisionID); 
                        (item as PackageDatabaseItem).DisplayName = dbName;
                        (item as PackageDatabaseItem).SchemaVersion = db.SchemaVersion;
                        (item as PackageDatabaseItem).CreatedFromDBName = db.CreatedFromDBName;
                        (item as PackageDatabaseItem).CreatedFromDBRevisionNumber = db.CreatedFromDBRevisionNumber;
                        (item as PackageDatabaseItem).CreationDate = db.CreationDate;
                        (item as PackageDatabaseItem).ModifiedDate = db.ModifiedDate;
                        (item as PackageDatabaseItem).PublishDate = db.PublishDate;
                        (item as PackageDatabaseItem).UnlockKey = db.UnlockKey;
                        (item as PackageDatabaseItem).ClientName = db.ClientName;
                        (item as PackageDatabaseItem).DatabaseLanguage = db.DatabaseLanguage;
                        (item as PackageDatabaseItem).IsCheckout = db.IsCheckout;
                        (item as PackageDatabaseItem).HasCheckouts = db.HasCheckouts;
                        (item as PackageDatabaseItem).IsArchived = db.IsArchived;
                        (item as PackageDatabaseItem).CreatedFromDBPublishDate = db.CreatedFromDBPublishDate;
                        (item as PackageDatabaseItem).CreatedFromDBFileID = db.CreatedFromDBFileID;
                        (item as PackageDatabaseItem).CreatedFromDBRevisionID = db.CreatedFromDBRevisionID;
                        (item as PackageDatabaseItem).DatabaseVersion = db.DatabaseVersion;
                        this._itemList.Add(item);
                    }
                    else if (xmlItem.GetType().Equals(typeof(XMLFileItem)))
                    {
                        PackageFileItem item = new PackageFileItem();
                        // The package file name may carry a path. SetItemPresentInPackageState
                        // compares only its file-name part.
                        item.DisplayName = (xmlItem as XMLFileItem).FileName;
                        item.Type = (xmlItem as XMLFileItem).Type.ToString();
                        item.Checked = true;
                        this._itemList.Add(item);
                    }
                    else if (xmlItem.GetType().Equals(typeof(XMLCommentItem)))
                    {
                        // No list row is made for a comment. Its text is only exposed through
                        // Comment.
                        this._comment = ((XMLCommentItem)xmlItem).Text;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region members

        /// <summary>
        /// The current row, the parsed contents, and the rows shown and chosen for install. Reset
        /// clears all of these except _et, _pt and _bguiinstall.
        /// </summary>
        private PackageItem _currentItem;
        private XMLContents _xmlContents;
        private ArrayList _itemList;
        private ArrayList _installItemList;
        private string _comment;
        private VoyagerExeType _et;
        private bool _allowInstall;
        private String _sVP0File;
        private String _extractdir;
        /// <summary>
        /// Stays NotSet until _init reads a package. Reset does not change it.
        /// </summary>
        private PublishType _pt = PublishType.NotSet;
        private string _strPackageVersion;
        private bool _bguiinstall;
        #endregion

        #region properties
        #region PackageInfo
        public PackageItem CurrentItem
        {
            get { return this._currentItem; }
            set { this._currentItem = value; }
        }

        /// <summary>
        /// True for an interactive install. SetAllowInstall refuses CheckIn packages when it is
        /// set.
        /// </summary>
        public bool GuiInstall
        {
            get { return _bguiinstall; }
            set { _bguiinstall = value; }
        }

        /// <summary>
        /// Decided by SetAllowInstall during _init. The public setter can override the decision
        /// afterwards.
        /// </summary>
        public bool AllowInstall
        {
            get { return this._allowInstall; }
            set { this._allowInstall = value; }
        }
        public ArrayList ItemList
        {
            get { return this._itemList; }
            set { this._itemList = value; }
        }

        /// <summary>
        /// ReadyToInstall needs this list to be non-empty.
        /// </summary>
        public ArrayList InstallItemList
        {
            get { return this._installItemList; }
            set { this._installItemList = value; }
        }

        public XMLContents XMLContents { get { return this._xmlContents; } }
        public string Comment { get { return this._comment; } }
        public string VP0FileName { get { return _sVP0File; } set { _sVP0File = value; } }


        /// <summary>
        /// Evaluates the export type against the executable type.
        /// </summary>
        private bool SetAllowInstall()
        {
            try
            {
                if ((this.PublishType == PublishType.CheckIn) && this.GuiInstall)
                {   //Never allow Guis to _easily_ install checkin packages.
                    this.AllowInstall = false;
                }
                else
                {
                    switch (_et)
                    {
                        case VoyagerExeType.Arms_Length_Session_App:
                            this.AllowInstall = true;
                            break;
                        case VoyagerExeType.VoyagerQCUtility:
                            this.AllowInstall = true;
                            break;
                        case VoyagerExeType.GTEngagement:
                            this.AllowInstall = Allow_EngagementUserInstall();
                            break;
                        default:
                            this.AllowInstall = false;
                            break;
                    }
                }
                return this.AllowInstall;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Engagement User update function.  Returns true if they should be able to install.
        /// </summary>
        /// <returns></returns>
        private bool Allow_EngagementUserInstall()
        {
            try
            {
                bool bReturnVal = false;
                // An engagement user may install any package except a GTI install or a national
                // install.
                if ((this._pt != PublishType.GTI_Install) && (this._pt != PublishType.National_Install))
                {
                    bReturnVal = true;
                }

                return bReturnVal;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Saves the folder as the default for the next browse before reading. Returns true only
        /// when _init returned 0 and the package may be installed. A read that gives 0 but finds no
        /// contents leaves AllowInstall false, so it also returns false.
        /// </summary>
        public bool OpenExistingVPOFile(string sFilePath)
        {

            VP0FileName = sFilePath;
            DefaultVP0Folder = Path.GetDirectoryName(VP0FileName);

            ProgressBarEngine.BeginIndefinate(Translator.TranslateString("RETRIEVING_PACKAGE_INFO"));

            int iRC = _init();

            ProgressBarEngine.EndIndefinate();

            // The package is cleared, and false returned, when it may not be installed or could
            // not be read.
            if (!this._allowInstall || iRC == -1)
            {
                Reset();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true whenever _init returned 0, even when Reset then clears a package that may
        /// not be installed. A true result alone does not mean the package is installable;
        /// AllowInstall, false after Reset, tells that. A cancelled dialog returns false.
        /// </summary>
        public bool BrowseVp0File()
        {
            try
            {
                Boolean returnValue = false;
                int iRC = -1;
                FileDialog fileDialog = new OpenFileDialog();
                fileDialog.DefaultExt = "VP0";
                fileDialog.Title = Translator.TranslateString("BrowseForPackage");
                // Opens in the last browsed folder, or in the user's documents folder when none is
                // saved.
                fileDialog.InitialDirectory = this.DefaultVP0Folder;

                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;
                fileDialog.Filter = "Voyager Package|*.VP0";


                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    VP0FileName = fileDialog.FileName;
                    DefaultVP0Folder = Path.GetDirectoryName(VP0FileName);

                    ProgressBarEngine.BeginIndefinate(Translator.TranslateString("RETRIEVING_PACKAGE_INFO"));

                    iRC = _init();

                    ProgressBarEngine.EndIndefinate();

                    returnValue = (iRC == 0) ? true : false;
                    // Only a package opened here is cleared; a cancelled dialog keeps one loaded
                    // earlier.
                    if (!(this._allowInstall) || iRC == -1)
                    {
                        Reset();
                    }
                }
                return returnValue;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Backed by a user setting. The setter saves it straight away, so every successful open or
        /// browse persists the folder.
        /// </summary>
        public string DefaultVP0Folder
        {
            get
            {
                try
                {
                    return (string.IsNullOrEmpty(Renlenor.Packaging.Properties.Settings.Default.frmInstallPackage_Last_Folder_Browsed))
                    ? System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                    : Renlenor.Packaging.Properties.Settings.Default.frmInstallPackage_Last_Folder_Browsed;
                }
                catch (Exception)
                {

                    throw;
                }
            }
            set
            {
                try
                {
                    Renlenor.Packaging.Properties.Settings.Default.frmInstallPackage_Last_Folder_Browsed = value;
                    Renlenor.Packaging.Properties.Settings.Default.Save();
                }
                catch (Exception)
                {
                    throw;
                }
            }

        }

        /// <summary>
        /// Returns null unless the file exists, the path is rooted and not starting with a
        /// backslash, and its drive is NTFS. For example, "C:\pkgs\a.VP0" on an NTFS drive is read
        /// from its stream, while "\\server\share\a.VP0" is rooted but starts with a backslash, so
        /// it gives null.
        /// </summary>
        public XMLContents ReadVP0FileProperties()
        {
            XMLContents returnContents = null;
            if (File.Exists(VP0FileName))
            {
                if (Path.IsPathRooted(VP0FileName) && !VP0FileName.StartsWith("\\"))
                {   //ALT DATA STREAM CHECK.
                    DriveInfo di = new DriveInfo(Path.GetPathRoot(VP0FileName));
                    if (di != null && di.DriveFormat.Equals("NTFS") && (!(string.IsNullOrEmpty(VP0FileName))))
                    {
                        NTFSFile ntfs = new NTFSFile();
                        returnContents = ntfs.GetXMLContentsFromStream(VP0FileName);
                    }
                }
             
            }
            return returnContents;
        }
        /// <summary>
        /// Returns 0 when the contents came from the data stream, when extraction exited with 0, or
        /// when VP0FileName is empty. Returns -1 when extraction fails or anything throws.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        public int ReadVP0File()
        {
            
            int iValue = -1;
            try
            {
                string AppDirectory7z = AppData.BaseFolder;
                string Contents7zr = AppDirectory7z + "7zr.exe";

                this._xmlContents = this.ReadVP0FileProperties();
                
                String tempExtractionDir = Path.GetTempFileName();
                File.Delete(tempExtractionDir);
                Directory.CreateDirectory(tempExtractionDir);
                // A new temp directory is made and recorded on every call. When the stream
                // supplies the contents nothing is extracted, so the directory stays empty.
                this.ExtractDirectory = tempExtractionDir + "\\";
                    

                //Don't extract if NTFS datastream gave us this._xmlContents!
                if ((this._xmlContents == null) && (!String.IsNullOrEmpty(VP0FileName)))
                {
                    //refresh to temp extraction directory and get xmlcontents the manual way.
                    Process proc7z = new Process();
                    proc7z.EnableRaisingEvents = false;
                    proc7z.StartInfo.FileName = Contents7zr;
                    proc7z.StartInfo.Arguments = "e -t7z \"" + VP0FileName + "\" -o" + "\"" + tempExtractionDir + "\"";
                    proc7z.StartInfo.CreateNoWindow = true;
                    proc7z.StartInfo.WorkingDirectory = tempExtractionDir;
                    proc7z.StartInfo.UseShellExecute = false;
                    proc7z.Start();
                    proc7z.WaitForExit();
                    // A non-zero 7-Zip exit code leaves iValue at -1 and goes on to validation
                    // logging.
                    int iRetVal = proc7z.ExitCode;
                    if (iRetVal == 0)
                    {
                        // Get the XMLfile
                        String sContentsFile = tempExtractionDir + "\\Contents.XML";
                        // The extracted files stay in ExtractDirectory, where
                        // SetItemPresentInPackageState later looks for them.
                        this._xmlContents = Renlenor.Packaging.XMLContents.DeSerialize(sContentsFile);

                        //Here is where we write the VP0 out.
                        if (File.Exists(VP0FileName))
                        {
                            if (Path.IsPathRooted(VP0FileName) && !VP0FileName.StartsWith("\\"))
                            {   //ALT DATA STREAM CHECK.

                                DriveInfo di = new DriveInfo(Path.GetPathRoot(VP0FileName));
                                if (di != null && di.DriveFormat.Equals("NTFS") && (this._xmlContents != null))
                                {
                                    // Caches the contents in the package's data stream, so the
                                    // next ReadVP0FileProperties returns them without running
                                    // 7-Zip.
                                    String xmlAltDataStream = XMLOperations.ToXml(this.XMLContents, typeof(XMLContents));
                                    NTFSFile ntfs = new NTFSFile();
                                    ntfs.AddXMLContentsStream(VP0FileName, xmlAltDataStream);
                                }
                            }
                        }
                        iValue = 0;
                    }
                    else
                    {
                        //Log how we failed validation.
                        Voyager7z vger7z = new Voyager7z();
                        // Validation only explains the failure in the log. The method still
                        // returns -1 whatever it finds.
                        bool bIsGoodPkg = vger7z.ValidatePackage(Contents7zr, VP0FileName);
                        if (!bIsGoodPkg)
                        {
                            Log.Error(vger7z.ToString());
                        }
                    }
                }
                else
                {
                    iValue = 0;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing Contents.XML after a 0 exit code, ends here
                // with the -1 result.
                Log.Error(ex.ToString());
            }
            return iValue;
        }

        /// <summary>
        /// Directory where the VP0 file was extracted.
        /// </summary>
        public string ExtractDirectory
        {
            get { return this._extractdir; }
            set { this._extractdir = value; }
        }


        /// <summary>
        /// Needs AllowInstall and a non-empty InstallItemList. For a silent install, InstallAllPrep
        /// makes that list the whole ItemList.
        /// </summary>
        public bool ReadyToInstall()
        {
            try
            {
                bool bReady = false;
                if ((this.InstallItemList != null) && (this.AllowInstall))
                {
                    bReady = (this.InstallItemList.Count > 0) ? true : false;
                }
                return bReady;
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Taken from the contents during _init and kept through Reset.
        /// </summary>
        public PublishType PublishType
        {
            get { return this._pt; }
        }
        /// <summary>
        /// Version of package info by the contents.XML file, if not extant then get the package version which
        /// should insure a non-null return.
        /// </summary>
        public string PackageVersion
        {
            get { return this._strPackageVersion; }
        }
        
        /// <summary>
        /// Iterate through all files (db backups .VMD, files (File Shortcuts not permitted in V800 package info) in the extracted contents of the VP0 file.  Set the
        /// 'PackageItemPresentInPackage' bool flag for each iteration.
        /// </summary>
        public void SetItemPresentInPackageState()
        {
            try
            {
                bool bIsFound = true;
                string[] files = Directory.GetFiles(this.ExtractDirectory);
                // Files are joined with commas, so one Contains test checks all paths at once.
                String filesConcatStr = String.Join(",",files); //This provides a big searchable token for string matching
                foreach (PackageItem packageItem in this._itemList)
                {   //Database Backup Files (.VMD)
                    // Each item starts as found. An item that is neither a database nor a file
                    // entry is therefore always marked present.
                    bIsFound = true;
                    if ((packageItem.GetType().Equals(typeof(PackageDatabaseItem))) && !(filesConcatStr.Contains((packageItem as PackageDatabaseItem).BackupFileName)))
                    {
                        bIsFound = false;
                    }
                    //BT-9108 v8001 Packaging no longer includes shortcuts
                    if ((packageItem.GetType().Equals(typeof(PackageFileItem)) && (!(filesConcatStr.Contains(Path.GetFileName((packageItem as PackageFileItem).DisplayName))))))
                    {
                        // Only the file-name part is compared, so entries from different folders
                        // with the same name match the same extracted file.
                        bIsFound = false;
                    }
                    if (bIsFound)
                    {
                        packageItem.ItemPresentInPackage = true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region PackageFile
        #endregion

        #endregion
    }
}
