namespace Renlenor.Packaging
{
    partial class frmPackageViewer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPackageViewer));
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvStyleInfo();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvSubItemStyleInfo treeNodeAdvSubItemStyleInfo1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvSubItemStyleInfo();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdvStyleInfo treeColumnAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdvStyleInfo();
            this.btnOk = new DevComponents.DotNetBar.ButtonX();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.grid = new Renlenor.UI.GridHelper.GTVirtualGridControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gtPanelEx1 = new GT_Util.GTPanelEx();
            this.panel1 = new System.Windows.Forms.Panel();
            this.multiColumnTreeView1 = new GT_Util.GTMultiColumnTreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.gtPanelEx1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnTreeView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // grid
            // 
            this.grid.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row
                | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell
                | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Shift
                | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard
                | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend;
            this.grid.AlphaBlendSelectionColor = System.Drawing.Color.Transparent;
            gridBaseStyle1.Name = "Header";
            gridBaseStyle1.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.CellType = "Header";
            gridBaseStyle1.StyleInfo.Font.Bold = true;
            gridBaseStyle1.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(203, 199, 184), System.Drawing.Color.FromArgb(238, 234, 216));
            gridBaseStyle1.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            gridBaseStyle2.Name = "Standard";
            gridBaseStyle2.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle2.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle3.Name = "Row Header";
            gridBaseStyle3.StyleInfo.BaseStyle = "Header";
            gridBaseStyle3.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Horizontal, System.Drawing.Color.FromArgb(203, 199, 184), System.Drawing.Color.FromArgb(238, 234, 216));
            gridBaseStyle4.Name = "Column Header";
            gridBaseStyle4.StyleInfo.BaseStyle = "Header";
            gridBaseStyle4.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            this.grid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this.grid.ColHiddenEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColHidden[] {
            new Syncfusion.Windows.Forms.Grid.GridColHidden(0)});
            this.grid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
            resources.ApplyResources(this.grid, "grid");
            this.grid.EnableIntelliMouse = true;
            this.grid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.grid.Name = "grid";
            this.grid.NumberedColHeaders = false;
            this.grid.NumberedRowHeaders = false;
            this.grid.Properties.DisplayHorzLines = false;
            this.grid.Properties.DisplayVertLines = false;
            this.grid.Properties.RowHeaders = false;
            this.grid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
            this.grid.SelectCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.Left;
            this.grid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeIntoCode;
            this.grid.SmartSizeBox = false;
            this.grid.UseRightToLeftCompatibleTextBox = true;
            this.grid.VerticalThumbTrack = true;
            this.grid.SaveCellInfo += new Syncfusion.Windows.Forms.Grid.GridSaveCellInfoEventHandler(this.grid_SaveCellInfo);
            this.grid.QueryCellInfo += new Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventHandler(this.grid_QueryCellInfo);
            this.grid.QueryCoveredRange += new Syncfusion.Windows.Forms.Grid.GridQueryCoveredRangeEventHandler(this.grid_QueryCoveredRange);
            this.grid.QueryColCount += new Syncfusion.Windows.Forms.Grid.GridRowColCountEventHandler(this.grid_QueryColCount);
            this.grid.QueryRowCount += new Syncfusion.Windows.Forms.Grid.GridRowColCountEventHandler(this.grid_QueryRowCount);
            this.grid.QueryColWidth += new Syncfusion.Windows.Forms.Grid.GridRowColSizeEventHandler(this.grid_QueryColWidth);
            this.grid.PrepareViewStyleInfo += new Syncfusion.Windows.Forms.Grid.GridPrepareViewStyleInfoEventHandler(this.grid_PrepareViewStyleInfo);
            this.grid.CellDrawn += new Syncfusion.Windows.Forms.Grid.GridDrawCellEventHandler(this.grid_CellDrawn);
            this.grid.CellMouseHover += new Syncfusion.Windows.Forms.Grid.GridCellMouseEventHandler(this.grid_CellMouseHover);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gtPanelEx1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.multiColumnTreeView1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gtPanelEx1
            // 
            this.gtPanelEx1.BorderSideBottom = true;
            this.gtPanelEx1.BorderSideLeft = true;
            this.gtPanelEx1.BorderSideRight = true;
            this.gtPanelEx1.BorderSideTop = true;
            this.gtPanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.gtPanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.gtPanelEx1.Controls.Add(this.grid);
            resources.ApplyResources(this.gtPanelEx1, "gtPanelEx1");
            this.gtPanelEx1.Name = "gtPanelEx1";
            this.gtPanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.gtPanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gtPanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gtPanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.gtPanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.gtPanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.gtPanelEx1.Style.GradientAngle = 90;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // multiColumnTreeView1
            // 
            this.multiColumnTreeView1.AutoAdjustMultiLineHeight = true;
            this.multiColumnTreeView1.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair("Standard", treeNodeAdvStyleInfo1),
            new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair("Standard - SubItem", treeNodeAdvSubItemStyleInfo1),
            new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair("Standard - Column", treeColumnAdvStyleInfo1)});
            this.multiColumnTreeView1.ColumnsHeaderBackground = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            this.multiColumnTreeView1.DefaultCollapseImageIndex = 0;
            this.multiColumnTreeView1.DefaultExpandImageIndex = 1;
            resources.ApplyResources(this.multiColumnTreeView1, "multiColumnTreeView1");
            // 
            // 
            // 
            this.multiColumnTreeView1.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.multiColumnTreeView1.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("multiColumnTreeView1.HelpTextControl.Location")));
            this.multiColumnTreeView1.HelpTextControl.Name = "m_helpText";
            this.multiColumnTreeView1.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("multiColumnTreeView1.HelpTextControl.Size")));
            this.multiColumnTreeView1.HelpTextControl.TabIndex = ((int)(resources.GetObject("multiColumnTreeView1.HelpTextControl.TabIndex")));
            this.multiColumnTreeView1.HelpTextControl.Text = resources.GetString("multiColumnTreeView1.HelpTextControl.Text");
            this.multiColumnTreeView1.Name = "multiColumnTreeView1";
            // 
            // 
            // 
            this.multiColumnTreeView1.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.multiColumnTreeView1.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.multiColumnTreeView1.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("multiColumnTreeView1.ToolTipControl.Location")));
            this.multiColumnTreeView1.ToolTipControl.Name = "m_toolTip";
            this.multiColumnTreeView1.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("multiColumnTreeView1.ToolTipControl.Size")));
            this.multiColumnTreeView1.ToolTipControl.TabIndex = ((int)(resources.GetObject("multiColumnTreeView1.ToolTipControl.TabIndex")));
            this.multiColumnTreeView1.ToolTipControl.Text = resources.GetString("multiColumnTreeView1.ToolTipControl.Text");
            this.multiColumnTreeView1.AfterSelect += new System.EventHandler(this.multiColumnTreeView1_AfterSelect);
            this.multiColumnTreeView1.BeforeExpand += new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeViewAdvCancelableNodeEventHandler(this.multiColumnTreeView1_BeforeExpand);
            this.multiColumnTreeView1.ColumnClick += new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnChangedEventHandler(this.multiColumnTreeView1_ColumnClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "Collapsed.PNG");
            this.imageList1.Images.SetKeyName(1, "Expanded.PNG");
            // 
            // frmPackageViewer
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmPackageViewer";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gtPanelEx1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnTreeView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.ButtonX btnOk;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private Renlenor.UI.GridHelper.GTVirtualGridControl grid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private GT_Util.GTPanelEx gtPanelEx1;
        private System.Windows.Forms.ImageList imageList1;
        private GT_Util.GTMultiColumnTreeView multiColumnTreeView1;
    }
}
