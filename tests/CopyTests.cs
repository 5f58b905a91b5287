/*
 * Drives the copy window end to end: each test starts the program through TestSupport.runMain,
 * acts on the forms that open, then checks the status line, the progress bar and the files on
 * disk. The private copy helper serves the first three tests; it clicks Copy, waits for a final
 * status and reads it on the UI thread before closing the window. Tests that hook the static
 * frmScanningDirectories.UpdateLastScan event unhook it in a finally block, because a handler left
 * attached on a static event would also run during every later test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Enhanced_Copy.Tests
{
    /// <summary>
    /// Being in the same xUnit collection as the other test classes keeps them from running in
    /// parallel, which matters because they share the clipboard, environment variables, the
    /// registry and static events.
    /// </summary>
    [Collection("Program")]
    public class CopyTests
    {
        /// <summary>
        /// Starts the window with pArgs, clicks Copy and waits for the result; pScanning answers
        /// the scanning dialog. No error may be shown. Returns the status line and the progress
        /// bar's value and maximum.
        /// </summary>
        private static String copy(String[] pArgs, Action<Form> pScanning)
        {
            // Stays null when no frmMainCopying opens, so the caller's equality check then fails
            // instead of passing by chance.
            String tResult = null;
            // The callback runs for each form that opens during the run, so it tells the forms
            // apart by type.
            List<String> tRecord = TestSupport.run(() => TestSupport.runMain(pArgs), delegate(Form pForm)
            {
                if (pForm is frmMainCopying)
                {
                    Label tStatus = TestSupport.control<Label>(pForm, "lblStatus");
                    ProgressBar tProgress = TestSupport.control<ProgressBar>(pForm, "pbCopy");
                    TestSupport.click(pForm, "btnCopy");
                    // Either text counts as a finished copy; the "Copied" prefix matches any
                    // counts, such as "Copied 1 files, 1 failed."
                    TestSupport.waitFor(pForm, () => tStatus.Text.StartsWith("Copied") || tStatus.Text == "Nothing was copied.");
                    // Read on the form's own thread, since the controls belong to it; the result
                    // looks like "Copied 2 files, 0 failed. 5/5".
                    tResult = TestSupport.onUi(pForm, () => tStatus.Text + " " + tProgress.Value + "/" + tProgress.Maximum);
                    TestSupport.onUi(pForm, pForm.Close);
                }
                else if (pForm is frmScanningDirectories && pScanning != null)
                {
                    // With no handler given, the scanning dialog is left to finish by itself.
                    pScanning(pForm);
                }
            });
            // Every record entry must be a form title, so any "Error: " message makes the test
            // fail.
            Assert.All(tRecord, tEntry => Assert.StartsWith("form: ", tEntry));
            return tResult;
        }

        [Fact]
        public void CopyButtonCopiesFilesAndWholeFoldersThroughTheScanningDialog()
        {
            String tSource = TestSupport.newFolder();
            String tFile = TestSupport.newFile(tSource, "a.txt", "new");
            String tTree = Path.Combine(tSource, "tree");
            String tNested = TestSupport.newFile(tTree, Path.Combine("sub", "c.txt"), "c");
            Directory.CreateDirectory(Path.Combine(tTree, "empty"));
            String tDestination = TestSupport.newFolder();
            TestSupport.newFile(tDestination, "a.txt", "old");

            List<String> tScanned = new List<String>();
            // Collects each path the scanner reports, to check what was walked.
            ScanningEventHandler tNamed = (sender, eFile) => tScanned.Add(eFile);
            frmScanningDirectories.UpdateLastScan += tNamed;
            String tResult;
            try
            {
                // After -c comes the destination, then each source: one file and one folder tree.
                tResult = copy(new[] { "-c", tDestination, tFile, tTree }, null);
            }
            finally
            {
                frmScanningDirectories.UpdateLastScan -= tNamed;
            }

            // Five entries are scanned (a.txt, tree, tree/empty, tree/sub and c.txt), so the bar's
            // maximum is 5; only two of them are files, and a.txt replaces the old one.
            Assert.Equal("Copied 2 files, 0 failed. 5/5", tResult);
            Assert.Equal("new", File.ReadAllText(Path.Combine(tDestination, "a.txt")));
            Assert.Equal("c", File.ReadAllText(Path.Combine(tDestination, "tree", "sub", "c.txt")));
            Assert.True(Directory.Exists(Path.Combine(tDestination, "tree", "empty")));
            // Sorted because the test does not depend on the scanning order; ordinal order puts
            // "tree" before "tree/empty".
            tScanned.Sort(StringComparer.Ordinal);
            Assert.Equal(new[] { tFile, tTree, Path.Combine(tTree, "empty"), Path.Combine(tTree, "sub"), tNested }, tScanned);
        }

        [Fact]
        public void CancelInTheScanningDialogCopiesNothing()
        {
            String tSource = TestSupport.newFolder();
            TestSupport.newFile(tSource, "a.txt", "a");
            TestSupport.newFile(tSource, "b.txt", "b");
            String tDestination = TestSupport.newFolder();

            // Slows each scan step by half a second, so the Cancel click lands while scanning is
            // still going on.
            ScanningEventHandler tSlow = (sender, eFile) => Thread.Sleep(500);
            frmScanningDirectories.UpdateLastScan += tSlow;
            String tResult;
            try
            {
                // Cancel is clicked on the scanning dialog's thread as soon as that dialog
                // appears.
                tResult = copy(new[] { "-c", tDestination, tSource }, pScanning => TestSupport.onUi(pScanning, () => TestSupport.control<Button>(pScanning, "btnCancel").PerformClick()));
            }
            finally
            {
                frmScanningDirectories.UpdateLastScan -= tSlow;
            }

            // Nothing was copied: the bar still shows value 0 and maximum 100, and the destination
            // stays empty.
            Assert.Equal("Nothing was copied. 0/100", tResult);
            Assert.Empty(Directory.GetFileSystemEntries(tDestination));
        }

        [Fact]
        public void FileThatFailsIsCountedAndTheCopyGoesOn()
        {
            String tSource = TestSupport.newFolder();
            String tFile = TestSupport.newFile(tSource, "a.txt", "a");
            String tDestination = TestSupport.newFolder();

            // The missing source counts as one failure, yet a.txt after it is still copied; both
            // entries count towards the bar, giving 2/2.
            Assert.Equal("Copied 1 files, 1 failed. 2/2", copy(new[] { "-c", tDestination, Path.Combine(tSource, "missing.txt"), tFile }, null));
            Assert.True(File.Exists(Path.Combine(tDestination, "a.txt")));
        }

        [Fact]
        public void CopyRefusesAMissingDestinationAndAnEmptyList()
        {
            String tDestination = TestSupport.newFolder();
            // Started without arguments, the window first has an empty destination and no sources.
            List<String> tRecord = TestSupport.run(() => TestSupport.runMain(), delegate(Form pWindow)
            {
                // The first click fails on the empty destination, before the list is checked.
                TestSupport.onUi(pWindow, () => TestSupport.control<Button>(pWindow, "btnCopy").PerformClick());
                TestSupport.onUi(pWindow, delegate
                {
                    TestSupport.control<TextBox>(pWindow, "txtDestination").Text = tDestination;
                    // With a destination set, the second click fails on the empty source list
                    // instead.
                    TestSupport.control<Button>(pWindow, "btnCopy").PerformClick();
                });
                TestSupport.onUi(pWindow, pWindow.Close);
            });
            // The errors come in click order, after the one window.
            Assert.Equal(new[] { "form: Copy", "Error: Missing Destination Path.", "Error: No Files to Copy." }, tRecord);
        }
    }
}
