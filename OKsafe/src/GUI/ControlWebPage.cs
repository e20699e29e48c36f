/*
 * Loads a web page record into the edit boxes, and after every edit compares the boxes with the
 * record to show or hide the "modified" link and raise RecordModifiedStatusChanged. Saving copies
 * the boxes into the record, runs provider.Save through CardOperationDlg and then tells the
 * updater. A read-only provider makes the boxes read-only and may show a link that raises
 * ConvertProviderClicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI
{
    /// <summary>
    /// Edits one web page record: its URL, login, password and whether the browser is served it.
    /// Edits are compared against the record; the Validating handler offers to save them when focus
    /// leaves.
    /// </summary>
    public class ControlWebPage : UserControl, IRecordGUI
    {
        private IDataProvider provider;
        private IWebPageRecord record;
        private IRecordGUIUpdater updaterGUI;

        public event EventHandler ConvertProviderClicked;
        public event RecordModifiedStatusChangedHandler RecordModifiedStatusChanged;

        internal ControlWebPage(IDataProvider provider, IWebPageRecord record, IRecordGUIUpdater updaterGUI) : this()
        {
            LoadData(provider, record, updaterGUI);
        }

        public ControlWebPage()
        {
            InitializeComponent();
            this.edPassword.PasswordChar = '●';
        }

        private void ControlWebPage_Validating(object sender, CancelEventArgs e)
        {
            if (!CheckChanges()) return;

            DialogResult answer = TelvaTorApplication.ShowMessage(this.ParentForm, Resources.MSG_SAVE_RECORD_QUESTION,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // No discards the edits by reloading the boxes from the record; Cancel keeps focus
            // here with the edits kept.
            switch (answer)
            {
                case DialogResult.Yes:
                    // Focus stays here when the save fails, so the edits are not lost.
                    e.Cancel = !Save();
                    break;
                case DialogResult.No:
                    e.Cancel = false;
                    LoadData(provider, record, updaterGUI);
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// The URL is trimmed, so spaces alone never count as a change.
        /// </summary>
        private bool CheckChanges()
        {
            bool modified = edURL.Text.Trim() != record.Name.Trim() ||
                            edLogin.Text != record.Login ||
                            edPassword.Text != record.Password ||
                            cbActive.Checked != record.Active;

            lblInfo.Visible = modified;
            // Raised on every check, not only when the status flips, so handlers can receive the
            // same value repeatedly.
            if (RecordModifiedStatusChanged != null)
                RecordModifiedStatusChanged(record, modified);

            return modified;
        }

        private void edURL_TextChanged(object sender, EventArgs e)
        {
            // Also wired to the login, password and active controls, so any edit rechecks the
            // status.
            CheckChanges();
        }

        private void cbShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            // A PasswordChar of '\0' turns masking off, so the password shows as typed.
            edPassword.PasswordChar = cbShowPassword.Checked ? '\0' : '●';
        }

        public bool Save()
        {
            try
            {
                // The edits go into the record before saving, so the record holds them in memory
                // even if saving fails.
                record.Name = edURL.Text.Trim();
                record.Login = edLogin.Text;
                record.Password = edPassword.Text;
                record.Active = cbActive.Checked;

                // A non-null result is rethrown, so every failure ends at the single error message
                // below.
                Exception ex = CardOperationDlg.Start(this, Resources.MainForm_SavingRecord, o => provider.Save(), null);
                if (ex != null) throw ex;

                // The record now matches the boxes, so this hides lblInfo and reports the record
                // as unmodified.
                CheckChanges();
                updaterGUI.UpdateRecord(record);
                return true;
            }
            catch (Exception)
            {
                // The exception itself is not shown; Save returns false, which keeps focus here in
                // the Validating handler.
                TelvaTorApplication.ShowError(this.ParentForm, Resources.MSG_SAVING_RECORD_UNKNOWN_ERROR);
                return false;
            }
        }

        /// <summary>
        /// Throws InvalidCastException if the record is not an IWebPageRecord.
        /// </summary>
        public void LoadData(IDataProvider provider, ICustomRecord record, IRecordGUIUpdater updaterGUI)
        {
            this.provider = provider;
            // The fields are set before the boxes, because setting each box fires the change
            // handler, which already reads this.record.
            this.record = (IWebPageRecord)record;
            this.updaterGUI = updaterGUI;

            edURL.Text = this.record.Name;
            edLogin.Text = this.record.Login;
            edPassword.Text = this.record.Password;
            cbActive.Checked = this.record.Active;

            edURL.ReadOnly = edLogin.ReadOnly = edPassword.ReadOnly = provider.IsReadOnly;
            cbActive.Enabled = !provider.IsReadOnly;
            lblConvert.Visible = provider.IsReadOnly && provider.CanConvert;

            // Checks fired while the boxes are filled one by one see a partial state; this last
            // check settles the status once all four are loaded.
            CheckChanges();
        }

        private void lblInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Save();
        }

        private void lblConvert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ConvertProviderClicked != null)
                ConvertProviderClicked(this, EventArgs.Empty);
        }

        private TextBox edURL;
        private TextBox edLogin;
        private TextBox edPassword;
        private CheckBox cbShowPassword;
        private CheckBox cbActive;
        private LinkLabel lblInfo;
        private LinkLabel lblConvert;

        private void InitializeComponent()
        {
            Label label1 = new Label();
            Label label2 = new Label();
            Label label3 = new Label();
            this.edURL = new TextBox();
            this.edLogin = new TextBox();
            this.edPassword = new TextBox();
            this.cbShowPassword = new CheckBox();
            this.cbActive = new CheckBox();
            this.lblInfo = new LinkLabel();
            this.lblConvert = new LinkLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(15, 20);
            label1.Text = "Web page (URL):";
            // 
            // edURL
            // 
            this.edURL.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edURL.Location = new Point(15, 38);
            this.edURL.Name = "edURL";
            this.edURL.Size = new Size(370, 20);
            this.edURL.TabIndex = 0;
            this.edURL.TextChanged += new EventHandler(this.edURL_TextChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(15, 70);
            label2.Text = "Login:";
            // 
            // edLogin
            // 
            this.edLogin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edLogin.Location = new Point(15, 88);
            this.edLogin.Name = "edLogin";
            this.edLogin.Size = new Size(370, 20);
            this.edLogin.TabIndex = 1;
            this.edLogin.TextChanged += new EventHandler(this.edURL_TextChanged);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(15, 120);
            label3.Text = "Password:";
            // 
            // edPassword
            // 
            this.edPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edPassword.Location = new Point(15, 138);
            this.edPassword.Name = "edPassword";
            this.edPassword.Size = new Size(370, 20);
            this.edPassword.TabIndex = 2;
            this.edPassword.TextChanged += new EventHandler(this.edURL_TextChanged);
            // 
            // cbShowPassword
            // 
            this.cbShowPassword.AutoSize = true;
            this.cbShowPassword.Location = new Point(15, 164);
            this.cbShowPassword.Name = "cbShowPassword";
            this.cbShowPassword.TabIndex = 3;
            this.cbShowPassword.Text = "Show the password";
            this.cbShowPassword.UseVisualStyleBackColor = true;
            this.cbShowPassword.CheckedChanged += new EventHandler(this.cbShowPassword_CheckedChanged);
            // 
            // cbActive
            // 
            this.cbActive.AutoSize = true;
            this.cbActive.Location = new Point(15, 194);
            this.cbActive.Name = "cbActive";
            this.cbActive.TabIndex = 4;
            this.cbActive.Text = "Active (filled in by the browser)";
            this.cbActive.UseVisualStyleBackColor = true;
            this.cbActive.CheckedChanged += new EventHandler(this.edURL_TextChanged);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.LinkColor = Color.Red;
            this.lblInfo.Location = new Point(15, 230);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.TabIndex = 5;
            this.lblInfo.TabStop = true;
            this.lblInfo.Text = "The record has been modified. Save it.";
            this.lblInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // lblConvert
            // 
            this.lblConvert.AutoSize = true;
            this.lblConvert.LinkColor = Color.DarkOliveGreen;
            this.lblConvert.Location = new Point(15, 255);
            this.lblConvert.Name = "lblConvert";
            this.lblConvert.TabIndex = 6;
            this.lblConvert.TabStop = true;
            this.lblConvert.Text = "The database is read-only. Convert it to an OKsafe database.";
            this.lblConvert.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblConvert_LinkClicked);
            // 
            // ControlWebPage
            // 
            this.Controls.Add(label1);
            this.Controls.Add(this.edURL);
            this.Controls.Add(label2);
            this.Controls.Add(this.edLogin);
            this.Controls.Add(label3);
            this.Controls.Add(this.edPassword);
            this.Controls.Add(this.cbShowPassword);
            this.Controls.Add(this.cbActive);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblConvert);
            this.Name = "ControlWebPage";
            this.Size = new Size(400, 290);
            this.Validating += new CancelEventHandler(this.ControlWebPage_Validating);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
