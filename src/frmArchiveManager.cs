/*
 * Runs a dialog in which a user picks an archived package, sees whether its single database
 * carries an unlock key, and applies one of four actions to it: create a key, open the archive for
 * editing, lock it by clearing the key, or check it in and then move the file. Browsing fills the
 * list and the state fields, and setting the filename text fires TextChanged, which recomputes the
 * enabled actions. The radio buttons record the chosen action and gate OK. OK checks the key
 * state, confirms with the user, runs InsertUnlockKey or OpenUnlockedArchive, and then RefreshView
 * clears everything so another browse is needed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Syncfusion.Windows.Forms.Tools;
using DevComponents.DotNetBar;

using Renlenor.ApplicationData;
using GT_Util;

namespace Renlenor.Packaging
{
	public class frmArchiveManager : GT_Util.GTForm2
	{
		private System.ComponentModel.IContainer components;
        internal DevComponents.DotNetBar.PanelEx PanelEx2;
        internal DevComponents.DotNetBar.ButtonX ButtonBrowse;
        internal DevComponents.DotNetBar.LabelX LabelPackageTag;
        internal DevComponents.DotNetBar.PanelEx pnlArchiveAction;
        internal GT_Util.GTRadioButton gtRadioButtonCreate;
        internal GT_Util.GTRadioButton gtRadioButtonCheckIn;
        internal GT_Util.GTRadioButton gtRadioButtonOpen;
        internal GT_Util.GTRadioButton gtRadioButtonCancel;
        internal DevComponents.DotNetBar.PanelEx panelEx3;
        internal DevComponents.DotNetBar.LabelX LabelPackageDetails;
        internal DevComponents.DotNetBar.LabelX LabelArchiveAction;
        private System.Windows.Forms.PictureBox pbOpen;
        private System.Windows.Forms.PictureBox pbCheckIn;
        private System.Windows.Forms.PictureBox pbLock;
        private System.Windows.Forms.PictureBox pbUnlock;
        private GT_Util.GTListView lvwFileDBs;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private GT_Util.GTTextBox TextBoxFilename;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ColumnHeader columnHeader0;
		private SuperToolTip superToolTip2;
		private SuperToolTip superToolTip1;
        private GT_Util.GTButton ButtonCancel;
        private GT_Util.GTButton ButtonOK;

		/// <summary>
		/// Set on every CheckedChanged of the four action radio buttons. EnableOKButton needs it
		/// true, together with a non-empty filename, before OK is enabled.
		/// </summary>
		private bool _actionSelected;
		/// <summary>
		/// True only after a browse that returned an archive-type package with exactly one database
		/// item. RefreshView clears it, and EnableArchiveActionOptions enables no action while it
		/// is false.
		/// </summary>
		private bool _filePopulated;

		/// <summary>
		/// Holds the Text of the last list item read during a browse. It appears in the Create
		/// success message together with _fileName.
		/// </summary>
		private string _DBName;
		private string _fileName;
		private string _ArchiveManagerTitle;
		private string _noKeyFound;
		/// <summary>
		/// One tooltip object shared by all four action radio buttons. DisplayActionDescription
		/// rewrites its header, image and body on each hover, while the fonts and footer come from
		/// the constructor.
		/// </summary>
		private ToolTipInfo _toolTipInfo;
		private PackageFile.UnlockedArchiveAction _archiveAction;
		/// <summary>
		/// Full package path returned by the package viewer. InsertUnlockKey, OpenUnlockedArchive
		/// and MoveArchiveFile all work on this path.
		/// </summary>
		private string _VP0File;
		private bool _userIsAdmin;
		
		/// <summary>
		/// Unlock key of the loaded package's database, or Guid.Empty when it has none. Create
		/// requires it to be empty; Open, Cancel and CheckIn require it to be set.
		/// </summary>
		private Guid _unlockKey = Guid.Empty;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Besides layout, this wires all four action radio buttons to one shared CheckedChanged
		/// handler and to separate MouseHover handlers. ButtonCancel carries DialogResult.Cancel,
		/// so it closes the dialog without a handler. ButtonOK has no DialogResult, so the form
		/// stays open after OK unless OpenUnlockedArchive closes it. ControlBox is false, so Cancel
		/// is the only close button.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmArchiveManager));
            this.PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.TextBoxFilename = new GT_Util.GTTextBox();
            this.ButtonBrowse = new DevComponents.DotNetBar.ButtonX();
            this.LabelPackageTag = new DevComponents.DotNetBar.LabelX();
            this.pnlArchiveAction = new DevComponents.DotNetBar.PanelEx();
            this.pbCheckIn = new System.Windows.Forms.PictureBox();
            this.pbLock = new System.Windows.Forms.PictureBox();
            this.pbUnlock = new System.Windows.Forms.PictureBox();
            this.pbOpen = new System.Windows.Forms.PictureBox();
            this.gtRadioButtonCancel = new GT_Util.GTRadioButton();
            this.gtRadioButtonCheckIn = new GT_Util.GTRadioButton();
            this.gtRadioButtonOpen = new GT_Util.GTRadioButton();
            this.gtRadioButtonCreate = new GT_Util.GTRadioButton();
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.lvwFileDBs = new GT_Util.GTListView();
            this.columnHeader0 = new System.Windows.Forms.ColumnHeader(((int)(resources.GetObject("lvwFileDBs.Columns"))));
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.LabelPackageDetails = new DevComponents.DotNetBar.LabelX();
            this.LabelArchiveAction = new DevComponents.DotNetBar.LabelX();
            this.superToolTip2 = new Syncfusion.Windows.Forms.Tools.SuperToolTip(this);
            this.superToolTip1 = new Syncfusion.Windows.Forms.Tools.SuperToolTip(this);
            this.ButtonCancel = new GT_Util.GTButton();
            this.ButtonOK = new GT_Util.GTButton();
            this.PanelEx2.SuspendLayout();
            this.pnlArchiveAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUnlock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOpen)).BeginInit();
            this.panelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx2
            // 
            this.PanelEx2.CanvasColor = System.Drawing.SystemColors.ControlDark;
            this.PanelEx2.Controls.Add(this.TextBoxFilename);
            this.PanelEx2.Controls.Add(this.ButtonBrowse);
            this.PanelEx2.Controls.Add(this.LabelPackageTag);
            resources.ApplyResources(this.PanelEx2, "PanelEx2");
            this.PanelEx2.Name = "PanelEx2";
            this.PanelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx2.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx2.Style.BorderColor.Color = System.Drawing.Color.SteelBlue;
            this.PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx2.Style.GradientAngle = 90;
            // 
            // TextBoxFilename
            // 
            this.TextBoxFilename.BackColor = System.Drawing.Color.Moccasin;
            // 
            // 
            // 
            this.TextBoxFilename.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.TextBoxFilename, "TextBoxFilename");
            this.TextBoxFilename.Name = "TextBoxFilename";
            this.TextBoxFilename.ReadOnly = true;
            this.TextBoxFilename.WatermarkEnabled = false;
            this.TextBoxFilename.TextChanged += new System.EventHandler(this.TextBoxFilename_TextChanged);
            // 
            // ButtonBrowse
            // 
            this.ButtonBrowse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonBrowse.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.ButtonBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonBrowse.ForeColor = System.Drawing.Color.MidnightBlue;
            resources.ApplyResources(this.ButtonBrowse, "ButtonBrowse");
            this.ButtonBrowse.Name = "ButtonBrowse";
            this.ButtonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // LabelPackageTag
            // 
            resources.ApplyResources(this.LabelPackageTag, "LabelPackageTag");
            this.LabelPackageTag.Name = "LabelPackageTag";
            // 
            // pnlArchiveAction
            // 
            this.pnlArchiveAction.CanvasColor = System.Drawing.SystemColors.ControlDark;
            this.pnlArchiveAction.Controls.Add(this.pbCheckIn);
            this.pnlArchiveAction.Controls.Add(this.pbLock);
            this.pnlArchiveAction.Controls.Add(this.pbUnlock);
            this.pnlArchiveAction.Controls.Add(this.pbOpen);
            this.pnlArchiveAction.Controls.Add(this.gtRadioButtonCancel);
            this.pnlArchiveAction.Controls.Add(this.gtRadioButtonCheckIn);
            this.pnlArchiveAction.Controls.Add(this.gtRadioButtonOpen);
            this.pnlArchiveAction.Controls.Add(this.gtRadioButtonCreate);
            resources.ApplyResources(this.pnlArchiveAction, "pnlArchiveAction");
            this.pnlArchiveAction.Name = "pnlArchiveAction";
            this.pnlArchiveAction.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlArchiveAction.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.pnlArchiveAction.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.pnlArchiveAction.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlArchiveAction.Style.BorderColor.Color = System.Drawing.Color.SteelBlue;
            this.pnlArchiveAction.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlArchiveAction.Style.GradientAngle = 90;
            // 
            // pbCheckIn
            // 
            resources.ApplyResources(this.pbCheckIn, "pbCheckIn");
            this.pbCheckIn.Name = "pbCheckIn";
            this.pbCheckIn.TabStop = false;
            // 
            // pbLock
            // 
            resources.ApplyResources(this.pbLock, "pbLock");
            this.pbLock.Name = "pbLock";
            this.pbLock.TabStop = false;
            // 
            // pbUnlock
            // 
            resources.ApplyResources(this.pbUnlock, "pbUnlock");
            this.pbUnlock.Name = "pbUnlock";
            this.pbUnlock.TabStop = false;
            // 
            // pbOpen
            // 
            resources.ApplyResources(this.pbOpen, "pbOpen");
            this.pbOpen.Name = "pbOpen";
            this.pbOpen.TabStop = false;
            // 
            // gtRadioButtonCancel
            // 
            this.gtRadioButtonCancel.Appearance = System.Windows.Forms.Appearance.Normal;
            this.gtRadioButtonCancel.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gtRadioButtonCancel.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.gtRadioButtonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.gtRadioButtonCancel, "gtRadioButtonCancel");
            this.gtRadioButtonCancel.Name = "gtRadioButtonCancel";
            this.gtRadioButtonCancel.UseVisualStyleBackColor = true;
            this.gtRadioButtonCancel.MouseHover += new System.EventHandler(this.gtRadioButtonCancel_MouseHover);
            this.gtRadioButtonCancel.CheckedChanged += new System.EventHandler(this.gtRadioButton_CheckedChanged);
            // 
            // gtRadioButtonCheckIn
            // 
            this.gtRadioButtonCheckIn.Appearance = System.Windows.Forms.Appearance.Normal;
            this.gtRadioButtonCheckIn.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gtRadioButtonCheckIn.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.gtRadioButtonCheckIn.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.gtRadioButtonCheckIn, "gtRadioButtonCheckIn");
            this.gtRadioButtonCheckIn.Name = "gtRadioButtonCheckIn";
            this.gtRadioButtonCheckIn.UseVisualStyleBackColor = true;
            this.gtRadioButtonCheckIn.MouseHover += new System.EventHandler(this.gtRadioButtonCheckIn_MouseHover);
            this.gtRadioButtonCheckIn.CheckedChanged += new System.EventHandler(this.gtRadioButton_CheckedChanged);
            // 
            // gtRadioButtonOpen
            // 
            this.gtRadioButtonOpen.Appearance = System.Windows.Forms.Appearance.Normal;
            this.gtRadioButtonOpen.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gtRadioButtonOpen.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.gtRadioButtonOpen.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.gtRadioButtonOpen, "gtRadioButtonOpen");
            this.gtRadioButtonOpen.Name = "gtRadioButtonOpen";
            this.gtRadioButtonOpen.UseVisualStyleBackColor = true;
            this.gtRadioButtonOpen.MouseHover += new System.EventHandler(this.gtRadioButtonOpen_MouseHover);
            this.gtRadioButtonOpen.CheckedChanged += new System.EventHandler(this.gtRadioButton_CheckedChanged);
            // 
            // gtRadioButtonCreate
            // 
            this.gtRadioButtonCreate.Appearance = System.Windows.Forms.Appearance.Normal;
            this.gtRadioButtonCreate.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gtRadioButtonCreate.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.gtRadioButtonCreate.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.gtRadioButtonCreate, "gtRadioButtonCreate");
            this.gtRadioButtonCreate.Name = "gtRadioButtonCreate";
            this.gtRadioButtonCreate.UseVisualStyleBackColor = true;
            this.gtRadioButtonCreate.MouseHover += new System.EventHandler(this.gtRadioButtonCreate_MouseHover);
            this.gtRadioButtonCreate.CheckedChanged += new System.EventHandler(this.gtRadioButton_CheckedChanged);
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.SystemColors.ControlDark;
            this.panelEx3.Controls.Add(this.lvwFileDBs);
            resources.ApplyResources(this.panelEx3, "panelEx3");
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.SteelBlue;
            this.panelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx3.Style.GradientAngle = 90;
            // 
            // lvwFileDBs
            // 
            this.lvwFileDBs.Activation = System.Windows.Forms.ItemActivation.OneClick;
            // 
            // 
            // 
            this.lvwFileDBs.Border.Class = "ListViewBorder";
            this.lvwFileDBs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader0,
            this.columnHeader1,
            this.columnHeader2});
            this.lvwFileDBs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.lvwFileDBs, "lvwFileDBs");
            this.lvwFileDBs.Name = "lvwFileDBs";
            this.lvwFileDBs.SaveSingleSelect = true;
            this.lvwFileDBs.ShowItemToolTips = true;
            this.lvwFileDBs.SmallImageList = this.imageList1;
            this.lvwFileDBs.UseCompatibleStateImageBehavior = false;
            this.lvwFileDBs.View = System.Windows.Forms.View.Details;
            this.lvwFileDBs.SizeChanged += new System.EventHandler(this.lvwFileDBs_SizeChanged);
            // 
            // columnHeader0
            // 
            resources.ApplyResources(this.columnHeader0, "columnHeader0");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "unlock_16.png");
            this.imageList1.Images.SetKeyName(1, "lock_16.png");
            // 
            // LabelPackageDetails
            // 
            resources.ApplyResources(this.LabelPackageDetails, "LabelPackageDetails");
            this.LabelPackageDetails.Name = "LabelPackageDetails";
            // 
            // LabelArchiveAction
            // 
            resources.ApplyResources(this.LabelArchiveAction, "LabelArchiveAction");
            this.LabelArchiveAction.Name = "LabelArchiveAction";
            // 
            // superToolTip2
            // 
            this.superToolTip2.InitialDelay = 200;
            this.superToolTip2.MaxWidth = 250;
            this.superToolTip2.ToolTipDuration = 20;
            // 
            // superToolTip1
            // 
            this.superToolTip1.InitialDelay = 200;
            this.superToolTip1.ToolTipDuration = 20;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.ButtonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.FlatAppearance = null;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.ButtonCancel.Image = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.Image")));
            this.ButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonCancel.ImageIndex = -1;
            this.ButtonCancel.ImageList = null;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ButtonCancel.UseVisualStyleBackColor = false;
            // 
            // ButtonOK
            // 
            this.ButtonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.ButtonOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonOK.FlatAppearance = null;
            this.ButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.ButtonOK.Image = ((System.Drawing.Image)(resources.GetObject("ButtonOK.Image")));
            this.ButtonOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonOK.ImageIndex = -1;
            this.ButtonOK.ImageList = null;
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ButtonOK.UseVisualStyleBackColor = false;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // frmArchiveManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.LabelArchiveAction);
            this.Controls.Add(this.LabelPackageDetails);
            this.Controls.Add(this.panelEx3);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.pnlArchiveAction);
            this.Controls.Add(this.PanelEx2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmArchiveManager";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.PanelEx2.ResumeLayout(false);
            this.pnlArchiveAction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUnlock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOpen)).EndInit();
            this.panelEx3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		/// <summary>
		/// Holds the action of the last checked radio button, for callers to read once the dialog
		/// ends.
		/// </summary>
		public PackageFile.UnlockedArchiveAction ArchiveAction
		{
			get { return _archiveAction; }
		}

		public string VP0File
		{
			get { return _VP0File; }
		}

		/// <summary>
		/// Setting this does not refresh the radio buttons. They change only at the next
		/// EnableArchiveActionOptions call, which a change of the filename box triggers, so a value
		/// set after construction takes effect at the next browse.
		/// </summary>
		public bool UserIsAdmin 
		{
			get { return _userIsAdmin; }
			set { _userIsAdmin = value; }
		}

		#endregion
		
		#region Constructor
		
		public frmArchiveManager()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// OK starts disabled. EnableOKButton enables it only once a file is shown and an
			// action has been chosen.
			ButtonOK.Enabled = false;
			
			// Placeholder text shown in the key column for a database that has no unlock key.
			_noKeyFound = "-";
			_ArchiveManagerTitle = Translator.TranslateString("ARCHIVE_MANAGER");
			// Nothing is loaded yet, so _filePopulated is false and all four actions start
			// disabled, with their greyed images.
			EnableArchiveActionOptions();

			//------------------------
			// Balloon Tips
			//------------------------
			_toolTipInfo            = new ToolTipInfo();
			_toolTipInfo.BackColor  = Color.LightSteelBlue;
			_toolTipInfo.Body.ImageAlign    = ContentAlignment.MiddleLeft;
			_toolTipInfo.Body.TextAlign     = ContentAlignment.MiddleLeft;
			_toolTipInfo.Header.Font        = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			_toolTipInfo.Footer.Font        = new System.Drawing.Font("Microsoft Sans Serif", 7.5F,	FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));	
			_toolTipInfo.Footer.Image       = Renlenor.Packaging.Properties.Resources.mouse_24;
			_toolTipInfo.Footer.Text        = Translator.TranslateString("PERFORM_ACTION");
			
			// Set the color schemes and default translations
			AppData.ApplyColorScheme(this);
		}

		#endregion
		
		
		#region calls to code

		private void ButtonBrowse_Click(object sender, System.EventArgs e)
		{

            // Clearing first drops the previous package's rows, key and filename, so nothing
            // carries over if this browse is cancelled or rejected. Emptying the textbox also
            // fires TextChanged, which disables the actions.
            RefreshView();
			
			//-------------------------------------------------------
			// This will popup a search window top find a valid
			// database in the packages folder.
			//-------------------------------------------------------
            frmPackageViewer frmPV = null;
            try
            {
                frmPV = new frmPackageViewer();
                if (frmPV.ShowDialog(AppData.RenlenorMain) == DialogResult.OK)
                {
                    ArrayList PackageFileItems = frmPV.PackageItems;
                    bool UnlockKeyFound = false;

                    // Each returned item is cast to PackageDatabaseItem; an item of any other type
                    // would throw InvalidCastException here.
                    foreach (PackageItem pItem in PackageFileItems)
                    {
                        PackageDatabaseItem item = (PackageDatabaseItem)pItem;

                        // Logic for UnlockedArchive to set unlock key

                        if (!item.UnlockKey.Equals(Guid.Empty))
                        {
                            // The key column is widened to 230 to fit a Guid string and narrowed
                            // to 80 for the "-" placeholder.
                            _unlockKey = item.UnlockKey;
                            UnlockKeyFound = true;
                            item.SubItems.Add(item.UnlockKey.ToString(), item.ForeColor, Color.Transparent, item.Font);
                            this.columnHeader2.Width = 230;
                        }
                        else
                        {
                            item.SubItems.Add(_noKeyFound, item.ForeColor, Color.Transparent, item.Font);
                            this.columnHeader2.Width = 80;
                        }

                        ResizeListView();
                        item.BackColor = Color.Transparent;
                        item.UseItemStyleForSubItems = true;

                        ListViewItem MyItem = new ListViewItem();
                        if (UnlockKeyFound)
                        {
                            // imageList1 maps index 0 to the unlock icon and index 1 to the lock
                            // icon. UnlockKeyFound stays true for the rest of the loop, so once
                            // one item has a key, it and every later row get the unlocked icon.
                            MyItem.ImageIndex = 0;
                            MyItem.ToolTipText = Translator.TranslateString("ARCHIVE_STATUS_UNLOCKED");
                        }
                        else
                        {
                            MyItem.ImageIndex = 1;
                            MyItem.ToolTipText = Translator.TranslateString("ARCHIVE_STATUS_LOCKED");
                        }

                        // The first column shows only the icon. The visible text comes from the
                        // item's first two subitems.
                        MyItem.Text = "";
                        MyItem.SubItems.Add(item.SubItems[0]);
                        MyItem.SubItems.Add(item.SubItems[1]);

                        lvwFileDBs.Items.Add(MyItem);
                        lvwFileDBs.Invalidate();

                        _DBName = item.Text;
                    }

                    // Only Archive and Guest_Archive packages are accepted. The list rows above
                    // are already filled even when the package is rejected.
                    bool Valid = false;
                    if (!frmPV.PackagePublishType.Equals(PublishType.Archive) &&
                        !frmPV.PackagePublishType.Equals(PublishType.Guest_Archive))
                    {
                        MessageBoxEx.Show(Translator.TranslateString("MSG_NOT_AN_ARCHIVED_PACKAGE"), Translator.TranslateString("ARCHIVE_MANAGER"));
                    }
                    else
                    {
                        Valid = true;
                    }

                    if (Valid)
                    {
                        // With exactly one item, OK may be enabled (an action must still be
                        // chosen) and _filePopulated becomes true. With two or more items, or with
                        // none, a message is shown and every action stays disabled.
                        if (PackageFileItems.Count > 0)
                        {
                            if (PackageFileItems.Count > 1)
                            {
                                MessageBoxEx.Show(Translator.TranslateString("MSG_MULTIPLE_DB_FILE"), Translator.TranslateString("ARCHIVE_MANAGER"));
                            }
                            else
                            {
                                EnableOKButton();
                                _filePopulated = true;
                            }
                        }
                        else
                        {
                            MessageBoxEx.Show(Translator.TranslateString("MSG_VALID_DB_NOT_FOUND"), _ArchiveManagerTitle);
                        }
                    }

                    _VP0File = frmPV.VP0File;
                    // This is assigned after _filePopulated and _unlockKey are set, so the
                    // TextChanged it raises lets EnableArchiveActionOptions see them. RefreshView
                    // emptied the box first, so the text changes whenever the path is non-empty.
                    // The path is stored even for a rejected package.
                    TextBoxFilename.Text = frmPV.VP0File;

                    //-----------------------------------------------------
                    // Get File Name
                    //-----------------------------------------------------
                    string FileName = frmPV.VP0File;

                    // _fileName keeps the empty value from RefreshView when the path does not
                    // point to an existing file.
                    FileInfo fInfo = new FileInfo(_VP0File);
                    if (fInfo.Exists)
                    {
                        _fileName = fInfo.Name;
                    }

                    //-----------------------------------------------------
                    // Tool Tip
                    //-----------------------------------------------------
                    ToolTipInfo ti = new ToolTipInfo();
                    ti.Body.Image = Renlenor.Packaging.Properties.Resources.FolderClosed;
                    ti.Body.Text = FileName;
                    superToolTip1.SetToolTip(TextBoxFilename, ti);

                    // Necessary to stop memory exceptions.

                    frmPV.Dispose();
                    frmPV = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // A cancelled or failed browse disposes the viewer here.
                if (frmPV != null)
                {
                    frmPV.Dispose();
                }
            }
        }
		
		//----------------------------------------------------------------
		// ArchiveManager::ButtonOK_Click(...)
		// 
		// This method interprets the users action in the UI
		// and based on that action performs a task.
		//
		// The action is selected from an enumeration that is 
		// set by selecting the radio button associated with the 
		// particular action.
		// 
		// Create	=  Create Unlock Key
		// Open		=  Open Archive for Editing
		// Cancel	=  Set Lock
		// CheckIn	=  Check In an Archive
		//----------------------------------------------------------------
		private void ButtonOK_Click(object sender, System.EventArgs e)
		{

            // With no file loaded nothing runs. OK is also disabled when no action button is
            // checked.
            if (TextBoxFilename.Text.Equals(string.Empty))
            {
                if (!gtRadioButtonCreate.Checked && !gtRadioButtonOpen.Checked &&
                    !gtRadioButtonCheckIn.Checked && !gtRadioButtonCancel.Checked)
                {
                    ButtonOK.Enabled = false;
                }
                return;
            }
			
			DialogResult dRes;
			switch(_archiveAction)
			{
                case PackageFile.UnlockedArchiveAction.Create:
                    // A new key is only created when the database has none; otherwise the user is
                    // told and nothing is written.
                    if (!_unlockKey.Equals(Guid.Empty))
                    {
                        MessageBoxEx.Show(Translator.TranslateString("MSG_UNLOCK_KEY_ALREADY_EXISTS"), _ArchiveManagerTitle);
                        return;
                    }
					
                    // A fresh random Guid becomes the unlock key.
                    InsertUnlockKey(Guid.NewGuid());
                    break;

                case PackageFile.UnlockedArchiveAction.Open:
                    if (_unlockKey.Equals(Guid.Empty))
                    {
                        MessageBoxEx.Show(Translator.TranslateString("MSG_UNLOCK_KEY_DOES_NOT_EXISTS"), _ArchiveManagerTitle);
                        return;
                    }
					
                    // Button2 is the default, so pressing Enter cancels this prompt.
                    dRes = MessageBoxEx.Show(Translator.TranslateString("MSG_OPEN_FOR_EDITING_PROMPT"), _ArchiveManagerTitle,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (dRes.Equals(DialogResult.Cancel))
                    {
                        return;
                    }

                    Application.DoEvents();
                    // OpenUnlockedArchive closes this form when it finishes.
                    OpenUnlockedArchive();
                    break;
					

                case PackageFile.UnlockedArchiveAction.Cancel:
                    if (_unlockKey.Equals(Guid.Empty))
                    {
                        MessageBoxEx.Show(Translator.TranslateString("MSG_UNLOCK_KEY_DOES_NOT_EXISTS"), _ArchiveManagerTitle);
                        return;
                    }

                    // The translated text marks line breaks with "<n>", which is turned into real
                    // newlines here.
                    string tmpStr = Translator.TranslateString("MSG_LOCK_PROMPT").Replace("<n>", "\n");
                    dRes = MessageBoxEx.Show(tmpStr, _ArchiveManagerTitle,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (dRes.Equals(DialogResult.Cancel))
                    {
                        return;
                    }
					
                    Application.DoEvents();
                    // Locking writes Guid.Empty over the key. CheckIn below writes the same value
                    // and differs only in InsertUnlockKey's follow-up, where CheckIn then offers
                    // to move the file.
                    InsertUnlockKey(Guid.Empty);
                    break;

                case PackageFile.UnlockedArchiveAction.CheckIn:
                    if (_unlockKey.Equals(Guid.Empty))
                    {
                        MessageBoxEx.Show(Translator.TranslateString("MSG_UNLOCK_KEY_DOES_NOT_EXISTS"), _ArchiveManagerTitle);
                        return;
                    }

                    dRes = MessageBoxEx.Show(Translator.TranslateString("MSG_CHECKIN_PROMPT"), _ArchiveManagerTitle,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (dRes.Equals(DialogResult.Cancel))
                    {
                        return;
                    }

                    InsertUnlockKey(Guid.Empty);
                    break;
			}
			
			// EnableArchiveActionOptions first reflects the updated key. RefreshView then empties
			// the filename box, whose TextChanged recomputes with _filePopulated false and
			// disables every action until the next browse.
			EnableArchiveActionOptions();
			RefreshView();
		}
		
		/// <summary>
		/// Fires both for the button being checked and for the one being unchecked, including the
		/// unchecks in RefreshView. When no button is checked, _archiveAction keeps its previous
		/// value while _actionSelected still becomes true; EnableOKButton then relies on the
		/// filename check.
		/// </summary>
		private void gtRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
            if (gtRadioButtonCreate.Checked)
            {
                _archiveAction = PackageFile.UnlockedArchiveAction.Create;
            }
            else if (gtRadioButtonOpen.Checked)
            {
                _archiveAction = PackageFile.UnlockedArchiveAction.Open;
            }
            else if (gtRadioButtonCancel.Checked)
            {
                _archiveAction = PackageFile.UnlockedArchiveAction.Cancel;
            }
            else if (gtRadioButtonCheckIn.Checked)
            {
                _archiveAction = PackageFile.UnlockedArchiveAction.CheckIn;
            }
            _actionSelected = true;

            EnableOKButton();
        }


		/// <summary>
		/// Each hover handler attaches the shared tooltip, filled for its own action, to the
		/// hovered button.
		/// </summary>
		private void gtRadioButtonCheckIn_MouseHover(object sender, System.EventArgs e)
		{
            DisplayActionDescription(PackageFile.UnlockedArchiveAction.CheckIn);
		}

		private void gtRadioButtonOpen_MouseHover(object sender, System.EventArgs e)
		{
            DisplayActionDescription(PackageFile.UnlockedArchiveAction.Open);
		}

		private void gtRadioButtonCreate_MouseHover(object sender, System.EventArgs e)
		{
            DisplayActionDescription(PackageFile.UnlockedArchiveAction.Create);
		}

		private void gtRadioButtonCancel_MouseHover(object sender, System.EventArgs e)
		{
            DisplayActionDescription(PackageFile.UnlockedArchiveAction.Cancel);
		}
        
		/// <summary>
		/// Keeps the middle column filling whatever width the other two columns leave.
		/// </summary>
		private void lvwFileDBs_SizeChanged(object sender, System.EventArgs e)
		{
			ResizeListView();
		}

		/// <summary>
		/// This is the single point where the action buttons follow file and key state, for both
		/// browsing and RefreshView.
		/// </summary>
		private void TextBoxFilename_TextChanged(object sender, System.EventArgs e)
		{
			EnableArchiveActionOptions();
		}

		#endregion
		
		#region Private housekeeping methods

		/// <summary>
		/// Asks for a new folder and moves the archive file there. It returns true only when the
		/// file was moved, and false when the file is missing or the user cancels the folder
		/// dialog.
		/// </summary>
		private bool MoveArchiveFile()
		{
			FileInfo fInfo = new FileInfo(_VP0File);
			if (!fInfo.Exists)
			{
                MessageBoxEx.Show(Translator.TranslateString("MSG_FILE_MOVE_UNEXPECTED"), _ArchiveManagerTitle);
				return false;
			}

			FolderBrowserDialog FBD = new FolderBrowserDialog();
			FBD.RootFolder = Environment.SpecialFolder.Personal;
            FBD.Description = Translator.TranslateString("BROWSE_FOR_ARCHIVE_DIRECTORY");

			string dstFile = string.Empty;
			bool	bGotPath = false;
			bool	fileMoved = false;

			// The loop repeats while the user picks the file's own folder, or picks a folder with
			// a same-named file and declines to overwrite it. It ends on a new destination, a
			// confirmed overwrite, or a cancel.
			while (!bGotPath)
			{
				if (FBD.ShowDialog().Equals(DialogResult.OK))
				{
					if (FBD.SelectedPath.Equals(fInfo.DirectoryName))
					{
                        MessageBoxEx.Show(Translator.TranslateString("MSG_SPECIFY_NEW_DIRECTORY"), _ArchiveManagerTitle);
					}
					else
					{
						// For example, with the file at C:\A\pkg and the folder C:\B chosen,
						// dstFile is C:\B\pkg. Choosing C:\A instead shows a message and the loop
						// asks again.
						dstFile = FBD.SelectedPath + "\\" + fInfo.Name;
						if (File.Exists(dstFile))
						{
                            DialogResult dRes =
                                MessageBoxEx.Show(Translator.TranslateString("MSG_FILE_EXISTS_PROMPT"), _ArchiveManagerTitle,
                                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                            if (dRes.Equals(DialogResult.OK))
							{
								bGotPath = true;
								fileMoved = true;
								// The existing file is deleted right after the overwrite is
								// confirmed, so MoveTo below does not find the destination taken.
								File.Delete(dstFile);
							}
						}
						else
						{
							bGotPath = true;
							fileMoved = true;
						}
					}
				}
				else
				{
					// Cancelling ends the loop with fileMoved still false, so nothing is moved.
					bGotPath = true;
				}
			}

			FBD.Dispose();

			if (fileMoved)
			{
				fInfo.MoveTo(dstFile);
			}

			return fileMoved;
		}

		/// <summary>
		/// Resets every piece of per-package state together with the list and the filename box.
		/// Clearing the text fires TextChanged, and unchecking the radio buttons fires
		/// CheckedChanged.
		/// </summary>
		private void RefreshView()
		{
			lvwFileDBs.Items.Clear();
			_unlockKey = Guid.Empty;
			_filePopulated = false;
			_DBName = string.Empty;
			_fileName = string.Empty;
			TextBoxFilename.Text = string.Empty;
			
			gtRadioButtonOpen.Checked = false;
			gtRadioButtonCancel.Checked = false;
			gtRadioButtonCheckIn.Checked = false;
			gtRadioButtonCreate.Checked = false;
		}

		#endregion

		#region InstallInfo Methods

		//----------------------------------------------------------
		// InsertUnlockKey(Guid key)
		//----------------------------------------------------------
		private void InsertUnlockKey(Guid key)
		{
			//-------------------------------------------------------
			// Insert new unlock key into package archive file.
			//-------------------------------------------------------
			ProgressBarEngine.BeginIndefinate(Translator.TranslateString("UPDATING_ARCHIVE_FILE"));
			
			// importFtp stays null when the write or rebuild throws. That null is what sends the
			// result to the error branch below.
			Ftp importFtp = null;
			string errorText = string.Empty;

			// An exception while writing or rebuilding is logged. importFtp then stays null,
			// and the error box below shows the exception's message.
			try
			{
				// The key is handed over by reference with the InsertUnlockKey action; the object
				// is not used after construction.
				InstallInfo dummyInfo = new InstallInfo(_VP0File, ref key, 
					InstallInfo.UnlockedArchiveAction.InsertUnlockKey);

				// The package is rebuilt from the same path through the VP0File property. Its
				// RetCode decides whether the whole step counts as successful.
				importFtp = new Ftp(VP0File, Ftp.FTPAction.Download, Ftp.FTPType.RebuildPackage);

			}
			catch (Exception ex)
			{
				errorText = ex.Message;
				DB_Translation.Log.Error(ex.ToString());
			}
			finally
			{
				ProgressBarEngine.EndIndefinate();
			}

			// Follow-up messages run only on success, chosen by the action that led here.
			if (importFtp != null && importFtp.RetCode.Equals(Ftp.ReturnCode.Success))
			{
				// The field holds the new key only once it has been written.
				_unlockKey = key;

				switch(_archiveAction)
				{
					case PackageFile.UnlockedArchiveAction.Open:
						break;

					case PackageFile.UnlockedArchiveAction.Create:
						// The message lists the key, the current date and time, the database name
						// and the file name, separated by tabs and blank lines.
						StringBuilder msgContent = new StringBuilder();
						msgContent.Append("\n\n" + Translator.TranslateString("UNLOCK_KEY_COLON") + " \t");
						msgContent.Append(key.ToString() + "\n\n");
						msgContent.Append(Translator.TranslateString("UNLOCK_DATE_COLON") + " \t");
						msgContent.Append(System.DateTime.Now.ToLongDateString()
							+ " " + System.DateTime.Now.ToLongTimeString() + "\n\n");
						msgContent.Append(Translator.TranslateString("DATABASE_NAME") + " \t");
						msgContent.Append(_DBName + "\n\n");
						msgContent.Append(Translator.TranslateString("FILE_NAME") + " \t");
						msgContent.Append(_fileName + "\n\n");

                        string msg = msgContent.ToString();

                        DialogResult dRes = MessageBoxEx.Show(string.Format(Translator.TranslateString("MSG_UNLOCK_SUCCESSFUL_PROMPT"), msg),
                                        _ArchiveManagerTitle,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        // Answering Yes copies the same text to the clipboard, replacing whatever
                        // it held.
                        if (!dRes.Equals(DialogResult.Yes))
						{
							break;
						}

                        Clipboard.Clear();
                        Clipboard.SetText(msg);
						break;

					case PackageFile.UnlockedArchiveAction.Cancel:
						MessageBoxEx.Show(Translator.TranslateString("MSG_LOCK_SUCCESSFUL"), _ArchiveManagerTitle);
						break;

					case PackageFile.UnlockedArchiveAction.CheckIn:
						MessageBoxEx.Show(Translator.TranslateString( "MSG_CHECKIN_SUCCESSFUL"), _ArchiveManagerTitle);
						// After check-in the user is asked where to move the archive; cancelling
						// leaves it where it is.
						MoveArchiveFile();
						break;
				}
			}
			else
			{
				// Shows the Ftp return text when the rebuild ran, otherwise the caught exception's
				// message.
				MessageBoxEx.Show(Translator.TranslateString("MSG_ERROR")
					+ " " + (importFtp != null ? importFtp.ReturnText : errorText), _ArchiveManagerTitle);
				return;
			}
		}

		//----------------------------------------------------------
		// OpenUnlockedArchive()
		//----------------------------------------------------------
		private void OpenUnlockedArchive()
		{
			// Examines the package, installs it as an unlocked archive, and may remove the
			// database afterwards. Then it closes the form.
			ProgressBarEngine.BeginIndefinate(TranslationHandler.TranslateString(this.GetType(), "MsgExaminePackage"));
			InstallInfo installInfo = null;
			try
			{
				// There is no catch here, so a failure while reading the package leaves the method
				// after the progress bar ends.
				installInfo = new InstallInfo(_VP0File, true);
			}
			finally
			{
				ProgressBarEngine.EndIndefinate();
			}

            // The install arguments are copied from what InstallInfo read out of the package, with
            // UnlockedArchive set to true.
            PackageFile.InstallMethodArgs iMeth = new PackageFile.InstallMethodArgs();
            iMeth.VP0file = installInfo.VP0FileName;
            iMeth.Unzipdir = installInfo.ExtractDirectory;
            iMeth.InstallList = installInfo.InstallItemList;
            iMeth.UnlockedArchive = true;
            iMeth.PackageVersion = installInfo.PackageVersion;

            PackageFile.InstallPackage(iMeth);

			// Reads the first item of the package, which the browse step required to be its only
			// database item.
			string dbName = ((PackageDatabaseItem)installInfo.ItemList[0]).renlenorDataBase.Name;
			
			bool dbExists = Renlenor.GTVB.GTSQLSMO.GTSMO.DatabaseExists(dbName);

			// The database is deleted only when VoyagerTOC.VoyagerDatabaseExists reports it absent
			// while GTSMO.DatabaseExists reports it present. Every other combination leaves it
			// alone.
			if (!Renlenor.GTVB.GTSQLSMO.VoyagerTOC.VoyagerDatabaseExists(dbName))
			{
				if (dbExists)
				{
					Renlenor.GTVB.GTSQLSMO.GTSMO.DeleteDatabase(dbName);
				}				
			}
			this.Cursor = Cursors.Default;
			Close();
		}

		
		#endregion

		#region Control Logic Methods

		/// <summary>
		/// OK needs both a non-empty filename and an action selection; either one missing disables
		/// it.
		/// </summary>
		private void EnableOKButton()
		{
			if (TextBoxFilename.Text.Equals(string.Empty) || !_actionSelected)
			{
				ButtonOK.Enabled = false;
				return;
			}

			ButtonOK.Enabled = true;
		}

		/// <summary>
		/// The middle column gets what remains of the client width after the key and icon columns
		/// and 2 pixels. For example, a 400-pixel width with columns of 230 and 20 leaves 148.
		/// </summary>
		private void ResizeListView()
		{
			columnHeader1.Width = lvwFileDBs.ClientRectangle.Width -
				(2 + this.columnHeader2.Width + this.columnHeader0.Width);
		}

        /// <summary>
        /// Each case fills the header and image of the shared _toolTipInfo and attaches it to the
        /// matching button. The body text from msg is set after the switch, for every case.
        /// </summary>
        private void DisplayActionDescription(PackageFile.UnlockedArchiveAction action)
        {
            string msg = string.Empty;
			
            switch (action)
            {
                case PackageFile.UnlockedArchiveAction.Open:
                    msg = Translator.TranslateString("MSG_CHECKOUT_DESCRIPTION");
                    _toolTipInfo.Body.Image = Renlenor.Packaging.Properties.Resources.database_up_32;
                    _toolTipInfo.Header.Text = Translator.TranslateString("MSG_CHECKOUT_HEADER_DESCRIPTION");
                    superToolTip2.SetToolTip(this.gtRadioButtonOpen, _toolTipInfo);
                    break;

                case PackageFile.UnlockedArchiveAction.Create:
                    msg = Translator.TranslateString("MSG_UNLOCK_DESCRIPTION");
                    _toolTipInfo.Body.Image = Renlenor.Packaging.Properties.Resources.database_unlock_32;
                    _toolTipInfo.Header.Text = Translator.TranslateString("MSG_UNLOCK_HEADER_DESCRIPTION");
                    superToolTip2.SetToolTip(this.gtRadioButtonCreate, _toolTipInfo);
                    break;

                case PackageFile.UnlockedArchiveAction.CheckIn:
                    msg = Translator.TranslateString("MSG_CHECKIN_DESCRIPTION");
                    _toolTipInfo.Body.Image = Renlenor.Packaging.Properties.Resources.database_ok_32;
                    _toolTipInfo.Header.Text = Translator.TranslateString("MSG_CHECKIN_HEADER_DESCRIPTION");
                    superToolTip2.SetToolTip(this.gtRadioButtonCheckIn, _toolTipInfo);
                    break;

                case PackageFile.UnlockedArchiveAction.Cancel:
                    msg = Translator.TranslateString("MSG_LOCK_DESCRIPTION");
                    _toolTipInfo.Body.Image = Renlenor.Packaging.Properties.Resources.database_lock_32;
                    _toolTipInfo.Header.Text = Translator.TranslateString("MSG_LOCK_HEADER_DESCRIPTION");
                    superToolTip2.SetToolTip(this.gtRadioButtonCancel, _toolTipInfo);
                    break;
            }

            _toolTipInfo.Body.Text = msg;
        }

		/// <summary>
		/// With a file loaded and a key present, Open, Lock and CheckIn are enabled; with no key,
		/// only Create is. Without a file, all four are off.
		/// </summary>
		private void EnableArchiveActionOptions()
		{
			bool enableOpen = _filePopulated && !_unlockKey.Equals(Guid.Empty);
			bool enableLock = _filePopulated && !_unlockKey.Equals(Guid.Empty);
			bool enableUnlock = _filePopulated && _unlockKey.Equals(Guid.Empty);
			bool enableCheckIn = _filePopulated && !_unlockKey.Equals(Guid.Empty);

			// Non-admins can only ever get Open. The other three buttons stay disabled whatever
			// the key state.
			if (this._userIsAdmin)
			{
				gtRadioButtonOpen.Enabled = enableOpen;
				gtRadioButtonCancel.Enabled = enableLock;
				gtRadioButtonCheckIn.Enabled = enableCheckIn;
				gtRadioButtonCreate.Enabled = enableUnlock;
			}
			else
			{
				gtRadioButtonOpen.Enabled = enableOpen;
				gtRadioButtonCancel.Enabled = false;
				gtRadioButtonCheckIn.Enabled = false;
				gtRadioButtonCreate.Enabled = false;
			}

            displayArchiveActionImages(enableOpen, enableUnlock, enableLock, enableCheckIn);
		}

		/// <summary>
		/// Swaps each action picture between its active and greyed image. Lock, Unlock and CheckIn
		/// also require admin rights, while Open follows only enableOpen, matching the enabled
		/// buttons.
		/// </summary>
		private void displayArchiveActionImages(bool enableOpen, bool enableUnlock, bool enableLock, bool enableCheckIn)
		{
			if (enableOpen)
			{
                pbOpen.Image = Renlenor.Packaging.Properties.Resources.database_up_32;
			}
			else
			{
                pbOpen.Image = Renlenor.Packaging.Properties.Resources.database_up_disabled_32;
			}

			if (enableLock && this._userIsAdmin)
			{
                pbLock.Image = Renlenor.Packaging.Properties.Resources.database_lock_32;
			}
			else
			{
                pbLock.Image = Renlenor.Packaging.Properties.Resources.database_lock_disabled_32;
			}

			if (enableUnlock && this._userIsAdmin)
			{
                pbUnlock.Image = Renlenor.Packaging.Properties.Resources.database_unlock_32;
			}
			else
			{
                pbUnlock.Image = Renlenor.Packaging.Properties.Resources.database_unlock_disabled_32;
			}

			if (enableCheckIn && this._userIsAdmin)
			{
                pbCheckIn.Image = Renlenor.Packaging.Properties.Resources.database_ok_32;
			}
			else
			{
                pbCheckIn.Image = Renlenor.Packaging.Properties.Resources.database_ok_disabled_32;
			}
		}

		#endregion

    }
}
