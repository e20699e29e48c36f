/*
 * Dialog that creates a new database through an IDataProvider. The constructor sets the wizard's
 * name and size range from the provider. ShowDialog refuses to open when free space is below the
 * minimum. The OK handler runs creation and save as a card operation and keeps the dialog open on
 * any failure. A free size of -1 means the provider cannot report its free memory.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    public partial class CreateDatabaseDlg : Form
    {
        /// <summary>
        /// Smallest size offered by the wizard; ShowDialog also rejects providers whose known free
        /// space is below this.
        /// </summary>
        private static readonly int MIN_DB_RESERVED_SIZE = 50;

        private IDataProvider DataProvider { get; set; }
        private int ProviderFreeTokenSize { get; set; }

        public CreateDatabaseDlg(IDataProvider provider) : this()
        {
            DataProvider = provider;
            wizard.DatabaseName = DataProvider.DefaultName;
            ProviderFreeTokenSize = DataProvider.FreeTokenSize;
            // The wizard's upper bound is the smaller of free space and the provider maximum, e.g.
            // free 800 and maximum 500 gives 500.
            int max = Math.Min(ProviderFreeTokenSize, this.DataProvider.MaxDatabaseSize);
            wizard.InitDatabaseSize(MIN_DB_RESERVED_SIZE, max);
            if (ProviderFreeTokenSize == -1)
            {
                // sam si neumi zjistit volnou pamet -> uzivatel ji zada sam
                wizard.DisableDatabaseSize();
            }
        }

        public CreateDatabaseDlg()
        {
            InitializeComponent();
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            // Checked before the form appears, so the user gets an error instead of a dialog that
            // cannot succeed; -1 skips the check because the space is unknown.
            if (ProviderFreeTokenSize != -1 && ProviderFreeTokenSize < MIN_DB_RESERVED_SIZE)
            {
                TelvaTorApplication.ShowError(owner, string.Format(Resources.MSG_CREATE_DB_NOT_ENOUGHT_SPACE_ERROR, MIN_DB_RESERVED_SIZE));
                return DialogResult.Cancel;
            }
            return base.ShowDialog(owner);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // the dialog stays open unless the database is created
            this.DialogResult = DialogResult.None;
            int DBsize = wizard.DatabaseSize;
            string DBname = wizard.DatabaseName.Trim();
            if (ProviderFreeTokenSize == -1)
            {
                // With unknown free space the wizard's size is ignored, since the input was
                // disabled, and 1 is passed to CreateDatabase.
                DBsize = 1;
            }
            // -1 from the wizard marks an invalid size; returning leaves DialogResult at None, so
            // the dialog stays open.
            if (DBsize == -1)
            {
                // size error
                return;
            }
            try
            {
                // CardOperationDlg hands back an exception from the lambda instead of throwing;
                // rethrowing sends it to the catches below, where a Pkcs11 error adds its own
                // message.
                Exception error = CardOperationDlg.Start(this, Resources.CreateDatabaseDlg_CreatingDatabase, o =>
                {
                    DataProvider.CreateDatabase(DBsize, DBname);
                    DataProvider.Save();
                }, null);
                if (error != null)
                {
                    throw error;
                }
                // Reached only after both CreateDatabase and Save succeed; this is what closes the
                // dialog with OK.
                this.DialogResult = DialogResult.OK;
            }
            catch (Pkcs11Exception pkcs11Ex)
            {
                TelvaTorApplication.ShowError(this, Resources.MSG_DATABASE_CREATED_ERROR + " (" + pkcs11Ex.Message + ")");
            }
            catch (Exception)
            {
                TelvaTorApplication.ShowError(this, Resources.MSG_DATABASE_CREATED_ERROR);
            }
        }
    }
}
