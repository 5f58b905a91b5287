using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Enhanced_Copy
{
    /// <summary>
    /// Gets icons from the Windows shell, as Icons that no longer need the native handle.
    /// </summary>
    public static class swFileIcon
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x000000100;
        private const uint SHGFI_LARGEICON = 0x000000000;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
        private const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, out IntPtr phiconLarge, IntPtr phiconSmall, uint nIcons);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The icon at pID in the system's shell32.dll.
        /// </summary>
        public static Icon GetIconByID(int pID)
        {
            IntPtr tHandle;
            ExtractIconEx("shell32.dll", pID, out tHandle, IntPtr.Zero, 1);
            return toIcon(tHandle);
        }

        /// <summary>
        /// The shell's large (32x32) icon for a file or directory path.
        /// </summary>
        public static Icon GetIcon(string pPath, bool pIsDirectory)
        {
            SHFILEINFO tInfo = new SHFILEINFO();
            uint tAttributes = pIsDirectory ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_NORMAL;
            SHGetFileInfo(pPath, tAttributes, ref tInfo, (uint)Marshal.SizeOf(tInfo), SHGFI_ICON | SHGFI_LARGEICON | SHGFI_USEFILEATTRIBUTES);
            return toIcon(tInfo.hIcon);
        }

        /// <summary>
        /// Copies the native icon into a managed Icon and frees the handle.
        /// </summary>
        private static Icon toIcon(IntPtr pHandle)
        {
            if (pHandle == IntPtr.Zero)
            {
                throw new Exception("The Icon could not be loaded.");
            }
            Icon tIcon = (Icon)Icon.FromHandle(pHandle).Clone();
            DestroyIcon(pHandle);
            return tIcon;
        }
    }
}
