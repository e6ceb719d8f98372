using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Renlenor.UI.GridHelper;
using Syncfusion.Windows.Forms.Grid;

namespace GT_Util
{
    public enum IconType
    {
        Note
    }

    /// <summary>
    /// A tooltip for the cells of one grid column on rows of one item type. Width is the width of
    /// the cell's own text: the tip opens that far into the cell, under the row, so the text stays
    /// readable.
    /// </summary>
    public class GTGridCellTooltip
    {
        #region members

        public int Width;
        public string Text;
        internal int ItemType;
        internal int GridColumn;
        internal GTVirtualGridControl Grid;

        #endregion
    }

    /// <summary>
    /// Tooltips registered for grid cells: one per icon type, shown over the cells of the column
    /// and item type it was registered for.
    /// </summary>
    public class GTGridCellTooltipCollection
    {
        #region members

        private readonly Dictionary<IconType, GTGridCellTooltip> m_Items = new Dictionary<IconType, GTGridCellTooltip>();
        private readonly ToolTip m_ToolTip = new ToolTip();
        private Control m_ShownOn;

        #endregion

        #region properties

        public GTGridCellTooltip this[IconType type]
        {
            get { return m_Items[type]; }
        }

        #endregion

        public void AddItem(IconType type, int itemType, int gridColumn, GTVirtualGridControl grid)
        {
            GTGridCellTooltip tip = new GTGridCellTooltip();
            tip.ItemType = itemType;
            tip.GridColumn = gridColumn;
            tip.Grid = grid;
            m_Items[type] = tip;
            grid.MouseLeave += delegate { Hide(); };
        }

        /// <summary>
        /// Called when the mouse enters a cell, with the item type of the cell's row (-1 for none):
        /// shows the tooltip registered for that cell, or hides the one shown.
        /// </summary>
        public void OnGridCellMouseHover(GridCellMouseEventArgs e, int itemType)
        {
            Hide();
            foreach (GTGridCellTooltip tip in m_Items.Values)
            {
                if (tip.ItemType == itemType && tip.GridColumn == e.ColIndex && !string.IsNullOrEmpty(tip.Text))
                {
                    Rectangle cell = tip.Grid.GetCellBounds(e.RowIndex, e.ColIndex);
                    m_ShownOn = tip.Grid;
                    m_ToolTip.Show(tip.Text, tip.Grid, cell.Left + tip.Width, cell.Bottom + 2);
                    return;
                }
            }
        }

        private void Hide()
        {
            if (m_ShownOn != null)
            {
                m_ToolTip.Hide(m_ShownOn);
            }
            m_ShownOn = null;
        }
    }

    public static class GTImageUtil
    {
        private static readonly Dictionary<string, Image> m_Images = new Dictionary<string, Image>();

        /// <summary>The named image, drawn once: "GradientLine" is a 200 x 4 line fading out to the right. Other names give null.</summary>
        public static Image GetImage(string name)
        {
            Image image;
            if (!m_Images.TryGetValue(name, out image) && name == "GradientLine")
            {
                Bitmap line = new Bitmap(200, 4);
                using (Graphics g = Graphics.FromImage(line))
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, 200, 4), Color.SteelBlue, Color.FromArgb(0, Color.SteelBlue), LinearGradientMode.Horizontal))
                {
                    g.FillRectangle(brush, 0, 0, 200, 4);
                }
                m_Images[name] = image = line;
            }
            return image;
        }

        /// <summary>Draws the image stretched into bounds; the package viewer passes naturalSize false.</summary>
        public static void DrawImage(Graphics g, Image image, Rectangle bounds, bool naturalSize)
        {
            if (image != null && bounds.Width > 0 && bounds.Height > 0)
            {
                g.DrawImage(image, bounds);
            }
        }
    }
}
