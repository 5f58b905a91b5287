/*
 * Exercises frmOpenFileAndFolderDialog both on its own and when opened from the copy window's Add
 * and Browse buttons. The dialog's private event handlers are called by name through reflection in
 * raise, so key presses and double-clicks run the handler code without real input; typePath and
 * selectAll build on it, one navigating by typing a path and pressing Enter, the other pressing
 * Ctrl+A in the list and reading FileNames. The network tests set ENHANCED_COPY_NETWORK to a
 * temporary folder; its first-level folders are listed as servers and second-level folders as a
 * server's shares. That variable is cleared in finally or after the thread ends, so later tests
 * see no network listing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Enhanced_Copy.Tests
{
    /// <summary>
    /// Shares the collection because these tests change environment variables and open the main
    /// window.
    /// </summary>
    [Collection("Program")]
    public class OpenDialogTests
    {
        /// <summary>
        /// Calls one of the dialog's own event handlers, as the control would.
        /// </summary>
        private static void raise(frmOpenFileAndFolderDialog pDialog, String pHandler, object pSender, EventArgs pArgs)
        {
            // Looks up a private instance handler by name; if the handler is renamed, GetMethod
            // returns null and the Invoke call throws NullReferenceException.
            typeof(frmOpenFileAndFolderDialog).GetMethod(pHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pDialog, new[] { pSender, pArgs });
        }

        /// <summary>
        /// Goes to pFolder as a path typed in the path box and Enter.
        /// </summary>
        private static void typePath(frmOpenFileAndFolderDialog pDialog, String pFolder)
        {
            TextBox tPath = TestSupport.control<TextBox>(pDialog, "txtCurrentDirectory");
            tPath.Text = pFolder;
            // Enter in the path box is what makes the dialog go to the typed folder.
            raise(pDialog, "txtCurrentDirectory_KeyDown", tPath, new KeyEventArgs(Keys.Enter));
        }

        private static String[] selectAll(String pFolder, swFileAndFolderDialogMode pMode)
        {
            using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
            {
                // The mode, multiple selection, the filter and the folder are all set before Show,
                // and the folder is listed once the dialog is shown and refreshed.
                tDialog.SelectionMode = pMode;
                tDialog.MultiSelect = true;
                tDialog.Filter = "Text|*.txt";
                tDialog.CurrentDirectory = pFolder;
                tDialog.Show();
                tDialog.Refresh();
                ListView tFiles = TestSupport.control<ListView>(tDialog, "lsFiles");
                // Ctrl+A selects every listed item; FileNames then keeps those allowed by the
                // selection mode.
                raise(tDialog, "lsFiles_KeyDown", tFiles, new KeyEventArgs(Keys.Control | Keys.A));
                // Read before the using block disposes the dialog.
                return tDialog.FileNames;
            }
        }

        [Fact]
        public void FilterTakesNamePatternPairsAndRefusesOthers()
        {
            using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
            {
                // Entries alternate name and pattern, and each pair is shown in the combo box as
                // "Name (pattern)".
                tDialog.Filter = "Text|*.txt|All|*.*";
                Assert.Equal("Text|*.txt|All|*.*", tDialog.Filter);
                // The getter returns the string exactly as it was set.
                Assert.Equal(new[] { "Text (*.txt)", "All (*.*)" }, TestSupport.control<ComboBox>(tDialog, "cmbFilter").Items.Cast<String>());
                // Assert.Throws needs exactly Exception, not a subclass: an odd count of entries
                // is refused, and so is a pattern such as "txt" without the "*." form.
                Assert.Throws<Exception>(() => tDialog.Filter = "Text|*.txt|All");
                Assert.Throws<Exception>(() => tDialog.Filter = "Text|txt");
            }
        }

        [Fact]
        public void FileNamesFollowTheSelectionModeAndTheFilter()
        {
            String tFolder = TestSupport.newFolder();
            String tText = TestSupport.newFile(tFolder, "a.txt", "a");
            TestSupport.newFile(tFolder, "b.log", "b");
            String tSub = Path.Combine(tFolder, "sub");
            Directory.CreateDirectory(tSub);

            // The filter hides b.log, so Files mode gives only a.txt and Folders mode only sub.
            Assert.Equal(new[] { tText }, selectAll(tFolder, swFileAndFolderDialogMode.Files));
            Assert.Equal(new[] { tSub }, selectAll(tFolder, swFileAndFolderDialogMode.Folders));
            // With both kinds allowed, the folder comes before the file.
            Assert.Equal(new[] { tSub, tText }, selectAll(tFolder, swFileAndFolderDialogMode.FilesAndFolders));
            // In an empty folder nothing is listed, and Folders mode returns the folder being
            // viewed.
            Assert.Equal(new[] { tSub }, selectAll(tSub, swFileAndFolderDialogMode.Folders));
        }

        [Fact]
        public void InitialDirectorySetAfterConstructionIsListed()
        {
            String tFolder = TestSupport.newFolder();
            TestSupport.newFile(tFolder, "a.txt", "a");
            using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
            {
                // Set only after construction, the initial folder still takes effect when the
                // dialog is shown.
                tDialog.InitialDirectory = tFolder;
                tDialog.Show();
                tDialog.Refresh();
                Assert.Equal(new[] { "a.txt" }, TestSupport.control<ListView>(tDialog, "lsFiles").Items.Cast<ListViewItem>().Select(tItem => tItem.Text));
            }
        }

        [Fact]
        public void NewFolderIgnoresABlankNameAndRefusesAnExistingOne()
        {
            String tFolder = TestSupport.newFolder();
            Directory.CreateDirectory(Path.Combine(tFolder, "taken"));
            using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
            {
                tDialog.CurrentDirectory = tFolder;
                tDialog.Show();
                // Runs the New Folder handler, answers the name prompt with pName and OK, and
                // returns just the entries that are not form titles, that is, the errors.
                Func<String, String[]> tNewFolder = pName => TestSupport.run(() => raise(tDialog, "btnNewFolder_Click", tDialog, EventArgs.Empty), pInput => TestSupport.onUi(pInput, delegate
                {
                    TestSupport.control<TextBox>(pInput, "txtInput").Text = pName;
                    TestSupport.control<Button>(pInput, "btnOK").PerformClick();
                })).Where(tEntry => !tEntry.StartsWith("form: ")).ToArray();

                // A blank name is dropped silently: no error and no folder.
                Assert.Empty(tNewFolder(" "));
                // An existing name gives this error and no new folder.
                Assert.Equal(new[] { "Failed to Make Folder: A Directory or File With This Name Already Exists." }, tNewFolder("taken"));
                Assert.Empty(tNewFolder("fresh"));
                // Only taken and fresh exist on disk, so the blank name made nothing.
                Assert.Equal(new[] { "fresh", "taken" }, Directory.GetDirectories(tFolder).Select(Path.GetFileName).OrderBy(tName => tName));
                // The list shows fresh only; taken, made on disk before the dialog was shown, is
                // not among its items here.
                Assert.Equal(new[] { "fresh" }, TestSupport.control<ListView>(tDialog, "lsFiles").Items.Cast<ListViewItem>().Select(tItem => tItem.Text));
            }
        }

        [Fact]
        public void TypedPathMustExistAndBackAndForwardReturn()
        {
            String tFirst = TestSupport.newFolder();
            String tSecond = TestSupport.newFolder();
            using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
            {
                tDialog.Show();
                // The error for a missing folder is caught in the record because typePath runs
                // inside TestSupport.run.
                Assert.Contains("Directory Not Found: Directory Does Not Exist.", TestSupport.run(() => typePath(tDialog, Path.Combine(tFirst, "missing")), null));
                typePath(tDialog, tFirst);
                typePath(tDialog, tSecond);
                // Back returns to the first folder typed and Forward to the second, so both typed
                // paths went into the history.
                TestSupport.control<Button>(tDialog, "btnBack").PerformClick();
                Assert.Equal(tFirst, tDialog.CurrentDirectory);
                TestSupport.control<Button>(tDialog, "btnForward").PerformClick();
                Assert.Equal(tSecond, tDialog.CurrentDirectory);
            }
        }

        [Fact]
        public void AddTakesThePathsSelectedInTheDialog()
        {
            String tFolder = TestSupport.newFolder();
            String tFile = TestSupport.newFile(tFolder, "a.txt", "a");
            String tSub = Path.Combine(tFolder, "sub");
            Directory.CreateDirectory(tSub);
            String[] tState = null;
            // Started without arguments, so the window has an empty destination when Add is
            // clicked.
            TestSupport.run(() => TestSupport.runMain(), delegate(Form pForm)
            {
                if (pForm is frmMainCopying)
                {
                    TestSupport.click(pForm, "btnAdd");
                    // Waits until both selected paths have arrived in the source list.
                    TestSupport.waitFor(pForm, () => TestSupport.control<ListBox>(pForm, "lsSources").Items.Count == 2);
                    tState = TestSupport.readAndClose(pForm);
                }
                else
                {
                    frmOpenFileAndFolderDialog tDialog = (frmOpenFileAndFolderDialog)pForm;
                    TestSupport.onUi(tDialog, delegate
                    {
                        // Navigates, selects everything, then opens, all on the dialog's thread.
                        typePath(tDialog, tFolder);
                        raise(tDialog, "lsFiles_KeyDown", TestSupport.control<ListView>(tDialog, "lsFiles"), new KeyEventArgs(Keys.Control | Keys.A));
                        TestSupport.control<Button>(tDialog, "btnOpen").PerformClick();
                    });
                }
            });
            // The state is the empty destination, then the sources in the dialog's order: the
            // folder before the file.
            Assert.Equal(new[] { "", tSub, tFile }, tState);
        }

        [Fact]
        public void BrowseStartsAtTheDestinationAndGivesTheFolderBeingViewed()
        {
            String tFirst = TestSupport.newFolder();
            String tSecond = TestSupport.newFolder();
            String tShown = null;
            String[] tState = null;
            // Starts with tFirst as the destination and one source, so Browse has a folder to
            // start from.
            TestSupport.run(() => TestSupport.runMain("-c", tFirst, "/tmp/a.txt"), delegate(Form pForm)
            {
                if (pForm is frmMainCopying)
                {
                    TestSupport.click(pForm, "btnBrowse");
                    // Waits until the destination shows the folder the dialog was viewing.
                    TestSupport.waitFor(pForm, () => TestSupport.control<TextBox>(pForm, "txtDestination").Text == tSecond);
                    tState = TestSupport.readAndClose(pForm);
                }
                else
                {
                    frmOpenFileAndFolderDialog tDialog = (frmOpenFileAndFolderDialog)pForm;
                    TestSupport.onUi(tDialog, delegate
                    {
                        tShown = TestSupport.control<TextBox>(tDialog, "txtCurrentDirectory").Text;
                        typePath(tDialog, tSecond);
                        TestSupport.control<Button>(tDialog, "btnOpen").PerformClick();
                    });
                }
            });
            // The dialog opened at the current destination.
            Assert.Equal(tFirst, tShown);
            // Open with nothing selected gives the folder being viewed as the new destination, and
            // the source is left as it was.
            Assert.Equal(new[] { tSecond, "/tmp/a.txt" }, tState);
        }

        [Fact]
        public void RefreshListsServersAndADoubleClickListsAServersShares()
        {
            String tNetwork = TestSupport.newFolder();
            foreach (String tShare in new[] { "alpha/docs", "alpha/public", "beta/media" })
            {
                Directory.CreateDirectory(Path.Combine(tNetwork, tShare));
            }
            Environment.SetEnvironmentVariable("ENHANCED_COPY_NETWORK", tNetwork);
            try
            {
                using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
                {
                    // Refresh fills the tree; the node at index 3 is the one holding the servers.
                    tDialog.Refresh();
                    TreeView tTree = TestSupport.control<TreeView>(tDialog, "tvFavourites");
                    TreeNode tNetworkNode = tTree.Nodes[3];
                    // Each server folder becomes a node, and shares are not listed yet.
                    Assert.Equal(new[] { "alpha", "beta" }, tNetworkNode.Nodes.Cast<TreeNode>().Select(tNode => tNode.Text));
                    TreeNode tAlpha = tNetworkNode.Nodes[0];
                    // A server's Tag is its UNC path, built from the folder's name.
                    Assert.Equal(@"\\alpha", tAlpha.Tag);

                    // A double-click on a server lists its shares both under its node and in the
                    // file list.
                    raise(tDialog, "tvFavourites_NodeMouseDoubleClick", tTree, new TreeNodeMouseClickEventArgs(tAlpha, MouseButtons.Left, 2, 0, 0));
                    Assert.Equal(new[] { "docs", "public" }, tAlpha.Nodes.Cast<TreeNode>().Select(tNode => tNode.Text));
                    ListView tFiles = TestSupport.control<ListView>(tDialog, "lsFiles");
                    // Each share's path is the server's UNC path joined with the share's name.
                    Assert.Equal(new[] { @"\\alpha\docs", @"\\alpha\public" }, tFiles.Items.Cast<ListViewItem>().Select(tItem => ((swOpenFileDirectory)tItem.Tag).mPath));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ENHANCED_COPY_NETWORK", null);
            }
        }

        [Fact]
        public void AnUnreachableServerOrNetworkEndsItsListingEmpty()
        {
            String tNetwork = TestSupport.newFolder();
            Directory.CreateDirectory(Path.Combine(tNetwork, "alpha", "docs"));
            int[] tCounts = null;
            Exception tFailure = null;
            // The dialog lives on a thread of its own, so a listing that never ends fails the test.
            Thread tThread = new Thread(delegate()
            {
                try
                {
                    using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
                    {
                        TreeView tTree = TestSupport.control<TreeView>(tDialog, "tvFavourites");
                        // Set after construction but before Refresh, so the server list comes from
                        // this folder.
                        Environment.SetEnvironmentVariable("ENHANCED_COPY_NETWORK", tNetwork);
                        tDialog.Refresh();
                        TreeNode tAlpha = tTree.Nodes[3].Nodes[0];
                        // The server's folder is removed after it was listed, so the double-click
                        // meets a server that can no longer be reached.
                        Directory.Delete(Path.Combine(tNetwork, "alpha"), true);
                        raise(tDialog, "tvFavourites_NodeMouseDoubleClick", tTree, new TreeNodeMouseClickEventArgs(tAlpha, MouseButtons.Left, 2, 0, 0));
                        // Adds the share nodes and the list items; both must be zero, so the sum
                        // is too.
                        int tShares = tAlpha.Nodes.Count + TestSupport.control<ListView>(tDialog, "lsFiles").Items.Count;
                        // Points at a folder that does not exist, so this Refresh must leave the
                        // server node empty.
                        Environment.SetEnvironmentVariable("ENHANCED_COPY_NETWORK", Path.Combine(tNetwork, "missing"));
                        tDialog.Refresh();
                        tCounts = new[] { tShares, tTree.Nodes[3].Nodes.Count };
                    }
                }
                catch (Exception ex)
                {
                    tFailure = ex;
                }
            });
            // A background thread does not keep the test process alive if the listing hangs.
            tThread.IsBackground = true;
            tThread.Start();
            // Waits at most 30 seconds for the dialog's work to finish.
            bool tEnded = tThread.Join(30000);
            // Cleared before the asserts, so it is reset even when one of them fails.
            Environment.SetEnvironmentVariable("ENHANCED_COPY_NETWORK", null);
            Assert.True(tEnded, "The network listing did not end.");
            Assert.Null(tFailure);
            Assert.Equal(new[] { 0, 0 }, tCounts);
        }
    }
}
