/*
 * Dialog that unlocks a volume through an embedded Unlock panel and a read-only check box that
 * starts from the volume file's read-only state. The panel is initialised on Load and released on
 * FormClosing only if Load ran. OK starts unlocking and disables the controls until the panel
 * raises unlockFinished. The dialog ends with OK whenever the volume is unlocked at closing, and
 * with Cancel otherwise.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
	public class UnlockDialog : Form
	{
		/// <summary>
		/// Pairs done with init, so done is never called without init and never called twice.
		/// </summary>
		private bool initCalled = false;
		private Volume _volume;
		
		public Slot usedSlot { get { return unlockPanel.usedSlot; } }
		public bool readOnly { get { return chckReadonly.Checked; } set { chckReadonly.Checked = value; } }

		public UnlockDialog(Volume volume, String info)
		{
			_volume = volume;
			InitializeComponent();
			DialogResult = DialogResult.Cancel;
			infoLabel.Text = info;
			readOnly = volume.fileIsReadOnly;
		}
		
		private void UnlockDialog_Load(object sender, EventArgs e)
		{
			unlockPanel.init(_volume);
			initCalled = true;
		}
		
		private void UnlockDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (initCalled) {
				unlockPanel.done();
				initCalled = false;
			}
			
			if (_volume.unlocked) {
				DialogResult = DialogResult.OK;
			}
		}
		
		private void okButton_Click(object sender, EventArgs e)
		{
			// Once unlocking starts, cancelling, closing and restarting are all disabled until
			// unlockFinished restores them on failure.
			if (unlockPanel.startUnlocking()) {
				cancelButton.Enabled = false;
				ControlBox = false;
				okButton.Enabled = false;
			}
		}
		
		private void enableOkIfValid() {
			okButton.Enabled = unlockPanel.isValid();
			// Moves focus off the cancel button once OK becomes usable, so Enter then presses OK
			// instead of Cancel.
			if (okButton.Enabled && cancelButton.Focused) {
				okButton.Focus();
			}
		}
		
		private void unlockPanel_unlockFinished(object sender, EventArgs e)
		{
			// On success the dialog closes itself with OK. On failure the controls disabled in
			// okButton_Click are restored.
			if (_volume.unlocked) {
				DialogResult = DialogResult.OK;
				Close();
			} else {
				cancelButton.Enabled = true;
				ControlBox = true;
				enableOkIfValid();
			}
		}

		private void unlockPanel_validationChanged(object sender, EventArgs e)
		{
			enableOkIfValid();
		}

		#region designer default code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnlockDialog));
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.infoLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.unlockPanel = new cz.ralnoria.telvator.disk.gui.panels.Unlock();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chckReadonly = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// infoLabel
			// 
			resources.ApplyResources(this.infoLabel, "infoLabel");
			this.infoLabel.Name = "infoLabel";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.unlockPanel);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// unlockPanel
			// 
			resources.ApplyResources(this.unlockPanel, "unlockPanel");
			this.unlockPanel.Name = "unlockPanel";
			this.unlockPanel.validationChanged += new System.EventHandler(this.unlockPanel_validationChanged);
			this.unlockPanel.unlockFinished += new System.EventHandler(this.unlockPanel_unlockFinished);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chckReadonly);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// chckReadonly
			// 
			resources.ApplyResources(this.chckReadonly, "chckReadonly");
			this.chckReadonly.Name = "chckReadonly";
			this.chckReadonly.UseVisualStyleBackColor = true;
			// 
			// UnlockDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.infoLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UnlockDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.UnlockDialog_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UnlockDialog_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private cz.ralnoria.telvator.disk.gui.panels.Unlock unlockPanel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label infoLabel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chckReadonly;

		#endregion
	}
}
