/*
 * Lets the user pick the folder that decrypted output goes to, with Back leading to
 * DecryptInputFilePage and Next to DecryptFinalPage. On activation, a directory given on the
 * command line is applied once. If the box is still blank, it is filled with the folder of the
 * wizard's decrypt input file. The continuation button stays enabled only while the text is
 * non-blank. Next is refused with an error box when the folder does not exist.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using cz.ralnoria.telvator.@file;
using cz.ralnoria.telvator.@file.Properties;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.file.operations;

namespace cz.ralnoria.telvator.file
{
    public partial class DecryptOutputDirPage : WizardPageWithBanner
    {
        /// <summary>
        /// Output directory from the command line. It is consumed and reset to null on first
        /// activation, so going back and forth keeps the user's edits.
        /// </summary>
        string cmdLineOutputDir;

        public DecryptOutputDirPage()
        {
            InitializeComponent();
        }

        public void SetDirFromCmdLine(string outputDir)
        {
            cmdLineOutputDir = outputDir;
        }

        /// <summary>
        /// Output directory where decrypted files should be saved.
        /// </summary>
        public string OutputDirectory
        {
            // Returns the raw box text with no trimming, which is the same string that wizardNext
            // checked with Directory.Exists.
            get { return outputFolderTextBox.Text; }
        }

        #region Private implementation

        private void CheckNotEmptyParams()
        {
            // Whitespace-only text counts as empty, so for example "   " disables the continuation
            // button.
            this.getWizard().setContinuationButtonEnabled(outputFolderTextBox.Text.Trim().Length > 0);
        }

        private void DecryptOutputDirPage_setActive(object sender, CancelEventArgs e)
        {
            base.setWizardButtons(WizardButtons.Back | WizardButtons.Next);

            if (cmdLineOutputDir != null)
            {
                outputFolderTextBox.Text = cmdLineOutputDir;
                cmdLineOutputDir = null;
            }

            if (outputFolderTextBox.Text.Trim().Length == 0)
            {
                // Default when nothing is entered: an input file of C:\docs\a.ok7 gives C:\docs.
                outputFolderTextBox.Text = Path.GetDirectoryName(((FileWizard)getWizard()).DecryptInputFile.InputFile);
            }

            // Called after filling the box as well as from TextChanged, so the button state
            // matches the final text.
            CheckNotEmptyParams();
        }

        void DirDoesNotExist(string path)
        {
            string message = string.Format(Resources.errDirNotFound, path);

            MessageBox.Show(this, message, TelvaTorPackApplication.File.Name,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void DecryptOutputDirPage_wizardNext(object sender, WizardPageEventArgs e)
        {
            // make sure the directory exists
            if (!Directory.Exists(outputFolderTextBox.Text))
            {
                DirDoesNotExist(outputFolderTextBox.Text);
                // Cancelling keeps the wizard on this page after the error box.
                e.Cancel = true;
            } 
            else
            {
                e.newPage = "DecryptFinalPage";
            }
        }

        private void outputFolderTextBox_TextChanged(object sender, EventArgs e)
        {
            CheckNotEmptyParams();
        }

        private void DecryptOutputDirPage_wizardBack(object sender, WizardPageEventArgs e)
        {
            e.newPage = "DecryptInputFilePage";
        }
        #endregion // Private implementation
    }
}
