using System;
using System.Runtime.InteropServices;

namespace Enhanced_Copy
{
    /// <summary>
    /// The Win32 MARGINS layout, passed to DwmExtendFrameIntoClientArea.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class swClientMargins
    {
        public int cxLeftWidth;
        public int cxRightWidth;
        public int cyTopHeight;
        public int cyBottomHeight;
    }
}
