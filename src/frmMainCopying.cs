using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Enhanced_Copy
{
    public partial class frmMainCopying : Form
    {
        #region Methods

        public frmMainCopying()
        {
            InitializeComponent();
        }

        /// <summary>
        /// After the licence check, fills the window with the destination and the files to copy.
        /// </summary>
        public bool load(String pDestination, List<String> pFiles)
        {
            if (!checkLicence())
            {
                return false;
            }
            txtDestination.Text = pDestination;
            addSources(pFiles);
            return true;
        }

        /// <summary>
        /// After the licence check, fills the window from a copy list: the destination on the
        /// first line, then one source path a line.
        /// </summary>
        public bool load(String pCopyListFile)
        {
            if (!checkLicence())
            {
                return false;
            }
            List<String> tLines;
            try
            {
                tLines = new List<String>(File.ReadAllLines(pCopyListFile));
                if (tLines.Count == 0)
                {
                    throw new Exception("The Copy List is Empty.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
                return false;
            }
            txtDestination.Text = tLines[0];
            addSources(tLines.GetRange(1, tLines.Count - 1));
            return true;
        }

        /// <summary>
        /// A valid serial key or a running trial lets the window open. Otherwise a serial key is
        /// asked for, and only one that is valid is stored.
        /// </summary>
        private bool checkLicence()
        {
            if (swSerialKeyRegister.hasValidSerialKey())
            {
                return true;
            }
            if (swSerialKeyRegister.hasTrialPeriod())
            {
                double tDaysLeft = (double)(swSerialKeyRegister.getTrialTimeLimit() - swSerialKeyRegister.getTrialPeriod()) / TimeSpan.TicksPerDay;
                lblStatus.Text = "Trial: " + Math.Ceiling(tDaysLeft) + " days left.";
                return true;
            }
            frmInputBox tInput = new frmInputBox("Serial Key:", "Enter Serial Key", "");
            if (tInput.ShowDialog() == DialogResult.OK && swSerialKeyRegister.isValidSerialKey(tInput.Input.Trim()))
            {
                swSerialKeyRegister.setSerialKey(tInput.Input.Trim());
                return true;
            }
            MessageBox.Show("Invalid Serial Key.", "Error");
            return false;
        }

        /// <summary>
        /// Adds each path that is not blank and not yet listed.
        /// </summary>
        private void addSources(IEnumerable<String> pFiles)
        {
            foreach (String tFile in pFiles)
            {
                if (tFile.Trim() != "" && !lsSources.Items.Contains(tFile))
                {
                    lsSources.Items.Add(tFile);
                }
            }
        }

        /// <summary>
        /// Walks every source, folders with their whole tree, naming each entry in the scanning
        /// dialog. pItems gets each source with the path it is copied to, a folder before what
        /// it holds.
        /// </summary>
        private void scanSources(String pDestination, List<String> pSources, List<KeyValuePair<String, String>> pItems)
        {
            try
            {
                foreach (String tSource in pSources)
                {
                    scanEntry(tSource, Path.Combine(pDestination, Path.GetFileName(tSource.TrimEnd('\\', '/'))), pItems);
                }
                frmScanningDirectories.OnCompleteScanning(this, true);
            }
            catch (ThreadAbortException)
            {
                // Cancelled: the scanning dialog is closed already.
            }
            catch (Exception)
            {
                frmScanningDirectories.OnCompleteScanning(this, false);
            }
        }

        private void scanEntry(String pSource, String pTarget, List<KeyValuePair<String, String>> pItems)
        {
            frmScanningDirectories.OnUpdateLastScan(this, pSource);
            pItems.Add(new KeyValuePair<String, String>(pSource, pTarget));
            if (Directory.Exists(pSource))
            {
                foreach (String tEntry in Directory.GetFileSystemEntries(pSource))
                {
                    scanEntry(tEntry, Path.Combine(pTarget, Path.GetFileName(tEntry)), pItems);
                }
            }
        }

        /// <summary>
        /// Creates each folder and copies each file over what is there. A failure is counted and
        /// the copy goes on.
        /// </summary>
        private void copyItems(List<KeyValuePair<String, String>> pItems)
        {
            int tCopied = 0;
            int tFailed = 0;
            for (int i = 0; i < pItems.Count; i++)
            {
                try
                {
                    if (Directory.Exists(pItems[i].Key))
                    {
                        Directory.CreateDirectory(pItems[i].Value);
                    }
                    else
                    {
                        File.Copy(pItems[i].Key, pItems[i].Value, true);
                        tCopied++;
                    }
                }
                catch (Exception)
                {
                    tFailed++;
                }
                showProgress(i + 1, pItems.Count, "Copying " + pItems[i].Key, false);
            }
            showProgress(pItems.Count, pItems.Count, "Copied " + tCopied + " files, " + tFailed + " failed.", true);
        }

        /// <summary>
        /// Shows the copy's progress on the window's thread; at the end the buttons come back.
        /// </summary>
        private void showProgress(int pDone, int pTotal, String pStatus, bool pFinished)
        {
            try
            {
                Invoke((MethodInvoker)delegate
                {
                    pbCopy.Maximum = pTotal;
                    pbCopy.Value = pDone;
                    lblStatus.Text = pStatus;
                    if (pFinished)
                    {
                        setButtonsEnabled(true);
                    }
                });
            }
            catch (InvalidOperationException)
            {
                // The window was closed while copying.
            }
        }

        private void setButtonsEnabled(bool pEnabled)
        {
            btnBrowse.Enabled = pEnabled;
            btnAdd.Enabled = pEnabled;
            btnRemove.Enabled = pEnabled;
            btnSaveList.Enabled = pEnabled;
            btnCopy.Enabled = pEnabled;
        }

        private void swCurrentVersion_LatestCallback(swLatestVersion pLatest)
        {
            if (pLatest.mIsCurrent)
            {
                showUpdate("");
            }
            else
            {
                showUpdate("Version " + pLatest.mVersion + " is available: " + pLatest.mUpdateURL);
            }
        }

        private void swCurrentVersion_ErrorCallback(String pMessage)
        {
            showUpdate("Update check failed: " + pMessage);
        }

        /// <summary>
        /// The answer comes on a pool thread: the window stops listening and shows it on its own
        /// thread.
        /// </summary>
        private void showUpdate(String pText)
        {
            swCurrentVersion.LatestCallback -= swCurrentVersion_LatestCallback;
            swCurrentVersion.ErrorCallback -= swCurrentVersion_ErrorCallback;
            try
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    lblUpdate.Text = pText;
                });
            }
            catch (InvalidOperationException)
            {
                // The window was closed before the answer came.
            }
        }

        #region Control Events

        /// <summary>
        /// Once the window is up, the update server is asked in the background.
        /// </summary>
        private void frmMainCopying_Load(object sender, EventArgs e)
        {
            String tAddress = ConfigurationManager.AppSettings["UpdateAddress"];
            if (tAddress != null)
            {
                swCurrentVersion.setWebAddress(tAddress);
            }
            swCurrentVersion.LatestCallback += swCurrentVersion_LatestCallback;
            swCurrentVersion.ErrorCallback += swCurrentVersion_ErrorCallback;
            swCurrentVersion.getLatestVersionAync(Application.ProductVersion);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
                {
                    tDialog.SelectionMode = swFileAndFolderDialogMode.Folders;
                    tDialog.MultiSelect = false;
                    if (Directory.Exists(txtDestination.Text))
                    {
                        tDialog.CurrentDirectory = txtDestination.Text;
                    }
                    if (tDialog.ShowDialog(this) == DialogResult.OK && tDialog.FileNames.Length != 0)
                    {
                        txtDestination.Text = tDialog.FileNames[0];
                    }
                }
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to choose the destination.", "btnBrowse_Click", ex), "Error");
                fce.ShowDialog();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                using (frmOpenFileAndFolderDialog tDialog = new frmOpenFileAndFolderDialog())
                {
                    tDialog.SelectionMode = swFileAndFolderDialogMode.FilesAndFolders;
                    tDialog.MultiSelect = true;
                    if (tDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        addSources(tDialog.FileNames);
                    }
                }
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to add files.", "btnAdd_Click", ex), "Error");
                fce.ShowDialog();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            while (lsSources.SelectedItems.Count != 0)
            {
                lsSources.Items.Remove(lsSources.SelectedItems[0]);
            }
        }

        private void btnSaveList_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog tSave = new SaveFileDialog())
                {
                    tSave.Filter = "Copy List (*.xcpl)|*.xcpl";
                    if (tSave.ShowDialog(this) == DialogResult.OK)
                    {
                        List<String> tLines = new List<String>();
                        tLines.Add(txtDestination.Text);
                        foreach (String tSource in lsSources.Items)
                        {
                            tLines.Add(tSource);
                        }
                        File.WriteAllLines(tSave.FileName, tLines);
                    }
                }
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to save the Copy List.", "btnSaveList_Click", ex), "Error");
                fce.ShowDialog();
            }
        }

        /// <summary>
        /// Scans the sources behind the scanning dialog, then copies on a background thread.
        /// Cancel in the dialog stops the scan and nothing is copied.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                String tDestination = txtDestination.Text;
                if (tDestination.Trim() == "" || !Directory.Exists(tDestination))
                {
                    MessageBox.Show("Missing Destination Path.", "Error");
                    return;
                }
                if (lsSources.Items.Count == 0)
                {
                    MessageBox.Show("No Files to Copy.", "Error");
                    return;
                }
                List<String> tSources = new List<String>();
                foreach (String tSource in lsSources.Items)
                {
                    tSources.Add(tSource);
                }
                List<KeyValuePair<String, String>> tItems = new List<KeyValuePair<String, String>>();

                frmScanningDirectories tScanning = new frmScanningDirectories();
                // The dialog's handle is made before the scan starts, so every call from the scan
                // reaches it through Invoke and none is lost before it is shown.
                IntPtr tHandle = tScanning.Handle;
                Thread tScan = new Thread(delegate() { scanSources(tDestination, tSources, tItems); });
                tScan.IsBackground = true;
                tScan.Start();
                if (tScanning.ShowDialog() != DialogResult.OK)
                {
                    tScan.Abort();
                    tScanning.Dispose();
                    lblStatus.Text = "Nothing was copied.";
                    return;
                }
                tScanning.Dispose();

                setButtonsEnabled(false);
                Thread tCopy = new Thread(delegate() { copyItems(tItems); });
                tCopy.IsBackground = true;
                tCopy.Start();
            }
            catch (Exception ex)
            {
                frmCustomException fce = new frmCustomException(new swCustomException("The Program encountered an error while trying to copy.", "btnCopy_Click", ex), "Error");
                fce.ShowDialog();
            }
        }

        #endregion

        #endregion
    }
}
