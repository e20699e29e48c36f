/*
 * Collects a path, a label, an application id and a privacy flag that the caller reads after OK.
 * The dialog itself never opens the file. OK stays disabled until the trimmed path is non-empty,
 * which the file box's TextChanged handler keeps up to date.
 */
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
            // Stays disabled until fileBox_TextChanged sees a path that is not blank.
            this.bOK.Enabled = false;
        }

        private void InitializeComponent()
        {
            this.fileBox = new OpenFileTextBox { Name = "fileBox" };
            this.lblLabel = new System.Windows.Forms.Label { Name = "lblLabel" };
            this.txtLabel = new System.Windows.Forms.TextBox { Name = "txtLabel" };
            this.lblApp = new System.Windows.Forms.Label { Name = "lblApp" };
            this.txtApp = new System.Windows.Forms.TextBox { Name = "txtApp" };
            this.chkPrivate = new System.Windows.Forms.CheckBox { Name = "chkPrivate" };
            this.bOK = new System.Windows.Forms.Button { Name = "bOK", DialogResult = System.Windows.Forms.DialogResult.OK };
            this.bCancel = new System.Windows.Forms.Button { Name = "bCancel" };
            this.fileBox.TextChanged += new System.EventHandler(this.fileBox_TextChanged);
            DialogForm.Build(this, this.bOK, this.bCancel, this.fileBox, this.lblLabel, this.txtLabel, this.lblApp, this.txtApp, this.chkPrivate, this.bOK, this.bCancel);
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
            // For example, an empty label with the path "C:\data\a.bin" gives "a.bin". A label of
            // spaces only is not trimmed and is returned as typed.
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
            // FileName trims, so a path of spaces only keeps OK disabled.
            this.bOK.Enabled = this.FileName != "";
        }
    }
}
