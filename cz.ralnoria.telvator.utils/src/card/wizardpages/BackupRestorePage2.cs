/*
 * Wizard page where the user chooses how much space to reserve for the data object being restored.
 * On activation it reads the decrypted data and the card memory info from the owning
 * BackupRestoreDlg, sets up the embedded size control and preselects the data's MaxSize. On finish
 * it writes the chosen size back to the dialog. The dlg field is only filled in setActive, so
 * finishing relies on the page having been activated first.
 */
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.utils.card.wizardpages
{
    /// <summary>
    /// Prvn strnka procesu obnoven DP
    /// </summary>
    public class BackupRestorePage2 : WizardPageWithBanner
    {
        private System.ComponentModel.IContainer components;
        private DataObjFileSize dataObjFileSize;

        /// <summary>
        /// Owning wizard dialog, cached when the page becomes active and read again when the wizard
        /// finishes.
        /// </summary>
        BackupRestoreDlg dlg;

        /// <summary>
        /// Uklid komponenty
        /// </summary>
        /// <param name="disposing"></param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupRestorePage2));
            this.dataObjFileSize = new DataObjFileSize();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            // 
            // dataObjFileSize
            // 
            resources.ApplyResources(this.dataObjFileSize, "dataObjFileSize");
            this.dataObjFileSize.Name = "dataObjFileSize";
            // 
            // BackupRestorePage2
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.dataObjFileSize);
            this.Name = "BackupRestorePage2";
            this.wizardFinish += new System.ComponentModel.CancelEventHandler(this.BackupRestorePage2_wizardFinish);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.BackupRestorePage2_setActive);
            this.Controls.SetChildIndex(this.dataObjFileSize, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public BackupRestorePage2()
        {
            InitializeComponent();
        }

        private void BackupRestorePage2_setActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            setWizardButtons(WizardButtons.Back | WizardButtons.Finish);
            dlg = (BackupRestoreDlg)getWizard();

            int fileSize = dlg.DecryptedData.Contents.Length;
            if (dlg.MemoryInfo != null)
            {
                // Chooses the free memory pool that matches the data object's visibility, so
                // public data is checked against public memory and private data against private
                // memory.
                long freeMemory =
                    dlg.DecryptedData.IsPublic ?
                    dlg.MemoryInfo.FreePublicMemory :
                    dlg.MemoryInfo.FreePrivateMemory;
                // Init returns false when the free memory is smaller than the data. In that case
                // the continuation button is disabled and the error message reports both pools.
                if (!dataObjFileSize.Init(fileSize, (int)freeMemory))
                {
                    dlg.setContinuationButtonEnabled(false);
                    DataObjFileSize.ShowFileTooLargeError(this,
                        dlg.MemoryInfo.FreePublicMemory,
                        dlg.MemoryInfo.FreePrivateMemory,
                        fileSize);
                }
            }
            else
            {
                // Without memory info, -1 tells Init to allow any size of at least the data
                // length.
                dataObjFileSize.Init(fileSize, -1);
            }
            // SetSize applies MaxSize only when it falls within the range Init set. Otherwise the
            // value stays at the data length.
            dataObjFileSize.SetSize(dlg.DecryptedData.MaxSize);
        }

        private void BackupRestorePage2_wizardFinish(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int size;
            if (dataObjFileSize.ReadValidSize(out size))
            {
                dlg.ReservedSize = size;
            }
            else
            {
                // Cancelling keeps the wizard open when ReadValidSize rejects the value, for
                // example after Init reported that the data is too large.
                e.Cancel = true;
            }
        }
    } /* class BackupRestorePage2 */
} /* namespace */
