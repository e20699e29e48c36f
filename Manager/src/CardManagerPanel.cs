using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.card;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Panel spravce karet pro jeden nacteny PKCS#11 modul: vlevo ctecky s jejich kartami, vpravo
    /// stranka vybrane polozky. Karty cte vlakno nakladace, vlozeni a vyjmuti karty hlasi monitor
    /// slotu. Vyber hlasi hlavnimu oknu, aby povolilo prikazy menu.
    /// </summary>
    public class CardManagerPanel : UserControl
    {
        private readonly Pkcs11Module module;

        private readonly ReaderMenu readerMenu = new ReaderMenu();
        private readonly Panel pagePanel = new Panel();
        private readonly ManagerInfoView infoView = new ManagerInfoView();
        /// <summary>
        /// Property rows: the card's general info, memory, PIN and PUK, or the state of a reader
        /// without a readable card.
        /// </summary>
        private readonly InfoList propertyPage = new InfoList();
        /// <summary>
        /// The PKI or data objects above, the selected one's details below.
        /// </summary>
        private readonly SplitContainer objectPage = new SplitContainer();
        private readonly InfoList objectList = new InfoList();
        private readonly InfoList objectDetails = new InfoList();

        /// <summary>
        /// The read cards by slot (also those that failed to read); only the UI thread uses it.
        /// </summary>
        private readonly Dictionary<Slot, CardInfo> cards = new Dictionary<Slot, CardInfo>();
        private readonly Queue<CardLoaderTask> tasks = new Queue<CardLoaderTask>();
        private Thread loader;
        private SlotEventMonitor slotMonitor;
        private volatile bool unloading;

        /// <summary>
        /// The selected reader (null: nothing) and its selected page.
        /// </summary>
        private Slot currentSlot;
        private ReaderMenuItem currentItem;

        public CardManagerPanel(Pkcs11Module module)
        {
            this.module = module;

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.FixedPanel = FixedPanel.Panel1;
            // Sized before the split is set, as a new container is too narrow for it.
            split.Size = new System.Drawing.Size(900, 500);
            split.SplitterDistance = 220;
            readerMenu.Dock = DockStyle.Fill;
            readerMenu.ItemSelected += readerMenu_ItemSelected;
            readerMenu.SelectionCleared += readerMenu_SelectionCleared;
            split.Panel1.Controls.Add(readerMenu);
            pagePanel.Dock = DockStyle.Fill;
            pagePanel.AutoScroll = true;
            split.Panel2.Controls.Add(pagePanel);

            propertyPage.Columns.Add(Resources.colProperty);
            propertyPage.Columns.Add(Resources.colValue);
            objectDetails.Columns.Add(Resources.colProperty);
            objectDetails.Columns.Add(Resources.colValue);
            objectList.SelectedIndexChanged += objectList_SelectedIndexChanged;
            objectList.ItemDoubleClicked += objectList_ItemDoubleClicked;
            objectPage.Orientation = Orientation.Horizontal;
            objectList.Dock = objectDetails.Dock = DockStyle.Fill;
            objectPage.Panel1.Controls.Add(objectList);
            objectPage.Panel2.Controls.Add(objectDetails);
            foreach (Control page in new Control[] { infoView, propertyPage, objectPage })
            {
                page.Dock = DockStyle.Fill;
                page.Visible = false;
                pagePanel.Controls.Add(page);
            }
            Controls.Add(split);
        }

        private ManagerMain Main
        {
            get { return FindForm() as ManagerMain; }
        }

        /// <summary>
        /// Lists the module's readers and reads the cards in them; the monitor starts first, so
        /// no card inserted meanwhile goes unseen.
        /// </summary>
        public void LoadReaders()
        {
            slotMonitor = new SlotEventMonitor(module);
            slotMonitor.CardInserted += slot => PostToUI(new SlotEventHandler(LoadCard), slot);
            slotMonitor.CardRemoved += slot => PostToUI(new SlotEventHandler(CardRemoved), slot);
            slotMonitor.ThreadTerminated += slotMonitor_ThreadTerminated;
            slotMonitor.Start();
            loader = new Thread(LoaderProc);
            loader.IsBackground = true;
            loader.Name = "CardLoader";
            loader.Start();

            foreach (Slot slot in module.GetSlotList())
            {
                readerMenu.AddReader(slot);
                if (slot.IsCardPresent)
                    LoadCard(slot);
            }
            ShowCurrentPage();
        }

        /// <summary>
        /// Stops using the module while it is still loaded: the loader ends after its current card.
        /// </summary>
        public void BeforePkcsUnload()
        {
            unloading = true;
            PostTask(CardLoaderTaskType.TERMINATE, null);
        }

        /// <summary>
        /// Waits for the loader and the slot monitor (which ends with the module) and closes the
        /// cards' sessions. The threads never wait for the UI thread, and a second call does
        /// nothing.
        /// </summary>
        public void JoinPkcsThreads()
        {
            if (loader != null)
                loader.Join();
            loader = null;
            if (slotMonitor != null)
                slotMonitor.Join();
            slotMonitor = null;
            foreach (CardInfo card in cards.Values)
                CloseCard(card);
            cards.Clear();
        }

        /// <summary>
        /// Shows the current page again from the read card, keeping the selected object.
        /// </summary>
        public void ReselectCurrentPage()
        {
            object selected = objectList.SelectedItems.Count > 0 ? objectList.SelectedItems[0].Tag : null;
            ShowCurrentPage();
            if (objectPage.Visible)
            {
                foreach (ListViewItem item in objectList.Items)
                    item.Selected = item.Tag == selected;
                ShowSelectedObject();
            }
        }

        #region Cteni karet

        private void PostTask(CardLoaderTaskType type, Slot slot)
        {
            CardLoaderTask task = new CardLoaderTask();
            task.Task = type;
            task.Slot = slot;
            lock (tasks)
            {
                tasks.Enqueue(task);
                Monitor.Pulse(tasks);
            }
        }

        private void LoaderProc()
        {
            while (true)
            {
                CardLoaderTask task;
                lock (tasks)
                {
                    while (tasks.Count == 0)
                        Monitor.Wait(tasks);
                    task = tasks.Dequeue();
                }
                if (task.Task == CardLoaderTaskType.TERMINATE)
                    return;
                CardInfo info = CardInfo.ReadCard(task.Slot);
                if (!PostToUI(new CardInfoLoaded(CardLoaded), info))
                    CloseCard(info);
            }
        }

        /// <summary>
        /// Hands a call to the UI thread without waiting; false when the panel has no window
        /// (any more).
        /// </summary>
        private bool PostToUI(Delegate method, params object[] args)
        {
            try
            {
                if (IsHandleCreated && !IsDisposed)
                {
                    BeginInvoke(method, args);
                    return true;
                }
            }
            catch (InvalidOperationException) { }
            return false;
        }

        private static void CloseCard(CardInfo card)
        {
            if (card is CardInfoFull)
                ((CardInfoFull)card).session.Dispose();
        }

        private void LoadCard(Slot slot)
        {
            ReaderNode node = readerMenu.FindReader(slot);
            if (unloading || node == null)
                return;
            ForgetCard(node);
            node.State = ReaderNodeState.READING_CARD;
            SetStatus(string.Format(Resources.msgReadingCard, slot.Name));
            PostTask(CardLoaderTaskType.LOAD_CARD, slot);
            RefreshIfCurrent(slot);
        }

        private void CardLoaded(CardInfo info)
        {
            ReaderNode node = readerMenu.FindReader(info.slot);
            // A card removed while it was being read is dropped.
            if (unloading || node == null || node.State != ReaderNodeState.READING_CARD)
            {
                CloseCard(info);
                return;
            }
            cards[info.slot] = info;
            SetStatus(null);
            if (info is CardInfoFull)
            {
                node.State = ReaderNodeState.CARD_READY;
                node.ShowSubnodes(ReaderMenuItem.PKI | ReaderMenuItem.DATA | ReaderMenuItem.MEMORY | ReaderMenuItem.PINPUK);
            }
            else
                node.State = ReaderNodeState.CARD_ERROR;
            RefreshIfCurrent(info.slot);
        }

        private void CardRemoved(Slot slot)
        {
            ReaderNode node = readerMenu.FindReader(slot);
            if (unloading || node == null)
                return;
            ForgetCard(node);
            node.State = ReaderNodeState.NO_CARD;
            SetStatus(null);
            RefreshIfCurrent(slot);
        }

        /// <summary>
        /// Closes the reader's card and hides its pages; a selected page gives its place to the
        /// reader.
        /// </summary>
        private void ForgetCard(ReaderNode node)
        {
            CardInfo card;
            if (cards.TryGetValue(node.Slot, out card))
            {
                cards.Remove(node.Slot);
                CloseCard(card);
            }
            if (readerMenu.SelectedNode is ReaderSubNode && readerMenu.SelectedNode.Slot == node.Slot)
                readerMenu.SelectNode(node);
            node.HideNodes();
        }

        private void RefreshIfCurrent(Slot slot)
        {
            if (currentSlot == slot)
                ShowCurrentPage();
        }

        private void SetStatus(string message)
        {
            if (Main != null)
                Main.statusBar.Message = message;
        }

        private void slotMonitor_ThreadTerminated(SlotEventMonitor monitor, Exception error)
        {
            // The monitor ends with the module; only an end while the module is in use is news.
            if (error != null && !unloading)
                PostToUI(new MethodInvoker(delegate { Program.ShowError(this, error.Message); }));
        }

        #endregion

        #region Stranky

        private void readerMenu_ItemSelected(object sender, ReaderMenuItemSelectedEventArgs e)
        {
            currentSlot = e.Slot;
            currentItem = e.MenuItemType;
            ShowCurrentPage();
        }

        private void readerMenu_SelectionCleared(object sender, EventArgs e)
        {
            currentSlot = null;
            ShowCurrentPage();
        }

        private void ShowPage(Control page)
        {
            foreach (Control c in pagePanel.Controls)
                c.Visible = c == page;
            // A page that fills the panel scrolls down to its least size.
            pagePanel.AutoScrollMinSize = page.MinimumSize;
        }

        /// <summary>
        /// Fills and shows the page of the selection and tells the main window what is selected.
        /// </summary>
        private void ShowCurrentPage()
        {
            ManagerMain main = Main;
            if (currentSlot == null)
            {
                ShowPage(infoView);
                if (main != null)
                    main.SelectedNothing();
                return;
            }

            CardInfo card;
            cards.TryGetValue(currentSlot, out card);
            CardInfoFull full = card as CardInfoFull;
            propertyPage.Items.Clear();
            if (full == null)
            {
                ReaderNode node = readerMenu.FindReader(currentSlot);
                string state = card != null ? string.Format(Resources.strCardError, card.ErrorWhenReadingCard.Message)
                    : node != null && node.State == ReaderNodeState.READING_CARD ? Resources.strReadingCard
                    : Resources.strNoCard;
                propertyPage.AddPropAlways(Resources.propReader, currentSlot.Name);
                propertyPage.AddPropAlways(Resources.propState, state);
                ShowProperties();
                if (main != null)
                    main.SelectedEmptyReader();
                return;
            }

            switch (currentItem)
            {
                case ReaderMenuItem.PKI:
                case ReaderMenuItem.DATA:
                    FillObjectList(full);
                    ShowPage(objectPage);
                    objectList.AutoSizeColumns();
                    ShowSelectedObject();
                    return;
                case ReaderMenuItem.MEMORY:
                    FillMemory(full);
                    break;
                case ReaderMenuItem.PINPUK:
                    FillPinPuk(full);
                    break;
                default:
                    FillGeneral(full);
                    break;
            }
            ShowProperties();
            if (main != null)
                main.SelectedCard(full);
        }

        private void ShowProperties()
        {
            ShowPage(propertyPage);
            propertyPage.AutoSizeColumns();
        }

        private void FillGeneral(CardInfoFull card)
        {
            CardGeneralInfo general = card.GeneralInfo;
            propertyPage.AddPropAlways(Resources.propReader, card.slot.Name);
            propertyPage.AddPropAlways(Resources.propCardName, general.Name);
            propertyPage.AddPropAlways(Resources.propLabel, general.Label);
            propertyPage.AddPropAlways(Resources.propSerial, general.Serial);
            if (card.TokenInfo != null)
                propertyPage.AddProp(Resources.propManufacturer, card.TokenInfo.ManufacturerID);
            propertyPage.AddProp(Resources.propATR, general.ATR);
            propertyPage.AddProp(Resources.propAppletVersion, general.AppVersion);
            propertyPage.AddProp(Resources.propIssuer, general.Issuer);
            propertyPage.AddProp(Resources.propHolder, general.Holder);
            propertyPage.AddProp(Resources.propCsp, general.Csp);
            propertyPage.AddProp(Resources.propKsp, general.Ksp);
            propertyPage.AddYesNoProperty(Resources.propProtectedAuthPath, general.HasProtectedAuthPath);
        }

        private static string Bytes(long value)
        {
            return string.Format(Resources.strBytes, value);
        }

        private void FillMemory(CardInfoFull card)
        {
            if (card.DataObjectMemory != null)
            {
                DataObjectMemoryInfo memory = card.DataObjectMemory.Value;
                propertyPage.AddPropAlways(Resources.propDataMemoryTotal, Bytes(memory.Total));
                propertyPage.AddPropAlways(Resources.propDataMemoryUsed, Bytes(memory.Used));
                propertyPage.AddPropAlways(Resources.propDataMemoryFree, Bytes(memory.Free));
            }
            TokenInfo tokenInfo = card.TokenInfo;
            if (tokenInfo != null && !TokenInfo.IsUnavailable(tokenInfo.TotalPublicMemory))
                propertyPage.AddPropAlways(Resources.propPublicMemory, string.Format(Resources.strFreeOfTotal, Bytes((long)tokenInfo.FreePublicMemory), Bytes((long)tokenInfo.TotalPublicMemory)));
            if (tokenInfo != null && !TokenInfo.IsUnavailable(tokenInfo.TotalPrivateMemory))
                propertyPage.AddPropAlways(Resources.propPrivateMemory, string.Format(Resources.strFreeOfTotal, Bytes((long)tokenInfo.FreePrivateMemory), Bytes((long)tokenInfo.TotalPrivateMemory)));
            if (card.KeySlots != null)
                foreach (KeyValuePair<uint, KeySizeStat> size in card.KeySlots.Value.DifferentSizes)
                    propertyPage.AddPropAlways(string.Format(Resources.propKeySlots, size.Key),
                        string.Format(Resources.strKeySlotsUse, size.Value.Total, size.Value.Used, size.Value.Free));
        }

        private void FillAuth(string name, CardAuthInfo auth)
        {
            propertyPage.AddPropAlways(string.Format(Resources.propTriesRemaining, name), auth.TriesRemaining.ToString());
            propertyPage.AddPropAlways(string.Format(Resources.propLength, name), string.Format(Resources.strLengthRange, auth.Min, auth.Max));
            propertyPage.AddYesNoProperty(string.Format(Resources.propChanged, name), auth.Changed);
        }

        private void FillPinPuk(CardInfoFull card)
        {
            if (card.PinPukInfo != null)
            {
                FillAuth("PIN", card.PinPukInfo.Value.Pin);
                FillAuth("PUK", card.PinPukInfo.Value.Puk);
            }
            propertyPage.AddYesNoProperty(Resources.propCanSetPuk, card.CanSetPuk);
        }

        private void FillObjectList(CardInfoFull card)
        {
            objectList.BeginUpdate();
            objectList.Items.Clear();
            objectList.Columns.Clear();
            objectList.Columns.Add(Resources.colLabel);
            if (currentItem == ReaderMenuItem.PKI)
            {
                objectList.Columns.Add(Resources.colObjects);
                objectList.Columns.Add(Resources.colSubject);
                foreach (CardPkiObject pki in card.PkiObjects)
                {
                    List<string> parts = new List<string>();
                    if (pki.Cert != null)
                        parts.Add(Resources.strCertificate);
                    if (pki.PubKey != null)
                        parts.Add(Resources.strPublicKey);
                    if (pki.PrKey != null)
                        parts.Add(Resources.strPrivateKey);
                    string label = pki.CertLabel ?? pki.PubLabel ?? pki.PrLabel ?? "";
                    ListViewItem item = new ListViewItem(new string[] { label, string.Join(", ", parts.ToArray()),
                        pki.X509Cert != null ? pki.X509Cert.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false) : "" });
                    item.Tag = pki;
                    objectList.Items.Add(item);
                }
            }
            else
            {
                objectList.Columns.Add(Resources.colApplication);
                objectList.Columns.Add(Resources.colPrivate);
                objectList.Columns.Add(Resources.colSize);
                foreach (CardDataObject data in card.DataObjects)
                {
                    ListViewItem item = new ListViewItem(new string[] { data.Info.Label ?? "", data.Info.AppId ?? "",
                        data.Info.IsPrivate ? Resources.strYes : Resources.strNo, Bytes(data.Info.DataSize) });
                    item.Tag = data;
                    objectList.Items.Add(item);
                }
            }
            objectList.EndUpdate();
        }

        private void objectList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedObject();
        }

        private void objectList_ItemDoubleClicked(object sender, ListViewItem item)
        {
            CardPkiObject pki = item.Tag as CardPkiObject;
            if (pki != null)
                pki.ViewCertificate(this);
        }

        /// <summary>
        /// Shows the selected object's details and tells the main window; with none selected the
        /// card is the selection.
        /// </summary>
        private void ShowSelectedObject()
        {
            if (!objectPage.Visible)
                return;
            ManagerMain main = Main;
            object selected = objectList.SelectedItems.Count > 0 ? objectList.SelectedItems[0].Tag : null;
            objectDetails.Items.Clear();
            if (selected is CardPkiObject)
            {
                CardPkiObject pki = (CardPkiObject)selected;
                FillPkiDetails(pki);
                if (main != null)
                    main.SelectedPkiObject(pki, pki.CertCanBeSetDefault, pki.PrSupportsStrongProtection);
            }
            else if (selected is CardDataObject)
            {
                DataObjectBasicInfo info = ((CardDataObject)selected).Info;
                objectDetails.AddPropAlways(Resources.propLabel, info.Label);
                objectDetails.AddPropAlways(Resources.colApplication, info.AppId);
                objectDetails.AddYesNoProperty(Resources.colPrivate, info.IsPrivate);
                objectDetails.AddPropAlways(Resources.colSize, Bytes(info.DataSize));
                if (info.ReservedSize >= 0)
                    objectDetails.AddPropAlways(Resources.propReservedSize, Bytes(info.ReservedSize));
                if (main != null)
                    main.SelectedDataObject((CardDataObject)selected);
            }
            else
            {
                CardInfo card;
                cards.TryGetValue(currentSlot, out card);
                if (main != null && card is CardInfoFull)
                    main.SelectedCard((CardInfoFull)card);
            }
            objectDetails.AutoSizeColumns();
        }

        private void FillPkiDetails(CardPkiObject pki)
        {
            objectDetails.AddPropAlways(Resources.propId, pki.Id != null ? pki.Id.ToString() : null);
            if (pki.Cert != null)
            {
                objectDetails.AddPropAlways(Resources.propCertLabel, pki.CertLabel);
                if (pki.X509Cert != null)
                {
                    objectDetails.AddPropAlways(Resources.colSubject, pki.X509Cert.Subject);
                    objectDetails.AddPropAlways(Resources.propIssuer, pki.X509Cert.Issuer);
                    objectDetails.AddPropAlways(Resources.propCertSerial, pki.X509Cert.SerialNumber);
                    objectDetails.AddPropAlways(Resources.propValidFrom, pki.X509Cert.NotBefore.ToString());
                    objectDetails.AddPropAlways(Resources.propValidTo, pki.X509Cert.NotAfter.ToString());
                    objectDetails.AddPropAlways(Resources.propKeySize, pki.X509KeySize.ToString());
                }
                objectDetails.AddYesNoProperty(Resources.propDefaultCert, pki.Id != null && pki.Id == pki.Card.DefaultCertificateId);
            }
            if (pki.PubKey != null)
            {
                objectDetails.AddPropAlways(Resources.propPubLabel, pki.PubLabel);
                objectDetails.AddPropAlways(Resources.propPubSize, pki.PubSize.ToString());
            }
            if (pki.PrKey != null)
            {
                objectDetails.AddPropAlways(Resources.propPrLabel, pki.PrLabel);
                if (pki.PrSupportsStrongProtection)
                    objectDetails.AddYesNoProperty(Resources.propStrongProtection, pki.PrIsStrongProtected);
            }
        }

        #endregion
    }
}
