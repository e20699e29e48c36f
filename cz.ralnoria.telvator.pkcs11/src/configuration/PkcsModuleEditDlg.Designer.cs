namespace cz.ralnoria.telvator.pkcs11.configuration
{
	partial class PkcsModuleEditDlg
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(PkcsModuleEditDlg));
			this.lblName = new System.Windows.Forms.Label ();
			this.txtName = new System.Windows.Forms.TextBox ();
			this.lblDriver = new System.Windows.Forms.Label ();
			this.cmbDriver = new System.Windows.Forms.ComboBox ();
			this.paramsPanel = new System.Windows.Forms.FlowLayoutPanel ();
			this.bOK = new System.Windows.Forms.Button ();
			this.bCancel = new System.Windows.Forms.Button ();
			this.SuspendLayout ();
			// 
			// lblName
			// 
			resources.ApplyResources (this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// txtName
			// 
			resources.ApplyResources (this.txtName, "txtName");
			this.txtName.Name = "txtName";
			// 
			// lblDriver
			// 
			resources.ApplyResources (this.lblDriver, "lblDriver");
			this.lblDriver.Name = "lblDriver";
			// 
			// cmbDriver
			// 
			resources.ApplyResources (this.cmbDriver, "cmbDriver");
			this.cmbDriver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDriver.Name = "cmbDriver";
			this.cmbDriver.SelectedIndexChanged += new System.EventHandler (this.cmbDriver_SelectedIndexChanged);
			// 
			// paramsPanel
			// 
			resources.ApplyResources (this.paramsPanel, "paramsPanel");
			this.paramsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.paramsPanel.WrapContents = false;
			this.paramsPanel.Name = "paramsPanel";
			// 
			// bOK
			// 
			resources.ApplyResources (this.bOK, "bOK");
			this.bOK.Name = "bOK";
			this.bOK.UseVisualStyleBackColor = true;
			this.bOK.Click += new System.EventHandler (this.bOK_Click);
			// 
			// bCancel
			// 
			resources.ApplyResources (this.bCancel, "bCancel");
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Name = "bCancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// PkcsModuleEditDlg
			// 
			this.AcceptButton = this.bOK;
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.Controls.Add (this.lblName);
			this.Controls.Add (this.txtName);
			this.Controls.Add (this.lblDriver);
			this.Controls.Add (this.cmbDriver);
			this.Controls.Add (this.paramsPanel);
			this.Controls.Add (this.bOK);
			this.Controls.Add (this.bCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PkcsModuleEditDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout (false);
			this.PerformLayout ();
		}

		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblDriver;
		private System.Windows.Forms.ComboBox cmbDriver;
		private System.Windows.Forms.FlowLayoutPanel paramsPanel;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
	}
}
