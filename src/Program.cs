/*
 * Registers the "Enhanced Paste" Explorer context menu entries for the current user on every
 * launch, then picks one path from the command-line switch. -p pastes the clipboard's files into a
 * destination, -ac puts files on the clipboard and exits, -c copies the listed files, -l or a lone
 * .xcpl path loads a saved copy list, -r exits silently, and no arguments opens an empty window.
 * Each window path builds a frmMainCopying and runs the message loop only when its load call
 * returns true. Any exception that escapes reaches the outer catch and is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Enhanced_Copy
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            try{
                try
                {
                    // Registration runs before any argument is looked at, so a registry failure is
                    // reported but never blocks the copy. This entry is for a folder item, whose
                    // path the shell substitutes for %1.
                    swWindowsContextMenu.addToDirectoryCurrentUser("SynodexEnhancedPaste", "Enhanced Paste", "\"" + Application.ExecutablePath + "\" -p \"%1\"", "\"" + Application.ExecutablePath + "\",0", false);
                    // The background entry uses %V, which the shell fills with the folder
                    // currently being viewed.
                    swWindowsContextMenu.addToDirectoryBackgroundCurrentUser("SynodexEnhancedPaste", "Enhanced Paste", "\"" + Application.ExecutablePath + "\" -p \"%V\"", "\"" + Application.ExecutablePath + "\",0", false);
                }
                catch (Exception ux)
                {
                    MessageBox.Show(ux.Message, "Registry Error");
                }

                // Exactly two arguments are required, so -p with extra arguments falls through to
                // the usage error below.
                if (args.Length == 2 && args[0] == "-p")
                {
                    String tPath = "";
                    if (args[1] != "")
                    {
                        // Quotes are stripped because a quoted path ending in a backslash has that
                        // quote escaped by Windows argument parsing, e.g. "D:\" arrives as D:" and
                        // becomes D:.
                        tPath = args[1].Replace("\"", "");
                    }
                    else
                    {
                        MessageBox.Show("Missing Destination Path.", "Error");
                        Application.Exit();
                        return;
                    }

                    // Auto Paste, only if there are files on the clipboard.
                    if (Clipboard.ContainsFileDropList())
                    {
                        System.Collections.Specialized.StringCollection tClipboardFiles = Clipboard.GetFileDropList();

                        List<String> tDropFiles = new List<String>();
                        for(int i = 0; i < tClipboardFiles.Count; i++)
                        {
                            // Empty drop-list entries are skipped and any quotes are removed,
                            // matching the destination handling.
                            if (tClipboardFiles[i] != "")
                            {
                                tDropFiles.Add(tClipboardFiles[i].Replace("\"", ""));
                            }
                        }

                        // SetCompatibleTextRenderingDefault must run before the first window is
                        // created or it throws, so both calls come before the form is constructed.
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        frmMainCopying tCopying = new frmMainCopying();
                        // When load returns false, Main returns without starting a message loop.
                        bool tLoaded = tCopying.load(tPath, tDropFiles);
                        if (tLoaded)
                        {
                            Application.Run(tCopying);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        frmMainCopying tCopying = new frmMainCopying();
                        // With no files on the clipboard the window still opens, with only the
                        // destination filled in.
                        bool tLoaded = tCopying.load(tPath, new List<String>());
                        if (tLoaded)
                        {
                            Application.Run(tCopying);
                        }
                        else
                        {
                            return;
                        }
                    }

                }
                else if (args.Length >= 2 && args[0] == "-ac")
                {
                    // receive list of files to push to clipboard.
                    System.Collections.Specialized.StringCollection tFiles = new  System.Collections.Specialized.StringCollection();

                    // Index 0 is the switch itself. Whitespace-only arguments are dropped, but the
                    // others are added untrimmed and with their quotes kept, unlike the other
                    // paths.
                    for (int i = 1; i < args.Length; i++)
                    {
                        if (args[i].Trim() != "")
                        {
                            tFiles.Add(args[i]);
                        }
                    }
                    // SetFileDropList rejects an empty collection, so the clipboard is left
                    // untouched when nothing remains.
                    if (tFiles.Count != 0)
                    {
                        Clipboard.SetFileDropList(tFiles);
                    }
                    return;
                }
                else if (args.Length != 0 && args[0] == "-c")
                {
                    // Context Menu Selection for Copying Multi Files

                    List<String> tFiles = new List<String>();
                    String tPath = "";

                    // The destination is always args[1] and files start at index 2, e.g. -c D:\out
                    // a.txt b.txt gives D:\out with [a.txt, b.txt].
                    if (args.Length >= 2 && args[1] != "")
                    {
                        tPath = args[1].Replace("\"", "");
                    }
                    else
                    {
                        MessageBox.Show("Missing Destination Path.", "Error");
                        Application.Exit();
                        return;
                    }

                    for (int i = 2; i < args.Length; i++)
                    {
                        if (args[i] != "")
                        {
                            tFiles.Add(args[i].Replace("\"", ""));
                        }
                    }

                    // A destination with no files is an error here, unlike -p, which accepts an
                    // empty list.
                    if (tFiles.Count == 0)
                    {
                        MessageBox.Show("No Files to Copy.", "Error");
                        Application.Exit();
                        return;
                    }

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    frmMainCopying tCopying = new frmMainCopying();
                    bool tLoaded = tCopying.load(tPath, tFiles);
                    if (tLoaded)
                    {
                        Application.Run(tCopying);
                    }
                    else
                    {
                        return;
                    }

                }
                else if (args.Length == 2 && args[0] == "-l" && args[1] != "")
                {
                    //user has double-clicked Copy List file.

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    frmMainCopying tCopying = new frmMainCopying();
                    // The saved list path is passed to the single-argument load overload
                    // unchanged.
                    bool tLoaded = tCopying.load(args[1]);
                    if (tLoaded)
                    {
                        Application.Run(tCopying);
                    }
                    else
                    {
                        return;
                    }

                }
                else if (args.Length == 1 && args[0].EndsWith(".xcpl"))
                {
                    // Copy dragged file.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    frmMainCopying tCopying = new frmMainCopying();
                    // The extension test is case-sensitive, so a path ending in .XCPL misses this
                    // branch and reaches the usage message.
                    bool tLoaded = tCopying.load(args[0]);
                    if (tLoaded)
                    {
                        Application.Run(tCopying);
                    }
                    else
                    {
                        return;
                    }
                }
                else if (args.Length == 1 && args[0] == "-r")
                {
                    //  -r is passed on by the Copy.exe after a copy is completed.  This is to stop just Copy.exe from running, but not show any GUI, by making application exit here
                    return;
                }
                else if (args.Length != 0)
                {
                    // Reached by an unknown switch or a known one with the wrong argument count.
                    MessageBox.Show("Missing arguments: Should be -p <destination>, -c <destination> <file1> <file2>, -l <saved copy list>.", "Error");
                }
                else
                {
                    // Typically this state occurs when you have double clicked the Copy.exe or Enhanced_Copy.exe

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    frmMainCopying tCopying = new frmMainCopying();
                    // Empty destination and file list, so the window opens with nothing loaded.
                    bool tLoaded = tCopying.load("", new List<String>());
                    if (tLoaded)
                    {
                        Application.Run(tCopying);
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch(Exception e)
            {
                // Catches failures from argument handling, load and the running form alike; after
                // the message box, Main ends.
                MessageBox.Show(e.Message, "Error");
            }
        }

    }
}
