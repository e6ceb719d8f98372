using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Renlenor.ApplicationData;
using Renlenor.GTVB.GTSQLSMO;
using V6DataManager;

namespace Renlenor.Packaging.Example
{
    /// <summary>
    /// Host [--exe TYPE] VERB [ARGS]: sets the executable type and the main window, as the
    /// product's host program does, runs one entry point of the library and prints what it gave.
    /// </summary>
    internal static class Program
    {
        private const string Usage = "usage: Host [--exe GTI|National|Field|Engagement|Arms_Length_Session_App|VoyagerQCUtility] "
            + "view | install FILE | publish DB | create TYPE DB FILE [COMMENT] | archive [admin] "
            + "| ftp-upload FILE [FTPType] | ftp-download FILE [FTPType] | localize DIR";

        [STAThread]
        private static int Main(string[] argv)
        {
            List<string> args = new List<string>(argv);
            int exe = args.IndexOf("--exe");
            if (exe >= 0 && exe + 1 < args.Count)
            {
                AppData.ExecutableType = (VoyagerExeType)Enum.Parse(typeof(VoyagerExeType), args[exe + 1], true);
                args.RemoveRange(exe, 2);
            }
            if (args.Count == 0)
            {
                Console.WriteLine(Usage);
                return 2;
            }

            Application.EnableVisualStyles();
            Form main = new Form { Text = "Example host", Width = 480, Height = 320 };
            AppData.RenlenorMain = main;
            int exitCode = 0;
            main.Shown += delegate
            {
                try
                {
                    Console.WriteLine(Run(args));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.GetType().Name + ": " + ex.Message);
                    exitCode = 1;
                }
                DataManager.CloseConnection();
                main.Close();
            };
            Application.Run(main);
            return exitCode;
        }

        private static string Run(List<string> args)
        {
            string verb = args[0];
            string arg1 = args.Count > 1 ? args[1] : null;
            switch (verb)
            {
                case "view":
                    return Lines(PackageFile.ImportPackage());
                case "install":
                    InstallInfo info = new InstallInfo(arg1, true);
                    return Lines(PackageFile.InstallPackage(new PackageFile.InstallMethodArgs
                    {
                        VP0file = arg1,
                        Unzipdir = info.ExtractDirectory,
                        InstallList = info.InstallItemList,
                        SilentInstall = true,
                        PackageVersion = info.PackageVersion,
                        PublishType = info.PublishType
                    }));
                case "publish":
                    return "created: " + PackageFile.CreatePackageWithGui(OpenDatabase(arg1));
                case "create":
                    Guid unlockKey = Guid.Empty;
                    PublishType type = (PublishType)Enum.Parse(typeof(PublishType), arg1, true);
                    if (type == PublishType.Archive)
                    {
                        OpenDatabase(args[2]);
                    }
                    bool created = PackageFile.CommandLineCreatePackage(type, args[2], args[3], ref unlockKey, args.Count > 4 ? args[4] : null);
                    return "created: " + created + (unlockKey == Guid.Empty ? "" : ", unlock key: " + unlockKey);
                case "archive":
                    return "action: " + PackageFile.ArchiveManager(arg1 == "admin");
                case "ftp-upload":
                case "ftp-download":
                    Ftp ftp = new Ftp(arg1, verb == "ftp-upload" ? Ftp.FTPAction.Upload : Ftp.FTPAction.Download,
                        args.Count > 2 ? (Ftp.FTPType)Enum.Parse(typeof(Ftp.FTPType), args[2], true) : Ftp.FTPType.Standard);
                    return ftp.RetCode + ": " + ftp.ReturnText + (ftp.ExternalContentsFile == null ? "" : " (" + ftp.ExternalContentsFile + ")");
                case "localize":
                    return Lines(PackageFile.LocalizeInstall(arg1));
                default:
                    return Usage;
            }
        }

        /// <summary>
        /// Corrects the database's name and, as the product's main program does for its current
        /// database, opens DataManager's connection on it; Main closes it after the entry point.
        /// </summary>
        private static RenlenorDataBase OpenDatabase(string name)
        {
            RenlenorDataBase database = DatabaseOps.CorrectDatabaseName(name);
            if (database != null)
            {
                DataManager.GetConnection(GTSMO.BuildConnectionString(DataManager.RenlenorSQLServer, database.Name, DataManager.GetSQLUserID(), DataManager.GetSQLPassword()), true);
            }
            return database;
        }

        private static string Lines(List<string> items)
        {
            return items.Count + " item(s)" + (items.Count == 0 ? "" : ":" + Environment.NewLine + string.Join(Environment.NewLine, items));
        }
    }
}
