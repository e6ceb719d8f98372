using System;
using System.IO;
using Renlenor.ApplicationData;

namespace DB_Translation
{
    /// <summary>Checks and formats of file paths.</summary>
    public static class Paths
    {
        /// <summary>The path as a T-SQL string literal's content: single quotes doubled.</summary>
        public static string FormatLocalFileNameForSQL(string path)
        {
            return path.Replace("'", "''");
        }

        /// <summary>True for a rooted path to a file whose folder and name hold no invalid character.</summary>
        public static bool IsValidFullFileName(string path)
        {
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathRooted(path))
            {
                return false;
            }
            string name = Path.GetFileName(path);
            return name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>The program's folder, without a trailing separator.</summary>
        public static string ApplicationPath()
        {
            return AppData.BaseFolder.TrimEnd('\\', '/');
        }

        public static bool Path_GetDirectoryName_WillThrowException(string path)
        {
            try
            {
                Path.GetDirectoryName(path);
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public static bool Path_GetFileName_WillThrowException(string path)
        {
            try
            {
                Path.GetFileName(path);
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
