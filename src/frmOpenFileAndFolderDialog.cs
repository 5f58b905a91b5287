/*
 * Shows a modal dialog that lets the user browse local folders, special folders, drives and
 * network servers, and pick files, folders or both, returning full paths through FileNames. The
 * constructor builds the left-hand tree and its icon list in a fixed order, because node image
 * indexes refer to positions in that list. It then turns on glass for the top strip when desktop
 * composition is on, and WndProc repeats that whenever composition changes. Navigation handlers
 * update mCurrentDirectory and the back and forward lists, then call scanDirectory, which refills
 * the list view or hands bare server paths to scanNetworkShares. scanNetwork walks the network
 * through the Mpr enumeration calls to fill the Network node. ShowDialog or Refresh must run a
 * scan before the list shows anything, and the caller reads FileNames after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;

namespace Enhanced_Copy
{
    public partial class frmOpenFileAndFolderDialog : Form
    {

        #region Declares

        #region Enums

        /// <summary>
        /// Scope values for WNetOpenEnum. Only RESOURCE_GLOBALNET is passed below, so enumeration
        /// covers the whole network rather than existing connections.
        /// </summary>
        public enum RESOURCE_SCOPE : int
        {
            RESOURCE_CONNECTED = 0x01,
            RESOURCE_GLOBALNET = 0x02,
            RESOURCE_REMEMBERED = 0x03,
            RESOURCE_RECENT = 0x04,
            RESOURCE_CONTEXT = 0x05
        }

        /// <summary>
        /// Type filter for WNetOpenEnum. Both scans pass RESOURCETYPE_DISK, so printers are left
        /// out.
        /// </summary>
        public enum RESOURCE_TYPE : int
        {
            RESOURCETYPE_ANY = 0x00,
            RESOURCETYPE_DISK = 0x01,
            RESOURCETYPE_PRINT = 0x02,
            RESOURCETYPE_RESERVED = 0x08
        }

        /// <summary>
        /// Usage flags. As a WNetOpenEnum argument they select which entries come back. In a
        /// returned entry's dwUsage they are tested bit by bit, as scanNetwork does with
        /// RESOURCEUSAGE_CONTAINER.
        /// </summary>
        public enum RESOURCE_USAGE : int
        {
            RESOURCEUSAGE_CONNECTABLE = 0x01,
            RESOURCEUSAGE_CONTAINER = 0x02,
            RESOURCEUSAGE_NOLOCALDEVICE = 0x04,
            RESOURCEUSAGE_SIBLING = 0x08,
            RESOURCEUSAGE_ATTACHED = 0x0010,
            /// <summary>
            /// Combines the bits 0x01, 0x02 and 0x10, so its value is 0x13.
            /// </summary>
            RESOURCEUSAGE_ALL = (RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED)
        }

        /// <summary>
        /// Display types read from a returned entry's dwDisplayType. SERVER entries become tree
        /// nodes in scanNetwork, and SHARE entries get the folder icon in scanNetworkShares.
        /// </summary>
        public enum RESOURCE_DISPLAYTYPE : int
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0x00,
            RESOURCEDISPLAYTYPE_DOMAIN = 0x01,
            RESOURCEDISPLAYTYPE_SERVER = 0x02,
            RESOURCEDISPLAYTYPE_SHARE = 0x03,
            RESOURCEDISPLAYTYPE_FILE = 0x04,
            RESOURCEDISPLAYTYPE_GROUP = 0x05,
            RESOURCEDISPLAYTYPE_NETWORK = 0x06,
            RESOURCEDISPLAYTYPE_ROOT = 0x07,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 0x08,
            RESOURCEDISPLAYTYPE_DIRECTORY = 0x09,
            RESOURCEDISPLAYTYPE_TREE = 0x0a,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 0x0b
        }

        #endregion

        #region DllImports

        /// <summary>
        /// Extends the window frame into the client area by the given margins. The constructor and
        /// WndProc pass a top height of 45 on Windows 7 and 0 otherwise.
        /// </summary>
        [DllImport("Dwmapi", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DwmExtendFrameIntoClientArea")]
        private static extern IntPtr DwmExtendFrameIntoClientArea(IntPtr pHwnd, swClientMargins pMargins);

        /// <summary>
        /// Returns an HRESULT, zero on success, and writes whether desktop composition is on into
        /// pEnabled. Callers read pEnabled only after a zero result.
        /// </summary>
        [DllImport("Dwmapi", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DwmIsCompositionEnabled")]
        private static extern IntPtr DwmIsCompositionEnabled(out bool pEnabled);

        /// <summary>
        /// Opens a network enumeration. lpNetResource is marshalled as whatever object is given, so
        /// null starts at the network root and an swNetResource starts below that resource. Zero
        /// means success, and the handle must be closed with WNetCloseEnum.
        /// </summary>
        [DllImport("Mpr", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "WNetOpenEnum")]
        private static extern IntPtr WNetOpenEnum(uint dwScope, uint dwType, uint dwUsage, [In, MarshalAs(UnmanagedType.AsAny)] object lpNetResource, out IntPtr lphEnum);

        /// <summary>
        /// Fills lpBuffer with up to lpcCount entries; on return lpcCount holds the number written.
        /// lpBufferSize can be changed by the call, which is why both scans reset it before each
        /// pass.
        /// </summary>
        [DllImport("Mpr", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "WNetEnumResource")]
        private static extern IntPtr WNetEnumResource(IntPtr hEnum, ref int lpcCount, IntPtr lpBuffer, ref int lpBufferSize);

        /// <summary>
        /// Releases a handle from WNetOpenEnum. Each scan calls it once, after its read loop ends.
        /// </summary>
        [DllImport("Mpr", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "WNetCloseEnum")]
        private static extern IntPtr WNetCloseEnum(IntPtr hEnum);

        #endregion

        // Windows 7 Aero Support
        private const int WM_DWMCOMPOSITIONCHANGED = 798;

        #region Properties

        /// <summary>
        /// Default start folder. The constructor copies it into mCurrentDirectory, and the
        /// InitialDirectory setter replaces both.
        /// </summary>
        private string mInitialDirectory = Application.StartupPath;
        /// <summary>
        /// Folder the list view shows and the base for names entered by double-click. UNC paths
        /// such as \\server are allowed and route scanDirectory to the share listing.
        /// </summary>
        private string mCurrentDirectory = "";
        /// <summary>
        /// Raw filter text in label|pattern pairs. The Filter setter parses it into the combo box
        /// and stores it only when every pair is valid.
        /// </summary>
        private string mFilter = "All|*.*";
        /// <summary>
        /// Single wildcard pattern taken from the selected combo entry and passed to
        /// DirectoryInfo.GetFiles, for example *.html.
        /// </summary>
        private string mCurrentFilter = "";
        /// <summary>
        /// Used once, to set the caption in the constructor. Title reads and writes the form text
        /// directly.
        /// </summary>
        private string mTitle = "Open File or Folder";
        /// <summary>
        /// What the list admits: files only, directories only, or both.
        /// </summary>
        private swFileAndFolderDialogMode mSelectionMode = swFileAndFolderDialogMode.FilesAndFolders;
        /// <summary>
        /// Chooses whether scanDirectory adds folders before files. It is initialized true and not
        /// assigned anywhere else in this class.
        /// </summary>
        private bool mDirectoriesFirst = true;
        /// <summary>
        /// When true, FileNames keeps a selected file only if File.Exists and a selected folder
        /// only if Directory.Exists. When false, selected paths are returned without either check.
        /// </summary>
        private bool mCheckFileExists = true;
        /// <summary>
        /// When true, FileNames requires the current folder to exist, unless it is a UNC path
        /// without a trailing backslash.
        /// </summary>
        private bool mCheckPathExists = true;
        /// <summary>
        /// Set by the Filter setter just before it selects the first combo entry. The change event
        /// that follows updates mCurrentFilter without rescanning, and the handler resets the flag.
        /// </summary>
        private bool mSuppressFilterChange = false;
        /// <summary>
        /// History used as a stack: the last element is the folder Back returns to.
        /// </summary>
        private List<string> mBackDirectories = new List<string>();
        /// <summary>
        /// Stack of folders left by Back. Any navigation other than Back or Forward clears it.
        /// </summary>
        private List<string> mForwardDirectories = new List<string>();

        /// <summary>
        /// Number of network entries the buffer in scanNetwork and scanNetworkShares holds per
        /// WNetEnumResource call. The byte size is this count times the marshalled size of
        /// swNetResource.
        /// </summary>
        private int MAX_NETWORK_RESOURCES_PER_REQUEST = 20;

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Builds the form, wires the handlers not attached in the designer, fills the side tree,
        /// and then tries to enable glass. Errors in the first part are shown in an error dialog
        /// and the form is still returned. Errors in the glass part are ignored.
        /// </summary>
        public frmOpenFileAndFolderDialog()
        {
            try
            {
                // Must run first, because every control used below is created here.
                InitializeComponent();

                // Starts in the initial directory; assigning InitialDirectory later moves
                // CurrentDirectory as well.
                mCurrentDirectory = mInitialDirectory;

                this.Resize += new EventHandler(frmOpenFileAndFolderDialog_Resize);
                lsFiles.MouseDoubleClick += new MouseEventHandler(lsFiles_MouseDoubleClick);
                txtCurrentDirectory.KeyDown += new KeyEventHandler(txtCurrentDirectory_KeyDown);
                // Going through the Filter setter fills the combo box with "All (*.*)" and selects
                // it. mSuppressFilterChange stops that selection from scanning a folder before the
                // dialog is shown.
                this.Filter = mFilter;
                // Sets the pattern directly as well; it matches the text between the brackets of
                // the entry just selected.
                mCurrentFilter = "*.*";
                this.Text = mTitle;
                // Shows the starting folder in the path box. The list itself is filled later by
                // ShowDialog or Refresh.
                updateCurrentDirectoryTextBox();
                tvFavourites.NodeMouseClick += new TreeNodeMouseClickEventHandler(tvFavourites_NodeMouseClick);
                tvFavourites.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvFavourites_NodeMouseDoubleClick);
                lsFiles.KeyDown += new KeyEventHandler(lsFiles_KeyDown);

                // Setup Fav Icons 
                if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Vista)
                {
                    // Only the XP-and-older branch uses a different image for Network; the other
                    // two branches add the same four images.
                    favIconList.Images.Add("Favourites", swFileIcon.GetIconByID(43));
                    favIconList.Images.Add("Libraries", swFileIcon.GetIconByID(3));
                    favIconList.Images.Add("DesktopComputer", swFileIcon.GetIconByID(15));
                    favIconList.Images.Add("Network", swFileIcon.GetIconByID(17));
                }
                else if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.XP || swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.UnknownLower)
                {
                    favIconList.Images.Add("Favourites", swFileIcon.GetIconByID(43));
                    favIconList.Images.Add("Libraries", swFileIcon.GetIconByID(3));
                    favIconList.Images.Add("DesktopComputer", swFileIcon.GetIconByID(15));
                    favIconList.Images.Add("Network", swFileIcon.GetIconByID(150));
                }
                else
                {
                    favIconList.Images.Add("Favourites", swFileIcon.GetIconByID(43));
                    favIconList.Images.Add("Libraries", swFileIcon.GetIconByID(3));
                    favIconList.Images.Add("DesktopComputer", swFileIcon.GetIconByID(15));
                    favIconList.Images.Add("Network", swFileIcon.GetIconByID(17));
                }

                // Images are found by position, not by key, so insertion order matters: 0
                // Favourites, 1 Libraries, 2 computer, 3 Network, 4 Desktop, 5 Documents, 6 Audio,
                // 7 Pictures, 8 Videos, 9 HDD, 10 CD drive, 11 removable drive, 12 server.
                tvFavourites.Nodes[0].ImageIndex = 0;
                tvFavourites.Nodes[0].SelectedImageIndex = 0;
                tvFavourites.Nodes[1].ImageIndex = 1;
                tvFavourites.Nodes[1].SelectedImageIndex = 1;
                tvFavourites.Nodes[2].ImageIndex = 2;
                tvFavourites.Nodes[2].SelectedImageIndex = 2;
                tvFavourites.Nodes[3].ImageIndex = 3;
                tvFavourites.Nodes[3].SelectedImageIndex = 3;

                // Setup Desktop Icon
                if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Vista)
                {
                    favIconList.Images.Add("Desktop", swFileIcon.GetIconByID(34));
                }
                else if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.XP || swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.UnknownLower)
                {
                    favIconList.Images.Add("Desktop", swFileIcon.GetIconByID(34));
                }
                else
                {
                    favIconList.Images.Add("Desktop", swFileIcon.GetIconByID(34));
                }

                // Setup Desktop Item
                TreeNode tn = new TreeNode();
                // The Desktop entry sits under Favourites. Its Tag holds the path, which the click
                // handler navigates to.
                tn.Text = "Desktop";
                // Index 4 is the Desktop image added just above.
                tn.SelectedImageIndex = 4;
                tn.ImageIndex = 4;
                tn.Tag = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                tvFavourites.Nodes[0].Nodes.Add(tn);

                // Setup Documents Icon
                if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Vista)
                {
                    favIconList.Images.Add("Documents", swFileIcon.GetIconByID(126));
                }
                else if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.XP || swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.UnknownLower)
                {
                    favIconList.Images.Add("Documents", swFileIcon.GetIconByID(126));
                }
                else
                {
                    favIconList.Images.Add("Documents", swFileIcon.GetIconByID(126));
                }

                // Setup Documents Item
                tn = new TreeNode();
                tn.Text = "Documents";
                tn.SelectedImageIndex = 5;
                tn.ImageIndex = 5;
                tn.Tag = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Documents, Music, Pictures and Videos go under the Libraries root.
                tvFavourites.Nodes[1].Nodes.Add(tn);

                // Setup Music Icon
                if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Vista)
                {
                    favIconList.Images.Add("Audio", swFileIcon.GetIconByID(128));
                }
                else if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.XP || swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.UnknownLower)
                {
                    favIconList.Images.Add("Audio", swFileIcon.GetIconByID(128));
                }
                else
                {
                    favIconList.Images.Add("Audio", swFileIcon.GetIconByID(128));
                }

                // Setup Music Item
                tn = new TreeNode();
                tn.Text = "Music";
                tn.SelectedImageIndex = 6;
                tn.ImageIndex = 6;
                tn.Tag = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                tvFavourites.Nodes[1].Nodes.Add(tn);

                // Setup Pictures Icon
                if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Vista)
                {
                    favIconList.Images.Add("Pictures", swFileIcon.GetIconByID(127));
                }
                else if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.XP || swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.UnknownLower)
                {
                    favIconList.Images.Add("Pictures", swFileIcon.GetIconByID(127));
                }
                else
                {
                    favIconList.Images.Add("Pictures", swFileIcon.GetIconByID(127));
                }

                // Setup Pictures Item
                tn = new TreeNode();
                tn.Text = "Pictures";
                tn.SelectedImageIndex = 7;
                tn.ImageIndex = 7;
                tn.Tag = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                tvFavourites.Nodes[1].Nodes.Add(tn);

                // Setup Videos Icon
                if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Vista)
                {
                    // The Videos image is added on every version, even XP where its node is
                    // skipped, so the drive images still land at 9, 10 and 11.
                    favIconList.Images.Add("Videos", swFileIcon.GetIconByID(127));
                }
                else if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.XP || swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.UnknownLower)
                {
                    favIconList.Images.Add("Videos", swFileIcon.GetIconByID(129));
                }
                else
                {
                    favIconList.Images.Add("Videos", swFileIcon.GetIconByID(127));
                }

                // Setup Videos Item
                if (swOSVersion.GetWindowsVersion() != swOSVersion.WindowsVersion.XP)
                {
                    // No Videos node is added when the version is XP.
                    tn = new TreeNode();
                    tn.Text = "Videos";
                    tn.SelectedImageIndex = 8;
                    tn.ImageIndex = 8;
                    tn.Tag = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                    tvFavourites.Nodes[1].Nodes.Add(tn);
                }

                // Setup Computer Items
                DriveInfo[] drives = DriveInfo.GetDrives();

                // Setup HDD Icon
                favIconList.Images.Add("HDD", swFileIcon.GetIconByID(8));

                // Setup CD/DVD Icon
                favIconList.Images.Add("CDDrive", swFileIcon.GetIconByID(11));

                // Setup Removable Drive Icon
                favIconList.Images.Add("RemovableDrive", swFileIcon.GetIconByID(7));

                // Adds one node per drive under Computer, tagged with the drive root such as C:\
                // so a single click opens it. CD drives use image 10 and removable drives image
                // 11. Every other type, including network and RAM drives, uses image 9.
                for (int i = 0; i < drives.Length; i++)
                {
                    tn = new TreeNode();
                    tn.Text = drives[i].Name;
                    if (drives[i].DriveType == DriveType.CDRom)
                    {
                        tn.SelectedImageIndex = 10;
                        tn.ImageIndex = 10;
                    }
                    else if (drives[i].DriveType == DriveType.Removable)
                    {
                        tn.SelectedImageIndex = 11;
                        tn.ImageIndex = 11;
                    }
                    else
                    {
                        tn.SelectedImageIndex = 9;
                        tn.ImageIndex = 9;
                    }
                    tn.Tag = drives[i].Name;
                    tvFavourites.Nodes[2].Nodes.Add(tn);
                }

                // Setup Network Icon
                favIconList.Images.Add("Server", swFileIcon.GetIconByID(15));

                // Expands every root so the favourites, libraries and drives are visible at once.
                // Network servers are added later by scanNetwork.
                tvFavourites.ExpandAll();
            }
            catch (Exception ex)
            {
                // Shows the failure and lets construction finish, so the form may open with a
                // partly built tree.
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to initialize the Open File and Folder form.", "frmOpenFileAndFolderDialog", ex), "Error");
                fce.ShowDialog();
            }

            // Try Turn on Aero
            try
            {
                // The DWM calls are only made from Windows major version 6 on, so earlier systems
                // skip them.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    bool isAero = false;
                    IntPtr result = DwmIsCompositionEnabled(out isAero);
                    // Zero is a successful HRESULT; only then is isAero meaningful.
                    if (result.ToInt32() == 0)
                    {
                        if (isAero == true)
                        {
                            swClientMargins m = new swClientMargins();
                            // On Windows 7 the top 45 pixels become glass, covering the strip with
                            // the back, forward, new folder, path and refresh controls above
                            // plBack. Painting the form background Gainsboro and making Gainsboro
                            // the transparency key lets the glass show through. Hover colours
                            // switch to the caption colour.
                            if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Windows7)
                            {
                                m.cyTopHeight = 45;
                                this.BackColor = Color.Gainsboro;
                                this.TransparencyKey = Color.Gainsboro;

                                btnNewFolder.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                btnNewFolder.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);

                                btnRefresh.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                btnRefresh.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);

                                btnBack.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                btnBack.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);

                                btnForward.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                btnForward.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                            }
                            else
                            {
                                // Other versions get zero margins, so the frame is not extended.
                                m.cyTopHeight = 0;
                                this.BackColor = Color.FromKnownColor(KnownColor.Control);
                            }
                            result = DwmExtendFrameIntoClientArea(this.Handle, m);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Reapplies or removes glass when Windows reports a composition change, then passes the
        /// message on to the base handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Turn Aero On/Off
            if (m.Msg == WM_DWMCOMPOSITIONCHANGED)
            {
                try
                {
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        bool isAero = false;
                        IntPtr result = DwmIsCompositionEnabled(out isAero);
                        // On success with composition on, the constructor's glass setup is
                        // repeated. Otherwise the hover colours go back to the designer's light
                        // grey (229, 229, 229) and the background goes back to the system control
                        // colour.
                        if (result.ToInt32() == 0 && isAero != false)
                        {
                            if (isAero)
                            {
                                swClientMargins s = new swClientMargins();
                                if (swOSVersion.GetWindowsVersion() == swOSVersion.WindowsVersion.Windows7)
                                {
                                    s.cyTopHeight = 45;
                                    this.BackColor = Color.Gainsboro;
                                    this.TransparencyKey = Color.Gainsboro;

                                    btnNewFolder.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                    btnNewFolder.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);

                                    btnRefresh.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                    btnRefresh.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);

                                    btnBack.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                    btnBack.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);

                                    btnForward.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                    btnForward.FlatAppearance.MouseOverBackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                                }
                                else
                                {
                                    s.cyTopHeight = 0;
                                    this.BackColor = Color.FromKnownColor(KnownColor.Control);
                                }
                                result = DwmExtendFrameIntoClientArea(this.Handle, s);
                            }
                        }
                        else
                        {
                            btnNewFolder.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 229, 229, 229);
                            btnNewFolder.FlatAppearance.MouseOverBackColor = Color.FromArgb(255, 229, 229, 229);

                            btnRefresh.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 229, 229, 229);
                            btnRefresh.FlatAppearance.MouseOverBackColor = Color.FromArgb(255, 229, 229, 229);

                            btnBack.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 229, 229, 229);
                            btnBack.FlatAppearance.MouseOverBackColor = Color.FromArgb(255, 229, 229, 229);

                            btnForward.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 229, 229, 229);
                            btnForward.FlatAppearance.MouseOverBackColor = Color.FromArgb(255, 229, 229, 229);

                            this.BackColor = Color.FromKnownColor(KnownColor.Control);
                        }
                    }
                    else
                    {
                        // Before major version 6, only the background is reset.
                        this.BackColor = Color.FromKnownColor(KnownColor.Control);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Runs for every message, including the one handled above, so normal window processing
            // is kept.
            base.WndProc(ref m);
        }

        #region Control Events

        /// <summary>
        /// Keeps plBack as wide as the form and 70 pixels shorter than the form's outer height. For
        /// example, a form 350 pixels high gives plBack a height of 280.
        /// </summary>
        private void frmOpenFileAndFolderDialog_Resize(Object sender, EventArgs e)
        {
            plBack.Width = this.Width;
            plBack.Height = this.Height - 70;
        }

        /// <summary>
        /// Asks for a name, creates that folder inside the current folder, and appends it to the
        /// list without rescanning. The new folder therefore appears at the end of the list rather
        /// than among the other folders.
        /// </summary>
        private void btnNewFolder_Click(Object sender, EventArgs e)
        {
            try
            {
                frmInputBox fiib = new frmInputBox("New Folder Name:", "New Folder", "");
                fiib.Icon = this.Icon;

                // Cancel, or a name that is blank after trimming, does nothing.
                if (fiib.ShowDialog() == System.Windows.Forms.DialogResult.OK && fiib.Input.Trim() != "")
                {
                    // Removes slashes, backslashes and dots so the name stays one level inside the
                    // current folder; for example "a.b/c" becomes "abc".
                    string folderName = fiib.Input.Replace("/", "").Replace("\\", "").Replace(".", "");
                    if (Directory.Exists(mCurrentDirectory))
                    {
                        string newpath = swPathCombine.localWindows(mCurrentDirectory, folderName);
                        // Refuses the name if a folder or a file already has it, since both share
                        // one namespace.
                        if (!Directory.Exists(newpath) && !File.Exists(newpath))
                        {
                            Directory.CreateDirectory(newpath);

                            // Update Listview
                            ListViewItem item = new ListViewItem();
                            item.Text = folderName;
                            // Uses the cached folder icon, or loads it on first use.
                            item.ImageIndex = displayIcon(folderName, true);
                            swOpenFileDirectory sfd = new swOpenFileDirectory();
                            sfd.mDirectory = true;
                            sfd.mPath = newpath;
                            item.Tag = sfd;
                            lsFiles.Items.Add(item);
                        }
                        else
                        {
                            MessageBox.Show("A Directory or File With This Name Already Exists.", "Failed to Make Folder");
                        }
                    }
                    else
                    {
                        MessageBox.Show("The Current Directory is No Longer Valid or is Unreachable.", "Failed to Make Folder");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from creating the folder, such as a denied permission, are shown as the
                // plain exception message.
                MessageBox.Show(ex.Message, "Failed to Make Folder");
            }
        }

        /// <summary>
        /// Moves one step back: the current folder goes onto the forward stack and the last back
        /// entry becomes current. For example, with back [A, B], current C and forward empty, the
        /// result is back [A], current B, forward [C].
        /// </summary>
        private void btnBack_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (mBackDirectories.Count != 0)
                {
                    mForwardDirectories.Add(mCurrentDirectory);
                    btnForward.Enabled = true;
                    mCurrentDirectory = mBackDirectories[mBackDirectories.Count - 1];
                    updateCurrentDirectoryTextBox();
                    // Removed only after it was read into mCurrentDirectory. The button is
                    // disabled once the stack is empty.
                    mBackDirectories.RemoveAt(mBackDirectories.Count - 1);
                    scanDirectory();
                    if (mBackDirectories.Count == 0)
                    {
                        btnBack.Enabled = false;
                    }
                }
                else
                {
                    // Keeps the button state in line with an empty history.
                    btnBack.Enabled = false;
                }
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "btnBack_Click", ex), "Error");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Mirror of Back: the current folder goes onto the back stack and the last forward entry
        /// becomes current. From back [A], current B, forward [C], it returns to back [A, B],
        /// current C, forward empty.
        /// </summary>
        private void btnForward_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (mForwardDirectories.Count != 0)
                {
                    mBackDirectories.Add(mCurrentDirectory);
                    btnBack.Enabled = true;
                    mCurrentDirectory = mForwardDirectories[mForwardDirectories.Count - 1];
                    updateCurrentDirectoryTextBox();
                    mForwardDirectories.RemoveAt(mForwardDirectories.Count - 1);
                    scanDirectory();
                    if (mForwardDirectories.Count == 0)
                    {
                        btnForward.Enabled = false;
                    }
                }
                else
                {
                    btnForward.Enabled = false;
                }
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "btnForward_Click", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Pressing Enter in the path box navigates to the typed folder if it exists. A typed path
        /// counts as a new navigation, so forward history is cleared, and the old folder is pushed
        /// onto the back stack only when the path differs.
        /// </summary>
        private void txtCurrentDirectory_KeyDown(Object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == Keys.Enter)
                {
                    if (Directory.Exists(txtCurrentDirectory.Text))
                    {
                        mForwardDirectories.Clear();
                        btnForward.Enabled = false;
                        if (mCurrentDirectory != txtCurrentDirectory.Text)
                        {
                            mBackDirectories.Add(mCurrentDirectory);
                            btnBack.Enabled = true;
                        }
                        mCurrentDirectory = txtCurrentDirectory.Text;
                        scanDirectory();
                        // Marks the key as used, so the text box gets no KeyPress for this Enter.
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    else
                    {
                        // The path box keeps the typed text, so the box and mCurrentDirectory
                        // disagree until the next navigation.
                        MessageBox.Show("Directory Does Not Exist.", "Directory Not Found");
                    }
                }
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "txtCurrentDirectory_KeyDown", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Handles the two network levels of the tree. A server under Network lists its shares in
        /// the list view and as child nodes, and a share under a server opens like a folder. Both
        /// cases clear the back and forward history.
        /// </summary>
        private void tvFavourites_NodeMouseDoubleClick(Object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Root nodes have no Tag, so this skips them.
                if (e.Node.Tag != null && e.Node.Tag.GetType() == typeof(String))
                {
                    // A server node; its Tag holds the server's remote name, such as \\server, as
                    // stored by scanNetwork.
                    if (e.Node.Parent != null && e.Node.Parent.Text == "Network")
                    {
                        mBackDirectories.Clear();
                        mForwardDirectories.Clear();
                        btnBack.Enabled = false;
                        btnForward.Enabled = false;
                        string path = (string)e.Node.Tag;
                        mCurrentDirectory = path;
                        updateCurrentDirectoryTextBox();
                        swNetResource resource = new swNetResource();
                        resource.lpRemoteName = path;
                        // Passing the node makes scanNetworkShares replace its children with the
                        // shares it finds.
                        scanNetworkShares(resource, e.Node);
                    }
                    else if (e.Node.Parent != null && e.Node.Parent.Parent != null && e.Node.Parent.Parent.Text == "Network")
                    {
                        // A share node two levels below Network. Its Tag holds the full share
                        // path, so scanDirectory lists it as an ordinary folder.
                        mBackDirectories.Clear();
                        mForwardDirectories.Clear();
                        btnBack.Enabled = false;
                        btnForward.Enabled = false;
                        string path = (string)e.Node.Tag;
                        mCurrentDirectory = path;
                        updateCurrentDirectoryTextBox();
                        scanDirectory();
                    }
                }
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "tvFavourites_NodeMouseDoubleClick", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// A single click opens a tagged node whose parent is a root other than Network, which
        /// covers the Desktop, library and drive entries. Server and share nodes are left to the
        /// double-click handler.
        /// </summary>
        private void tvFavourites_NodeMouseClick(Object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Node.Tag != null && e.Node.Tag.GetType() == typeof(String))
                {
                    if (e.Node.Parent != null)
                    {
                        if (e.Node.Parent.Text != "Network" && e.Node.Parent.Parent == null)
                        {
                            mBackDirectories.Clear();
                            mForwardDirectories.Clear();
                            btnBack.Enabled = false;
                            btnForward.Enabled = false;
                            string path = (string)e.Node.Tag;
                            mCurrentDirectory = path;
                            updateCurrentDirectoryTextBox();
                            scanDirectory();
                        }
                    }
                }
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "tvFavourites_AfterSelect", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Ctrl+A selects every item, but only when multiple selection is on. Each selection raises
        /// lsFiles_SelectedIndexChanged.
        /// </summary>
        private void lsFiles_KeyDown(Object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control == true && e.KeyCode == Keys.A)
                {
                    if (lsFiles.MultiSelect == true)
                    {
                        for (int i = 0;i < lsFiles.Items.Count;i++) 
                        {
                            lsFiles.Items[i].Selected = true;
                        }
                    }
                }
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "lsFiles_KeyDown", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Rebuilds the name box from the current selection, quoting each name and keeping only the
        /// kinds the mode admits. Selecting report.txt and the folder Data in FilesAndFolders mode
        /// gives "report.txt" "Data" with a trailing space; in Files mode it gives only
        /// "report.txt". The box is display only: FileNames reads the list selection, not this
        /// text.
        /// </summary>
        private void lsFiles_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                txtSelectedFileNames.Text = "";

                ListView.SelectedListViewItemCollection c = lsFiles.SelectedItems;
                StringBuilder sb = new StringBuilder();

                foreach (ListViewItem item in c)
                {
                    // Items without an swOpenFileDirectory tag are ignored.
                    if (item.Tag != null && item.Tag.GetType() == typeof(swOpenFileDirectory))
                    {
                        swOpenFileDirectory sfd = (swOpenFileDirectory)item.Tag;
                        if (sfd.mDirectory == false)
                        {
                            if (mSelectionMode == swFileAndFolderDialogMode.FilesAndFolders || mSelectionMode == swFileAndFolderDialogMode.Files)
                            {
                                sb.Append("\"" + item.Text + "\" ");
                            }
                        }
                        else
                        {
                            if (mSelectionMode == swFileAndFolderDialogMode.FilesAndFolders || mSelectionMode == swFileAndFolderDialogMode.Folders)
                            {
                                sb.Append("\"" + item.Text + "\" ");
                            }
                        }
                    }
                }

                txtSelectedFileNames.Text = sb.ToString();
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "lsFiles_SelectedIndexChanged", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// A left double-click on a folder, including a share listed by scanNetworkShares, enters
        /// it as a new navigation. On a file it sets DialogResult to OK, which closes the modal
        /// dialog.
        /// </summary>
        private void lsFiles_MouseDoubleClick(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    ListViewItem item = lsFiles.GetItemAt(e.X, e.Y);
                    // Clicking empty space returns null and does nothing.
                    if (item != null && item.Tag.GetType() == typeof(swOpenFileDirectory))
                    {
                        swOpenFileDirectory sfd = (swOpenFileDirectory)item.Tag;
                        if (sfd.mDirectory == true)
                        {
                            mBackDirectories.Add(mCurrentDirectory);
                            btnBack.Enabled = true;
                            mForwardDirectories.Clear();
                            btnForward.Enabled = false;
                            txtSelectedFileNames.Clear();
                            // The new path is built from the current folder and the item's text,
                            // not from the item's stored path.
                            mCurrentDirectory = swPathCombine.localWindows(mCurrentDirectory, item.Text);
                            updateCurrentDirectoryTextBox();
                            scanDirectory();
                        }
                        else if (sfd.mDirectory == false)
                        {
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                }
                catch (swCustomException ex)
                {
                    frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                    fce.ShowDialog();
                }
                catch (Exception ex)
                {
                    frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "lsFiles_MouseDoubleClick", ex), "Error Updating Display");
                    fce.ShowDialog();
                }
            }
        }

        /// <summary>
        /// this.Refresh resolves to this class's Refresh, which rescans the folder and the network
        /// before redrawing.
        /// </summary>
        private void btnRefresh_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.Refresh();
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "btnRefresh_Click", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Closes the modal dialog with OK. The caller then reads FileNames, which uses the
        /// selection as it is at that moment.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Takes the pattern between the brackets of the chosen entry and rescans, unless the
        /// change came from the Filter setter. For "All (*.*)", '(' is at 4 so firstBracket is 5,
        /// ')' is at 8, and the substring of length 3 is *.*.
        /// </summary>
        private void cmbFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbFilter.SelectedIndex != -1)
                {
                    string filterItem = (string)cmbFilter.SelectedItem;
                    int firstBracket = filterItem.IndexOf('(') + 1;
                    int secondBracket = filterItem.IndexOf(')');
                    if (firstBracket != -1 && secondBracket != -1 && secondBracket > firstBracket)
                    {
                        mCurrentFilter = filterItem.Substring(firstBracket, secondBracket - firstBracket);
                        // The Filter setter sets this flag just before selecting index 0. That one
                        // change is absorbed here and the flag is reset, so the next user choice
                        // rescans.
                        if (mSuppressFilterChange == false)
                        {
                            scanDirectory();
                        }
                        else
                        {
                            mSuppressFilterChange = false;
                        }
                    }
                }
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "cmbFilter_SelectedIndexChanged", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        #endregion

        /// <summary>
        /// Takes an owner form and its icon, fills the list, then shows the dialog modally. This
        /// overload does not call scanNetwork, so the Network node is not filled by this call.
        /// </summary>
        public DialogResult ShowDialog(Form pOwner)
        {
            try
            {
                this.Owner = pOwner;
                // A null owner throws here and ends in the general catch, which reports it and
                // returns Cancel.
                this.Icon = pOwner.Icon;
                scanDirectory();
                return base.ShowDialog();
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
                // After a custom error is reported, the dialog is still shown, owned by the form
                // set above.
                return base.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "ShowDialog", ex), "Error Updating Display");
                fce.ShowDialog();
                // Any other error returns Cancel without showing the dialog.
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Hides Form.ShowDialog rather than overriding it, so only a call through this class's
        /// type runs the folder and network scans. A call through a Form reference skips them and
        /// shows an empty list.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            try
            {
                scanDirectory();
                scanNetwork(null);
                return base.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "ShowDialog", ex), "Error Updating Display");
                fce.ShowDialog();
                return DialogResult.Cancel;
            }
        }

        #region Properties and Accessors

        /// <summary>
        /// Reads and writes the caption directly, so it always matches what the window shows.
        /// </summary>
        public string Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// Read by scanDirectory to decide whether files are listed, and by the selection handler
        /// and FileNames to decide which kinds are kept. Setting it does not rescan.
        /// </summary>
        public swFileAndFolderDialogMode SelectionMode
        {
            get
            {
                return mSelectionMode;
            }
            set
            {
                mSelectionMode = value;
            }
        }

        /// <summary>
        /// Passes straight through to the list view. Ctrl+A selection and multi-name output depend
        /// on it.
        /// </summary>
        public Boolean MultiSelect
        {
            get
            {
                return lsFiles.MultiSelect;
            }
            set
            {
                lsFiles.MultiSelect = value;
            }
        }

        /// <summary>
        /// Must name an existing directory, otherwise an exception is thrown. Setting it also
        /// moves CurrentDirectory there, so the dialog starts in it.
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                return mInitialDirectory;
            }
            set
            {
                // A null value throws NullReferenceException from Trim before the existence check.
                if (value.Trim() != "" && Directory.Exists(value))
                {
                    mInitialDirectory = value;
                    // Goes through the CurrentDirectory setter, which also updates the path box.
                    CurrentDirectory = value;
                }
                else
                {
                    throw new Exception("Initial Directory does not exist.");
                }
            }
        }

        /// <summary>
        /// Setting it checks that the folder exists and updates the path box, but it neither
        /// rescans nor touches the back and forward history. The new folder is listed on the next
        /// ShowDialog or Refresh.
        /// </summary>
        public string CurrentDirectory
        {
            get
            {
                return mCurrentDirectory;
            }
            set
            {
                if (value.Trim() != "" && Directory.Exists(value))
                {
                    mCurrentDirectory = value;
                    updateCurrentDirectoryTextBox();
                }
                else
                {
                    throw new Exception("Current Directory does not exist.");
                }
            }
        }

        /// <summary>
        /// Used only by FileNames, where it applies to selected folders as well as files.
        /// </summary>
        public Boolean CheckFileExists
        {
            get
            {
                return mCheckFileExists;
            }
            set
            {
                mCheckFileExists = value;
            }
        }

        public Boolean CheckPathExists
        {
            get
            {
                return mCheckPathExists;
            }
            set
            {
                mCheckPathExists = value;
            }
        }

        /// <summary>
        /// Changes only the label; the button still closes the dialog with OK.
        /// </summary>
        public string OpenButtonText
        {
            get
            {
                return btnOpen.Text;
            }
            set
            {
                btnOpen.Text = value;
            }
        }

        /// <summary>
        /// Hides Form.Refresh: it rescans the current folder and rebuilds the Network node before
        /// redrawing. As with ShowDialog, a call through a Form reference runs only the base
        /// redraw.
        /// </summary>
        public new void Refresh()
        {
            try
            {
                scanDirectory();
                // scanNetwork(null) clears the server nodes first, so repeated refreshes do not
                // duplicate them.
                scanNetwork(null);
                base.Refresh();
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "Refresh", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Parses label|pattern pairs into combo entries and selects the first;
        /// "HTML|*.html|All|*.*" splits into four parts and gives "HTML (*.html)" and "All (*.*)".
        /// A pattern must contain * and . and no brackets, because the change handler finds the
        /// pattern by its brackets. An odd or empty part count, or a bad pattern, throws.
        /// </summary>
        public string Filter
        {
            get
            {
                return mFilter;
            }
            set
            {
                // The combo is cleared before validation, so a filter that throws partway leaves
                // only the entries added before the bad pair, and mFilter unchanged.
                cmbFilter.Items.Clear();
                string[] filters = value.Split('|');
                // Splitting an empty string gives one part, so it fails the even-count test.
                if (filters.Length % 2 == 0 && filters.Length != 0)
                {
                    for (int i = 0; i < filters.Length - 1; i += 2)
                    {
                        if (filters[i + 1].Contains("*") && filters[i + 1].Contains(".") && !(filters[i + 1].Contains(")")) && !(filters[i + 1].Contains("(")))
                        {
                            cmbFilter.Items.Add(filters[i] + " (" + filters[i + 1] + ")");
                        }
                        else
                        {
                            throw new Exception("Invalid Filter. Filter should be of the form: HTML|*.html|All|*.*");
                        }
                    }
                    mSuppressFilterChange = true;
                    // After Clear the index is -1, so this counts as a change and raises the
                    // handler that reads the flag.
                    cmbFilter.SelectedIndex = 0;
                    mFilter = value;
                }
                else
                {
                    throw new Exception("Invalid Filter. Filter should be of the form: HTML|*.html|All|*.*");
                }
            }
        }

        /// <summary>
        /// Builds full paths from the list selection at the time of reading, filtered by mode and
        /// the two check flags. In Folders mode with nothing kept, it returns the current folder,
        /// so choosing Open inside C:\Data with no selection yields one entry, C:\Data. Errors are
        /// reported and give an empty array, and the setter discards its value.
        /// </summary>
        public string[] FileNames
        {
            get
            {
                try
                {
                    List<string> s = new List<string>();
                    ListView.SelectedListViewItemCollection c = lsFiles.SelectedItems;
                    foreach (ListViewItem item in c)
                    {
                        // Depends only on the current folder, not on the item. It passes when path
                        // checking is off, when the folder exists, or when it is a UNC path
                        // without a trailing backslash, such as \\server\share.
                        if (((mCheckPathExists && Directory.Exists(mCurrentDirectory)) || (!mCheckPathExists || (mCurrentDirectory.StartsWith(@"\\") && !mCurrentDirectory.EndsWith(@"\")))))
                        {
                            // Every item this class adds to the list carries an
                            // swOpenFileDirectory tag.
                            if (item.Tag.GetType() == typeof(swOpenFileDirectory))
                            {
                                swOpenFileDirectory sfd = (swOpenFileDirectory)item.Tag;
                                if (sfd.mDirectory == false)
                                {
                                    if (mSelectionMode == swFileAndFolderDialogMode.FilesAndFolders || mSelectionMode == swFileAndFolderDialogMode.Files)
                                    {
                                        if (mCheckFileExists && File.Exists(sfd.mPath))
                                        {
                                            s.Add(sfd.mPath);
                                        }
                                        else if (!mCheckFileExists)
                                        {
                                            s.Add(sfd.mPath);
                                        }
                                    }
                                }
                                else
                                {
                                    if (mSelectionMode == swFileAndFolderDialogMode.FilesAndFolders || mSelectionMode == swFileAndFolderDialogMode.Folders)
                                    {
                                        if (mCheckFileExists && Directory.Exists(sfd.mPath))
                                        {
                                            s.Add(sfd.mPath);
                                        }
                                        else if (!mCheckFileExists)
                                        {
                                            s.Add(sfd.mPath);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (mSelectionMode == swFileAndFolderDialogMode.Folders && s.Count == 0)
                    {
                        s.Add(mCurrentDirectory);
                    }
                    return s.ToArray();
                }
                catch (Exception ex)
                {
                    frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to retrieve the selected File Names.", "FileNames", ex), "Error Retrieving FileNames");
                    fce.ShowDialog();
                    return new string[0];
                }
            }
            set
            {
            }
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Copies mCurrentDirectory into the path box, focuses it and puts the caret at the end.
        /// Navigation handlers call it after changing mCurrentDirectory.
        /// </summary>
        private void updateCurrentDirectoryTextBox()
        {
            try
            {
                txtCurrentDirectory.Text = mCurrentDirectory;
                txtCurrentDirectory.Focus();
                txtCurrentDirectory.SelectionStart = txtCurrentDirectory.TextLength;
            }
            catch (swCustomException ex)
            {
                frmCustomException fce = new frmCustomException(ex, "Error Updating Display");
                fce.ShowDialog();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to update the display.", "updateCurrentDirectoryTextBox", ex), "Error Updating Display");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Returns an index into fileIconList, caching one icon per key. Folders share the key
        /// Directory, files without a dot share NoAssociation, and other files use their extension.
        /// The first report.pdf loads its icon and appends it under .pdf, and later .pdf files
        /// reuse that index. Files without a dot all show the icon loaded for the first such file.
        /// </summary>
        private int displayIcon(string pFile, Boolean pIsDirectory)
        {
            try
            {
                string extension = "";
                if (pIsDirectory == false && pFile.Contains("."))
                {
                    extension = Path.GetExtension(pFile);
                }
                else if (pIsDirectory == true)
                {
                    extension = "Directory";
                }
                else
                {
                    extension = "NoAssociation";
                }

                // IndexOfKey returns -1 when no image has this key yet.
                int index = fileIconList.Images.IndexOfKey(extension);

                if (index != -1)
                {
                    return index;
                }

                if (pIsDirectory == true)
                {
                    fileIconList.Images.Add(extension, swFileIcon.GetIcon(pFile, true));
                }
                else
                {
                    fileIconList.Images.Add(extension, swFileIcon.GetIcon(pFile, false));
                }
                // The image just added is last, so its index is Count - 1.
                return fileIconList.Images.Count - 1;
            }
            catch (Exception)
            {
                // On failure index 0 is returned. A blank 32 by 32 bitmap is added first if the
                // list is empty, so index 0 always exists.
                if (fileIconList.Images.Count == 0)
                {
                    fileIconList.Images.Add(new Bitmap(32, 32));
                }
                return 0;
            }
        }

        /// <summary>
        /// Refills the list view for mCurrentDirectory. A bare server path goes to
        /// scanNetworkShares; anything else is read with DirectoryInfo, skipping reparse points and
        /// .lnk files. Folders and files are added in the order set by mDirectoriesFirst, and read
        /// errors are shown in a message box.
        /// </summary>
        private void scanDirectory()
        {
            try
            {
                // Looks for \\ and then for another backslash starting 4 characters past it.
                // \\server has none, so its shares are listed. In \\server\share the next
                // backslash is at 8, so the path is read as a folder.
                if (mCurrentDirectory.IndexOf(@"\\") != -1 && mCurrentDirectory.IndexOf(@"\", mCurrentDirectory.IndexOf(@"\\") + 4) == -1)
                {
                    swNetResource resource = new swNetResource();
                    resource.lpRemoteName = mCurrentDirectory;
                    scanNetworkShares(resource, null);
                }
                else
                {
                    // Cleared before reading, so a failed read leaves an empty list.
                    lsFiles.Clear();
                    txtSelectedFileNames.Clear();
                    try
                    {
                        DirectoryInfo dir = new DirectoryInfo(mCurrentDirectory);

                        // Directories are listed in every mode so the user can navigate. Files are
                        // read only when files are admitted, using the single pattern from the
                        // filter box.
                        DirectoryInfo[] directories = dir.GetDirectories();
                        FileInfo[] files = new FileInfo[0];
                        if (mSelectionMode == swFileAndFolderDialogMode.FilesAndFolders || mSelectionMode == swFileAndFolderDialogMode.Files)
                        {
                            files = dir.GetFiles(mCurrentFilter);
                        }

                        // Slots for skipped entries stay null and are passed over when the items
                        // are added below.
                        ListViewItem[] listDirs = new ListViewItem[directories.Length];

                        for (int i = 0; i < directories.Length; i++)
                        {
                            // Reparse points, such as junctions, are left out of the list.
                            if ((directories[i].Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
                            {
                                ListViewItem item = new ListViewItem();
                                item.Text = swPathCombine.getLastDirectory(directories[i].FullName);
                                item.ImageIndex = displayIcon(directories[i].FullName, true);
                                swOpenFileDirectory sfd = new swOpenFileDirectory();
                                sfd.mDirectory = true;
                                sfd.mPath = directories[i].FullName;
                                item.Tag = sfd;
                                listDirs[i] = item;
                            }
                        }

                        ListViewItem[] listFiles = new ListViewItem[files.Length];

                        for (int i = 0; i < files.Length; i++)
                        {
                            // Shortcut files ending in .lnk are also left out; the comparison is
                            // case sensitive.
                            if ((files[i].Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint && !(files[i].FullName.EndsWith(".lnk")))
                            {
                                ListViewItem item = new ListViewItem();
                                // files[i].Name is already the bare name, so GetFileName returns
                                // it unchanged.
                                item.Text = Path.GetFileName(files[i].Name);
                                item.ImageIndex = displayIcon(files[i].FullName, false);
                                swOpenFileDirectory sfd = new swOpenFileDirectory();
                                sfd.mDirectory = false;
                                sfd.mPath = files[i].FullName;
                                item.Tag = sfd;
                                listFiles[i] = item;
                            }
                        }

                        if (mDirectoriesFirst)
                        {
                            for (int i = 0; i < listDirs.Length; i++)
                            {
                                if (listDirs[i] != null)
                                {
                                    lsFiles.Items.Add(listDirs[i]);
                                }
                            }
                            for (int i = 0; i < listFiles.Length; i++)
                            {
                                if (listFiles[i] != null)
                                {
                                    lsFiles.Items.Add(listFiles[i]);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < listFiles.Length; i++)
                            {
                                if (listFiles[i] != null)
                                {
                                    lsFiles.Items.Add(listFiles[i]);
                                }
                            }
                            for (int i = 0; i < listDirs.Length; i++)
                            {
                                if (listDirs[i] != null)
                                {
                                    lsFiles.Items.Add(listDirs[i]);
                                }
                            }
                        }
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        // Each expected failure has its own message; all of them leave the list
                        // cleared.
                        MessageBox.Show("You Do Not Have Permission to Access This Directory.", "Error Updating Directory");
                    }
                    catch (System.IO.PathTooLongException)
                    {
                        MessageBox.Show("The Directory Path is Invalid Because it is Too Long.", "Error Updating Directory");
                    }
                    catch (System.IO.DirectoryNotFoundException)
                    {
                        MessageBox.Show("The Selected Directory Does Not Exist.", "Error Updating Directory");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error Updating Directory");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Updating Directory");
            }
        }

        /// <summary>
        /// Enumerates network containers below pResource, or from the network root when it is null,
        /// and adds every server found as a node under Network. It recurses into each entry flagged
        /// as a container, so nested containers are walked as well. Each call has its own handle
        /// and buffer. Returns true when the enumeration opened, and false when it did not or an
        /// error was shown.
        /// </summary>
        private Boolean scanNetwork(swNetResource pResource)
        {
            try
            {
                // Only the top-level call clears the server nodes; recursive calls add to them.
                if (pResource == null)
                {
                    // Clear All Network Servers
                    tvFavourites.Nodes[3].Nodes.Clear();
                }

                IntPtr enumHandle;
                IntPtr result = WNetOpenEnum(
                        (uint)RESOURCE_SCOPE.RESOURCE_GLOBALNET,
                        (uint)RESOURCE_TYPE.RESOURCETYPE_DISK,
                        (uint)RESOURCE_USAGE.RESOURCEUSAGE_CONTAINER,
                        pResource,
                        out enumHandle);

                if (result.ToInt32() == 0)
                {
                    // -1 asks WNetEnumResource for as many entries as fit in the buffer.
                    int resourceCount = -1;
                    // The buffer holds 20 entries times the marshalled struct size.
                    int size = Marshal.SizeOf(typeof(swNetResource)) * MAX_NETWORK_RESOURCES_PER_REQUEST;
                    IntPtr buffer = Marshal.AllocHGlobal(size);

                    // Keeps calling WNetEnumResource while it succeeds: 259 means every entry was
                    // read, and any other code is an error that wrote no entries. Each pass reads
                    // only the resourceCount entries that call wrote into the buffer.
                    while (result.ToInt32() != 259)
                    {
                        result = WNetEnumResource(
                            enumHandle,
                            ref resourceCount,
                            buffer,
                            ref size);
                        if (result.ToInt32() != 0)
                        {
                            break;
                        }
                        IntPtr ptr = buffer;
                        for (int i = 0; i < resourceCount; i++)
                        {
                            // Copies the entry out of the unmanaged buffer into a managed
                            // swNetResource.
                            swNetResource shareresource = (swNetResource)Marshal.PtrToStructure(ptr, typeof(swNetResource));

                            if (shareresource.dwDisplayType == (uint)RESOURCE_DISPLAYTYPE.RESOURCEDISPLAYTYPE_SERVER)
                            {
                                TreeNode newNode = new TreeNode();
                                // Shows \\server as server, while the Tag keeps the full name that
                                // the double-click handler and scanNetworkShares use.
                                newNode.Text = shareresource.lpRemoteName.TrimStart('\\');
                                newNode.Tag = shareresource.lpRemoteName;
                                newNode.ImageIndex = 12;
                                newNode.SelectedImageIndex = 12;
                                tvFavourites.Nodes[3].Nodes.Add(newNode);
                            }

                            // Tests the container bit of dwUsage. The recursive call opens an
                            // enumeration below this entry.
                            if ((uint)RESOURCE_USAGE.RESOURCEUSAGE_CONTAINER == ((uint)RESOURCE_USAGE.RESOURCEUSAGE_CONTAINER & shareresource.dwUsage))
                            {
                                scanNetwork(shareresource);
                            }

                            // Entries lie back to back, so the pointer advances by one marshalled
                            // struct each time.
                            ptr += Marshal.SizeOf(shareresource);
                        }
                        // WNetEnumResource may change size, so it is reset to the full buffer size
                        // before the next pass.
                        size = Marshal.SizeOf(typeof(swNetResource)) * MAX_NETWORK_RESOURCES_PER_REQUEST;
                    }
                    // The buffer is freed and the handle closed only after the loop has ended.
                    Marshal.FreeHGlobal(buffer);
                    WNetCloseEnum(enumHandle);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Updating Network Directory");
                return false;
            }
        }

        /// <summary>
        /// Lists the disk resources directly below pResource, normally the shares of one server, in
        /// the list view. When pSelectedNode is given, it also rebuilds that node's children to
        /// match. Every entry is tagged as a directory with its full remote name, so
        /// double-clicking it opens it.
        /// </summary>
        private void scanNetworkShares(swNetResource pResource, TreeNode pSelectedNode)
        {
            try
            {
                lsFiles.Items.Clear();
                txtSelectedFileNames.Clear();

                if (pSelectedNode != null)
                {
                    pSelectedNode.Nodes.Clear();
                }

                IntPtr enumHandle;
                // Unlike scanNetwork, this asks for RESOURCEUSAGE_ATTACHED rather than containers.
                IntPtr result = WNetOpenEnum(
                        (uint)RESOURCE_SCOPE.RESOURCE_GLOBALNET,
                        (uint)RESOURCE_TYPE.RESOURCETYPE_DISK,
                        (uint)RESOURCE_USAGE.RESOURCEUSAGE_ATTACHED,
                        pResource,
                        out enumHandle);

                if (result.ToInt32() == 0)
                {
                    int resourceCount = -1;
                    int size = Marshal.SizeOf(typeof(swNetResource)) * MAX_NETWORK_RESOURCES_PER_REQUEST;
                    IntPtr buffer = Marshal.AllocHGlobal(size);

                    while (result.ToInt32() != 259)
                    {
                        result = WNetEnumResource(
                            enumHandle,
                            ref resourceCount,
                            buffer,
                            ref size);
                        if (result.ToInt32() != 0)
                        {
                            break;
                        }
                        IntPtr ptr = buffer;
                        for (int i = 0; i < resourceCount; i++)
                        {
                            swNetResource shareresource = (swNetResource)Marshal.PtrToStructure(ptr, typeof(swNetResource));

                            // Strips the parent's remote name and leading backslashes to get a
                            // short label: parent \\srv and entry \\srv\docs give \docs and then
                            // docs. Both callers pass a resource with lpRemoteName set.
                            string path = shareresource.lpRemoteName.Replace(pResource.lpRemoteName, "").TrimStart('\\');

                            ListViewItem item = new ListViewItem();
                            item.Text = path;
                            // Shares get the folder icon. Other entries get the icon for their
                            // name's extension through displayIcon.
                            if (shareresource.dwDisplayType == (uint)RESOURCE_DISPLAYTYPE.RESOURCEDISPLAYTYPE_SHARE)
                            {
                                item.ImageIndex = displayIcon(item.Text, true);
                            }
                            else
                            {
                                item.ImageIndex = displayIcon(item.Text, false);
                            }

                            swOpenFileDirectory sfd = new swOpenFileDirectory();
                            sfd.mDirectory = true;
                            sfd.mPath = shareresource.lpRemoteName;
                            item.Tag = sfd;
                            lsFiles.Items.Add(item);

                            if (pSelectedNode != null)
                            {
                                TreeNode newNode = new TreeNode();
                                newNode.Text = path;
                                // Child nodes use favIconList image 1, the one added for
                                // Libraries.
                                newNode.ImageIndex = 1;
                                newNode.SelectedImageIndex = 1;
                                newNode.Tag = shareresource.lpRemoteName;
                                pSelectedNode.Nodes.Add(newNode);
                            }

                            ptr += Marshal.SizeOf(shareresource);
                        }
                        size = Marshal.SizeOf(typeof(swNetResource)) * MAX_NETWORK_RESOURCES_PER_REQUEST;
                    }
                    Marshal.FreeHGlobal(buffer);
                    WNetCloseEnum(enumHandle);
                }

                if (pSelectedNode != null)
                {
                    // Expands the server node so its new shares are visible.
                    pSelectedNode.ExpandAll();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Updating Network Shares");
            }
        }

        #endregion

        #endregion

    }
}
