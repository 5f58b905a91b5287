using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// The callback of the Browse For Folder dialog (BrowseInfo.lpfn).
    /// </summary>
    public delegate int BrowseCallbackProc(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);
}
