using System;
using cz.ralnoria.telvator.utils.gui;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.panels;

namespace cz.ralnoria.telvator.disk.gui.pages
{
    /// <summary>zadání cesty k umístění disku a jeho velikost v MB</summary>
    public partial class FilePage_Create : WizardPageWithBanner
    {
        private VolumeManager _volMan;

        /// <summary>
        /// The values below are read straight from the file panel, so they reflect its current
        /// state whenever the wizard reads them.
        /// </summary>
        public string path
        {
            get { return file.path; }
        }

        public int diskSize
        {
            get { return file.diskSize; }
        }

        public char driveLetter
        {
            get { return file.driveLetter; }
        }

        /// <summary>
        /// This is passed on to creation together with the path and size.
        /// </summary>
        public bool fillWithRandom
        {
            get { return file.fillWithRandom; }
        }

        public FilePage_Create(VolumeManager volumeManager)
        {
            // tvorba komponent
            InitializeComponent();

            this._volMan = volumeManager;
        }

        /// <summary>
        /// volá se před otevřením panelu
        /// </summary>
        private void FilePage_wizardInit(object sender, EventArgs e)
        {
            // Init runs before the page is shown; normal mode gets only the volume manager, unlike
            // the convert page.
            file.initNormalMode(_volMan);
        }

        /// <summary>
        /// nastavení aktivity tlačítek podle výběru uživatele
        /// </summary>
        private void FilePage_setActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            updateButtons();
        }

        /// <summary>
        /// aktulizace tlačítek po správném/špatném vyplnění
        /// </summary>
        private void file_validationChanged(object sender, EventArgs e)
        {
            updateButtons();
        }

        /// <summary>
        /// kontrola stisku OK
        /// </summary>
        private void FilePage_wizardNext(object sender, WizardPageEventArgs e)
        {
            // Moving on is blocked until the panel accepts the entered path and size.
            e.Cancel = !file.okPressed();
        }

        /// <summary>
        /// update tlačítek panelu
        /// </summary>
        private void updateButtons()
        {
            // Next is offered only while the panel input is valid; the later pages finish.
            WizardButtons buttons = WizardButtons.Back;
            if (file.isValid())
            {
                buttons |= WizardButtons.Next;
            }

            setWizardButtons(buttons);
        }
    }
}
