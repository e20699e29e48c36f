/*
 * Runs the main window of a card manager. It hosts one card panel for whichever PKCS#11 module is
 * loaded, and it keeps the menus and toolbar in step with the current selection. After the form is
 * first shown, the module selector loads a module and raises ModuleLoaded, which builds a fresh
 * CardManagerPanel. Public Selected* methods record the selected card or object and set which
 * commands are enabled. Click handlers then pass that stored card or object, together with the
 * panel, to the card operation. Unloading, whether from a module switch, F5 or closing, goes
 * through the selector's before and after unload events, which shut down the panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.card;
using cz.ralnoria.telvator.manager.dialogs;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.manager.windows;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.pkcs11.configuration;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using Org.BouncyCastle.Cms;
namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// The PKI and data-object click handlers skip null checks, so the three selection fields and
    /// the enabled state of the items must always be changed together, through the Selected*
    /// methods.
    /// </summary>
    public class ManagerMain : Form, IFormWithActivationState
    {
        /// <summary>
        /// Owns module loading and unloading, and its events drive replacing and removing
        /// cardManager. It is created once per form, in the constructor.
        /// </summary>
        private PkcsModuleSelector pkcsModules;

        /// <summary>
        /// Null until the first ModuleLoaded, then replaced on each load. Every card operation
        /// receives it as its first argument.
        /// </summary>
        private CardManagerPanel cardManager;

        /// <summary>
        /// Set once in the constructor. Null means certificate registration is unavailable, and the
        /// register handlers test for that.
        /// </summary>
        private ICertificateRegistration certReg;

        /// <summary>
        /// The PKI object last passed to SelectedPkiObject. It is cleared by every other selection
        /// method, so at most one of this and dataObjectForMenu is non-null.
        /// </summary>
        private CardPkiObject pkiObjectForMenu;

        /// <summary>
        /// The data object last passed to SelectedDataObject. It is cleared by every other
        /// selection method.
        /// </summary>
        private CardDataObject dataObjectForMenu;

        /// <summary>
        /// The card behind the current selection. Import, restore and PIN/PUK handlers test only
        /// this field before calling into it.
        /// </summary>
        private CardInfoFull cardForMenu;

        /// <summary>
        /// Read once in the constructor, before checkPowerUserMenuItems compares it with WINDOWS.
        /// </summary>
        private TelvaTorPlatform platform;

        /// <summary>
        /// Container created in InitializeComponent that owns bigButtonImages. It is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private MenuStrip mainMenu;

        private ImageList bigButtonImages;

        /// <summary>
        /// Holds twelve buttons and two separators. Hover wiring and padding go to buttons only,
        /// but disabling goes to every item.
        /// </summary>
        private ToolStrip cardOpToolStrip;

        private ToolStripButton bImportP12;

        private ToolStripButton bDisplayCert;

        private ToolStripButton bRegisterCert;

        private ToolStripButton bExportCert;

        private ToolStripButton bImportCert;

        private ToolStripSeparator toolStripSeparator1;

        private ToolStripButton bBackupData;

        private ToolStripSeparator toolStripSeparator2;

        private ToolStripButton bVerifyPin;

        private ToolStripButton bChangePin;

        private ToolStripButton bUnblockPIN;

        private ToolStripButton bChangePuk;

        private ToolStripContainer toolStripKontejner;

        private ToolStripMenuItem fileToolStripMenuItem;

        /// <summary>
        /// Its visibility comes from the ActivationInfo setter. It is disabled after activation
        /// succeeds through either the activation dialog or the About dialog.
        /// </summary>
        public ToolStripMenuItem activationToolStripMenuItem;

        private ToolStripMenuItem exitToolStripMenuItem;

        private ToolStripMenuItem pKIObjectsToolStripMenuItem;

        private ToolStripMenuItem dataObjectsToolStripMenuItem;

        private ToolStripMenuItem pINAndPUKToolStripMenuItem;

        private ToolStripMenuItem toolsToolStripMenuItem;

        private ToolStripMenuItem helpToolStripMenuItem;

        private ToolStripMenuItem settingsToolStripMenuItem;

        private ToolStripMenuItem aboutTelvaTorManagerToolStripMenuItem;

        private ToolStripMenuItem importPKCS12ToolStripMenuItem;

        private ToolStripMenuItem importcertificateToKeyPairToolStripMenuItem;

        private ToolStripMenuItem showCertificateToolStripMenuItem;

        private ToolStripMenuItem restoreDOFromBackupToolStripMenuItem;

        private ToolStripMenuItem importDOToolStripMenuItem;

        private ToolStripMenuItem backupDOToolStripMenuItem;

        private ToolStripMenuItem exportDOToolStripMenuItem;

        private ToolStripMenuItem deleteDOToolStripMenuItem;

        private ToolStripMenuItem changeDOLabelToolStripMenuItem;

        private ToolStripMenuItem verifyPINToolStripMenuItem;

        private ToolStripMenuItem changePINToolStripMenuItem;

        private ToolStripMenuItem unlockPINToolStripMenuItem;

        private ToolStripMenuItem changePUKToolStripMenuItem;

        private ToolStripMenuItem exportCertificateToolStripMenuItem;

        private ToolStripMenuItem registerCertificateToWindowsToolStripMenuItem;

        private ToolStripMenuItem setAsdefaultToolStripMenuItem;

        private ToolStripMenuItem deleteCertificateonlyToolStripMenuItem;

        private ToolStripMenuItem deleteCertificateIncludingkeysToolStripMenuItem;

        private ToolStripMenuItem deletekeypairToolStripMenuItem;

        private ToolStripSeparator toolStripSeparator3;

        private ToolStripMenuItem changeTheCertificatelabelToolStripMenuItem;

        private ToolStripMenuItem changeThepublicKeyLabelToolStripMenuItem;

        private ToolStripMenuItem changeThePrivateKeyLabelToolStripMenuItem;

        private ToolStripMenuItem changeStrongProtectionToolStripMenuItem;

        /// <summary>
        /// Shows the hovered item's tooltip text and is reset after a module unloads.
        /// </summary>
        public MainStatusBar statusBar;

        private ToolStripStatusLabel toolStripStatusLabel1;

        private ToolStripButton bRestoreBackup;

        private ToolStripButton bImportData;

        /// <summary>
        /// Filled with module entries by pkcsModules.AddUI. It is visible only when power features
        /// are enabled.
        /// </summary>
        private PkcsModulesMenuItem pkcsModulesMenu;

        public ManagerMain()
        {
            InitializeComponent();
            // Must be read before checkPowerUserMenuItems at the end of the constructor, which
            // decides on the Windows-only File item from it.
            platform = TelvaTorEnvironment.Platform;
            Icon = Resources.TelvaTorManagerIcon;
            // Clears the top panel and re-joins the menu in row 0 and the card toolbar in row 1,
            // so the menu always sits above the toolbar whatever order the designer added them in.
            toolStripKontejner.TopToolStripPanel.Controls.Clear();
            toolStripKontejner.TopToolStripPanel.Join(mainMenu, 0);
            toolStripKontejner.TopToolStripPanel.Join(cardOpToolStrip, 1);
            pkcsModules = new PkcsModuleSelector();
            // Set right after creation, so it is already in place when AddUI and the first load
            // run.
            pkcsModules.ApplicationId = TelvaTorPackApplication.Manager.Id;
            // The handlers are attached before AddUI, and before InitAndLoadDefault runs in
            // ManagerMain_Shown, so the first module load already reaches ModuleLoaded and the
            // error dialog.
            pkcsModules.DisplayError = pkcsModules_DisplayError;
            pkcsModules.BeforeUnloadModule += pkcsModules_BeforeUnloadModule;
            pkcsModules.AfterUnloadModule += pkcsModules_AfterUnloadModule;
            pkcsModules.ModuleLoaded += pkcsModules_ModuleLoaded;
            pkcsModules.AddUI(pkcsModulesMenu);
            // Gives the toolbar its image list so the ImageKey values below can be looked up in
            // bigButtonImages.
            cardOpToolStrip.ImageList = bigButtonImages;
            // These keys must match the names given by SetKeyName for bigButtonImages in
            // InitializeComponent. A key with no match leaves the button without an image.
            bImportP12.ImageKey = "importPFX";
            bDisplayCert.ImageKey = "zobraz_podrobnosti";
            bRegisterCert.ImageKey = "registr_certif_wind";
            bExportCert.ImageKey = "export_certif";
            bImportCert.ImageKey = "import_certif";
            bImportData.ImageKey = "import_dat_objektu";
            bRestoreBackup.ImageKey = "obnoveni_dat_objektu";
            bBackupData.ImageKey = "zaloha_dat_objektu";
            bVerifyPin.ImageKey = "PIN_over";
            bChangePin.ImageKey = "PIN_zmen";
            bUnblockPIN.ImageKey = "PIN_odblok";
            bChangePuk.ImageKey = "PUK_zmen";
            // Only buttons get padding and status-bar hover. Separators are skipped.
            foreach (ToolStripItem item in cardOpToolStrip.Items)
            {
                if (item is ToolStripButton)
                {
                    item.Padding = new Padding(3);
                    item.MouseEnter += item_MouseEnter;
                    item.MouseLeave += item_MouseLeave;
                }
            }
            // With 24 by 24 images from ImageScalingSize and 3 pixels of padding on each side,
            // each button is 30 pixels tall, which fits inside the 37-pixel strip.
            cardOpToolStrip.Height = 37;
            foreach (ToolStripItem menuItem in mainMenu.Items)
            {
                if (!(menuItem is ToolStripMenuItem))
                {
                    // Turns off drop-down tooltips because each item's ToolTipText is shown in the
                    // status bar instead. Only first-level drop-down items are wired for this.
                    continue;
                }
                ((ToolStripMenuItem)menuItem).DropDown.ShowItemToolTips = false;
                foreach (ToolStripItem dropDownItem in ((ToolStripMenuItem)menuItem).DropDownItems)
                {
                    if (dropDownItem is ToolStripMenuItem)
                    {
                        dropDownItem.MouseEnter += item_MouseEnter;
                        dropDownItem.MouseLeave += item_MouseLeave;
                    }
                }
            }
            // No card is selected at start, so every card-dependent menu item and toolbar item
            // starts disabled.
            EnableControlsForNoCardSelected();
            // A null registration object hides both register commands. The click handlers also
            // check it for null.
            certReg = CertifcateRegistration.CreateInstance();
            if (certReg == null)
            {
                registerCertificateToWindowsToolStripMenuItem.Visible = false;
                bRegisterCert.Visible = false;
            }
            // Runs after the hover wiring, so an item it inserts into the File menu does not
            // report to the status bar.
            checkPowerUserMenuItems();
        }

        /// <summary>
        /// Each loaded module gets a new CardManagerPanel, which replaces whatever the content
        /// panel held before.
        /// </summary>
        private void pkcsModules_ModuleLoaded(object sender, Pkcs11Module module)
        {
            // The previous panel is not disposed here. The content panel is cleared right after,
            // so only the new panel remains in it.
            cardManager = new CardManagerPanel(module);
            toolStripKontejner.ContentPanel.Controls.Clear();
            toolStripKontejner.ContentPanel.Controls.Add(cardManager);
            cardManager.Dock = DockStyle.Fill;
            // Readers are loaded after the panel is docked and placed in the form.
            cardManager.LoadReaders();
        }

        /// <summary>
        /// Lets the panel stop using the module while the module is still loaded.
        /// </summary>
        private void pkcsModules_BeforeUnloadModule(object sender)
        {
            // Null before the first module load, so an unload at that point skips the panel.
            if (cardManager != null)
            {
                cardManager.BeforePkcsUnload();
            }
        }

        /// <summary>
        /// Clears the selection before removing and disposing the panel, so no menu handler is left
        /// holding a card or object from the unloaded module. This runs only through Invoke from
        /// pkcsModules_AfterUnloadModule.
        /// </summary>
        private void UIAfterUnloadModule()
        {
            // Resets the selection first, so the enabled state and the stored card and objects are
            // cleared before the panel they belong to is disposed.
            SelectedNothing();
            toolStripKontejner.ContentPanel.Controls.Remove(cardManager);
            if (cardManager != null)
            {
                cardManager.Dispose();
            }
            statusBar.Reset();
        }

        /// <summary>
        /// Waits for the card panel's worker threads to finish, then applies the UI changes through
        /// Invoke. Invoke runs them on the form's thread and blocks until they are done, so this
        /// handler may be raised from a thread other than the UI thread.
        /// </summary>
        private void pkcsModules_AfterUnloadModule(PkcsModuleSelector sender)
        {
            if (cardManager != null)
            {
                // Blocks the calling thread until the panel's worker threads end. Only then is the
                // UI changed through Invoke.
                cardManager.JoinPkcsThreads();
            }
            Invoke(new MethodInvoker(UIAfterUnloadModule));
        }

        /// <summary>
        /// Private and called only from the constructor, so the power-features setting is read
        /// once. Changing it in the settings dialog does not change this menu while the form is
        /// open.
        /// </summary>
        private void checkPowerUserMenuItems()
        {
            if (TelvaTorUserSettings.CreateInstance().PowerFeaturesEnabled)
            {
                pkcsModulesMenu.Visible = true;
                if (platform == TelvaTorPlatform.WINDOWS)
                {
                    // The item's text comes from Resources. Its click handler opens a separate
                    // window.
                    ToolStripMenuItem userCertMgrItem = new ToolStripMenuItem(Resources.miUserCertMgr);
                    userCertMgrItem.Click += miUserCertMgr_Click;
                    // Inserted at index 0 with a separator at index 1, ahead of the designer's
                    // activation and exit items.
                    fileToolStripMenuItem.DropDownItems.Insert(0, userCertMgrItem);
                    fileToolStripMenuItem.DropDownItems.Insert(1, new ToolStripSeparator());
                }
            }
            else
            {
                pkcsModulesMenu.Visible = false;
            }
        }

        private void miUserCertMgr_Click(object sender, EventArgs e)
        {
            // Opened modeless with Show, so each click creates another window and the main form
            // stays usable.
            new UserCertMgr().Show();
        }

        private void pkcsModules_DisplayError(string title, Exception error)
        {
            // Shows only the exception's Message, with this form as owner. Inner exceptions and
            // stack traces are not displayed.
            MessageBox.Show(this, error.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// The default module loads only once the form is visible. This way a load error is shown
        /// with this window as its owner, and the readers fill an existing panel.
        /// </summary>
        private void ManagerMain_Shown(object sender, EventArgs e)
        {
            pkcsModules.InitAndLoadDefault();
        }

        /// <summary>
        /// F5 reloads the current module. KeyPreview is set in InitializeComponent, so the form
        /// receives the key even when a child control has focus.
        /// </summary>
        private void ManagerMain_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                // Reloading runs through the selector, so the same unload and ModuleLoaded steps
                // as a switch replace the panel.
                pkcsModules.ReloadCurrentModule();
            }
        }

        /// <summary>
        /// Unloading on close runs the same before and after unload steps as a module switch, so
        /// worker threads are joined before the form goes away.
        /// </summary>
        private void ManagerMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            pkcsModules.UnloadCurrentModule();
        }

        /// <summary>
        /// A null value hides the activation item. Otherwise the item is shown, and it is enabled
        /// only while the state is NOT_ACTIVATED.
        /// </summary>
        public ActivationInfo ActivationInfo
        {
            set
            {
                if (value == null)
                {
                    activationToolStripMenuItem.Visible = false;
                    return;
                }
                activationToolStripMenuItem.Visible = true;
                // Any other state leaves the item visible but disabled.
                activationToolStripMenuItem.Enabled = value.State == ActivationState.NOT_ACTIVATED_OR_EXPIRED;
            }
        }

        private void button_EnabledChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the hovered item's tooltip text in the status bar. MouseLeave clears the message.
        /// </summary>
        private void item_MouseEnter(object sender, EventArgs e)
        {
            // The cast holds because only ToolStripItem objects, toolbar buttons and first-level
            // drop-down items, are wired to this handler.
            statusBar.MenuItemToolTipMessage = ((ToolStripItem)sender).ToolTipText;
        }

        private void item_MouseLeave(object sender, EventArgs e)
        {
            statusBar.MenuItemToolTipMessage = null;
        }

        /// <summary>
        /// Disables every item in the three object menus and every toolbar item, separators
        /// included.
        /// </summary>
        private void EnableControlsForNoCardSelected()
        {
            // The toolStripSeparator3 item is disabled along with the commands.
            foreach (ToolStripItem dropDownItem in pKIObjectsToolStripMenuItem.DropDownItems)
            {
                dropDownItem.Enabled = false;
            }
            foreach (ToolStripItem dropDownItem in dataObjectsToolStripMenuItem.DropDownItems)
            {
                dropDownItem.Enabled = false;
            }
            foreach (ToolStripItem dropDownItem in pINAndPUKToolStripMenuItem.DropDownItems)
            {
                dropDownItem.Enabled = false;
            }
            foreach (ToolStripItem item in cardOpToolStrip.Items)
            {
                item.Enabled = false;
            }
        }

        /// <summary>
        /// An empty reader offers the same actions as having nothing selected.
        /// </summary>
        public void SelectedEmptyReader()
        {
            SelectedNothing();
        }

        /// <summary>
        /// Clears the controls first, then all three selection fields. Afterwards every
        /// card-dependent handler either finds cardForMenu null or cannot be clicked.
        /// </summary>
        public void SelectedNothing()
        {
            EnableControlsForNoCardSelected();
            pkiObjectForMenu = null;
            dataObjectForMenu = null;
            cardForMenu = null;
        }

        /// <summary>
        /// Enables every PIN and PUK item, then limits the two PUK controls to cards that report
        /// CanSetPuk.
        /// </summary>
        private void EnablePinPukControlsForCardSelected(CardInfoFull card)
        {
            foreach (ToolStripItem dropDownItem in pINAndPUKToolStripMenuItem.DropDownItems)
            {
                dropDownItem.Enabled = true;
            }
            // Overrides the loop's value for this one item. For example, a card with CanSetPuk
            // false ends with verify, change PIN and unlock enabled, and change PUK disabled in
            // both the menu and the toolbar.
            changePUKToolStripMenuItem.Enabled = card.CanSetPuk;
            bVerifyPin.Enabled = true;
            bChangePin.Enabled = true;
            bUnblockPIN.Enabled = true;
            bChangePuk.Enabled = card.CanSetPuk;
        }

        /// <summary>
        /// With a card but no data object, only restore and import apply. Backup, export, delete
        /// and relabel need a selected data object.
        /// </summary>
        private void EnableDataObjectControlsForCardSelected()
        {
            foreach (ToolStripItem dropDownItem in dataObjectsToolStripMenuItem.DropDownItems)
            {
                dropDownItem.Enabled = false;
            }
            restoreDOFromBackupToolStripMenuItem.Enabled = true;
            importDOToolStripMenuItem.Enabled = true;
            // Backup is the only data button that needs a data object. Export, delete and relabel
            // appear only in the menu.
            bBackupData.Enabled = false;
            bImportData.Enabled = true;
            bRestoreBackup.Enabled = true;
        }

        /// <summary>
        /// With no PKI object selected, importing a PKCS#12 file is the only PKI action.
        /// </summary>
        private void EnablePkiControlsForCardSelected()
        {
            foreach (ToolStripItem dropDownItem in pKIObjectsToolStripMenuItem.DropDownItems)
            {
                dropDownItem.Enabled = false;
            }
            importPKCS12ToolStripMenuItem.Enabled = true;
            bImportP12.Enabled = true;
            // These four buttons need a selected PKI object, so they stay off until
            // EnableControlsForPkiObject sets them.
            bDisplayCert.Enabled = false;
            bRegisterCert.Enabled = false;
            bExportCert.Enabled = false;
            bImportCert.Enabled = false;
        }

        /// <summary>
        /// The three helpers touch separate menu items and buttons, so their order does not change
        /// the result.
        /// </summary>
        private void EnableControlsForCardSelected(CardInfoFull card)
        {
            EnablePkiControlsForCardSelected();
            EnableDataObjectControlsForCardSelected();
            EnablePinPukControlsForCardSelected(card);
        }

        /// <summary>
        /// Selecting a card drops any object selection but keeps the card for the PIN, PUK and
        /// import commands.
        /// </summary>
        public void SelectedCard(CardInfoFull card)
        {
            // card must not be null, because EnablePinPukControlsForCardSelected reads its
            // CanSetPuk.
            EnableControlsForCardSelected(card);
            pkiObjectForMenu = null;
            dataObjectForMenu = null;
            cardForMenu = card;
        }

        /// <summary>
        /// Applies the enable rules for a selected PKI object. Importing a certificate or deleting
        /// a key pair is possible only for a public key without a certificate. Deleting a
        /// certificate together with its keys needs both. Registration follows canBeRegistered
        /// alone, not hasCert.
        /// </summary>
        private void EnableControlsForPkiObject(bool hasCert, bool hasPubK, bool hasPrivK, bool canSetDefaultCert, bool canBeRegistered, bool canSetStrongProt)
        {
            // Resets the data-object items to the card-only state, because a PKI selection has no
            // data object.
            EnableDataObjectControlsForCardSelected();
            // Reads cardForMenu, so callers must assign it before calling this method.
            EnablePinPukControlsForCardSelected(cardForMenu);
            importPKCS12ToolStripMenuItem.Enabled = true;
            // Worked cases: a public key alone enables import certificate and delete key pair. A
            // certificate with a public key enables show, export, delete certificate only, and
            // delete including keys. A certificate with no public key enables the same except
            // delete including keys.
            importcertificateToKeyPairToolStripMenuItem.Enabled = !hasCert && hasPubK;
            showCertificateToolStripMenuItem.Enabled = hasCert;
            exportCertificateToolStripMenuItem.Enabled = hasCert;
            registerCertificateToWindowsToolStripMenuItem.Enabled = canBeRegistered;
            // canSetDefaultCert alone is not enough. Without a certificate the item stays
            // disabled.
            setAsdefaultToolStripMenuItem.Enabled = hasCert && canSetDefaultCert;
            deleteCertificateonlyToolStripMenuItem.Enabled = hasCert;
            deleteCertificateIncludingkeysToolStripMenuItem.Enabled = hasCert && hasPubK;
            deletekeypairToolStripMenuItem.Enabled = !hasCert && hasPubK;
            changeTheCertificatelabelToolStripMenuItem.Enabled = hasCert;
            changeThepublicKeyLabelToolStripMenuItem.Enabled = hasPubK;
            changeThePrivateKeyLabelToolStripMenuItem.Enabled = hasPrivK;
            changeStrongProtectionToolStripMenuItem.Enabled = canSetStrongProt;
            // The toolbar buttons follow the same rules as their menu twins above, so both paths
            // offer the same actions.
            bImportP12.Enabled = true;
            bDisplayCert.Enabled = hasCert;
            bRegisterCert.Enabled = canBeRegistered;
            bExportCert.Enabled = hasCert;
            bImportCert.Enabled = !hasCert && hasPubK;
        }

        /// <summary>
        /// pkiObject must not be null, because its Card and key fields are read straight away.
        /// </summary>
        public void SelectedPkiObject(CardPkiObject pkiObject, bool canSetDefaultCert, bool canSetStrongProt)
        {
            dataObjectForMenu = null;
            pkiObjectForMenu = pkiObject;
            // Must be assigned before EnableControlsForPkiObject, which reads cardForMenu for the
            // PIN and PUK rules.
            cardForMenu = pkiObject.Card;
            EnableControlsForPkiObject(pkiObject.Cert != null, pkiObject.PubKey != null, pkiObject.PrKey != null, canSetDefaultCert, pkiObject.CertCanBeRegistered, canSetStrongProt);
        }

        /// <summary>
        /// dataObject must not be null. The card is taken from it, and the PKI controls fall back
        /// to the card-only state.
        /// </summary>
        public void SelectedDataObject(CardDataObject dataObject)
        {
            dataObjectForMenu = dataObject;
            pkiObjectForMenu = null;
            cardForMenu = dataObject.Card;
            // Resets the PKI items to import only. No PKI object is selected.
            EnablePkiControlsForCardSelected();
            EnablePinPukControlsForCardSelected(dataObject.Card);
            // Enables all six data-object items, so this method does not call
            // EnableDataObjectControlsForCardSelected.
            restoreDOFromBackupToolStripMenuItem.Enabled = true;
            importDOToolStripMenuItem.Enabled = true;
            backupDOToolStripMenuItem.Enabled = true;
            exportDOToolStripMenuItem.Enabled = true;
            deleteDOToolStripMenuItem.Enabled = true;
            changeDOLabelToolStripMenuItem.Enabled = true;
            bBackupData.Enabled = true;
            bImportData.Enabled = true;
            bRestoreBackup.Enabled = true;
        }

        private void activationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivationDlg activationDlg = new ActivationDlg();
            // Only an OK result disables the item. A cancelled dialog leaves activation available.
            if (activationDlg.ShowDialog(this) == DialogResult.OK)
            {
                activationToolStripMenuItem.Enabled = false;
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutTelvaTorManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes the executing assembly to the About dialog.
            AboutDlg aboutDlg = new AboutDlg(System.Reflection.Assembly.GetExecutingAssembly());
            aboutDlg.LargeApplicationIcon = Resources.TelvaTorManager;
            // Activation can also happen from the About dialog, so that path disables the menu
            // item as well.
            aboutDlg.TelvaTorActivated += delegate
            {
                activationToolStripMenuItem.Enabled = false;
            };
            aboutDlg.ShowDialog(this);
        }

        private void bImportP12_Click(object sender, EventArgs e)
        {
            // Import acts on the card alone, so it is guarded only by cardForMenu.
            if (cardForMenu != null)
            {
                // Same call as importPKCS12ToolStripMenuItem_Click. The menu item and the toolbar
                // button share this behavior.
                cardForMenu.ImportPkcs12(cardManager);
            }
        }

        private void importPKCS12ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.ImportPkcs12(cardManager);
            }
        }

        /// <summary>
        /// No null check on pkiObjectForMenu. This item and its toolbar twin are enabled only by
        /// EnableControlsForPkiObject, after a PKI object has been selected.
        /// </summary>
        private void showCertificateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pkiObjectForMenu.ViewCertificate(cardManager);
        }

        private void bDisplayCert_Click(object sender, EventArgs e)
        {
            // Same call as the menu item. The button is enabled only when hasCert is true, so
            // pkiObjectForMenu is set when it is clicked.
            pkiObjectForMenu.ViewCertificate(cardManager);
        }

        private void registerCertificateToWindowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (certReg != null)
            {
                // pkiObjectForMenu is not checked. The item is enabled only from
                // EnableControlsForPkiObject when canBeRegistered is true.
                pkiObjectForMenu.RegisterCertificate(cardManager, certReg);
            }
        }

        private void bRegisterCert_Click(object sender, EventArgs e)
        {
            if (certReg != null)
            {
                pkiObjectForMenu.RegisterCertificate(cardManager, certReg);
            }
        }

        private void bExportCert_Click(object sender, EventArgs e)
        {
            // Enabled only with a certificate, through EnableControlsForPkiObject, in both the
            // menu and the toolbar.
            pkiObjectForMenu.ExportCertificate(cardManager);
        }

        private void exportCertificateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pkiObjectForMenu.ExportCertificate(cardManager);
        }

        private void importcertificateToKeyPairToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Enabled only for a public key with no certificate, so a key pair is always selected
            // when this runs.
            pkiObjectForMenu.ImportCertificate(cardManager);
        }

        private void bImportCert_Click(object sender, EventArgs e)
        {
            pkiObjectForMenu.ImportCertificate(cardManager);
        }

        private void deleteCertificateonlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Removes the certificate only. deleteCertificateIncludingkeysToolStripMenuItem_Click
            // is the variant that also takes the keys.
            pkiObjectForMenu.DeleteCertOnly(cardManager);
        }

        private void deleteCertificateIncludingkeysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Enabled only when both a certificate and a public key are present.
            pkiObjectForMenu.DeletePki(cardManager);
        }

        private void deletekeypairToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Enabled only for a public key with no certificate, the complement of the handler
            // above.
            pkiObjectForMenu.DeleteKeyPair(cardManager);
        }

        private void changeTheCertificatelabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each label handler is enabled by the matching flag: certificate, public key or
            // private key.
            pkiObjectForMenu.ChangeCertLabel(cardManager);
        }

        private void changeThepublicKeyLabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pkiObjectForMenu.ChangePubLabel(cardManager);
        }

        private void changeThePrivateKeyLabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pkiObjectForMenu.ChangePrivLabel(cardManager);
        }

        private void changeStrongProtectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Enabled by the canSetStrongProt argument given to SelectedPkiObject, not by any
            // field of the object.
            pkiObjectForMenu.ChangeStrongProtection(cardManager);
        }

        private void setAsdefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Enabled only when the object has a certificate and the caller passed
            // canSetDefaultCert as true.
            pkiObjectForMenu.SetAsDefaultCertificate(cardManager);
        }

        /// <summary>
        /// InitializeComponent wires this handler to restoreDOFromBackupToolStripMenuItem even
        /// though the names differ. bRestoreBackup_Click makes the same call.
        /// </summary>
        private void restoreFromBackupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.ImportDAOBackup(cardManager);
            }
        }

        private void importDOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                // Restore and import read data into the card, so they need only the card, not a
                // selected data object.
                cardForMenu.ImportDAOFromFile(cardManager);
            }
        }

        /// <summary>
        /// Like the other data-object actions, backup is enabled only by SelectedDataObject, so
        /// dataObjectForMenu is set whenever the item can be clicked.
        /// </summary>
        private void backupDOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dataObjectForMenu.BackupData(cardManager);
        }

        private void bBackupData_Click(object sender, EventArgs e)
        {
            dataObjectForMenu.BackupData(cardManager);
        }

        private void exportDOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Export, delete and relabel are enabled only by SelectedDataObject, so
            // dataObjectForMenu is set when they run.
            dataObjectForMenu.ExportData(cardManager);
        }

        private void deleteDOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dataObjectForMenu.Delete(cardManager);
        }

        private void changeDOLabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dataObjectForMenu.ChangeLabel(cardManager);
        }

        private void bVerifyPin_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                // The PIN and PUK handlers test cardForMenu even though their items are enabled
                // only when a card is selected.
                cardForMenu.VerifyPin(cardManager);
            }
        }

        private void verifyPINToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.VerifyPin(cardManager);
            }
        }

        private void changePINToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.ChangePin(cardManager);
            }
        }

        private void bChangePin_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.ChangePin(cardManager);
            }
        }

        private void bUnblockPIN_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.UnlockPin(cardManager);
            }
        }

        private void unlockPINToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.UnlockPin(cardManager);
            }
        }

        private void bChangePuk_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                // The PUK controls are enabled only when the card reports CanSetPuk.
                cardForMenu.ChangePuk(cardManager);
            }
        }

        private void changePUKToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.ChangePuk(cardManager);
            }
        }

        private void bRestoreBackup_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                cardForMenu.ImportDAOBackup(cardManager);
            }
        }

        private void bImportData_Click(object sender, EventArgs e)
        {
            if (cardForMenu != null)
            {
                // Same call as importDOToolStripMenuItem_Click.
                cardForMenu.ImportDAOFromFile(cardManager);
            }
        }

        /// <summary>
        /// The module list is refreshed after the settings dialog closes, whatever the dialog
        /// result.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SettingsDlg settingsDlg = new SettingsDlg();
            settingsDlg.ShowDialog(this);
            // Keeps the module menu in step with any module configuration changed in the dialog.
            // The loaded module is not reloaded here.
            pkcsModules.UpdateListOfModules();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns bigButtonImages, so the image list is disposed here. The form's
                // child controls, including any card panel in the content panel, are disposed by
                // base.Dispose.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, takes text and layout values from the form's resources through
        /// ApplyResources, and wires the click, Shown, KeyUp and FormClosing handlers. It names
        /// twelve images, one for each of the twelve toolbar buttons. Both strips are added to the
        /// top panel here, and the constructor then re-joins them in a fixed order. KeyPreview lets
        /// ManagerMain_KeyUp see F5 from any child control.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cz.ralnoria.telvator.manager.ManagerMain));
            toolStripKontejner = new System.Windows.Forms.ToolStripContainer();
            statusBar = new cz.ralnoria.telvator.manager.MainStatusBar();
            toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            mainMenu = new System.Windows.Forms.MenuStrip();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            activationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            pKIObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            importPKCS12ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            importcertificateToKeyPairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            showCertificateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exportCertificateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            registerCertificateToWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            setAsdefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deleteCertificateonlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deleteCertificateIncludingkeysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deletekeypairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            changeTheCertificatelabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            changeThepublicKeyLabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            changeThePrivateKeyLabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            changeStrongProtectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            dataObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            restoreDOFromBackupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            importDOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            backupDOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exportDOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deleteDOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            changeDOLabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            pINAndPUKToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            verifyPINToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            changePINToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            unlockPINToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            changePUKToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            pkcsModulesMenu = new cz.ralnoria.telvator.pkcs11.configuration.PkcsModulesMenuItem();
            settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            aboutTelvaTorManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            cardOpToolStrip = new System.Windows.Forms.ToolStrip();
            bImportP12 = new System.Windows.Forms.ToolStripButton();
            bDisplayCert = new System.Windows.Forms.ToolStripButton();
            bRegisterCert = new System.Windows.Forms.ToolStripButton();
            bExportCert = new System.Windows.Forms.ToolStripButton();
            bImportCert = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            bRestoreBackup = new System.Windows.Forms.ToolStripButton();
            bImportData = new System.Windows.Forms.ToolStripButton();
            bBackupData = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            bVerifyPin = new System.Windows.Forms.ToolStripButton();
            bChangePin = new System.Windows.Forms.ToolStripButton();
            bUnblockPIN = new System.Windows.Forms.ToolStripButton();
            bChangePuk = new System.Windows.Forms.ToolStripButton();
            bigButtonImages = new System.Windows.Forms.ImageList(components);
            toolStripKontejner.BottomToolStripPanel.SuspendLayout();
            toolStripKontejner.TopToolStripPanel.SuspendLayout();
            toolStripKontejner.SuspendLayout();
            statusBar.SuspendLayout();
            mainMenu.SuspendLayout();
            cardOpToolStrip.SuspendLayout();
            SuspendLayout();
            toolStripKontejner.BottomToolStripPanel.Controls.Add(statusBar);
            resources.ApplyResources(toolStripKontejner.ContentPanel, "toolStripKontejner.ContentPanel");
            resources.ApplyResources(toolStripKontejner, "toolStripKontejner");
            toolStripKontejner.Name = "toolStripKontejner";
            toolStripKontejner.TopToolStripPanel.Controls.Add(mainMenu);
            toolStripKontejner.TopToolStripPanel.Controls.Add(cardOpToolStrip);
            resources.ApplyResources(statusBar, "statusBar");
            statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { toolStripStatusLabel1 });
            statusBar.MenuItemToolTipMessage = null;
            statusBar.MessageLabelIndex = 0;
            statusBar.Name = "statusBar";
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(toolStripStatusLabel1, "toolStripStatusLabel1");
            resources.ApplyResources(mainMenu, "mainMenu");
            mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[6] { fileToolStripMenuItem, pKIObjectsToolStripMenuItem, dataObjectsToolStripMenuItem, pINAndPUKToolStripMenuItem, toolsToolStripMenuItem, helpToolStripMenuItem });
            mainMenu.Name = "mainMenu";
            fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[2] { activationToolStripMenuItem, exitToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(fileToolStripMenuItem, "fileToolStripMenuItem");
            activationToolStripMenuItem.Name = "activationToolStripMenuItem";
            resources.ApplyResources(activationToolStripMenuItem, "activationToolStripMenuItem");
            activationToolStripMenuItem.Click += new System.EventHandler(activationToolStripMenuItem_Click);
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(exitToolStripMenuItem, "exitToolStripMenuItem");
            exitToolStripMenuItem.Click += new System.EventHandler(exitToolStripMenuItem_Click);
            pKIObjectsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[14] { importPKCS12ToolStripMenuItem, importcertificateToKeyPairToolStripMenuItem, showCertificateToolStripMenuItem, exportCertificateToolStripMenuItem, registerCertificateToWindowsToolStripMenuItem, setAsdefaultToolStripMenuItem, deleteCertificateonlyToolStripMenuItem, deleteCertificateIncludingkeysToolStripMenuItem, deletekeypairToolStripMenuItem, toolStripSeparator3, changeTheCertificatelabelToolStripMenuItem, changeThepublicKeyLabelToolStripMenuItem, changeThePrivateKeyLabelToolStripMenuItem, changeStrongProtectionToolStripMenuItem });
            pKIObjectsToolStripMenuItem.Name = "pKIObjectsToolStripMenuItem";
            resources.ApplyResources(pKIObjectsToolStripMenuItem, "pKIObjectsToolStripMenuItem");
            importPKCS12ToolStripMenuItem.Name = "importPKCS12ToolStripMenuItem";
            resources.ApplyResources(importPKCS12ToolStripMenuItem, "importPKCS12ToolStripMenuItem");
            importPKCS12ToolStripMenuItem.Click += new System.EventHandler(importPKCS12ToolStripMenuItem_Click);
            importcertificateToKeyPairToolStripMenuItem.Name = "importcertificateToKeyPairToolStripMenuItem";
            resources.ApplyResources(importcertificateToKeyPairToolStripMenuItem, "importcertificateToKeyPairToolStripMenuItem");
            importcertificateToKeyPairToolStripMenuItem.Click += new System.EventHandler(importcertificateToKeyPairToolStripMenuItem_Click);
            showCertificateToolStripMenuItem.Name = "showCertificateToolStripMenuItem";
            resources.ApplyResources(showCertificateToolStripMenuItem, "showCertificateToolStripMenuItem");
            showCertificateToolStripMenuItem.Click += new System.EventHandler(showCertificateToolStripMenuItem_Click);
            exportCertificateToolStripMenuItem.Name = "exportCertificateToolStripMenuItem";
            resources.ApplyResources(exportCertificateToolStripMenuItem, "exportCertificateToolStripMenuItem");
            exportCertificateToolStripMenuItem.Click += new System.EventHandler(exportCertificateToolStripMenuItem_Click);
            registerCertificateToWindowsToolStripMenuItem.Name = "registerCertificateToWindowsToolStripMenuItem";
            resources.ApplyResources(registerCertificateToWindowsToolStripMenuItem, "registerCertificateToWindowsToolStripMenuItem");
            registerCertificateToWindowsToolStripMenuItem.Click += new System.EventHandler(registerCertificateToWindowsToolStripMenuItem_Click);
            setAsdefaultToolStripMenuItem.Name = "setAsdefaultToolStripMenuItem";
            resources.ApplyResources(setAsdefaultToolStripMenuItem, "setAsdefaultToolStripMenuItem");
            setAsdefaultToolStripMenuItem.Click += new System.EventHandler(setAsdefaultToolStripMenuItem_Click);
            deleteCertificateonlyToolStripMenuItem.Name = "deleteCertificateonlyToolStripMenuItem";
            resources.ApplyResources(deleteCertificateonlyToolStripMenuItem, "deleteCertificateonlyToolStripMenuItem");
            deleteCertificateonlyToolStripMenuItem.Click += new System.EventHandler(deleteCertificateonlyToolStripMenuItem_Click);
            deleteCertificateIncludingkeysToolStripMenuItem.Name = "deleteCertificateIncludingkeysToolStripMenuItem";
            resources.ApplyResources(deleteCertificateIncludingkeysToolStripMenuItem, "deleteCertificateIncludingkeysToolStripMenuItem");
            deleteCertificateIncludingkeysToolStripMenuItem.Click += new System.EventHandler(deleteCertificateIncludingkeysToolStripMenuItem_Click);
            deletekeypairToolStripMenuItem.Name = "deletekeypairToolStripMenuItem";
            resources.ApplyResources(deletekeypairToolStripMenuItem, "deletekeypairToolStripMenuItem");
            deletekeypairToolStripMenuItem.Click += new System.EventHandler(deletekeypairToolStripMenuItem_Click);
            toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
            changeTheCertificatelabelToolStripMenuItem.Name = "changeTheCertificatelabelToolStripMenuItem";
            resources.ApplyResources(changeTheCertificatelabelToolStripMenuItem, "changeTheCertificatelabelToolStripMenuItem");
            changeTheCertificatelabelToolStripMenuItem.Click += new System.EventHandler(changeTheCertificatelabelToolStripMenuItem_Click);
            changeThepublicKeyLabelToolStripMenuItem.Name = "changeThepublicKeyLabelToolStripMenuItem";
            resources.ApplyResources(changeThepublicKeyLabelToolStripMenuItem, "changeThepublicKeyLabelToolStripMenuItem");
            changeThepublicKeyLabelToolStripMenuItem.Click += new System.EventHandler(changeThepublicKeyLabelToolStripMenuItem_Click);
            changeThePrivateKeyLabelToolStripMenuItem.Name = "changeThePrivateKeyLabelToolStripMenuItem";
            resources.ApplyResources(changeThePrivateKeyLabelToolStripMenuItem, "changeThePrivateKeyLabelToolStripMenuItem");
            changeThePrivateKeyLabelToolStripMenuItem.Click += new System.EventHandler(changeThePrivateKeyLabelToolStripMenuItem_Click);
            changeStrongProtectionToolStripMenuItem.Name = "changeStrongProtectionToolStripMenuItem";
            resources.ApplyResources(changeStrongProtectionToolStripMenuItem, "changeStrongProtectionToolStripMenuItem");
            changeStrongProtectionToolStripMenuItem.Click += new System.EventHandler(changeStrongProtectionToolStripMenuItem_Click);
            dataObjectsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[6] { restoreDOFromBackupToolStripMenuItem, importDOToolStripMenuItem, backupDOToolStripMenuItem, exportDOToolStripMenuItem, deleteDOToolStripMenuItem, changeDOLabelToolStripMenuItem });
            dataObjectsToolStripMenuItem.Name = "dataObjectsToolStripMenuItem";
            resources.ApplyResources(dataObjectsToolStripMenuItem, "dataObjectsToolStripMenuItem");
            restoreDOFromBackupToolStripMenuItem.Name = "restoreDOFromBackupToolStripMenuItem";
            resources.ApplyResources(restoreDOFromBackupToolStripMenuItem, "restoreDOFromBackupToolStripMenuItem");
            restoreDOFromBackupToolStripMenuItem.Click += new System.EventHandler(restoreFromBackupToolStripMenuItem_Click);
            importDOToolStripMenuItem.Name = "importDOToolStripMenuItem";
            resources.ApplyResources(importDOToolStripMenuItem, "importDOToolStripMenuItem");
            importDOToolStripMenuItem.Click += new System.EventHandler(importDOToolStripMenuItem_Click);
            backupDOToolStripMenuItem.Name = "backupDOToolStripMenuItem";
            resources.ApplyResources(backupDOToolStripMenuItem, "backupDOToolStripMenuItem");
            backupDOToolStripMenuItem.Click += new System.EventHandler(backupDOToolStripMenuItem_Click);
            exportDOToolStripMenuItem.Name = "exportDOToolStripMenuItem";
            resources.ApplyResources(exportDOToolStripMenuItem, "exportDOToolStripMenuItem");
            exportDOToolStripMenuItem.Click += new System.EventHandler(exportDOToolStripMenuItem_Click);
            deleteDOToolStripMenuItem.Name = "deleteDOToolStripMenuItem";
            resources.ApplyResources(deleteDOToolStripMenuItem, "deleteDOToolStripMenuItem");
            deleteDOToolStripMenuItem.Click += new System.EventHandler(deleteDOToolStripMenuItem_Click);
            changeDOLabelToolStripMenuItem.Name = "changeDOLabelToolStripMenuItem";
            resources.ApplyResources(changeDOLabelToolStripMenuItem, "changeDOLabelToolStripMenuItem");
            changeDOLabelToolStripMenuItem.Click += new System.EventHandler(changeDOLabelToolStripMenuItem_Click);
            pINAndPUKToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[4] { verifyPINToolStripMenuItem, changePINToolStripMenuItem, unlockPINToolStripMenuItem, changePUKToolStripMenuItem });
            pINAndPUKToolStripMenuItem.Name = "pINAndPUKToolStripMenuItem";
            resources.ApplyResources(pINAndPUKToolStripMenuItem, "pINAndPUKToolStripMenuItem");
            verifyPINToolStripMenuItem.Name = "verifyPINToolStripMenuItem";
            resources.ApplyResources(verifyPINToolStripMenuItem, "verifyPINToolStripMenuItem");
            verifyPINToolStripMenuItem.Click += new System.EventHandler(verifyPINToolStripMenuItem_Click);
            changePINToolStripMenuItem.Name = "changePINToolStripMenuItem";
            resources.ApplyResources(changePINToolStripMenuItem, "changePINToolStripMenuItem");
            changePINToolStripMenuItem.Click += new System.EventHandler(changePINToolStripMenuItem_Click);
            unlockPINToolStripMenuItem.Name = "unlockPINToolStripMenuItem";
            resources.ApplyResources(unlockPINToolStripMenuItem, "unlockPINToolStripMenuItem");
            unlockPINToolStripMenuItem.Click += new System.EventHandler(unlockPINToolStripMenuItem_Click);
            changePUKToolStripMenuItem.Name = "changePUKToolStripMenuItem";
            resources.ApplyResources(changePUKToolStripMenuItem, "changePUKToolStripMenuItem");
            changePUKToolStripMenuItem.Click += new System.EventHandler(changePUKToolStripMenuItem_Click);
            toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[2] { pkcsModulesMenu, settingsToolStripMenuItem });
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(toolsToolStripMenuItem, "toolsToolStripMenuItem");
            resources.ApplyResources(pkcsModulesMenu, "pkcsModulesMenu");
            pkcsModulesMenu.Name = "pkcsModulesMenu";
            settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            resources.ApplyResources(settingsToolStripMenuItem, "settingsToolStripMenuItem");
            settingsToolStripMenuItem.Click += new System.EventHandler(settingsToolStripMenuItem_Click);
            helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[1] { aboutTelvaTorManagerToolStripMenuItem });
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(helpToolStripMenuItem, "helpToolStripMenuItem");
            aboutTelvaTorManagerToolStripMenuItem.Name = "aboutTelvaTorManagerToolStripMenuItem";
            resources.ApplyResources(aboutTelvaTorManagerToolStripMenuItem, "aboutTelvaTorManagerToolStripMenuItem");
            aboutTelvaTorManagerToolStripMenuItem.Click += new System.EventHandler(aboutTelvaTorManagerToolStripMenuItem_Click);
            resources.ApplyResources(cardOpToolStrip, "cardOpToolStrip");
            cardOpToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            cardOpToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[14] { bImportP12, bDisplayCert, bRegisterCert, bExportCert, bImportCert, toolStripSeparator1, bRestoreBackup, bImportData, bBackupData, toolStripSeparator2, bVerifyPin, bChangePin, bUnblockPIN, bChangePuk });
            cardOpToolStrip.Name = "cardOpToolStrip";
            bImportP12.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bImportP12, "bImportP12");
            bImportP12.Name = "bImportP12";
            bImportP12.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bImportP12.Click += new System.EventHandler(bImportP12_Click);
            bDisplayCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bDisplayCert, "bDisplayCert");
            bDisplayCert.Name = "bDisplayCert";
            bDisplayCert.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bDisplayCert.Click += new System.EventHandler(bDisplayCert_Click);
            bRegisterCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bRegisterCert, "bRegisterCert");
            bRegisterCert.Name = "bRegisterCert";
            bRegisterCert.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bRegisterCert.Click += new System.EventHandler(bRegisterCert_Click);
            bExportCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bExportCert, "bExportCert");
            bExportCert.Name = "bExportCert";
            bExportCert.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bExportCert.Click += new System.EventHandler(bExportCert_Click);
            bImportCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bImportCert, "bImportCert");
            bImportCert.Name = "bImportCert";
            bImportCert.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bImportCert.Click += new System.EventHandler(bImportCert_Click);
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            bRestoreBackup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bRestoreBackup, "bRestoreBackup");
            bRestoreBackup.Name = "bRestoreBackup";
            bRestoreBackup.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bRestoreBackup.Click += new System.EventHandler(bRestoreBackup_Click);
            bImportData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bImportData, "bImportData");
            bImportData.Name = "bImportData";
            bImportData.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bImportData.Click += new System.EventHandler(bImportData_Click);
            bBackupData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bBackupData, "bBackupData");
            bBackupData.Name = "bBackupData";
            bBackupData.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bBackupData.Click += new System.EventHandler(bBackupData_Click);
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            bVerifyPin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bVerifyPin, "bVerifyPin");
            bVerifyPin.Name = "bVerifyPin";
            bVerifyPin.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bVerifyPin.Click += new System.EventHandler(bVerifyPin_Click);
            bChangePin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bChangePin, "bChangePin");
            bChangePin.Name = "bChangePin";
            bChangePin.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bChangePin.Click += new System.EventHandler(bChangePin_Click);
            bUnblockPIN.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bUnblockPIN, "bUnblockPIN");
            bUnblockPIN.Name = "bUnblockPIN";
            bUnblockPIN.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bUnblockPIN.Click += new System.EventHandler(bUnblockPIN_Click);
            bChangePuk.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(bChangePuk, "bChangePuk");
            bChangePuk.Name = "bChangePuk";
            bChangePuk.EnabledChanged += new System.EventHandler(button_EnabledChanged);
            bChangePuk.Click += new System.EventHandler(bChangePuk_Click);
            bigButtonImages.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("bigButtonImages.ImageStream");
            bigButtonImages.TransparentColor = System.Drawing.Color.Transparent;
            bigButtonImages.Images.SetKeyName(0, "importPFX");
            bigButtonImages.Images.SetKeyName(1, "export_certif");
            bigButtonImages.Images.SetKeyName(2, "import_certif");
            bigButtonImages.Images.SetKeyName(3, "PIN_odblok");
            bigButtonImages.Images.SetKeyName(4, "PIN_over");
            bigButtonImages.Images.SetKeyName(5, "PIN_zmen");
            bigButtonImages.Images.SetKeyName(6, "PUK_zmen");
            bigButtonImages.Images.SetKeyName(7, "registr_certif_wind");
            bigButtonImages.Images.SetKeyName(8, "zaloha_dat_objektu");
            bigButtonImages.Images.SetKeyName(9, "zobraz_podrobnosti");
            bigButtonImages.Images.SetKeyName(10, "import_dat_objektu");
            bigButtonImages.Images.SetKeyName(11, "obnoveni_dat_objektu");
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(toolStripKontejner);
            base.KeyPreview = true;
            base.MainMenuStrip = mainMenu;
            base.Name = "ManagerMain";
            base.Shown += new System.EventHandler(ManagerMain_Shown);
            base.KeyUp += new System.Windows.Forms.KeyEventHandler(ManagerMain_KeyUp);
            base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ManagerMain_FormClosing);
            toolStripKontejner.BottomToolStripPanel.ResumeLayout(false);
            toolStripKontejner.BottomToolStripPanel.PerformLayout();
            toolStripKontejner.TopToolStripPanel.ResumeLayout(false);
            toolStripKontejner.TopToolStripPanel.PerformLayout();
            toolStripKontejner.ResumeLayout(false);
            toolStripKontejner.PerformLayout();
            statusBar.ResumeLayout(false);
            statusBar.PerformLayout();
            mainMenu.ResumeLayout(false);
            mainMenu.PerformLayout();
            cardOpToolStrip.ResumeLayout(false);
            cardOpToolStrip.PerformLayout();
            ResumeLayout(false);
        }
    }
}
