using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// An error with the place in the program where it happened, shown by frmCustomException.
    /// </summary>
    public class swCustomException : Exception
    {
        public string mLocation = "";

        public swCustomException(string pMessage, string pLocation, Exception pInner)
            : base(pMessage, pInner)
        {
            mLocation = pLocation;
        }
    }
}
