using System;

namespace Enhanced_Copy
{
    /// <summary>
    /// What frmOpenFileAndFolderDialog lets the user select.
    /// </summary>
    public enum swFileAndFolderDialogMode
    {
        Files = 0,
        Folders = 1,
        FilesAndFolders = 2
    }
}
