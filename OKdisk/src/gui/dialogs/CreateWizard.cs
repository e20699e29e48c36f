using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.disk.gui.pages;
using cz.ralnoria.telvator.disk.core;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
    /// <summary>wizard pro vytvoření nového chráněného disku</summary>
    public partial class CreateWizard : WizardDialog
    {
        private VolumeManager _volMan;

        /// <summary>
        /// Stays null until run finishes successfully.
        /// </summary>
        private Volume _volume; // nově vytvořený nezámčený disk

        private FilePage_Create _filePage;
        private AlgorithmPage _algorithmPage;
        private CertificatesPage _certificatesPage;
        private PasswordPage _passwordPage;
        private ReviewPage_Create _reviewPage;

        public Volume volume
        {
            get { return _volume; }
        }

        public CreateWizard(VolumeManager volumeManager)
        {
            this._volMan = volumeManager;

            // tvorba komponent
            InitializeComponent();

            // tvorba jednotlivých stránek
            WelcomePage_Create welcomePage = new WelcomePage_Create();
            this._filePage = new FilePage_Create(volumeManager);
            this._algorithmPage = new AlgorithmPage();
            this._certificatesPage = new CertificatesPage();
            this._passwordPage = new PasswordPage();
            this._reviewPage = new ReviewPage_Create();

            // vložení stránek do wizardu

            pages.Add(welcomePage);

            pages.Add(_filePage);

            pages.Add(_algorithmPage);

            pages.Add(_certificatesPage);

            pages.Add(_passwordPage);

            pages.Add(_reviewPage);
        }

        /// <summary>
        /// kontrola stisku next - když je aktivní page hesla a nemám vybrány žádné certifikáty,
        /// musím mít zapnuté heslo, jinak hláška a return
        /// </summary>
        protected override void onWizardNext(WizardPageEventArgs e)
        {
            base.onWizardNext(e);
            // The check runs only when leaving the password page; a disk with no certificates and
            // no password would have nothing to unlock it.
            if (getActivePage()== _passwordPage && _certificatesPage.selectedCertificates.Count== 0 && !_passwordPage.passwordEnabled)
            {
                e.Cancel = true;
                Error.show(Properties.Resources.errNoKeyProtectors);
                return;
            }
        }

        /// <summary>
        /// Returns true only when the disk was created and registered and the review page asks for
        /// it to be mounted.
        /// </summary>
        public bool run(IWin32Window parent)
        {
            // důležité hodnoty jsou uloženy ve stránkách Wizardu
            // jestli to nebylo zrušeno
            if (this.ShowDialog(parent) != DialogResult.OK)
                return false;

            // The size on the file page is in MB and is passed in bytes; for example, 100 MB
            // becomes 104857600.
            CreateProgressDialog dialog = new CreateProgressDialog(
                _filePage.driveLetter, _filePage.path, _filePage.diskSize * 1024L * 1024L, _algorithmPage.algorithm, _filePage.fillWithRandom,
                _passwordPage.password, _certificatesPage.cardRemovalAction, _certificatesPage.selectedCertificates
            );
            _volume = dialog.run(parent);
            // A null result means the creation did not finish, so the partly written file is
            // deleted; any failure while deleting is ignored.
            if (_volume == null)
            {
                // uživatel si to rozmyslel (nemám v plánu create progress canceled informaci)
                try
                {
                    System.IO.FileInfo file = new System.IO.FileInfo(_filePage.path);
                    file.Delete();
                }
                catch { }

                return false;
            }
            try
            {
                // The new disk is locked before it is handed to the manager.
                _volume.lockVolume();
                _volMan.addVolume(_volume);

                return _reviewPage.mount;
            }
            catch(OKdiskException ex)
            {
                Error.show(ex);
                return false;
            }
        }

        /// <summary>
        /// událost pro F5 - refresh listu certifikátů
        /// </summary>
        private void CreateWizard_KeyDown(object sender, KeyEventArgs e)
        {
            // The form has KeyPreview on, so F5 is seen here whichever page control has focus.
            if (e.KeyCode == Keys.F5)
            {
                // ajta, tady je F5
                _certificatesPage.refresh();
                e.Handled = true; // vypnutí dalšího zpracování tohoto message
            }
        }
    }
}
