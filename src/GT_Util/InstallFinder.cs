using System.IO;
using Microsoft.Win32;

namespace GT_Util
{
    /// <summary>Finds where another product of the suite is installed.</summary>
    public static class InstallFinder
    {
        /// <summary>
        /// The install folder, with its trailing separator, that the product's uninstall entry
        /// names; empty when the product is not installed.
        /// </summary>
        public static string GetInstallDirectoryUsingAPI(string productId)
        {
            using (RegistryKey entry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productId))
            {
                string folder = entry == null ? null : entry.GetValue("InstallLocation") as string;
                return string.IsNullOrEmpty(folder) ? string.Empty : folder.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            }
        }
    }
}
