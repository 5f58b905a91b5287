/*
 * Checks how start-up handles its arguments and licence state. Each test runs the main entry
 * through TestSupport.runMain and compares either the record of form titles and error messages or
 * the window's destination and sources, which TestSupport.readAndClose returns with the
 * destination first. The cases are no arguments, -c with a destination and sources, -p with the
 * clipboard's file list, -ac to fill the clipboard, -l or a bare path for a saved copy list, -r,
 * and any other argument. The last test reads the current user's registry for the Explorer
 * right-click entries written on start.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Enhanced_Copy.Tests
{
    [Collection("Program")]
    public class ProgramTests
    {
        [Fact]
        public void StartWithoutArgumentsOpensAnEmptyWindowOnTheTrial()
        {
            // A fresh trial keeps the serial key prompt from opening.
            TestSupport.startTrial();
            String[] tState = null;
            String tStatus = null;
            List<String> tRecord = TestSupport.run(() => TestSupport.runMain(), delegate(Form pWindow)
            {
                tStatus = TestSupport.onUi(pWindow, () => TestSupport.control<Label>(pWindow, "lblStatus").Text);
                tState = TestSupport.readAndClose(pWindow);
            });
            // Only the copy window opens, with no prompt and no error.
            Assert.Equal(new[] { "form: Copy" }, tRecord);
            // The state is just the empty destination, with no sources.
            Assert.Equal(new[] { "" }, tState);
            // A new trial reports fourteen days.
            Assert.Equal("Trial: 14 days left.", tStatus);
        }

        [Fact]
        public void WrongSerialKeyIsRefusedWithoutTrial()
        {
            // With no licence and no trial, start-up asks for a serial key first.
            TestSupport.removeLicence();
            try
            {
                List<String> tRecord = TestSupport.run(() => TestSupport.runMain(), delegate(Form pForm)
                {
                    TestSupport.onUi(pForm, delegate
                    {
                        TestSupport.control<TextBox>(pForm, "txtInput").Text = "ABCD-EFGH-IJKL-MNOP";
                        TestSupport.control<Button>(pForm, "btnOK").PerformClick();
                    });
                });
                // A wrong key is refused and no copy window follows.
                Assert.Equal(new[] { "form: Enter Serial Key", "Error: Invalid Serial Key." }, tRecord);
                // Nothing is stored for the refused key.
                Assert.Equal("", swSerialKeyRegister.getSerialKey());
            }
            finally
            {
                // The trial is restarted so later tests do not meet the prompt.
                TestSupport.startTrial();
            }
        }

        [Fact]
        public void CopyStartFillsTheWindowWithDestinationAndSources()
        {
            String tFolder = TestSupport.newFolder();
            String tFile = TestSupport.newFile(tFolder, "a.txt", "a");
            String[] tState = null;
            // The empty source argument is dropped, while the same folder may be both destination
            // and source.
            List<String> tRecord = TestSupport.run(() => TestSupport.runMain("-c", tFolder, tFile, "", tFolder), delegate(Form pWindow)
            {
                tState = TestSupport.readAndClose(pWindow);
            });
            Assert.Equal(new[] { "form: Copy" }, tRecord);
            Assert.Equal(new[] { tFolder, tFile, tFolder }, tState);
        }

        [Fact]
        public void CopyStartWithoutDestinationOrSourcesIsRefused()
        {
            // -c alone has no destination; with a destination, a lone empty source leaves no
            // sources; neither opens a window.
            Assert.Equal(new[] { "Error: Missing Destination Path." }, TestSupport.run(() => TestSupport.runMain("-c"), null));
            Assert.Equal(new[] { "Error: No Files to Copy." }, TestSupport.run(() => TestSupport.runMain("-c", "/tmp", ""), null));
        }

        [Fact]
        public void PasteStartTakesTheClipboardFileList()
        {
            String tFolder = TestSupport.newFolder();
            StringCollection tFiles = new StringCollection();
            // The empty entry is dropped from the sources.
            tFiles.AddRange(new[] { "/tmp/one.txt", "", "/tmp/two" });
            Clipboard.SetFileDropList(tFiles);
            String[] tState = null;
            // The trailing quote after the destination is removed.
            TestSupport.run(() => TestSupport.runMain("-p", tFolder + "\""), delegate(Form pWindow)
            {
                tState = TestSupport.readAndClose(pWindow);
            });
            Assert.Equal(new[] { tFolder, "/tmp/one.txt", "/tmp/two" }, tState);
        }

        [Fact]
        public void PasteStartWithEmptyClipboardOrDestination()
        {
            String tFolder = TestSupport.newFolder();
            Clipboard.Clear();
            String[] tState = null;
            TestSupport.run(() => TestSupport.runMain("-p", tFolder), delegate(Form pWindow)
            {
                tState = TestSupport.readAndClose(pWindow);
            });
            // An empty clipboard still opens the window, with the destination and no sources.
            Assert.Equal(new[] { tFolder }, tState);
            // An empty destination is refused before the window opens.
            Assert.Equal(new[] { "Error: Missing Destination Path." }, TestSupport.run(() => TestSupport.runMain("-p", ""), null));
        }

        [Fact]
        public void AddToClipboardPutsTheFileDropList()
        {
            // -ac opens nothing and shows nothing, and puts the non-blank paths on the clipboard.
            Assert.Empty(TestSupport.run(() => TestSupport.runMain("-ac", "/tmp/one.txt", " ", "/tmp/two"), null));
            Assert.Equal(new[] { "/tmp/one.txt", "/tmp/two" }, Clipboard.GetFileDropList().Cast<String>());

            // With only blank paths, the clipboard keeps its previous list.
            TestSupport.runMain("-ac", " ", "");
            Assert.Equal(new[] { "/tmp/one.txt", "/tmp/two" }, Clipboard.GetFileDropList().Cast<String>());
        }

        [Fact]
        public void SavedCopyListOpensAgain()
        {
            String tFolder = TestSupport.newFolder();
            String tFile = TestSupport.newFile(tFolder, "a.txt", "a");
            String tList = Path.Combine(tFolder, "saved.xcpl");
            TestSupport.run(() => TestSupport.runMain("-c", tFolder, tFile), delegate(Form pForm)
            {
                if (pForm is frmMainCopying)
                {
                    // Save List opens a save dialog, which the other branch fills in.
                    TestSupport.click(pForm, "btnSaveList");
                    TestSupport.waitFor(pForm, () => File.Exists(tList));
                    TestSupport.onUi(pForm, pForm.Close);
                }
                else
                {
                    TestSupport.onUi(pForm, delegate
                    {
                        // The save dialog's controls are found by style and text rather than by
                        // name: the editable combo box for the file name and the button labelled
                        // Save.
                        ComboBox tName = pForm.Controls.OfType<ComboBox>().First(tBox => tBox.DropDownStyle == ComboBoxStyle.DropDown);
                        tName.Text = tList;
                        pForm.Controls.OfType<Button>().First(tButton => tButton.Text == "Save").PerformClick();
                    });
                }
            });
            // The saved list is one line for the destination followed by one line per source.
            Assert.Equal(new[] { tFolder, tFile }, File.ReadAllLines(tList));

            String[] tState = null;
            TestSupport.run(() => TestSupport.runMain("-l", tList), pWindow => tState = TestSupport.readAndClose(pWindow));
            Assert.Equal(new[] { tFolder, tFile }, tState);
            tState = null;
            // A bare path as the only argument opens a saved list just as -l does.
            TestSupport.run(() => TestSupport.runMain(tList), pWindow => tState = TestSupport.readAndClose(pWindow));
            Assert.Equal(new[] { tFolder, tFile }, tState);
        }

        [Fact]
        public void MissingOrUnreadableCopyListShowsAnErrorAndNoWindow()
        {
            String tFolder = TestSupport.newFolder();
            // A missing list gives exactly one error and no window.
            List<String> tRecord = TestSupport.run(() => TestSupport.runMain("-l", Path.Combine(tFolder, "missing.xcpl")), null);
            Assert.Single(tRecord);
            Assert.StartsWith("Error: ", tRecord[0]);

            String tUnreadable = Path.Combine(tFolder, "folder.xcpl");
            // A folder named like a list cannot be read as a file, and also gives one error and no
            // window.
            Directory.CreateDirectory(tUnreadable);
            tRecord = TestSupport.run(() => TestSupport.runMain(tUnreadable), null);
            Assert.Single(tRecord);
            Assert.StartsWith("Error: ", tRecord[0]);
        }

        [Fact]
        public void QuietExitShowsNothingAndOtherArgumentsAreRefused()
        {
            // -r ends without any form or message.
            Assert.Empty(TestSupport.run(() => TestSupport.runMain("-r"), null));
            // An unknown switch is refused with the usage message.
            Assert.Equal(new[] { "Error: Missing arguments: Should be -p <destination>, -c <destination> <file1> <file2>, -l <saved copy list>." },
                TestSupport.run(() => TestSupport.runMain("-x", "y"), null));
        }

        [Fact]
        public void EveryStartRegistersBothRightClickEntries()
        {
            // The keys are deleted first, so the test shows that start-up writes them again; false
            // means no exception if they are already missing.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\shell\SynodexEnhancedPaste", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\Background\shell\SynodexEnhancedPaste", false);
            // Even the quiet -r start writes both entries.
            TestSupport.runMain("-r");
            String tExecutable = "\"" + Application.ExecutablePath + "\"";
            foreach (String tShell in new[] { @"Directory\shell", @"Directory\Background\shell" })
            {
                using (RegistryKey tKey = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + tShell + @"\SynodexEnhancedPaste"))
                {
                    Assert.Equal("Enhanced Paste", tKey.GetValue(""));
                    Assert.Equal(tExecutable + ",0", tKey.GetValue("Icon"));
                    // Without an Extended value, the entry shows on a plain right-click.
                    Assert.Null(tKey.GetValue("Extended"));
                    // The folder item's command passes "%1", the clicked folder, while the
                    // background's passes "%V", the folder being viewed; both are quoted after -p.
                    Assert.Equal(tExecutable + " -p \"" + (tShell == @"Directory\shell" ? "%1" : "%V") + "\"", tKey.OpenSubKey("command").GetValue(""));
                }
            }
        }
    }
}
