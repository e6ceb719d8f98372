/*
 * Checks what InstallInfo and PackageFile read from packages built by Packages.Make: the publish
 * type, comment, version and items, which executable and publish types allow an install, how a
 * file that is not an archive is handled, which listed items an archive holds, and how an unlock
 * key is written and read back. Tests that read through InstallInfo set AppData.ExecutableType
 * first, since AllowInstall depends on it.
 */
using System;
using System.Collections;
using System.IO;
using Renlenor.ApplicationData;
using V6DataManager;
using Xunit;

namespace Renlenor.Packaging.Tests
{
    public class PackageReadingTests
    {
        [Fact]
        public void SilentReadGivesTheItemsCommentTypeAndVersion()
        {
            AppData.ExecutableType = VoyagerExeType.Arms_Length_Session_App;
            XMLDatabaseItem database = Packages.Database("Client", DBType.Engagement);
            string package = Packages.Make(Packages.NewFolder(), "engagement", PublishType.Engagement_Install, null, database, Packages.File("notes.txt"));

            // The second argument changes what AllowInstall gives, as the next test shows.
            InstallInfo info = new InstallInfo(package, true);

            Assert.Equal(PublishType.Engagement_Install, info.PublishType);
            Assert.Equal("engagement comment", info.Comment);
            Assert.Equal("1.4", info.PackageVersion);
            // The items come back in the order they were passed to Make: the database first, then
            // the file.
            Assert.Equal(2, info.ItemList.Count);
            PackageDatabaseItem databaseItem = Assert.IsType<PackageDatabaseItem>(info.ItemList[0]);
            Assert.Equal("Client", databaseItem.DisplayName);
            // The backup file name written for the database item is carried into the package item.
            Assert.Equal(database.BackupFileName, databaseItem.BackupFileName);
            Assert.Equal(DataBaseType.Engagement, databaseItem.renlenorDataBase.DBType);
            Assert.Equal(3, databaseItem.renlenorDataBase.RevisionNumber);
            Assert.True(databaseItem.DisplayThisItem);
            Assert.Equal("notes.txt", Assert.IsType<PackageFileItem>(info.ItemList[1]).DisplayName);
            // InstallItemList is the same list object as ItemList, not a copy.
            Assert.Same(info.ItemList, info.InstallItemList);
            Assert.True(info.ReadyToInstall());
        }

        [Fact]
        public void InstallIsAllowedByExecutableTypeAndPublishType()
        {
            string folder = Packages.NewFolder();
            string checkIn = Packages.Make(folder, "checkin", PublishType.CheckIn, null, Packages.File("a.txt"));
            string national = Packages.Make(folder, "national", PublishType.National_Install, null, Packages.File("a.txt"));

            AppData.ExecutableType = VoyagerExeType.VoyagerQCUtility;
            // For the QC utility, a CheckIn package is allowed only when the second argument is
            // true.
            Assert.False(new InstallInfo(checkIn, false).AllowInstall);
            Assert.True(new InstallInfo(checkIn, true).AllowInstall);

            AppData.ExecutableType = VoyagerExeType.Engagement;
            Assert.True(new InstallInfo(checkIn, true).AllowInstall);
            // Engagement takes CheckIn but refuses National_Install, and GTI refuses
            // National_Install as well.
            Assert.False(new InstallInfo(national, true).AllowInstall);

            AppData.ExecutableType = VoyagerExeType.GTI;
            Assert.False(new InstallInfo(national, true).AllowInstall);
        }

        [Fact]
        public void AFileThatIsNoArchiveGivesNoItemsAndIsLogged()
        {
            AppData.ExecutableType = VoyagerExeType.Arms_Length_Session_App;
            string file = Path.Combine(Packages.NewFolder(), "broken.vp0");
            File.WriteAllText(file, "not a package");

            InstallInfo info = new InstallInfo(file, true);

            // The list is null rather than empty, no install is allowed and error.log under the
            // base folder names the file.
            Assert.Null(info.ItemList);
            Assert.False(info.AllowInstall);
            Assert.Contains(file, File.ReadAllText(AppData.BaseFolder + "error.log"));
        }

        [Fact]
        public void ItemsArePresentOnlyWhenTheArchiveHoldsThem()
        {
            string folder = Packages.NewFolder();
            string complete = Packages.Make(folder, "complete", PublishType.Engagement_Support, null, Packages.File("a.txt"), Packages.File("b.txt"));
            // Passing "b.txt" as the fourth argument leaves that file out of the archive, as the
            // checks below show.
            string partial = Packages.Make(folder, "partial", PublishType.Engagement_Support, "b.txt", Packages.File("a.txt"), Packages.File("b.txt"));
            ArrayList items = new ArrayList { new PackageFileItem { DisplayName = "a.txt" }, new PackageFileItem { DisplayName = "b.txt" } };

            // The call marks each item's ItemPresentInPackage through the ref list, so the second
            // call overwrites what the first set: both end true after complete, then partial
            // leaves a true and b false.
            Assert.True(PackageFile.AllItemsExistInPackage(complete, ref items));
            Assert.False(PackageFile.AllItemsExistInPackage(partial, ref items));
            Assert.True(((PackageItem)items[0]).ItemPresentInPackage);
            Assert.False(((PackageItem)items[1]).ItemPresentInPackage);
        }

        [Fact]
        public void AnInsertedUnlockKeyIsReadBackAndReplacedByTheNextOne()
        {
            string package = Packages.Make(Packages.NewFolder(), "archive", PublishType.Archive, null, Packages.Database("Client", DBType.Engagement));
            Guid first = Guid.NewGuid(), second = Guid.NewGuid(), read = Guid.Empty;

            // InsertUnlockKey writes the key taken from the ref argument, and GetUnlockKey fills
            // the ref argument from the package.
            new InstallInfo(package, ref first, InstallInfo.UnlockedArchiveAction.InsertUnlockKey);
            new InstallInfo(package, ref read, InstallInfo.UnlockedArchiveAction.GetUnlockKey);
            Assert.Equal(first, read);

            // A second insert replaces the first key rather than adding another, since the read
            // gives back only the second.
            new InstallInfo(package, ref second, InstallInfo.UnlockedArchiveAction.InsertUnlockKey);
            new InstallInfo(package, ref read, InstallInfo.UnlockedArchiveAction.GetUnlockKey);
            Assert.Equal(second, read);
        }
    }
}
