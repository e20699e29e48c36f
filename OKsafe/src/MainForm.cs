using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.GUI;
using cz.ralnoria.telvator.safe.GUI.Dialogs;
using cz.ralnoria.telvator.safe.GUI.Helpers;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;

using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.pkcs11.configuration;

namespace cz.ralnoria.telvator.safe {
    internal partial class MainForm : Form, IFormWithOnRun {

        /// <summary>
        /// Modul æipové karty
        /// </summary>
        private Pkcs11Module pkcs11 = null;

        /// <summary>
        /// Monitor slotù
        /// </summary>
        private SlotEventMonitor slotMonitor = null;

        /// <summary>
        /// Modul pro výbìr PKCS#11 ovladaèe
        /// </summary>
        private PkcsModuleSelector moduleSelector = new PkcsModuleSelector();

        /// <summary>
        /// Služba automatického pøepisu hodnot do GUI pozadovaných aplikací pomocí klávesové zkratky CTRL+ALT+F8
        /// </summary>
        private AutoTypeHotKeyService autoTypeService;

        /// <summary>
        /// Služba webového serveru pro listování polí všech datových úložišš
        /// </summary>
        private WebPageHTTPServerService webPageService;

        /// <summary>
        /// Seznam služeb, které provozuje tato aplikace
        /// </summary>
        private List<ISafeService> servicesList = new List<ISafeService>();

        /// <summary>
        /// Sinalizuje zda došlo k uzavøení aplikace
        /// </summary>
        private bool isUnloading = false;

        /// <summary>
        /// Umožòuje regulovat vypínání událostí, které nejsou potøeba pro výkon operace
        /// </summary>
        private bool isConverting = false;

        /// <summary>
        /// Signature used to send provider insertion and removal to the UI thread.
        /// </summary>
        private delegate void TokenStatusChangedProc(IDataProvider provider);

        // ###### Konstuktor, destruktor ###################################################################################

        /// <summary>
        /// Výchozí konstruktor
        /// </summary>
        public MainForm() {
            InitializeComponent();

            // vložení výchozího ovládacího prvku do prostoru obsahu záznamu
            InsertControlPanel(new ControlInsertCardMessage());

            // pøiøazení pøíznaku pro zobrazení do nabídky stroje
            this.toolbar.ImageList = this.imageListToolbar;
            // These keys must match the names given in imageListToolbar.
            this.btnAddApplication.ImageKey = "zaznam_aplikace_pridat_16.png";
            this.btnAddWebPage.ImageKey = "zaznam_www_pridat_16.png";
            this.btnAddNote.ImageKey = "zaznam_poznamka_pridat_16.png";
            this.btnRemoveRecord.ImageKey = "zaznam_smazat_16.png";
            // Mono sizes a tool strip text box by its text, so an empty search box would vanish.
            this.cmbSearch.TextBox.MinimumSize = new System.Drawing.Size(160, 0);
        }

        /// <summary>
        /// Obnovení posledního stavu okna pøed spuštìním
        /// </summary>
        public bool OnBeforeRun() {
            // No saved window state exists on first run, so the form keeps its designer layout.
            if (Settings.Default.LastWindowState != null) {
                Settings.Default.LastWindowState.ApplyTo(this);
            }

            return true;
        }

        public void OnAfterRun() {
            // Mono's Application.Exit raises FormClosing but not FormClosed, so the module, the
            // services and the tray icon are shut down here when FormClosed has not done it.
            if (!this.isUnloading) {
                MainForm_FormClosed(this, null);
                this.notifyIcon.Dispose();
            }
        }


        // ###### Event handlers ###########################################################################################

        /// <summary>
        /// Event handler for Form Load event
        /// 
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e) {

            // Nastavení dìlící liny tak, aby byly viditelné obì oblasti
            var splitterDistance = this.container.Width / 2;
            // The split is set to half the width only if both panels keep their minimum sizes.
            // Otherwise the designer value stays.
            if (this.container.Panel1MinSize <= splitterDistance
                && this.container.Width - this.container.Panel2MinSize - this.container.SplitterWidth >= splitterDistance) {

                this.container.SplitterDistance = splitterDistance;
            }

            // Nastavení identifikace aplikace pøi výbìru PKCS#11 modulu
            this.moduleSelector.ApplicationId = TelvaTorPackApplication.Safe.Id;

            // Funkce následující událostí je obsluhována asynchronnì
            this.moduleSelector.ModuleLoaded += new PkcsSelectorModuleLoadedEventHandler(this.moduleSelector_ModuleLoaded);

            // Funkce následující událostí je obsluhována blokujícím zpùsobem
            this.moduleSelector.DisplayError = new PkcsSelectorDisplayErrorMessage(this.moduleSelector_DisplayError);

            // Naètení výchozího PKCS#11 modulu
            this.moduleSelector.InitAndLoadDefault();

            // spuštìní služby pro pøepis hodnot aplikace
            this.autoTypeService = new AutoTypeHotKeyService(AppSettings.AutoTypeHotKey, this);
            // Services report their problems through MessageRequest, which is shown as tray
            // balloons.
            this.autoTypeService.MessageRequest +=new ShowMessageHandler(Service_MessageRequest);
            this.autoTypeService.Start();
            this.servicesList.Add(this.autoTypeService);

            // spuštìní služby loklaního webového serveru pro zobrazování záznamù obsahující webové stránky
            this.webPageService = new WebPageHTTPServerService();
            this.webPageService.WebPageRecordCreated += new RecordModifiedHandler(webPageService_WebPageRecordCreated);
            this.webPageService.WebPageRecordUpdated += new RecordModifiedHandler(webPageService_WebPageRecordUpdated);
            this.webPageService.MessageRequest += new ShowMessageHandler(Service_MessageRequest);
            this.webPageService.Start();
            this.servicesList.Add(this.webPageService);
        }

        /// <summary>
        /// Metoda volaná po akceptování nového souboru PKCS#11 modulu
        /// </summary>
        /// 
        /// <param name="sender">initializing PKCS#11 module selector</param>
        /// <param name="module">loaded PKCS#11 module</param>
        private void moduleSelector_ModuleLoaded(PkcsModuleSelector sender, Pkcs11Module module) {

            // The module is kept here so it can be finalized when the form closes.
            this.pkcs11 = module;

            this.slotMonitor = new SlotEventMonitor(module);
            this.slotMonitor.CardInserted += new SlotEventHandler(slotMonitor_CardInserted);
            this.slotMonitor.CardRemoved += new SlotEventHandler(slotMonitor_CardRemoved);
            this.slotMonitor.SlotDisappeared += new SlotDisappearedEventHandler(slotMonitor_SlotDisappeared);
            this.slotMonitor.ThreadTerminated += new SlotMonitorThreadTerminatedEventHandler(slotMonitor_ThreadTerminated);

            // The monitor starts before the cards that are already present are read, so they are
            // added directly here rather than through CardInserted.
            this.slotMonitor.Start();

            // naètení pøítomné karty
            Slot[] slotList = module.GetSlotList();
            
            foreach (Slot slot in slotList) {
                if (slot.IsCardPresent) {
                    try {
                        // vytvoøení objektu IDataProvider
                        IDataProvider dataProvider = new SmartCard(slot);
                        dataProvider.DataAvaliableChanged += new DataAvaliableHandler(this.data_avaliable);
                        this.treeDataProviders.AddProvider(dataProvider);
                    }
                    catch {
                        // Token pravdìpodobnì není podporován touto aplikací, je ignorován.
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Událost volaná pøi skonèení monitorovací nití slotu
        /// </summary>
        private void slotMonitor_ThreadTerminated(SlotEventMonitor monitor, Exception error) {

            MethodInvoker method = null;

            try {
                if (method == null) method = delegate {
                    // Pokud monitorování slotù pøestane fungovat a aplikace nebyla ukonèena, je
                    // zobrazena chybová hláška
                    if (error != null && !this.isUnloading) {
                        // The error is shown only when the monitor thread ended with an exception
                        // while the application was still running.
                        TelvaTorApplication.ShowError(this, error.Message);
                    }
                };

                // BeginInvoke can throw once the window handle is gone during shutdown. The empty
                // catch ignores that case.
                this.BeginInvoke(method);
            }
            catch { }
        }

        /// <summary>
        /// Událost je volána v pøípadì chyby pøi výbìru PKCS#11 modulu
        /// </summary>
        private void moduleSelector_DisplayError(string title, Exception error) {
            TelvaTorApplication.ShowError(this, error.Message);
        }

        /// <summary>
        /// Metoda asynchronnì pro zobrazení událostí události z lokálního HTTP serveru.
        /// </summary>
        private void Service_MessageRequest(IDataProvider provider, ServiceMessageType messageType) {
            // Services raise this event from their own threads, so the balloon is shown through
            // BeginInvoke on the UI thread. Message types not listed below fall into the default
            // branch and show nothing.
            this.BeginInvoke(new MethodInvoker(delegate {

                switch (messageType) {
                    // nezobrazit nic
                    default: break;
                     
                    case ServiceMessageType.GENERIC_ERROR:
                        notifyIcon.ShowBalloonTip(1000, TelvaTorApplication.AppTitle,Resources.SERVICE_UNKNOWN_ERROR, ToolTipIcon.Error);
                        break;
            
                    // Nebylo nalezeno žádné úložištì s pøidìleným pøístupem
                    case ServiceMessageType.NO_PROVIDER:
                        notifyIcon.ShowBalloonTip(1000, TelvaTorApplication.AppTitle, Resources.SERVICE_NO_AUTHORIZED_PROVIDER, ToolTipIcon.Warning);
                        break;

                    // Úložištì pro požadovaný záznam je pouze pro ètení
                    case ServiceMessageType.READ_ONLY_PROVIDER:
                        notifyIcon.ShowBalloonTip(1000,TelvaTorApplication.AppTitle, Resources.SERVICE_READONLY_PROVIDER, ToolTipIcon.Error);
                        break;

                    // Nebyl nalezen export záznamy požadované aplikaci
                    case ServiceMessageType.NO_RECORD_FOUND:
                        notifyIcon.ShowBalloonTip(1000, TelvaTorApplication.AppTitle, Resources.SERVICE_NO_MATCHED_RECORD_FOUND, ToolTipIcon.Error);
                        break;
                }                
            }));
        }

        /// <summary>
        /// Metoda asynchronnì volaná pøi editaci záznamu pole URL z lokálního HTTP serveru.
        /// </summary>
        private void webPageService_WebPageRecordUpdated(IDataProvider provider, IWebPageRecord record) {
            this.BeginInvoke(new MethodInvoker(delegate {
                this.treeDataProviders.RemoveRecord(record);
                this.treeDataProviders.AddRecord(provider, record);
            }));
        }

        /// <summary>
        /// Metoda asynchronnì pro pøidání vytvoøeného záznamu do stromu pøes HTTP server.
        /// </summary>
        private void webPageService_WebPageRecordCreated(IDataProvider provider, IWebPageRecord record) {
            this.BeginInvoke(new MethodInvoker(() => {
                this.treeDataProviders.AddRecord(provider, record);
            }));
        }

        /// <summary>
        /// Událost volaná pøi odebrání všech slotù které jsou spojeny s žetonem vložené karty
        /// </summary>
        private void slotMonitor_SlotDisappeared() {
            // Pokud vznikne situace, kdy token smart karty již nemá fyzický pøíslušenství u jednotky ètecí smart karet
            // je zajištìno, že dojde k uzavøení karty i pøes to, že event monitor neoznámí event "token was removed".
            foreach (IDataProvider dataProvider in this.treeDataProviders.Providers) {
                // The reader can go away without a removal event. Every smart card provider is
                // therefore checked here, and each missing card goes through the normal removal
                // path.
                if (dataProvider is ISmartCard) {
                    ISmartCard smartCard = (ISmartCard)dataProvider;
                    bool isCardLost = false;

                    // If reading the card presence throws, the card is treated as lost. A slot
                    // that has vanished then still closes its provider.
                    try { isCardLost = !smartCard.CardSlot.IsCardPresent; }
                    catch { isCardLost = true; }
                    finally {
                        if (isCardLost) {
                            slotMonitor_CardRemoved(smartCard.CardSlot);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Událost volaná pøi vložení karty do slotu
        /// </summary>
        private void slotMonitor_CardInserted(Slot slot) {
            IDataProvider dataProvider;
            MethodInvoker delegatingFunction = null;

            try {
                // Pokud existují otevøené slot s tímto slotem odeberu je ze seznamu
                foreach (IDataProvider dataProv in this.treeDataProviders.DataAvaliableProviders) {

                    // nevím proè, ale pøi pøejmenování slotu nesouhlasí reference v treeview tagu
                    // a proto bylo zamìøeno na zjiišèování slot indexu
                    if (dataProv is ISmartCard && ((dataProv as ISmartCard).CardSlot == slot)) {
                        // A provider that is still open for the same slot is closed first, so a
                        // card that is re-inserted without a removal event is never listed twice.
                        // Slots are compared by CardSlot, not by the tree node tag.
                        this.slotMonitor_CardRemoved((dataProv as ISmartCard).CardSlot);
                    }
                }

                // vytvoøení objektu IDataProvider
                dataProvider = new SmartCard(slot);
                dataProvider.DataAvaliableChanged += new DataAvaliableHandler(this.data_avaliable);
                // This handler runs on the slot monitor thread. The new provider is handed to the
                // UI thread, and only there is it added to the tree and the PIN requested.
                this.BeginInvoke(new TokenStatusChangedProc(this.DataProvider_TokenInserted), new Object[] { dataProvider });
            }
            catch {
                // Karta pravdìpodobnì není okZEP, je ignorována.
                System.Threading.Thread.Sleep(250); // Je nutno èekat, jinak se to všude proflákne

                // The card is checked again after the pause. If the card is still present, it is
                // one the application cannot read, and the user is told. If it is gone, it was
                // pulled during setup, and nothing is shown.
                if (delegatingFunction == null) delegatingFunction = delegate {

                    // Pokud slot pøi inicializaci karty stále obsahuje kartu, pak se jená o kartu, kterou aplikace nepodporuje
                    // v opaèném pøípadì se jedná o chybu.
                    if (slot.IsCardPresent) {
                        TelvaTorApplication.ShowMessage(this, Resources.MSG_CARD_NOT_SUPPORTED);
                    }
                };

                this.BeginInvoke(delegatingFunction);
            }
        }

        /// <summary>
        /// Událost volaná po vysunutí karty ze slotu
        /// </summary>
        private void slotMonitor_CardRemoved(Slot slot) {
            IDataProvider foundDataProvider = null;
            // Only the first provider bound to this slot is removed. If no provider matches, the
            // call does nothing.
            foreach (IDataProvider dataProvider in this.treeDataProviders.Providers) {
                if ((dataProvider is ISmartCard) && ((ISmartCard)dataProvider).CardSlot == slot) {
                    foundDataProvider = dataProvider;
                    break;
                }
            }

            if (foundDataProvider != null) {
                // Removal is marshalled to the UI thread because this is called from the monitor
                // thread as well as from the UI.
                this.BeginInvoke(new TokenStatusChangedProc(this.DataProvider_TokenRemoved), new Object[] { foundDataProvider });
            }
        }

        /// <summary>
        /// Zobrazení PIN formuláøe pokud je vyžadován PIN. Tato metoda je volaná pøi výbìru dataprovideru 
        /// v TreeView
        /// 
        /// </summary>
        private void DataProvider_TokenInserted(IDataProvider provider) {

            // pokud je mód treeView nastaven na jedno ovládání (refeence pro smart kartu)
            // není umožnìno vložit do seznamu více než jednu kartu
            if (treeDataProviders.ProviderMode == TreeDataProvidersMode.ONE_AUTHORIZED_DATAPROVIDER
                && (provider is ISmartCard)
                && treeDataProviders.HasProvider
                && (treeDataProviders.Providers[0] is ISmartCard)) {

                return;
            }

            // pøidání nového provideru do TreeView
            this.treeDataProviders.AddProvider(provider);

            // zobrazení dialogu pro vyžádání PIN, pokud je formuláø zobrazen
            if (this.Visible) {
                // The PIN dialog is opened only while the window is visible. When the form is
                // hidden in the tray, the login waits until the user selects the provider.
                ControlPIN.Login(this, provider);
            }

            UpdateToolbarGUI();
        }

        /// <summary>
        /// Odebrání daného provideru ze stromu provider, zrušení PIN formuláøe, pokud ještì není zadán PIN
        /// </summary>
        private void DataProvider_TokenRemoved(IDataProvider provider) {

            // zavolá vypnutí všech služeb pro daný provider
            foreach (ISafeService service in this.servicesList) {
                // All services are told to drop the provider before the tree is checked. Services
                // therefore release it even when the tree no longer holds it.
                service.DataProviderRemoved(provider);
            }

            if (!this.treeDataProviders.ContainsProvider(provider)) {
                return;
            }

            // A PIN dialog that is still open for this provider is closed before the provider
            // leaves the tree. This stops the dialog from logging into a removed card.
            ControlPIN.CancelLoginDialogForProvider(provider);
            this.treeDataProviders.RemoveProvider(provider);

            if (!this.treeDataProviders.HasProvider) {
                // An empty tree brings back the "insert card" panel shown at startup.
                InsertControlPanel(new ControlInsertCardMessage());
            }

            UpdateToolbarGUI();
        }

        /// <summary>
        /// Otevøení nabídky nastavení
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e) {

            OptionDlg options = new OptionDlg(this.treeDataProviders.DataAvaliableProviders);
            DialogResult result = options.ShowDialog(this);

            if (result == DialogResult.OK) {
                // The hot key may have changed in the options, so it is registered again.
                this.autoTypeService.UpdateHotKey(AppSettings.AutoTypeHotKey);

                if (this.treeDataProviders.SelectedProvider != null) {
                    // Changed backup settings can trigger a backup offer for the selected provider
                    // straight away.
                    this.DoAutomaticBackup(this.treeDataProviders.SelectedProvider);
                }
            }
        }

        /// <summary>
        /// Pøidání aplikaèního záznamu
        /// </summary>
        private void addApplicationToolStripMenuItem_Click(object sender, EventArgs e) {

            IDataProvider provider = this.treeDataProviders.SelectedProvider;
            // The record is added to the in-memory database before saving. If the save fails, it
            // is removed again, so the memory copy matches what was stored.
            IApplicationRecord record = provider.Database.AddRecordForApplication();
            record.KeysCommand = ControlApplication.DEFAULT_KCODE_KEY_SEQUENCE;

            // CardOperationDlg runs the save and returns the exception instead of throwing it. A
            // null result means the save succeeded.
            Exception error = CardOperationDlg.Start(this, Resources.MainForm_CreatingRecord,
                delegate(object o) {
                    provider.Save();
                }, null);

            if (error == null) {
                this.treeDataProviders.AddRecord(provider, record);
            }
            else {
                // This rollback keeps a record that was never saved out of both the database and
                // the tree.
                provider.Database.RemoveRecord(record);
                TelvaTorApplication.ShowError(this, Resources.MSG_RECORD_NOT_CREATED_ERROR);
            }
        }

        /// <summary>
        /// Pøidání záznamu pro WWW stránku
        /// </summary>
        private void addWebPageToolStripMenuItem_Click(object sender, EventArgs e) {

            IDataProvider provider = this.treeDataProviders.SelectedProvider;
            // Same flow as the application record: add, save, and on failure remove and report.
            IWebPageRecord record = provider.Database.AddRecordForWebPage();

            Exception error = CardOperationDlg.Start(this, Resources.MainForm_CreatingRecord,
                delegate(object o) {
                    provider.Save();
                }, null);

            if (error == null) {
                this.treeDataProviders.AddRecord(provider, record);
            }
            else {
                provider.Database.RemoveRecord(record);
                TelvaTorApplication.ShowError(this, Resources.MSG_RECORD_NOT_CREATED_ERROR);
            }
        }

        /// <summary>
        /// Pøidání poznámkového záznamu
        /// </summary>
        private void addNoteToolStripMenuItem_Click(object sender, EventArgs e) {

            IDataProvider provider = this.treeDataProviders.SelectedProvider;
            // Same flow as the application record: add, save, and on failure remove and report.
            INoteRecord record = provider.Database.AddRecordForNote();

            Exception error = CardOperationDlg.Start(this, Resources.MainForm_CreatingRecord,
                delegate(object o) {
                    provider.Save();
                }, null);

            if (error == null) {
                this.treeDataProviders.AddRecord(provider, record);
            }
            else {
                provider.Database.RemoveRecord(record);
                TelvaTorApplication.ShowError(this, Resources.MSG_RECORD_NOT_CREATED_ERROR);
            }
        }

        /// <summary>
        /// Zobrazení výsledku hledání textu
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e) {
            this.treeDataProviders.Search(this.cmbSearch.Text);
        }

        private void cmbSearch_KeyPress(object sender, KeyPressEventArgs e) {
            // po stisknutí entry je spuštìno hledání
            if (e.KeyChar == (char)13) {
                this.btnSearch.PerformClick();
            }
        }
        
        private void cmbSearch_TextChanged(object sender, EventArgs e) {
            // The search runs on every change of the text.
            this.btnSearch.PerformClick();
        }

        /// <summary>
        /// Otevøení databáze
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e) {

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = "dao";
            dlg.Filter = Resources.MainForm_DataObjectsFilter;

            if (dlg.ShowDialog(this) == DialogResult.OK) {

                // Only authorized file storages are checked for the same path. Opening a file that
                // is already unlocked is refused.
                foreach (IDataProvider item in treeDataProviders.Providers) {
                    if (item is FileStorage
                        && ((FileStorage)item).IsAuthorized
                        && ((FileStorage)item).DatabaseFile == dlg.FileName) {

                        TelvaTorApplication.ShowMessage(this, Resources.MSG_THE_FILE_IS_ALREADY_OPENED_ERROR);

                        return;
                    }

                }

                // All current providers are dropped, cards included, so one file storage replaces
                // whatever was listed.
                this.treeDataProviders.RemoveAllProviders();

                IDataProvider dataProvider = new FileStorage(dlg.FileName);
                dataProvider.DataAvaliableChanged += new DataAvaliableHandler(this.data_avaliable);
                // The file storage goes through the same insertion path as a card, including the
                // PIN request.
                this.DataProvider_TokenInserted(dataProvider);
            }
        }

        /// <summary>
        /// Uloží podle podvýrazu výbìru menu
        /// </summary>
        private void saveToolStripButton_Click(object sender, EventArgs e) {
            // The right panel is expected to hold an IRecordGUI control. The save buttons are
            // enabled only by RecordModifiedStatusChanged, which comes from those controls.
            (this.container.Panel2.Controls[0] as IRecordGUI).Save();
        }

        /// <summary>
        /// Zobrazí dialogové okno pro pøidání nového záznamu
        /// </summary>
        private void newToolStripButton_Click(object sender, EventArgs e) {

            NewRecordDlg dlg = new NewRecordDlg(this.treeDataProviders.DataAvaliableProviders,
                this.treeDataProviders.SelectedProvider);
            if (dlg.ShowDialog(this) != DialogResult.OK) {
                return;
            }

            ICustomRecord newRecord = null;

            switch (dlg.SelectedRecordType) {
                case NewRecordDlg.RECORD_KIND.APPLICATION:
                    newRecord = dlg.SelectedProvider.Database.AddRecordForApplication();
                    break;

                case NewRecordDlg.RECORD_KIND.WEP_PAGE:
                    newRecord = dlg.SelectedProvider.Database.AddRecordForWebPage();
                    break;

                case NewRecordDlg.RECORD_KIND.NOTE:
                    newRecord = dlg.SelectedProvider.Database.AddRecordForNote();
                    break;
            }

            // The new record is only added to the database and the tree here. It is not saved to
            // the provider at this point.
            this.treeDataProviders.AddRecord(dlg.SelectedProvider, newRecord);
        }

        /// <summary>
        /// Otevøení kontextového menu a nastavení aktivních položek dle pøihlášení uživatele, pøítomnosti
        /// dat
        /// </summary>
        private void contextMenuTree_Opening(object sender, CancelEventArgs e) {

            // Pokud je aktivní nìkteré z úložišš, zpøístupní se jeho nabídka,
            // pokud je úložištì uzavøeno, položí se jeho nabídku není možné
            // použít.
            if (this.treeDataProviders.SelectedProvider == null ||
                this.treeDataProviders.SelectedProvider.IsAuthorized == false) {

                // With no provider selected, or an unauthorized one, both the context menu and the
                // Database menu are disabled completely.
                this.contextMenuTree.Enabled = false;
                foreach (ToolStripItem item in this.databaseToolStripMenuItem.DropDownItems) {
                    item.Enabled = false;
                }
            }
            else {
                foreach (ToolStripItem item in this.databaseToolStripMenuItem.DropDownItems) {
                    item.Enabled = true;
                }
                this.contextMenuTree.Enabled = true;
                IDataProvider provider = this.treeDataProviders.SelectedProvider;

                // editace aplikačních záznamù
                bool canEdit = provider.IsAuthorized && provider.IsDataAvaliable && (!provider.IsReadOnly);

                // manipulace a backup je možný pokud je zaøízení autorizováno a pokud je k dispozici databáze
                bool dataAvaliable = provider.IsAuthorized && provider.IsDataAvaliable;

                // pokud je vybrán uzel záznamu je mož jeho vymazání a konverze
                bool hasSelectedNode = (this.treeDataProviders.SelectedRecord != null) && canEdit;

                // zpøístupnìní konverze, pokud je data provider pouze pro ètení, je autorizován a je dostupný pro konverzi
                bool canConvert = provider.IsAuthorized && provider.IsDataAvaliable && provider.IsReadOnly && provider.CanConvert;

                // zaøízení je konvertovatelné (je unlock)
                bool isModulable = provider.IsAuthorized && provider.CanConvert;

                // Each action exists twice, in the context menu and in the Database menu, and both
                // copies are kept in the same state.
                this.addApplicationToolStripMenuItem1.Enabled = this.addApplicationToolStripMenuItem.Enabled = canEdit;
                this.addWepPageToolStripMenuItem1.Enabled = this.addWepPageToolStripMenuItem.Enabled = canEdit;
                this.addNoteToolStripMenuItem1.Enabled = this.addNoteToolStripMenuItem.Enabled = canEdit;
                this.deleteRecordToolStripMenuItem1.Enabled = this.deleteRecordToolStripMenuItem.Enabled = hasSelectedNode;
                this.backupToolStripMenuItem1.Enabled = this.backupToolStripMenuItem.Enabled = dataAvaliable;
                this.restoreToolStripMenuItem1.Enabled = this.restoreToolStripMenuItem.Enabled = isModulable;
                this.convertToolStripMenuItem1.Enabled = this.convertToolStripMenuItem.Enabled = canConvert;

                if (canEdit) {
                    // The add items are shown only when they match the selected node type.
                    // Visibility is not changed when editing is not possible.
                    this.addApplicationToolStripMenuItem.Visible = this.treeDataProviders.SelectedNodeType == TreeDataProviders.NODE_TYPE.REC_APP
                        || this.treeDataProviders.SelectedNodeType == TreeDataProviders.NODE_TYPE.APPS;

                    this.addWepPageToolStripMenuItem.Visible = this.treeDataProviders.SelectedNodeType == TreeDataProviders.NODE_TYPE.REC_WEPPAGE
                        || this.treeDataProviders.SelectedNodeType == TreeDataProviders.NODE_TYPE.WEBPAGES;

                    this.addNoteToolStripMenuItem.Visible = this.treeDataProviders.SelectedNodeType == TreeDataProviders.NODE_TYPE.REC_NOTE
                        || this.treeDataProviders.SelectedNodeType == TreeDataProviders.NODE_TYPE.NOTES;
                }
            }
        }

        /// <summary>
        /// Smazání záznamu
        /// </summary>
        private void deleteRecordToolStripMenuItem_Click(object sender, EventArgs e) {

            try {
                // Otázka zda data opravdu smazat
                String question = String.Format(Resources.MSG_REALLY_DELETE_RECORD_QUESTION,
                this.treeDataProviders.SelectedRecord.Name);

                DialogResult dialogResponse = TelvaTorApplication.ShowMessage(this.ParentForm, question,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResponse == DialogResult.Yes) {
                    IDataProvider provider = this.treeDataProviders.SelectedProvider;
                    ICustomRecord record = this.treeDataProviders.SelectedRecord;
                    // The record is removed from the database before saving. Its tree node is
                    // removed only after the save returns with no error.
                    provider.Database.RemoveRecord(record);

                    Exception retEx = CardOperationDlg.Start(this, Resources.MainForm_DeletingRecord, delegate(object o) {
                        provider.Save();
                    }, null);
                    if (retEx != null) {
                        // This rethrow sends a failed save to the catch block below, which shows
                        // the "not deleted" message.
                        throw retEx;
                    }

                    this.treeDataProviders.RemoveSelectedRecord();
                }
            }
            catch (Exception) {
                TelvaTorApplication.ShowError(this, Resources.MSG_RECORD_NOT_DELETED_ERROR);
            }
        }

        /// <summary>
        /// Ukonèení
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            Application.Exit();
        }

        /// <summary>
        /// Pøepínač ovladae klávesové zkratky
        /// </summary>
        private void hotKeyToolStripMenuItem_Click(object sender, EventArgs e) {
            // The check mark holds the service state. It starts checked because both services are
            // started in MainForm_Load.
            this.hotKeyToolStripMenuItem.Checked = !(this.hotKeyToolStripMenuItem.Checked);

            if (this.hotKeyToolStripMenuItem.Checked == true) {
                this.autoTypeService.Start();
            }
            else {
                this.autoTypeService.Stop();
            }
        }

        /// <summary>
        /// Pøepínaè obsluhy webového serveru
        /// </summary>
        private void webPagesToolStripMenuItem_Click(object sender, EventArgs e) {
            this.webPagesToolStripMenuItem.Checked = !(this.webPagesToolStripMenuItem.Checked);

            if (this.webPagesToolStripMenuItem.Checked == true) {
                this.webPageService.Start();
            }
            else {
                this.webPageService.Stop();
            }
        }

        /// <summary>
        /// Výbìr nabídky zálohy databáze
        /// </summary>
        private void backupToolStripMenuItem_Click(object sender, EventArgs e) {
            BackupDatabaseDlg form = new BackupDatabaseDlg(this.treeDataProviders.SelectedProvider);
            form.ShowDialog(this);
        }

        /// <summary>
        /// Konverze zaøízení
        /// </summary>
        private void convertToolStripMenuItem_Click(object sender, EventArgs e) {
            // While the wizard runs, the data-availability handler skips its "create database"
            // question.
            this.isConverting = true;

            ConvertDatabaseWizard wizard = new ConvertDatabaseWizard(this.treeDataProviders.SelectedProvider);
            wizard.ShowDialog(this);

            // The flag is cleared only after the modal wizard closes.
            this.isConverting = false;
        }

        /// <summary>
        /// Obnovení databáze ze zálohy
        /// </summary>
        private void restoreToolStripMenuItem_Click(object sender, EventArgs e) {
            // Confirmation is asked only when a database already exists and restoring would
            // replace it.
            if (this.treeDataProviders.SelectedProvider.IsDataAvaliable) {
                String message = String.Format(Resources.MSG_DATABASE_RESTORE_DB_QUESTION,
                    this.treeDataProviders.SelectedProvider.Name);

                DialogResult response = TelvaTorApplication.ShowMessage(this, message,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (response != DialogResult.Yes) {
                    return;
                }
            }

            this.isConverting = true;

            RestoreDatabaseWizard wizard = new RestoreDatabaseWizard(this.treeDataProviders.SelectedProvider);
            wizard.ShowDialog(this);

            this.isConverting = false;
        }

        private void showDebugWindowToolStripMenuItem_Click(object sender, EventArgs e) {
            DebugConsoleDlg.Show(this);
        }

        /// <summary>
        /// Události volána pøi nastavení treeView datové oblasti, pokud není provider autorizován
        /// je panelu prostoru pro obsah záznamu pøiøazen formuláø pro login
        /// </summary>
        private void treeDataProviders_TokenSelected(object sender, IDataProvider provider) {

            // pokud není provider autorizován, poší se container2 UC pro zadání PIN
            if (provider.IsAuthorized == false) {
                // An unauthorized provider gets a PIN panel in the right-hand area.
                InsertControlPanel(new ControlPIN(provider));
            }
            // pokud je provider autorizován, database je ale nedostupná umístí se kontroler pro vytvoøení
            // databáze.
            else if (provider.IsDataAvaliable) {

                // je li porvidel již autorizován a je dostupný, je znovu volána událost pro jeho autorizaci
                // nelze jej zobrazit stejným zpùsobem, jako že je záznam vybraný, protže aktivace karty v token by probìhla
                // znovu, proto je nutno jiný zpùsob zobrazení.
                if (container.Panel2.Controls[0] is ControlProviderInfo) {
                    (container.Panel2.Controls[0] as ControlProviderInfo).LoadData(provider, null, null);
                }
                else {
                    InsertControlPanel(new ControlProviderInfo(provider));
                }

            }
            else {
                InsertControlPanel(new ControlCreateDatabase(provider));
            }

            UpdateToolbarGUI();
        }

        /// <summary>
        /// Události volaná TreeView v okamžiku kdyt není provider autorizován a je požadován vstup do
        /// svého úložištì
        /// </summary>
        private void treeDataProviders_ProviderLoginRequired(object sender, EventArgs e) {

            // zjištìní provideru, který chce vstoupit do svého úložištì
            IDataProvider provider = this.treeDataProviders.SelectedProvider;

            // pokud není vybráno úložištì k autorizaci opustí se funkce
            if (provider == null) {
                return;
            }

            //Pokud provider autorizován není, je zobrazen login
            ControlPIN.Login(this, provider);
        }

        /// <summary>
        /// Metodava obsluhu TreeView událostiv okamžiku kdyt je vybrán nový záznam
        /// </summary>
        private void treeDataProviders_RecordSelected(object sender, IDataProvider provider, ICustomRecord record, TreeNode node) {

            if (record is IApplicationRecord) {
                // A control of the same record type is reused and reloaded. A new one is created,
                // and its events wired, only when the type changes.
                if (container.Panel2.Controls[0] is ControlApplication) {
                    (container.Panel2.Controls[0] as IRecordGUI).LoadData(provider, record, this.treeDataProviders);
                }
                else {
                    ControlApplication control = new ControlApplication(provider, (IApplicationRecord)record, this.treeDataProviders);
                    control.RecordModifiedStatusChanged += new RecordModifiedStatusChangedHandler(RecordModifiedStatusChanged);
                    control.ConvertProviderClicked += new EventHandler(this.convertToolStripMenuItem_Click);

                    InsertControlPanel(control);
                }
            }
            else if (record is IWebPageRecord) {
                if (container.Panel2.Controls[0] is ControlWebPage) {
                    (container.Panel2.Controls[0] as IRecordGUI).LoadData(provider, record, this.treeDataProviders);
                }
                else {
                    ControlWebPage control = new ControlWebPage(provider, (IWebPageRecord)record, this.treeDataProviders);
                    control.RecordModifiedStatusChanged += new RecordModifiedStatusChangedHandler(RecordModifiedStatusChanged);
                    control.ConvertProviderClicked += new EventHandler(this.convertToolStripMenuItem_Click);

                    InsertControlPanel(control);
                }
            }
            else if (record is INoteRecord) {
                if (container.Panel2.Controls[0] is ControlNote) {
                    (container.Panel2.Controls[0] as IRecordGUI).LoadData(provider, record, this.treeDataProviders);
                }
                else {
                    ControlNote control = new ControlNote(provider, (INoteRecord)record, this.treeDataProviders);
                    control.RecordModifiedStatusChanged += new RecordModifiedStatusChangedHandler(RecordModifiedStatusChanged);
                    control.ConvertProviderClicked += new EventHandler(this.convertToolStripMenuItem_Click);

                    InsertControlPanel(control);
                }
            }

            UpdateToolbarGUI();
        }

        /// <summary>
        /// Interception formuláøe pøed jeho ukonèením
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {

            // Pokud je aplikace ukonèena ze strany operaèního systému, je
            // formuláø uzavøen.
            if (e.CloseReason == CloseReason.ApplicationExitCall
                || e.CloseReason == CloseReason.WindowsShutDown) {

                Settings.Default.LastWindowState = new WindowStateInfo(this);
                Settings.Default.Save();

                return;
            }

            // Pokud je nastaveno, že už se neurèité zprávy nemají zobrazovat, je
            // aplikace skryta, pokud není, je uživatel dotázán.
            if (AppSettings.DoNotShowCloseMessage) {
                // In every other case the close is cancelled and the window is hidden in the tray.
                // The application keeps running.
                e.Cancel = true;
                Hide();
                return;
            }

            String content = Resources.MSG_APP_IS_STILL_RUNNING_MSG;
            String disableText = Resources.MainForm_DoNotShowThisMessageAnyMore;

            DisableableMessageBox msgBox = new DisableableMessageBox(DisableableMessageBox.Type.OKCancel,
                TelvaTorApplication.AppTitle, content, disableText);

            // Zobrazení dotazu a akceptování odpovìdí
            // - Pokud uživatel potvrdí, je okno aplikace skryto.
            // - V opaèném pøípadì je zrušena jen akce zavøení.
            DisableableMessageBox.Answer response = msgBox.display(this);
            if (response == DisableableMessageBox.Answer.Cancel) {
                e.Cancel = true;
                return;
            }

            // The "do not show again" choice is stored only when the user confirms. Cancel leaves
            // the setting unchanged.
            AppSettings.DoNotShowCloseMessage = msgBox.IsDisableChecked;

            AppSettings.Save();
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Metoda je volána v okamžiku, kdy je formuláø uzavøen a na jeho místo již pøišel dalí.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e) {

            // This flag is set first so that the slot monitor ending during shutdown does not show
            // an error.
            this.isUnloading = true;

            if (this.moduleSelector != null) {
                this.moduleSelector.UnloadCurrentModule();
            }

            if (this.pkcs11 != null) {
                this.pkcs11.FinalizePkcsModule();
            }

            if (this.slotMonitor != null) {
                // The form waits for the monitor thread to finish before it stops the services.
                this.slotMonitor.Join();
            }

            // vypnutí služeb
            foreach (ISafeService service in this.servicesList) {
                service.Stop();
            }
        }

        // Události volaná pøi kliknutí na tray ikonu.
        private void notifyIcon_MouseDown(object sender, MouseEventArgs e) {

            if (e.Button == MouseButtons.Left) {

                this.Show();

                if (this.WindowState == FormWindowState.Minimized) {
                    this.WindowState = FormWindowState.Normal;
                }

                // Show alone may leave the window behind other programs, so it is brought to the
                // front explicitly.
                NativeWin32.SetForegroundWindow(Handle);
            }
        }

        private void MainForm_Shown(object sender, EventArgs e) {
            // A form that starts minimized goes to the tray instead of the taskbar.
            if (this.WindowState == FormWindowState.Minimized) { this.Hide(); }
        }

        private void MainForm_SizeChanged(object sender, EventArgs e) {
            // Minimizing hides the window, so it can be restored only from the tray icon.
            if (this.WindowState == FormWindowState.Minimized) { this.Hide(); }
        }


        // ###### Methods ##################################################################################################

        private delegate void DataAvaliableChanged(IDataProvider provider, Boolean isDataAvaliable);
        private void data_avaliable(IDataProvider provider, Boolean isDataAvaliable) {
            // Invoke blocks the provider's thread until the UI has handled the change. The handler
            // below may show modal dialogs.
            this.Invoke(new DataAvaliableChanged(this.DataProvider_DataAvaliableChanged), provider, isDataAvaliable);
        }

        /// <summary>
        /// Událost volaná po pøevzetí informace o naèítání databáze pro namontovaný provider.
        /// </summary>
        private void DataProvider_DataAvaliableChanged(IDataProvider provider, Boolean isDataAvaliable) {

            // vyvolání login formuláøe, pokud nebyla karta zatím autorizována
            if (provider.IsAuthorized == false) {
                // Data may become available before login. The user is then sent to the PIN panel,
                // and the services are not told.
                InsertControlPanel(new ControlPIN(provider));
                return;
            }

            // pokud je provider pøipraven k práci pøijímám nabídku, že se vytvoøí datové úložištì
            if (isDataAvaliable == false) {
                InsertControlPanel(new ControlCreateDatabase(provider));

                // During convert or restore, the empty-database panel is shown without asking. The
                // wizard will create the data.
                if (this.isConverting) {
                    return;
                }

                String message = Resources.MSG_DATABASE_NOT_FOUND_CREATE_DB_QUESTION;

                DialogResult response = TelvaTorApplication.ShowMessage(this, message,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (response == DialogResult.Yes) {
                    new CreateDatabaseDlg(provider).ShowDialog(this);
                }
            }
            else {
                // naètení záznamù dat na úrovni provideru
                this.treeDataProviders.AppendRecordNodes(provider);

                // After the records are loaded, the provider's info panel is shown.
                InsertControlPanel(new ControlProviderInfo(provider));

                // An automatic backup is offered only for writable providers.
                if (provider.IsAuthorized && !provider.IsReadOnly) {
                    this.DoAutomaticBackup(provider);
                }
            }

            // restartuje se všechny služby
            foreach (ISafeService service in this.servicesList) {
                // Each service is added or removed based on the provider's current
                // IsDataAvaliable, not the value passed in.
                if (provider.IsDataAvaliable) {
                    service.DataProviderAdded(provider);
                }
                else {
                    service.DataProviderRemoved(provider);
                }
            }

            UpdateToolbarGUI();
        }

        /// <summary>
        /// Pokud jsou nastavní podmínami backup a je dostupná databáze pøíslušeného providera
        /// </summary>
        private void DoAutomaticBackup(IDataProvider provider) {
            String folder = AppSettings.GetBackupFolder(provider);
            // No backup folder set, whether null or empty, turns off automatic backup for this
            // provider.
            if (folder == null || folder == "") {
                return;
            }

            Boolean doBackup = false;

            DateTime? backupDateTime = AppSettings.GetBackupLastTime(provider);
            // A provider with no recorded backup time is asked once whether to make a first
            // backup.
            if (backupDateTime == null) {
                String message = String.Format(Resources.MSG_BACKUP_DB_FOR_THE_FIRST_TIME_QUESTION,
                    provider.Name);

                DialogResult result = TelvaTorApplication.ShowMessage(this, message,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                doBackup = (result == DialogResult.Yes);
            }
            else {
                TimeSpan ts = DateTime.Now - backupDateTime.Value;
                // A backup is suggested only when the time since the last backup is longer than
                // BackupPeriod. Example: with a 7-day period and the last backup 10 days ago, ts
                // is 10 days, 10 > 7, so the user is asked and the message shows 10.
                if (ts.CompareTo(AppSettings.BackupPeriod) > 0) {
                    String message = String.Format(Resources.MSG_BACKUP_DB_NOW_QUESTION,
                    provider.Name, ts.Days);

                    DialogResult result = TelvaTorApplication.ShowMessage(this, message,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    doBackup = (result == DialogResult.Yes);
                }
            }

            if (doBackup) {
                // The file name is the provider name plus year, month and day, without zero
                // padding. Two backups on the same day produce the same name.
                String fileName = String.Format("{0}_{1}_{2}_{3}.dao", provider.Name,
                    DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                String filePath = Path.Combine(folder, fileName);

                // The backup dialog gets the suggested path. The user can still change it there.
                BackupDatabaseDlg dlg = new BackupDatabaseDlg(provider);
                dlg.FileName = filePath;
                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.OK) {
                    // The backup time is recorded only when the backup dialog ends with OK. A
                    // cancelled backup will be offered again next time.
                    AppSettings.SetBackupLastTime(provider, DateTime.Now);
                    AppSettings.Save();
                }
            }
        }

        /// <summary>
        /// Nastavení aktivních ovládacích prvkù ve formuláøi
        /// </summary>
        private void UpdateToolbarGUI() {
            // Clearing the text raises TextChanged, which runs the search again with an empty
            // string.
            this.cmbSearch.Text = "";
            // Search is enabled only while at least one provider is authorized.
            this.btnSearch.Enabled = this.cmbSearch.Enabled = this.treeDataProviders.HasAuthorizedProvider;

            IDataProvider provider = this.treeDataProviders.SelectedProvider;
            bool canEdit = (provider != null) && provider.IsAuthorized && provider.IsDataAvaliable && (!provider.IsReadOnly);

            this.btnAddApplication.Enabled = this.btnAddWebPage.Enabled = this.btnAddNote.Enabled = canEdit;
            bool hasSelectedNode = (this.treeDataProviders.SelectedRecord != null) && canEdit;
            this.btnRemoveRecord.Enabled = hasSelectedNode;
        }
        
        protected override void WndProc(ref Message m) {
            // Every window message is passed to the hot key service first, so it can catch its
            // registered hot key. The service is null until the form has loaded.
            if (this.autoTypeService != null) {
                this.autoTypeService.ProcessMessage(ref m);
            }

            base.WndProc(ref m);
        }

        // vložení ovládacího prvku do pravé pouze části
        private void InsertControlPanel(UserControl control) {

            // Výchozí nastavení velikosti ovládacích prvkù
            control.Dock = DockStyle.Fill;
            // The panel always holds exactly one control. Other code reads it as
            // Panel2.Controls[0].
            container.Panel2.Controls.Clear();
            // The new panel holds no edits, so Save waits until its record reports a change.
            saveToolStripMenuItem.Enabled = saveToolStripButton.Enabled = false;

            // vložení ovládacího prvku do prostoru panelu
            container.Panel2.Controls.Add(control);
        }

        // Metoda pro zapnutí nebo vypnutí možnosti ukládání (na základì události ze záznamu) - tlaèítko Save v menu i v nopdzovém panelu.
        private void RecordModifiedStatusChanged(ICustomRecord record, Boolean isModified) {
            // The menu Save item and the toolbar Save button are both driven by the record's
            // modified flag.
            saveToolStripMenuItem.Enabled = saveToolStripButton.Enabled = isModified;            
        }
        
        // Nabídka o aplikaci
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {

            // The about dialog reads its details from this assembly.
            AboutDlg aboutDlg = new AboutDlg(Assembly.GetExecutingAssembly());
            aboutDlg.LargeApplicationIcon = Resources.TelvaTorSafe;
            aboutDlg.ShowDialog(this);
        }

        /// <summary>
        /// Událost pøi otevøení menu databáze
        /// </summary>
        private void databaseToolStripMenuItem_DropDownOpening(object sender, EventArgs e) {
            // A null CancelEventArgs is passed because the opening handler never reads it.
            this.contextMenuTree_Opening(sender, null);
        }
    }
}
