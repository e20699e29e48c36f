using System.ComponentModel;
using cz.ralnoria.telvator.utils.card.wizardpages;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.utils.card
{
    /// <summary>
    /// Wizard that restores a card data object from its backup file. The first page decrypts the
    /// file into DecryptedData; the second, there only while AskForFileSize is set, chooses
    /// ReservedSize within MemoryInfo. A subclass writes the object in onWizardFinish.
    /// </summary>
    public class BackupRestoreDlg : WizardDialog
    {
        readonly BackupRestorePage2 sizePage = new BackupRestorePage2();

        public BackupRestoreDlg()
        {
            new ComponentResourceManager(typeof(BackupRestoreDlg)).ApplyResources(this, "$this");
            pages.Add(new BackupRestorePage1());
        }

        /// <summary>
        /// Free memory of the card; null when not known, and the size then has no upper limit.
        /// </summary>
        public CardFreeMemory MemoryInfo { get; set; }

        public bool AskForFileSize
        {
            get { return pages.Contains(sizePage); }
            set
            {
                if (!value)
                    pages.Remove(sizePage);
                else if (!AskForFileSize)
                    pages.Add(sizePage);
            }
        }

        /// <summary>
        /// The backup that the first page decrypted.
        /// </summary>
        public CardDataObjectEncryptor DecryptedData { get; internal set; }

        /// <summary>
        /// The size to reserve for the restored object, chosen on the size page; -1 for none.
        /// </summary>
        public int ReservedSize { get; set; } = -1;
    }
}
