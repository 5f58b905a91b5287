using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// Raised by swCurrentVersion.isLatestAync: true when the given version is the latest.
    /// </summary>
    public delegate void swIsLatestEventHandler(bool pIsLatest);
}
