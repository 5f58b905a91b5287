#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Enhanced_Copy {
	/// <summary>
	///     This class is used to create a frmScanningDirectories form.
	/// </summary>
	public class frmScanningDirectories : Form {
		#region Event Handlers

		/// <summary>
		///     This is the event handler that will handle the UpdateLastScan event.
		/// </summary>
		public static event ScanningEventHandler UpdateLastScan;

		/// <summary>
		///     This is a method that the thread will call when the program needs to notify the form of an update.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="eFile">The last file scanned.</param>
		public static void OnUpdateLastScan(object sender, string eFile) {
			// The events are static, so one call from the scan reaches every form built by the
			// constructor and not yet disposed. With no subscriber the call does nothing.
			if (UpdateLastScan != null) {
				UpdateLastScan(sender, eFile);
			}
		}

		/// <summary>
		///     This method/event is the UpdateLastScan event handler for this form.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="eFile">The last file that was scanned.</param>
		void frmScanningDirectories_UpdateLastScan(object sender, string eFile) {
			try {
				// if called from another thread
				if (lblLastFile.InvokeRequired) {
					// Invoke blocks the scanning thread until the UI thread has run this same
					// method again. On that second pass InvokeRequired is false, so the label is
					// set.
					lblLastFile.Invoke(new UpdateLastScanText(frmScanningDirectories_UpdateLastScan), sender, eFile);
				} else {
					//if the name of the file to update the display we should update it
					lblLastFile.Text = swAutoFitString.FitString(eFile, 10, 70);
				}
			} catch (System.Threading.ThreadAbortException) {
				// The runtime rethrows ThreadAbortException when this catch ends. Recording a
				// finished, cancelled state first makes a later ShowDialog return Cancel without
				// showing the form.
				mFinished = true;
				mLastResult = DialogResult.Cancel;
				DialogResult = DialogResult.Cancel;
			} catch (swCustomException ex) {
				frmCustomException Error = new frmCustomException(ex, "Error");
				Error.ShowDialog();
			} catch (Exception ex) {
				frmCustomException Error =
					new frmCustomException(
						new swCustomException("The Program encountered an error while trying to update the display.",
							"frmScanningDirectories_UpdateLastScan", ex),
						"Error");
				Error.ShowDialog();
			}
		}

		/// <summary>
		///     This is the event handler that will handle the CompletedScanning event.
		/// </summary>
		public static event ScanningCompleteEventHandler CompletedScanning;

		/// <summary>
		///     This is a method that the thread will call when it complets its task.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="eState">Hot the thread completed its task (true: completed; false: cancled).</param>
		public static void OnCompleteScanning(object sender, bool eState) {
			if (CompletedScanning != null) {
				CompletedScanning(sender, eState);
			}
		}

		/// <summary>
		///     This method/event is the CompletedScanning event handler for this form.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="eState">Hot the thread completed its task (true: completed; false: cancled).</param>
		void frmScanningDirectories_CompletedScanning(object sender, bool eState) {
			try {
				// if called from another thread
				if (InvokeRequired) {
					//update the user and then hide the form
					Invoke(new CompletedScanningText(frmScanningDirectories_CompletedScanning), sender, eState);
				} else {
					// stop the progress bar.
					mFinished = true;
					// The busy timer is stopped so the dots freeze once the scan reports
					// completion. mFinished is set first, so a ShowDialog that comes later returns
					// mLastResult.
					tsBusy.Stop();

					if (eState) {
						mLastResult = DialogResult.OK;
						// Setting DialogResult on a form shown modally closes it, and
						// base.ShowDialog returns this same value.
						DialogResult = DialogResult.OK;
					} else {
						mLastResult = DialogResult.Cancel;
						DialogResult = DialogResult.Cancel;
					}
				}
			} catch (System.Threading.ThreadAbortException) {
				mFinished = true;
				mLastResult = DialogResult.Cancel;
				DialogResult = DialogResult.Cancel;
			} catch (Exception ex) {
				// Cancel is recorded before the error dialog blocks, so the stored result never
				// reads OK after a failure.
				mLastResult = DialogResult.Cancel;
				frmCustomException Error = new frmCustomException(
					new swCustomException("The Program encountered an error while trying to update the display.",
						"frmScanningDirectories_CompletedScanning", ex), "Error");
				Error.ShowDialog();
				DialogResult = DialogResult.Cancel;
			}
		}

		#endregion

		#region Construction

		/// <summary>
		///     This is a constructor for this class.
		/// </summary>
		public frmScanningDirectories() {
			// The timer starts here rather than in ShowDialog, so the dots animate from
			// construction onward.
			try {
				//initialize this form
				InitializeComponent();

				//set the event handler for updating the last directory scanned
				UpdateLastScan += frmScanningDirectories_UpdateLastScan;

				//atach the event handler for completing the scanning
				CompletedScanning += frmScanningDirectories_CompletedScanning;

				//start the progress bar
				tsBusy.Start();
			} catch (System.Threading.ThreadAbortException) {
				mFinished = true;
				mLastResult = DialogResult.Cancel;
				DialogResult = DialogResult.Cancel;
			} catch (swCustomException ex) {
				frmCustomException Error = new frmCustomException(ex, "Error");
				Error.ShowDialog();
			} catch (Exception ex) {
				frmCustomException Error =
					new frmCustomException(
						new swCustomException(
							"The Program encountered an error while trying to initialize the Scanning Directories form.",
							"frmScanningDirectories", ex), "Error");
				Error.ShowDialog();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		///     This method shows this form as a modal dialog with standard dialog styling
		///     and behavior.
		/// </summary>
		/// <returns>A System.Windows.Forms.DialogResult representing the result.</returns>
		public new DialogResult ShowDialog() {
			// The scan may finish or be cancelled before the caller shows the form. Nothing would
			// then close a modal window, so the stored result is returned instead. mLastResult
			// starts as Cancel.
			if (mFinished) {
				return mLastResult;
			}
			return base.ShowDialog();
		}

		#endregion

		#region Event Methods

		/// <summary>
		///     This is the event for when the user wants to cancel the thread.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Any event arguments.</param>
		void btnCancel_Click(object sender, EventArgs e) {
			// The designer gives this button DialogResult.Cancel, which closes the modal form.
			// This handler only records the state so a later ShowDialog returns Cancel at once.
			mFinished = true;
			mLastResult = DialogResult.Cancel;
		}

		/// <summary>
		///     This event is raised every time the timer ticks to create o progress bar animation.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Any event arguments.</param>
		void tsBusy_Tick(object sender, EventArgs e) {
			try {
				//handle progress tick
				if (MAX_ELIPSE <= mElipseCount) {
					mElipseCount = 0;
				} else {
					mElipseCount++;
				}

				//add the correct number of elipses
				string message = "";
				for (int i = 0; i < mElipseCount; i++) {
					message += ".";
				}

				//finilize the message and set the text
				lblBusy.Text = message;
			} catch (System.Threading.ThreadAbortException) {
				mFinished = true;
				mLastResult = DialogResult.Cancel;
				DialogResult = DialogResult.Cancel;
			} catch (swCustomException ex) {
				frmCustomException Error = new frmCustomException(ex, "Error");
				Error.ShowDialog();
			} catch (Exception ex) {
				frmCustomException Error =
					new frmCustomException(
						new swCustomException("The Program encountered an error while trying to update the display.",
							"tsBusy_Tick", ex), "Error");
				Error.ShowDialog();
			}
		}

		#endregion

		#region Member Variables

		/// <summary>
		///     This int is the maximum size the elipse will grow to.
		/// </summary>
		private int MAX_ELIPSE = 5;

		/// <summary>
		///     This int is how big the elipse is currently.
		/// </summary>
		private int mElipseCount;

		/// <summary>
		///     This is a bool that will be set to true when the thread has finished.
		/// </summary>
		private bool mFinished;

		/// <summary>
		///     This is the last result of the user clicking on this form.
		/// </summary>
		private DialogResult mLastResult = DialogResult.Cancel;

		#endregion

		#region Delegates

		/// <summary>
		///     This delegate is used to marshal the CompletedScanning event onto the form's thread.
		/// </summary>
		private delegate void CompletedScanningText(object sender, bool eState);

		/// <summary>
		///     This delegate is used to marshal the UpdateLastScan event onto the label's thread.
		/// </summary>
		private delegate void UpdateLastScanText(object sender, string eFile);

		#endregion

		#region Designer

		/// <summary>
		///     The container holding the components of this form.
		/// </summary>
		private IContainer components;

		private Label label1;
		private Label lblLastFile;
		private Label lblBusy;
		/// <summary>
		/// This is the Windows Forms timer, so Tick runs on the UI thread and tsBusy_Tick can set
		/// lblBusy without Invoke.
		/// </summary>
		private Timer tsBusy;
		private Button btnCancel;

		/// <summary>
		///     Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			// The timer was created inside components, so disposing components also disposes the
			// timer.
			if (disposing && components != null) {
				components.Dispose();
			}
			UpdateLastScan -= frmScanningDirectories_UpdateLastScan;
			CompletedScanning -= frmScanningDirectories_CompletedScanning;
			base.Dispose(disposing);
		}

		/// <summary>
		///     Builds the controls and layout of this form.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmScanningDirectories));
			label1 = new Label();
			lblLastFile = new Label();
			lblBusy = new Label();
			tsBusy = new Timer(components);
			btnCancel = new Button();
			SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.BackColor = Color.Transparent;
			label1.Location = new Point(3, 9);
			label1.Name = "label1";
			label1.Size = new Size(138, 13);
			label1.TabIndex = 0;
			label1.Text = "Scanning Directories && Files";
			// 
			// lblLastFile
			// 
			lblLastFile.AutoSize = true;
			lblLastFile.Location = new Point(4, 31);
			lblLastFile.Name = "lblLastFile";
			lblLastFile.Size = new Size(0, 13);
			lblLastFile.TabIndex = 1;
			// 
			// lblBusy
			// 
			lblBusy.AutoSize = true;
			lblBusy.BackColor = Color.Transparent;
			lblBusy.Location = new Point(137, 9);
			lblBusy.Name = "lblBusy";
			lblBusy.Size = new Size(16, 13);
			lblBusy.TabIndex = 2;
			lblBusy.Text = "...";
			// 
			// tsBusy
			// 
			tsBusy.Interval = 200;
			tsBusy.Tick += tsBusy_Tick;
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(142, 66);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(166, 23);
			btnCancel.TabIndex = 3;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += btnCancel_Click;
			// 
			// frmScanningDirectories
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(445, 93);
			ControlBox = false;
			Controls.Add(lblBusy);
			Controls.Add(btnCancel);
			Controls.Add(lblLastFile);
			Controls.Add(label1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmScanningDirectories";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Scanning Directories & Files...";
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
