using System;
using System.ComponentModel;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    /// <summary>
    /// Converts the read-only SCsafe database of a card to an OKsafe database with the same
    /// records: it backs the old database up into a file, then replaces the card object with the
    /// new database under the name and reserved size chosen on the last page.
    /// </summary>
    public class ConvertDatabaseWizard : WizardDialog
    {
        private IDataProvider provider;
        private ConvertDatabaseWizardStep2Backup backupPage = new ConvertDatabaseWizardStep2Backup();
        private ConvertDatabaseWizardStep3Conversion conversionPage = new ConvertDatabaseWizardStep3Conversion();

        internal ConvertDatabaseWizard(IDataProvider provider)
        {
            this.provider = provider;
            this.Text = Resources.ConvertDatabaseWizard_Title;
            pages.Add(new ConvertDatabaseWizardStep1Welcome());
            pages.Add(backupPage);
            pages.Add(conversionPage);

            conversionPage.DatabaseName = provider.DefaultName;
            int free = provider.FreeTokenSize;
            if (free == -1)
            {
                conversionPage.DisableDatabaseSize();
            }
            else
            {
                // the old object goes, so its space counts as free
                if (provider.ReservedSize != -1)
                {
                    free += provider.ReservedSize;
                }
                conversionPage.InitDatabaseSize(Converted(provider.Database, "").ToByteArray().Length,
                    Math.Min(free, provider.MaxDatabaseSize));
            }
        }

        protected override void onWizardFinish(CancelEventArgs e)
        {
            base.onWizardFinish(e);
            if (e.Cancel) return;
            // -1 when the card does not tell its free memory, or the database does not fit
            int size = conversionPage.DatabaseSize;
            if (size == -1 && provider.FreeTokenSize != -1)
            {
                TelvaTorApplication.ShowError(this, Resources.MSG_CONVERSION_NOT_ENOUGH_SPACE);
                e.Cancel = true;
                return;
            }
            string name = conversionPage.DatabaseName.Trim();
            Exception error = CardOperationDlg.Start(this, Resources.ConvertDatabaseWizard_ConvertingDatabase, o =>
            {
                BackupDatabaseDlg.WriteBackup(provider, backupPage.FileName, backupPage.Password);
                byte[] data = Converted(provider.Database, name == "" ? provider.DefaultName : name).ToByteArray();
                // The old object goes first: a new one would take the provider's place and leave
                // the old one on the card.
                provider.RemoveDatabase();
                provider.Restore(size, data);
            }, null);
            if (error != null)
            {
                TelvaTorApplication.ShowError(this, Resources.MSG_DATABASE_CONVERTED_ERROR);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A new OKsafe database with copies of the records of the given one.
        /// </summary>
        private static OKsafeDatabase Converted(IDatabase old, string name)
        {
            OKsafeDatabase db = new OKsafeDatabase();
            db.Name = name;
            foreach (IApplicationRecord rec in old.Applications)
            {
                IApplicationRecord copy = db.AddRecordForApplication();
                copy.Name = rec.Name;
                copy.Login = rec.Login;
                copy.Password = rec.Password;
                copy.KeysCommand = rec.KeysCommand;
                copy.Active = rec.Active;
            }
            foreach (IWebPageRecord rec in old.WebPages)
            {
                IWebPageRecord copy = db.AddRecordForWebPage();
                copy.Name = rec.Name;
                copy.Login = rec.Login;
                copy.Password = rec.Password;
                copy.Active = rec.Active;
            }
            foreach (INoteRecord rec in old.Notes)
            {
                INoteRecord copy = db.AddRecordForNote();
                copy.Name = rec.Name;
                copy.Text = rec.Text;
            }
            return db;
        }
    }
}
