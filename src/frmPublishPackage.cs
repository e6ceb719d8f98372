/*
 * Runs a dialog where the user picks a package type, ticks databases, adds extra files, and sets a
 * comment, target file name and compression level, then builds the package through PublishInfo and
 * PackageFile. The constructor builds a PublishInfo from the database. On Load, _init sets which
 * options are visible and enabled, restores a preferred radio button and fills both lists.
 * Checking a radio button sets PublishInfo.PublishType from that button and the executable type,
 * then refills the lists and re-runs EnableControls. Each edit to the comment, file name, database
 * checks or file list asks PublishInfo.IsPackageValid again to enable or disable the create
 * button. ExecutePackageCreation copies the final control state into PublishInfo and creates the
 * package.
 */
using System;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;
using System.Collections;
using Renlenor.ApplicationData;

namespace Renlenor.Packaging
{
    /// <summary>
    /// The working state lives in _pi. Most handlers push control changes into it or read values
    /// back from it, so control events and PublishInfo updates interleave.
    /// </summary>
    public class frmPublishPackage : GT_Util.GTForm 
    {
        /// <summary>
        /// Owns imageList1 and both tab items, which InitializeComment creates with this container;
        /// Dispose releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GT_Util.GTRadioButton rbCustom;
        private GT_Util.GTTextBox textBoxFilename;
        private GT_Util.GTButton buttonPackageFile;
        private GT_Util.GTButton buttonCancel;
        private GT_Util.GTButton buttonCreatePackage;
        private GT_Util.GTRadioButton rbSupport;
        private GT_Util.GTTextBox textBoxComment;
        private DevComponents.DotNetBar.Controls.GroupPanel groupBox1;
        private GT_Util.GTListView clbOtherDBs;
        private DevComponents.DotNetBar.Controls.GroupPanel groupBox3;
        private GT_Util.GTListView lstOtherFiles;
        private GT_Util.GTButton btnAddFile;
        private GT_Util.GTButton buttonRemoveFile;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private GT_Util.GTRadioButton rbNationalInstall;
        private GT_Util.GTRadioButton rbGTIInstall;
        private GT_Util.GTRadioButton rbCheckIn;
        private GT_Util.GTPanelEx gtPanelEx1;
        private GT_Util.GTPanelEx gtPanelEx2;
        private GT_Util.GTPanelEx gtPanelEx4;
        private System.Windows.Forms.Panel pnlProperties;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        private DevComponents.DotNetBar.TabItem tabItem1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel2;
        private DevComponents.DotNetBar.TabItem tabItem2;
        private System.Windows.Forms.Panel groupBox2;
        private System.Windows.Forms.Panel pnlContents;
        private System.Windows.Forms.ImageList imageList1;
        private GT_Util.GTPanelEx gtPanelEx3;
        private System.Windows.Forms.Panel pnlCompressionRate;
        private Syncfusion.Windows.Forms.Tools.TrackBarEx trackBarEx1;
        private DevComponents.DotNetBar.LabelX lblCompression;

        /// <summary>
        /// Package settings shared by every handler: publish type, target file name, available
        /// databases and validation rules. Built once in the constructor.
        /// </summary>
        private PublishInfo _pi;
        /// <summary>
        /// Executable type passed by the caller. It decides whether the install buttons are shown
        /// and which Support or Custom publish type those buttons map to.
        /// </summary>
        private VoyagerExeType _et;
        /// <summary>
        /// Result of the most recent validity check made in ManageCreatePackageButton.
        /// </summary>
        private bool _bIsPackageValid = false;
        

        public frmPublishPackage(RenlenorDataBase db, VoyagerExeType et)
        {
            try
            {
                InitializeComponent();
                AppData.ApplyColorScheme(this);

                // PublishInfo takes its executable type from AppData.ExecutableType, not from the
                // et argument, which is kept separately in _et.
                PublishInfo pi = new PublishInfo(db, AppData.ExecutableType);

                // Column 0 shows the database name and column 1 the revision subitem that
                // Fill_clbOtherDbs adds.
                this.clbOtherDBs.Columns[0].Text = Translator.TranslateString("Name");
                this.clbOtherDBs.Columns[1].Text = Translator.TranslateString("REVISION");
                
                _pi = pi;
                _et = et;
                
            }
            catch (Exception) { throw;}

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The trackbar is built with the range 0 to 5 and starts at 3. rbNationalInstall is wired
        /// to rbGTIDistribution_CheckedChanged. The create and cancel buttons carry the OK and
        /// Cancel dialog results.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPublishPackage));
            this.rbCustom = new GT_Util.GTRadioButton();
            this.textBoxFilename = new GT_Util.GTTextBox();
            this.buttonPackageFile = new GT_Util.GTButton();
            this.buttonCancel = new GT_Util.GTButton();
            this.buttonCreatePackage = new GT_Util.GTButton();
            this.rbSupport = new GT_Util.GTRadioButton();
            this.textBoxComment = new GT_Util.GTTextBox();
            this.groupBox1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.rbCheckIn = new GT_Util.GTRadioButton();
            this.rbGTIInstall = new GT_Util.GTRadioButton();
            this.rbNationalInstall = new GT_Util.GTRadioButton();
            this.clbOtherDBs = new GT_Util.GTListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.groupBox3 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.lstOtherFiles = new GT_Util.GTListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnAddFile = new GT_Util.GTButton();
            this.buttonRemoveFile = new GT_Util.GTButton();
            this.gtPanelEx1 = new GT_Util.GTPanelEx();
            this.gtPanelEx2 = new GT_Util.GTPanelEx();
            this.gtPanelEx4 = new GT_Util.GTPanelEx();
            this.pnlProperties = new System.Windows.Forms.Panel();
            this.tabControl1 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
            this.groupBox2 = new System.Windows.Forms.Panel();
            this.tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
            this.tabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            this.pnlContents = new System.Windows.Forms.Panel();
            this.gtPanelEx3 = new GT_Util.GTPanelEx();
            this.pnlCompressionRate = new System.Windows.Forms.Panel();
            this.trackBarEx1 = new Syncfusion.Windows.Forms.Tools.TrackBarEx(0, 5);
            this.lblCompression = new DevComponents.DotNetBar.LabelX();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.pnlProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabControlPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControlPanel2.SuspendLayout();
            this.pnlContents.SuspendLayout();
            this.pnlCompressionRate.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbCustom
            // 
            this.rbCustom.Appearance = System.Windows.Forms.Appearance.Normal;
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.BackColor = System.Drawing.Color.Transparent;
            this.rbCustom.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbCustom.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // textBoxFilename
            // 
            this.textBoxFilename.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.textBoxFilename, "textBoxFilename");
            this.textBoxFilename.Name = "textBoxFilename";
            this.textBoxFilename.TextChanged += new System.EventHandler(this.textBoxFilename_TextChanged);
            // 
            // buttonPackageFile
            // 
            this.buttonPackageFile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonPackageFile.FlatAppearance = null;
            this.buttonPackageFile.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            resources.ApplyResources(this.buttonPackageFile, "buttonPackageFile");
            this.buttonPackageFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPackageFile.ImageIndex = -1;
            this.buttonPackageFile.ImageList = null;
            this.buttonPackageFile.Name = "buttonPackageFile";
            this.buttonPackageFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonPackageFile.UseVisualStyleBackColor = false;
            this.buttonPackageFile.Click += new System.EventHandler(this.buttonPackageFile_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance = null;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCancel.ImageIndex = -1;
            this.buttonCancel.ImageList = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // buttonCreatePackage
            // 
            this.buttonCreatePackage.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonCreatePackage, "buttonCreatePackage");
            this.buttonCreatePackage.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCreatePackage.FlatAppearance = null;
            this.buttonCreatePackage.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.buttonCreatePackage.Image = ((System.Drawing.Image)(resources.GetObject("buttonCreatePackage.Image")));
            this.buttonCreatePackage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCreatePackage.ImageIndex = -1;
            this.buttonCreatePackage.ImageList = null;
            this.buttonCreatePackage.Name = "buttonCreatePackage";
            this.buttonCreatePackage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonCreatePackage.UseVisualStyleBackColor = false;
            this.buttonCreatePackage.Click += new System.EventHandler(this.buttonCreatePackage_Click);
            // 
            // rbSupport
            // 
            this.rbSupport.Appearance = System.Windows.Forms.Appearance.Normal;
            resources.ApplyResources(this.rbSupport, "rbSupport");
            this.rbSupport.BackColor = System.Drawing.Color.Transparent;
            this.rbSupport.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbSupport.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbSupport.Name = "rbSupport";
            this.rbSupport.UseVisualStyleBackColor = true;
            this.rbSupport.CheckedChanged += new System.EventHandler(this.rbSupport_CheckedChanged);
            // 
            // textBoxComment
            // 
            this.textBoxComment.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.textBoxComment, "textBoxComment");
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.TextChanged += new System.EventHandler(this.textBoxComment_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupBox1.Controls.Add(this.rbCheckIn);
            this.groupBox1.Controls.Add(this.rbGTIInstall);
            this.groupBox1.Controls.Add(this.rbNationalInstall);
            this.groupBox1.Controls.Add(this.rbCustom);
            this.groupBox1.Controls.Add(this.rbSupport);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.DrawTitleBox = false;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Style.BackColor = System.Drawing.Color.FromArgb(175, 210, 255);
            this.groupBox1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox1.Style.BackColorGradientAngle = 90;
            this.groupBox1.Style.BorderBottomWidth = 1;
            this.groupBox1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox1.Style.BorderLeftWidth = 1;
            this.groupBox1.Style.BorderRightWidth = 1;
            this.groupBox1.Style.BorderTopWidth = 1;
            this.groupBox1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // rbCheckIn
            // 
            this.rbCheckIn.Appearance = System.Windows.Forms.Appearance.Normal;
            resources.ApplyResources(this.rbCheckIn, "rbCheckIn");
            this.rbCheckIn.BackColor = System.Drawing.Color.Transparent;
            this.rbCheckIn.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbCheckIn.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbCheckIn.Name = "rbCheckIn";
            this.rbCheckIn.UseVisualStyleBackColor = true;
            this.rbCheckIn.CheckedChanged += new System.EventHandler(this.rbCheckIn_CheckedChanged);
            // 
            // rbGTIInstall
            // 
            this.rbGTIInstall.Appearance = System.Windows.Forms.Appearance.Normal;
            resources.ApplyResources(this.rbGTIInstall, "rbGTIInstall");
            this.rbGTIInstall.BackColor = System.Drawing.Color.Transparent;
            this.rbGTIInstall.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbGTIInstall.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbGTIInstall.Name = "rbGTIInstall";
            this.rbGTIInstall.UseVisualStyleBackColor = true;
            this.rbGTIInstall.CheckedChanged += new System.EventHandler(this.rbGTIInstall_CheckedChanged);
            // 
            // rbNationalInstall
            // 
            this.rbNationalInstall.Appearance = System.Windows.Forms.Appearance.Normal;
            resources.ApplyResources(this.rbNationalInstall, "rbNationalInstall");
            this.rbNationalInstall.BackColor = System.Drawing.Color.Transparent;
            this.rbNationalInstall.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbNationalInstall.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbNationalInstall.Name = "rbNationalInstall";
            this.rbNationalInstall.UseVisualStyleBackColor = true;
            this.rbNationalInstall.CheckedChanged += new System.EventHandler(this.rbGTIDistribution_CheckedChanged);
            // 
            // clbOtherDBs
            // 
            this.clbOtherDBs.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.clbOtherDBs.Border.Class = "ListViewBorder";
            this.clbOtherDBs.CheckBoxes = true;
            this.clbOtherDBs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3});
            resources.ApplyResources(this.clbOtherDBs, "clbOtherDBs");
            this.clbOtherDBs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.clbOtherDBs.Name = "clbOtherDBs";
            this.clbOtherDBs.UseCompatibleStateImageBehavior = false;
            this.clbOtherDBs.View = System.Windows.Forms.View.Details;
            this.clbOtherDBs.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.clbOtherDBs_ItemChecked);
            this.clbOtherDBs.SizeChanged += new System.EventHandler(this.clbOtherDBs_SizeChanged);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // groupBox3
            // 
            this.groupBox3.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupBox3.Controls.Add(this.lstOtherFiles);
            this.groupBox3.Controls.Add(this.btnAddFile);
            this.groupBox3.Controls.Add(this.buttonRemoveFile);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.DrawTitleBox = false;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Style.BackColor = System.Drawing.Color.FromArgb(175, 210, 255);
            this.groupBox3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox3.Style.BackColorGradientAngle = 90;
            this.groupBox3.Style.BorderBottomWidth = 1;
            this.groupBox3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox3.Style.BorderLeftWidth = 1;
            this.groupBox3.Style.BorderRightWidth = 1;
            this.groupBox3.Style.BorderTopWidth = 1;
            this.groupBox3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // lstOtherFiles
            // 
            this.lstOtherFiles.Border.Class = "ListViewBorder";
            this.lstOtherFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.lstOtherFiles, "lstOtherFiles");
            this.lstOtherFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstOtherFiles.MultiSelect = false;
            this.lstOtherFiles.Name = "lstOtherFiles";
            this.lstOtherFiles.SmallImageList = this.imageList1;
            this.lstOtherFiles.UseCompatibleStateImageBehavior = false;
            this.lstOtherFiles.View = System.Windows.Forms.View.Details;
            this.lstOtherFiles.Resize += new System.EventHandler(this.lstOtherFiles_Resize);
            this.lstOtherFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstOtherFiles_KeyDown);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "documentation_16.png");
            // 
            // btnAddFile
            // 
            this.btnAddFile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAddFile.FlatAppearance = null;
            this.btnAddFile.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.btnAddFile.Image = ((System.Drawing.Image)(resources.GetObject("btnAddFile.Image")));
            this.btnAddFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddFile.ImageIndex = -1;
            this.btnAddFile.ImageList = null;
            resources.ApplyResources(this.btnAddFile, "btnAddFile");
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAddFile.UseVisualStyleBackColor = false;
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // buttonRemoveFile
            // 
            this.buttonRemoveFile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonRemoveFile, "buttonRemoveFile");
            this.buttonRemoveFile.FlatAppearance = null;
            this.buttonRemoveFile.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.buttonRemoveFile.Image = ((System.Drawing.Image)(resources.GetObject("buttonRemoveFile.Image")));
            this.buttonRemoveFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRemoveFile.ImageIndex = -1;
            this.buttonRemoveFile.ImageList = null;
            this.buttonRemoveFile.Name = "buttonRemoveFile";
            this.buttonRemoveFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonRemoveFile.UseVisualStyleBackColor = false;
            this.buttonRemoveFile.Click += new System.EventHandler(this.buttonRemoveFile_Click);
            // 
            // gtPanelEx1
            // 
            this.gtPanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.gtPanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            resources.ApplyResources(this.gtPanelEx1, "gtPanelEx1");
            this.gtPanelEx1.Name = "gtPanelEx1";
            this.gtPanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gtPanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.gtPanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.gtPanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.gtPanelEx1.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.gtPanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.gtPanelEx1.Style.GradientAngle = 90;
            this.gtPanelEx1.Style.MarginLeft = 5;
            // 
            // gtPanelEx2
            // 
            this.gtPanelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.gtPanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            resources.ApplyResources(this.gtPanelEx2, "gtPanelEx2");
            this.gtPanelEx2.Name = "gtPanelEx2";
            this.gtPanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gtPanelEx2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(175, 210, 255);
            this.gtPanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.gtPanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.gtPanelEx2.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.gtPanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.gtPanelEx2.Style.GradientAngle = 90;
            this.gtPanelEx2.Style.MarginLeft = 5;
            // 
            // gtPanelEx4
            // 
            this.gtPanelEx4.CanvasColor = System.Drawing.SystemColors.Control;
            this.gtPanelEx4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            resources.ApplyResources(this.gtPanelEx4, "gtPanelEx4");
            this.gtPanelEx4.Name = "gtPanelEx4";
            this.gtPanelEx4.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gtPanelEx4.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.gtPanelEx4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.gtPanelEx4.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.gtPanelEx4.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.gtPanelEx4.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.gtPanelEx4.Style.GradientAngle = 90;
            this.gtPanelEx4.Style.MarginLeft = 5;
            // 
            // pnlProperties
            // 
            this.pnlProperties.BackColor = System.Drawing.Color.FromArgb(175, 210, 255);
            this.pnlProperties.Controls.Add(this.textBoxComment);
            this.pnlProperties.Controls.Add(this.textBoxFilename);
            this.pnlProperties.Controls.Add(this.buttonPackageFile);
            resources.ApplyResources(this.pnlProperties, "pnlProperties");
            this.pnlProperties.Name = "pnlProperties";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackColor = System.Drawing.Color.FromArgb(194, 217, 247);
            this.tabControl1.CanReorderTabs = false;
            this.tabControl1.CloseButtonOnTabsAlwaysDisplayed = false;
            this.tabControl1.ColorScheme.TabBackground = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControl1.ColorScheme.TabBackground2 = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControl1.ColorScheme.TabItemBackground = System.Drawing.Color.FromArgb(215, 229, 247);
            this.tabControl1.ColorScheme.TabItemBackgroundColorBlend.AddRange(new DevComponents.DotNetBar.BackgroundColorBlend[] {
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(215, 230, 249), 0F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(199, 220, 248), 0.45F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(179, 208, 245), 0.45F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(215, 229, 247), 1F)});
            this.tabControl1.ColorScheme.TabItemHotBackgroundColorBlend.AddRange(new DevComponents.DotNetBar.BackgroundColorBlend[] {
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(255, 253, 235), 0F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(255, 236, 168), 0.45F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(255, 218, 89), 0.45F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(255, 230, 141), 1F)});
            this.tabControl1.ColorScheme.TabItemSelectedBackground = System.Drawing.Color.White;
            this.tabControl1.ColorScheme.TabItemSelectedBackgroundColorBlend.AddRange(new DevComponents.DotNetBar.BackgroundColorBlend[] {
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.White, 0F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(253, 253, 254), 0.45F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(253, 253, 254), 0.45F),
            new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(253, 253, 254), 1F)});
            this.tabControl1.ColorScheme.TabPanelBackground = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControl1.ColorScheme.TabPanelBackground2 = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControl1.ColorScheme.TabPanelBorder = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControl1.Controls.Add(this.tabControlPanel1);
            this.tabControl1.Controls.Add(this.tabControlPanel2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControl1.SelectedTabIndex = 0;
            this.tabControl1.ShowFocusRectangle = false;
            this.tabControl1.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.tabControl1.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Bottom;
            this.tabControl1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.MultiLineFit;
            this.tabControl1.Tabs.Add(this.tabItem1);
            this.tabControl1.Tabs.Add(this.tabItem2);
            // 
            // tabControlPanel1
            // 
            this.tabControlPanel1.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.tabControlPanel1, "tabControlPanel1");
            this.tabControlPanel1.Name = "tabControlPanel1";
            this.tabControlPanel1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControlPanel1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControlPanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControlPanel1.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Top;
            this.tabControlPanel1.Style.GradientAngle = -90;
            this.tabControlPanel1.TabItem = this.tabItem1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.clbOtherDBs);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            // 
            // tabItem1
            // 
            this.tabItem1.AttachedControl = this.tabControlPanel1;
            this.tabItem1.Image = ((System.Drawing.Image)(resources.GetObject("tabItem1.Image")));
            this.tabItem1.Name = "tabItem1";
            resources.ApplyResources(this.tabItem1, "tabItem1");
            // 
            // tabControlPanel2
            // 
            this.tabControlPanel2.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.tabControlPanel2, "tabControlPanel2");
            this.tabControlPanel2.Name = "tabControlPanel2";
            this.tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(175, 210, 255);
            this.tabControlPanel2.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Top;
            this.tabControlPanel2.Style.GradientAngle = -90;
            this.tabControlPanel2.TabItem = this.tabItem2;
            // 
            // tabItem2
            // 
            this.tabItem2.AttachedControl = this.tabControlPanel2;
            this.tabItem2.Image = ((System.Drawing.Image)(resources.GetObject("tabItem2.Image")));
            this.tabItem2.Name = "tabItem2";
            resources.ApplyResources(this.tabItem2, "tabItem2");
            // 
            // pnlContents
            // 
            this.pnlContents.BackColor = System.Drawing.Color.FromArgb(175, 210, 255);
            this.pnlContents.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.pnlContents, "pnlContents");
            this.pnlContents.Name = "pnlContents";
            // 
            // gtPanelEx3
            // 
            this.gtPanelEx3.CanvasColor = System.Drawing.SystemColors.Control;
            this.gtPanelEx3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            resources.ApplyResources(this.gtPanelEx3, "gtPanelEx3");
            this.gtPanelEx3.Name = "gtPanelEx3";
            this.gtPanelEx3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gtPanelEx3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.gtPanelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.gtPanelEx3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.gtPanelEx3.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.gtPanelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.gtPanelEx3.Style.GradientAngle = 90;
            this.gtPanelEx3.Style.MarginLeft = 5;
            // 
            // pnlCompressionRate
            // 
            this.pnlCompressionRate.BackColor = System.Drawing.Color.FromArgb(175, 210, 255);
            this.pnlCompressionRate.Controls.Add(this.lblCompression);
            this.pnlCompressionRate.Controls.Add(this.trackBarEx1);
            resources.ApplyResources(this.pnlCompressionRate, "pnlCompressionRate");
            this.pnlCompressionRate.Name = "pnlCompressionRate";
            // 
            // trackBarEx1
            // 
            resources.ApplyResources(this.trackBarEx1, "trackBarEx1");
            this.trackBarEx1.Name = "trackBarEx1";
            this.trackBarEx1.TimerInterval = 100;
            this.trackBarEx1.TrackBarGradientEnd = System.Drawing.Color.FromArgb(194, 217, 247);
            this.trackBarEx1.TrackBarGradientStart = System.Drawing.Color.FromArgb(194, 217, 247);
            this.trackBarEx1.Value = 3;
            this.trackBarEx1.ValueChanged += new System.EventHandler(this.trackBarEx1_ValueChanged);
            // 
            // lblCompression
            // 
            resources.ApplyResources(this.lblCompression, "lblCompression");
            this.lblCompression.Name = "lblCompression";
            this.lblCompression.TextAlignment = System.Drawing.StringAlignment.Center;
            this.lblCompression.TextLineAlignment = System.Drawing.StringAlignment.Near;
            // 
            // frmPublishPackage
            // 
            this.AcceptButton = this.buttonCreatePackage;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pnlCompressionRate);
            this.Controls.Add(this.gtPanelEx3);
            this.Controls.Add(this.pnlContents);
            this.Controls.Add(this.gtPanelEx2);
            this.Controls.Add(this.pnlProperties);
            this.Controls.Add(this.gtPanelEx4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonCreatePackage);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gtPanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPublishPackage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Controls.SetChildIndex(this.gtPanelEx1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.buttonCreatePackage, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.gtPanelEx4, 0);
            this.Controls.SetChildIndex(this.pnlProperties, 0);
            this.Controls.SetChildIndex(this.gtPanelEx2, 0);
            this.Controls.SetChildIndex(this.pnlContents, 0);
            this.Controls.SetChildIndex(this.gtPanelEx3, 0);
            this.Controls.SetChildIndex(this.pnlCompressionRate, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.pnlProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tabControlPanel2.ResumeLayout(false);
            this.pnlContents.ResumeLayout(false);
            this.pnlCompressionRate.ResumeLayout(false);
            this.pnlCompressionRate.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private void Form1_Load(object sender, EventArgs e)
        {
            // ApplyColorScheme would repaint the panels, so the designer's blue background is
            // saved here and put back on both content panels afterwards.
            System.Drawing.Color backColor = pnlProperties.BackColor;
            AppData.ApplyColorScheme(this);
            pnlProperties.BackColor = backColor;
            pnlContents.BackColor = backColor;
            // The designer sets Value to 3 before ValueChanged is wired, so
            // trackBarEx1_ValueChanged never runs for it. The matching normal-compression text is
            // therefore set here by hand.
            lblCompression.Text = Translator.TranslateString("COMPRESSION_NORMALCOMPRESSION");
            // Gives the trackbar gradient the label's background colour as it stands after the
            // scheme is applied, so the two match.
            trackBarEx1.TrackBarGradientEnd = lblCompression.BackColor;
            trackBarEx1.TrackBarGradientStart = lblCompression.BackColor;
            try
            {
                _init();
            }
            catch (Exception) { throw; }
         }

        #region rbType controls

        private void rbDistribution_CheckedChanged(object sender, EventArgs e)
        {
            this.OnRadioButtonCheckChanged(sender);
        }

        private void rbSupport_CheckedChanged(object sender, EventArgs e)
        {
            this.OnRadioButtonCheckChanged(sender);
        }

        private void rbCustom_CheckedChanged(object sender, EventArgs e)
        {
            this.OnRadioButtonCheckChanged(sender);
        }

        private void rbCheckIn_CheckedChanged(object sender, EventArgs e)
        {
            this.OnRadioButtonCheckChanged(sender);
        }



        /// <summary>
        /// Shared by every radio button's CheckedChanged handler. It turns the checked button into
        /// a PublishType, updates the file name, then refreshes the lists and enabled states.
        /// </summary>
        private void OnRadioButtonCheckChanged(object sender)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // CheckedChanged also fires for the button that loses its check. Only the newly
                // checked button changes the type, but ManagePackageType runs in both cases, so
                // one switch refreshes the lists twice.
                if ((sender as GT_Util.GTRadioButton).Checked)
                {
                    // Starting from the current type means an executable type that no switch below
                    // matches leaves the publish type unchanged.
                    PublishType pt = _pi.PublishType;
                    string name = (sender as GT_Util.GTRadioButton).Name;

                    // The setter saves user settings at once, which lets SelectDefaultRadioButton
                    // read the choice on the next opening.
                    LastRadioButtonSelected = name;

                    if (name.Equals(rbGTIInstall.Name))
                    {
                        pt = PublishType.GTI_Install;

                    }

                    else if (name.Equals(rbNationalInstall.Name))
                    {
                        pt = PublishType.National_Install;

                    }

                    else if (name.Equals(rbSupport.Name))
                    {
                        // Example: with _et set to National, checking Support gives
                        // National_Support.
                        switch (_et)
                        {
                            case VoyagerExeType.GTI: pt = PublishType.GTI_Support; break;
                            case VoyagerExeType.National: pt = PublishType.National_Support; break;
                            case VoyagerExeType.Engagement: pt = PublishType.Engagement_Support; break;
                        }
                    }
                    else if (name.Equals(rbCustom.Name))
                    {
                        switch (_et)
                        {
                            case VoyagerExeType.GTI: pt = PublishType.GTI_Custom; break;
                            case VoyagerExeType.National: pt = PublishType.National_Custom; break;
                            case VoyagerExeType.Engagement: pt = PublishType.Engagement_Custom; break;
                        }

                    }

                    else if (name.Equals(rbCheckIn.Name))
                    {
                       pt = PublishType.CheckIn;

                    }

                    _pi.PublishType = pt;
                    // PublishInfo works out the file name for the new type. Writing it to the text
                    // box fires textBoxFilename_TextChanged, which revalidates the package.
                    textBoxFilename.Text = _pi.VP0FileName;
                    

                }

                // mange controls visibility;
                ManagePackageType();
            }
            catch (Exception) { throw; }
            this.Cursor = Cursors.Default;

        }

        #region SetPackageTypeOptions

        /// <summary>
        /// Sets which options are visible and enabled and compacts the layout when the install
        /// buttons are hidden. SetDefaults calls it through ResetPackageType before EnableControls.
        /// </summary>
        private void SetPackageTypeOptions()
        {
            try
            {
                rbGTIInstall.Visible = this.Show_rbGTIInstall();
                rbNationalInstall.Visible = this.Show_rbNationalInstall();

                rbGTIInstall.Enabled = _pi.ManageInstallOption();
                rbNationalInstall.Enabled = _pi.ManageInstallOption();

                // When both install buttons are hidden, the remaining buttons move up into the
                // freed slots, and the group box and properties panel shrink.
                if ((!rbNationalInstall.Visible) && (!rbGTIInstall.Visible)) // should not be shown;
                {
                    // After the first move rbSupport sits at rbGTIInstall's location. This check
                    // keeps a later call from shifting the buttons a second time.
                    if (rbSupport.Location != rbGTIInstall.Location)
                    {
                        System.Drawing.Point gtiLocation = rbGTIInstall.Location;
                        System.Drawing.Point supportLocation = rbSupport.Location;
                        System.Drawing.Point checkInLocation = rbCheckIn.Location;

                        rbSupport.Location = gtiLocation;
                        // Check-in takes Support's old slot, moved 15 pixels further left.
                        rbCheckIn.Location = new System.Drawing.Point(supportLocation.X - 15, supportLocation.Y);
                        rbCustom.Location = checkInLocation;

                        groupBox1.Height = 29;
                        pnlProperties.Height = 119;
                    }

                }

                // rbSupport keeps the value set here. EnableControls, which runs right after, sets
                // rbGTIInstall, rbNationalInstall and rbCustom again from the Allow_Create_*
                // checks.
                rbSupport.Enabled = _pi.ManageSupportOption();
                rbCustom.Enabled = _pi.ManageCustomOption();

            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Both install buttons follow the same rule: they are shown only when the executable type
        /// is GTI.
        /// </summary>
        public bool Show_rbNationalInstall()
        {
            return (this._et == VoyagerExeType.GTI);

        }

        public bool Show_rbGTIInstall()
        {
            return (this._et == VoyagerExeType.GTI);

        }

        private void ResetPackageType()
        {
            try
            {
                SetPackageTypeOptions();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Runs after each type change. The lists are refilled before EnableControls, so the
        /// National install branch adds its file to a freshly cleared list and the final validity
        /// check sees the finished contents.
        /// </summary>
        private void ManagePackageType()
        {
            try
            {
                Fill_clbOtherDbs();
                Fill_lstOtherFiles();
                EnableControls();
            }
            catch (Exception) { throw; }
        }

        #endregion SetPackageTypeOptions


        #region clbOtherDBs 

        /// <summary>
        /// Fills the cbOtherDBs.
        /// </summary>
        private void Fill_clbOtherDbs()
        {
            try
            {
                // Clearing first lets the same PackageDatabaseItem objects be added again on each
                // refill without producing duplicates.
                this.clbOtherDBs.Items.Clear();
                System.Collections.ArrayList packageItems = _pi.PackageDatabases;



                foreach (PackageDatabaseItem pdi in packageItems)
                {
                    if (pdi.DisplayThisItem)
                    {
                        // The items are reused across refills. The revision subitem is added only
                        // while an item still has just its name cell; without this check each
                        // refill would append another revision cell.
                        if (pdi.SubItems.Count <= 1)
                        {

                            pdi.SubItems.Add(pdi.renlenorDataBase.RevisionNumber.ToString ()
                                ,pdi.ForeColor, System.Drawing.Color.Transparent, pdi.Font);
                        }
                        // With UseItemStyleForSubItems on, the revision cell takes the item's
                        // transparent background and font.
                        pdi.BackColor = System.Drawing.Color.Transparent;//default;
                        pdi.UseItemStyleForSubItems = true;

                        this.clbOtherDBs.Items.Add(pdi);
                        this.clbOtherDBs.Invalidate();
                    }
                }
            }
            catch (Exception) { throw; }

        }

        /// <summary>
        /// Checks if there are databases stated to be included in the package.
        /// </summary>
        private bool AreDatabasesIncluded()
        {
            try
            {
                // True when at least one database is checked; false for an empty or fully
                // unchecked list.
                return (this.clbOtherDBs.CheckedItems.Count > 0);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Gets the items in checked list. These could be returned as a collection.
        /// </summary>
        private ArrayList GetContents_clbOtherDBs()
        {
            try
            {
                // Copies the checked items into a new list, so callers get a snapshot that is
                // separate from the list view. The list is empty when nothing is checked.
                ArrayList al = new ArrayList();
                foreach (PackageDatabaseItem pdi in this.clbOtherDBs.CheckedItems)
                {
                    al.Add(pdi);
                }
               
                al.TrimToSize();
                return (al);
            }
            catch (Exception) { throw; }
        }

        #endregion clbOtherDBs


        #region lstOtherFiles

        private void btnAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                // AddOtherFileToList accepts a null array and filters every path, so whatever
                // BrowseFile returns is checked there.
                this.AddOtherFileToList(_pi.BrowseFile());
            }

            catch (Exception) { throw; }
        }
        private void buttonRemoveFile_Click(object sender, EventArgs e)
        {
            try
            {
                RemoveSelectedItem_lstOtherFiles();
            }
            catch (Exception) { throw;}
        }

        private void lstOtherFiles_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyData includes modifier flags, so only a bare Delete matches. Shift+Delete
                // becomes "Delete, Shift" and is ignored.
                if ((e.KeyData).ToString().Equals("Delete"))
                {
                    this.RemoveSelectedItem_lstOtherFiles();
                }
            }
            catch (Exception) { throw; }
        }
        private void Fill_lstOtherFiles()
        {
            try
            {
                this.lstOtherFiles.Items.Clear();
                // Only the National install type gets the translation database preloaded, and only
                // when its path is set and the file exists on disk.
                if ((_pi.PublishType == PublishType.National_Install) &&
                    (!String.IsNullOrEmpty(_pi.TranslationDatabaseMprName)))
                {
                    if (System.IO.File.Exists(_pi.TranslationDatabaseMprName))
                    {
                        this.AddOtherFileToList(new string[] { _pi.TranslationDatabaseMprName });
                    }
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Adds each acceptable path as a PackageFileItem, then updates the create and remove
        /// buttons after each addition.
        /// </summary>
        private void AddOtherFileToList(string[] sfiles)
        {
            try
            {
                if (sfiles != null)
                {
                    foreach (string sfile in sfiles)
                    {
                        // Each path must be non-empty, exist on disk and pass
                        // PublishInfo.IsValidFileToAdd before the duplicate check runs.
                        if (!String.IsNullOrEmpty(sfile) && (System.IO.File.Exists(sfile)))
                        {
                            if (_pi.IsValidFileToAdd(sfile))
                            {

                                bool bAlreadyAdded = false;
                                foreach (ListViewItem lvItem in this.lstOtherFiles.Items)
                                {
                                    // Duplicates are matched against each item's Text without
                                    // regard to case, so Data.mpr and DATA.MPR count as one file.
                                    if (lvItem.Text.Equals(sfile, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        bAlreadyAdded = true;
                                    }
                                }

                                if (!bAlreadyAdded)
                                {
                                    PackageFileItem pfi = new PackageFileItem();
                                    pfi.DisplayName = sfile;
                                    // Index 0 is the single image held in imageList1.
                                    pfi.ImageIndex = 0;
                                    this.lstOtherFiles.Items.Add(pfi);
                                    this.lstOtherFiles.Invalidate();

                                    ManageCreatePackageButton();
                                    ManageRemoveButton();

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { throw; }
        }

        private ArrayList GetContents_lstOtherFiles()
        {
            try
            {
                ArrayList al = new ArrayList();
                // Every listed file is included, whether or not it is selected. The list is empty
                // when no files were added.
                foreach (PackageFileItem pdi in this.lstOtherFiles.Items)
                {
                    al.Add(pdi);
                }

                al.TrimToSize();
                return (al);
            }
            catch (Exception) { throw; }
        }


        private void RemoveSelectedItem_lstOtherFiles()
        {
            try
            {
                if (lstOtherFiles.SelectedItems.Count > 0)
                {
                    // MultiSelect is off, so the first selected item is the only selected item.
                    lstOtherFiles.Items.Remove(this.lstOtherFiles.SelectedItems[0]);
                    
                    ManageCreatePackageButton();
                    ManageRemoveButton();
                }
            }
            catch (Exception) { throw; }
        }

        private void ManageRemoveButton()
        {
            try
            {
                // The button is enabled whenever the list holds any file, even with nothing
                // selected. In that case RemoveSelectedItem_lstOtherFiles does nothing.
                this.buttonRemoveFile.Enabled = (this.lstOtherFiles.Items.Count > 0);
            }
            catch (Exception) { throw; }
        }

        private CompressionRate GetCompressionRate()
        {
            // Each trackbar step from 0 to 5 maps to one rate, and any other value falls back to
            // normal. For example, Value 4 gives MaximumCompression.
            CompressionRate compr = CompressionRate.NormalCompression;
            switch (trackBarEx1.Value)
            {
                case 0: compr = CompressionRate.NoCompression; break;
                case 1: compr = CompressionRate.FastestCompression; break;
                case 2: compr = CompressionRate.FastCompression; break;
                case 3: compr = CompressionRate.NormalCompression; break;
                case 4: compr = CompressionRate.MaximumCompression; break;
                case 5: compr = CompressionRate.UltraCompression; break;
                default: compr = CompressionRate.NormalCompression; break;
            }
            return (compr);
        }
       
        #endregion lstOtherFiles

        #region Methods_Independent Of UI

        /// <summary>
        /// Reads the checked databases, listed files, comment and file name from the controls into
        /// PublishInfo, sets the compression rate, then calls PackageFile.CreatePackage.
        /// </summary>
        public bool ExecutePackageCreation()
        {
            bool bResult = false;
            try
            {
                ArrayList alpdi = GetContents_clbOtherDBs();

                ArrayList alpfi = GetContents_lstOtherFiles();
                string comment = this.textBoxComment.Text;

                _pi.SetPackageContents(alpdi, alpfi, comment, this.textBoxFilename.Text, true);

                // The compression rate reaches PublishInfo only here, at creation time; moving the
                // trackbar beforehand changes just the label.
                _pi.CompressionRate = GetCompressionRate();
                bResult = PackageFile.CreatePackage(_pi, true);

                // The method reports true only for Engagement install, National install and
                // check-in packages. A GTI_Support package, for example, returns false even when
                // CreatePackage returned true.
                if ((_pi.PublishType != PublishType.Engagement_Install)
                     && (_pi.PublishType != PublishType.National_Install)
                     && (_pi.PublishType != PublishType.CheckIn)
                    ) bResult = false;
            }
                
            catch (Exception) { throw; }
            return (bResult);
        }

        #endregion Methods_Independent Of UI
        #endregion Methods

        private void buttonCreatePackage_Click(object sender, EventArgs e)
        {
            // This handler only disables the form. The button's OK DialogResult is what ends the
            // dialog, and no package is built here.
            this.Enabled = false;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {

        }

        private void buttonPackageFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Writing the chosen name into the text box fires TextChanged, which revalidates
                // the package.
                _pi.BrowseVp0File();
                textBoxFilename.Text = _pi.VP0FileName;
            }
            catch (Exception) { throw; }
        }

        private void textBoxComment_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.ManageCreatePackageButton();
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// The radio handler may already have filled both lists during SetDefaults. Filling again
        /// here covers the case where no button was checked; both fill methods clear their list
        /// first.
        /// </summary>
        private void _init()
        {
            try
            {
                SetDefaults();
                Fill_clbOtherDbs();
                Fill_lstOtherFiles();
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// Options are set up first because SelectDefaultRadioButton tests rbCustom.Enabled and
        /// rbSupport.Enabled.
        /// </summary>
        private void SetDefaults()
        {
            try
            {
                ResetPackageType();
                EnableControls();
                SelectDefaultRadioButton();

                // Set again here because no radio handler runs when no button gets checked.
                textBoxFilename.Text = _pi.VP0FileName;

            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Sets each radio button's enabled state from PublishInfo, then enables or disables the
        /// list tabs for the current publish type, then revalidates the package.
        /// </summary>
        private void EnableControls()
        {
            try
            {
                rbGTIInstall.Enabled = _pi.Allow_Create_GTIInstall();
                rbNationalInstall.Enabled = _pi.Allow_Create_NationalInstall();
                rbCustom.Enabled = _pi.Allow_Create_Custom();
                rbCheckIn.Enabled = _pi.Allow_Create_Checkin();

                // Install and check-in types disable the database list and leave the files tab as
                // it was. Support and Custom types enable both the database and file tabs.
                switch (_pi.PublishType)
                {
                    case PublishType.GTI_Install:
                        this.EnableForGTIInstall();
                        break;

                    case PublishType.National_Install:
                        this.EnableForNationalInstall();
                        break;

                    case PublishType.Engagement_Install:
                        this.EnableForEngagementInstall();
                        break;

                    case PublishType.GTI_Support:
                    case PublishType.National_Support:
                    case PublishType.Engagement_Support:
                        this.EnableForSupport();
                        break;

                    case PublishType.GTI_Custom:
                    case PublishType.National_Custom:
                    case PublishType.Engagement_Custom:
                        this.EnableForCustom();
                        break;

                    case PublishType.CheckIn:
                        this.EnableForCheckin();
                        break;

                }

                // Validity is recomputed last, after the enabled states and any file added for a
                // National install.
                ManageCreatePackageButton();
            }
            catch (Exception) { throw; }
        }

        private void EnableForGTIInstall()
        {
            try
            {
                this.groupBox2.Enabled = false;
                this.clbOtherDBs.Enabled = false;

            }
            catch (Exception) { throw; }

        }


        private void EnableForCheckin()
        {
            try
            {
                this.groupBox2.Enabled = false;
                this.clbOtherDBs.Enabled = false;

            }
            catch (Exception) { throw;}

        }
        private void EnableForNationalInstall()
        {
            try
            {
                this.groupBox2.Enabled = false;
                this.clbOtherDBs.Enabled = false;

                // The translation database path goes through the same filters as any other file.
                // An empty or missing path adds nothing, and a path that matches an existing
                // item's text is skipped.
                this.AddOtherFileToList(new string[] { _pi.TranslationDatabaseMprName });

            }
            catch (Exception) { throw; }

        }

        private void EnableForEngagementInstall()
        {
            try
            {
                this.groupBox2.Enabled = false;
                this.clbOtherDBs.Enabled = false;
            }
            catch (Exception) { throw; }

        }

        private void clbOtherDBs_Reset()
        {
            try
            {
                foreach (ListViewItem lvi in this.clbOtherDBs.CheckedItems)
                {
                    lvi.Checked = false;

                }
            }
            catch (Exception) { throw; }
        }


        private void EnableForSupport()
        {
            try
            {
                this.groupBox2.Enabled = true;
                this.clbOtherDBs.Enabled = true;
                 this.groupBox3.Enabled = true;
                this.lstOtherFiles.Enabled = true;

            }
            catch (Exception) { throw; }

        }
        private void EnableForCustom()
        {
            try
            {
                this.groupBox2.Enabled = true;
                this.clbOtherDBs.Enabled = true;
                 this.groupBox3.Enabled = true;
                this.lstOtherFiles.Enabled = true;
            }
            catch (Exception) { throw;}
        }

        /// <summary>
        /// Central validity check. It is called from the comment and file name TextChanged
        /// handlers, database check changes, file adds and removes, and EnableControls.
        /// PublishInfo.IsPackageValid decides from the checked databases, the file list, the
        /// comment and the file name.
        /// </summary>
        private void ManageCreatePackageButton()
        {
            try
            {
                ArrayList alpdi = GetContents_clbOtherDBs();

                ArrayList alpfi = GetContents_lstOtherFiles();
                
                string comment = this.textBoxComment.Text;

                _bIsPackageValid = _pi.IsPackageValid(alpdi, alpfi, comment, textBoxFilename.Text);

                this.buttonCreatePackage.Enabled = _bIsPackageValid;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Returns the comment held by PublishInfo, which gets the text box value in
        /// ExecutePackageCreation, rather than reading the text box itself.
        /// </summary>
        public string PackageComment
        {
            get
            {
                try
                {
                    return _pi.Comment;
                }

                catch (Exception) { throw; }

            }
        }


        private string LastRadioButtonSelected
        {
            get
            {
                try
                {
                    // Stored in the user settings of Renlenor.Packaging, so the value persists
                    // between sessions.
                    return Renlenor.Packaging.Properties.Settings.Default.frmPublishPackage_Last_RadioButton_Selected;
                }

                catch (Exception) { throw; }
            }
            // Each write saves the settings immediately, so every radio button change is
            // persisted.
            set
            {
                try
                {
                    Renlenor.Packaging.Properties.Settings.Default.frmPublishPackage_Last_RadioButton_Selected = value;
                    Renlenor.Packaging.Properties.Settings.Default.Save();

                }
                catch (Exception) { throw; }

            }

        }

        /// <summary>
        /// Restores only Support or Custom, never an install or check-in button. A saved National
        /// install choice, or any other saved value, prefers Custom then Support. A saved Support
        /// choice prefers Support then Custom. If neither button is enabled, nothing is checked, no
        /// handler runs and the publish type stays as PublishInfo set it.
        /// </summary>
        private void SelectDefaultRadioButton()
        {
            try
            {
                if (LastRadioButtonSelected.Equals(rbNationalInstall.Name))
                {
                    if (rbCustom.Enabled)
                    {
                        // Checking a button runs OnRadioButtonCheckChanged, which sets the publish
                        // type and overwrites the saved choice with this button.
                        rbCustom.Checked = true;
                    }
                    else if (rbSupport.Enabled)
                    {
                        rbSupport.Checked = true;
                    }

                }
                else if (LastRadioButtonSelected.Equals(rbSupport.Name))
                {
                    if (rbSupport.Enabled)
                    {
                        rbSupport.Checked = true;
                    }
                    else if (rbCustom.Enabled)
                    {
                        rbCustom.Checked = true;
                    }
                }

                else if (LastRadioButtonSelected.Equals(rbCustom.Name))
                {
                    if (rbCustom.Enabled)
                    {
                        rbCustom.Checked = true;
                    }
                    else if (rbSupport.Enabled)
                    {
                        rbSupport.Checked = true;
                    }

                }
                else
                {
                    if (rbCustom.Enabled)
                    {
                        rbCustom.Checked = true;
                    }
                    else if (rbSupport.Enabled)
                    {
                        rbSupport.Checked = true;
                    }

                }
            }
            catch (Exception) { throw; }

        }

        private void clbOtherDBs_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                // Any check or uncheck in the database list can change validity, so the create
                // button is re-evaluated.
                this.ManageCreatePackageButton();
            }
            catch (Exception) { throw; }
        }

        private void ManageButtons()
        {
            try
            {
                ArrayList alpdi = GetContents_clbOtherDBs();

                ArrayList alpfi = GetContents_lstOtherFiles();

                string comment = this.textBoxComment.Text;

                this.buttonCreatePackage.Enabled = _pi.IsPackageValid(alpdi, alpfi, comment, textBoxFilename.Text);
            }

            catch (Exception) { throw; }

        }

        /// <summary>
        /// Wired to rbNationalInstall in InitializeComponent.
        /// </summary>
        private void rbGTIDistribution_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.OnRadioButtonCheckChanged(sender);
            }

            catch (Exception) { throw; }

        }

        private void textBoxFilename_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ManageCreatePackageButton();
            }
            catch (Exception) { throw;}
        }

        private void rbGTIInstall_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.OnRadioButtonCheckChanged(sender);
            }
            catch (Exception) { throw;}
        }

        private void lstOtherFiles_Resize(object sender, EventArgs e)
        {
            // Keeps the single column as wide as the list's client area, less 2 pixels.
            columnHeader1.Width = this.lstOtherFiles.ClientRectangle.Width - 2;
        }

        private void clbOtherDBs_SizeChanged(object sender, EventArgs e)
        {
           // The name column takes whatever width the revision column leaves. For example, a
           // client width of 300 and a revision column of 80 give the name column 218.
           columnHeader2.Width = this.clbOtherDBs.ClientRectangle.Width - (2 + columnHeader3.Width);
        }

        private void trackBarEx1_ValueChanged(object sender, EventArgs e)
        {
            // Uses the same 0 to 5 mapping as GetCompressionRate, and any value outside that range
            // shows the normal-compression text.
            int iValue = trackBarEx1.Value;
            switch (iValue)
            {
                case 0: lblCompression.Text = Translator.TranslateString("COMPRESSION_NOCOMPRESSION"); break;
                case 1: lblCompression.Text = Translator.TranslateString("COMPRESSION_FASTESTCOMPRESSION"); break;
                case 2: lblCompression.Text = Translator.TranslateString("COMPRESSION_FASTCOMPRESSION"); break;
                case 3: lblCompression.Text = Translator.TranslateString("COMPRESSION_NORMALCOMPRESSION"); break;
                case 4: lblCompression.Text = Translator.TranslateString("COMPRESSION_MAXIMUMCOMPRESSION"); break;
                case 5: lblCompression.Text = Translator.TranslateString("COMPRESSION_ULTRACOMPRESSION"); break;
                default: lblCompression.Text = Translator.TranslateString("COMPRESSION_NORMALCOMPRESSION"); break;
            }
        }

        
    }
}
