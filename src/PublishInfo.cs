/*
 * Gathers and checks what goes into one package built around a selected database: the publish
 * type, the candidate database items, the database and file lists to publish, a comment and the
 * output .VP0 path. The constructor loads every existing database and adds hidden entries for
 * translation databases found on the server. It wraps each entry in a PackageDatabaseItem, looks
 * for a matching translation .mpr file, then either picks a publish type from the exe type or
 * applies the one given. Each assignment to PublishType reruns the per-type list filling and
 * rebuilds the default .VP0 path, so lists and path follow the type. The IsValid methods check the
 * user's lists before SetPackageContents stores them, and the last .VP0 folder is kept in
 * application settings shared by every instance.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Renlenor;
using Renlenor.Packaging;
using DataAccessLayer;
using DB_Translation;
using System.Collections.Generic;
using System.IO;
namespace Renlenor.Packaging
{
    public class PublishInfo
    {
        /// <summary>
        /// Starts as NotSet and is overwritten by the constructor; writes through the PublishType
        /// property also refill the lists and the .VP0 path, direct writes to the field do not.
        /// </summary>
        private PublishType _pt = PublishType.NotSet;
        /// <summary>
        /// The database the package is built around; it is read without null checks in most
        /// methods, and construction already reads its Name, so a null database makes the
        /// constructor throw.
        /// </summary>
        private RenlenorDataBase _selectedDb;
        /// <summary>
        /// Only stored and returned by the CompressionRate property; nothing here reads it to
        /// change behaviour.
        /// </summary>
        private CompressionRate _crCompressionRate = CompressionRate.NormalCompression;
        /// <summary>
        /// One PackageDatabaseItem per entry of _alRenlenorDataBases, rebuilt by
        /// InitializeDatabaseOptionList; the FillDBList methods set its DisplayThisItem and
        /// IncludeInOperation flags for the current publish type.
        /// </summary>
        private ArrayList _alDatabaseItems;
        /// <summary>
        /// Every existing database plus the hidden translation and installer entries that
        /// InitializeTranslationDatabase appends.
        /// </summary>
        private ArrayList _alRenlenorDataBases;
        /// <summary>
        /// Databases that will be published; some FillDBList methods clear and refill it,
        /// SetPackageContents replaces it with the caller's own list, and the Prepare_CommandLine
        /// methods make it the same ArrayList instance as _alDatabaseItems.
        /// </summary>
        private ArrayList _alDBPublishList;
        private string _sPublishComment;
        /// <summary>
        /// Extra files exposed through OtherFiles; Prepare_CommandLine_NationalInstall appends the
        /// .mpr item here.
        /// </summary>
        private ArrayList _alIncludeFiles;
        /// <summary>
        /// Files that will be published; FillFileList_NationalInstall clears and refills it,
        /// SetPackageContents replaces it.
        /// </summary>
        private ArrayList _alFilePublishList;
        /// <summary>
        /// Folder holding translation .mpr files; it ends with a backslash so
        /// GenerateTranslationDatabaseMprName can append a file name directly.
        /// </summary>
        private string _sTransDBMprPath = Paths.ApplicationPath() + "\\Translation\\Translations\\";
        /// <summary>
        /// Exe type that decides the default publish type and which Allow_Create and
        /// ManageInstallOption answers are true.
        /// </summary>
        private Renlenor.ApplicationData.VoyagerExeType _et;
        private bool _bCommandlinePublish = true;
        /// <summary>
        /// Full path of the output package; set once in InitializeVP0File and afterwards replaced
        /// only by SetVP0Filename when the new path passes IsVP0Valid.
        /// </summary>
        private string _sVP0File = null;
        /// <summary>
        /// Full path of the translation .mpr file, null until GenerateTranslationDatabaseMprName
        /// finds one on disk or BrowseMprFile picks one.
        /// </summary>
        private string _sTranslationDatabaseMprFile = null;

        /// <summary>
        /// Picks the publish type one level below the exe type: GTI gives National_Install,
        /// National gives Engagement_Install, User gives Engagement_Support; any other exe type
        /// leaves _pt unchanged.
        /// </summary>
        private void SetDefaultPackageType()
        {
            // The catch blocks in this class only rethrow with a bare throw, which keeps the
            // original stack trace, so every exception reaches the caller unchanged.
            try
            {
                switch (_et)
                {
                    case Renlenor.ApplicationData.VoyagerExeType.GTI:
                        PublishType = PublishType.National_Install;
                        break;
                    case Renlenor.ApplicationData.VoyagerExeType.National:
                        PublishType = PublishType.Engagement_Install;
                        break;
                    case Renlenor.ApplicationData.VoyagerExeType.User:
                        PublishType = PublishType.Engagement_Support;
                        break;
                }
                // Assigning PublishType above already ran OnPackageTypeChanged, so for the three
                // mapped exe types the refresh runs twice; for other exe types this is the only
                // refresh.
                OnPackageTypeChanged();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Discards whatever type is set and goes back to the default derived from the exe type,
        /// refilling the lists and the .VP0 path.
        /// </summary>
        private void ResetPackageType()
        {
            try
            {
                SetDefaultPackageType();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Setter and getter functions
        /// </summary>
        #region public setters and getters
        public CompressionRate CompressionRate
        {
            get { return _crCompressionRate; }
            // Only stores the value; unlike PublishType it triggers no refresh of lists or path.
            set
            {
                try
                {
                    _crCompressionRate = value;
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
        }

        public PublishType PublishType
        {
            get { return _pt; }
            // Every assignment, even of the same value, refills the database and file lists and
            // replaces the .VP0 path with a fresh default, overwriting a path the user chose
            // earlier when the new default is valid.
            set
            {
                try
                {
                    _pt = value;
                    OnPackageTypeChanged();
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Lists are filled first, then the default path is built, because the path name carries
        /// the type abbreviation; SetVP0Filename ignores a null or invalid default, so the previous
        /// path then stays.
        /// </summary>
        private void OnPackageTypeChanged()
        {
            try
            {
                SetDatabaseList();
                SetVP0Filename(GenerateDefaultVP0File(this.SelectedDatabase, this.PublishType));
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// True only when the selected database is of type Master; the exe type plays no part here.
        /// </summary>
        public bool Allow_Create_GTIInstall()
        {
            try
            {
                bool allow = false;

                if (this.SelectedDatabaseType == V6DataManager.DataBaseType.Master)
                {
                    allow = true;
                }

                return (allow);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Needs a Master selection and a translation database for it on the server; the existence
        /// check can open and close a connection of its own.
        /// </summary>
        public bool Allow_Create_NationalInstall()
        {
            try
            {
                bool allow = false;

                // The && stops before the server check when the selection is not Master, so no
                // connection is opened in that case.
                if (this.SelectedDatabaseType == V6DataManager.DataBaseType.Master
                  && DoesGTITranslationDatabaseExist())
                {
                    allow = true;
                }
                return (allow);
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Any exe type other than User may create an engagement install, but only from a
        /// NationalMasterProduction or NationalOfficeMaster selection.
        /// </summary>
        public bool Allow_Create_EngagementInstall()
        {
            try
            {
                bool allow = false;

                if (this._et != Renlenor.ApplicationData.VoyagerExeType.User)
                {
                    if (this.SelectedDatabaseType == V6DataManager.DataBaseType.NationalMasterProduction
                        || this.SelectedDatabaseType == V6DataManager.DataBaseType.NationalOfficeMaster)
                    {
                        allow = true;
                    }
                }

                return allow;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// GTI and National exe types always may; a User exe only when the selected database is an
        /// Engagement; any other exe type gets false.
        /// </summary>
        public bool Allow_Create_Custom()
        {
            try
            {
                bool allow = false;

                switch (this._et)
                {
                    case Renlenor.ApplicationData.VoyagerExeType.GTI:
                        allow = true;
                        break;
                    case Renlenor.ApplicationData.VoyagerExeType.National:
                        allow = true;
                        break;
                    case Renlenor.ApplicationData.VoyagerExeType.User:
                        if (this.SelectedDatabase.DBType == V6DataManager.DataBaseType.Engagement)
                        {
                            allow = true;
                        }
                        break;
                }

                return allow;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Check in package is valid only when ALL following conditions are true
        ///     1. selectd db is of type engagement    and   
        ///     2. selected db is a checkout and has no checkouts made from it
        /// </summary>
        /// <returns></returns>
        public bool Allow_Create_Checkin()
        {
            bool allow = false;

            // Both server checks run by database name whether or not the selection is an
            // Engagement, because all three values are computed before they are combined.
            bool isCheckout = Renlenor.GTVB.GTSQLSMO.CheckInOutSMO.IsFileACheckout(this.SelectedDatabase.Name);
            // No checkouts may have been taken from the selected database.
            bool hasNoCheckouts = !Renlenor.GTVB.GTSQLSMO.CheckInOutSMO.DoesFileHaveCheckouts(this.SelectedDatabase.Name);
            bool isEng = this.SelectedDatabase.DBType == V6DataManager.DataBaseType.Engagement;

            allow = (isCheckout && hasNoCheckouts && isEng);
            return allow;
        }
        /// <summary>
        /// Sets the package contents given the user's input
        /// </summary>
        /// <param name="aldbs">databases</param>
        /// <param name="alfiles">files</param>
        /// <param name="comment">comment</param>
        /// <param name="vp0filename">vp0 file name</param>
        /// <returns>true if package contents are valid, otherwise false</returns>
        public bool IsPackageValid(ArrayList aldbs, ArrayList alfiles, string comment, string vp0filename)
        {
            // Routes to a validator by publish group: install types, support types, and a custom
            // group that also covers archives, check-out and check-in; NotSet or any unlisted type
            // is invalid.
            try
            {
                bool bisvalid = false;

                switch (this.PublishType)
                {
                    case PublishType.GTI_Install:
                    case PublishType.National_Install:
                    case PublishType.Engagement_Install:
                        bisvalid = IsValid_Install_Package(aldbs, alfiles, comment);
                        break;
                    case PublishType.Engagement_Support:
                    case PublishType.GTI_Support:
                    case PublishType.National_Support:
                        bisvalid = IsValid_Support_Package(aldbs, alfiles, comment);
                        break;
                    case PublishType.Guest_Archive:
                    case PublishType.Archive:
                    case PublishType.CheckOut:
                    case PublishType.CheckIn:
                    case PublishType.GTI_Custom:
                    case PublishType.National_Custom:
                    case PublishType.Engagement_Custom:
                        bisvalid = IsValid_Custom_Package(aldbs, alfiles, comment);
                        break;
                    default:
                        bisvalid = false;
                        break;
                }

                // The && means the .VP0 path is checked only when the contents passed; it must
                // have an existing folder and a .vp0 extension, so a good package with a path in a
                // missing folder is still rejected.
                bisvalid = (bisvalid && IsVP0Valid(vp0filename));

                return (bisvalid);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Routes once more on the type; called with any non-install type, none of the branches
        /// match and the result is false.
        /// </summary>
        public bool IsValid_Install_Package(ArrayList aldbs, ArrayList alfiles, string comment)
        {
            try
            {
                bool isvalid = false;

                if (this.PublishType == PublishType.GTI_Install)
                {
                    isvalid = IsValid_GTIInstall_Package(aldbs, alfiles, comment);
                }
                else if (this.PublishType == PublishType.National_Install)
                {
                    isvalid = IsValid_NationalInstall_Package(aldbs, alfiles, comment);
                }
                else if (this.PublishType == PublishType.Engagement_Install)
                {
                    isvalid = IsValid_EngagementInstall_Package(aldbs, alfiles, comment);
                }


                return isvalid;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public bool IsValid_GTIInstall_Package(ArrayList aldbs, ArrayList alfiles, string comment)
        {
            try
            {
                bool isvalid = false;

                bool isDbValid = false;
                // Needs exactly one database and it must be GTIMaster; a second database of any
                // type makes the package invalid, while the file list is not looked at.
                if (aldbs.Count == 1 && ((PackageDatabaseItem)aldbs[0]).Type == DBType.GTIMaster)
                {
                    isDbValid = true;
                }

                // A null or empty comment fails; any other text, even a single space, passes.
                bool isValidComment = !string.IsNullOrEmpty(comment);

                isvalid = (isDbValid && isValidComment);


                return isvalid;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public bool IsValid_NationalInstall_Package(ArrayList aldbs, ArrayList alfiles, string comment)
        {
            try
            {

                bool isvalid = false;

                bool isDbvalid = false;

                // Passes when any listed item is GTIMaster and has the selected database's name;
                // other items may sit beside it, so a list of the master plus its translation
                // database is valid.
                foreach (PackageDatabaseItem db in aldbs)
                {
                    if (db.renlenorDataBase.Name.Equals(_selectedDb.Name) && db.Type == DBType.GTIMaster)
                    {
                        isDbvalid = true;

                    }
                }

                // An empty comment fails; only the length is tested.
                bool isvalidcomment = (comment.Length > 0) ? true : false;

                isvalid = isDbvalid && isvalidcomment;


                return isvalid;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public bool IsValid_EngagementInstall_Package(ArrayList aldbs, ArrayList alfiles, string comment)
        {
            try
            {
                bool isvalid = false;

                // Exactly one database, of either national type; for example one
                // NationalOfficeMaster item passes, while that item plus a file still passes
                // because files are ignored, and two national items fail.
                bool isdbvalid = ((aldbs.Count == 1 && (((PackageDatabaseItem)aldbs[0]).Type == DBType.NationalMasterProduction
                                                        || ((PackageDatabaseItem)aldbs[0]).Type == DBType.NationalOfficeMaster))
                                                        ? true : false);

                bool isvalidcomment = (comment.Length > 0 ? true : false);

                isvalid = (isdbvalid && isvalidcomment);

                return isvalid;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public bool IsValid_Support_Package(ArrayList aldbs, ArrayList alfiles, string comment)
        {
            try
            {
                bool isvalid = false;

                // At least one database or one file: no databases and one file with comment "x"
                // passes, while both lists empty fails whatever the comment.
                bool isDBValid = ((aldbs.Count > 0 || alfiles.Count > 0) ? true : false);
                bool isValidComment = (comment.Length > 0 ? true : false);

                isvalid = (isDBValid && isValidComment);

                return isvalid;
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public bool IsValid_Custom_Package(ArrayList aldbs, ArrayList alfiles, string comment)
        {
            try
            {
                bool isvalid = false;

                // Same rule as support packages: for example zero databases, two files and a
                // comment pass; zero of both fail.
                bool isDbvalid = (aldbs.Count > 0) ? true : false;
                bool isFileValid = (alfiles.Count > 0) ? true : false;
                bool isvalidcomment = (comment.Length > 0) ? true : false;

                isvalid = (isDbvalid || isFileValid) && isvalidcomment;

                return isvalid;
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Set the att. which has the databases to be published
        /// </summary>
        /// <param name="aldbs"></param>
        public void SetPackageContents(ArrayList aldbs, ArrayList alfiles, string comment, string vp0filename, bool ispackagevalid)
        {
            // Order of storage: databases, files, .VP0 path, comment; with ispackagevalid false
            // the lists become new empty lists and the comment null, yet a valid path is still
            // taken.
            try
            {
                SetPublishList_Databases(aldbs, ispackagevalid);
                SetPublishList_Files(alfiles, ispackagevalid);
                SetVP0Filename(vp0filename);
                SetPublishList_Comment(comment, ispackagevalid);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void SetPublishList_Databases(ArrayList aldbs, bool ispackagevalid)
        {
            try
            {
                if (ispackagevalid)
                {
                    // Keeps the caller's ArrayList itself, so later changes the caller makes to
                    // that list show up in DatabaseList.
                    _alDBPublishList = aldbs;
                }
                else
                {
                    _alDBPublishList = new ArrayList();
                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        private void SetPublishList_Files(ArrayList alFiles, bool ispackagevalid)
        {
            try
            {
                if (ispackagevalid)
                {
                    // Keeps the caller's ArrayList itself, as with the database list.
                    _alFilePublishList = alFiles;
                }
                else
                {
                    _alFilePublishList = new ArrayList();
                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        private void SetPublishList_Comment(string scomment, bool ispackagevalid)
        {
            try
            {
                if (ispackagevalid)
                {
                    _sPublishComment = scomment;
                }
                else
                {
                    // Null rather than empty text, so ActualTOC then prints nothing after the
                    // comment label.
                    _sPublishComment = null;
                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Master selection with a GTI exe, or a national selection with a National or GTI exe,
        /// gives true; for example a NationalOfficeMaster under a User exe gives false.
        /// </summary>
        public bool ManageInstallOption()
        {
            try
            {
                bool bresult = false;

                if (_selectedDb.DBType == V6DataManager.DataBaseType.Master)
                {
                    if (_et == Renlenor.ApplicationData.VoyagerExeType.GTI)
                    {
                        bresult = true;
                    }
                }

                if (_selectedDb.DBType == V6DataManager.DataBaseType.NationalMasterProduction ||
                    _selectedDb.DBType == V6DataManager.DataBaseType.NationalOfficeMaster)
                {
                    if (_et == Renlenor.ApplicationData.VoyagerExeType.National ||
                        _et == Renlenor.ApplicationData.VoyagerExeType.GTI)
                    {
                        bresult = true;
                    }
                }

                return bresult;
            }
            catch (System.Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Support packages are offered in every state.
        /// </summary>
        public bool ManageSupportOption()
        {
            return true;
        }

        /// <summary>
        /// Custom packages are offered in every state; Allow_Create_Custom holds the finer rule.
        /// </summary>
        public bool ManageCustomOption()
        {
            return true;
        }

        #endregion
        #region private methods for initializations

        public PublishInfo(RenlenorDataBase db, Renlenor.ApplicationData.VoyagerExeType et,
                                    PublishType pt, string sComment)
        {
            try
            {
                // Fields are set before _init because it reads _selectedDb, _et and _pt and adds
                // to the lists created here; the type is written to the field so no refresh runs
                // before the lists are loaded.
                _pt = pt;
                _alDatabaseItems = new ArrayList();
                _alRenlenorDataBases = new ArrayList();
                _alDBPublishList = new ArrayList();
                _alIncludeFiles = new ArrayList();
                _alFilePublishList = new ArrayList();
                _sPublishComment = sComment;
                _selectedDb = db;
                _et = et;
                _init();

            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public PublishInfo(RenlenorDataBase db,
                           Renlenor.ApplicationData.VoyagerExeType et)
            : this(db, et, PublishType.NotSet) { }

        public PublishInfo(RenlenorDataBase db, Renlenor.ApplicationData.VoyagerExeType et, PublishType pt)
            : this(db, et, pt, null) { }

        /// <summary>
        /// Order matters: all databases are loaded, the path is set, the item list is built so the
        /// translation scan can walk it, the mpr name is looked for, and only then is the type
        /// applied so the National_Install file list can use that name.
        /// </summary>
        private void _init()
        {
            try
            {
                // Replaces the empty list made in the constructor with every existing database.
                _alRenlenorDataBases = DatabaseOps.InitializeAllExistingRenlenorDatabaseList();

                // Runs while _pt may still be NotSet, so this first name has no type part; the
                // type refresh below rebuilds it.
                InitializeVP0File();
                InitializeDatabaseOptionList();
                InitializeTranslationDatabase();
                GenerateTranslationDatabaseMprName();

                if (this._pt == PublishType.NotSet)
                {
                    SetDefaultPackageType();
                }
                else
                {
                    // An explicit type with no comment gets one made from the type name, for
                    // example CheckIn gives "Commandline CheckIn".
                    this.Comment = string.IsNullOrEmpty(this.Comment) ? "Commandline " + this._pt.ToString() : this.Comment;
                    OnPackageTypeChanged();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// For each master, national or engagement item, looks for a database named prefix plus its
        /// name on the server and, when found, appends a hidden entry for it; then does the same
        /// for the installer database of this application version.
        /// </summary>
        private void InitializeTranslationDatabase()
        {
            try
            {
                string stranslationdb;
                bool existsAlready;
                foreach (PackageDatabaseItem pdb in _alDatabaseItems)
                {
                    if (pdb.Type == DBType.GTIMaster
                        || pdb.Type == DBType.NationalMasterProduction
                        || pdb.Type == DBType.NationalOfficeMaster
                        || pdb.Type == DBType.Engagement)
                    {
                        // The name is TranslationDBPrefix followed by the full database name; a
                        // null database gives null.
                        stranslationdb = GetTranslationDatabaseName(pdb.renlenorDataBase);

                        existsAlready = DoesTranslationDatabaseExist(stranslationdb);
                        if (existsAlready)
                        {
                            // The hidden entry copies the source's revision, which
                            // IsValid_MprFile_ForNationalInstall later looks for as "Rev_n" inside
                            // the .mpr path.
                            GenerateTranslationRenlenorDatabase(pdb.renlenorDataBase, stranslationdb);
                        }
                    }
                }

                //VoyagerInstaller Database
                string installerdb = "TranslationVoyagerInstallerDatabaseV"
                                     + Renlenor.ApplicationData.AppData.VersionString;

                // Each check may open and close a server connection when none is open.
                bool installerdbexists = DoesTranslationDatabaseExist(installerdb);

                if (installerdbexists)
                {
                    //add voyager installer renlenordatabase
                    RenlenorDataBase cd = new RenlenorDataBase(installerdb, V6DataManager.DataBaseType.DBType);

                    cd.Name = installerdb;
                    // The installer entry always gets revision 1.
                    cd.RevisionNumber = 1;
                    cd.Hidden = true;

                    _alRenlenorDataBases.Add(cd);
                }

                //The following line is important. It updates the option list with translation database and installer database for display purposes
                InitializeDatabaseOptionList();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void Prepare_CommandLine_GTIInstall()
        {
            try
            {
                // The publish list becomes the same instance as the item list, so clearing one
                // later clears the other.
                _alDBPublishList = _alDatabaseItems;
                _sPublishComment = "Commandline GTI Install";

            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void Prepare_CommandLine_NationalInstall()
        {
            try
            {
                _alDBPublishList = _alDatabaseItems;
                _sPublishComment = "Commandline National Install";

                // The .mpr item is added only when its path names a translation item of the
                // publish list together with that item's revision.
                if (IsValid_MprFile_ForNationalInstall())
                {
                    // This item gets only a display name; FillFileList_NationalInstall also sets
                    // FileType to "Mpr".
                    PackageFileItem pfi = new PackageFileItem();
                    pfi.DisplayName = TranslationDatabaseMprName;
                    // Appends on each call, and the file publish list then shares the include
                    // list's instance.
                    _alIncludeFiles.Add(pfi);
                    _alFilePublishList = _alIncludeFiles;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void Prepare_CommandLine_EngagementInstall()
        {
            try
            {
                _alDBPublishList = _alDatabaseItems;
                _sPublishComment = "Commandline Engagement Install";

            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void InitializeVP0File()
        {
            try
            {
                // With no saved folder the default path comes from GenerateDefaultVP0File, which
                // falls back to the Documents folder or yields null.
                if (string.IsNullOrEmpty(PublishInfo.VP0Folder))
                {
                    _sVP0File = PublishInfo.GenerateDefaultVP0File(this._selectedDb, this.PublishType);
                }
                else
                {
                    // A saved folder is joined with exactly one backslash, for example "C:\Out"
                    // and "C:\Out\" both give "C:\Out\name.VP0"; the folder's existence is not
                    // checked here.
                    if (PublishInfo.VP0Folder.EndsWith("\\"))
                    {
                        _sVP0File = PublishInfo.VP0Folder + PublishInfo.GenerateDefaultVP0Filename(this._selectedDb, this.PublishType);
                    }
                    else
                    {
                        _sVP0File = PublishInfo.VP0Folder + "\\" + PublishInfo.GenerateDefaultVP0Filename(this._selectedDb, this.PublishType);
                    }
                }


            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private string GetTranslationDatabaseName(RenlenorDataBase db)
        {
            try
            {
                string s = null;
                if (db != null)
                {
                    // No separator is added, so the translation name is the prefix directly
                    // followed by the database name.
                    s = VoyagerTranslationDatabase.TranslationDBPrefix + db.Name;
                }
                return s;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        private void GenerateTranslationRenlenorDatabase(RenlenorDataBase db, String sTranslationDatabase)
        {

            try
            {
                // The entry is typed DBType and hidden; InitializeDatabaseOptionList turns it into
                // a Translation item only when its name starts with the prefix.
                RenlenorDataBase cd = new RenlenorDataBase(sTranslationDatabase, V6DataManager.DataBaseType.DBType);
                cd.Name = sTranslationDatabase;
                cd.RevisionNumber = db.RevisionNumber;
                cd.Hidden = true;

                _alRenlenorDataBases.Add(cd);
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        private void InitializeDatabaseOptionList()
        {
            try
            {
                // Rebuilds from scratch, so any display or include flags on earlier items are lost
                // until a FillDBList method runs again.
                _alDatabaseItems = new ArrayList();

                foreach (RenlenorDataBase db in this._alRenlenorDataBases)
                {
                    string sFamilyName = null;
                    Guid sguidFileID = Guid.Empty;
                    Guid sguidRevisionID = Guid.Empty;
                    // The family name becomes the display name, and the file and revision GUIDs
                    // later let GetDescendantDBNames match children to their parent.
                    Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Extract(db.Name, ref sFamilyName, ref sguidFileID, ref sguidRevisionID);


                    DBType sDBType = DBType.NotSet;

                    // Maps data-layer types to package types; a DBType entry without the
                    // translation prefix, and every other type, stays NotSet.
                    switch ((int)db.DBType)
                    {
                        case ((int)V6DataManager.DataBaseType.Master):
                            sDBType = DBType.GTIMaster;
                            break;
                        case ((int)V6DataManager.DataBaseType.NationalMasterProduction):
                            sDBType = DBType.NationalMasterProduction;
                            break;
                        case ((int)V6DataManager.DataBaseType.NationalOfficeMaster):
                            sDBType = DBType.NationalOfficeMaster;
                            break;
                        case ((int)V6DataManager.DataBaseType.Engagement):
                            sDBType = DBType.Engagement;
                            break;
                        case ((int)V6DataManager.DataBaseType.DBType):
                            if (db.Name.StartsWith(VoyagerTranslationDatabase.TranslationDBPrefix))
                            {
                                sDBType = DBType.Translation;
                            }
                            break;

                    }


                    PackageDatabaseItem pbi = new PackageDatabaseItem();
                    // New items start hidden and excluded; the FillDBList method for the current
                    // type decides both flags.
                    pbi.IncludeInOperation = false;
                    pbi.DisplayName = sFamilyName;
                    pbi.Type = sDBType;
                    pbi.DisplayThisItem = false;
                    pbi.PublishDate = db.PublicationTime;
                    pbi.CreatedFromDBName = db.CreatedFromDBName;
                    pbi.CreatedFromDBRevisionNumber = db.CreatedFromDBRevisionNumber;
                    pbi.CreationDate = db.CreationTime;
                    pbi.ModifiedDate = db.ModifiedTime;
                    pbi.renlenorDataBase = db;
                    pbi.FileID = sguidFileID;
                    pbi.RevisionID = sguidRevisionID;

                    if (!_alDatabaseItems.Contains(pbi))
                    {
                        _alDatabaseItems.Add(pbi);
                    }


                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public string VP0FileName
        {
            // Read-only; the path changes only through SetVP0Filename, BrowseVp0File or a change
            // of publish type.
            get { return _sVP0File; }
        }

        public void SetVP0Filename(string value)
        {
            try
            {
                // Null, empty or invalid paths are ignored without an error, leaving the old path
                // in place.
                if (!string.IsNullOrEmpty(value)
                &&
                IsVP0Valid(value))
                {
                    _sVP0File = value;
                    // The accepted folder is written to settings and saved at once, so later
                    // defaults and dialogs start there.
                    PublishInfo.VP0Folder = System.IO.Path.GetDirectoryName(_sVP0File);
                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        private bool IsVP0Valid(string vp0file)
        {
            try
            {
                bool isvalidfilename = false;
                bool isvaliddirectory = false;

                // The helper checks keep Path methods from throwing on bad input; a part that
                // would throw stays invalid.
                if (!Paths.Path_GetDirectoryName_WillThrowException(vp0file))
                {
                    isvaliddirectory = IsVP0DirectoryValid(System.IO.Path.GetDirectoryName(vp0file));
                }

                if (!Paths.Path_GetFileName_WillThrowException(vp0file))
                {
                    isvalidfilename = IsVP0FileNameValid(System.IO.Path.GetFileName(vp0file));
                }
                // Both parts must pass: "C:\Out\pkg.VP0" with an existing C:\Out is valid,
                // "C:\Out\pkg.zip" or a missing C:\Out is not.
                return (isvalidfilename && isvaliddirectory);
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        private static bool IsVP0DirectoryValid(string vp0dir)
        {
            try
            {
                bool isvalid = false;
                // Directory.Exists returns false for null or empty text, so a missing saved folder
                // simply counts as invalid.
                if (!DB_Translation.Paths.Path_GetDirectoryName_WillThrowException(vp0dir)
                    && System.IO.Directory.Exists(vp0dir))
                {
                    isvalid = true;
                }
                return isvalid;
            }
            catch (System.Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// check if the the vp0 name and extension is valid
        /// </summary>
        /// <param name="vp0filename">filename + extension (not path)</param>
        /// <returns>true if it is</returns>
        public bool IsVP0FileNameValid(string vp0filename)
        {
            // Only the extension is compared, ignoring case: "pkg.vp0" passes, "pkg.vp0.bak" fails
            // because its extension is ".bak".
            try
            {
                bool isvalid = false;

                if (!Paths.Path_GetFileName_WillThrowException(vp0filename))
                {
                    isvalid = System.IO.Path.GetExtension(vp0filename).Equals(".vp0", StringComparison.CurrentCultureIgnoreCase);
                }

                return isvalid;
            }
            catch (System.Exception)
            {

                throw;
            }
        }
        public static string GenerateDefaultVP0Filename(RenlenorDataBase selecteddb, PublishType pt)
        {
            try
            {
                string sdbname = null;
                Guid sguidFileID = Guid.Empty;
                Guid sguidRevisionID = Guid.Empty;
                // Only the family name is used; the GUIDs extracted with it are not part of the
                // file name.
                Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Extract(selecteddb.Name, ref sdbname, ref sguidFileID, ref sguidRevisionID);

                // The name is family, "_Rev_" and revision, then "_", the type abbreviation and
                // "_", then a space-led timestamp: family "Sales", revision 4 and National_Support
                // give "Sales_Rev_4_NS_ " plus the timestamp and ".VP0".
                string srevision = string.IsNullOrEmpty(selecteddb.RevisionNumber.ToString()) ? null : "_Rev_" + selecteddb.RevisionNumber.ToString();
                string spt = GetPublishTypeAbbreviation(pt);
                // Types without an abbreviation, such as NotSet or Archive, add no type part, so
                // the name runs straight from the revision to the timestamp.
                spt = !string.IsNullOrEmpty(spt) ? "_" + spt + "_" : null;
                // Hours and minutes are joined with a dash because Windows file names may not
                // contain colons.
                string sdttime = !string.IsNullOrEmpty(srevision + spt) ? DateTime.Now.ToString(" yyyy-MM-dd HH-mm") : "_";

                string ssuggestedfilename = sdbname
                                            + srevision + spt + sdttime
                                            + ".VP0";

                return ssuggestedfilename;
            }
            catch (System.Exception)
            {
                throw;
            }

        }

        public static string GetDefaultVP0Folder()
        {
            try
            {
                // Returns the Documents folder when it exists, otherwise null.
                string sresult = null;
                string myDocumentsDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                if (System.IO.Directory.Exists(myDocumentsDirectory))
                {
                    sresult = myDocumentsDirectory;

                }
                return sresult;
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public static string GenerateDefaultVP0File(RenlenorDataBase selecteddb, PublishType pt)
        {
            try
            {
                string sfullname = null;

                // The saved folder is used only if it exists on disk; otherwise Documents is
                // tried, and with neither the result is null.
                string sFolder = IsVP0DirectoryValid(VP0Folder)
                                    ? PublishInfo.VP0Folder
                                    : null;

                if (string.IsNullOrEmpty(sFolder))
                {
                    string myDocumentsDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                    if (System.IO.Directory.Exists(myDocumentsDirectory))
                    {
                        sFolder = myDocumentsDirectory;

                    }
                }

                if (!string.IsNullOrEmpty(sFolder))
                {
                    // Joined with one backslash, so a saved folder already ending in a backslash
                    // is not trimmed first.
                    sfullname = sFolder
                                + "\\"
                                + GenerateDefaultVP0Filename(selecteddb, pt);
                }

                return sfullname;
            }
            catch (System.Exception)
            {

                throw;
            }


        }

        private static string GetPublishTypeAbbreviation(PublishType pt)
        {
            // Takes the first letter and the letter after the first underscore: GTI_Install gives
            // "GI", Engagement_Custom gives "EC", Guest_Archive gives "GA"; a name without an
            // underscore gives null.
            string s = null;

            string sPublishType = pt.ToString();
            if (!string.IsNullOrEmpty(sPublishType) && sPublishType.Contains("_"))
            {
                s = sPublishType.Substring(0, 1) + sPublishType.Substring(sPublishType.IndexOf('_') + 1, 1);
            }
            return s;
        }
        /// <summary>
        /// this function brings up the browse dialog which allows user to set the location for saving the package.
        /// It sets it to _sVP0File then
        /// </summary>
        /// <returns></returns>
        public string BrowseVp0File()
        {
            try
            {
                // The dialog proposes a fresh default name for the current type and opens in the
                // saved folder.
                FileDialog fd = new SaveFileDialog();
                fd.DefaultExt = "VP0";
                fd.FileName = GenerateDefaultVP0Filename(_selectedDb, this.PublishType);
                fd.Title = Translator.TranslateString("BrowseInstallEXE");
                fd.InitialDirectory = PublishInfo.VP0Folder;
                Console.WriteLine(this.VP0FileName);
                // New file names are allowed, but the chosen folder must already exist.
                fd.CheckFileExists = false;
                fd.CheckPathExists = true;
                fd.Filter = "Voyager Package|*.VP0";

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen path still goes through IsVP0Valid, so a name without a .vp0
                    // extension is ignored and the previous path is returned.
                    SetVP0Filename(fd.FileName);

                    // Saves the folder of whatever path is now current, which is the previous one
                    // if the chosen path was rejected.
                    PublishInfo.VP0Folder = System.IO.Path.GetDirectoryName(this.VP0FileName);
                }

                // Returned in both the OK and the cancel case.
                return _sVP0File;
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public static string VP0Folder
        {
            get
            {
                try
                {
                    // Empty text from settings is turned into null, so callers test only one case.
                    return string.IsNullOrEmpty(Renlenor.Packaging.Properties.Settings.Default.frmPublishPackage_Last_Folder_Browsed) ? null : Renlenor.Packaging.Properties.Settings.Default.frmPublishPackage_Last_Folder_Browsed;
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // Saved at once, so the folder persists across runs and is shared by every
                    // instance of this class.
                    Renlenor.Packaging.Properties.Settings.Default.frmPublishPackage_Last_Folder_Browsed = value;
                    Renlenor.Packaging.Properties.Settings.Default.Save();
                }
                catch (System.Exception)
                {

                    throw;
                }
            }
        }

        /// <summary>
        /// check if the file being added is valid or not
        /// </summary>
        /// <param name="sfile">location of file to be checked</param>
        /// <returns>true is yes</returns>
        public bool IsValidFileToAdd(string sfile)
        {
            try
            {
                bool isvalid = false;

                // For National_Install only the exact current .mpr path is accepted and the file
                // must exist; the comparison is ordinal and case-sensitive. Every other type
                // accepts any file.
                if (this.PublishType == PublishType.National_Install)
                {
                    if (sfile.Equals(this.TranslationDatabaseMprName)
                        && System.IO.File.Exists(sfile))
                    {
                        isvalid = true;
                    }
                }
                else
                {
                    isvalid = true;
                }

                return isvalid;
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public string[] BrowseMprFile()
        {
            try
            {
                string[] saBrowseInfo = null;


                // Starts in the translation folder and shows only .mpr files.
                saBrowseInfo = Browse.ForFiles("Voyager Database Mpr", ".mpr", this._sTransDBMprPath, "Browse to your translation database mpr file", false);
                if (saBrowseInfo != null)
                {
                    // The first returned path becomes the .mpr name; a null result leaves the old
                    // name in place.
                    this.TranslationDatabaseMprName = saBrowseInfo[0];
                }

                return saBrowseInfo;

            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public bool IsValid_MprFile_ForNationalInstall()
        {
            try
            {
                bool bresult = false;

                // Without an .mpr name the answer is false before the publish list is looked at.
                if (!string.IsNullOrEmpty(this.TranslationDatabaseMprName))
                {
                    foreach (PackageDatabaseItem pi in this._alDBPublishList)
                    {
                        if (pi.Type == DBType.Translation)
                        {
                            // The prefix is removed from the display name, and the .mpr path must
                            // contain both what is left and "Rev_" with the item's revision:
                            // "Sales" at revision 2 matches a path containing "Sales" and "Rev_2".
                            string sbuildName = pi.DisplayName.Replace(VoyagerTranslationDatabase.TranslationDBPrefix, "");
                            string scompareName = this.TranslationDatabaseMprName;
                            int irevisionnumber = pi.renlenorDataBase.RevisionNumber;

                            if (scompareName.Contains(sbuildName) && scompareName.Contains("Rev_" + irevisionnumber.ToString()))
                            {
                                bresult = true;
                            }
                        }
                    }
                }

                return bresult;
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public string TranslationDatabaseMprName
        {
            get { return _sTranslationDatabaseMprFile; }
            // Setting the name does not refresh the file list; FillFileList_NationalInstall picks
            // it up on the next change of publish type.
            set { _sTranslationDatabaseMprFile = value; }
        }

        private void GenerateTranslationDatabaseMprName()
        {

            try
            {
                // Runs only while no name is known, so a name set earlier is kept.
                if (string.IsNullOrEmpty(this.TranslationDatabaseMprName))
                {
                    string spath = this._sTransDBMprPath;
                    string srenlenordbname = null;

                    Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Extract(this._selectedDb.Name, ref srenlenordbname);

                    // Builds prefix plus name, "_Rev_", the revision and ".mpr"; for name "Sales"
                    // at revision 5 the file is prefix + "Sales_Rev_5.mpr" inside the translation
                    // folder.
                    string sfile = VoyagerTranslationDatabase.TranslationDBPrefix + srenlenordbname
                                    + "_Rev_"
                                    + this._selectedDb.RevisionNumber
                                    + ".mpr";

                    string sapproximateName = spath + sfile;


                    // The name is kept only if that exact file exists; otherwise it stays null.
                    if (File.Exists(sapproximateName))
                    {
                        this.TranslationDatabaseMprName = sapproximateName;

                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private bool VerifyTranslationDBMprFile()
        {
            // File.Exists returns false for null, so an unknown name counts as missing.
            return File.Exists(this.TranslationDatabaseMprName);
        }

        public bool DoesGTITranslationDatabaseExist()
        {
            bool bresult = false;
            string sdb = null;

            //assuming allow_createnationalinstall is true before calling this. it means the selecteddb is master with a matching translation
            if (this.SelectedDatabaseType == V6DataManager.DataBaseType.Master)
            {
                sdb = GetTranslationDatabaseName(_selectedDb);
            }
            else
            {
                // Otherwise the last GTIMaster item in list order wins; with none, sdb stays null
                // and is passed on as is.
                foreach (PackageDatabaseItem pdb in this._alDatabaseItems)
                {
                    if (pdb.Type == DBType.GTIMaster)
                    {
                        sdb = GetTranslationDatabaseName(pdb.renlenorDataBase);
                    }
                }
            }

            bresult = DoesTranslationDatabaseExist(sdb);

            return bresult;
        }

        private bool DoesTranslationDatabaseExist(String sTranslationDatabase)
        {
            try
            {
                bool bresult = false;

                bool bclosedb = false;

                // A connection is opened to the selected database only when none exists, and only
                // that one is closed afterwards, so a connection opened by the caller stays open.
                if (V6DataManager.DataManager.GetConnection() == null)
                {
                    V6DataManager.DataManager.GetConnection(Renlenor.GTVB.GTSQLSMO.GTSMO.BuildConnectionString(V6DataManager.DataManager.RenlenorSQLServer,
                                                 this._selectedDb.Name,
                                                 V6DataManager.DataManager.GetSQLUserID(),
                                                 V6DataManager.DataManager.GetSQLPassword()), true);

                    bclosedb = true;
                }

                if (VoyagerTranslationDatabase.DoesDatabaseExist(V6DataManager.DataManager.GetConnection(), sTranslationDatabase))
                {
                    bresult = true;
                }

                if (bclosedb)
                {
                    if (V6DataManager.DataManager.GetConnection() != null)
                    {
                        V6DataManager.DataManager.CloseConnection();

                    }

                }

                return bresult;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private bool DoesGTIDatabaseExist(ArrayList alRenlenorDBList)
        {
            try
            {
                bool bresult = false;
                // True when any entry is of type Master; the whole list is scanned even after a
                // match.
                foreach (RenlenorDataBase cd in alRenlenorDBList)
                {
                    if (cd.DBType == V6DataManager.DataBaseType.Master)
                    {
                        bresult = true;
                    }
                }
                return bresult;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public ArrayList AllDatabases
        {
            // Includes the hidden translation and installer entries appended during construction.
            get { return _alRenlenorDataBases; }

        }
        public RenlenorDataBase SelectedDatabase
        {
            get { return _selectedDb; }

        }

        public ArrayList PackageDatabases
        {
            get
            {
                return _alDatabaseItems;
            }

            set
            {
                // Replacing the list changes what the FillDBList methods and family lookups walk
                // over.
                _alDatabaseItems = value;
            }

            }

        private void SetDatabaseList()
        {
            try
            {
                // A null list is replaced with an empty one so the fill methods can loop over it.
                if (_alDatabaseItems == null)
                {
                    _alDatabaseItems = new ArrayList();
                }

                // NotSet matches no case and leaves lists and flags unchanged; only
                // National_Install also refills the file list.
                switch (_pt)
                {

                    case PublishType.GTI_Install:
                        FillDBList_GTIInstall();
                        break;
                    case PublishType.National_Install:
                        FillDBList_NationalInstall();
                        FillFileList_NationalInstall();
                        break;
                    case PublishType.Engagement_Install:
                        FillDBList_EngagementInstall();
                        break;
                    case PublishType.GTI_Support:
                        FillDBList_GTISupport();
                        break;
                    case PublishType.National_Support:
                        FillDBList_NationalSupport();
                        break;
                    case PublishType.Engagement_Support:
                        FillDBList_EngagementSupport();
                        break;
                    case PublishType.GTI_Custom:
                        FillDBList_GTICustom();
                        break;
                    case PublishType.National_Custom:
                        FillDBList_NationalCustom();
                        break;
                    case PublishType.Engagement_Custom:
                        FillDBList_EngagementCustom();
                        break;
                    case PublishType.CheckOut:
                    case PublishType.CheckIn:
                    case PublishType.Archive:
                    case PublishType.Guest_Archive:
                        FillDBList_Other();
                        break;

                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        private void FillDBList_GTIInstall()
        {
            try
            {
                // The publish list is cleared and receives only the selected database, and only
                // when it is a GTIMaster; every other item is hidden and excluded.
                _alDBPublishList.Clear();
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    pi.DisplayThisItem = false;
                    pi.IncludeInOperation = false;
                    if (pi.Type == DBType.GTIMaster
                        && IsSelectedDatabase(pi.renlenorDataBase.Name))
                    {
                        pi.DisplayThisItem = true;
                        pi.IncludeInOperation = true;
                        _alDBPublishList.Add(pi);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_GTISupport()
        {
            try
            {
                // Support packages show every database and include the selection with its family:
                // ancestors, descendants and their translation databases.
                ArrayList alfamily = GetSelectedDBFamilyMemberNames();

                // The publish list is not cleared or filled here; only the flags change.
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    pi.DisplayThisItem = true;
                    pi.IncludeInOperation = false;
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name) || alfamily.Contains(pi.renlenorDataBase.Name))
                    {
                        pi.IncludeInOperation = true;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_GTICustom()
        {
            try
            {
                // Every item is shown but only the selected database is included and listed.
                _alDBPublishList.Clear();
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    pi.DisplayThisItem = true;
                    pi.IncludeInOperation = false;
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name))
                    {
                        pi.IncludeInOperation = true;
                        _alDBPublishList.Add(pi);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_NationalInstall()
        {
            try
            {
                _alDBPublishList.Clear();
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    pi.IncludeInOperation = false;
                    // The selected GTIMaster and its own translation database are shown, included
                    // and listed; everything else is hidden and its include flag cleared.
                    if ((pi.Type == DBType.GTIMaster && IsSelectedDatabase(pi.renlenorDataBase.Name))
                        || (pi.Type == DBType.Translation && IsTransDBForSelectedDB(pi.renlenorDataBase.Name)))
                    {
                        pi.DisplayThisItem = true;
                        pi.IncludeInOperation = true;
                        _alDBPublishList.Add(pi);
                    }
                    else
                    {
                        pi.DisplayThisItem = false;
                    }
                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        private void FillFileList_NationalInstall()
        {
            try
            {
                // The .mpr file is added only when a name was found or browsed, to a list
                // cleared first, so refilling adds it once.
                this._alFilePublishList.Clear();
                if (!string.IsNullOrEmpty(this.TranslationDatabaseMprName))
                {
                    PackageFileItem pfi = new PackageFileItem();
                    pfi.DisplayName = this.TranslationDatabaseMprName;
                    pfi.FileType = "Mpr";

                    this._alFilePublishList.Add(pfi);
                }
            }
            catch (System.Exception)
            {

                throw;
            }

        }
        private void FillDBList_NationalSupport()
        {
            try
            {
                // Same rule as GTI support: all shown, the selection and its family included.
                ArrayList alfamily = GetSelectedDBFamilyMemberNames();

                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    pi.DisplayThisItem = true;
                    pi.IncludeInOperation = false;
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name) || alfamily.Contains(pi.renlenorDataBase.Name))
                    {
                        pi.IncludeInOperation = true;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_NationalCustom()
        {
            try
            {
                // Every item is shown and only the selection included; unlike GTI custom the
                // publish list is left as it was.
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    pi.DisplayThisItem = true;
                    pi.IncludeInOperation = false;
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name))
                    {
                        pi.IncludeInOperation = true;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_EngagementInstall()
        {
            try
            {
                _alDBPublishList.Clear();
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    // Only the hidden flag is reset; items that do not match keep whatever
                    // IncludeInOperation value they had.
                    pi.DisplayThisItem = false;
                    // A match needs a national type and the selected database's name, so a
                    // non-national selection leaves the publish list empty.
                    if (pi.Type == DBType.NationalMasterProduction || pi.Type == DBType.NationalOfficeMaster)
                    {
                        if (IsSelectedDatabase(pi.renlenorDataBase.Name))
                        {
                            pi.DisplayThisItem = true;
                            pi.IncludeInOperation = true;
                            _alDBPublishList.Add(pi);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_EngagementSupport()
        {
            try
            {
                ArrayList alfamily = GetSelectedDBFamilyMemberNames();

                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    // Only the selection and its family are shown and included; other items are
                    // hidden but keep their earlier include flag.
                    pi.DisplayThisItem = false;
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name) || alfamily.Contains(pi.renlenorDataBase.Name))
                    {
                        pi.IncludeInOperation = true;
                    }
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name) || alfamily.Contains(pi.renlenorDataBase.Name))
                    {
                        pi.DisplayThisItem = true;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_EngagementCustom()
        {
            try
            {
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    // Only the selected database is shown and included; the publish list is not
                    // touched.
                    pi.DisplayThisItem = false;
                    pi.IncludeInOperation = false;
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name))
                    {
                        pi.DisplayThisItem = true;
                        pi.IncludeInOperation = true;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void FillDBList_Other()
        {
            try
            {
                // Check-out, check-in and archive packages take only the selected database,
                // whatever its type.
                this._alDBPublishList.Clear();
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    pi.DisplayThisItem = false;
                    pi.IncludeInOperation = false;
                    if (IsSelectedDatabase(pi.renlenorDataBase.Name))
                    {
                        pi.DisplayThisItem = true;
                        pi.IncludeInOperation = true;

                        this._alDBPublishList.Add(pi);

                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private bool IsSelectedDatabase(string s)
        {
            try
            {
                // Ordinal, case-sensitive comparison of full names.
                return s.Equals(_selectedDb.Name) ? true : false;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private bool IsTransDBForSelectedDB(string s)
        {
            try
            {
                // The expected name is the prefix followed by the selected name, the same form
                // GetTranslationDatabaseName builds.
                return s.Equals(VoyagerTranslationDatabase.TranslationDBPrefix + _selectedDb.Name) ? true : false;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private ArrayList FilterOutHeaders(ArrayList al)
        {
            try
            {
                // Returns a new list without entries of type Find; the input list is left
                // unchanged.
                ArrayList alresult = new ArrayList();

                foreach (RenlenorDataBase db in al)
                {
                    if (db.DBType != V6DataManager.DataBaseType.Find)
                    {
                        alresult.Add(db);
                    }
                }
                alresult.TrimToSize();

                return alresult;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public ArrayList DatabaseList
        {
            // Returns the live list, not a copy.
            get { return _alDBPublishList; }

        }
        public ArrayList OtherFiles
        {
            get { return _alIncludeFiles; }
            set
            {
                _alIncludeFiles = value;
            }
        }
        public string[] BrowseFile()
        {
            try
            {
                string[] saBrowseInfo = null;

                // National_Install browses only for the .mpr file; every other type browses for
                // any files.
                if (this.PublishType == PublishType.National_Install)
                {
                    saBrowseInfo = BrowseMprFile();
                }
                else
                {
                    saBrowseInfo = BrowseOtherFile();
                }

                return saBrowseInfo;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public string[] BrowseOtherFile()
        {
            try
            {
                string[] saBrowseInfo = null;


                // No starting folder is given, and the last argument differs from the .mpr browse.
                saBrowseInfo = Browse.ForFiles(Translator.TranslateString("All_Files"),
                                                ".*",
                                                null,
                                                Translator.TranslateString("BROWSE_FILE"),
                                                true);

                return saBrowseInfo;
            }
            catch (System.Exception)
            {

                throw;
            }
        }

        public ArrayList FileList
        {
            // Returns the live list, not a copy.
            get { return _alFilePublishList; }

        }
        public string Comment
        {
            get { return _sPublishComment; }
            set
            {
                // A plain store with no refresh; _init uses it to fill in a generated comment.
                _sPublishComment = value;
            }
        }

        public V6DataManager.DataBaseType SelectedDatabaseType
        {
            get
            {
                try
                {
                    // Reads the selected database's type directly, so a null selection throws
                    // here.
                    return _selectedDb.DBType;
                }
                catch (System.Exception)
                {
                    throw;
                }
            }

        }

        private ArrayList GetSelectedDBFamilyMemberNames()
        {
            try
            {
                ArrayList alresult = new ArrayList();


                // If several items carry the selected name the last one wins; with none the result
                // is an empty list.
                foreach (PackageDatabaseItem pi in _alDatabaseItems)
                {
                    if (_selectedDb.Name.Equals(pi.renlenorDataBase.Name))
                    {
                        alresult = GetFamilyMemberDBNames(pi);

                    }
                }

                return alresult;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private ArrayList GetFamilyMemberDBNames(PackageDatabaseItem source)
        {
            try
            {
                // Ancestors first, then descendants; the source itself is not in the result.
                ArrayList alresult = GetAncestorDBNames(source);

                alresult.AddRange(GetDescendantDBNames(source));

                foreach (PackageDatabaseItem pi in this._alDatabaseItems)
                {
                    if (pi.Type == DBType.Translation)
                    {
                        // A translation item joins when its name with the prefix removed equals
                        // the source or any member already found; for parent A, source B and child
                        // C, the list is A, C, then the translation names of A, B or C in item
                        // order.
                        if (source.renlenorDataBase.Name.Equals(pi.renlenorDataBase.Name.Replace(VoyagerTranslationDatabase.TranslationDBPrefix, "")) 
                            || alresult.Contains(pi.renlenorDataBase.Name.Replace(VoyagerTranslationDatabase.TranslationDBPrefix, "")))
                        {
                            alresult.Add(pi.renlenorDataBase.Name);
                        }
                    }
                }

                alresult.TrimToSize();


                return alresult;
            }
            catch (System.Exception)
            {
                throw;
            }


        }

        private ArrayList GetAncestorDBNames(PackageDatabaseItem source)
        {
            try
            {
                ArrayList alresult = new ArrayList();

                string sPF = null;
                Guid guidFileID = Guid.Empty;
                Guid guidRevID = Guid.Empty;

                //get parent database name
                string sParentRenlenorDBName = null;
                if (source != null)
                {
                    // The parent name comes from the version table of contents; a null source
                    // leaves it null.
                    sParentRenlenorDBName = Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBGetParentDBName(source.renlenorDataBase.Name);

                }

                if (!string.IsNullOrEmpty(sParentRenlenorDBName))
                {
                    Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Extract(sParentRenlenorDBName, ref sPF, ref guidFileID, ref guidRevID);
                }

                //determine which package database item corresponds to that databasename
                PackageDatabaseItem pbParent = null;
                foreach (PackageDatabaseItem pdb in this._alDatabaseItems)
                {
                    // Plain string equality, ordinal and case-sensitive.
                    if (pdb.renlenorDataBase.Name == sParentRenlenorDBName)
                    {
                        pbParent = pdb;

                    }
                }


                // The parent is added only when its name yields a non-empty file GUID; the climb
                // goes on only while the parent also has an item in the list, so a parent outside
                // the list ends the chain.
                if (guidFileID != Guid.Empty)
                {
                    //add the parent database name to result arraylist
                    alresult.Add(sParentRenlenorDBName);

                    if (pbParent != null)
                    {
                        //get the grandparent, etc.
                        //grandparent will be added to the resultant arraylist as well
                        alresult.AddRange(GetAncestorDBNames(pbParent));
                    }
                }

                alresult.TrimToSize();
                return alresult;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private ArrayList GetDescendantDBNames(PackageDatabaseItem source)
        {
            try
            {
                ArrayList alresult = new ArrayList();

                foreach (PackageDatabaseItem pd in _alDatabaseItems)
                {
                    // The parent of each item is looked up in turn, so the cost grows with the
                    // number of items at every level of descent.
                    string sParentOfPD = Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VersionDBGetParentDBName(pd.renlenorDataBase.Name);

                    string sPF = null;
                    Guid guidFileID = Guid.Empty;
                    Guid guidRevID = Guid.Empty;
                    if (!string.IsNullOrEmpty(sParentOfPD))
                    {
                        Renlenor.GTVB.GTSQLSMO.GTSMO.DBName_Extract(sParentOfPD, ref sPF, ref guidFileID, ref guidRevID);
                    }

                    // A child is an item whose parent has the same file and revision GUIDs as the
                    // source; an item without a parent keeps both GUIDs empty and so matches a
                    // source whose own GUIDs are empty.
                    if (guidFileID == source.FileID && guidRevID == source.RevisionID)
                    {
                        //found a match
                        alresult.Add(pd.renlenorDataBase.Name);
                        // Recursion adds grandchildren and further descendants right after each
                        // child.
                        alresult.AddRange(GetDescendantDBNames(pd));
                    }
                }

                alresult.TrimToSize();
                return alresult;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public string ExpectedTOC()
        {
            try
            {
                // Lines are separated by '|' and indented with a tab; for GTI_Install the text is
                // "Expected Contents:|\t1 GTI Master database|\t1 package comment|\t1 valid vp0
                // file name".
                string sresult = "Expected Contents:|";

                // NotSet adds no content line, so only the comment and file name lines follow the
                // heading.
                switch (this.PublishType)
                {
                    case PublishType.GTI_Install:
                        sresult += "\t1 GTI Master database";
                        break;
                    case PublishType.National_Install:
                        sresult += "\t1 GTI Master database" +
                            "|\t1 matching Translation database" +
                            "|\t1 matching database mpr file";
                        break;
                    case PublishType.Engagement_Install:
                        sresult += "\t1 National database";
                        break;
                    case PublishType.CheckOut:
                    case PublishType.CheckIn:
                    case PublishType.Guest_Archive:
                    case PublishType.Archive:
                    case PublishType.GTI_Custom:
                    case PublishType.National_Custom:
                    case PublishType.Engagement_Custom:
                        sresult += "\tAt least 1 database or file";
                        break;
                    case PublishType.GTI_Support:
                    case PublishType.National_Support:
                    case PublishType.Engagement_Support:
                        sresult += "\tAt least 1 database";
                        break;
                }

                sresult += "|\t1 package comment";
                sresult += "|\t1 valid vp0 file name";
                return sresult;

            }
            catch (System.Exception)
            {
                throw;
            }

        }

        public string ActualTOC()
        {
            try
            {
                // Lists the publish lists, not every candidate item, followed by comment and path
                // in the same '|'-separated form as ExpectedTOC.
                string sresult = "Actual Contents:";
                foreach (PackageDatabaseItem pi in this.DatabaseList)
                {
                    sresult += "|\t" + pi.Type.ToString() + ": \t\t" + pi.DisplayName;
                }

                foreach (PackageFileItem pf in this.FileList)
                {
                    // Type and FileType may be unset; an unset one adds nothing.
                    sresult += "|\t" + pf.Type + " " + pf.FileType + ": \t\t" + pf.DisplayName;
                }
                // A null comment or path adds nothing after its label, since concatenating null in
                // C# gives empty text.
                sresult += "|\tComment: \t\t" + this.Comment;
                sresult += "|\tVp0 Filename: \t\t" + this.VP0FileName;

                return sresult;
            }
            catch (System.Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Meant to run after a package is built: for CheckIn the selected database is deleted from
        /// the server by name, and every other type does nothing.
        /// </summary>
        public void PostCreatePackageOps()
        {
            // delete the checkin database
            switch (this.PublishType)
            {
                case PublishType.CheckIn:

                    Renlenor.GTVB.GTSQLSMO.GTSMO.DeleteDatabase(this.SelectedDatabase.Name);

                    break;
                default:

                    break;

            }
        }
        #endregion
    }
}
