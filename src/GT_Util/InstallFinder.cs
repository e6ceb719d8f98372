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
            // A 32-bit installer writes its entry into the 32-bit view of a 64-bit Windows.
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey entry = machine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productId))
                {
                    string folder = entry == null ? null : entry.GetValue("InstallLocation") as string;
                    if (!string.IsNullOrEmpty(folder))
                    {
                        return folder.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                    }
                }
            }
            return string.Empty;
        }
    }
}
