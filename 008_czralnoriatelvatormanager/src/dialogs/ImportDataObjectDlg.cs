using System;
using System.IO;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Asks for the file whose content becomes a new data object, and the object's label,
    /// application and privacy.
    /// </summary>
    public class ImportDataObjectDlg : System.Windows.Forms.Form
    {
        private OpenFileTextBox fileBox;
        private System.Windows.Forms.Label lblLabel;
        private System.Windows.Forms.TextBox txtLabel;
        private System.Windows.Forms.Label lblApp;
        private System.Windows.Forms.TextBox txtApp;
        private System.Windows.Forms.CheckBox chkPrivate;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

        public ImportDataObjectDlg()
        {
            InitializeComponent();
            this.fileBox.Filter = Resources.fileFilterAll;
            // As long as the label of other objects.
            this.txtLabel.MaxLength = 35;
            this.bOK.Enabled = false;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDataObjectDlg));
            this.fileBox = new OpenFileTextBox();
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.lblApp = new System.Windows.Forms.Label();
            this.txtApp = new System.Windows.Forms.TextBox();
            this.chkPrivate = new System.Windows.Forms.CheckBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            resources.ApplyResources(this.fileBox, "fileBox");
            this.fileBox.Name = "fileBox";
            this.fileBox.TextChanged += new System.EventHandler(this.fileBox_TextChanged);
            resources.ApplyResources(this.lblLabel, "lblLabel");
            this.lblLabel.Name = "lblLabel";
            resources.ApplyResources(this.txtLabel, "txtLabel");
            this.txtLabel.Name = "txtLabel";
            resources.ApplyResources(this.lblApp, "lblApp");
            this.lblApp.Name = "lblApp";
            resources.ApplyResources(this.txtApp, "txtApp");
            this.txtApp.Name = "txtApp";
            resources.ApplyResources(this.chkPrivate, "chkPrivate");
            this.chkPrivate.Name = "chkPrivate";
            this.chkPrivate.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.fileBox);
            this.Controls.Add(this.lblLabel);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.lblApp);
            this.Controls.Add(this.txtApp);
            this.Controls.Add(this.chkPrivate);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportDataObjectDlg";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string FileName
        {
            get { return this.fileBox.Text.Trim(); }
        }

        /// <summary>
        /// An empty label takes the file's name.
        /// </summary>
        public string ObjectLabel
        {
            get { return this.txtLabel.Text != "" ? this.txtLabel.Text : Path.GetFileName(this.FileName); }
        }

        public string AppId
        {
            get { return this.txtApp.Text; }
        }

        public bool IsPrivate
        {
            get { return this.chkPrivate.Checked; }
        }

        private void fileBox_TextChanged(object sender, EventArgs e)
        {
            this.bOK.Enabled = this.FileName != "";
        }
    }
}
