/*
 * Dialog for picking a package file (*.vp0) from a lazily loaded drive and folder tree, then
 * showing that package's contents in a virtual grid where items can be checked for install.
 * Selecting a file node builds an InstallInfo. RefreshData turns it into m_data, a flat list of
 * display rows and package items, and the grid's Query events read that list on demand, with grid
 * row n showing m_data[n-1] and row 0 holding captions. Toggling a checkbox flips the item's
 * Checked flag, rebuilds InstallInfo.InstallItemList and re-evaluates the OK button. Tree column
 * Tags 0 to 2 choose the sort key through the static CompareItem.ColIndex, and grid column
 * preferences live in isolated storage.
 */
using Renlenor.ApplicationData;
using DB_Translation;
using DevComponents.DotNetBar;
using GT_Util;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools.MultiColumnTreeView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Windows.Forms;
using VoyagerCommonUI;
using ApplicationWideUINameSpace;
namespace Renlenor.Packaging
{
    public partial class frmPackageViewer : GTForm
    {
        #region Data Members

        /// <summary>
        /// Name of the isolated-storage subdirectory that holds the grid column preference file;
        /// the constructor creates it before GridColumns is built.
        /// </summary>
        private const string ISODIRECTORY = "V";
        /// <summary>
        /// Store scoped to user, domain and assembly, opened in the constructor and handed to
        /// GridColumns, which reads its preferences from V/GridCols.bin inside it.
        /// </summary>
        IsolatedStorageFile m_isoStore = null;

        /// <summary>
        /// Maps grid column indexes to the column GUIDs below. Every grid event first passes
        /// e.ColIndex through ValidateColumn, then converts it with Get_ColumnID, so cell logic
        /// depends on column identity rather than position.
        /// </summary>
        private UI.GridHelper.GridColumns m_GridColumns;
        /// <summary>
        /// Package of the currently selected file node, or null when nothing or a folder or drive
        /// is selected; the grid checkboxes, OK button and public properties all read from it.
        /// </summary>
        private InstallInfo _installInfo;
        /// <summary>
        /// Fixed identities of the five grid columns, added in this order by DefineGridColumns;
        /// grid_QueryColCount reports the same count of 5.
        /// </summary>
        private static Guid guidCol_SelectItem = new Guid("D6DE91A5-F5D6-4226-8DAB-C4A38810BAB1");
        private static Guid guidCol_ItemText = new Guid("AA3647C7-967D-41A5-8F7C-BE86770ED861");
        private static Guid guidCol_ItemInfo = new Guid("3030F0C9-4FF4-4758-B831-D13BEA075AE1");
        private static Guid guidCol_Schema = new Guid("4AAF6B6E-58CF-4D03-9A7E-065B655B47E6");
        private static Guid guidCol_Revision = new Guid("6B0D7789-6577-46ED-BBE6-6BDB28CADEA7");
        /// <summary>
        /// Row source of the virtual grid: grid row n (n &gt;= 1) shows m_data[n-1]. Entries are
        /// either GridDisplayItem (section headers and label/value rows) or PackageItem (checkable
        /// rows); RefreshData rebuilds the list.
        /// </summary>
        private List<object> m_data = null;
        /// <summary>
        /// Translated labels, filled once in the constructor and used as grid captions, section
        /// headers, row labels and tooltip prefixes.
        /// </summary>
        private string m_sItemInfo = "",
            m_sItem = "",
            m_sRevision = "",
            m_sSchema = "",
            m_DatabaseList = "",
            m_GeneralInfo = "",
            m_FileList = "",
            m_Comment = "",
            m_ComputerPackageCreatedOn = "",
            m_PackageVersion = "",
            m_PackageCreator = "",
            m_CulturePackagecreatedIn = "",
            m_PackageCreationTime = "",
            m_PackageType = "",
            m_VoyagerVersion = "",
            m_NotApplicable = "";
        // - Version 1.0.1 Items
        private string m_ClientName = "",
            m_DatabaseLang = "",
            m_IsCheckout = "",
            m_HasCheckouts = "",
            m_IsArchived = "",
            m_CreationDate = "",
            m_ModifiedDate = "",
            m_PublishDate = "",
            m_CreFroDBName = "",
            m_CreFroDBRevNum = "",
            m_CreFroDBPubDt = "",
            m_CreFroDBFileID = "",
            m_CreFroDBRevID = "",
            m_OldPkgToolTip,
            m_Ver1_4_Required;
        /// <summary>
        /// m_strIsoDirectory is set to ISODIRECTORY in the constructor and is the folder part of
        /// the preference file path.
        /// </summary>
        private string m_UnlockKey = "",
            m_Version,
            m_strIsoDirectory = "";
        /// <summary>
        /// Numeric version of the loaded package, parsed in RefreshData. Values of 1.3 and above
        /// get the detailed database tooltip; 1.4 and above show the stored application and
        /// database versions instead of versions derived from the schema number.
        /// </summary>
        private double m_dPackageVersion = 1.0;
        /// <summary>
        /// Tooltip collection with one Note entry registered for database rows in
        /// InitializeItemsNeedingSuperToolTips; its text and width are rewritten on every hover
        /// over a database row.
        /// </summary>
        private GTGridCellTooltipCollection _tooltips = null;
        /// <summary>
        /// Tree columns for name, file size and date modified, built in InitializeTreeColumns; the
        /// constructor tags them 0, 1 and 2, and sorting reads those tags.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv1;
        private Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv2;
        private Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv3;
        private DevComponents.DotNetBar.ElementStyle _RightAlignFileSizeStyle;
        /// <summary>
        /// Full path of the package now loaded; multiColumnTreeView1_AfterSelect compares against
        /// it so reselecting the same file does not reread the package.
        /// </summary>
        private string m_sSelectedFileName;
        /// <summary>
        /// True only while LoadDirectoriesRecursive expands a node itself, so
        /// multiColumnTreeView1_BeforeExpand skips its own lazy loading, because the recursive
        /// loader adds the children directly.
        /// </summary>
        private bool m_bLoading;
        /// <summary>
        /// Tag value of the column last used for sorting, -1 until the first sort. Sort copies it
        /// into CompareItem.ColIndex, and multiColumnTreeView1_ColumnClick switches on it to decide
        /// whether a sort applies.
        /// </summary>
        private int m_LastColClicked = -1;
        /// <summary>
        /// Integer keys for tooltip rows. Only PackageDatabaseItem (value 2) is used: it is
        /// registered in InitializeItemsNeedingSuperToolTips and passed again in
        /// grid_CellMouseHover so the two calls match.
        /// </summary>
        public enum ItemType
        {
            GridDisplayItem,
            PackageFileItem,
            PackageDatabaseItem

        }
        #endregion //Data Members
        #region Constructors

        /// <summary>
        /// Setup order matters: tree columns exist before widths and tags are set, labels are
        /// translated before DefineGridColumns uses them as captions, and the grid columns are
        /// defined before the tooltip registration asks for a column index.
        /// </summary>
        public frmPackageViewer()
        {
            InitializeComponent();
            AppData.ApplyColorScheme(this);

            // Must precede SetLastTreeViewColumnWidth and the tagging loop below, which both
            // iterate these columns.
            InitializeTreeColumns();

            #region Load Some Translation Strings

            // Labels are loaded before DefineGridColumns and RefreshData, which copy m_sItem,
            // m_sItemInfo, m_sSchema and m_sRevision into captions and rows.
            m_sItemInfo = TranslationHandler.TranslateString(this.GetType(), "ItemInfo");
            m_sItem = TranslationHandler.TranslateString(this.GetType(), "Item");
            m_sRevision = TranslationHandler.TranslateString(this.GetType(), "REVISION");
            m_sSchema = TranslationHandler.TranslateString(this.GetType(), "Schema");
            m_GeneralInfo = TranslationHandler.TranslateString(this.GetType(), "GENERAL_INFO");
            m_DatabaseList = TranslationHandler.TranslateString(this.GetType(), "DATABASE_LIST");
            m_FileList = TranslationHandler.TranslateString(this.GetType(), "FILE_LIST");
            m_Comment = TranslationHandler.TranslateString(this.GetType(), "COMMENT");
            m_ComputerPackageCreatedOn = TranslationHandler.TranslateString(this.GetType(), "COMP_PKG_CRE_ON");
            m_PackageVersion = TranslationHandler.TranslateString(this.GetType(), "PKG_VER");
            m_PackageCreator = TranslationHandler.TranslateString(this.GetType(), "PKG_CRE");
            m_CulturePackagecreatedIn = TranslationHandler.TranslateString(this.GetType(), "CUL_PKG_CRE_IN");
            m_PackageCreationTime = TranslationHandler.TranslateString(this.GetType(), "PKG_CRE_TI");
            m_PackageType = TranslationHandler.TranslateString(this.GetType(), "PKG_TY");
            m_VoyagerVersion = TranslationHandler.TranslateString(this.GetType(), "ApplicationVersion");
            m_NotApplicable = TranslationHandler.TranslateString(this.GetType(), "NotApplicable");
            m_ClientName = Translator.TranslateString("CLIENT_NAME");
            m_DatabaseLang = Translator.TranslateString("DATABASE_LANG");
            m_IsCheckout = Translator.TranslateString("ISCHECKOUT");
            m_HasCheckouts = Translator.TranslateString("HASCHECKOUTS");
            m_IsArchived = Translator.TranslateString("ISARCHIVED");
            m_CreationDate = Translator.TranslateString("CREATION_DATE");
            m_ModifiedDate = Translator.TranslateString("MODIFIED_DATE");
            m_PublishDate = Translator.TranslateString("PUBLISH_DATE");
            m_CreFroDBName = Translator.TranslateString("CREATED_FRM_DB_NAME");
            m_CreFroDBRevNum = Translator.TranslateString("CREATED_FRM_DB_REV");
            m_CreFroDBPubDt = Translator.TranslateString("CREATED_FRM_DB_PB");
            m_CreFroDBFileID = Translator.TranslateString("CREATED_FRM_DB_FILEID");
            m_CreFroDBRevID = Translator.TranslateString("CREATED_FRM_DB_REVID");
            m_UnlockKey = Translator.TranslateString("UNLOCK_KEY_COLON");
            m_Version = Translator.TranslateString("Version");
            m_OldPkgToolTip = Translator.TranslateString("TOOL_TIP_PROMPT");
            m_Ver1_4_Required = Translator.TranslateString("PKG_VER_1_4_REQUIRED");

            #endregion //Load Some Translation Strings

            btnCancel.Text = Translator.TranslateString("CANCEL");
            btnOk.Text = Translator.TranslateString("OK");
            Text = Translator.TranslateString("PACKAGEVIEWER");

            AppData.ApplyColorScheme(this);
            // _installInfo is still null here, so this only creates an empty m_data and cycles the
            // grid update. grid_QueryRowCount then has a list to count. Grid events raised here
            // see m_GridColumns as null and are rejected by ValidateColumn.
            RefreshData();
            // Store isolated by user, application domain and assembly identity, so each user keeps
            // separate column preferences.
            m_isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null);
            m_isoStore.CreateDirectory(ISODIRECTORY);
            m_strIsoDirectory = ISODIRECTORY;
            // Preferences persist at V/GridCols.bin inside the store.
            m_GridColumns = new UI.GridHelper.GridColumns(m_strIsoDirectory + "/GridCols.bin", m_isoStore);
            // Creates the directory again only if searching the store for that directory name
            // returns nothing.
            if (m_isoStore.GetDirectoryNames(m_strIsoDirectory).Length == 0)
                m_isoStore.CreateDirectory(m_strIsoDirectory);
            // Loads saved preferences before DefineGridColumns, which calls Clear and then adds
            // the five columns.
            m_GridColumns.LoadPreferences();
            DefineGridColumns();
            _tooltips = new GTGridCellTooltipCollection();
            // Needs both _tooltips and the defined columns, because it looks up the grid index of
            // the item text column.
            InitializeItemsNeedingSuperToolTips();
            // With no package loaded yet, EnableControls leaves OK disabled.
            EnableControls();
            AppData.ApplyColorScheme(this);
            // Gives the name, size and date columns tags 0, 1 and 2. The switch in
            // multiColumnTreeView1_ColumnClick and CompareItem.ColIndex use these numbers, so
            // changing column order in InitializeTreeColumns changes what each sort compares.
            int nColUniqueId = 0;
            SetLastTreeViewColumnWidth();

            foreach (TreeColumnAdv tcAdv in this.multiColumnTreeView1.Columns)
            {
                tcAdv.Tag = nColUniqueId;
                nColUniqueId++;
            }

            this.StartPosition = FormStartPosition.CenterScreen;
            // Sorting moves each node together with its child nodes.
            multiColumnTreeView1.SortWithChildNodes = true;
        }
        #endregion //Constructors
        /// <summary>
        /// Creates the three tree columns with translated captions. The date column gets the tree's
        /// client width minus 370 and 150; for example, a client width of 700 gives it 180.
        /// SetLastTreeViewColumnWidth recomputes that width later in the constructor.
        /// </summary>
        private void InitializeTreeColumns()
        {
            this.treeColumnAdv1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            this.treeColumnAdv2 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            this.treeColumnAdv3 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            this.treeColumnAdv1.HelpText = Translator.TranslateString("Name");
            this.treeColumnAdv1.Highlighted = false;
            this.treeColumnAdv1.Text = Translator.TranslateString("Name");
            this.treeColumnAdv1.Width = 370;
            this.treeColumnAdv2.HelpText = Translator.TranslateString("FILE_SIZE");
            this.treeColumnAdv2.Highlighted = false;
            this.treeColumnAdv2.Text = Translator.TranslateString("FILE_SIZE");
            this.treeColumnAdv2.Width = 150;
            this.treeColumnAdv3.HelpText = Translator.TranslateString("DATE_MODIFIED");
            this.treeColumnAdv3.Highlighted = false;
            this.treeColumnAdv3.Text = Translator.TranslateString("DATE_MODIFIED");
            this.treeColumnAdv3.Width = this.multiColumnTreeView1.ClientSize.Width - this.treeColumnAdv1.Width - this.treeColumnAdv2.Width;
            this.multiColumnTreeView1.Columns.AddRange(new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv[] {
            this.treeColumnAdv1,
            this.treeColumnAdv2,
            this.treeColumnAdv3});
        }
        /// <summary>
        /// Stretches the last tree column to fill the remaining client width: it sums every column
        /// except the last and gives the last one client width minus that sum plus 2. For example,
        /// client 700 with columns 370 and 150 gives 700 - 520 + 2 = 182. It does nothing when
        /// there are no columns.
        /// </summary>
        private void SetLastTreeViewColumnWidth()
        {
            if (this.multiColumnTreeView1.Columns.Count > 0)
            {
                int nLastCol = this.multiColumnTreeView1.Columns.Count - 1;
                int nColCount = 0;
                int nWidthofColumnsExceptLast = 0;
                foreach (TreeColumnAdv tcAdv in this.multiColumnTreeView1.Columns)
                {
                    if (nColCount < nLastCol)
                        nWidthofColumnsExceptLast += tcAdv.Width;
                    nColCount++;
                }
                this.multiColumnTreeView1.Columns[nLastCol].Width = this.multiColumnTreeView1.ClientSize.Width - nWidthofColumnsExceptLast + 2;
            }
        }
        #region Management Of Grid Items That Need SuperToolTips

        /// <summary>
        /// Registers a Note tooltip for rows keyed 2 (ItemType.PackageDatabaseItem) at the grid
        /// index of the item text column; grid_CellMouseHover passes the same key for database rows
        /// so the collection can match them.
        /// </summary>
        private void InitializeItemsNeedingSuperToolTips()
        {
            _tooltips.AddItem(GT_Util.IconType.Note, (int)Convert.ToInt16(ItemType.PackageDatabaseItem), m_GridColumns.Get_GridIndex(guidCol_ItemText), grid);
        }

        #endregion //Management Of Grid Items That Need SuperToolTips

        #region Initialization

        /// <summary>
        /// Clears the column map and adds the five columns in grid order: select, item text, item
        /// info, schema, revision. That order fixes the 1 to 5 indexes that ValidateColumn accepts.
        /// GridResize then applies the widths to the current client area.
        /// </summary>
        private void DefineGridColumns()
        {
            m_GridColumns.Clear();
            m_GridColumns.AddColumn(guidCol_SelectItem, 25, 25, true, m_GridColumns.Count, true, "", true);
            m_GridColumns.AddColumn(guidCol_ItemText, 100, 9999, true, true, m_sItem);
            m_GridColumns.AddColumn(guidCol_ItemInfo, 150, 150, true, m_GridColumns.Count, false, m_sItemInfo, true);
            m_GridColumns.AddColumn(guidCol_Schema, 75, 75, true, m_GridColumns.Count, false, m_sSchema, true);
            m_GridColumns.AddColumn(guidCol_Revision, 50, 50, true, m_GridColumns.Count, false, m_sRevision, true);
            GridResize();
        }

        /// <summary>
        /// Accepts 1 to m_GridColumns.Count (5 once defined) and rejects column 0, which the
        /// designer hides, and any index above the count. It also returns false while m_GridColumns
        /// is null, so grid events raised before the constructor builds the map leave their cells
        /// untouched.
        /// </summary>
        private bool ValidateColumn(int nColIndex)
        {
            bool bValid = true;
            if (m_GridColumns == null
                || nColIndex < 1 || nColIndex > m_GridColumns.Count)
            {
                bValid = false;
            }
            return bValid;
        }

        #endregion //Initialization
        /// <summary>
        /// Discards cached cell data, lets GridColumns spread the columns over the grid's client
        /// width when the map exists, then fits row heights and column widths across the whole
        /// table and redraws.
        /// </summary>
        private void GridResize()
        {
            grid.ResetVolatileData();
            if (m_GridColumns != null)
            {
                m_GridColumns.AdjustWidths(grid.ClientRectangle.Width);
            }
            grid.RowHeights.ResizeToFit(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Table());
            grid.ColWidths.ResizeToFit(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Table());
            grid.Refresh();
        }

        #region TREE LOAD CODE
        /// <summary>
        /// Builds the top level of the tree in order: My Documents, Desktop, then one node per
        /// drive. It then reopens the folder last browsed and sorts every expanded level by name.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            DriveInfo[] Drives = DriveInfo.GetDrives();
            DirectoryInfo MyDocumentsFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            DirectoryInfo DesktopFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            multiColumnTreeView1.BeginUpdate();
            AddDirectoryInfoNode(null, MyDocumentsFolder);
            AddDirectoryInfoNode(null, DesktopFolder);
            foreach (DriveInfo drive in Drives)
            {
                AddDriveInfoNode(drive);
            }
            multiColumnTreeView1.EndUpdate();
            _RightAlignFileSizeStyle = new DevComponents.DotNetBar.ElementStyle();
            _RightAlignFileSizeStyle.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;

            // The setting is written in multiColumnTreeView1_AfterSelect each time a different
            // package file is selected.
            string sLastFolder = Properties.Settings.Default.frmInstallPackage_Last_Folder_Browsed;
            // Restores only when the saved path is non-empty, still exists and is rooted;
            // otherwise the tree stays collapsed.
            if (!String.IsNullOrEmpty(sLastFolder)
                && System.IO.Directory.Exists(sLastFolder)
                && System.IO.Path.IsPathRooted(sLastFolder))
            {
                string sPathRoot = Path.GetPathRoot(sLastFolder);
                foreach (TreeNodeAdv parentNode in this.multiColumnTreeView1.Nodes)
                {
                    // Drive nodes show names without the backslash, so "C:" matches a path root of
                    // "C:\".
                    if (sPathRoot.StartsWith(parentNode.Text))
                    {
                        DriveInfo driveInfo = (DriveInfo)parentNode.Tag;
                        if (driveInfo != null)
                        {
                            this.multiColumnTreeView1.BeginUpdate();
                            // The trailing separator lets LoadDirectoriesRecursive match
                            // "C:\Data\" as a prefix of the target "C:\Data\Pkgs\" without also
                            // matching a sibling such as "C:\Database\".
                            LoadDirectoriesRecursive(parentNode, driveInfo.RootDirectory, sLastFolder + System.IO.Path.DirectorySeparatorChar);
                            parentNode.Expand();
                            this.multiColumnTreeView1.EndUpdate(true);
                        }
                    }
                }
            }
            // Gives the tree keyboard focus when the dialog opens.
            this.multiColumnTreeView1.Select();
            this.multiColumnTreeView1.Root.SortOrder = SortOrder.Ascending;
            SortRecursive(this.multiColumnTreeView1.Root); //need to do this because newly added nodes are unsorted
        }

        /// <summary>
        /// Sorts the children of a node by the name column, copies the node's sort order to each
        /// expanded child and recurses into it. Collapsed subtrees are skipped; LoadDirectories
        /// sorts them when they are first expanded. Calling Sort here also resets m_LastColClicked
        /// to 0.
        /// </summary>
        private void SortRecursive(TreeNodeAdv parent)
        {
            Sort(parent, this.multiColumnTreeView1.Columns[0]);
            foreach (TreeNodeAdv tNodeAdv in parent.Nodes)
            {
                if (tNodeAdv.Expanded)
                {
                    tNodeAdv.SortOrder = parent.SortOrder; //this sort applies to its children only
                    SortRecursive(tNodeAdv);
                }
            }
        }
        /// <summary>
        /// Walks from a node down to sTargetPath, which ends in a separator, adding every subfolder
        /// it passes. For example, with target "C:\Data\Pkgs\" from the C: root: Data matches
        /// "C:\Data\", the walk recurses into it, then into Pkgs. There FullName plus separator
        /// equals the target, so that is the last level: its files are loaded, it is selected, and
        /// it is expanded. Intermediate folders also receive their own *.vp0 files.
        /// </summary>
        private void LoadDirectoriesRecursive(TreeNodeAdv parent, DirectoryInfo directoryInfo, string sTargetPath)
        {
            bool bLastLevel = false;
            if ((directoryInfo != null) && (!String.IsNullOrEmpty(sTargetPath)))
            {
                if (parent != null)
                {
                    // The flag makes multiColumnTreeView1_BeforeExpand skip loading, because this
                    // method adds the children itself.
                    m_bLoading = true;
                    parent.Expand();
                    m_bLoading = false;
                }
                // True when this folder is the target itself, e.g. "C:\Data\Pkgs" plus separator
                // equals "C:\Data\Pkgs\".
                bLastLevel = sTargetPath.Equals(directoryInfo.FullName + System.IO.Path.DirectorySeparatorChar);
            }
            DirectoryInfo diMatchedToTargetPath = null;
            TreeNodeAdv tNodeAdvMatchesTargetPath = null;
            bool bIsAccessDenied = false;
            if (directoryInfo.Exists)
            {
                DirectoryInfo[] directoriesInfo = null;
                try
                {
                    directoriesInfo = directoryInfo.GetDirectories();
                }
                catch (Exception eDirInfo)
                {
                    // Access denied leaves directoriesInfo null, which makes this folder the last
                    // level; any other exception propagates to the caller.
                    if (eDirInfo is UnauthorizedAccessException)
                    {
                        bIsAccessDenied = true;
                    }
                    else
                    {
                        throw;
                    }
                }
                if (directoriesInfo != null)
                {
                    //ADD SUBDIRECTORIES FIRST
                    TreeNodeAdv tNodeAdv;
                    foreach (DirectoryInfo directoryInfo1 in directoriesInfo)
                    {
                        //This function adds a new directory or gets and existing directory
                        tNodeAdv = AddDirectoryInfoNode(parent, directoryInfo1);
                        // A subfolder is followed when its path plus separator occurs in the
                        // target and this folder is not the target; the last such subfolder is the
                        // one recursed into.
                        if ((sTargetPath.Contains(directoryInfo1.FullName + System.IO.Path.DirectorySeparatorChar))
                            && (!bLastLevel))
                        {
                            diMatchedToTargetPath = directoryInfo1;
                            tNodeAdvMatchesTargetPath = tNodeAdv;
                        }
                    }
                }
                else
                {
                    // An unreadable folder ends the walk here: its files are attempted and it is
                    // selected, but it is not expanded.
                    bLastLevel = true;
                }
                if (bLastLevel)
                {
                    // Drive nodes carry a DriveInfo, so their files come from the root directory,
                    // and only when the drive is ready; folder nodes use their DirectoryInfo
                    // directly.
                    if (parent.Tag is DriveInfo && (parent.Tag as DriveInfo).IsReady)
                    {
                        LoadFiles(parent, (parent.Tag as DriveInfo).RootDirectory);
                    }
                    else if (parent.Tag is DirectoryInfo)
                    {
                        LoadFiles(parent, (DirectoryInfo)(parent.Tag));
                    }
                    multiColumnTreeView1.SelectedNode = parent;
                    if (!bIsAccessDenied)
                    {
                        parent.Expanded = true;
                    }
                }
                else
                { //first load subdirectories then files for intermediate nodes
                    // Recursion happens before this folder's files are added, so the subfolders
                    // appear ahead of the package files on intermediate levels.
                    if ((tNodeAdvMatchesTargetPath != null) && (diMatchedToTargetPath != null))
                    {
                        LoadDirectoriesRecursive(tNodeAdvMatchesTargetPath, diMatchedToTargetPath, sTargetPath);
                    }
                    FileInfo[] files = directoryInfo.GetFiles("*.vp0");
                    foreach (FileInfo file in files)
                        AddFileInfoNode(parent, file);
                }
            }
        }
        /// <summary>
        /// Adds a top-level node for a drive, with backslashes removed from the name ("C:\" becomes
        /// "C:"). The DriveInfo tag is what multiColumnTreeView1_BeforeExpand and Form1_Load test
        /// for. There is no duplicate check.
        /// </summary>
        private void AddDriveInfoNode(DriveInfo driveInfo)
        {
            TreeNodeAdv treeNode = new TreeNodeAdv();
            treeNode.Tag = driveInfo;
            treeNode.Text = driveInfo.Name.Replace(@"\", "");
            treeNode.LeftImage = Renlenor.Packaging.Properties.Resources.Harddrive;
            this.multiColumnTreeView1.Nodes.Add(treeNode);
        }
        /// <summary>
        /// Returns the child of parent whose text equals the folder name case-insensitively and
        /// whose tag is a DirectoryInfo; the last match wins. With a null parent or null folder it
        /// returns null, so top-level additions are never treated as duplicates.
        /// </summary>
        private TreeNodeAdv GetExistingDirectoryNode(TreeNodeAdv parent, DirectoryInfo dir)
        {
            TreeNodeAdv tNodeAdvExisting = null;
            if ((parent != null) && (dir != null))
            {
                string sDirectoryName = dir.Name;
                foreach (TreeNodeAdv tChild in parent.Nodes)
                {
                    if ((tChild.Text.Equals(sDirectoryName, StringComparison.InvariantCultureIgnoreCase))
                        && (tChild.Tag != null && (tChild.Tag is DirectoryInfo)))
                    {
                        tNodeAdvExisting = tChild;
                    }
                }
            }
            return tNodeAdvExisting;
        }
        /// <summary>
        /// Returns the existing node for the folder or adds a new one, at top level when parent is
        /// null. Reusing nodes lets LoadDirectoriesRecursive and LoadDirectories scan the same
        /// folder twice without duplicating children.
        /// </summary>
        private TreeNodeAdv AddDirectoryInfoNode(TreeNodeAdv parent, DirectoryInfo dir)
        {
            TreeNodeAdv treeNode = GetExistingDirectoryNode(parent, dir);
            if (treeNode == null)
            {
                TreeNodeAdv newTreeNode = new TreeNodeAdv();
                newTreeNode.Tag = dir;
                newTreeNode.Text = dir.Name;
                newTreeNode.ClosedImage = Renlenor.Packaging.Properties.Resources.FolderClosed;
                newTreeNode.NoChildrenImage = Renlenor.Packaging.Properties.Resources.FolderClosed;
                newTreeNode.OpenImage = Renlenor.Packaging.Properties.Resources.FolderOpen;
                if (parent != null)
                    parent.Nodes.Add(newTreeNode);
                else
                    this.multiColumnTreeView1.Nodes.Add(newTreeNode);
                treeNode = newTreeNode;
            }
            return treeNode;
        }
        /// <summary>
        /// Like GetExistingDirectoryNode, but matches only FileInfo-tagged children, so a file and
        /// a folder with the same name do not collide.
        /// </summary>
        private TreeNodeAdv GetExistingFileNode(TreeNodeAdv parent, FileInfo file)
        {
            TreeNodeAdv tNodeAdvExisting = null;
            if ((parent != null) && (file != null))
            {
                string sFileName = file.Name;
                foreach (TreeNodeAdv tChild in parent.Nodes)
                {
                    if ((tChild.Text.Equals(sFileName, StringComparison.InvariantCultureIgnoreCase))
                        && (tChild.Tag != null && (tChild.Tag is FileInfo)))
                    {
                        tNodeAdvExisting = tChild;
                    }
                }
            }
            return tNodeAdvExisting;
        }
        /// <summary>
        /// Adds a file node unless one with the same name already exists. The node has no expander
        /// and carries two sub items, the size and the date modified.
        /// </summary>
        private void AddFileInfoNode(TreeNodeAdv parent, FileInfo file)
        {
            TreeNodeAdv treeNode = GetExistingFileNode(parent, file);
            if (treeNode == null)
            {
                treeNode = new TreeNodeAdv();
                treeNode.Text = file.Name;
                treeNode.Tag = file;
                treeNode.ClosedImage = Renlenor.Packaging.Properties.Resources.Document;
                treeNode.NoChildrenImage = Renlenor.Packaging.Properties.Resources.Document;
                treeNode.OpenImage = Renlenor.Packaging.Properties.Resources.Document;
                treeNode.CollapsedImage = null;
                treeNode.ShowPlusMinus = false;
                treeNode.ExpandedImage = null;

                // Size uses integer division by 1000, so 2,499 bytes shows "2 KB " and files under
                // 1000 bytes show "0 KB ".
                TreeNodeAdvSubItem tNodeAdvSubItemFileSize = new TreeNodeAdvSubItem((file.Length / 1000).ToString("N0") + " KB ");
                tNodeAdvSubItemFileSize.Alignment = StringAlignment.Far;
                treeNode.SubItems.Add(tNodeAdvSubItemFileSize);
                // Five leading spaces pad the date away from the size column; the date uses the
                // current culture's default DateTime format.
                TreeNodeAdvSubItem tNodeAdvSubItemDateModified = new TreeNodeAdvSubItem("     " + file.LastWriteTime.ToString());
                tNodeAdvSubItemDateModified.Alignment = StringAlignment.Near;
                treeNode.SubItems.Add(tNodeAdvSubItemDateModified);
                if (parent != null)
                    parent.Nodes.Add(treeNode);
                else
                    this.multiColumnTreeView1.Nodes.Add(treeNode);
            }
        }

        /// <summary>
        /// Lazy loader used on expand: it adds subfolders and then *.vp0 files and sorts the node
        /// ascending by name. It returns false when the folder does not exist or access is denied,
        /// after showing a message, and the caller then cancels the expansion. Other exceptions
        /// propagate. The sort runs even when loading failed.
        /// </summary>
        private bool LoadDirectories(TreeNodeAdv parent, DirectoryInfo directoryInfo)
        {
            bool bSuccess = false;
            if (directoryInfo.Exists)
            {
                DirectoryInfo[] directoriesInfo = null;
                try
                {
                    directoriesInfo = directoryInfo.GetDirectories();
                    bSuccess = true;
                }
                catch (Exception eDirInfo)
                {
                    if (eDirInfo is UnauthorizedAccessException)
                    {
                        MessageBoxEx.Show(Translator.TranslateString("ACCESS_DENIED_MSG"), Translator.TranslateString("ACCESS_DENIED_TITLE"));
                    }
                    else
                    {
                        throw;
                    }
                }
                if (directoriesInfo != null)
                {
                    //ADD SUBDIRECTORIES FIRST
                    foreach (DirectoryInfo dirInfo in directoriesInfo)
                    {
                        AddDirectoryInfoNode(parent, dirInfo);
                    }
                    //ADD FILES
                    FileInfo[] files = directoryInfo.GetFiles("*.vp0");
                    foreach (FileInfo file in files)
                        AddFileInfoNode(parent, file);
                }
            }
            parent.SortOrder = SortOrder.Ascending;
            Sort(parent, this.multiColumnTreeView1.Columns[0]);
            return bSuccess;
        }
        /// <summary>
        /// Adds only the *.vp0 files of a folder, then sorts by name. The GetDirectories call only
        /// tests access: on access denied it shows a message, returns false and adds no files; its
        /// result is otherwise ignored.
        /// </summary>
        private bool LoadFiles(TreeNodeAdv parent, DirectoryInfo directoryInfo)
        {
            bool bSuccess = false;
            if (directoryInfo.Exists)
            {
                DirectoryInfo[] directoriesInfo = null;
                try
                {
                    directoriesInfo = directoryInfo.GetDirectories();
                    bSuccess = true;
                }
                catch (Exception eDirInfo)
                {
                    if (eDirInfo is UnauthorizedAccessException)
                    {
                        MessageBox.Show(Translator.TranslateString("ACCESS_DENIED_MSG"), Translator.TranslateString("ACCESS_DENIED_TITLE"));
                    }
                    else
                    {
                        throw;
                    }
                }
                if (directoriesInfo != null)
                {
                    //ADD FILES
                    FileInfo[] files = directoryInfo.GetFiles("*.vp0");
                    foreach (FileInfo file in files)
                        AddFileInfoNode(parent, file);
                }
            }
            parent.SortOrder = SortOrder.Ascending;
            Sort(parent, this.multiColumnTreeView1.Columns[0]);
            return bSuccess;
        }

        #endregion //TREE LOAD CODE END
        #region Grid Data

        /// <summary>
        /// Rebuilds m_data from _installInfo inside a grid update. With XML contents it adds a
        /// general section: a titled header, a blank header and eight label/value rows. Database
        /// and file sections follow, each headed by blank, title and blank rows only when it has
        /// items. Example: XML present, two databases and no files gives 10 + 3 + 2 = 15 entries,
        /// and the grid shows 15 rows under the caption row.
        /// </summary>
        public void RefreshData()
        {
            BeginUpdate();
            // A package without XML contents keeps the version the form starts with, not the
            // previous package's.
            m_dPackageVersion = 1.0;
            if (m_data == null)
            {
                m_data = new List<object>();
            }
            else
            {
                // Clearing and trimming reuses the list instance that the grid events already
                // reference.
                m_data.Clear();
                m_data.TrimExcess();
            }
            if (_installInfo != null)
            {
                if (_installInfo.XMLContents != null)
                {
                    m_data.Add(new GridDisplayItem(m_GeneralInfo, null, "Header"));
                    m_data.Add(new GridDisplayItem(null, null, "Header"));
                    m_data.Add(new GridDisplayItem(m_Comment, _installInfo.Comment, "Text"));
                    m_data.Add(new GridDisplayItem(m_ComputerPackageCreatedOn, _installInfo.XMLContents.ComputerName, "Text"));

                    m_data.Add(new GridDisplayItem(m_PackageVersion, _installInfo.PackageVersion, "Text"));
                    // Parsing with en-US reads "1.4" as 1.4 under any user culture. A string that
                    // fails to parse sets m_dPackageVersion to 0, which takes the pre-1.4 paths
                    // here and in the grid.
                    CultureInfo ci = System.Globalization.CultureInfo.GetCultureInfo("en-us");
                    double.TryParse(_installInfo.PackageVersion, NumberStyles.Any, ci, out m_dPackageVersion);
                    // From 1.4 the application version is stored in the XML; older packages derive
                    // it from the first database's schema number, and the row carries
                    // m_Ver1_4_Required as its tip.
                    if (m_dPackageVersion >= 1.4)
                        m_data.Add(new GridDisplayItem(m_VoyagerVersion, _installInfo.XMLContents.ApplicationVersion, "Text"));
                    else
                        m_data.Add(new GridDisplayItem(m_VoyagerVersion, GetApplicationVersion(_installInfo.ItemList), "Text", m_Ver1_4_Required));

                    m_data.Add(new GridDisplayItem(m_PackageCreator, _installInfo.XMLContents.Creator, "Text"));
                    m_data.Add(new GridDisplayItem(m_CulturePackagecreatedIn, _installInfo.XMLContents.CurrentCulture, "Text"));
                    m_data.Add(new GridDisplayItem(m_PackageCreationTime, _installInfo.XMLContents.PackageCreationTime, "Text"));
                    m_data.Add(new GridDisplayItem(m_PackageType, _installInfo.PublishType.ToString(), "Text"));

                }

                // Items are split by type so that every database row comes before any file row,
                // whatever order ItemList has; items of other types are not shown.
                List<PackageItem> DatabaseItems = new List<PackageItem>();
                List<PackageItem> FileItems = new List<PackageItem>();
                bool bHeaderAdded = false;
                if (_installInfo.ItemList != null)
                {
                    foreach (PackageItem packageItem in _installInfo.ItemList)
                    {
                        if (packageItem is PackageDatabaseItem)
                        {
                            DatabaseItems.Add(packageItem);
                        }
                        else if (packageItem is PackageFileItem)
                        {
                            FileItems.Add(packageItem);
                        }
                    }
                }
                foreach (PackageItem packageItem in DatabaseItems)
                {
                    if (bHeaderAdded == false)
                    {
                        m_data.Add(new GridDisplayItem(null, null, "Header"));
                        m_data.Add(new GridDisplayItem(m_DatabaseList, null, "Header"));
                        m_data.Add(new GridDisplayItem(null, null, "Header"));
                        bHeaderAdded = true;
                    }
                    m_data.Add(packageItem);
                }
                bHeaderAdded = false;
                foreach (PackageItem packageItem in FileItems)
                {
                    if (bHeaderAdded == false)
                    {
                        m_data.Add(new GridDisplayItem(null, null, "Header"));
                        m_data.Add(new GridDisplayItem(m_FileList, null, "Header"));
                        m_data.Add(new GridDisplayItem(null, null, "Header"));
                        bHeaderAdded = true;
                    }
                    m_data.Add(packageItem);
                }
                // A package that may not be installed gets a message every time this runs. If
                // validation with 7zr.exe from AppData.BaseFolder fails, the error is logged and a
                // validation message is shown; otherwise the message names the package's publish
                // type.
                if (!_installInfo.AllowInstall)
                {
                    //verify that the package is packed with 7zr.exe
                    Voyager7z v7z =new Voyager7z();
                    string sBaseFolder = AppData.BaseFolder;
                    string sSevenZrLocation = sBaseFolder + "7zr.exe";                
                    if (!v7z.ValidatePackage(sSevenZrLocation, VP0File))
                    {
                        Log.Error( v7z.ToString());
                        string MsgNoInstall = Translator.TranslateString("PACKAGE_VALIDATION_FAILED");
                        string TitleNoInstall = Translator.TranslateString("CANNOT_INSTALL_TITLE");
                        MessageBoxEx.Show(MsgNoInstall, TitleNoInstall);
                    }
                    else
                    {
                        string MsgNoInstall = Translator.TranslateString("CANNOT_INSTALL_MSG1");
                        string MsgNoInstall2 = Translator.TranslateString("CANNOT_INSTALL_MSG2");
                        string TitleNoInstall = Translator.TranslateString("CANNOT_INSTALL_TITLE");
                        MessageBoxEx.Show(MsgNoInstall + _installInfo.PublishType.ToString() + MsgNoInstall2, TitleNoInstall);
                    }
                }
            }
            EndUpdate();
        }

        /// <summary>
        /// Returns the version string for the schema number of the first database item, or
        /// m_NotApplicable when there is no database item, no list, or the schema number is not a
        /// positive integer. It iterates _installInfo.ItemList and only checks the argument for
        /// null; RefreshData passes that same list.
        /// </summary>
        private string GetApplicationVersion(ArrayList alInstallInfoItemList)
        {
            string sApplicationVersion = m_NotApplicable;
            if (alInstallInfoItemList != null)
            {
                bool bDatabaseFound = false;
                foreach (PackageItem pkgItem in _installInfo.ItemList)
                {
                    if (pkgItem is PackageDatabaseItem)
                    {
                        if (bDatabaseFound == false)
                        {
                            bDatabaseFound = true;
                            int nSchemaVersion = 0;
                            int.TryParse((pkgItem as PackageDatabaseItem).SchemaVersion, out nSchemaVersion);
                            if (nSchemaVersion > 0)
                            {
                                string sAppVersionFromPackage = AppData.GetVersionString(nSchemaVersion);
                                sApplicationVersion = sAppVersionFromPackage;
                            }
                        }
                    }
                }
            }
            return sApplicationVersion;
        }
        #endregion //grid data
        /// <summary>
        /// The designer sets DialogResult.OK on this button, so the dialog closes with OK without
        /// code here; the public properties below expose the selection afterwards.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds InstallInfo.InstallItemList from every checked PackageItem in m_data, in grid
        /// order (databases before files). It reuses the existing list after clearing it, or
        /// creates one, and does nothing when no package or row list exists.
        /// </summary>
        private void TallyItemsToInstall()
        {
            if (m_data != null && _installInfo != null)
            {
                if (_installInfo.InstallItemList != null)
                {
                    _installInfo.InstallItemList.Clear();
                    _installInfo.InstallItemList.TrimToSize();
                }
                else
                {
                    _installInfo.InstallItemList = new ArrayList();
                }
                foreach (object item in m_data)
                {
                    if (item != null
                        && item is PackageItem
                        && (item as PackageItem).Checked)
                    {
                        _installInfo.InstallItemList.Add((PackageItem)item);
                    }
                }
            }
        }

        #region Grid Events

        /// <summary>
        /// Applies the application colour scheme to each cell first, even in design mode, then sets
        /// black text, removes bold from row 0 and turns on auto size for valid columns.
        /// </summary>
        private void grid_PrepareViewStyleInfo(object sender, Syncfusion.Windows.Forms.Grid.GridPrepareViewStyleInfoEventArgs e)
        {
            AppData.ApplyColorScheme(grid, e);
            if (DesignMode)
            {
                return;
            }
            if (!ValidateColumn(e.ColIndex))
            {
                return;
            }
            Guid guidColumn = m_GridColumns.Get_ColumnID(e.ColIndex);
            e.Style.TextColor = Color.Black;
            if (e.RowIndex == 0)
                e.Style.Font.Bold = false;
            e.Style.AutoSize = true;
        }

        /// <summary>
        /// Supplies every cell on demand. Row 0 shows captions, and the schema column uses the
        /// m_Version label. Rows 1 to m_data.Count read m_data[row - 1]: display rows put their
        /// label in the select column and their value and tip in the item info column. Package rows
        /// show a checkbox, a name, a type, a version and a revision.
        /// </summary>
        private void grid_QueryCellInfo(object sender, Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventArgs e)
        {
            // Row m_data.Count is allowed because it maps to the last index, Count - 1.
            if (e.RowIndex < 0
                || m_data == null
                || e.RowIndex > m_data.Count)
            {
                return;
            }
            if (!ValidateColumn(e.ColIndex))
            {
                return;
            }
            Guid guidColumn = m_GridColumns.Get_ColumnID(e.ColIndex);
            e.Style.Font.Facename = "Microsoft Sans Serif";
            e.Style.Font.Size = 8.25f;
            e.Style.Font.Bold = false;
            e.Style.WrapText = false;
            // The item text caption is left empty because grid_QueryCoveredRange merges columns 1
            // and 2 in row 0, so m_sItem from the select column spans both.
            if (e.RowIndex == 0)
            {
                if (guidColumn.Equals(guidCol_SelectItem))
                {
                    e.Style.CellType = "Static";
                    e.Style.Text = m_sItem;
                    e.Handled = true;
                }
                else if (guidColumn.Equals(guidCol_ItemInfo))
                {
                    e.Style.CellType = "Static";
                    e.Style.Text = m_sItemInfo;
                    e.Handled = true;
                }
                else if (guidColumn.Equals(guidCol_Schema))
                {
                    e.Style.CellType = "Static";
                    e.Style.Text = m_Version;
                    e.Handled = true;
                }
                else if (guidColumn.Equals(guidCol_Revision))
                {
                    e.Style.CellType = "Static";
                    e.Style.Text = m_sRevision;
                    e.Handled = true;
                }
            }
            else
            {
                object item = m_data[e.RowIndex - 1];
                if (item is GridDisplayItem)
                {
                    GridDisplayItem displayItem = (GridDisplayItem)item;
                    if (guidColumn.Equals(guidCol_SelectItem))
                    {
                        // Columns 1 and 2 are merged for display rows, so this label spans the
                        // checkbox and item text columns; headers get bold text and a 10 pixel
                        // margin.
                        e.Style.CellType = "Static";
                        e.Style.Text = displayItem.Col1Text;
                        if (displayItem.Type.Equals("Header"))
                        {
                            e.Style.TextMargins.Left = 10;
                            e.Style.Font.Bold = true;
                        }
                        else
                        {
                            e.Style.TextMargins.Left = 3;
                        }
                        e.Handled = true;
                    }
                    else if (guidColumn.Equals(guidCol_ItemInfo))
                    {
                        e.Style.CellType = "Static";
                        e.Style.CellTipText = displayItem.Col2TipText;
                        e.Style.Text = displayItem.Col2Text;
                        e.Handled = true;
                    }
                }
                else if (item is PackageItem)
                {
                    PackageItem packageItem = (PackageItem)item;
                    if (guidColumn.Equals(guidCol_SelectItem))
                    {
                        e.Style.CellType = "CheckBox";
                        e.Style.CheckBoxOptions.CheckedValue = "1";
                        e.Style.CheckBoxOptions.UncheckedValue = "0";
                        e.Style.HorizontalAlignment = GridHorizontalAlignment.Center;
                        // Convert.ToInt16(true) is 1 and Convert.ToInt16(false) is 0, matching the
                        // "1" and "0" checkbox values.
                        e.Style.CellValue = Convert.ToInt16(packageItem.Checked);
                        // Checkboxes can be edited only when the package allows installation;
                        // otherwise grid_SaveCellInfo is never reached for them.
                        if (_installInfo != null && _installInfo.AllowInstall)
                        {
                            e.Style.ReadOnly = false;
                        }
                        else
                        {
                            e.Style.ReadOnly = true;
                        }
                        e.Handled = true;
                    }
                    else if (guidColumn.Equals(guidCol_ItemText))
                    {
                        // Exact type comparison: an object of a subclass of either item type
                        // matches neither branch and leaves these cells blank.
                        if (packageItem.GetType().Equals(typeof(PackageDatabaseItem)))
                        {
                            e.Style.CellType = "Static";
                            e.Style.Text = (packageItem as PackageDatabaseItem).DisplayName;
                            e.Handled = true;
                        }
                        else if (packageItem.GetType().Equals(typeof(PackageFileItem)))
                        {
                            e.Style.CellType = "Static";
                            e.Style.Text = (packageItem as PackageFileItem).DisplayName;
                            e.Handled = true;
                        }
                    }
                    else if (guidColumn.Equals(guidCol_ItemInfo))
                    {
                        if (packageItem.GetType().Equals(typeof(PackageDatabaseItem)))
                        {
                            e.Style.CellType = "Static";
                            e.Style.Text = packageItem.Type;
                            e.Handled = true;
                        }
                        else if (packageItem.GetType().Equals(typeof(PackageFileItem)))
                        {
                            e.Style.CellType = "Static";
                            e.Style.Text = (packageItem as PackageFileItem).FileType;
                            e.Handled = true;
                        }
                    }
                    else if (guidColumn.Equals(guidCol_Schema))
                    {
                        if (packageItem.GetType().Equals(typeof(PackageDatabaseItem)))
                        {
                            e.Style.CellType = "Static";
                            // Packages of 1.4 and later store a database version string; older
                            // ones convert the schema number through AppData.GetVersionString,
                            // where an unparsable number becomes 0, and the tip explains the
                            // limitation.
                            if (m_dPackageVersion >= 1.4)
                                e.Style.Text = (packageItem as PackageDatabaseItem).DatabaseVersion;
                            else
                            {
                                int nSchemaVersion = 0;
                                int.TryParse((packageItem as PackageDatabaseItem).SchemaVersion, out nSchemaVersion);
                                e.Style.Text = AppData.GetVersionString(nSchemaVersion);
                                e.Style.CellTipText = m_Ver1_4_Required;
                            }
                            e.Handled = true;
                        }
                    }
                    else if (guidColumn.Equals(guidCol_Revision))
                    {
                        if (packageItem.GetType().Equals(typeof(PackageDatabaseItem)))
                        {
                            // Server databases leave the revision cell empty.
                            if ((packageItem as PackageDatabaseItem).renlenorDataBase.DBType !=
                                 V6DataManager.DataBaseType.Server)
                            {
                                e.Style.CellType = "Static";
                                e.Style.Text = (packageItem as PackageDatabaseItem).renlenorDataBase.RevisionNumber.ToString();
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
            // Marks every cell as handled, so the grid never falls back to its own stored values
            // and unmatched cells stay blank.
            e.Handled = true;
        }

        /// <summary>
        /// Fixed at 5 to match the five columns added in DefineGridColumns.
        /// </summary>
        private void grid_QueryColCount(object sender, Syncfusion.Windows.Forms.Grid.GridRowColCountEventArgs e)
        {
            e.Count = 5;
            e.Handled = true;
        }

        /// <summary>
        /// Fixed widths for four columns; the item text column takes the rest. The 325 is 25 + 150
        /// + 75 + 75, so a client width of 800 gives item text 475. Indexes outside 1 to 5 keep the
        /// grid's default width.
        /// </summary>
        private void grid_QueryColWidth(object sender, Syncfusion.Windows.Forms.Grid.GridRowColSizeEventArgs e)
        {
            if (!ValidateColumn(e.Index))
            {
                return;
            }
            Guid guidColumn = m_GridColumns.Get_ColumnID(e.Index);


            if (guidColumn.Equals(guidCol_SelectItem))
            {
                e.Size = 25;
                e.Handled = true;
            }
            else if (guidColumn.Equals(guidCol_ItemText))
            {
                e.Size = grid.ClientSize.Width - 325;
                e.Handled = true;
            }
            else if (guidColumn.Equals(guidCol_ItemInfo))
            {
                e.Size = 150;
                e.Handled = true;
            }
            else if (guidColumn.Equals(guidCol_Schema))
            {
                e.Size = 75;
                e.Handled = true;
            }
            else if (guidColumn.Equals(guidCol_Revision))
            {
                e.Size = 75;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Data rows 1 to m_data.Count follow the caption row 0. While m_data is null, the event is
        /// left unhandled and the grid keeps its own count.
        /// </summary>
        private void grid_QueryRowCount(object sender, Syncfusion.Windows.Forms.Grid.GridRowColCountEventArgs e)
        {
            if (m_data != null)
            {
                e.Count = m_data.Count;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Must be paired with EndUpdate. It first pumps pending window messages, drops cached cell
        /// data so the next paint requeries m_data, disables the command stack so rebuilds are not
        /// recorded as edits, suspends painting and freezes scrolling.
        /// </summary>
        public void BeginUpdate()
        {
            Application.DoEvents();
            grid.ResetVolatileData();
            grid.CommandStack.Enabled = false;
            grid.BeginUpdate();
            grid.ScrollFrozen = true;
        }

        /// <summary>
        /// Reverses BeginUpdate, fits row heights over every cell from (0, 0) to the current row
        /// and column counts, redraws, and re-enables the grid.
        /// </summary>
        public void EndUpdate()
        {
            grid.ScrollFrozen = false;
            grid.CommandStack.Enabled = true;
            grid.RowHeights.ResizeToFit(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cells(0, 0, grid.RowCount, grid.ColCount), Syncfusion.Windows.Forms.Grid.GridResizeToFitOptions.None);
            grid.Refresh();
            grid.EndUpdate(true);
            grid.Enabled = true;
        }
        /// <summary>
        /// After a cell paints, draws a "GradientLine" image along the bottom 4 pixels of titled
        /// header rows in the first two columns, the underline under section titles. Blank header
        /// rows, whose label is null or empty, get none.
        /// </summary>
        private void grid_CellDrawn(object sender, Syncfusion.Windows.Forms.Grid.GridDrawCellEventArgs e)
        {
            if (DesignMode
                || e.RowIndex < 1
                || m_data == null
                || e.RowIndex > m_data.Count)
            {
                return;
            }
            if (!ValidateColumn(e.ColIndex))
            {
                return;
            }
            Guid guidColumn = m_GridColumns.Get_ColumnID(e.ColIndex);
            if (guidColumn.Equals(guidCol_SelectItem) || guidColumn.Equals(guidCol_ItemText))
            {
                object item = m_data[e.RowIndex - 1];
                if (item != null && item is GridDisplayItem)
                {
                    GridDisplayItem displayItem = (GridDisplayItem)item;
                    if (displayItem.Type.Equals("Header")
                        && !String.IsNullOrEmpty(displayItem.Col1Text))
                    {
                        Rectangle rctBounds;
                        Rectangle rctTextBounds = e.Bounds;
                        rctBounds = AppData.GetRectangle(rctTextBounds.X, e.Bounds.Bottom - 4, 200, 4, 0, e.Bounds.Right);
                        GTImageUtil.DrawImage(e.Graphics, GTImageUtil.GetImage("GradientLine"), rctBounds, false);
                    }
                }
            }
        }

        /// <summary>
        /// Merges columns 1 and 2 in the caption row and in every display row, so labels span the
        /// checkbox and item text columns; package rows keep a separate checkbox and name.
        /// </summary>
        private void grid_QueryCoveredRange(object sender, Syncfusion.Windows.Forms.Grid.GridQueryCoveredRangeEventArgs e)
        {
            if (e.RowIndex < 0
               || m_data == null
               || e.RowIndex > m_data.Count)
            {
                return;
            }
            if (!ValidateColumn(e.ColIndex))
            {
                return;
            }
            Guid guidColumn = m_GridColumns.Get_ColumnID(e.ColIndex);
            if (e.RowIndex == 0)
            {
                if (guidColumn.Equals(guidCol_SelectItem) || guidColumn.Equals(guidCol_ItemText))
                {
                    e.Range = GridRangeInfo.Cells(0, 1, 0, 2);
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                object item = m_data[e.RowIndex - 1];
                if (item is GridDisplayItem)
                {
                    if (guidColumn.Equals(guidCol_SelectItem) || guidColumn.Equals(guidCol_ItemText))
                    {
                        e.Range = GridRangeInfo.Cells(e.RowIndex, 1, e.RowIndex, 2);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Commits a checkbox click on a package row. It flips Checked instead of reading the new
        /// cell value, so each save event toggles the item exactly once. It then rebuilds the
        /// install list, re-evaluates OK and repaints. Always marked handled, so the grid stores
        /// nothing itself.
        /// </summary>
        private void grid_SaveCellInfo(object sender, Syncfusion.Windows.Forms.Grid.GridSaveCellInfoEventArgs e)
        {
            if (e.RowIndex < 0
                || m_data == null
                || e.RowIndex > m_data.Count)
            {
                return;
            }
            if (!ValidateColumn(e.ColIndex))
            {
                return;
            }
            Guid guidColumn = m_GridColumns.Get_ColumnID(e.ColIndex);
            if (guidColumn.Equals(guidCol_SelectItem)
                && e.RowIndex > 0)
            {
                object item = m_data[e.RowIndex - 1];
                if (item != null
                    && item is PackageItem)
                {
                    (item as PackageItem).Checked = !(item as PackageItem).Checked;
                    TallyItemsToInstall();
                    EnableControls();
                    grid.ResetVolatileData();
                    grid.Refresh();
                }
            }
            e.Handled = true;
        }
        #endregion //Grid Events
        #region Properties
        /// <summary>
        /// Checked items as collected by TallyItemsToInstall, or null when no package is loaded.
        /// </summary>
        public ArrayList PackageItems
        {
            get
            {
                ArrayList itemList = null;
                if (_installInfo != null)
                {
                    itemList = _installInfo.InstallItemList;
                }
                return itemList;
            }
        }

        public string ExtractDirectory
        {
            get
            {
                string sExtractDirectory = null;
                if (_installInfo != null)
                {
                    sExtractDirectory = _installInfo.ExtractDirectory;
                }
                return sExtractDirectory;
            }
        }

        /// <summary>
        /// Path of the selected package file; RefreshData also passes it to the 7zr.exe validation.
        /// </summary>
        public string VP0File
        {
            get
            {
                string sVP0File = null;
                if (_installInfo != null)
                {
                    sVP0File = _installInfo.VP0FileName;
                }
                return sVP0File;
            }
        }

        /// <summary>
        /// PublishType.NotSet when no package is loaded.
        /// </summary>
        public PublishType PackagePublishType
        {
            get
            {
                PublishType publishType = PublishType.NotSet;
                if (_installInfo != null)
                {
                    publishType = _installInfo.PublishType;
                }
                return publishType;
            }
        }

        /// <summary>
        /// Raw version string from the package, unparsed; RefreshData parses the same string with
        /// en-US rules.
        /// </summary>
        public string PackageVersion
        {
            get
            {
                string sPackageVersion = null;
                if (_installInfo != null)
                {
                    sPackageVersion = _installInfo.PackageVersion;
                }
                return sPackageVersion;
            }
        }
        #endregion

        /// <summary>
        /// OK is enabled only when a package is loaded and InstallInfo.ReadyToInstall returns true;
        /// it runs after every selection change and checkbox toggle.
        /// </summary>
        private void EnableControls()
        {
            if (_installInfo != null)
                btnOk.Enabled = _installInfo.ReadyToInstall();
            else
                btnOk.Enabled = false;
        }

        /// <summary>
        /// For database rows it rebuilds the Note tooltip text before passing the hover on with key
        /// 2; every other row passes -1, which matches no registered entry. Packages of 1.3 and
        /// later list client, language, checkout, archive and date details, and then, after a blank
        /// line, the details of the source database. Older packages show a single prompt.
        /// </summary>
        private void grid_CellMouseHover(object sender, Syncfusion.Windows.Forms.Grid.GridCellMouseEventArgs e)
        {
            if (e.RowIndex <= 0
                || m_data == null
                || e.RowIndex > m_data.Count)
            {
                return;
            }
            if (!ValidateColumn(e.ColIndex))
            {
                return;
            }
            object item = m_data[e.RowIndex - 1];
            if (item != null
                && item is PackageDatabaseItem)
            {
                StringBuilder sb = new StringBuilder();
                PackageDatabaseItem pkgDbItem = item as PackageDatabaseItem;
                if (m_dPackageVersion >= 1.3)
                {
                    sb.Append(m_ClientName);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.ClientName);
                    sb.Append("\n");
                    sb.Append(m_DatabaseLang);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.DatabaseLanguage);
                    sb.Append("\n");
                    sb.Append(m_IsCheckout);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.IsCheckout.ToString());
                    sb.Append("\n");
                    sb.Append(m_HasCheckouts);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.HasCheckouts.ToString());
                    sb.Append("\n");
                    sb.Append(m_IsArchived);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.IsArchived.ToString());
                    sb.Append("\n");
                    sb.Append(m_CreationDate);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.CreationDate);
                    sb.Append("\n");
                    sb.Append(m_ModifiedDate);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.ModifiedDate);
                    sb.Append("\n");
                    sb.Append(m_PublishDate);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.PublishDate);
                    sb.Append("\n");
                    sb.Append(m_UnlockKey);
                    // The key is appended only when it is not Guid.Empty, so the label then ends
                    // the line with no value.
                    if (!pkgDbItem.UnlockKey.Equals(Guid.Empty))
                    {
                        sb.Append(" ");
                        sb.Append(pkgDbItem.UnlockKey.ToString());
                    }
                    sb.Append("\n");
                    sb.Append("\n");
                    sb.Append(m_CreFroDBName);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.CreatedFromDBName);
                    sb.Append("\n");
                    sb.Append(m_CreFroDBRevNum);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.CreatedFromDBRevisionNumber);
                    sb.Append("\n");
                    sb.Append(m_CreFroDBPubDt);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.CreatedFromDBPublishDate);
                    sb.Append("\n");
                    sb.Append(m_CreFroDBFileID);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.CreatedFromDBFileID);
                    sb.Append("\n");
                    sb.Append(m_CreFroDBRevID);
                    sb.Append(" ");
                    sb.Append(pkgDbItem.CreatedFromDBRevisionID);
                }
                else
                    sb.Append(m_OldPkgToolTip);
                // Tooltip width is the measured width of the item's text in the hovered cell's
                // font, converted through Int16.
                SizeF s = grid[e.RowIndex, e.ColIndex].GetGridModel().GetGraphicsProvider().Graphics.MeasureString(pkgDbItem.Text, grid[e.RowIndex, e.ColIndex].Font.GdipFont);
                _tooltips[GT_Util.IconType.Note].Width = (int)Convert.ToInt16(s.Width);
                _tooltips[GT_Util.IconType.Note].Text = sb.ToString();
                _tooltips.OnGridCellMouseHover(e, (int)Convert.ToInt16(ItemType.PackageDatabaseItem));
            }
            else
            {
                _tooltips.OnGridCellMouseHover(e, -1);
            }
        }
        #region TREE EVENTS CODE

        /// <summary>
        /// Lazy loading: a node is filled the first time it expands and is skipped once it has
        /// children. A folder with nothing in it is scanned again on every expand. A failed load,
        /// or a drive that is not ready, cancels the expansion; the not-ready case first shows a
        /// message with the drive name.
        /// </summary>
        private void multiColumnTreeView1_BeforeExpand(object sender, TreeViewAdvCancelableNodeEventArgs e)
        {
            TreeNodeAdv treeNode = e.Node;
            if (treeNode.Nodes.Count > 0)
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            // Skipped while LoadDirectoriesRecursive expands nodes itself and fills them directly.
            if (!m_bLoading)
            {
                if (treeNode.Tag is DriveInfo)
                {
                    if ((treeNode.Tag as DriveInfo).IsReady)
                    {
                        this.multiColumnTreeView1.BeginUpdate();
                        DriveInfo driveInfo = (DriveInfo)treeNode.Tag;
                        if (!LoadDirectories(treeNode, driveInfo.RootDirectory))
                        {
                            e.Cancel = true;
                        }
                        this.multiColumnTreeView1.EndUpdate(true);
                    }
                    else
                    {
                        string sDriveName = null;
                        if (treeNode != null)
                        {
                            sDriveName = treeNode.Text;
                        }
                        MessageBoxEx.Show(Translator.TranslateString("DRIVE_NOT_READY_MSG") + " " + sDriveName,
                                Translator.TranslateString("DRIVE_NOT_READY_TITLE"));
                        e.Cancel = true;
                    }
                }
                else if (treeNode.Tag is DirectoryInfo)
                {
                    if (!LoadDirectories(treeNode, ((DirectoryInfo)(treeNode.Tag))))
                    {
                        e.Cancel = true;
                    }
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Header click: sorts the children of the selected node when it is expanded, otherwise the
        /// top-level nodes, reversing the previous order. Name (tag 0) always sorts. Size and date
        /// (tags 1 and 2) sort only when a file node is visible below, because folder nodes have no
        /// size or date sub items.
        /// </summary>
        private void multiColumnTreeView1_ColumnClick(object sender, Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeViewColumnSelectedChangedEventArgs e)
        {
            TreeColumnAdv tColumnAdv = e.Column;
            if (tColumnAdv != null)
            {
                if (tColumnAdv.Tag != null)
                {
                    // A Tag that does not parse sets m_LastColClicked to 0, the name column; a
                    // null Tag keeps the previous value.
                    int.TryParse(tColumnAdv.Tag.ToString(), out m_LastColClicked);
                }
                TreeNodeAdv tNodeParent = this.multiColumnTreeView1.Root;
                if (this.multiColumnTreeView1.SelectedNode != null && this.multiColumnTreeView1.SelectedNode.Expanded)
                {
                    tNodeParent = this.multiColumnTreeView1.SelectedNode;
                }
                if (tNodeParent != null)
                {
                    bool bSort = false;
                    switch (m_LastColClicked)
                    {
                        case 0: //Name is displayed at all times and can always sort
                            bSort = true;
                            break;
                        case 1:
                        case 2: //size & date displayed only for FileInfo
                            bSort = HasVisibleFileInfoNode(tNodeParent);
                            break;
                    }
                    if (bSort)
                    {
                        SetNextSortOrder(tNodeParent);
                        Sort(tNodeParent, tColumnAdv);
                    }
                }
            }
        }

        /// <summary>
        /// Selecting a package file loads it as a new InstallInfo and saves its folder as the one
        /// Form1_Load reopens. Reselecting the same path keeps the loaded package, and a file that
        /// no longer exists leaves the previous package in place. Selecting anything else drops the
        /// package. Every branch then refreshes the grid, the install list and the OK button.
        /// </summary>
        private void multiColumnTreeView1_AfterSelect(object sender, EventArgs e)
        {
            TreeNodeAdv tNodeAdv = this.multiColumnTreeView1.SelectedNode;
            if ((tNodeAdv != null) && (tNodeAdv.Tag is FileInfo))
            {
                Cursor.Current = Cursors.WaitCursor;
                FileInfo fInfo = (FileInfo)tNodeAdv.Tag;
                if (fInfo.Exists)
                {
                    if ((String.IsNullOrEmpty(m_sSelectedFileName)) || (!m_sSelectedFileName.Equals(fInfo.FullName)))
                    {
                        m_sSelectedFileName = fInfo.FullName;
                        _installInfo = new InstallInfo(m_sSelectedFileName, false);
                        Properties.Settings.Default.frmInstallPackage_Last_Folder_Browsed = System.IO.Path.GetDirectoryName(m_sSelectedFileName);
                        Properties.Settings.Default.Save();
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            else
            {
                _installInfo = null;
                m_sSelectedFileName = null;
                // Forces a full collection and waits for finalizers so the dropped package's
                // objects are finalized before the grid is rebuilt.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            RefreshData();
            TallyItemsToInstall();
            EnableControls();
        }

        /// <summary>
        /// True if any direct child is a file node; otherwise it searches expanded children depth
        /// first and stops descending after the first hit. Collapsed subtrees are ignored because
        /// their files are not on screen.
        /// </summary>
        bool HasVisibleFileInfoNode(TreeNodeAdv parent) //Only call this when user clicks on a header
        {
            bool bResult = false;
            foreach (TreeNodeAdv tCurrent in parent.Nodes)
            {
                if (tCurrent.Tag != null && tCurrent.Tag is FileInfo)
                {
                    bResult = true;
                }
            }
            if (!bResult)
            {
                foreach (TreeNodeAdv tChild in parent.Nodes)
                {
                    if (tChild.Expanded)
                    {
                        if (!bResult)
                            bResult = HasVisibleFileInfoNode(tChild);
                    }
                }
            }
            return bResult;
        }
        /// <summary>
        /// Toggles between ascending and descending; any other order, such as none, becomes
        /// ascending.
        /// </summary>
        private void SetNextSortOrder(TreeNodeAdv node)
        {
            if (node.SortOrder == SortOrder.Ascending)
            {
                node.SortOrder = SortOrder.Descending;
            }
            else
            {
                node.SortOrder = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// Sorts a node's children by the given column. The column's tag updates m_LastColClicked,
        /// so SortRecursive and LoadDirectories reset it to the name column. The parent's order is
        /// copied to its children when expanded. ColIndex is set on the CompareItem type itself, so
        /// the last Sort call decides the column that every CompareItem instance compares.
        /// </summary>
        private void Sort(TreeNodeAdv parent, TreeColumnAdv col)
        {
            if ((parent != null) && (col != null))
            {
                if (col.Tag != null)
                {
                    int.TryParse(col.Tag.ToString(), out m_LastColClicked);
                }
                if (parent.Expanded)
                {
                    foreach (TreeNodeAdv tNode in parent.Nodes)
                    {
                        tNode.SortOrder = parent.SortOrder;
                    }
                }
                CompareItem.ColIndex = m_LastColClicked;
                col.Comparer = new CompareItem();
                parent.Comparer = new CompareItem();
                parent.Sort();
            }
        }

        #endregion //TREE EVENTS CODE END
    }

}
