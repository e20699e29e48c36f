using System;
using System.ComponentModel;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    /// <summary>
    /// Backs a database up into a password-protected backup file (.dao), with the backup page of
    /// the conversion wizard as its only page. It ends with OK once the file is written.
    /// </summary>
    public class BackupDatabaseDlg : WizardDialog
    {
        private IDataProvider provider;
        private ConvertDatabaseWizardStep2Backup backupPage = new ConvertDatabaseWizardStep2Backup();

        internal BackupDatabaseDlg(IDataProvider provider)
        {
            this.provider = provider;
            this.Text = "Back up the database";
            pages.Add(backupPage);
        }

        /// <summary>
        /// The file offered; the user may choose another.
        /// </summary>
        public string FileName
        {
            set { backupPage.FileName = value; }
        }

        protected override void onWizardFinish(CancelEventArgs e)
        {
            base.onWizardFinish(e);
            if (e.Cancel) return;
            Exception error = CardOperationDlg.Start(this, "Backing up the database ..",
                o => WriteBackup(provider, backupPage.FileName, backupPage.Password), null);
            if (error != null)
            {
                TelvaTorApplication.ShowError(this, Resources.MSG_DATABASE_EXPORTED_ERROR);
                e.Cancel = true;
                return;
            }
            TelvaTorApplication.ShowMessage(this, Resources.MSG_DATABASE_EXPORTED_SUCCESS);
        }

        /// <summary>
        /// The backup keeps the database bytes with what restoring the card object needs: its
        /// application id and reserved size.
        /// </summary>
        internal static void WriteBackup(IDataProvider provider, string file, string password)
        {
            CardDataObjectEncryptor backup = new CardDataObjectEncryptor();
            backup.Contents = provider.Database.ToByteArray();
            backup.MaxSize = provider.ReservedSize;
            backup.AppId = provider.Database is SCsafeDatabase ? SmartCard.DATA_OBJECT_SCSAFE_ID : SmartCard.DATA_OBJECT_OKSAFE_ID;
            backup.CreateBackupFile(file, password);
        }
    }
}
