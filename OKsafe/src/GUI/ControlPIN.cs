using System;
using cz.ralnoria.telvator.utils;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.safe.GUI.Dialogs;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI
{
    /// <summary>
    /// ControlPIN je ovladaci prvek s logovacim tlacitkem urceny pro logovani k PTov.
    /// </summary>
    class ControlPIN : UserControl
    {
        IDataProvider dataProvider;
        static LoginDlg loginDlg;

        public ControlPIN()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
        }

        public ControlPIN(IDataProvider provider) : this()
        {
            this.dataProvider = provider;
        }

        /// <summary>
        /// Procedura zajisti logovani k chytre kartce
        /// </summary>        
        /// <param name="owner"></param>
        /// <param name="provider">provider stringu, ktery se ma prihlasit do obvykleho tokenu - Metoda zajisti aktualizaci prvku pro prihlaseni</param>
        public static void Login(IWin32Window owner, IDataProvider provider)
        {
            if (provider is ISmartCard)
            {
                LoginSmartCard(owner, provider);
            }
            else
            {
                LoginFileStorage(owner, provider);
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Login(this.ParentForm, dataProvider);
        }

        private static void LoginFileStorage(IWin32Window owner, IDataProvider provider)
        {
            try
            {
                var dlg = new LoginFileStorageDlg();
                dlg.StartPosition = FormStartPosition.CenterScreen;
                dlg.Shown += (sender, args) => NativeWin32.SetForegroundWindow(dlg.Handle);
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    var ex = CardOperationDlg.Start(owner, Resources.ControlPIN_LoggingIn, LoginInThread, new LoginParams(provider, dlg.PIN));
                    if (ex != null)
                        throw ex;
                }
            }
            catch (Exception)
            {
                // Every failure, including dialog errors, is reported as a bad file or password.
                // The original exception is not shown.
                TelvaTorApplication.ShowError(owner, Resources.MSG_INVALID_FILE_STORAGE_OR_PASSWORD_ERROR);
            }
        }

        static void LoginSmartCard(IWin32Window owner, IDataProvider provider)
        {
            // loginDlg is static, so only one PIN dialog can be open across all controls at a
            // time. A second request is ignored while one is open.
            if (loginDlg != null) return;  //uz existuje okno pro PIN...
            LoginDlg dlg = null;
            try
            {
                dlg = loginDlg = new LoginDlg();
                loginDlg.StartPosition = FormStartPosition.CenterScreen;
                loginDlg.TopMost = false;
                loginDlg.ReaderName = (provider as ISmartCard).CardSlot.Name;
                loginDlg.Shown += (sender, args) => NativeWin32.SetForegroundWindow(loginDlg.Handle);
                if (loginDlg.ShowDialog(owner) == DialogResult.OK)
                {
                    // The login runs on the worker that CardOperationDlg starts. The PIN passes
                    // through a boxed LoginParams, because the callback takes a single object.
                    CardOperationDlg.StartAndThrow(owner, Resources.ControlPIN_LoggingIn, LoginInThread, new LoginParams(provider, loginDlg.PIN));
                }
            }
            catch (InvalidPINException ex)
            {
                TelvaTorApplication.ShowError(owner, Resources.MSG_INVALID_PIN_ERROR + " (" + ex.Message + ")");
            }
            catch (Exception)
            {
                TelvaTorApplication.ShowError(owner, Resources.MSG_UNABLE_TO_ADD_PROVIDER);
            }
            finally
            {
                // The field is cleared even on failure, so a later call can open a new dialog. The
                // dialog is disposed through the local, as CancelLoginDialogForProvider may have
                // cleared the field already.
                if (dlg != null) dlg.Dispose();
                loginDlg = null;
            }
        }


        /// <summary>
        /// V pripade kdy dojde k prihlaseni inna. je nutne zavrit toto dialogove okno. pro odstartovani smartcard
        /// </summary>
        public static void CancelLoginDialogForProvider(IDataProvider provider)
        {
            if (provider is ISmartCard && loginDlg != null)
            {
                // Reader names identify the dialog. Closing it makes ShowDialog return a non-OK
                // result, so no login is attempted.
                if (loginDlg.ReaderName == (provider as ISmartCard).CardSlot.Name)
                {
                    loginDlg.Close();
                    loginDlg = null;
                }
            }
        }


        struct LoginParams
        {
            public IDataProvider DataProvider { get; private set; }
            public string Password { get; private set; }
            public LoginParams(IDataProvider provider, string password)
                : this()
            {
                DataProvider = provider;
                Password = password;
            }
        }

        static void LoginInThread(object o)
        {
            // This callback must be passed a LoginParams, or the unboxing cast throws.
            LoginParams p = (LoginParams)o;
            p.DataProvider.Login(p.Password);
        }
        #region Component pro zobrazeni ovladacich prvku
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label5;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPIN));
            this.btnLogin = new System.Windows.Forms.Button();
            label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label1");
            label5.Image = global::cz.ralnoria.telvator.safe.Properties.Resources.TelvaTorSafe;
            label5.Name = "label1";
            //
            // btnLogin
            //
            resources.ApplyResources(this.btnLogin, "btnLogin");            
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // ControlPIN
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(label5);
            this.Controls.Add(this.btnLogin);
            this.Name = "ControlPIN";
            this.ResumeLayout(false);

        }
        #endregion

        #region incializace ovladacich objektu     
        private System.Windows.Forms.Button btnLogin;
        #endregion
        #endregion
    }
}
