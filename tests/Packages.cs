/*
 * Creates throwaway packages on disk for tests: unique temp folders, manifest items for files or
 * databases, and .vp0 archives. Make writes the manifest and one payload per item into a work
 * folder, then SevenZip packs that folder's contents into an archive beside it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Renlenor.ApplicationData;
using Renlenor.GTVB.GTSQLSMO;

namespace Renlenor.Packaging.Tests
{
    /// <summary>Builds packages as the library does: a Contents.XML from XMLContents, packed by 7zr.</summary>
    internal static class Packages
    {
        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets its own
            // folder.
            string folder = Path.Combine(Path.GetTempPath(), "rp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static XMLFileItem File(string name)
        {
            return new XMLFileItem { FileName = name, Type = XMLFileItem_Type.Other };
        }

        public static XMLDatabaseItem Database(string baseName, DBType type)
        {
            // Two fresh GUIDs make each database name distinct. The backup name is that name plus
            // a dot and the package backup extension.
            string fullName = GTSMO.DBName_Create(baseName, Guid.NewGuid(), Guid.NewGuid());
            return new XMLDatabaseItem { FullName = fullName, Type = type, BackupFileName = fullName + "." + GTSMO.PackageBackupExtension, RevisionNumber = 3, SchemaVersion = "800" };
        }

        /// <summary>
        /// A package whose manifest lists the items and whose archive holds a payload for each,
        /// except the one named in left out.
        /// </summary>
        public static string Make(string folder, string name, PublishType type, string leftOut, params XMLContentsItem[] items)
        {
            string work = Path.Combine(folder, name + "-content");
            Directory.CreateDirectory(work);
            List<XMLContentsItem> all = new List<XMLContentsItem>(items);
            // The comment item goes only into the manifest. The payload loop walks the caller's
            // items, so the comment gets no file.
            all.Add(new XMLCommentItem { Text = name + " comment" });
            XMLContents contents = new XMLContents { PublishType = type, Creator = "tester", ComputerName = "host", Items = all.ToArray() };
            contents.SerializeWithoutEncryption(Path.Combine(work, "Contents.XML"));
            foreach (XMLContentsItem item in items)
            {
                // Any item that is neither a file item nor a database item fails this cast with
                // InvalidCastException.
                string payload = item is XMLFileItem ? ((XMLFileItem)item).FileName : ((XMLDatabaseItem)item).BackupFileName;
                // A null leftOut never matches a payload name, so every payload is written.
                if (payload != leftOut)
                {
                    // Creates subfolders for payload names that contain a relative path.
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(work, payload)));
                    System.IO.File.WriteAllText(Path.Combine(work, payload), "payload of " + payload);
                }
            }
            string package = Path.Combine(folder, name + ".vp0");
            // The wildcard stores the work folder's contents at the archive root, so Contents.XML
            // sits at top level. The quotes keep paths with spaces intact.
            SevenZip("a -t7z \"" + package + "\" \"" + Path.Combine(work, "*") + "\"");
            return package;
        }

        public static void SevenZip(string arguments)
        {
            // The path is built by plain concatenation, so BaseFolder must end with a directory
            // separator.
            using (Process process = Process.Start(new ProcessStartInfo(AppData.BaseFolder + "7zr.exe", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Output is drained before waiting so that a full redirected pipe cannot stall the
                // tool.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("7zr " + arguments + " failed: " + process.ExitCode);
                }
            }
        }
    }
}
