using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// Raised by swCurrentVersion with the message of a failed web request.
    /// </summary>
    public delegate void swErrorEventHandler(String pMessage);
}
