/*
 * Mirrors BROWSEINFO field by field in declaration order for SHBrowseForFolder; CharSet.Auto picks
 * how lpszTitle is marshalled.
 */
using System;
using System.Runtime.InteropServices;

namespace Enhanced_Copy
{
    /// <summary>
    /// The Win32 BROWSEINFO layout, passed to SHBrowseForFolder.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct BrowseInfo
    {
        public IntPtr hwndOwner;
        public IntPtr pidlRoot;
        public IntPtr pszDisplayName;
        public string lpszTitle;
        public uint ulFlags;
        /// <summary>
        /// Marshalled as a function pointer the dialog calls with its own messages.
        /// </summary>
        public BrowseCallbackProc lpfn;
        public IntPtr lParam;
        public int iImage;
    }
}
