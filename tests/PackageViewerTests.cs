/*
 * Checks that selecting a package file's node in the package viewer's tree loads that package and
 * enables OK. The test builds a real package in a temporary folder and points the default package
 * folder there. It then shows the form, finds controls by name and sets the selection directly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Renlenor.ApplicationData;
using Syncfusion.Windows.Forms.Tools.MultiColumnTreeView;
using Xunit;

namespace Renlenor.Packaging.Tests
{
    public class PackageViewerTests
    {
        /// <summary>
        /// Depth-first search that returns the first node whose Tag is a FileInfo with exactly this
        /// full path, or null when no node matches. The string comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        internal static TreeNodeAdv FindFileNode(TreeNodeAdv parent, string file)
        {
            foreach (TreeNodeAdv node in parent.Nodes)
            {
                if (node.Tag is FileInfo && ((FileInfo)node.Tag).FullName == file)
                {
                    return node;
                }
                TreeNodeAdv found = FindFileNode(node, file);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [Fact]
        public void SelectingAPackageInTheTreeLoadsItAndEnablesOk()
        {
            AppData.ExecutableType = VoyagerExeType.Engagement;
            string folder = Packages.NewFolder();
            string package = Packages.Make(folder, "viewed", PublishType.Engagement_Install, null, Packages.File("notes.txt"));
            // This runs before the viewer is constructed. The tree search below relies on the
            // package node being reachable from the tree's root.
            new InstallInfo(package).DefaultVP0Folder = folder;

            using (frmPackageViewer viewer = new frmPackageViewer())
            {
                viewer.Show();
                // Lets the shown form process its pending messages before its controls are
                // searched.
                Application.DoEvents();
                MultiColumnTreeView tree = (MultiColumnTreeView)viewer.Controls.Find("multiColumnTreeView1", true)[0];
                Control ok = viewer.Controls.Find("btnOk", true)[0];
                Assert.False(ok.Enabled);

                tree.SelectedNode = FindFileNode(tree.Root, package);

                Assert.Equal(package, viewer.VP0File);
                Assert.Equal(PublishType.Engagement_Install, viewer.PackagePublishType);
                // The manifest also holds a comment item, yet exactly one item is expected, so
                // only the file entry counts.
                Assert.Equal("notes.txt", ((PackageItem)Assert.Single(viewer.PackageItems)).DisplayName);
                Assert.True(ok.Enabled);
            }
        }
    }
}
