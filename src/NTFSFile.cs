using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Microsoft.Win32.SafeHandles;

namespace Renlenor.Packaging
{
    /// <summary>
    /// Keeps a copy of a package's manifest in an NTFS alternate data stream of the package file,
    /// so it can be read without extracting the archive. Windows only; callers reach it only on
    /// NTFS drives.
    /// </summary>
    public class NTFSFile
    {
        private const string ContentsStreamName = ":Contents.XML";
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint FILE_SHARE_READ = 0x00000001;
        private const uint CREATE_ALWAYS = 2;
        private const uint OPEN_EXISTING = 3;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode,
            IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        public void AddXMLContentsStream(string file, string xml)
        {
            SafeFileHandle handle = CreateFile(file + ContentsStreamName, GENERIC_WRITE, 0, IntPtr.Zero, CREATE_ALWAYS, 0, IntPtr.Zero);
            if (handle.IsInvalid)
            {
                throw new IOException(file + ContentsStreamName, Marshal.GetHRForLastWin32Error());
            }
            using (StreamWriter writer = new StreamWriter(new FileStream(handle, FileAccess.Write)))
            {
                writer.Write(xml);
            }
        }

        /// <summary>The manifest kept in the package's stream; null when there is none.</summary>
        public XMLContents GetXMLContentsFromStream(string file)
        {
            SafeFileHandle handle = CreateFile(file + ContentsStreamName, GENERIC_READ, FILE_SHARE_READ, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (handle.IsInvalid)
            {
                return null;
            }
            using (FileStream stream = new FileStream(handle, FileAccess.Read))
            {
                try
                {
                    return (XMLContents)new XmlSerializer(typeof(XMLContents)).Deserialize(stream);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }
    }
}
