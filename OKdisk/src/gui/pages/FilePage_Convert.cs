using System;
using cz.ralnoria.telvator.utils.gui;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.panels;

namespace cz.ralnoria.telvator.disk.gui.pages
{
    /// <summary>zvolení souboru pro konvertování do chráněného úložiště + zadání cesty k souboru</summary>
    public partial class FilePage_Convert : WizardPageWithBanner
    {
        private VolumeManager _volMan;
        private string _originalPath;
        private int _originalSize;
        private char _originalDrive;

        /// <summary>
        /// Cesta k výslednému souboru
        /// </summary>
        public string path
        {
            get { return file.path; }
        }

        public char driveLetter
        {
            get { return file.driveLetter; }
        }

        /// <summary>
        /// The original path, size and drive are only stored here; they reach the file panel in the
        /// wizardInit handler, once the page is opened.
        /// </summary>
        public FilePage_Convert(VolumeManager volumeManager, string path, int size, char drive)
        {
            // tvorba komponent
            InitializeComponent();

            // zapamatování
            _originalPath = path;
            _originalDrive = drive;
            _originalSize = size;
            _volMan = volumeManager;
        }

        /// <summary>
        /// inicializace panelu
        /// </summary>
        private void FilePage_wizardInit(object sender, EventArgs e)
        {
            originalFilename.Text = _originalPath;
            // Convert mode hands the panel the original size and drive, so the new disk is checked
            // against the file being converted.
            file.initConvertMode(_volMan, _originalSize, _originalDrive);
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
            // Cancelling keeps the wizard on this page until the panel accepts the entered values.
            e.Cancel = !file.okPressed();
        }

        /// <summary>
        /// obecná metoda pro update tlačítek wizardu
        /// </summary>
        private void updateButtons()
        {
            // Next is offered only while the panel reports valid input; the later pages finish.
            WizardButtons buttons = WizardButtons.Back;
            if (file.isValid())
            {
                buttons |= WizardButtons.Next;
            }

            setWizardButtons(buttons);
        }
    }
}
