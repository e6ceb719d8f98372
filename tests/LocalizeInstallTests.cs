/*
 * Checks that PackageFile.LocalizeInstall reads VIS.txt and RSSFeed.xml from an install folder
 * into the user settings of the executable's .config file, copies the Reports folder to the shared
 * application data and copies the install files under the base folder. WriteExecutableWithSettings
 * writes an empty executable file and a .config whose settings section holds the five settings at
 * default values. The second test calls the RSS writer alone on another executable to show that a
 * null bulletin list writes only the default feed.
 */
using System;
using System.IO;
using Renlenor.ApplicationData;
using Xunit;

namespace Renlenor.Packaging.Tests
{
    public class LocalizeInstallTests
    {
        /// <summary>
        /// The section name appears both in the section declaration and as the settings element, so
        /// the two must match.
        /// </summary>
        private const string Settings = "ApplicationData.Properties.Settings";

        private static void WriteExecutableWithSettings(string exe)
        {
            File.WriteAllText(exe, "");
            File.WriteAllText(exe + ".config",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <configSections>\n"
                + "    <sectionGroup name=\"userSettings\" type=\"System.Configuration.UserSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">\n"
                + "      <section name=\"" + Settings + "\" type=\"System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\" allowExeDefinition=\"MachineToLocalUser\" requirePermission=\"false\" />\n"
                + "    </sectionGroup>\n  </configSections>\n  <userSettings>\n    <" + Settings + ">\n"
                + "      <setting name=\"UseVIS\" serializeAs=\"String\"><value>False</value></setting>\n"
                + "      <setting name=\"VISWebServer\" serializeAs=\"String\"><value /></setting>\n"
                + "      <setting name=\"VISDBServer\" serializeAs=\"String\"><value /></setting>\n"
                + "      <setting name=\"DefaultRSSFeed\" serializeAs=\"String\"><value /></setting>\n"
                + "      <setting name=\"RSSBulletinFeeds\" serializeAs=\"Xml\"><value /></setting>\n"
                + "    </" + Settings + ">\n  </userSettings>\n</configuration>\n");
        }

        [Fact]
        public void LocalizeInstallAppliesSettingsAndCopiesReportsAndInstallFiles()
        {
            AppData.ExecutableType = VoyagerExeType.GTI;
            WriteExecutableWithSettings(AppData.GTIExecutable);
            string folder = Packages.NewFolder();
            // Each line is a setting name and then its value after the first space; "vis web host"
            // checks that a value keeps its inner spaces.
            File.WriteAllLines(Path.Combine(folder, "VIS.txt"), new[] { "UseVIS True", "VISWebServer vis web host", "VISDBServer visdb.example" });
            File.WriteAllText(Path.Combine(folder, "RSSFeed.xml"),
                "<RSSFeedConfig><DefaultRSSFeed>https://news.example/default</DefaultRSSFeed>"
                + "<RSSBulletinFeeds><string>https://news.example/bulletin</string></RSSBulletinFeeds></RSSFeedConfig>");
            Directory.CreateDirectory(Path.Combine(folder, "Reports"));
            // A random report name keeps the check below from passing on a file left in the shared
            // reports folder by an earlier run.
            string report = "report-" + Guid.NewGuid().ToString("N") + ".lyt";
            File.WriteAllText(Path.Combine(folder, "Reports", report), "layout");

            // An empty result means LocalizeInstall reported no problems.
            Assert.Empty(PackageFile.LocalizeInstall(folder));

            string config = File.ReadAllText(AppData.GTIExecutable + ".config");
            Assert.Contains("<value>True</value>", config);
            Assert.Contains("<value>vis web host</value>", config);
            Assert.Contains("<value>visdb.example</value>", config);
            Assert.Contains("<value>https://news.example/default</value>", config);
            // The bulletin feed is checked without a value element around it, as that setting is
            // serialized as Xml.
            Assert.Contains("https://news.example/bulletin", config);
            string reports = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/VoyagerV" + AppData.VersionString + "/Reports/";
            Assert.True(File.Exists(reports + report));
            // The copied report is deleted because the reports folder is shared beyond this test.
            File.Delete(reports + report);
            Assert.True(File.Exists(AppData.BaseFolder + "FieldInstallFiles/VIS.txt"));
        }

        [Fact]
        public void RssWriterWithoutBulletinFeedsSetsOnlyTheDefaultFeed()
        {
            // An executable outside AppData shows that the writer takes its target from the last
            // argument.
            string exe = Path.Combine(Packages.NewFolder(), "Other.exe");
            WriteExecutableWithSettings(exe);

            using (StreamWriter log = new StreamWriter(new MemoryStream()))
            {
                PackageFile.SetRSSFeeUserSettings("https://news.example/default", null, log, exe);
            }

            string config = File.ReadAllText(exe + ".config");
            Assert.Contains("<value>https://news.example/default</value>", config);
            // No ArrayOfString element means the bulletin setting was left untouched.
            Assert.DoesNotContain("ArrayOfString", config);
        }
    }
}
