using System;
using System.Runtime.InteropServices;

namespace Enhanced_Copy
{
    /// <summary>
    /// The Win32 NETRESOURCE layout, passed to and read back from the Mpr functions.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class swNetResource
    {
        public uint dwScope;
        public uint dwType;
        public uint dwDisplayType;
        public uint dwUsage;
        public string lpLocalName;
        public string lpRemoteName;
        public string lpComment;
        public string lpProvider;
    }
}
