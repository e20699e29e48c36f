/*
 * Options dialog that edits the auto-type hotkey and speed, a backup folder for each data
 * provider, and the backup period. The constructor copies values from AppSettings into the
 * controls. Backup folders are kept in a dictionary keyed by provider. The provider selector swaps
 * which entry the folder box shows and edits. On OK, everything is written back to AppSettings and
 * saved. If saving fails, an error is shown and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.safe.GUI.Helpers;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    // System.Windows.Forms.DialogResult.OK == 1

    public partial class OptionDlg : Form
    {
        /// <summary>
        /// Backup periods in days. The combo box index maps directly into this array, in both
        /// FillBackupPeriods and bOK_Click.
        /// </summary>
        private static readonly int[] BACKUP_PERIODS = new int[] { 7, 10, 30 };

        private readonly IDataProvider[] Providers;
        /// <summary>
        /// Holds folder edits for every provider until OK, so switching providers in the selector
        /// does not lose what was typed.
        /// </summary>
        private Dictionary<IDataProvider, string> provider2backupFolder = new Dictionary<IDataProvider, string>();

        /// <summary>
        /// Runs the parameterless constructor first, so the designer controls exist before they are
        /// filled.
        /// </summary>
        public OptionDlg(IDataProvider[] providers)
            : this()
        {
            this.Providers = providers;

            // auto type
            edHotKeyAutoType.Hotkey = AppSettings.AutoTypeHotKey & Keys.KeyCode;
            // The stored hotkey is one Keys value. The key is split out with Keys.KeyCode and the
            // modifiers with Keys.Modifiers, and bOK_Click joins them again with |.
            edHotKeyAutoType.HotkeyModifiers = AppSettings.AutoTypeHotKey & Keys.Modifiers;
            tbAutoTypeSpeed.Value = (int)AppSettings.AutoTypeSpeed;
            // Called directly so the speed label shows text before the user first moves the track
            // bar.
            tbAutoTypeSpeed_Scroll(null, null);

            // auto backup
            foreach (IDataProvider provider in Providers)
            {
                // Dictionary.Add throws ArgumentException if the same provider appears twice in
                // the array.
                provider2backupFolder.Add(provider, AppSettings.GetBackupFolder(provider));
            }
            dataProviderSelector.LoadDataProviders(providers);
            // With no providers there is no dictionary entry to edit, so the folder box is
            // disabled.
            edBackupFolder.Enabled = (providers.Length > 0);

            FillBackupPeriods();
        }

        public OptionDlg()
        {
            InitializeComponent();
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            try
            {
                // auto type
                AppSettings.AutoTypeHotKey = edHotKeyAutoType.Hotkey | edHotKeyAutoType.HotkeyModifiers;
                AppSettings.AutoTypeSpeed = (AutoTypeSpeed)tbAutoTypeSpeed.Value;

                // auto backup
                foreach (IDataProvider provider in Providers)
                {
                    AppSettings.SetBackupFolder(provider, provider2backupFolder[provider]);
                }
                // SelectedIndex is always set by FillBackupPeriods; for example, index 1 gives
                // TimeSpan.FromDays(10).
                AppSettings.BackupPeriod = TimeSpan.FromDays(BACKUP_PERIODS[cmbBackupPeriod.SelectedIndex]);

                AppSettings.Save();
                this.Close();
            }
            catch (Exception ex)
            {
                string msg = String.Format(Resources.MSG_SAVE_SETTINGS_ERROR, ex.Message);
                TelvaTorApplication.ShowError(this, msg);
                // btnOK carries DialogResult.OK, which would close the form. Resetting the result
                // to None keeps the dialog open after an error.
                this.DialogResult = DialogResult.None;
            }
        }

        private void tbAutoTypeSpeed_Scroll(object sender, EventArgs e)
        {
            // The track bar value (0 to 2 in the designer) is cast straight to AutoTypeSpeed, so
            // its positions must line up with the enum values. A value with no case leaves the
            // label text unchanged.
            switch ((AutoTypeSpeed)tbAutoTypeSpeed.Value)
            {
                case AutoTypeSpeed.SLOW:
                    lbAutoTypeSpeedText.Text = Resources.OptionDlg_AutoTypeSpeedSlow;
                    break;
                case AutoTypeSpeed.NORMAL:
                    lbAutoTypeSpeedText.Text = Resources.OptionDlg_AutoTypeSpeedNormal;
                    break;
                case AutoTypeSpeed.FAST:
                    lbAutoTypeSpeedText.Text = Resources.OptionDlg_AutoTypeSpeedFast;
                    break;
            }
        }

        private void dataProviderSelector_SelectedProviderChanged(object sender, EventArgs e)
        {
            // Setting Text here also raises TextChanged, which writes the same trimmed value back
            // under the newly selected provider.
            edBackupFolder.Text = provider2backupFolder[dataProviderSelector.SelectedProvider];
        }

        private void edBackupFolder_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke and keeps the trimmed text as the selected provider's
            // folder.
            provider2backupFolder[dataProviderSelector.SelectedProvider] = edBackupFolder.Text.Trim();
        }

        private void edBackupFolder_Validating(object sender, CancelEventArgs e)
        {
            // An empty folder, or one that exists, passes without a prompt. The existence check
            // uses the untrimmed text.
            if (edBackupFolder.Text.Trim() == "" || System.IO.Directory.Exists(edBackupFolder.Text))
            {
                return;
            }

            DialogResult res = TelvaTorApplication.ShowMessage(this,
                Resources.MSG_SETTINGS_FOLDER_NOT_EXISTS_DISABLE_AUTOBACKUP, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (res == DialogResult.Yes)
            {
                // Answering Yes clears the folder; clearing it also stores an empty entry for the
                // selected provider through TextChanged.
                edBackupFolder.Text = "";
                e.Cancel = false;
            }
            else
            {
                // Answering No cancels validation, so focus stays in the folder box until it is
                // fixed or cleared.
                e.Cancel = true;
            }
        }

        private void FillBackupPeriods()
        {
            cmbBackupPeriod.Items.Clear();
            foreach (int days in BACKUP_PERIODS)
            {
                cmbBackupPeriod.Items.Add(String.Format(Resources.OptionDlg_BackupEveryXDays, days));
            }

            // A stored period not in the list falls back to the last entry. For example, 14 days
            // gives an index of -1, which becomes index 2, or 30 days.
            int selPeriod = Array.IndexOf(BACKUP_PERIODS, AppSettings.BackupPeriod.Days);
            if (selPeriod == -1)
            {
                selPeriod = BACKUP_PERIODS.Length - 1;
            }
            cmbBackupPeriod.SelectedIndex = selPeriod;
        }
    }
}
