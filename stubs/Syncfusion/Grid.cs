// Stand-in for Syncfusion.Windows.Forms.Grid (a commercial WinForms grid, served only behind a
// licence key): a virtual grid that asks its owner for row and column counts, widths and cell
// styles through events, and paints what it is given.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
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
        /// <summary>
        /// The style argument is dropped in this stub, so a border keeps no style and no cell
        /// border is ever drawn; Syncfusion's GridBorder keeps the style it is given and the grid
        /// paints it.
        /// </summary>
        public GridBorder(GridBorderStyle style) { }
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
        private static readonly Dictionary<string, Font> Fonts = new Dictionary<string, Font>();
        public bool Bold { get; set; }
        public string Facename { get; set; }
        public float Size { get; set; }

        public Font GdipFont
        {
            get
            {
                string key = Facename + "|" + Size + "|" + Bold;
                Font font;
                if (!Fonts.TryGetValue(key, out font))
                {
                    Fonts[key] = font = new Font(Facename ?? Control.DefaultFont.FontFamily.Name, Size > 0 ? Size : Control.DefaultFont.Size, Bold ? FontStyle.Bold : FontStyle.Regular);
                }
                return font;
            }
        }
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
        internal GridGraphicsProvider(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    /// <summary>The grid's shared parts: here, a graphics surface for measuring text.</summary>
    public class GridModel
    {
        private readonly GridGraphicsProvider _provider = new GridGraphicsProvider(Graphics.FromImage(new Bitmap(1, 1)));
        public GridGraphicsProvider GetGraphicsProvider() { return _provider; }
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
        public GridModel GetGridModel() { return _grid.Model; }

        internal bool Checked { get { return CellValue != null && Convert.ToString(CellValue) == CheckBoxOptions.CheckedValue; } }

        /// <summary>Takes over what a base style sets.</summary>
        internal void Merge(GridStyleInfo b)
        {
            CellType = b.CellType ?? CellType;
            Font.Facename = b.Font.Facename ?? Font.Facename;
            Font.Bold |= b.Font.Bold;
            Interior = b.Interior ?? Interior;
            if (b.VerticalAlignment != GridVerticalAlignment.Top) VerticalAlignment = b.VerticalAlignment;
            if (b.HorizontalAlignment != GridHorizontalAlignment.Left) HorizontalAlignment = b.HorizontalAlignment;
            if (!b.TextColor.IsEmpty) TextColor = b.TextColor;
        }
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
        public bool DisplayHorzLines { get; set; } = true;
        public bool DisplayVertLines { get; set; } = true;
        /// <summary>
        /// RowHeaders is never read in this stub, so column 0 is always laid out and drawn; in
        /// Syncfusion's grid, turning it off hides the row headers.
        /// </summary>
        public bool RowHeaders { get; set; }
    }

    /// <summary>The row heights or the column widths of a grid.</summary>
    public class GridRowColSizeIndexer
    {
        private readonly GridControl _grid;
        private readonly bool _rows;
        internal GridRowColSizeIndexer(GridControl grid, bool rows) { _grid = grid; _rows = rows; }
        internal Dictionary<int, int> Fitted { get; } = new Dictionary<int, int>();
        public void ResizeToFit(GridRangeInfo range) { ResizeToFit(range, GridResizeToFitOptions.None); }
        /// <summary>
        /// The options argument is ignored in this stub, and each row or column is sized to its
        /// widest text plus fixed padding.
        /// </summary>
        public void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options) { _grid.ResizeToFit(range, _rows); }
    }

    public class GridCommandStack
    {
        /// <summary>
        /// Enabled records nothing in this stub, which keeps no undo or redo history, unlike
        /// Syncfusion's command stack.
        /// </summary>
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

    /// <summary>
    /// A virtual grid: rows 0 to RowCount and columns 0 to ColCount, row 0 and column 0 being
    /// headers. Counts, widths, covered ranges and cell styles come from the Query events at each
    /// paint; row 0 stays in place while the other rows scroll.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        private readonly VScrollBar _vbar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private int[] _colX, _rowY;
        private int _updating, _hoverRow = -1, _hoverCol = -1;

        public GridControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.StandardDoubleClick, false);
            BackColor = SystemColors.Window;
            RowHeights = new GridRowColSizeIndexer(this, true);
            ColWidths = new GridRowColSizeIndexer(this, false);
            _vbar.ValueChanged += delegate { _hoverRow = -1; Invalidate(); };
            Controls.Add(_vbar);
        }

        /// <summary>
        /// These settings are stored but never read in this stub, so no selection or alpha-blended
        /// highlight is drawn, headers are not numbered and the scroll bar behaves the same
        /// whatever is set; in Syncfusion's grid, these settings change selection, header text and
        /// scrolling.
        /// </summary>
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
        public GridRowColSizeIndexer RowHeights { get; }
        public GridRowColSizeIndexer ColWidths { get; }
        public GridCommandStack CommandStack { get; } = new GridCommandStack();
        public bool ScrollFrozen { get; set; }
        internal GridModel Model { get; } = new GridModel();
        /// <summary>
        /// With no QueryRowCount or QueryColCount handler that sets Handled, the count is 0 here,
        /// leaving only the header row or column; Syncfusion's grid falls back to row and column
        /// counts that can be set directly.
        /// </summary>
        public int RowCount { get { return QueryCount(QueryRowCount); } }
        public int ColCount { get { return QueryCount(QueryColCount); } }

        /// <summary>The cell's style: the base styles, then what QueryCellInfo gives.</summary>
        public GridStyleInfo this[int rowIndex, int colIndex]
        {
            get
            {
                GridStyleInfo style = new GridStyleInfo(this);
                ApplyBaseStyle(style, "Standard");
                if (rowIndex == 0 || colIndex == 0)
                    ApplyBaseStyle(style, rowIndex == 0 ? "Column Header" : "Row Header");
                QueryCellInfo?.Invoke(this, new GridQueryCellInfoEventArgs(rowIndex, colIndex, style));
                return style;
            }
        }

        /// <summary>Drops the layout worked out from the Query events, so they are asked again.</summary>
        public void ResetVolatileData() { _colX = _rowY = null; }
        public void BeginUpdate() { _updating++; }

        public void EndUpdate(bool invalidate)
        {
            if (_updating > 0) _updating--;
            ResetVolatileData();
            if (invalidate && _updating == 0) Invalidate();
        }

        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(true); }

        /// <summary>Where the cell or its covered range is drawn, in client coordinates.</summary>
        public Rectangle GetCellBounds(int rowIndex, int colIndex)
        {
            EnsureLayout();
            return RangeBounds(CoveredRange(rowIndex, colIndex));
        }

        internal void ResizeToFit(GridRangeInfo range, bool rows)
        {
            int bottom = Math.Min(range.Bottom, RowCount), right = Math.Min(range.Right, ColCount);
            Graphics g = Model.GetGraphicsProvider().Graphics;
            GridRowColSizeIndexer sizes = rows ? RowHeights : ColWidths;
            for (int i = rows ? range.Top : range.Left; i <= (rows ? bottom : right); i++)
            {
                int size = 0;
                for (int j = rows ? range.Left : range.Top; j <= (rows ? right : bottom); j++)
                {
                    int row = rows ? i : j, col = rows ? j : i;
                    GridRangeInfo cover = CoveredRange(row, col);
                    // A covered range counts once, at its top-left cell, and only if it spans no
                    // other row (or column) of the ones measured.
                    if (cover.Top != row || cover.Left != col || (rows ? cover.Bottom != row : cover.Right != col))
                        continue;
                    GridStyleInfo style = this[row, col];
                    SizeF text = g.MeasureString(string.IsNullOrEmpty(style.Text) ? " " : style.Text, style.Font.GdipFont);
                    size = Math.Max(size, rows ? (int)Math.Ceiling(text.Height) + 6 : (int)Math.Ceiling(text.Width) + style.TextMargins.Left + 6);
                }
                sizes.Fitted[i] = size;
            }
            ResetVolatileData();
        }

        private int QueryCount(GridRowColCountEventHandler handler)
        {
            GridRowColCountEventArgs e = new GridRowColCountEventArgs();
            handler?.Invoke(this, e);
            return e.Handled ? Math.Max(0, e.Count) : 0;
        }

        private void ApplyBaseStyle(GridStyleInfo style, string name)
        {
            GridBaseStyle baseStyle = BaseStylesMap.Find(b => b.Name == name);
            if (baseStyle == null)
                return;
            if (baseStyle.StyleInfo.BaseStyle != null)
                ApplyBaseStyle(style, baseStyle.StyleInfo.BaseStyle);
            style.Merge(baseStyle.StyleInfo);
        }

        private GridRangeInfo CoveredRange(int row, int col)
        {
            GridQueryCoveredRangeEventArgs e = new GridQueryCoveredRangeEventArgs(row, col);
            QueryCoveredRange?.Invoke(this, e);
            return e.Handled && e.Range != null ? e.Range : GridRangeInfo.Cells(row, col, row, col);
        }

        private int Extent(bool rows, int index)
        {
            int size;
            if (!rows)
            {
                if (ColHiddenEntries.Exists(h => h.Col == index))
                    return 0;
                GridRowColSizeEventArgs e = new GridRowColSizeEventArgs(index);
                QueryColWidth?.Invoke(this, e);
                if (e.Handled)
                    return Math.Max(0, e.Size);
            }
            if ((rows ? RowHeights : ColWidths).Fitted.TryGetValue(index, out size))
                return size;
            GridRowHeight height = rows ? RowHeightEntries.Find(h => h.Row == index) : null;
            GridColWidth width = rows ? null : ColWidthEntries.Find(w => w.Col == index);
            return height != null ? height.Height : width != null ? width.Width : rows ? Font.Height + 6 : 64;
        }

        private int[] Edges(bool rows, int count)
        {
            int[] edges = new int[count + 2];
            for (int i = 0; i <= count; i++)
                edges[i + 1] = edges[i] + Extent(rows, i);
            return edges;
        }

        private void EnsureLayout()
        {
            if (_rowY != null)
                return;
            _colX = Edges(false, ColCount);
            _rowY = Edges(true, RowCount);
            // The scroll bar counts the rows scrolled away under row 0, up to where the last row
            // comes into view.
            int rows = _rowY.Length - 2, page = ClientSize.Height - _rowY[1], last = 0;
            while (last < rows && _rowY[rows + 1] - _rowY[last + 1] > page)
                last++;
            _vbar.Maximum = Math.Max(0, rows - 1);
            _vbar.LargeChange = Math.Max(1, rows - last);
            _vbar.Value = Math.Min(_vbar.Value, last);
            _vbar.Visible = last > 0;
        }

        private int ScrollOffset { get { return _rowY[_vbar.Value + 1] - _rowY[1]; } }

        private Rectangle RangeBounds(GridRangeInfo r)
        {
            int bottom = Math.Min(r.Bottom, _rowY.Length - 2), right = Math.Min(r.Right, _colX.Length - 2);
            int y = r.Top == 0 ? 0 : _rowY[r.Top] - ScrollOffset;
            return Rectangle.FromLTRB(_colX[r.Left], y, _colX[right + 1], y + _rowY[bottom + 1] - _rowY[r.Top]);
        }

        private bool HitTest(Point p, out int row, out int col)
        {
            EnsureLayout();
            int y = p.Y < _rowY[1] ? p.Y : p.Y + ScrollOffset;
            row = Array.FindLastIndex(_rowY, edge => edge <= y);
            col = Array.FindLastIndex(_colX, edge => edge <= p.X);
            if (row < 0 || col < 0 || row > _rowY.Length - 2 || col > _colX.Length - 2)
                return false;
            GridRangeInfo r = CoveredRange(row, col);
            row = r.Top;
            col = r.Left;
            return true;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (_updating > 0)
                return;
            EnsureLayout();
            // Row 0 last, over any row scrolled up under it.
            for (int row = _rowY.Length - 2; row >= 0; row--)
            {
                int top = row == 0 ? 0 : _rowY[row] - ScrollOffset;
                if (top >= ClientSize.Height || top + _rowY[row + 1] - _rowY[row] <= (row == 0 ? 0 : _rowY[1]))
                    continue;
                for (int col = 0; col < _colX.Length - 1; col++)
                {
                    GridRangeInfo r = CoveredRange(row, col);
                    Rectangle bounds = RangeBounds(r);
                    if (r.Top == row && r.Left == col && bounds.Width > 0 && bounds.Height > 0 && bounds.IntersectsWith(pe.ClipRectangle))
                        DrawCell(pe.Graphics, row, col, bounds);
                }
            }
        }

        private void DrawCell(Graphics g, int row, int col, Rectangle bounds)
        {
            GridStyleInfo style = this[row, col];
            PrepareViewStyleInfo?.Invoke(this, new GridPrepareViewStyleInfoEventArgs(row, col, style));
            BrushInfo back = style.Interior ?? new BrushInfo(BackColor);
            using (Brush brush = back.GradientStyle == GradientStyle.None ? (Brush)new SolidBrush(back.BackColor)
                : new LinearGradientBrush(bounds, back.BackColor, back.ForeColor, back.GradientStyle == GradientStyle.Vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal))
            {
                g.FillRectangle(brush, bounds);
            }
            if (Properties.DisplayHorzLines)
                g.DrawLine(SystemPens.ControlLight, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            if (Properties.DisplayVertLines)
                g.DrawLine(SystemPens.ControlLight, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            Rectangle inner = Rectangle.FromLTRB(bounds.Left + style.TextMargins.Left + 2, bounds.Top + 1, bounds.Right - 2, bounds.Bottom - 1);
            if (style.CellType == "CheckBox")
            {
                int x = style.HorizontalAlignment == GridHorizontalAlignment.Center ? bounds.Left + (bounds.Width - 13) / 2
                    : style.HorizontalAlignment == GridHorizontalAlignment.Right ? inner.Right - 13 : inner.Left;
                ControlPaint.DrawCheckBox(g, x, bounds.Top + (bounds.Height - 13) / 2, 13, 13,
                    (style.Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat | (style.ReadOnly ? ButtonState.Inactive : 0));
            }
            else if (!string.IsNullOrEmpty(style.Text) && inner.Width > 0)
            {
                using (StringFormat format = new StringFormat(style.WrapText ? 0 : StringFormatFlags.NoWrap))
                using (Brush text = new SolidBrush(style.TextColor.IsEmpty ? ForeColor : style.TextColor))
                {
                    // The alignment enums run Left/Top, Center/Middle, Right/Bottom, as StringAlignment does.
                    format.Alignment = (StringAlignment)style.HorizontalAlignment;
                    format.LineAlignment = (StringAlignment)style.VerticalAlignment;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    g.DrawString(style.Text, style.Font.GdipFont, text, inner, format);
                }
            }
            CellDrawn?.Invoke(this, new GridDrawCellEventArgs(row, col, bounds, g));
        }

        protected override void OnResize(EventArgs e)
        {
            ResetVolatileData();
            base.OnResize(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int row, col;
            if (!HitTest(e.Location, out row, out col))
                row = col = -1;
            if (row == _hoverRow && col == _hoverCol)
                return;
            _hoverRow = row;
            _hoverCol = col;
            if (row >= 0)
                CellMouseHover?.Invoke(this, new GridCellMouseEventArgs(row, col));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hoverRow = _hoverCol = -1;
        }

        /// <summary>A click on an editable check box asks the owner to save the toggled value.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int row, col;
            if (e.Button != MouseButtons.Left || !HitTest(e.Location, out row, out col))
                return;
            GridStyleInfo style = this[row, col];
            if (style.CellType == "CheckBox" && !style.ReadOnly)
            {
                // The arguments carry only the row and column in this stub, so the handler must
                // work out the toggled value itself; Syncfusion's SaveCellInfo also passes the
                // cell's changed style.
                SaveCellInfo?.Invoke(this, new GridSaveCellInfoEventArgs(row, col));
                Invalidate();
            }
        }
    }
}
