using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// Raised by swCurrentVersion.getLatestVersionAync with the version details found on the web.
    /// </summary>
    public delegate void swGetLatestEventHandler(swLatestVersion pLatest);
}
