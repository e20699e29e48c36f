/*
 * Lets the user choose certificates found on PKCS#11 tokens and pick what happens when the card is
 * removed. After construction, Init must run: it makes this control the selector's certificate
 * provider, resets the combo to ASK, shows the card state, and starts the collector on the
 * application's module and slot monitor; Done stops the collector. Collector events are marshalled
 * to the UI thread, update the status label, and raise PkcsCertificateListUpdate so the selector
 * re-reads the list through ReadCertificates.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.gui.certificateselector;
using System.Security.Cryptography.X509Certificates;

namespace cz.ralnoria.telvator.disk.gui.panels
{
	public partial class Certificates : UserControl, ICertStorePkcsProvider
	{

		#region Attributes

		#region Private

		#region Controls

		private TokenObjectCollector<CertificateObject, X509Certificate2> certCollector;
		
		#endregion

		#endregion

		#region Public

		/// <summary>
		/// Updated only by the combo's SelectedIndexChanged handler; combo index 0 means NOTHING, 1
		/// ASK and 2 UNMOUNT.
		/// </summary>
		private CardRemovalAction cardRemovalAction;

		public CardRemovalAction CardRemovalAction
		{
			get { return cardRemovalAction; }
			// Only moves the combo selection, and the field then follows through the change
			// handler.
			set
			{
				switch (value)
				{
					case core.CardRemovalAction.NOTHING: removalAction.SelectedIndex = 0; break;
					case core.CardRemovalAction.UNMOUNT: removalAction.SelectedIndex = 2; break;
					case core.CardRemovalAction.ASK:
					default: removalAction.SelectedIndex = 1; break;
				}
			}
		}

		#endregion

		#endregion

		#region Constructor


		public Certificates()
		{
			InitializeComponent();

			// Each token certificate object becomes an X509Certificate2 built from its value
			// bytes; the slot is ignored.
			certCollector = new TokenObjectCollector<CertificateObject, X509Certificate2>((c, slot) => { return new X509Certificate2(c.Value); });
			certCollector.CardStateChanged += certCollector_CardStateChanged;
		}

		#endregion

		#region Methods

		public void Init()
		{
			certSelector.PkcsProvider = this;

			removalAction.SelectedIndex = 1;
			updateCardState(false);

			certCollector.Init(OKdisk.PkcsModule, OKdisk.SlotMonitor);
		}

		public void Done()
		{
			certCollector.Done();
		}

		#region Events

		private delegate void updateCardStateProc(bool busy);
		private void updateCardState(bool busy)
		{
			// While busy, only the label changes and no list update is raised.
			if (busy) { cardStatus.Text = Properties.Resources.cardBusy; return; }
			else if (!certCollector.AnyTokenPresent) cardStatus.Text = Properties.Resources.cardNone;
			else cardStatus.Text = Properties.Resources.cardOK;

			// Makes the selector re-read certificates through ReadCertificates.
			if (PkcsCertificateListUpdate != null) PkcsCertificateListUpdate(this, EventArgs.Empty);
		}

		private void certCollector_CardStateChanged(object sender, bool cardIsBusy)
		{
			try
			{
				// The collector can raise this off the UI thread, so the update is queued onto the
				// control's thread; if BeginInvoke throws, for example because the control has no
				// window handle, the update is dropped.
				this.BeginInvoke(
					new updateCardStateProc(updateCardState),
					new object[] { cardIsBusy }
				);
			}
			catch { }
		}
		#endregion

		#region GUI events

		private void removalAction_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (removalAction.SelectedIndex == 0) cardRemovalAction = core.CardRemovalAction.NOTHING;
			else if (removalAction.SelectedIndex == 2) cardRemovalAction = core.CardRemovalAction.UNMOUNT;
			else cardRemovalAction = core.CardRemovalAction.ASK;
		}
		#endregion

		#region ICertStorePkcsProvider implementation

		/// <summary>
		/// Left empty; the list refreshes only through the collector's card-state events.
		/// </summary>
		public void refresh()
		{
		}


		public event PkcsCertificateListUpdateEventHandler PkcsCertificateListUpdate;

		/// <summary>
		/// Builds a new collection on every call from whatever the collector holds at that moment.
		/// </summary>
		public X509Certificate2Collection ReadCertificates()
		{
			X509Certificate2Collection certificates = new X509Certificate2Collection();

			foreach (TokenObjectCollectorElement<X509Certificate2> c in certCollector)
				certificates.Add(c.TokenObject);

			return certificates;
		}


		#endregion

		public X509Certificate2Collection SelectedCertificates
		{
			get { return certSelector.SelectedCertificates; }
			set { certSelector.SelectedCertificates = value; }
		}

		#region Window events

		private void certSelector_ColumnSizeChanged(object sender, EventArgs e)
		{
			panelCardRmAction.Left = certSelector.Left;
			// Places both panels 7 pixels below the selector and aligns them with its left and
			// right columns.
			panelCardRmAction.Top = panelCardStatus.Top = certSelector.Height + 7;

			panelCardRmAction.Width = certSelector.LeftPanelWidth;

			panelCardStatus.Left = certSelector.RightPanelXPosition + certSelector.Left;
			panelCardStatus.Width = certSelector.RightPanelWidth;
		}

		private void Certificates_SizeChanged(object sender, EventArgs e)
		{
			// Leaves 40 pixels below the selector for the panels; a 300-pixel-high control gives a
			// 260-pixel selector, with the panels at top 267.
			certSelector.Height = this.Height - 40;
		}

		#endregion

		#endregion
	}
}
