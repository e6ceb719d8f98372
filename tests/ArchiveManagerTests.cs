/*
 * Drives the modal archive manager end to end: an Archive package is made, a WinForms timer
 * answers every dialog the manager opens, and the package's unlock key is read back after the
 * Create pass and again after the Cancel pass. ReadKey reads the key through InstallInfo's
 * GetUnlockKey mode, which fills a Guid passed by ref. Work done inside the message loop reports
 * to the test through the captured locals created, failure and started, and these are asserted
 * only after PackageFile.ArchiveManager returns.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Renlenor.ApplicationData;
using Syncfusion.Windows.Forms.Tools.MultiColumnTreeView;
using Xunit;

namespace Renlenor.Packaging.Tests
{
    public class ArchiveManagerTests
    {
        /// <summary>
        /// The InstallInfo instance is thrown away; the key comes back only through the ref
        /// argument.
        /// </summary>
        private static Guid ReadKey(string package)
        {
            Guid key = Guid.Empty;
            new InstallInfo(package, ref key, InstallInfo.UnlockedArchiveAction.GetUnlockKey);
            return key;
        }

        [Fact]
        public void CreatingAnUnlockKeyThenLockingWritesAndClearsTheArchiveKey()
        {
            AppData.ExecutableType = VoyagerExeType.Engagement;
            string folder = Packages.NewFolder();
            string package = Packages.Make(folder, "archived", PublishType.Archive, null, Packages.Database("Client", DBType.Engagement));
            // The property is set on an InstallInfo that is discarded at once, so the test relies
            // on the folder outliving that instance.
            new InstallInfo(package).DefaultVP0Folder = folder;
            Guid created = Guid.Empty;
            Exception failure = null;
            // Guards the manager branch so the clicks are posted once, although the timer sees the
            // open manager on every 100 ms tick.
            bool started = false;

            // The manager, the viewer and the message boxes are all modal. The timer picks the
            // package in the viewer, answers OK to every box and starts the clicks on the manager,
            // which run from its own message loop so that the timer keeps ticking meanwhile.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // A snapshot of OpenForms is enumerated because the clicks open and close
                    // forms while the loop runs, and a collection that changes during enumeration
                    // throws.
                    foreach (Form form in new ArrayList(Application.OpenForms))
                    {
                        if (form is frmPackageViewer && form.Visible)
                        {
                            MultiColumnTreeView tree = (MultiColumnTreeView)form.Controls.Find("multiColumnTreeView1", true)[0];
                            // The package node must be selected before OK so the viewer hands this
                            // package back to the manager.
                            tree.SelectedNode = PackageViewerTests.FindFileNode(tree.Root, package);
                            ((Button)form.Controls.Find("btnOk", true)[0]).PerformClick();
                        }
                        else if (form.GetType().DeclaringType == typeof(MessageBox))
                        {
                            // Setting DialogResult on a modal form closes it, which answers the
                            // box with OK.
                            form.DialogResult = DialogResult.OK;
                        }
                        else if (form is frmArchiveManager && !started)
                        {
                            started = true;
                            Form manager = form;
                            Func<string, Control> find = name => manager.Controls.Find(name, true)[0];
                            // The clicks are posted rather than run here so the Tick handler
                            // returns at once and the timer can still reach the viewer and message
                            // boxes that those clicks open.
                            manager.BeginInvoke((MethodInvoker)delegate
                            {
                                try
                                {
                                    ((Button)find("ButtonBrowse")).PerformClick();
                                    ((RadioButton)find("gtRadioButtonCreate")).Checked = true;
                                    ((Button)find("ButtonOK")).PerformClick();
                                    // The key is read between the two OK clicks, so it holds what
                                    // Create wrote before Cancel takes it away.
                                    created = ReadKey(package);
                                    ((Button)find("ButtonBrowse")).PerformClick();
                                    ((RadioButton)find("gtRadioButtonCancel")).Checked = true;
                                    ((Button)find("ButtonOK")).PerformClick();
                                }
                                catch (Exception ex)
                                {
                                    // An exception here is raised inside the message loop rather
                                    // than in the test method, so it is kept and asserted after
                                    // the dialog closes.
                                    failure = ex;
                                }
                                // Runs even after a failure, so ArchiveManager returns and the
                                // test cannot hang.
                                manager.Close();
                            });
                        }
                    }
                };
                timer.Start();

                // Blocks until the manager closes; Cancel is the last action picked in the posted
                // clicks.
                Assert.Equal(PackageFile.UnlockedArchiveAction.Cancel, PackageFile.ArchiveManager(true));
            }

            Assert.Null(failure);
            Assert.NotEqual(Guid.Empty, created);
            // After the Cancel pass, reading the key must give back the value ReadKey starts from,
            // showing the key was removed.
            Assert.Equal(Guid.Empty, ReadKey(package));
        }
    }
}
