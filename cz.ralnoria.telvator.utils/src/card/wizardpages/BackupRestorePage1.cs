/*
 * Keeps the wizard's continue button enabled only while a path and a password are entered, and
 * rechecks on every edit and whenever the page is activated. Next and Finish both run the same
 * decryption, so the page can be left forward only once the file decrypts.
 */
using System;
using System.ComponentModel;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.card.wizardpages
{
    /// <summary>
    /// First page of the restore: the backup file and its password. Going on decrypts the file
    /// into the wizard's DecryptedData; when that fails the error is shown and the page stays.
    /// </summary>
    public class BackupRestorePage1 : WizardPageWithBanner
    {
        private System.ComponentModel.IContainer components;
        private OpenFileTextBox fileBox;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;

        public BackupRestorePage1()
        {
            InitializeComponent();
            fileBox.Filter = Resources.fileFilterDAO;
            txtPassword.PasswordChar = '●';
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupRestorePage1));
            this.fileBox = new OpenFileTextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // wizardBanner1
            //
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            //
            // fileBox
            //
            resources.ApplyResources(this.fileBox, "fileBox");
            this.fileBox.Name = "fileBox";
            this.fileBox.TextChanged += new System.EventHandler(this.input_TextChanged);
            //
            // lblPassword
            //
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            //
            // txtPassword
            //
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.input_TextChanged);
            //
            // BackupRestorePage1
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.fileBox);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Name = "BackupRestorePage1";
            this.setActive += new System.ComponentModel.CancelEventHandler(this.BackupRestorePage1_setActive);
            this.wizardNext += new WizardPageEventHandler(this.BackupRestorePage1_wizardNext);
            this.wizardFinish += new System.ComponentModel.CancelEventHandler(this.BackupRestorePage1_wizardFinish);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void BackupRestorePage1_setActive(object sender, CancelEventArgs e)
        {
            // Rechecks on activation so the button matches the fields whenever the page is shown,
            // including after going back to it.
            input_TextChanged(sender, e);
        }

        /// <summary>
        /// Going on needs a file and a password.
        /// </summary>
        private void input_TextChanged(object sender, EventArgs e)
        {
            WizardDialog dlg = getWizard();
            // Edits are ignored unless this page is active, so they never change another page's
            // button. The path is trimmed but the password is not, so a password made of spaces
            // counts as entered.
            if (dlg != null && dlg.getActivePage() == this)
                dlg.setContinuationButtonEnabled(fileBox.Text.Trim() != "" && txtPassword.Text != "");
        }

        private void BackupRestorePage1_wizardNext(object sender, WizardPageEventArgs e)
        {
            e.Cancel = !Decrypt();
        }

        private void BackupRestorePage1_wizardFinish(object sender, CancelEventArgs e)
        {
            e.Cancel = !Decrypt();
        }

        private bool Decrypt()
        {
            try
            {
                ((BackupRestoreDlg)getWizard()).DecryptedData =
                    CardDataObjectEncryptor.DecryptBackupFile(fileBox.Text.Trim(), txtPassword.Text);
                return true;
            }
            catch (Exception ex)
            {
                TelvaTorApplication.ShowError(this, ex.Message);
                return false;
            }
        }
    }
}
