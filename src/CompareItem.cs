using System.Collections;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.MultiColumnTreeView;

namespace Renlenor.Packaging
{
    /// <summary>
    /// Orders the package viewer's tree nodes by the column in ColIndex (0 name, 1 size, 2 date
    /// modified), in the SortOrder of the node whose children are sorted. Folders always come
    /// before drives, and drives before files.
    /// </summary>
    public class CompareItem : IComparer
    {
        public static int ColIndex;

        public int Compare(object x, object y)
        {
            TreeNodeAdv nodeX = (TreeNodeAdv)x;
            TreeNodeAdv nodeY = (TreeNodeAdv)y;
            int result = Rank(nodeX.Tag) - Rank(nodeY.Tag);
            if (result != 0)
            {
                return result;
            }
            if (ColIndex == 1 && nodeX.Tag is FileInfo && nodeY.Tag is FileInfo)
            {
                result = ((FileInfo)nodeX.Tag).Length.CompareTo(((FileInfo)nodeY.Tag).Length);
            }
            else if (ColIndex == 2 && nodeX.Tag is FileSystemInfo && nodeY.Tag is FileSystemInfo)
            {
                result = ((FileSystemInfo)nodeX.Tag).LastWriteTime.CompareTo(((FileSystemInfo)nodeY.Tag).LastWriteTime);
            }
            if (result == 0)
            {
                result = string.Compare(nodeX.Text, nodeY.Text, true);
            }
            return nodeX.Parent != null && nodeX.Parent.SortOrder == SortOrder.Descending ? -result : result;
        }

        private static int Rank(object tag)
        {
            return tag is DirectoryInfo ? 0 : tag is DriveInfo ? 1 : 2;
        }
    }
}
