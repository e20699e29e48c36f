/*
 * Wizard that restores a database from backup data onto the provider's token. The constructor
 * turns the provider's free plus reserved space, capped at its maximum, into MemoryInfo for the
 * base wizard, and asks for a file size only when free space is known. On finish the base handling
 * runs first. If it does not cancel, RestoreDBThread runs as a card operation: it rechecks space,
 * removes the current database, restores and saves. DoRestore maps each failure to an error
 * message.
 */
using System;
using System.ComponentModel;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    public partial class RestoreDatabaseWizard : BackupRestoreDlg
    {
        private IDataProvider DataProvider { get; set; }

        public RestoreDatabaseWizard(IDataProvider provider) : this()
        {
            DataProvider = provider;
            int freeSize = provider.FreeTokenSize;
            if (freeSize != -1)
            {
                MemoryInfo = new CardFreeMemory();
                // Space reserved by the current database is added because the restore removes that
                // database first, e.g. free 300 plus reserved 200 gives 500, then capped at
                // MaxDatabaseSize.
                MemoryInfo.FreePrivateMemory = freeSize;
                int reservedSize = provider.ReservedSize;
                if (reservedSize != -1)
                {
                    MemoryInfo.FreePrivateMemory += reservedSize;
                }
                if (MemoryInfo.FreePrivateMemory > DataProvider.MaxDatabaseSize)
                {
                    MemoryInfo.FreePrivateMemory = DataProvider.MaxDatabaseSize;
                }
                AskForFileSize = true;
            }
            else
            {
                // Unknown free space: no size question, and MemoryInfo is left unset.
                AskForFileSize = false;
            }
        }

        public RestoreDatabaseWizard()
        {
            InitializeComponent();
        }

        protected override void onWizardFinish(CancelEventArgs e)
        {
            base.onWizardFinish(e);
            // A cancel set by the base class stops the restore before any card work.
            if (e.Cancel) return;
            DoRestore();
        }

        private bool DoRestore()
        {
            try
            {
                // An exception from RestoreDBThread comes back as the return value and is
                // rethrown, so the typed catches below choose the message.
                Exception error = CardOperationDlg.Start(this, Resources.RestoreDatabaseWizard_RestoringDatabase, new CardOperationProc(RestoreDBThread), null);
                if (error != null)
                {
                    throw error;
                }
                TelvaTorApplication.ShowMessage(this, Resources.MSG_DATABASE_RESTORED_SUCCESS);
                return true;
            }
            catch (DatabaseFormatException)
            {
                TelvaTorApplication.ShowError(this, Resources.MSG_DATABASE_RESTORED_UNKNOWN_FORMAT_ERROR);
            }
            catch (NotAvaliableSpaceException ex)
            {
                TelvaTorApplication.ShowError(this, String.Format(Resources.MSG_DATABASE_RESTORED_NOT_ENOUGH_SPACE_ERROR, ex.RequiredSize, ex.AvaliableSize));
            }
            catch (Exception)
            {
                TelvaTorApplication.ShowError(this, Resources.MSG_DATABASE_RESTORED_UNKNOWN_ERROR);
            }
            // False after any error message; onWizardFinish ignores the result and does not set
            // e.Cancel.
            return false;
        }

        private void RestoreDBThread(object o)
        {
            var rawDB = DecryptedData.Contents;

            // Space is measured again at run time with the same free-plus-reserved sum, but
            // without the MaxDatabaseSize cap.
            int freeSize = DataProvider.FreeTokenSize;
            if (freeSize != -1)
            {
                if (DataProvider.ReservedSize != -1)
                {
                    freeSize += DataProvider.ReservedSize;
                }
                // The unqualified ReservedSize is this wizard's own member, not
                // DataProvider.ReservedSize.
                int requiredSize = ReservedSize;
                if (requiredSize > freeSize)
                {
                    throw new NotAvaliableSpaceException(requiredSize, freeSize);
                }
            }

            // The old database is removed first so its space is free for Restore, and Save comes
            // last; if Restore throws, RemoveDatabase has already run.
            DataProvider.RemoveDatabase();
            DataProvider.Restore(ReservedSize, rawDB);
            DataProvider.Save();
        }
    }
}
