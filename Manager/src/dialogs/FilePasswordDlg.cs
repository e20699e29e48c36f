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
            this.fileBox = new FileTextBox(newPassword ? (FileDialog)new SaveFileDialog() : new OpenFileDialog()) { Name = "fileBox" };
            this.lblPassword = new System.Windows.Forms.Label { Name = "lblPassword" };
            this.txtPassword = new System.Windows.Forms.TextBox { Name = "txtPassword" };
            this.lblConfirm = new System.Windows.Forms.Label { Name = "lblConfirm" };
            this.txtConfirm = new System.Windows.Forms.TextBox { Name = "txtConfirm" };
            this.bOK = new System.Windows.Forms.Button { Name = "bOK" };
            this.bCancel = new System.Windows.Forms.Button { Name = "bCancel" };
            this.fileBox.TextChanged += new System.EventHandler(this.input_TextChanged);
            this.txtPassword.TextChanged += new System.EventHandler(this.input_TextChanged);
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            DialogForm.Build(this, this.bOK, this.bCancel, this.fileBox, this.lblPassword, this.txtPassword, this.lblConfirm, this.txtConfirm, this.bOK, this.bCancel);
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
