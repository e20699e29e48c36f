/*
 * Collects a backup file path and a password typed twice, and exposes them through FileName and
 * Password. Page activation and every text change call UpdateGUI, which allows moving forward only
 * when a path is chosen and both password boxes hold the same non-empty text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    public partial class ConvertDatabaseWizardStep2Backup : WizardPageWithBanner
    {
        public ConvertDatabaseWizardStep2Backup()
        {
            InitializeComponent();
            txtPass.PasswordChar = '●';
            txtConfirmPass.PasswordChar = '●';

            saveFileTextBox.DefaultExt = "dao";
            saveFileTextBox.Filter = Properties.Resources.MainForm_DataObjectsFilter;
        }

        [Browsable(false)]
        public string Password { get { return txtPass.Text; } }

        /// <summary>
        /// Reads are trimmed but writes are stored as given, so setting " a.dao " reads back as
        /// "a.dao".
        /// </summary>
        public string FileName
        {
            get { return saveFileTextBox.Text.Trim(); }
            set { saveFileTextBox.Text = value; }
        }

        private void ConvertDatabaseWizardStep2Backup_setActive(object sender, CancelEventArgs e)
        {
            UpdateGUI();
        }

        private void saveFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // Before the page is shown, text changes don't refresh the buttons. setActive
            // refreshes them when the page is entered.
            if (!Visible) return;

            UpdateGUI();
        }

        private void txtPass_TextChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        private void txtConfirmPass_TextChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        private void UpdateGUI()
        {
            try
            {
                bool fileSelected = saveFileTextBox.Text.Trim().Length > 0;
                // Compared exactly, without trimming: "abc" and "abc " do not match, and two empty
                // boxes never count as confirmed.
                bool passConfirmed = txtPass.Text.Length > 0 && txtPass.Text == txtConfirmPass.Text;

                if (fileSelected && (passConfirmed == true))
                {
                    // With other pages after this one the wizard offers Back/Next. When this is
                    // the only page, the same check offers Finish or a disabled Finish instead.
                    if (getWizard().pages.Count > 1)
                    {
                        setWizardButtons(WizardButtons.Back | WizardButtons.Next); //Back/Next buttons
                    }
                    else
                    {
                        setWizardButtons(WizardButtons.Finish); //Finish button
                    }
                }
                else
                {
                    if (getWizard().pages.Count > 1)
                    {
                        setWizardButtons(WizardButtons.Back);
                    }
                    else
                    {
                        setWizardButtons(WizardButtons.FinishDisabled);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
