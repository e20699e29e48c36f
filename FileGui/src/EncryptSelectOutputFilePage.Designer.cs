namespace cz.ralnoria.telvator.file {
	partial class EncryptSelectOutputFilePage {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptSelectOutputFilePage));
			this.outFileName = new cz.ralnoria.telvator.utils.gui.SaveFileTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbAlg = new System.Windows.Forms.ComboBox();
			this.lblCompat = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// wizardBanner1
			// 
			resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
			// 
			// outFileName
			// 
			resources.ApplyResources(this.outFileName, "outFileName");
			this.outFileName.FileOperation = "Save";
			this.outFileName.Name = "outFileName";
			this.outFileName.ReadOnly = true;
			this.outFileName.SupportMultiDottedExtensions = true;
			this.outFileName.TextChanged += new System.EventHandler(this.outFileName_TextChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cmbAlg
			// 
			this.cmbAlg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAlg.FormattingEnabled = true;
			resources.ApplyResources(this.cmbAlg, "cmbAlg");
			this.cmbAlg.Name = "cmbAlg";
			this.cmbAlg.SelectedIndexChanged += new System.EventHandler(this.cmbAlg_SelectedIndexChanged);
			// 
			// lblCompat
			// 
			resources.ApplyResources(this.lblCompat, "lblCompat");
			this.lblCompat.Name = "lblCompat";
			// 
			// EncryptSelectOutputFilePage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.outFileName);
			this.Controls.Add(this.cmbAlg);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblCompat);
			this.Name = "EncryptSelectOutputFilePage";
			this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.EncryptSelectOutputFilePage_wizardNext);
			this.setActive += new System.ComponentModel.CancelEventHandler(this.EncryptSelectOutputFile_setActive);
			this.Controls.SetChildIndex(this.lblCompat, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.cmbAlg, 0);
			this.Controls.SetChildIndex(this.outFileName, 0);
			this.Controls.SetChildIndex(this.wizardBanner1, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private cz.ralnoria.telvator.utils.gui.SaveFileTextBox outFileName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbAlg;
		private System.Windows.Forms.Label lblCompat;
	}
}
