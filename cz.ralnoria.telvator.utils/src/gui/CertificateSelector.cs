using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.Properties;
using cz.ralnoria.telvator.utils.gui.certificateselector;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Two panes: on the left the certificates of one source chosen from AvailableStores, on the
    /// right the selected ones. The context menu adds, removes and shows details; a double click
    /// on the left adds, Delete on the right removes.
    /// </summary>
    public partial class CertificateSelector : UserControl
    {
        /// <summary>
        /// Whether cert may be used. With dontShowUI the answer comes without asking the user;
        /// without it the user may be asked.
        /// </summary>
        public delegate bool ValidateProc(X509Certificate2 cert, bool dontShowUI);
        public delegate void SelectedCertificatesChangedEventHandler(object sender, EventArgs e);
        public delegate void ColumnSizeChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised when the user adds or removes certificates, not when SelectedCertificates is set.
        /// </summary>
        public event SelectedCertificatesChangedEventHandler SelectedCertificatesChanged;

        /// <summary>
        /// Raised when the widths or positions of the two panes change.
        /// </summary>
        public event ColumnSizeChangedEventHandler ColumnSizeChanged;

        static readonly CertificateSelectorStore[] storeOrder = {
            CertificateSelectorStore.WINSTORE_MY, CertificateSelectorStore.WINSTORE_OTHER_PEOPLE,
            CertificateSelectorStore.CER_FILE, CertificateSelectorStore.PKCS_MODULE };

        CertificateSelectorStore availableStores = CertificateSelectorStore.All;
        ICertStorePkcsProvider pkcsProvider;
        ValidateProc validateCertificate;
        bool showValidCertificatesOnly;

        /// <summary>
        /// The source of each entry of cbStores.
        /// </summary>
        List<CertificateSelectorStore> shownStores = new List<CertificateSelectorStore>();

        /// <summary>
        /// Certificates read from the files the user opened.
        /// </summary>
        X509Certificate2Collection fileCertificates = new X509Certificate2Collection();

        /// <summary>
        /// The list whose context menu was opened last.
        /// </summary>
        CertListView menuList;

        public CertificateSelector()
        {
            InitializeComponent();

            lblAvailable.Text = Resources.lblAvailableCertificates;
            menuAdd.Text = Resources.menuAddToSelection;
            menuRemove.Text = Resources.menuRemoveFromSelection;
            menuDetails.Text = Resources.menuShowDetails;
            openCerDialog.Filter = Resources.fileFilterCer;

            lvAvailable.CtxMenu = lvSelected.CtxMenu = ctxMenu;
            lvAvailable.PrepareContextMenu = delegate(ContextMenuStrip m, InfoTableItem item, out object cert) { return PrepareMenu(lvAvailable, item, out cert); };
            lvSelected.PrepareContextMenu = delegate(ContextMenuStrip m, InfoTableItem item, out object cert) { return PrepareMenu(lvSelected, item, out cert); };
            lvAvailable.DoubleClickCustomHandler = delegate { AddSelected(); };
            lvSelected.ItemDeleteCommand += delegate { RemoveSelected(); };

            UpdateStores();
        }

        public CertificateSelectorStore AvailableStores
        {
            get { return availableStores; }
            set
            {
                availableStores = value;
                UpdateStores();
            }
        }

        /// <summary>
        /// Source of the PKCS_MODULE certificates; while it is null that source is not offered.
        /// </summary>
        public ICertStorePkcsProvider PkcsProvider
        {
            get { return pkcsProvider; }
            set
            {
                if (pkcsProvider != null)
                    pkcsProvider.PkcsCertificateListUpdate -= pkcsProvider_PkcsCertificateListUpdate;
                pkcsProvider = value;
                if (pkcsProvider != null)
                    pkcsProvider.PkcsCertificateListUpdate += pkcsProvider_PkcsCertificateListUpdate;
                UpdateStores();
            }
        }

        /// <summary>
        /// Asked (without UI) for each offered certificate when ShowValidCertificatesOnly is set,
        /// and (with UI) for each certificate the user adds; null accepts all.
        /// </summary>
        public ValidateProc ValidateCertificate
        {
            get { return validateCertificate; }
            set
            {
                validateCertificate = value;
                ReloadAvailable();
            }
        }

        public bool ShowValidCertificatesOnly
        {
            get { return showValidCertificatesOnly; }
            set
            {
                showValidCertificatesOnly = value;
                ReloadAvailable();
            }
        }

        public X509Certificate2Collection SelectedCertificates
        {
            get { return lvSelected.GetCertificates(); }
            set { lvSelected.SetCertificates(value ?? new X509Certificate2Collection()); }
        }

        public int LeftPanelWidth
        {
            get { return splitContainer.Panel1.Width; }
        }

        public int RightPanelXPosition
        {
            get { return splitContainer.Left + splitContainer.Panel2.Left; }
        }

        public int RightPanelWidth
        {
            get { return splitContainer.Panel2.Width; }
        }

        /// <summary>
        /// Offers the sources of AvailableStores in cbStores, keeping the chosen one if it is still
        /// offered.
        /// </summary>
        void UpdateStores()
        {
            CertificateSelectorStore? current = null;
            if (cbStores.SelectedIndex >= 0)
                current = shownStores[cbStores.SelectedIndex];

            cbStores.Items.Clear();
            shownStores.Clear();
            foreach (CertificateSelectorStore store in storeOrder)
            {
                if ((availableStores & store) == 0 ||
                    (store == CertificateSelectorStore.PKCS_MODULE && pkcsProvider == null))
                    continue;
                shownStores.Add(store);
                cbStores.Items.Add(StoreText(store));
            }
            int i = current.HasValue ? shownStores.IndexOf(current.Value) : -1;
            cbStores.SelectedIndex = i >= 0 ? i : (shownStores.Count > 0 ? 0 : -1);
            ReloadAvailable();
        }

        static string StoreText(CertificateSelectorStore store)
        {
            switch (store)
            {
                case CertificateSelectorStore.WINSTORE_MY: return Resources.certStoreMy;
                case CertificateSelectorStore.WINSTORE_OTHER_PEOPLE: return Resources.certStoreOthers;
                case CertificateSelectorStore.CER_FILE: return Resources.certStoreFile;
                default: return Resources.certStorePkcs;
            }
        }

        X509Certificate2Collection ReadStore(CertificateSelectorStore store)
        {
            switch (store)
            {
                case CertificateSelectorStore.WINSTORE_MY: return ReadUserStore(StoreName.My);
                case CertificateSelectorStore.WINSTORE_OTHER_PEOPLE: return ReadUserStore(StoreName.AddressBook);
                case CertificateSelectorStore.CER_FILE: return fileCertificates;
                default: return pkcsProvider.ReadCertificates();
            }
        }

        static X509Certificate2Collection ReadUserStore(StoreName name)
        {
            X509Store store = new X509Store(name, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            // A copy, because Mono empties the store's own collection on Close.
            X509Certificate2Collection certificates = new X509Certificate2Collection(store.Certificates);
            store.Close();
            return certificates;
        }

        /// <summary>
        /// Lists the certificates of the chosen source, only the valid ones when asked to.
        /// </summary>
        void ReloadAvailable()
        {
            X509Certificate2Collection shown = new X509Certificate2Collection();
            if (cbStores.SelectedIndex >= 0)
            {
                foreach (X509Certificate2 cert in ReadStore(shownStores[cbStores.SelectedIndex]))
                {
                    if (!showValidCertificatesOnly || validateCertificate == null || validateCertificate(cert, true))
                        shown.Add(cert);
                }
            }
            lvAvailable.SetCertificates(shown);
        }

        void AddSelected()
        {
            bool changed = false;
            foreach (X509Certificate2 cert in lvAvailable.SelectedCertificates)
            {
                if (!lvSelected.Contains(cert) &&
                    (validateCertificate == null || validateCertificate(cert, false)))
                {
                    lvSelected.AddCertificate(cert);
                    changed = true;
                }
            }
            if (changed)
                OnSelectedCertificatesChanged();
        }

        void RemoveSelected()
        {
            if (lvSelected.SelectedItems.Count == 0)
                return;
            lvSelected.RemoveSelected();
            OnSelectedCertificatesChanged();
        }

        void OnSelectedCertificatesChanged()
        {
            if (SelectedCertificatesChanged != null)
                SelectedCertificatesChanged(this, EventArgs.Empty);
        }

        bool PrepareMenu(CertListView list, InfoTableItem item, out object cert)
        {
            menuList = list;
            menuAdd.Visible = list == lvAvailable;
            menuRemove.Visible = list == lvSelected;
            cert = item.Tag;
            return true;
        }

        #region Event handlers

        void cbStores_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReloadAvailable();
        }

        /// <summary>
        /// Choosing the file source asks for certificate files; their certificates stay offered
        /// there.
        /// </summary>
        void cbStores_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cbStores.SelectedIndex < 0 || shownStores[cbStores.SelectedIndex] != CertificateSelectorStore.CER_FILE ||
                openCerDialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                foreach (string fileName in openCerDialog.FileNames)
                    fileCertificates.Import(fileName);
            }
            catch (CryptographicException ex)
            {
                TelvaTorApplication.ShowError(this, ex.Message);
            }
            ReloadAvailable();
        }

        void pkcsProvider_PkcsCertificateListUpdate(object sender, EventArgs e)
        {
            if (cbStores.SelectedIndex >= 0 && shownStores[cbStores.SelectedIndex] == CertificateSelectorStore.PKCS_MODULE)
                ReloadAvailable();
        }

        void menuAdd_Click(object sender, EventArgs e)
        {
            AddSelected();
        }

        void menuRemove_Click(object sender, EventArgs e)
        {
            RemoveSelected();
        }

        void menuDetails_Click(object sender, EventArgs e)
        {
            X509Certificate2 cert = menuList.GetObjectForMenu<X509Certificate2>();
            if (cert != null)
                ViewCertificateOKSCrypt.DisplayCertificate(cert, this);
        }

        void splitContainer_PanelSizeChanged(object sender, EventArgs e)
        {
            if (ColumnSizeChanged != null)
                ColumnSizeChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
