/*
 * A modal dialog that asks whether to overwrite an existing file. Callers set FileName before
 * showing it to fill the title and both message labels. After it closes, they read DialogResult
 * for yes or no and UseForAllFiles to see whether the answer should apply to the remaining files.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.@file.Properties;

namespace cz.ralnoria.telvator.@file
{
    public partial class FileOverwriteDlg : Form
    {
        string fileName;
        bool useForAllFiles;

        #region Public properties

        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
                // All three texts come from resource format strings, so setting FileName is what
                // fills the dialog's wording.
                this.Text = String.Format(Resources.msgFileAlreadyExistsTitle, fileName);
                lblMessage1.Text = String.Format(Resources.msgFileAlreadyExists, fileName);
                lblMessage2.Text = Resources.msgFileAlreadyExistsQuestion;
            }
        }

        /// <summary>
        /// Only the "to all" buttons set this. The plain Yes and No buttons close the dialog
        /// through their designer DialogResult and leave it false. Once it is true it stays true
        /// for the life of the instance.
        /// </summary>
        public bool UseForAllFiles
        {
            get { return useForAllFiles; }
        }

        #endregion // Public properties

        #region Constructor

        public FileOverwriteDlg()
        {
            InitializeComponent();
        }

        #endregion // Constructor

        #region Event handling

        private void bYesToAll_Click(object sender, EventArgs e)
        {
            useForAllFiles = true;
            // Setting DialogResult on a modal form already ends ShowDialog, and the Close call is
            // made after it.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void bNoToAll_Click(object sender, EventArgs e)
        {
            useForAllFiles = true;
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        #endregion // Event handling
    }
}
