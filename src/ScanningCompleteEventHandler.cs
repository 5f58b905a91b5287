using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// Tells frmScanningDirectories.CompletedScanning how the scan ended (true: completed; false: failed).
    /// </summary>
    public delegate void ScanningCompleteEventHandler(object sender, bool eState);
}
