// Stand-in for Syncfusion.Windows.Forms.Tools.MultiColumnTreeView (a commercial WinForms control,
// served only behind a licence key): a tree whose nodes carry sub-items shown in further columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools.MultiColumnTreeView
{
    public class StyleInfoBase { }
    public class TreeNodeAdvStyleInfo : StyleInfoBase { }
    public class TreeNodeAdvSubItemStyleInfo : StyleInfoBase { }
    public class TreeColumnAdvStyleInfo : StyleInfoBase { }

    public class StyleNamePair
    {
        /// <summary>
        /// Both arguments are dropped in this stub, so BaseStylePairs has no effect on drawing;
        /// Syncfusion's pair keeps the name and the style.
        /// </summary>
        public StyleNamePair(string name, StyleInfoBase style) { }
    }

    public class StyleNamePairCollection : List<StyleNamePair> { }

    public class TreeColumnAdv
    {
        /// <summary>Shown as a tip over the column's header.</summary>
        public string HelpText { get; set; }
        public bool Highlighted { get; set; }
        public string Text { get; set; }
        public int Width { get; set; } = 100;
        public object Tag { get; set; }
        public IComparer Comparer { get; set; }
    }

    public class TreeColumnAdvCollection : IEnumerable
    {
        private readonly List<TreeColumnAdv> _columns = new List<TreeColumnAdv>();
        public void AddRange(TreeColumnAdv[] columns) { _columns.AddRange(columns); }
        public int Count { get { return _columns.Count; } }
        public TreeColumnAdv this[int index] { get { return _columns[index]; } }
        public IEnumerator GetEnumerator() { return _columns.GetEnumerator(); }
    }

    public class TreeNodeAdvSubItem
    {
        public TreeNodeAdvSubItem(string text) { Text = text; }
        public string Text { get; set; }
        public StringAlignment Alignment { get; set; }
    }

    public class TreeNodeAdvSubItemCollection : List<TreeNodeAdvSubItem> { }

    public class TreeNodeAdvCollection : IEnumerable
    {
        private readonly TreeNodeAdv _owner;
        internal TreeNodeAdvCollection(TreeNodeAdv owner) { _owner = owner; }
        internal List<TreeNodeAdv> List { get; } = new List<TreeNodeAdv>();
        public int Count { get { return List.Count; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

        public void Add(TreeNodeAdv node)
        {
            node.Parent = _owner;
            List.Add(node);
            _owner.View?.Changed();
        }
    }

    public class TreeNodeAdv
    {
        private bool _expanded;
        private readonly MultiColumnTreeView _view;

        public TreeNodeAdv() { Nodes = new TreeNodeAdvCollection(this); }
        internal TreeNodeAdv(MultiColumnTreeView view) : this() { _view = view; _expanded = true; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public Image LeftImage { get; set; }
        public Image ClosedImage { get; set; }
        public Image NoChildrenImage { get; set; }
        public Image OpenImage { get; set; }
        public Image CollapsedImage { get; set; }
        public Image ExpandedImage { get; set; }
        public bool ShowPlusMinus { get; set; } = true;
        public TreeNodeAdvSubItemCollection SubItems { get; } = new TreeNodeAdvSubItemCollection();
        public TreeNodeAdvCollection Nodes { get; }
        public TreeNodeAdv Parent { get; internal set; }

        /// <summary>How this node's children are ordered; the Comparer reads it.</summary>
        public SortOrder SortOrder { get; set; }
        public IComparer Comparer { get; set; }
        internal MultiColumnTreeView View { get { return Parent != null ? Parent.View : _view; } }
        internal int Level { get { return Parent == null ? -1 : Parent.Level + 1; } }
        internal bool HasPlusMinus { get { return ShowPlusMinus && (Nodes.Count > 0 || !_expanded); } }
        internal Image Image { get { return Nodes.Count == 0 ? NoChildrenImage ?? ClosedImage : _expanded ? OpenImage ?? ClosedImage : ClosedImage; } }

        /// <summary>Opening a node in a view first raises the view's BeforeExpand, which may cancel it.</summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                MultiColumnTreeView view = View;
                if (value == _expanded || value && view != null && !view.OnBeforeExpand(this))
                    return;
                _expanded = value;
                view?.Changed();
            }
        }

        public void Expand() { Expanded = true; }

        /// <summary>Orders the children with the Comparer, which applies this node's SortOrder.</summary>
        public void Sort()
        {
            if (Comparer != null)
                Nodes.List.Sort(Comparer.Compare);
            View?.Changed();
        }
    }

    public class TreeViewAdvCancelableNodeEventArgs : EventArgs
    {
        public TreeViewAdvCancelableNodeEventArgs(TreeNodeAdv node) { Node = node; }
        public TreeNodeAdv Node { get; }
        public bool Cancel { get; set; }
    }

    public delegate void TreeViewAdvCancelableNodeEventHandler(object sender, TreeViewAdvCancelableNodeEventArgs e);

    public class TreeViewColumnSelectedChangedEventArgs : EventArgs
    {
        public TreeViewColumnSelectedChangedEventArgs(TreeColumnAdv column) { Column = column; }
        public TreeColumnAdv Column { get; }
    }

    public delegate void TreeColumnChangedEventHandler(object sender, TreeViewColumnSelectedChangedEventArgs e);

    /// <summary>
    /// A tree drawn in rows: the first column holds the plus/minus, the images and the node's
    /// text, the other columns its sub-items, under a row of column headers.
    /// </summary>
    public class MultiColumnTreeView : Control, ISupportInitialize
    {
        private const int Indent = 19;
        private readonly VScrollBar _vbar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private readonly ToolTip _helpTip = new ToolTip();
        private readonly List<TreeNodeAdv> _rows = new List<TreeNodeAdv>();
        private TreeNodeAdv _selected;
        private TreeColumnAdv _tipColumn;
        private bool _dirty = true, _reveal;
        private int _updating;

        public MultiColumnTreeView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Root = new TreeNodeAdv(this);
            _vbar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_vbar);
        }

        /// <summary>
        /// Rows always have one fixed height and single-line text in this stub, whatever
        /// AutoAdjustMultiLineHeight holds; in Syncfusion's control, it lets rows grow to fit text
        /// that runs over several lines.
        /// </summary>
        public bool AutoAdjustMultiLineHeight { get; set; }
        public StyleNamePairCollection BaseStylePairs { get; } = new StyleNamePairCollection();
        /// <summary>
        /// Only the brush's BackColor is used for the header here, so a gradient set in the
        /// BrushInfo is not painted, unlike Syncfusion's control.
        /// </summary>
        public BrushInfo ColumnsHeaderBackground { get; set; }
        public int DefaultCollapseImageIndex { get; set; }
        public int DefaultExpandImageIndex { get; set; }
        /// <summary>
        /// These labels are never shown in this stub, and a column's HelpText appears through a
        /// separate ToolTip instead; Syncfusion's control shows its help and tip text in them.
        /// </summary>
        public Label HelpTextControl { get; } = new Label();
        public Label ToolTipControl { get; } = new Label();
        public event EventHandler AfterSelect;
        public event TreeViewAdvCancelableNodeEventHandler BeforeExpand;
        public event TreeColumnChangedEventHandler ColumnClick;
        public TreeColumnAdvCollection Columns { get; } = new TreeColumnAdvCollection();
        public bool SortWithChildNodes { get; set; }
        public TreeNodeAdvCollection Nodes { get { return Root.Nodes; } }
        public TreeNodeAdv Root { get; }
        private int RowHeight { get { return Math.Max(Font.Height, 16) + 4; } }
        private int HeaderHeight { get { return Font.Height + 8; } }
        private int PageRows { get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight); } }

        /// <summary>Selecting a node scrolls it into view and raises AfterSelect.</summary>
        public TreeNodeAdv SelectedNode
        {
            get { return _selected; }
            set
            {
                if (value == _selected)
                    return;
                _selected = value;
                _reveal = true;
                Changed();
                AfterSelect?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginUpdate() { _updating++; }
        public void EndUpdate() { EndUpdate(true); }

        public void EndUpdate(bool invalidate)
        {
            if (_updating > 0)
                _updating--;
            if (invalidate && _updating == 0)
                Invalidate();
        }

        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(true); }

        internal bool OnBeforeExpand(TreeNodeAdv node)
        {
            TreeViewAdvCancelableNodeEventArgs e = new TreeViewAdvCancelableNodeEventArgs(node);
            BeforeExpand?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void Changed()
        {
            _dirty = true;
            if (_updating == 0)
                Invalidate();
        }

        /// <summary>Lists the nodes shown (children of open nodes) and sets the scroll bar.</summary>
        private void EnsureRows()
        {
            if (_dirty)
            {
                _rows.Clear();
                AddRows(Root);
                _dirty = false;
            }
            int page = PageRows, top = _vbar.Value, i = _reveal ? _rows.IndexOf(_selected) : -1;
            if (i >= 0)
                top = i < top ? i : i >= top + page ? i - page + 1 : top;
            _reveal = false;
            _vbar.Maximum = Math.Max(0, _rows.Count - 1);
            _vbar.LargeChange = page;
            _vbar.Value = Math.Max(0, Math.Min(top, _rows.Count - page));
            _vbar.Visible = _rows.Count > page;
        }

        private void AddRows(TreeNodeAdv parent)
        {
            foreach (TreeNodeAdv node in parent.Nodes)
            {
                _rows.Add(node);
                if (node.Expanded)
                    AddRows(node);
            }
        }

        private TreeColumnAdv ColumnAt(int x)
        {
            foreach (TreeColumnAdv column in Columns)
            {
                if (x >= 0 && x < column.Width)
                    return column;
                x -= column.Width;
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            EnsureRows();
            Graphics g = e.Graphics;
            int x = 0, h = HeaderHeight;
            using (Brush back = new SolidBrush(ColumnsHeaderBackground != null ? ColumnsHeaderBackground.BackColor : SystemColors.Control))
                g.FillRectangle(back, 0, 0, ClientSize.Width, h);
            foreach (TreeColumnAdv column in Columns)
            {
                Rectangle r = new Rectangle(x, 0, column.Width, h);
                if (r.Width > 0)
                {
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched);
                    TextRenderer.DrawText(g, column.Text, Font, r, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.LeftAndRightPadding);
                }
                x += column.Width;
            }
            for (int i = _vbar.Value, y = h; i < _rows.Count && y < ClientSize.Height; i++, y += RowHeight)
                DrawNode(g, _rows[i], y);
        }

        private void DrawNode(Graphics g, TreeNodeAdv node, int y)
        {
            int h = RowHeight, x = node.Level * Indent;
            bool selected = node == _selected;
            if (selected)
                g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.Control, 0, y, ClientSize.Width, h);
            Color fore = selected && Focused ? SystemColors.HighlightText : ForeColor;
            if (node.HasPlusMinus)
            {
                int px = x + 5, py = y + (h - 9) / 2;
                g.FillRectangle(SystemBrushes.Window, px, py, 8, 8);
                g.DrawRectangle(SystemPens.ControlDark, px, py, 8, 8);
                g.DrawLine(SystemPens.ControlText, px + 2, py + 4, px + 6, py + 4);
                if (!node.Expanded)
                    g.DrawLine(SystemPens.ControlText, px + 4, py + 2, px + 4, py + 6);
            }
            x += Indent;
            foreach (Image image in new[] { node.LeftImage, node.Image })
            {
                if (image != null)
                {
                    g.DrawImage(image, x, y + (h - 16) / 2, 16, 16);
                    x += 18;
                }
            }
            int left = 0;
            for (int c = 0; c < Columns.Count; c++)
            {
                int width = Columns[c].Width;
                TreeNodeAdvSubItem item = c > 0 && c <= node.SubItems.Count ? node.SubItems[c - 1] : null;
                Rectangle r = c == 0 ? Rectangle.FromLTRB(x, y, width, y + h) : new Rectangle(left, y, width, h);
                TextFormatFlags align = item == null || item.Alignment == StringAlignment.Near ? TextFormatFlags.Left
                    : item.Alignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;
                if (r.Width > 0)
                    TextRenderer.DrawText(g, c == 0 ? node.Text : item?.Text, Font, r, fore, align | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                left += width;
            }
        }

        /// <summary>
        /// A header press raises ColumnClick; a row press selects the node, or opens or closes it
        /// on its plus/minus or on a double click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            EnsureRows();
            if (e.Y < HeaderHeight)
            {
                TreeColumnAdv column = ColumnAt(e.X);
                if (column != null && e.Button == MouseButtons.Left)
                    ColumnClick?.Invoke(this, new TreeViewColumnSelectedChangedEventArgs(column));
                return;
            }
            int i = _vbar.Value + (e.Y - HeaderHeight) / RowHeight;
            if (i >= _rows.Count)
                return;
            TreeNodeAdv node = _rows[i];
            bool onPlusMinus = e.X >= node.Level * Indent && e.X < (node.Level + 1) * Indent;
            if (!onPlusMinus)
                SelectedNode = node;
            if (node.HasPlusMinus && (onPlusMinus || e.Clicks > 1))
                node.Expanded = !node.Expanded;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            TreeColumnAdv column = e.Y < HeaderHeight ? ColumnAt(e.X) : null;
            if (column != _tipColumn)
                _helpTip.SetToolTip(this, column?.HelpText);
            _tipColumn = column;
        }
    }
}
