using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using Syncfusion.Windows.Forms.Grid;

namespace Renlenor.UI.GridHelper
{
    /// <summary>The product's virtual grid: its owner gives counts, sizes and cells through the Query events.</summary>
    public class GTVirtualGridControl : GridControl
    {
    }

    /// <summary>
    /// The column ids of a virtual grid, in grid order from grid column 1 (column 0 is the hidden
    /// row header). The grid's owner gives every column's width in QueryColWidth, so no widths are
    /// kept, saved or loaded here.
    /// </summary>
    public class GridColumns
    {
        #region members

        private readonly List<Guid> m_Columns = new List<Guid>();

        #endregion

        public GridColumns(string fileName, IsolatedStorageFile store)
        {
        }

        #region properties

        public int Count
        {
            get { return m_Columns.Count; }
        }

        #endregion

        /// <summary>No widths are saved, so there are none to load.</summary>
        public void LoadPreferences()
        {
        }

        public void Clear()
        {
            m_Columns.Clear();
        }

        /// <summary>Adds a column at index; the sizes and the caption are the grid owner's.</summary>
        public void AddColumn(Guid id, int width, int maxWidth, bool visible, int index, bool fill, string caption, bool useSavedWidth)
        {
            m_Columns.Insert(Math.Max(0, Math.Min(index, m_Columns.Count)), id);
        }

        public void AddColumn(Guid id, int width, int maxWidth, bool visible, bool fill, string caption)
        {
            AddColumn(id, width, maxWidth, visible, m_Columns.Count, fill, caption, false);
        }

        /// <summary>The grid column of a column id, or -1.</summary>
        public int Get_GridIndex(Guid id)
        {
            int index = m_Columns.IndexOf(id);
            return index < 0 ? -1 : index + 1;
        }

        public Guid Get_ColumnID(int gridIndex)
        {
            return gridIndex >= 1 && gridIndex <= m_Columns.Count ? m_Columns[gridIndex - 1] : Guid.Empty;
        }

        /// <summary>The grid's owner sizes the columns to the grid's width itself, in QueryColWidth.</summary>
        public void AdjustWidths(int totalWidth)
        {
        }
    }
}
