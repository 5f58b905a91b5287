using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// The Tag of each item in frmOpenFileAndFolderDialog's list.
    /// </summary>
    public class swOpenFileDirectory
    {
        public bool mDirectory = false;
        public string mPath = "";
    }
}
