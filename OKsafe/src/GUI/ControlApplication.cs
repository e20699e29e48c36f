/*
 * Edits one application record in a user control. LoadData copies the record's name, login,
 * password, active flag and key commands into the fields, and sets which fields are read-only from
 * the provider. Every field change runs CheckChanges, which compares the fields with the record,
 * shows the save link and raises RecordModifiedStatusChanged. Save checks the key sequence, writes
 * the fields back, saves through the provider inside a card operation dialog and then notifies the
 * GUI updater. When focus leaves with unsaved changes, the Validating handler asks whether to
 * save, discard or stay, and the name box can be filled with titles of open windows.
 */
using cz.ralnoria.telvator.safe.GUI.Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using cz.ralnoria.telvator.safe.GUI.Dialogs;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.safe.Properties;

namespace cz.ralnoria.telvator.safe.GUI
{
    /// <summary>
    /// The handlers below read provider, record, updaterGUI and originalUserKeys, which are all set
    /// together by LoadData, so LoadData must run before field changes are handled.
    /// </summary>
    public class ControlApplication : UserControl, IRecordGUI
    {
        private IDataProvider provider;
        private IApplicationRecord record;

        /// <summary>
        /// The call to this() runs the designer setup first, so the controls exist before LoadData
        /// fills them.
        /// </summary>
        internal ControlApplication(IDataProvider provider, IApplicationRecord record, IRecordGUIUpdater updaterGUI) : this()
        {
            LoadData(provider, record, updaterGUI);

            //use "●" instead standard ReplacementCharacter "*"
            this.edPassword.PasswordChar = '●';

        }

        public ControlApplication()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised when focus leaves the control. While explicitlyStopValidation is set, the event
        /// is canceled without asking. An unmodified record lets focus go without a prompt.
        /// </summary>
        private void ControlApplication_Validating(object sender, CancelEventArgs e)
        {
            if (explicitlyStopValidation)
            {
                e.Cancel = true;
                return;
            }
            bool recordModified = CheckChanges();
            if (!recordModified) return;

            DialogResult answer = TelvaTorApplication.ShowMessage(this.ParentForm, Resources.MSG_SAVE_RECORD_QUESTION,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            switch (answer)
            {
                case DialogResult.Yes:
                    // Focus leaves only if Save returns true, so a failed key check or a failed
                    // save keeps the user on this record.
                    e.Cancel = !Save();
                    break;
                case DialogResult.No:
                    e.Cancel = false;
                    // reset record
                    LoadData(provider, record, updaterGUI);
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }


        }

        /// <summary>
        /// The name is compared trimmed on both sides, so "Mail " and "Mail" count as equal, while
        /// login and password must match exactly. The keys are compared with originalUserKeys, the
        /// user-form text as last loaded or saved, and not with the record's kcode form.
        /// </summary>
        private bool CheckChanges()
        {
            string name = cmbName.Text.Trim();
            string login = edLogin.Text;
            string pass = edPassword.Text;
            bool active = cbActive.Checked;            
            string keys = edCommands.Text;

            bool recordModified = name != record.Name.Trim() ||
                                 login != record.Login ||
                                 pass != record.Password ||
                                 active != record.Active ||
                                 keys != originalUserKeys;

            // lblInfo is the save link, and it stays visible only while some field differs.
            lblInfo.Visible = recordModified;
            // The reset link is shown whenever the keys, converted to kcode form, differ from
            // DEFAULT_KCODE_KEY_SEQUENCE.
            lnkReset.Visible = CommandKeyManager.UserSequence2KCodeSequence(keys) != ControlApplication.DEFAULT_KCODE_KEY_SEQUENCE;

            // Listeners are called on every check with the record and the flag, not only when the
            // flag changes.
            if (this.RecordModifiedStatusChanged != null)
                this.RecordModifiedStatusChanged.Invoke(record, recordModified);

            return recordModified;
        }

        private void cbShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            // A PasswordChar of '\0' shows the text in clear; otherwise the same '●' set in the
            // constructor is used.
            edPassword.PasswordChar = cbShowPassword.Checked ? '\0' : '●';
        }

        /// <summary>
        /// Each field's change handler only reruns CheckChanges, so the save link and the modified
        /// state follow every keystroke.
        /// </summary>
        private void edLogin_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private void edText_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private void cmbName_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private void edPassword_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private void cbActive_CheckedChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private void edURL_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        /// <summary>
        /// This also fires when LoadData, the reset link or the key editor dialog replaces the
        /// text.
        /// </summary>
        private void edCommands_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private void btnGeneratePassword_Click(object sender, EventArgs e)
        {
            // 12 letters and digits; a byte from 248 (4 x 62) up is drawn again, so none is likelier
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            StringBuilder password = new StringBuilder();
            byte[] random = new byte[1];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                // The loop runs until 12 characters are accepted, and a rejected byte adds
                // nothing, so the number of draws can vary.
                while (password.Length < 12)
                {
                    rng.GetBytes(random);
                    if (random[0] < 248)
                        password.Append(chars[random[0] % chars.Length]);
                }
            }
            // Setting the text raises edPassword_TextChanged, so the new password marks the record
            // as modified.
            edPassword.Text = password.ToString();
        }

        /// <summary>
        /// Raised when lblConvert is clicked; no data is passed with it.
        /// </summary>
        public event EventHandler ConvertProviderClicked;
        private IRecordGUIUpdater updaterGUI;
        /// <summary>
        /// This is the baseline for CheckChanges, and it also decides in Save whether KeysCommand
        /// is rewritten.
        /// </summary>
        private string originalUserKeys;
        /// <summary>
        /// This is true only while lnkKeysEdit_LinkClicked shows its question box, and it makes
        /// Validating cancel without its own prompt.
        /// </summary>
        private bool explicitlyStopValidation;

        /// <summary>
        /// Raised from every CheckChanges call, with the record and whether the fields differ from
        /// it.
        /// </summary>
        public event RecordModifiedStatusChangedHandler RecordModifiedStatusChanged;

        /// <summary>
        /// Returns true only when the keys pass the check and the provider save completes. Every
        /// failure shows a message and returns false. If the provider save fails, the record object
        /// already holds the new field values.
        /// </summary>
        public bool Save()
        {
            try
            {
                CommandKeyManager.ValidateUserKeySequenceResult result;
                string keyword;
                // Only BAD_BRACKETING and BAD_KEYWORD stop the save, and other results fall
                // through. keyword names the bad word for the error message.
                CommandKeyManager.ValidateUserKeySequence(edCommands.Text, out result, out keyword);
                if (result == CommandKeyManager.ValidateUserKeySequenceResult.BAD_BRACKETING)
                {
                    TelvaTorApplication.ShowError(this.ParentForm, Resources.MSG_INVALID_BRACKETING_IN_APP_RECORD_ERROR);
                    return false;
                }
                else if (result == CommandKeyManager.ValidateUserKeySequenceResult.BAD_KEYWORD)
                {
                    string msg = string.Format(Resources.MSG_INVALID_KEYWORD_IN_APP_RECORD_ERROR, keyword);
                    TelvaTorApplication.ShowError(this.ParentForm, msg);
                    return false;
                }

                record.Name = cmbName.Text.Trim();
                record.Active = cbActive.Checked;                
                record.Login = edLogin.Text;                
                record.Password = edPassword.Text;   
                // The record holds the kcode form. The editor shows the user form. Keys left as
                // loaded are not written, so keys that failed to load are kept.
                if (edCommands.Text != originalUserKeys)
                    record.KeysCommand = CommandKeyManager.UserSequence2KCodeSequence(edCommands.Text);
                
                

                // CardOperationDlg returns the exception from provider.Save instead of throwing
                // it. Rethrowing sends it to the catch below, which shows one general error
                // message.
                Exception ex = CardOperationDlg.Start (this, Resources.MainForm_SavingRecord, o => provider.Save (), null);			    
                if (ex != null)  throw ex;

                lblInfo.Visible = false;
                // Moving the baseline before CheckChanges makes the check report the record as
                // unmodified, and that result is passed to the listeners.
                originalUserKeys = edCommands.Text;

                CheckChanges();


                // The updater is told only after the provider save has succeeded.
                updaterGUI.UpdateRecord(record);
                return true;
            }

            catch (Exception)
            {
                TelvaTorApplication.ShowError(this.ParentForm, Resources.MSG_SAVING_RECORD_UNKNOWN_ERROR);
                return false;
            }
        }

        /// <summary>
        /// The record is cast to IApplicationRecord, so any other ICustomRecord type throws before
        /// any field changes. Each field assignment fires its change handler against the new record
        /// before the key baseline is set. The final CheckChanges settles the state once everything
        /// is in place.
        /// </summary>
        public void LoadData(IDataProvider provider, ICustomRecord record, IRecordGUIUpdater updaterGUI)
        {
            this.provider = provider;
            this.record = (IApplicationRecord) record;
            this.updaterGUI = updaterGUI;

            cmbName.Text = record.Name;

            edLogin.Text = this.record.Login;            
            edPassword.Text = this.record.Password;
            cbActive.Checked = this.record.Active;            

            // Clearing the box first makes the SelectedText insert below become the whole content.
            edCommands.Text = "";
            try
            {
                edCommands.SelectedText = CommandKeyManager.KCodeSequence2UserSequence(this.record.KeysCommand);
                originalUserKeys = edCommands.Text;
            }
            catch
            {
                // If the conversion fails, both the box and the baseline are empty, so the record
                // shows as unmodified, and Save keeps its keys until the box is edited.
                originalUserKeys = edCommands.SelectedText = "";
            }


            // A read-only provider locks every editor, and lblConvert is offered only when such a
            // provider can convert.
            edLogin.ReadOnly = provider.IsReadOnly;            
            cmbName.Enabled = !provider.IsReadOnly;
            edPassword.ReadOnly = provider.IsReadOnly;            
            edCommands.ReadOnly = provider.IsReadOnly;
            cbActive.Enabled = !provider.IsReadOnly;
            btnGeneratePassword.Enabled = !provider.IsReadOnly;
            lblConvert.Visible = provider.IsReadOnly && provider.CanConvert;
            lnkReset.Enabled = lnkKeysEdit.Enabled = !provider.IsReadOnly;
            lnkReset.Visible = !provider.IsReadOnly;


            CheckChanges();
        }

        

        /// <summary>
        /// The result is ignored because Save shows its own error messages.
        /// </summary>
        private void lblInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Save();
        }


        /// <summary>
        /// Shows the kcode form of the current key text in a message box.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string kcode_sequence = CommandKeyManager.UserSequence2KCodeSequence(edCommands.Text);
            MessageBox.Show(kcode_sequence);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            string kcode_sequence = CommandKeyManager.UserSequence2KCodeSequence(edCommands.Text);
            // Builds the send-key text from the record's stored login, password and name, not from
            // unsaved field values.
            string sendkeyseqence = CommandKeyManager.KCodeSequence2SendKeySequence(kcode_sequence, record.Login, record.Password, record.Name);
            MessageBox.Show(sendkeyseqence);
        }

        private void lblConvert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Nothing happens when no handler is subscribed.
            if (this.ConvertProviderClicked!=null)
                ConvertProviderClicked(this, EventArgs.Empty);
        }

        private void cmbName_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt each time the drop-down opens, so it shows the windows open at
            // that moment.
            LoadWindowsNames();
        }

        /// <summary>
        /// Clears the items, then EnumWindows calls the delegate once per top-level window.
        /// Returning true keeps the enumeration going, and identical titles are added once per
        /// window. An exception keeps the titles already added, and EndUpdate always runs.
        /// </summary>
        void LoadWindowsNames()
        {
            this.cmbName.BeginUpdate();
            this.cmbName.Items.Clear();
            try
            {
                // VYVOLEJ UNMANAGED FCI A DOPLN NAZVY TITULKU OKEN -> ADD
                // http://msdn.microsoft.com/en-us/library/windows/desktop/ms633505
                NativeWin32.EnumWindowsProc enumWindowsProc = delegate (IntPtr hWnd, IntPtr lParam)
                {
                // Get the window's title;
                string strTitle = GetWindowText(hWnd);

                    // if window has title and is visible.
                    if ((strTitle != null) && (strTitle.Length > 0))
                    {
                        if ((GetWindowStyle(hWnd) & 268435456) != 0)
                        {
                            this.cmbName.Items.Add(strTitle);
                        }
                    }
                    return true;
                };
                NativeWin32.EnumWindows(enumWindowsProc, IntPtr.Zero);
            }
            catch (Exception)
            {
            }

            finally
            {
                this.cmbName.EndUpdate();
            }
        }

        /// <summary>
        /// The title length is read first and the buffer is sized to length + 1 for the terminating
        /// null. A zero or negative length returns empty without reading the title. The result is
        /// trimmed, so a title of only spaces becomes empty and the caller skips it.
        /// </summary>
        private static string GetWindowText(IntPtr hWnd)
        {
            // Allocate correct string length first
            int length = NativeWin32.GetWindowTextLength(hWnd);
            if (length <= 0) return string.Empty;
            var sb = new StringBuilder(length + 1);
            NativeWin32.GetWindowText(hWnd, sb, sb.Capacity);

            return sb.ToString().Trim();
        }

        private static int GetWindowStyle(IntPtr hWnd)
        {
            // Index -16 of GetWindowLong is the window style in the Win32 API.
            return NativeWin32.GetWindowLong(hWnd, -16);
        }

        private void lnkReset_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            edCommands.Clear();
            // Setting Text raises edCommands_TextChanged, so the reset is checked like any other
            // edit.
            edCommands.Text = CommandKeyManager.KCodeSequence2UserSequence(ControlApplication.DEFAULT_KCODE_KEY_SEQUENCE);
        }

        private void lnkKeysEdit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CommandKeyManager.ValidateUserKeySequenceResult result;
            string keyword;
            // If the keys fail the check, the user is asked before the editor opens, and answering
            // No stops here.
            bool isValid = CommandKeyManager.ValidateUserKeySequence(edCommands.Text, out result, out keyword);
            if (!isValid)
            {
                explicitlyStopValidation = true;
                var answer = TelvaTorApplication.ShowMessage(this.Parent, cz.ralnoria.telvator.safe.Properties.Resources.ControlApplication_SequenceNotValidQuestion, 
                    System.Windows.Forms.MessageBoxButtons.YesNo , System.Windows.Forms.MessageBoxIcon.Question);
                explicitlyStopValidation =  false ;
                if (answer == DialogResult.No) return;

            }
            // The dialog starts from the current user-form keys.
            CommandDlg2 dlg = new CommandDlg2 (edCommands.Text);
            var dialogResult = dlg.ShowDialog(this.ParentForm);

            // Only OK copies the dialog's keys back, and the change goes through
            // edCommands_TextChanged like an edit.
            if (dialogResult == DialogResult.OK)
            {
                edCommands.Text = dlg.UserKeys;
                
            }

        }

        private void cmbName_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The default keys in kcode form; lnkReset restores them and CheckChanges compares against
        /// them.
        /// </summary>
        public static readonly string DEFAULT_KCODE_KEY_SEQUENCE = "\\F1\\09\\F2\\0D";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edLogin;
        private System.Windows.Forms.TextBox edPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbShowPassword;
        private System.Windows.Forms.CheckBox cbActive;
        private System.Windows.Forms.Button btnGeneratePassword;
        private System.Windows.Forms.LinkLabel lblInfo;
        /// <summary>
        /// The key command editor. InitializeComponent sets it to color known keys and show unknown
        /// ones in red.
        /// </summary>
        private RichTextBoxEx edCommands;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.LinkLabel lblConvert;
        private HorizontalRule horizontalRule2;
        private System.Windows.Forms.ComboBox cmbName;
        private System.Windows.Forms.LinkLabel lnkReset;
        private System.Windows.Forms.LinkLabel lnkKeysEdit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies their localized layout from the resources and wires each
        /// handler above, including Validating on the control itself.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlApplication));
            this.label1 = new System.Windows.Forms.Label();
            this.edLogin = new System.Windows.Forms.TextBox();
            this.edPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbShowPassword = new System.Windows.Forms.CheckBox();
            this.cbActive = new System.Windows.Forms.CheckBox();
            this.btnGeneratePassword = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.LinkLabel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.lblConvert = new System.Windows.Forms.LinkLabel();
            this.horizontalRule2 = new HorizontalRule();
            this.cmbName = new System.Windows.Forms.ComboBox();
            this.lnkReset = new System.Windows.Forms.LinkLabel();
            this.lnkKeysEdit = new System.Windows.Forms.LinkLabel();
            this.edCommands = new RichTextBoxEx();
            label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            label3.AccessibleDescription = null;
            label3.AccessibleName = null;
            resources.ApplyResources(label3, "label3");
            label3.Font = null;
            label3.Name = "label3";
            // 
            // label4
            // 
            label4.AccessibleDescription = null;
            label4.AccessibleName = null;
            resources.ApplyResources(label4, "label4");
            label4.Font = null;
            label4.Name = "label4";
            // 
            // label5
            // 
            label5.AccessibleDescription = null;
            label5.AccessibleName = null;
            resources.ApplyResources(label5, "label5");
            label5.Font = null;
            label5.Name = "label5";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // edLogin
            // 
            this.edLogin.AccessibleDescription = null;
            this.edLogin.AccessibleName = null;
            resources.ApplyResources(this.edLogin, "edLogin");
            this.edLogin.BackgroundImage = null;
            this.edLogin.Font = null;
            this.edLogin.Name = "edLogin";
            this.edLogin.TextChanged += new System.EventHandler(this.edLogin_TextChanged);
            // 
            // edPassword
            // 
            this.edPassword.AccessibleDescription = null;
            this.edPassword.AccessibleName = null;
            resources.ApplyResources(this.edPassword, "edPassword");
            this.edPassword.BackgroundImage = null;
            this.edPassword.Font = null;
            this.edPassword.Name = "edPassword";
            this.edPassword.TextChanged += new System.EventHandler(this.edPassword_TextChanged);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // cbShowPassword
            // 
            this.cbShowPassword.AccessibleDescription = null;
            this.cbShowPassword.AccessibleName = null;
            resources.ApplyResources(this.cbShowPassword, "cbShowPassword");
            this.cbShowPassword.BackgroundImage = null;
            this.cbShowPassword.Font = null;
            this.cbShowPassword.Name = "cbShowPassword";
            this.cbShowPassword.UseVisualStyleBackColor = true;
            this.cbShowPassword.CheckedChanged += new System.EventHandler(this.cbShowPassword_CheckedChanged);
            // 
            // cbActive
            // 
            this.cbActive.AccessibleDescription = null;
            this.cbActive.AccessibleName = null;
            resources.ApplyResources(this.cbActive, "cbActive");
            this.cbActive.BackgroundImage = null;
            this.cbActive.Font = null;
            this.cbActive.Name = "cbActive";
            this.cbActive.UseVisualStyleBackColor = true;
            this.cbActive.CheckedChanged += new System.EventHandler(this.cbActive_CheckedChanged);
            // 
            // btnGeneratePassword
            // 
            this.btnGeneratePassword.AccessibleDescription = null;
            this.btnGeneratePassword.AccessibleName = null;
            resources.ApplyResources(this.btnGeneratePassword, "btnGeneratePassword");
            this.btnGeneratePassword.BackgroundImage = null;
            this.btnGeneratePassword.FlatAppearance.BorderSize = 0;
            this.btnGeneratePassword.Font = null;
            this.btnGeneratePassword.Name = "btnGeneratePassword";
            this.btnGeneratePassword.UseVisualStyleBackColor = true;
            this.btnGeneratePassword.Click += new System.EventHandler(this.btnGeneratePassword_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.AccessibleDescription = null;
            this.lblInfo.AccessibleName = null;
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Font = null;
            this.lblInfo.LinkColor = System.Drawing.Color.Red;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.TabStop = true;
            this.lblInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // button1
            // 
            this.button1.AccessibleDescription = null;
            this.button1.AccessibleName = null;
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackgroundImage = null;
            this.button1.Font = null;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.AccessibleDescription = null;
            this.button2.AccessibleName = null;
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackgroundImage = null;
            this.button2.Font = null;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // lblConvert
            // 
            this.lblConvert.AccessibleDescription = null;
            this.lblConvert.AccessibleName = null;
            resources.ApplyResources(this.lblConvert, "lblConvert");
            this.lblConvert.Font = null;
            this.lblConvert.LinkColor = System.Drawing.Color.DarkOliveGreen;
            this.lblConvert.Name = "lblConvert";
            this.lblConvert.TabStop = true;
            this.lblConvert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblConvert_LinkClicked);
            // 
            // horizontalRule2
            // 
            this.horizontalRule2.AccessibleDescription = null;
            this.horizontalRule2.AccessibleName = null;
            resources.ApplyResources(this.horizontalRule2, "horizontalRule2");
            this.horizontalRule2.BackgroundImage = null;
            this.horizontalRule2.DarkColor = System.Drawing.SystemColors.ControlDark;
            this.horizontalRule2.Edge = RuleEdge.Top;
            this.horizontalRule2.Font = null;
            this.horizontalRule2.LightColor = System.Drawing.SystemColors.ControlLightLight;
            this.horizontalRule2.Name = "horizontalRule2";
            // 
            // cmbName
            // 
            this.cmbName.AccessibleDescription = null;
            this.cmbName.AccessibleName = null;
            resources.ApplyResources(this.cmbName, "cmbName");
            this.cmbName.BackgroundImage = null;
            this.cmbName.Font = null;
            this.cmbName.FormattingEnabled = true;
            this.cmbName.Name = "cmbName";
            this.cmbName.DropDown += new System.EventHandler(this.cmbName_DropDown);
            this.cmbName.TextChanged += new System.EventHandler(this.cmbName_TextChanged);
            // 
            // lnkReset
            // 
            this.lnkReset.AccessibleDescription = null;
            this.lnkReset.AccessibleName = null;
            resources.ApplyResources(this.lnkReset, "lnkReset");
            this.lnkReset.CausesValidation = false;
            this.lnkReset.Font = null;
            this.lnkReset.LinkColor = System.Drawing.Color.DarkOliveGreen;
            this.lnkReset.Name = "lnkReset";
            this.lnkReset.TabStop = true;
            this.lnkReset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReset_LinkClicked);
            // 
            // lnkKeysEdit
            // 
            this.lnkKeysEdit.AccessibleDescription = null;
            this.lnkKeysEdit.AccessibleName = null;
            resources.ApplyResources(this.lnkKeysEdit, "lnkKeysEdit");
            this.lnkKeysEdit.CausesValidation = false;
            this.lnkKeysEdit.Font = null;
            this.lnkKeysEdit.LinkColor = System.Drawing.Color.DarkOliveGreen;
            this.lnkKeysEdit.Name = "lnkKeysEdit";
            this.lnkKeysEdit.TabStop = true;
            this.lnkKeysEdit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkKeysEdit_LinkClicked);
            // 
            // edCommands
            // 
            this.edCommands.AccessibleDescription = null;
            this.edCommands.AccessibleName = null;
            resources.ApplyResources(this.edCommands, "edCommands");
            this.edCommands.BackgroundImage = null;
            this.edCommands.ColorizeKeys = true;
            this.edCommands.ColorKey = System.Drawing.Color.FromArgb(192, 255, 192);
            this.edCommands.ColorUnknownKey = System.Drawing.Color.Red;
            this.edCommands.Font = null;
            this.edCommands.Name = "edCommands";
            this.edCommands.TextChanged += new System.EventHandler(this.edCommands_TextChanged);
            // 
            // ControlApplication
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.lnkKeysEdit);
            this.Controls.Add(this.lnkReset);
            this.Controls.Add(this.cmbName);
            this.Controls.Add(label5);
            this.Controls.Add(this.horizontalRule2);
            this.Controls.Add(label4);
            this.Controls.Add(this.lblConvert);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(label3);
            this.Controls.Add(this.edCommands);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnGeneratePassword);
            this.Controls.Add(this.cbActive);
            this.Controls.Add(this.cbShowPassword);
            this.Controls.Add(this.edPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.edLogin);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Name = "ControlApplication";
            this.Validating += new System.ComponentModel.CancelEventHandler(this.ControlApplication_Validating);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
  
    }
}
