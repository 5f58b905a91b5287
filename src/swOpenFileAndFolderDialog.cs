using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.Permissions;
using System.IO;
using Microsoft.Win32;

namespace Enhanced_Copy
{
    /// <summary>
    /// This class represents a typical 'Open File' & 'Open Folder' dialog interaction
    /// </summary>
    public class swOpenFileAndFolderDialog
    {
        #region Enumerated Constants

        //properties for FileDialog
        public const int WM_USER = 0x400;

        // You can receive the messages passed to your callback function.
        // They are named BFFM_pcsccc where:
        //
        // p = "parameter"
        // cc = "Callback Code"

        public const int BFFM_INITIALIZED = 1;
        public const int BFFM_SELCHANGED = 2;
        public const int BFFM_VALIDATEFAILEDA = 3;      // lParam: (LPCSTR) word entered.
        public const int BFFM_VALIDATEFAILEDW = 4;      // lParam: (LPCWSTR) word entered.
        public const int BFFM_IUNKNOWN = 5;             // provides IUnknown to client. lParam: (IUnknown*)

        // messages that you can send to the dialog

        public const int BFFM_SETSTATUSTEXTA = (WM_USER + 100);
        public const int BFFM_ENABLEOK = (WM_USER + 101);
        public const int BFFM_SETSELECTIONA = (WM_USER + 102);
        public const int BFFM_SETSELECTIONW = (WM_USER + 103);
        public const int BFFM_SETSTATUSTEXTW = (WM_USER + 104);
        public const int BFFM_SETOKTEXT = (WM_USER + 105);              // Unicode only
        public const int BFFM_SETEXPANDED = (WM_USER + 106);        // Unicode only

        #endregion
        
        #region Import Non-Web, Windows Dialogs

        // BrowseForFolder:  see http://msdn.microsoft.com/en-us/library/ms646914(VS.85).aspx

        // BrowseObjectProc 
        // user defined callback function BrowseObjectProc 
        // Application Defined Callback Function to receive event notifications from the Browse For Folder dialog box. 

        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr SHBrowseForFolder([In, Out] ref BrowseInfo pBrowse);

        // see http://msdn.microsoft.com/en-us/library/bb773205(VS.85).aspx

        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr GetFileNameFromBrowse(IntPtr pHandle, out string pFilePath, uint pFilePathSize, string WorkingDir, string DefExt, string Filters, string pTitle);

        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern bool SHGetPathFromIDList(IntPtr pIDList, StringBuilder pPath);

        #endregion

        #region Private Variables

            uint BIF_RETURNONLYFSDIRS = 0x00000001;  // For finding a folder to start document searching
            uint BIF_DONTGOBELOWDOMAIN = 0x00000002;  // For starting the Find Computer
            uint BIF_STATUSTEXT = 0x00000004;
            uint BIF_RETURNFSANCESTORS = 0x00000008;
            uint BIF_EDITBOX = 0x00000010;   // Add an editbox to the dialog
            uint BIF_VALIDATE = 0x00000020;   // insist on valid result (or CANCEL)

            uint BIF_NEWDIALOGSTYLE = 0x00000040;   // Use the new dialog layout with the ability to resize
            /// <summary>
            /// Combination of the new dialog style and the edit box flags.
            /// </summary>
            uint BIF_USENEWUI = (0x00000040 | 0x00000010);

            uint BIF_BROWSEINCLUDEURLS = 0x00000080;   // Allow URLs to be displayed or entered. (Requires BIF_USENEWUI)
            uint BIF_UAHINT = 0x00000100;   // Add a UA hint to the dialog, in place of the edit box. May not be combined with BIF_EDITBOX
            uint BIF_NONEWFOLDERBUTTON = 0x00000200;   // Do not add the "New Folder" button to the dialog.  Only applicable with BIF_NEWDIALOGSTYLE.
            uint BIF_NOTRANSLATETARGETS = 0x00000400;   // don't traverse target as shortcut

            uint BIF_BROWSEFORCOMPUTER = 0x00001000;  // Browsing for Computers.
            uint BIF_BROWSEFORPRINTER = 0x00002000;  // Browsing for Printers
            uint BIF_BROWSEINCLUDEFILES = 0x00004000;  // Browsing for Everything
            uint BIF_SHAREABLE = 0x00008000;  // sharable resources displayed (remote shares, requires BIF_USENEWUI)

            /// <summary>
            /// Shown as the dialog's title text.
            /// </summary>
            string mTitle = "Open File or Folder";
            string mStartingPath = "C:";
            IntPtr mWindowHandle;

        #endregion

         /// <summary>
        /// Open File or Folder Dialog
        /// </summary>
        /// <param name="pWindowHandle">Handle of the parent window</param>
        public swOpenFileAndFolderDialog(IntPtr pWindowHandle)
        {
            mWindowHandle = pWindowHandle;
        }
        public IntPtr WindowHandle
        {
            get
            {
                return mWindowHandle;
            }
            set
            {
                mWindowHandle = value;
            }
        }

        /// <summary>
        /// Method to handle Windows Callback
        /// </summary>
        public int OnEvent(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp)
        {
            return 0;
        }

        /// <summary>
        /// Initiate Dialog. Returns the path of the file or folder chosen, or null when the dialog
        /// is cancelled.
        /// </summary>
        public string ShowDialog()
        {

            string path;
            uint filePathSize = 0;
            string DefExt = "", Filters = "", title = "Blah";
            string WorkingDir = "";
            // GetFileNameFromBrowse is called with a path size of zero, so no path can come back
            // from it; its result and the out string are ignored and only its side effect on the
            // browse dialog is relied on.
            GetFileNameFromBrowse(mWindowHandle, out path, filePathSize, WorkingDir, DefExt, Filters, title); // needed to activate 'Link Folder' link it seems!

            BrowseInfo bInfo = new BrowseInfo();

            bInfo.hwndOwner = mWindowHandle;

            // Both buffers hold MAX_PATH (260) characters, as the shell writes up to that many.
            StringBuilder sbFolder = new StringBuilder(260);
            IntPtr tDisplayName = Marshal.AllocHGlobal(260 * Marshal.SystemDefaultCharSize);

            // A zero root makes the desktop the top of the browse tree.
            bInfo.pidlRoot = IntPtr.Zero;  // Before xp, you had to pass an PIDL_PARENT

            // pszDisplayName is filled in by the dialog with the display name of the selection.
            bInfo.pszDisplayName = tDisplayName;

            bInfo.lpszTitle = mTitle;

            // Including files lets the dialog return either a file or a folder. Shares are listed
            // and shortcut targets are not followed.
            bInfo.ulFlags = BIF_SHAREABLE | BIF_BROWSEINCLUDEFILES | BIF_NOTRANSLATETARGETS;

            // OnEvent always returns zero, so the dialog receives no selection, status or
            // OK-button messages from this class.
            bInfo.lpfn = OnEvent; // Assign our callback function

            bInfo.lParam = IntPtr.Zero; // no initialisation

            bInfo.iImage = 0; // index to system image list
            
            // The shell allocates the returned item ID list, which is zero when cancelled.
            IntPtr tSelected = SHBrowseForFolder(ref bInfo);
            Marshal.FreeHGlobal(tDisplayName);
            if (tSelected == IntPtr.Zero)
            {
                return null;
            }
            SHGetPathFromIDList(tSelected, sbFolder);
            Marshal.FreeCoTaskMem(tSelected);
            return sbFolder.ToString();

        } // dlg  


    }
}
