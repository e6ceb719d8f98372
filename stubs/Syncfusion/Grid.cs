// Stand-in for Syncfusion.Windows.Forms.Grid (a commercial WinForms grid, served only behind a
// licence key): a virtual grid that asks its owner for row and column counts, widths and cell
// styles through events, and paints what it is given.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    [Flags]
    public enum GridSelectionFlags { None = 0, Row = 1, Cell = 2, Shift = 4, Keyboard = 8, AlphaBlend = 16 }
    public enum GridBorderStyle { None, Solid }
    public enum GridVerticalAlignment { Top, Middle, Bottom }
    public enum GridHorizontalAlignment { Left, Center, Right }
    public enum GridSerializeCellsBehavior { SerializeIntoCode }
    public enum GridResizeToFitOptions { None }

    public class GridBorder
    {
        public GridBorder(GridBorderStyle style) { Style = style; }
        public GridBorderStyle Style { get; }
    }

    public class GridBordersInfo
    {
        public GridBorder Bottom { get; set; }
        public GridBorder Left { get; set; }
        public GridBorder Right { get; set; }
        public GridBorder Top { get; set; }
    }

    public class GridFontInfo
    {
        public bool Bold { get; set; }
        public string Facename { get; set; }
        public float Size { get; set; }
        public Font GdipFont { get { return new Font(Facename ?? Control.DefaultFont.FontFamily.Name, Size > 0 ? Size : Control.DefaultFont.Size, Bold ? FontStyle.Bold : FontStyle.Regular); } }
    }

    public class GridMarginsInfo
    {
        public int Left { get; set; }
    }

    public class GridCheckBoxCellInfo
    {
        public string CheckedValue { get; set; }
        public string UncheckedValue { get; set; }
    }

    public class GridGraphicsProvider
    {
        private readonly Control _control;
        internal GridGraphicsProvider(Control control) { _control = control; }
        public Graphics Graphics { get { return _control.CreateGraphics(); } }
    }

    public class GridModel
    {
        private readonly GridControl _grid;
        internal GridModel(GridControl grid) { _grid = grid; }
        public GridGraphicsProvider GetGraphicsProvider() { return new GridGraphicsProvider(_grid); }
    }

    public class GridStyleInfo
    {
        private readonly GridControl _grid;
        internal GridStyleInfo(GridControl grid) { _grid = grid; }
        public GridBordersInfo Borders { get; } = new GridBordersInfo();
        public string CellType { get; set; }
        public GridFontInfo Font { get; } = new GridFontInfo();
        public BrushInfo Interior { get; set; }
        public GridVerticalAlignment VerticalAlignment { get; set; }
        public string BaseStyle { get; set; }
        public GridHorizontalAlignment HorizontalAlignment { get; set; }
        public Color TextColor { get; set; }
        public bool AutoSize { get; set; }
        public bool WrapText { get; set; }
        public string Text { get; set; }
        public GridMarginsInfo TextMargins { get; } = new GridMarginsInfo();
        public string CellTipText { get; set; }
        public GridCheckBoxCellInfo CheckBoxOptions { get; } = new GridCheckBoxCellInfo();
        public object CellValue { get; set; }
        public bool ReadOnly { get; set; }
        public GridModel GetGridModel() { return new GridModel(_grid); }
    }

    public class GridBaseStyle
    {
        public string Name { get; set; }
        public GridStyleInfo StyleInfo { get; } = new GridStyleInfo(null);
    }

    public class GridColHidden
    {
        public GridColHidden(int col) { Col = col; }
        public int Col { get; }
    }

    public class GridColWidth
    {
        public GridColWidth(int col, int width) { Col = col; Width = width; }
        public int Col { get; }
        public int Width { get; }
    }

    public class GridRowHeight
    {
        public GridRowHeight(int row, int height) { Row = row; Height = height; }
        public int Row { get; }
        public int Height { get; }
    }

    public class GridRangeInfo
    {
        private GridRangeInfo(int top, int left, int bottom, int right) { Top = top; Left = left; Bottom = bottom; Right = right; }
        public static GridRangeInfo Table() { return new GridRangeInfo(0, 0, int.MaxValue, int.MaxValue); }
        public static GridRangeInfo Cells(int top, int left, int bottom, int right) { return new GridRangeInfo(top, left, bottom, right); }
        public int Top { get; }
        public int Left { get; }
        public int Bottom { get; }
        public int Right { get; }
    }

    public class GridBaseStylesMap : List<GridBaseStyle> { }
    public class GridColHiddenCollection : List<GridColHidden> { }
    public class GridColWidthCollection : List<GridColWidth> { }
    public class GridRowHeightCollection : List<GridRowHeight> { }

    public class GridProperties
    {
        public bool DisplayHorzLines { get; set; }
        public bool DisplayVertLines { get; set; }
        public bool RowHeaders { get; set; }
    }

    public class GridRowColSizeIndexer
    {
        public void ResizeToFit(GridRangeInfo range) { }
        public void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options) { }
    }

    public class GridCommandStack
    {
        public bool Enabled { get; set; }
    }

    public class GridQueryCellInfoEventArgs : EventArgs
    {
        public GridQueryCellInfoEventArgs(int row, int col, GridStyleInfo style) { RowIndex = row; ColIndex = col; Style = style; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridStyleInfo Style { get; }
        public bool Handled { get; set; }
    }
    public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

    public class GridSaveCellInfoEventArgs : EventArgs
    {
        public GridSaveCellInfoEventArgs(int row, int col) { RowIndex = row; ColIndex = col; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public bool Handled { get; set; }
    }
    public delegate void GridSaveCellInfoEventHandler(object sender, GridSaveCellInfoEventArgs e);

    public class GridQueryCoveredRangeEventArgs : EventArgs
    {
        public GridQueryCoveredRangeEventArgs(int row, int col) { RowIndex = row; ColIndex = col; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridRangeInfo Range { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void GridQueryCoveredRangeEventHandler(object sender, GridQueryCoveredRangeEventArgs e);

    public class GridPrepareViewStyleInfoEventArgs : EventArgs
    {
        public GridPrepareViewStyleInfoEventArgs(int row, int col, GridStyleInfo style) { RowIndex = row; ColIndex = col; Style = style; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridStyleInfo Style { get; }
    }
    public delegate void GridPrepareViewStyleInfoEventHandler(object sender, GridPrepareViewStyleInfoEventArgs e);

    public class GridDrawCellEventArgs : EventArgs
    {
        public GridDrawCellEventArgs(int row, int col, Rectangle bounds, Graphics graphics) { RowIndex = row; ColIndex = col; Bounds = bounds; Graphics = graphics; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public Rectangle Bounds { get; }
        public Graphics Graphics { get; }
    }
    public delegate void GridDrawCellEventHandler(object sender, GridDrawCellEventArgs e);

    public class GridCellMouseEventArgs : EventArgs
    {
        public GridCellMouseEventArgs(int row, int col) { RowIndex = row; ColIndex = col; }
        public int RowIndex { get; }
        public int ColIndex { get; }
    }
    public delegate void GridCellMouseEventHandler(object sender, GridCellMouseEventArgs e);

    public class GridRowColCountEventArgs : EventArgs
    {
        public int Count { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void GridRowColCountEventHandler(object sender, GridRowColCountEventArgs e);

    public class GridRowColSizeEventArgs : EventArgs
    {
        public GridRowColSizeEventArgs(int index) { Index = index; }
        public int Index { get; }
        public int Size { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void GridRowColSizeEventHandler(object sender, GridRowColSizeEventArgs e);

    public class GridControl : Control, ISupportInitialize
    {
        public GridSelectionFlags AllowSelection { get; set; }
        public Color AlphaBlendSelectionColor { get; set; }
        public GridBaseStylesMap BaseStylesMap { get; } = new GridBaseStylesMap();
        public GridColHiddenCollection ColHiddenEntries { get; } = new GridColHiddenCollection();
        public GridColWidthCollection ColWidthEntries { get; } = new GridColWidthCollection();
        public bool EnableIntelliMouse { get; set; }
        public SelectionMode ListBoxSelectionMode { get; set; }
        public bool NumberedColHeaders { get; set; }
        public bool NumberedRowHeaders { get; set; }
        public GridProperties Properties { get; } = new GridProperties();
        public GridRowHeightCollection RowHeightEntries { get; } = new GridRowHeightCollection();
        public MouseButtons SelectCellsMouseButtonsMask { get; set; }
        public GridSerializeCellsBehavior SerializeCellsBehavior { get; set; }
        public bool SmartSizeBox { get; set; }
        public bool UseRightToLeftCompatibleTextBox { get; set; }
        public bool VerticalThumbTrack { get; set; }
        public event GridSaveCellInfoEventHandler SaveCellInfo;
        public event GridQueryCellInfoEventHandler QueryCellInfo;
        public event GridQueryCoveredRangeEventHandler QueryCoveredRange;
        public event GridRowColCountEventHandler QueryColCount;
        public event GridRowColCountEventHandler QueryRowCount;
        public event GridRowColSizeEventHandler QueryColWidth;
        public event GridPrepareViewStyleInfoEventHandler PrepareViewStyleInfo;
        public event GridDrawCellEventHandler CellDrawn;
        public event GridCellMouseEventHandler CellMouseHover;
        public void ResetVolatileData() { }
        public GridRowColSizeIndexer RowHeights { get; } = new GridRowColSizeIndexer();
        public GridRowColSizeIndexer ColWidths { get; } = new GridRowColSizeIndexer();
        public GridCommandStack CommandStack { get; } = new GridCommandStack();
        public void BeginUpdate() { }
        public void EndUpdate(bool invalidate) { }
        public bool ScrollFrozen { get; set; }
        public int RowCount { get { return 0; } }
        public int ColCount { get { return 0; } }
        public GridStyleInfo this[int rowIndex, int colIndex] { get { return new GridStyleInfo(this); } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
