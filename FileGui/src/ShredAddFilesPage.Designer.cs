namespace cz.ralnoria.telvator.file {
	partial class ShredAddFilesPage
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShredAddFilesPage));
			this.bAdd = new System.Windows.Forms.Button();
			this.bRemove = new System.Windows.Forms.Button();
			this.bAddFolder = new System.Windows.Forms.Button();
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.summaryLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// wizardBanner1
			// 
			resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
			// 
			// bAdd
			// 
			resources.ApplyResources(this.bAdd, "bAdd");
			this.bAdd.Name = "bAdd";
			this.bAdd.UseVisualStyleBackColor = true;
			// 
			// bRemove
			// 
			resources.ApplyResources(this.bRemove, "bRemove");
			this.bRemove.Name = "bRemove";
			this.bRemove.UseVisualStyleBackColor = true;
			// 
			// bAddFolder
			// 
			resources.ApplyResources(this.bAddFolder, "bAddFolder");
			this.bAddFolder.Name = "bAddFolder";
			this.bAddFolder.UseVisualStyleBackColor = true;
			// 
			// lstFiles
			// 
			this.lstFiles.AllowDrop = true;
			this.lstFiles.FormattingEnabled = true;
			resources.ApplyResources(this.lstFiles, "lstFiles");
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			// 
			// summaryLabel
			// 
			this.summaryLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.summaryLabel, "summaryLabel");
			this.summaryLabel.Name = "summaryLabel";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.BtnAdd = this.bAdd;
			this.BtnAddFolder = this.bAddFolder;
			this.BtnRemove = this.bRemove;
			this.Controls.Add(this.summaryLabel);
			this.Controls.Add(this.bAdd);
			this.Controls.Add(this.bRemove);
			this.Controls.Add(this.bAddFolder);
			this.Controls.Add(this.lstFiles);
			this.ListOfItems = this.lstFiles;
			this.Name = "ShredAddFilesPage";
			this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.ShredAddFilesPage_wizardNext);
			this.wizardBack += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.ShredAddFilesPage_wizardBack);
			this.setActive += new System.ComponentModel.CancelEventHandler(this.ShredAddFilesPage_setActive);
			this.Controls.SetChildIndex(this.wizardBanner1, 0);
			this.Controls.SetChildIndex(this.lstFiles, 0);
			this.Controls.SetChildIndex(this.bAddFolder, 0);
			this.Controls.SetChildIndex(this.bRemove, 0);
			this.Controls.SetChildIndex(this.bAdd, 0);
			this.Controls.SetChildIndex(this.summaryLabel, 0);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label summaryLabel;
		private System.Windows.Forms.ListBox lstFiles;
		private System.Windows.Forms.Button bAddFolder;
		private System.Windows.Forms.Button bRemove;
		private System.Windows.Forms.Button bAdd;
	}
}
