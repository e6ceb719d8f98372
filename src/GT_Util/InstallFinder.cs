using System;

namespace GT_Util
{
    /// <summary>Finds where another product of the suite is installed.</summary>
    public static class InstallFinder
    {
        public static string GetInstallDirectoryUsingAPI(string productId) { throw new NotImplementedException(); }
    }
}
