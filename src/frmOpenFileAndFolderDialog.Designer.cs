namespace Enhanced_Copy
{
    partial class frmOpenFileAndFolderDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Favourites");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Libraries");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Computer");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Network");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOpenFileAndFolderDialog));
            this.fileIconList = new System.Windows.Forms.ImageList(this.components);
            this.txtCurrentDirectory = new System.Windows.Forms.TextBox();
            this.favIconList = new System.Windows.Forms.ImageList(this.components);
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnNewFolder = new System.Windows.Forms.Button();
            this.plBack = new System.Windows.Forms.Panel();
            this.tvFavourites = new System.Windows.Forms.TreeView();
            this.lsFiles = new System.Windows.Forms.ListView();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.cmbFilter = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSelectedFileNames = new System.Windows.Forms.TextBox();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnForward = new System.Windows.Forms.Button();
            this.plBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileIconList
            // 
            this.fileIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.fileIconList.ImageSize = new System.Drawing.Size(32, 32);
            this.fileIconList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // txtCurrentDirectory
            // 
            this.txtCurrentDirectory.Location = new System.Drawing.Point(164, 7);
            this.txtCurrentDirectory.Name = "txtCurrentDirectory";
            this.txtCurrentDirectory.Size = new System.Drawing.Size(416, 20);
            this.txtCurrentDirectory.TabIndex = 8;
            // 
            // favIconList
            // 
            this.favIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.favIconList.ImageSize = new System.Drawing.Size(16, 16);
            this.favIconList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Image = global::Enhanced_Copy.Properties.Resources.refresh_up_22;
            this.btnRefresh.Location = new System.Drawing.Point(583, 5);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(23, 23);
            this.btnRefresh.TabIndex = 9;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnNewFolder
            // 
            this.btnNewFolder.BackColor = System.Drawing.Color.Transparent;
            this.btnNewFolder.FlatAppearance.BorderSize = 0;
            this.btnNewFolder.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnNewFolder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnNewFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewFolder.Image = global::Enhanced_Copy.Properties.Resources.NewFolder_22;
            this.btnNewFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNewFolder.Location = new System.Drawing.Point(69, 4);
            this.btnNewFolder.Name = "btnNewFolder";
            this.btnNewFolder.Size = new System.Drawing.Size(91, 25);
            this.btnNewFolder.TabIndex = 15;
            this.btnNewFolder.Text = "New Folder";
            this.btnNewFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNewFolder.UseVisualStyleBackColor = false;
            this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
            // 
            // plBack
            // 
            this.plBack.BackColor = System.Drawing.SystemColors.Control;
            this.plBack.Controls.Add(this.tvFavourites);
            this.plBack.Controls.Add(this.lsFiles);
            this.plBack.Controls.Add(this.btnClose);
            this.plBack.Controls.Add(this.btnOpen);
            this.plBack.Controls.Add(this.cmbFilter);
            this.plBack.Controls.Add(this.label1);
            this.plBack.Controls.Add(this.txtSelectedFileNames);
            this.plBack.Location = new System.Drawing.Point(0, 34);
            this.plBack.Name = "plBack";
            this.plBack.Size = new System.Drawing.Size(611, 284);
            this.plBack.TabIndex = 16;
            // 
            // tvFavourites
            // 
            this.tvFavourites.HideSelection = false;
            this.tvFavourites.ImageIndex = 0;
            this.tvFavourites.ImageList = this.favIconList;
            this.tvFavourites.ItemHeight = 25;
            this.tvFavourites.Location = new System.Drawing.Point(0, 0);
            this.tvFavourites.Name = "tvFavourites";
            treeNode1.Name = "rtFavourites";
            treeNode1.Text = "Favourites";
            treeNode2.Name = "rtLibraries";
            treeNode2.Text = "Libraries";
            treeNode3.Name = "rtComputer";
            treeNode3.Text = "Computer";
            treeNode4.Name = "rtNetwork";
            treeNode4.Text = "Network";
            this.tvFavourites.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4});
            this.tvFavourites.SelectedImageIndex = 0;
            this.tvFavourites.ShowLines = false;
            this.tvFavourites.ShowRootLines = false;
            this.tvFavourites.Size = new System.Drawing.Size(167, 218);
            this.tvFavourites.TabIndex = 19;
            // 
            // lsFiles
            // 
            this.lsFiles.HideSelection = false;
            this.lsFiles.LargeImageList = this.fileIconList;
            this.lsFiles.Location = new System.Drawing.Point(168, 0);
            this.lsFiles.Name = "lsFiles";
            this.lsFiles.Size = new System.Drawing.Size(443, 218);
            this.lsFiles.TabIndex = 18;
            this.lsFiles.UseCompatibleStateImageBehavior = false;
            this.lsFiles.SelectedIndexChanged += new System.EventHandler(this.lsFiles_SelectedIndexChanged);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(528, 251);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(77, 25);
            this.btnClose.TabIndex = 17;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(446, 251);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(77, 25);
            this.btnOpen.TabIndex = 16;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // cmbFilter
            // 
            this.cmbFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilter.FormattingEnabled = true;
            this.cmbFilter.Location = new System.Drawing.Point(439, 224);
            this.cmbFilter.Name = "cmbFilter";
            this.cmbFilter.Size = new System.Drawing.Size(166, 21);
            this.cmbFilter.TabIndex = 15;
            this.cmbFilter.SelectedIndexChanged += new System.EventHandler(this.cmbFilter_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(121, 228);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "File name:";
            // 
            // txtSelectedFileNames
            // 
            this.txtSelectedFileNames.Location = new System.Drawing.Point(180, 225);
            this.txtSelectedFileNames.Name = "txtSelectedFileNames";
            this.txtSelectedFileNames.Size = new System.Drawing.Size(251, 20);
            this.txtSelectedFileNames.TabIndex = 13;
            // 
            // btnBack
            // 
            this.btnBack.Enabled = false;
            this.btnBack.FlatAppearance.BorderSize = 0;
            this.btnBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.Image = ((System.Drawing.Image)(resources.GetObject("btnBack.Image")));
            this.btnBack.Location = new System.Drawing.Point(3, 1);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(32, 30);
            this.btnBack.TabIndex = 20;
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnForward
            // 
            this.btnForward.Enabled = false;
            this.btnForward.FlatAppearance.BorderSize = 0;
            this.btnForward.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnForward.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnForward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnForward.Image = global::Enhanced_Copy.Properties.Resources.arrow_blue_right_25;
            this.btnForward.Location = new System.Drawing.Point(34, 1);
            this.btnForward.Name = "btnForward";
            this.btnForward.Size = new System.Drawing.Size(32, 30);
            this.btnForward.TabIndex = 21;
            this.btnForward.UseVisualStyleBackColor = true;
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // frmOpenFileAndFolderDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(611, 316);
            this.Controls.Add(this.btnForward);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNewFolder);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.txtCurrentDirectory);
            this.Controls.Add(this.plBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOpenFileAndFolderDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Open File or Folder";
            this.plBack.ResumeLayout(false);
            this.plBack.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList fileIconList;
        private System.Windows.Forms.TextBox txtCurrentDirectory;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ImageList favIconList;
        private System.Windows.Forms.Button btnNewFolder;
        private System.Windows.Forms.Panel plBack;
        private System.Windows.Forms.TreeView tvFavourites;
        private System.Windows.Forms.ListView lsFiles;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.ComboBox cmbFilter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSelectedFileNames;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnForward;
    }
}
