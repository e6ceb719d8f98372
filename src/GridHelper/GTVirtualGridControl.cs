using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using Syncfusion.Windows.Forms.Grid;

namespace Renlenor.UI.GridHelper
{
    /// <summary>The product's virtual grid: its owner gives counts, sizes and cells through the Query events.</summary>
    public class GTVirtualGridControl : GridControl
    {
    }

    /// <summary>
    /// The columns of a virtual grid, in grid order from grid column 1 (column 0 is the hidden row
    /// header), with the widths the user saved in an isolated-storage file.
    /// </summary>
    public class GridColumns
    {
        private class Column
        {
            public Guid ID;
            public int BaseWidth, MaxWidth, Width;
            public bool Fill;
        }

        #region members

        private readonly string m_FileName;
        private readonly IsolatedStorageFile m_Store;
        private readonly List<Column> m_Columns = new List<Column>();
        private readonly Dictionary<Guid, int> m_SavedWidths = new Dictionary<Guid, int>();

        #endregion

        public GridColumns(string fileName, IsolatedStorageFile store)
        {
            m_FileName = fileName;
            m_Store = store;
        }

        #region properties

        public int Count
        {
            get { return m_Columns.Count; }
        }

        #endregion

        /// <summary>
        /// Reads the saved widths: one record per column, its id (16 bytes) and its width (Int32).
        /// No file means no saved widths.
        /// </summary>
        public void LoadPreferences()
        {
            m_SavedWidths.Clear();
            if (!m_Store.FileExists(m_FileName))
            {
                return;
            }
            using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(m_FileName, FileMode.Open, FileAccess.Read, m_Store))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                while (stream.Length - stream.Position >= 20)
                {
                    m_SavedWidths[new Guid(reader.ReadBytes(16))] = reader.ReadInt32();
                }
            }
        }

        public void Clear()
        {
            m_Columns.Clear();
        }

        /// <summary>
        /// Adds a column at index. Width is its starting (and least) width and maxWidth the most a
        /// fill column grows to in AdjustWidths; useSavedWidth takes the width from the saved
        /// preferences when there is one. The caption is drawn by the grid's owner.
        /// </summary>
        public void AddColumn(Guid id, int width, int maxWidth, bool visible, int index, bool fill, string caption, bool useSavedWidth)
        {
            int savedWidth;
            if (useSavedWidth && m_SavedWidths.TryGetValue(id, out savedWidth))
            {
                width = Math.Min(savedWidth, maxWidth);
            }
            Column column = new Column();
            column.ID = id;
            column.BaseWidth = width;
            column.Width = width;
            column.MaxWidth = maxWidth;
            column.Fill = fill;
            m_Columns.Insert(Math.Max(0, Math.Min(index, m_Columns.Count)), column);
        }

        public void AddColumn(Guid id, int width, int maxWidth, bool visible, bool fill, string caption)
        {
            AddColumn(id, width, maxWidth, visible, m_Columns.Count, fill, caption, false);
        }

        /// <summary>The grid column of a column id, or -1.</summary>
        public int Get_GridIndex(Guid id)
        {
            for (int index = 0; index < m_Columns.Count; index++)
            {
                if (m_Columns[index].ID.Equals(id))
                {
                    return index + 1;
                }
            }
            return -1;
        }

        public Guid Get_ColumnID(int gridIndex)
        {
            return gridIndex >= 1 && gridIndex <= m_Columns.Count ? m_Columns[gridIndex - 1].ID : Guid.Empty;
        }

        /// <summary>Gives the width the columns leave over to the fill columns, in order, up to their maximum.</summary>
        public void AdjustWidths(int totalWidth)
        {
            int spare = totalWidth;
            foreach (Column column in m_Columns)
            {
                column.Width = column.BaseWidth;
                spare -= column.Width;
            }
            foreach (Column column in m_Columns)
            {
                if (column.Fill && spare > 0)
                {
                    column.Width = Math.Min(column.MaxWidth, column.BaseWidth + spare);
                    spare -= column.Width - column.BaseWidth;
                }
            }
        }
    }
}
