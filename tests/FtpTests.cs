/*
 * Checks how Ftp handles the XML sidecar kept next to a package under each action and type. Upload
 * in Standard mode needs the manifest and stops when it is missing, while
 * ExtractIfPropertiesMissing writes the sidecar from the archive. Download with RebuildPackage
 * puts the sidecar back into the package and deletes it, and the tests cover the cases where that
 * cannot happen. Each test builds its own package in a fresh folder, and the download tests first
 * upload in extraction mode to get a sidecar.
 */
using System.IO;
using Renlenor.ApplicationData;
using Xunit;

namespace Renlenor.Packaging.Tests
{
    public class FtpTests
    {
        /// <summary>
        /// Swaps the package's extension, so folder/upload.vp0 gives folder/upload.xml.
        /// </summary>
        private static string Sidecar(string package)
        {
            return Path.ChangeExtension(package, ".xml");
        }

        [Fact]
        public void UploadWritesTheSidecarFromTheArchiveWhenNoStreamHoldsTheManifest()
        {
            string folder = Packages.NewFolder();
            string package = Packages.Make(folder, "upload", PublishType.Engagement_Support, null, Packages.File("a.txt"));

            Ftp standard = new Ftp(package, Ftp.FTPAction.Upload, Ftp.FTPType.Standard);
            // With no manifest and no sidecar, a Standard upload stops before writing anything.
            Assert.Equal(Ftp.ReturnCode.FilePropertiesMissing, standard.RetCode);
            Assert.False(File.Exists(Sidecar(package)));

            Ftp extracting = new Ftp(package, Ftp.FTPAction.Upload, Ftp.FTPType.ExtractIfPropertiesMissing);
            // The extraction mode writes the sidecar and reports its path, and its return code is
            // FileTypeNotNTFS rather than Success even though the sidecar is written.
            Assert.Equal(Ftp.ReturnCode.FileTypeNotNTFS, extracting.RetCode);
            Assert.Equal(Sidecar(package), extracting.ExternalContentsFile);
            // The second sidecar item is expected to carry the comment that Packages.Make gave the
            // package.
            Assert.Equal("upload comment", Assert.IsType<XMLCommentItem>(XMLContents.DeSerialize(Sidecar(package)).Items[1]).Text);

            // Once the sidecar exists, the same Standard upload that failed above succeeds.
            Assert.Equal(Ftp.ReturnCode.Success, new Ftp(package, Ftp.FTPAction.Upload, Ftp.FTPType.Standard).RetCode);
        }

        [Fact]
        public void DownloadRebuildsThePackageWithTheSidecarAndRemovesIt()
        {
            AppData.ExecutableType = VoyagerExeType.Arms_Length_Session_App;
            string package = Packages.Make(Packages.NewFolder(), "download", PublishType.Engagement_Support, null, Packages.File("a.txt"), Packages.File("docs/b.txt"));
            new Ftp(package, Ftp.FTPAction.Upload, Ftp.FTPType.ExtractIfPropertiesMissing);
            XMLContents sidecar = XMLContents.DeSerialize(Sidecar(package));
            ((XMLCommentItem)sidecar.Items[2]).Text = "changed before download";
            sidecar.SerializeWithoutEncryption(Sidecar(package));

            Ftp download = new Ftp(package, Ftp.FTPAction.Download, Ftp.FTPType.RebuildPackage);

            Assert.Equal(Ftp.ReturnCode.FileTypeNotNTFS, download.RetCode);
            // A successful rebuild consumes the sidecar.
            Assert.False(File.Exists(Sidecar(package)));
            InstallInfo rebuilt = new InstallInfo(package, true);
            Assert.Equal("changed before download", rebuilt.Comment);
            Assert.Equal("a.txt", ((PackageItem)rebuilt.ItemList[0]).DisplayName);
            string extracted = Packages.NewFolder();
            // Extracting with 7-Zip shows the file in a subfolder kept its path and content
            // through the rebuild.
            Packages.SevenZip("x \"" + package + "\" -o\"" + extracted + "\"");
            Assert.Equal("payload of docs/b.txt", File.ReadAllText(Path.Combine(extracted, "docs", "b.txt")));
        }

        [Fact]
        public void DownloadKeepsThePackageAndTheSidecarWhereNothingTakesThem()
        {
            string package = Packages.Make(Packages.NewFolder(), "kept", PublishType.Engagement_Support, null, Packages.File("a.txt"));
            new Ftp(package, Ftp.FTPAction.Upload, Ftp.FTPType.ExtractIfPropertiesMissing);

            // A Standard download does not rebuild, so the sidecar stays.
            Assert.Equal(Ftp.ReturnCode.FileTypeNotNTFS, new Ftp(package, Ftp.FTPAction.Download, Ftp.FTPType.Standard).RetCode);
            Assert.True(File.Exists(Sidecar(package)));

            byte[] whole = File.ReadAllBytes(package);
            // Keeps only the first half of the bytes, so a 1000-byte package becomes 500 bytes,
            // which is no longer a readable archive.
            byte[] broken = new byte[whole.Length / 2];
            System.Array.Copy(whole, broken, broken.Length);
            File.WriteAllBytes(package, broken);
            Assert.Equal(Ftp.ReturnCode.UnexpectedError, new Ftp(package, Ftp.FTPAction.Download, Ftp.FTPType.RebuildPackage).RetCode);
            // A failed rebuild must leave the broken package byte for byte as it was and keep the
            // sidecar for another try.
            Assert.Equal(broken, File.ReadAllBytes(package));
            Assert.True(File.Exists(Sidecar(package)));
        }

        [Fact]
        public void MissingPackageOrSidecarIsReported()
        {
            string folder = Packages.NewFolder();
            string package = Packages.Make(folder, "plain", PublishType.Engagement_Support, null, Packages.File("a.txt"));

            // A path that was never made gives ParentFileMissing before any sidecar is looked for.
            Ftp missingPackage = new Ftp(Path.Combine(folder, "absent.vp0"), Ftp.FTPAction.Upload, Ftp.FTPType.Standard);
            // This package was never uploaded, so no sidecar exists for the rebuild to read.
            Ftp missingSidecar = new Ftp(package, Ftp.FTPAction.Download, Ftp.FTPType.RebuildPackage);

            Assert.Equal(Ftp.ReturnCode.ParentFileMissing, missingPackage.RetCode);
            Assert.Equal(Ftp.ReturnCode.ContentsFileMissing, missingSidecar.RetCode);
            Assert.False(string.IsNullOrEmpty(missingSidecar.ReturnText));
        }
    }
}
