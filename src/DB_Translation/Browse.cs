using System.Windows.Forms;

namespace DB_Translation
{
    public static class Browse
    {
        /// <summary>Asks for files of one type; null when the user cancels.</summary>
        public static string[] ForFiles(string filterName, string extension, string initialDirectory, string title, bool multiSelect)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filterName + "|*" + extension;
                dialog.InitialDirectory = initialDirectory;
                dialog.Title = title;
                dialog.Multiselect = multiSelect;
                dialog.CheckFileExists = true;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : null;
            }
        }
    }
}
