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
        public StyleNamePair(string name, StyleInfoBase style) { Name = name; Style = style; }
        public string Name { get; }
        public StyleInfoBase Style { get; }
    }

    public class StyleNamePairCollection : List<StyleNamePair> { }

    public class TreeColumnAdv
    {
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
        private readonly List<TreeNodeAdv> _nodes = new List<TreeNodeAdv>();
        private readonly TreeNodeAdv _owner;
        internal TreeNodeAdvCollection(TreeNodeAdv owner) { _owner = owner; }
        public void Add(TreeNodeAdv node) { node.Parent = _owner; _nodes.Add(node); }
        public int Count { get { return _nodes.Count; } }
        public TreeNodeAdv this[int index] { get { return _nodes[index]; } }
        public IEnumerator GetEnumerator() { return _nodes.GetEnumerator(); }
        internal List<TreeNodeAdv> List { get { return _nodes; } }
    }

    public class TreeNodeAdv
    {
        public TreeNodeAdv() { Nodes = new TreeNodeAdvCollection(this); }
        public string Text { get; set; }
        public object Tag { get; set; }
        public Image LeftImage { get; set; }
        public Image ClosedImage { get; set; }
        public Image NoChildrenImage { get; set; }
        public Image OpenImage { get; set; }
        public Image CollapsedImage { get; set; }
        public Image ExpandedImage { get; set; }
        public bool ShowPlusMinus { get; set; }
        public TreeNodeAdvSubItemCollection SubItems { get; } = new TreeNodeAdvSubItemCollection();
        public TreeNodeAdvCollection Nodes { get; }
        public TreeNodeAdv Parent { get; internal set; }
        public bool Expanded { get; set; }
        public void Expand() { Expanded = true; }
        public SortOrder SortOrder { get; set; }
        public IComparer Comparer { get; set; }
        public void Sort() { }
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

    public class MultiColumnTreeView : Control, ISupportInitialize
    {
        public MultiColumnTreeView() { Root = new TreeNodeAdv(); Root.Expanded = true; }
        public bool AutoAdjustMultiLineHeight { get; set; }
        public StyleNamePairCollection BaseStylePairs { get; } = new StyleNamePairCollection();
        public BrushInfo ColumnsHeaderBackground { get; set; }
        public int DefaultCollapseImageIndex { get; set; }
        public int DefaultExpandImageIndex { get; set; }
        public Label HelpTextControl { get; } = new Label();
        public Label ToolTipControl { get; } = new Label();
        public event EventHandler AfterSelect;
        public event TreeViewAdvCancelableNodeEventHandler BeforeExpand;
        public event TreeColumnChangedEventHandler ColumnClick;
        public TreeColumnAdvCollection Columns { get; } = new TreeColumnAdvCollection();
        public bool SortWithChildNodes { get; set; }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void EndUpdate(bool b) { }
        public TreeNodeAdvCollection Nodes { get { return Root.Nodes; } }
        public TreeNodeAdv Root { get; }
        public TreeNodeAdv SelectedNode { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
