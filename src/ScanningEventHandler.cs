using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// Names the last file or folder scanned, for frmScanningDirectories.UpdateLastScan.
    /// </summary>
    public delegate void ScanningEventHandler(object sender, string eFile);
}
