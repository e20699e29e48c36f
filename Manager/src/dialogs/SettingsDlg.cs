/*
 * Settings dialog with three tabs: PIN caching, a list of PKCS#11 modules, and a default module
 * for each application. The constructor loads one Pkcs11ModulesConfig and fills the module list.
 * PIN settings are loaded when the dialog is shown. The module list and the default-module page
 * are rebuilt each time their tab is selected. Adding, editing, removing and choosing defaults all
 * change the shared config in memory. Only the OK click writes the PIN values into the user
 * settings and saves the config, and it saves the config only when the config reports a change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.card;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.pkcs11.configuration;
using cz.ralnoria.telvator.utils.log;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Formular pro editaci nastaveni aplikace Manager.
    /// </summary>
    public partial class SettingsDlg : Form
    {
        /// <summary>
        /// Applications that get a default-module combo. Index i maps to the designer pair
        /// lblApp(i+1) and cmbApp(i+1), so with three entries the fourth pair is hidden by
        /// PopulateDefaultModulesPage.
        /// </summary>
        private TelvaTorPackApplication[] appsWithDefaultModule = 
        {
            TelvaTorPackApplication.Manager, TelvaTorPackApplication.Safe, TelvaTorPackApplication.Disk
        };

        /// <summary>
        /// Stays null until Shown, and is reset to null if loading fails; SavePinSettings writes
        /// nothing while it is null.
        /// </summary>
        private TelvaTorUserSettings userSettings;

        /// <summary>
        /// Loaded once and shared by every module and default-module change; nothing reaches
        /// storage until bOK_Click calls Save.
        /// </summary>
        private Pkcs11ModulesConfig config;
        /// <summary>
        /// Inicializuje okno. Odebere kartu PIN, pokud aplikace nebezi na platforme Windows.
        /// </summary>
        public SettingsDlg()
        {
            InitializeComponent();
            lblPINText.Visible = false;
            // Only the tab page is removed: its controls still exist, are still loaded on Shown
            // and are still read on OK.
            if (TelvaTorEnvironment.Platform != TelvaTorPlatform.WINDOWS) tab.TabPages.Remove(pinPage);
            config = Pkcs11ModulesConfig.Load();
            // Filled here so the first tab shows a list; tab_Selecting refills it later.
            PopulateModulesPage();
        }

        #region nastaveni PIN

        /// <summary>
        /// The button's DialogResult is OK, so this runs as the dialog closes. The PIN values are
        /// written first, and the config is saved and announced only if it was changed.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            SavePinSettings();
            if (config.Changed)
            {
                config.Save();
                MessageBox.Show(this, Resources.msgPkcsModuleConfigChanged, Program.AppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void SavePinSettings()
        {
            if (userSettings != null)
            {
                // The decimal values cast cleanly because the designer limits them to whole
                // numbers of at most 99, 59 and 59.
                userSettings.WritePinTimeOut((int)txtHour.Value, (int)txtMin.Value, (int)txtSec.Value);
                userSettings.UsePinTimeOut = chkRememberTimeLimit.Checked;
                userSettings.RememberPin = chkRememberPin.Checked;
            }
        }

        private void LoadPinSettings()
        {
            // Defaults go in first (no timeout, remember PIN on, time limit off), so any failure
            // below leaves these values on screen.
            txtHour.Value = txtMin.Value = txtSec.Value = 0;
            chkRememberPin.Checked = true;
            chkRememberTimeLimit.Checked = false;
            try
            {
                userSettings = TelvaTorUserSettings.CreateInstance();
                int hours, mins, secs;
                if (userSettings != null && userSettings.ReadPinTimeOut(out hours, out mins, out secs))
                {
                    // NumericUpDown.Value throws when the value is above Maximum. For example, a
                    // stored 75 minutes lands in the catch, and userSettings becomes null, so OK
                    // then saves no PIN settings.
                    txtHour.Value = hours;
                    txtMin.Value = mins;
                    txtSec.Value = secs;
                }
                // If CreateInstance returned null, this dereference throws, and the catch keeps
                // the defaults.
                chkRememberPin.Checked = userSettings.RememberPin;
                chkRememberTimeLimit.Checked = userSettings.UsePinTimeOut;
            }
            catch
            {
                userSettings = null;
            }
        }


        private void SettingsDlg_Shown(object sender, EventArgs e)
        {
            // Loading happens here rather than in the constructor; EnableDisableControls must run
            // afterwards so the enabled states match the loaded checkboxes.
            LoadPinSettings();
            EnableDisableControls();
        }

        private void EnableDisableControls()
        {
            txtSec.Enabled = txtMin.Enabled = txtHour.Enabled =
            chkRememberTimeLimit.Checked;

            chkRememberTimeLimit.Enabled = chkRememberPin.Checked;
            // Unchecking the time limit raises chkPin_CheckedChanged again. That nested call
            // disables the time fields, which the line above had set from the old checked value.
            if (!chkRememberPin.Checked)
                chkRememberTimeLimit.Checked = false;
        }

        private void chkPin_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableControls();
        }

        #endregion

        #region Ovladace PKCS#11

        /// <summary>
        /// A module whose driver is not found in Pkcs11Drivers counts as changeable; otherwise the
        /// driver's CanBeAddedOrRemoved flag decides.
        /// </summary>
        private bool CanBeChanged(string id)
        {
            var driver = Pkcs11Drivers.Get(config.GetDriver(id));
            return driver == null || driver.CanBeAddedOrRemoved;
        }

        /// <summary>
        /// List and combo entry. The displayed text comes from Name via ToString. Two entries are
        /// equal when their Ids match, including two entries whose Id is null.
        /// </summary>
        class ModuleListItem
        {
            public string Name;
            public string Id;
            public bool CanBeChanged;

            public override string ToString()
            {
                return Name;
            }

            public override bool Equals(object obj)
            {
                if (obj is ModuleListItem) return (this.Id == ((ModuleListItem) obj).Id);
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                if (Id == null) return -1.GetHashCode();
                return Id.GetHashCode();
            }
        }

        /// <summary>
        /// Builds new entries in config.ModuleIDs order. With includeNullModule, a first entry is
        /// added with a null Id and the colNoDefMod text; choosing it means no default module, and
        /// it can never be edited or removed.
        /// </summary>
        private ModuleListItem[] ReadModuleList(bool includeNullModule)
        {
            var moduleIds = config.ModuleIDs;
            var items = new List<ModuleListItem>();
            if (includeNullModule)
            {
                var nullItem = new ModuleListItem();
                nullItem.Id = null;
                nullItem.Name = Resources.colNoDefMod;
                nullItem.CanBeChanged = false;
                items.Add(nullItem);
            }

            foreach(string id in moduleIds)
            {
                var item = new ModuleListItem();
                item.Name = config.GetModuleName(id);
                item.Id = id;
                item.CanBeChanged = CanBeChanged(id);
                items.Add(item);
            }
            return items.ToArray();
        }

        private void PopulateModulesPage()
        {
            // BeginUpdate and EndUpdate make the list redraw once after it is cleared and
            // refilled.
            lstModules.BeginUpdate();
            lstModules.Items.Clear();
            lstModules.Items.AddRange(ReadModuleList(false));
            lstModules.EndUpdate();
        }

        private Control GetLabelForApp(int index)
        {
            // Looks the control up by its designer name, so index 0 finds "lblApp1". The lookup
            // returns null past the last pair, which is how the hiding loop stops.
            return defaultPkcsModulesPage.Controls["lblApp" + (index + 1)];
        }
        private ComboBox GetComboForApp(int index)
        {
            return defaultPkcsModulesPage.Controls["cmbApp" + (index + 1)] as ComboBox;
        }

        private void SetDefaultModuleCombo(int index, ModuleListItem[] allModules)
        {
            var lblApp = GetLabelForApp(index);
            lblApp.Text = appsWithDefaultModule[index].Name;
            var cmbApp = GetComboForApp(index);
            // The Tag carries the application so that cmbAppChange knows which default to update.
            cmbApp.Tag = appsWithDefaultModule[index];
            cmbApp.Items.Clear();
            cmbApp.Items.AddRange(allModules);
            var defaultModuleId = config.GetDefaultModuleId(appsWithDefaultModule[index].Id);
            // The selection is the entry whose Id equals the stored default. A null default
            // matches the null entry at index 0. A default with no matching entry leaves the
            // selection unset here.
            for (int j = 0; j < cmbApp.Items.Count; j++)
            {
                if (((ModuleListItem) cmbApp.Items[j]).Id == defaultModuleId)
                    cmbApp.SelectedIndex = j;
            }

            // Combos of applications that are not installed are still filled and selected, but
            // disabled.
            if (!appsWithDefaultModule[index].Installed)
                lblApp.Enabled = cmbApp.Enabled = false;
        }

        private void PopulateDefaultModulesPage()
        {
            // Assigning SelectedIndex in SetDefaultModuleCombo raises cmbAppChange; the flag stops
            // those changes from being written back to the config.
            suppressCmbAppChange = true;

            var allModules = ReadModuleList(true);
            int i = 0;
            while (i < appsWithDefaultModule.Length)
            {
                SetDefaultModuleCombo(i, allModules);
                i++;
            }
            // The index continues from appsWithDefaultModule.Length. With three apps it hides pair
            // 4 at index 3, then stops at index 4, where lblApp5 does not exist.
            while(true)
            {
                var lblApp = GetLabelForApp(i);
                var cmbApp = GetComboForApp(i);
                if (lblApp == null || cmbApp == null) break;
                lblApp.Visible = cmbApp.Visible = false;
                i++;
            }

            suppressCmbAppChange = false;
        }

        private void tab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Selecting fires before the page changes, so each page shows modules that were added,
            // renamed or removed on the other tab.
            if (e.TabPage == defaultPkcsModulesPage)
                PopulateDefaultModulesPage();
            else
            if (e.TabPage == pkcsModulesPage)
                PopulateModulesPage();
        }

        private void AddItem(string id, string name)
        {
            var item = new ModuleListItem();
            // The text is read back from the config, so the module must already be added there.
            item.Name = config.GetModuleName(id);
            item.Id = id;
            item.CanBeChanged = CanBeChanged(id);

            lstModules.Items.Add(item);
        }

        private void bAdd_Click(object sender, EventArgs e)
        {
            PkcsModuleEditDlg dlg = new PkcsModuleEditDlg();
            
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // config.Add returns the new module's id, which keys the driver parameters and the
                // new list entry.
                var moduleId = config.Add(dlg.ModuleName, dlg.DriverName);
                config.SetDriverParams(moduleId, dlg.DriverParams);
                AddItem(moduleId, dlg.ModuleName);
            }
        }

        private void lstModules_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstModules.SelectedIndex == -1)
            {
                bEdit.Enabled = bRemove.Enabled = false;
                return;
            }
            // CanBeChanged was fixed when the entry was built, so it reflects the driver at load
            // or add time.
            bEdit.Enabled = bRemove.Enabled =
                ((ModuleListItem) lstModules.SelectedItem).CanBeChanged;
        }

        private void Edit(ModuleListItem item)
        {
            if (!item.CanBeChanged) return;

            // A dialog result other than OK leaves both the entry and the config untouched.
            var dlg = new PkcsModuleEditDlg(item.Name, config.GetDriver(item.Id), config.GetDriverParams(item.Id));
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                if (dlg.ModuleName != item.Name)
                {
                    item.Name = dlg.ModuleName;
                    // The ListBox keeps the old text of an existing entry, so a renamed entry is
                    // removed and reinserted at its old position. SelectedIndex -1 is clamped to
                    // 0. For example, index 2 in a list of 5 leaves 4 entries, and the entry goes
                    // back in at Min(4, 2) = 2.
                    var selectedIndex = Math.Max(0, lstModules.SelectedIndex);
                    lstModules.Items.Remove(item);
                    lstModules.Items.Insert(Math.Min(lstModules.Items.Count, selectedIndex), item);
                    config.SetModuleName(item.Id, dlg.ModuleName);
                }
                // The driver and its parameters are written on every OK, even when they are
                // unchanged.
                config.SetDriver(item.Id,dlg.DriverName);
                config.SetDriverParams(item.Id, dlg.DriverParams);
            }
        }

        private void lstModules_DoubleClick(object sender, EventArgs e)
        {
            if (lstModules.SelectedIndex != -1) Edit((ModuleListItem)lstModules.SelectedItem);
        }

        private void bEdit_Click(object sender, EventArgs e)
        {
            if (lstModules.SelectedIndex != -1) Edit((ModuleListItem)lstModules.SelectedItem);
        }

        private void Remove(ModuleListItem item)
        {
            // This guard also covers the Delete-key path, which does not depend on the disabled
            // Remove button.
            if (!item.CanBeChanged) return;
            string question = string.Format(Resources.msgDeleteP11ModQuestion, item.Name);
            if (MessageBox.Show(this, question, Program.AppName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // The entry leaves the list before the module is removed from the config; a No answer
            // returns earlier and changes neither.
            lstModules.Items.Remove(item);
            config.Remove(item.Id);
        }

        private void bRemove_Click(object sender, EventArgs e)
        {
            if (lstModules.SelectedIndex != -1) Remove((ModuleListItem)lstModules.SelectedItem);
        }

        private void lstModules_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && lstModules.SelectedIndex != -1) 
                Remove((ModuleListItem)lstModules.SelectedItem);
        }

        /// <summary>
        /// True only while PopulateDefaultModulesPage refills the combos.
        /// </summary>
        private bool suppressCmbAppChange;
        private void cmbAppChange(object sender, EventArgs e)
        {
            if (suppressCmbAppChange) return;
            var cmbApp = (ComboBox)sender;
            // Each selection change is written to the config at once; the null-Id entry clears the
            // default, and any other entry sets it.
            if (cmbApp.SelectedItem != null)
            {
                string driverId = ((ModuleListItem)cmbApp.SelectedItem).Id; // == null, pokud si user vybere "prazdny" ovladac
                string appId = ((TelvaTorPackApplication)cmbApp.Tag).Id;
                if (driverId == null)
                {
                    config.UnsetDefaultModuleId(appId);
                }
                else
                {
                    config.SetDefaultModuleId(appId, driverId);
                }
            }
        }

        #endregion
    }
}
