/*
 * Checks the static helpers directly, without opening the main window: joining and cleaning paths
 * in swPathCombine, fitting strings in swAutoFitString, refusing malformed serial keys, and what
 * the browse dialog returns with and without the ENHANCED_COPY_BROWSE environment variable. Each
 * assertion pins one input to its exact output, so the cases double as worked examples of each
 * rule.
 */
using System;
using Xunit;

namespace Enhanced_Copy.Tests
{
    /// <summary>
    /// In the shared collection because the last test sets a process-wide environment variable.
    /// </summary>
    [Collection("Program")]
    public class LibraryTests
    {
        [Fact]
        public void PathCombineLeavesOneSeparatorBetweenTheParts()
        {
            // A separator at the end of the first part and one at the start of the second collapse
            // to a single backslash.
            Assert.Equal(@"C:\a\b", swPathCombine.localWindows(@"C:\a\", @"\b"));
            // Forward slashes become backslashes in the local Windows form.
            Assert.Equal(@"C:\a\b", swPathCombine.localWindows("C:/a", "b"));
            Assert.Equal(@"C:\a\b", swPathCombine.localWindows(@"C:\a\", "b"));
            // An empty first part still leaves the second part's leading separator, as a
            // backslash.
            Assert.Equal(@"\b", swPathCombine.localWindows("", "/b"));
            // An empty second part adds no trailing separator.
            Assert.Equal(@"C:\a", swPathCombine.localWindows(@"C:\a", ""));
            // The remote form works the other way round, turning backslashes into forward slashes.
            Assert.Equal("a/b", swPathCombine.remote(@"a\", "/b"));
            Assert.Equal("a/b", swPathCombine.remote("a", "b"));
            Assert.Equal("a/b", swPathCombine.remote("a/", "b"));
        }

        [Fact]
        public void PathConvertAndCleanRules()
        {
            // The leading pair of slashes is kept as a "\\" prefix, while the inner pair shrinks
            // to one.
            Assert.Equal(@"\\a\b", swPathCombine.convertToLocalWindowsAndClean("//a//b"));
            // Four backslashes inside the path come out as two.
            Assert.Equal(@"\a\\b", swPathCombine.cleanLocalWindows(@"\a\\\\b"));
            // A leading slash is converted, and a missing one is added.
            Assert.Equal(@"\a", swPathCombine.addLocalWindowsLeadingSlash("/a"));
            Assert.Equal(@"\a", swPathCombine.addLocalWindowsLeadingSlash("a"));
            // In the remote form a leading pair of backslashes becomes a single "/", as does the
            // inner pair.
            Assert.Equal("/a/b", swPathCombine.convertToRemoteAndClean(@"\\a\\b"));
            Assert.Equal("/a", swPathCombine.addRemoteLeadingSlash(@"\a"));
            Assert.Equal("/a", swPathCombine.addRemoteLeadingSlash("a"));
        }

        [Fact]
        public void LastAndParentDirectories()
        {
            // A trailing separator is ignored, with either kind of separator.
            Assert.Equal("c", swPathCombine.getLastDirectory("a/b/c/"));
            Assert.Equal("c", swPathCombine.getLastDirectory(@"a\b\c"));
            // A single name without separators is returned whole.
            Assert.Equal("name", swPathCombine.getLastDirectory("name"));
            // A last part with a dot in it, such as file.txt, gives an empty string.
            Assert.Equal("", swPathCombine.getLastDirectory("file.txt"));
            // The parent part comes back with forward slashes even when the input used
            // backslashes.
            Assert.Equal("a/b", swPathCombine.getParentDirectories(@"a\b\c"));
            // A path of one part has no parent, with or without a leading slash.
            Assert.Equal("", swPathCombine.getParentDirectories("/a"));
            Assert.Equal("", swPathCombine.getParentDirectories("a"));
        }

        [Fact]
        public void FitStringCutsPadsAndKeepsTheStart()
        {
            // Keeps two characters from the start and four from the end, six in all, with "..."
            // between them.
            Assert.Equal("ab...ghij", swAutoFitString.FitString("abcdefghij", 2, 6));
            // With none kept from the start, the four last characters come first and the dots
            // follow.
            Assert.Equal("ghij...", swAutoFitString.FitString("abcdefghij", 0, 4));
            // When the start count exceeds the length allowed, the first four characters are kept
            // and the dots follow.
            Assert.Equal("abcd...", swAutoFitString.FitString("abcdefghij", 5, 4));
            // A string shorter than the length is padded with spaces, here to four characters.
            Assert.Equal("ab  ", swAutoFitString.FitString("ab", 1, 4));
            Assert.Equal("abcd", swAutoFitString.FitString("abcd", 1, 4));
            // A negative length gives an empty string.
            Assert.Equal("", swAutoFitString.FitString("ab", 1, -1));
            // With one number, 8 keeps four characters from each end, while 2 keeps the first two
            // and then the dots.
            Assert.Equal("abcd...ghij", swAutoFitString.FitString("abcdefghij", 8));
            Assert.Equal("ab...", swAutoFitString.FitString("abcdefghij", 2));
        }

        [Fact]
        public void MalformedSerialKeysAreRefused()
        {
            // Null, too few groups, the wrong grouping and letters outside the expected set are
            // all refused; the last key has four groups of four yet is refused too, so the check
            // goes beyond shape.
            Assert.False(swSerialKeyRegister.isValidSerialKey(null));
            Assert.False(swSerialKeyRegister.isValidSerialKey("0123-4567"));
            Assert.False(swSerialKeyRegister.isValidSerialKey("0123456789ABCDEF-12"));
            Assert.False(swSerialKeyRegister.isValidSerialKey("WXYZ-4567-89AB-CDEF"));
            Assert.False(swSerialKeyRegister.isValidSerialKey("0123-4567-89AB-CDEF"));
        }

        [Fact]
        public void ShellBrowseDialogReturnsTheChosenPathOrNullWhenCancelled()
        {
            // Without the variable, ShowDialog returns null, as it does when cancelled.
            Assert.Null(new swOpenFileAndFolderDialog(IntPtr.Zero).ShowDialog());
            Environment.SetEnvironmentVariable("ENHANCED_COPY_BROWSE", "/tmp/chosen");
            try
            {
                // With the variable set, its value comes back as the chosen path.
                Assert.Equal("/tmp/chosen", new swOpenFileAndFolderDialog(IntPtr.Zero).ShowDialog());
            }
            finally
            {
                // Cleared in finally, so later dialogs return null again.
                Environment.SetEnvironmentVariable("ENHANCED_COPY_BROWSE", null);
            }
        }
    }
}
