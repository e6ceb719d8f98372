using System;
using System.IO.IsolatedStorage;
using Syncfusion.Windows.Forms.Grid;

namespace Renlenor.UI.GridHelper
{
    /// <summary>The product's virtual grid.</summary>
    public class GTVirtualGridControl : GridControl
    {
    }

    /// <summary>
    /// The columns of a virtual grid, with the widths the user saved in an isolated-storage file.
    /// </summary>
    public class GridColumns
    {
        public GridColumns(string fileName, IsolatedStorageFile store) { throw new NotImplementedException(); }
        public void LoadPreferences() { throw new NotImplementedException(); }
        public void Clear() { throw new NotImplementedException(); }
        public void AddColumn(Guid id, int width, int maxWidth, bool visible, int index, bool resizable, string caption, bool saveWidth) { throw new NotImplementedException(); }
        public void AddColumn(Guid id, int width, int maxWidth, bool visible, bool resizable, string caption) { throw new NotImplementedException(); }
        public int Count { get { throw new NotImplementedException(); } }
        public int Get_GridIndex(Guid id) { throw new NotImplementedException(); }
        public Guid Get_ColumnID(int gridIndex) { throw new NotImplementedException(); }
        public void AdjustWidths(int totalWidth) { throw new NotImplementedException(); }
    }
}
