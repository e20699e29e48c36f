using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Asks for a file and its password: an existing file to read (a PKCS#12 file), or a file to
    /// write with a new password typed twice (a data object's backup). OK stays open while the two
    /// new passwords differ.
    /// </summary>
    public class FilePasswordDlg : System.Windows.Forms.Form
    {
        private FileTextBox fileBox;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblConfirm;
        private System.Windows.Forms.TextBox txtConfirm;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

        private readonly bool newPassword;

        /// <param name="newPassword">True: a file to write and a new password, typed twice; false:
        /// an existing file and its password.</param>
        public FilePasswordDlg(bool newPassword, string title, string filter, string defaultExt)
        {
            this.newPassword = newPassword;
            InitializeComponent();
            this.Text = title;
            this.fileBox.Filter = filter;
            this.fileBox.DefaultExt = defaultExt;
            if (!newPassword)
            {
                // Without the confirmation row the buttons move up in its place.
                int row = this.txtConfirm.Top - this.txtPassword.Top;
                this.lblConfirm.Visible = this.txtConfirm.Visible = false;
                this.bOK.Top -= row;
                this.bCancel.Top -= row;
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - row);
            }
            this.txtPassword.PasswordChar = this.txtConfirm.PasswordChar = '●';
            this.bOK.Enabled = false;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilePasswordDlg));
            this.fileBox = new FileTextBox(newPassword ? (FileDialog)new SaveFileDialog() : new OpenFileDialog());
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.TextBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            resources.ApplyResources(this.fileBox, "fileBox");
            this.fileBox.Name = "fileBox";
            this.fileBox.TextChanged += new System.EventHandler(this.input_TextChanged);
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.input_TextChanged);
            resources.ApplyResources(this.lblConfirm, "lblConfirm");
            this.lblConfirm.Name = "lblConfirm";
            resources.ApplyResources(this.txtConfirm, "txtConfirm");
            this.txtConfirm.Name = "txtConfirm";
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.fileBox);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilePasswordDlg";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string FileName
        {
            get { return this.fileBox.Text.Trim(); }
        }

        public string Password
        {
            get { return this.txtPassword.Text; }
        }

        /// <summary>
        /// A file is needed, and a new password may not be empty; an existing file's may.
        /// </summary>
        private void input_TextChanged(object sender, EventArgs e)
        {
            this.bOK.Enabled = this.FileName != "" && (!this.newPassword || this.Password != "");
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            if (this.newPassword && this.txtPassword.Text != this.txtConfirm.Text)
            {
                Program.ShowError(this, Resources.exPasswordsDiffer);
                this.txtConfirm.Clear();
                this.txtPassword.Focus();
                this.txtPassword.SelectAll();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
