using System;
using System.Drawing;
using Renlenor.UI.GridHelper;
using Syncfusion.Windows.Forms.Grid;

namespace GT_Util
{
    public enum IconType
    {
        Note
    }

    public class GTGridCellTooltip
    {
        public int Width { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Tooltips registered for grid cells: one per icon type, shown over the cells of the column
    /// and item type it was registered for.
    /// </summary>
    public class GTGridCellTooltipCollection
    {
        public void AddItem(IconType type, int itemType, int gridColumn, GTVirtualGridControl grid) { throw new NotImplementedException(); }
        public GTGridCellTooltip this[IconType type] { get { throw new NotImplementedException(); } }
        public void OnGridCellMouseHover(GridCellMouseEventArgs e, int itemType) { throw new NotImplementedException(); }
    }

    public static class GTImageUtil
    {
        public static Image GetImage(string name) { throw new NotImplementedException(); }
        public static void DrawImage(Graphics g, Image image, Rectangle bounds, bool flag) { throw new NotImplementedException(); }
    }
}
