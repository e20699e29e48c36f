/*
 * A WinForms panel that unlocks a Volume either with a password or with a private key on a PKCS#11
 * token. init decides which of the two modes the volume allows and starts a token-object
 * collector, which fills the certificate list with certificates matching one of the volume's card
 * key protectors. startUnlocking checks the chosen certificate and then runs the unlock on a
 * worker thread. That thread asks for the PIN on the UI thread through Invoke and finishes in
 * unlockDone. The host calls init first and done last, and listens to validationChanged and
 * unlockFinished.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.pcsc;

using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.dialogs;

namespace cz.ralnoria.telvator.disk.gui.panels
{
	public class Unlock : UserControl
	{
		public event System.EventHandler validationChanged;
		public event System.EventHandler unlockFinished;

		private Volume _volume;
		private bool _unlockInProgress;
		private Slot _usedSlot;
		/// <summary>
		/// Written by the worker thread and read by unlockDone on the UI thread once the worker has
		/// called Invoke.
		/// </summary>
		private OKdiskException _unlockError;
		private TokenObjectCollector<CertificateObject, CertInfo> certCollector;
		/// <summary>
		/// Lets done() call certCollector.Done only when Init was actually called, which happens
		/// only for volumes that have a card.
		/// </summary>
		private bool certCollectorInitCalled;
		/// <summary>
		/// Key chosen in the public-key dialog. While it is non-null, startUnlocking uses it in
		/// place of the selected certificate, skips certificate validation, and then clears it.
		/// </summary>
		private PublicKeySelectDialog.PublicKeyInfo pki;

		public Unlock()
		{
			InitializeComponent();

			// CreateCertInfo acts as the factory, so certificates that fail to parse or match no
			// key protector never reach the list.
			certCollector = new TokenObjectCollector<CertificateObject, CertInfo>(CreateCertInfo);
			certCollector.CardStateChanged += new TokenObjectCollector<CertificateObject, CertInfo>.CardStateChangedEventHandler(certCollector_CardStateChanged);
		}

		public void init(Volume volume)
		{
			_volume = volume;
			// If the volume has neither option, both panels are disabled and usePassword ends up
			// checked, so isValid stays false while the password box is empty.
			if (!volume.hasPassword)
			{
				passwordPanel.Enabled = false;
				usePassword.Enabled = false;
				useCard.Checked = true;
			}
			else
				password.Select();

			if (!volume.hasCard)
			{
				cardPanel.Enabled = false;
				useCard.Enabled = false;
				usePassword.Checked = true;

				cardStatus.Text = "";
			}
			else
			{
				// Fills the list and status text from the collector's current contents before it
				// starts; later changes arrive through CardStateChanged.
				updateCardState(false);

				certCollectorInitCalled = true;
				certCollector.Init(OKdisk.PkcsModule, OKdisk.SlotMonitor);
			}
		}

		public void done()
		{
			if (certCollectorInitCalled)
				certCollector.Done();
		}

		public bool isValid()
		{
			if (usePassword.Checked)
				return password.TextLength > 0;
			else if (useCard.Checked)
				return certificates.SelectedItem != null;
			return false;
		}

		/// <summary>
		/// Returns true while an unlock is already running, so a repeat call does nothing. Returns
		/// false only when certificate validation rejects the selection or the user cancels it.
		/// </summary>
		public bool startUnlocking()
		{
			if (_unlockInProgress)
				return true;

			if (useCard.Checked && pki == null && !validateCertificate((CertInfo)certificates.SelectedItem))
				return false;

			_unlockInProgress = true;

			progressBar.Style = ProgressBarStyle.Marquee;
			// Disabling the control stops the user from switching mode or starting again until
			// unlockDone enables it.
			Enabled = false;

			if (pki != null)
			{
				Thread t = new Thread(new ParameterizedThreadStart(unlockThreadCard));
				t.Start(pki);
				pki = null;
			}
			else if (usePassword.Checked)
			{
				Thread t =  new Thread(new ParameterizedThreadStart(unlockThreadPwd));
				t.Start(password.Text);
			}
			else
			{
				Thread t = new Thread(new ParameterizedThreadStart(unlockThreadCard));
				t.Start(certificates.SelectedItem);
			}

			return true;
		}

		public Slot usedSlot
		{
			get {
				return _usedSlot;
			}
		}

		private delegate void updateCardStateProc(bool busy);

		/// <summary>
		/// Collector events can come from another thread, so the update is marshalled with Invoke.
		/// Any failure, such as the control having no handle yet or being disposed, is swallowed
		/// and the event is lost.
		/// </summary>
		private void certCollector_CardStateChanged(object sender, bool cardIsBusy)
		{
			try
			{
				Invoke(new updateCardStateProc(updateCardState), new Object[] { cardIsBusy });
			}
			catch
			{
			}
		}

		private class CertInfo
		{
			internal Slot _slot;
			internal CKA_ID _id;
			internal X509Certificate2 _cert;
			internal CardKeyProtector _keyProt;
			internal string _label;

			internal CertInfo(Slot slot, CKA_ID id, X509Certificate2 cert, CardKeyProtector keyProt)
			{
				_slot = slot;
				_id = id;
				_cert = cert;
				_keyProt = keyProt;
				// The label reads subject simple name, issuer simple name, then the expiry date in
				// short date format.
				_label = cert.GetNameInfo(X509NameType.SimpleName, false) + ", " + cert.GetNameInfo(X509NameType.SimpleName, true) + ", " + cert.NotAfter.ToString("d");
			}

			public override string ToString()
			{
				return _label;
			}
		}
		
		private CertInfo CreateCertInfo(CertificateObject certObject, Slot slot)
		{
			X509Certificate2 cert;
			try
			{
				cert = new X509Certificate2(certObject.Value);
			}
			catch (CryptographicException)
			{
				return null;	// X509Certificate nemusi byt validni a vyhodi exception
			}

			// If several protectors match, the last one in the array wins.
			CardKeyProtector[] keyProts = _volume.cardKeyProtectors;
			CardKeyProtector keyProt = null;
			for (int i = 0; i < keyProts.Length; i++)
				if (keyProts[i].matches(cert, certObject.Id))
					keyProt = keyProts[i];

			if (keyProt == null)
				return null;

			return new CertInfo(slot, certObject.Id, cert, keyProt);
		}

		/// <summary>
		/// Errors always reject the certificate. Warnings reject it only if the user declines to go
		/// on. On an editable volume the user may replace the stored certificate; the "don't ask"
		/// choice is remembered per thumbprint under OKdisk.REGKEY.
		/// </summary>
		private bool validateCertificate(CertInfo ci)
		{
			Validator val = new Validator(ci._cert, true);
			if (val.errors.Length > 0)
			{
				Error.showValidationErrors(val);
				return false;
			}
			else
			{
				if (val.warnings.Length > 0)
				{
					if (!Error.showValidationWarnings(val))
						return false;
				}

				// poradi podminek je dulezite kvuli pokusu a chybam pri cteni tokenu
				if (_volume.editable && val.canReplace(ci._keyProt.certificate))
				{
					DisableableMessageBox msg = new DisableableMessageBox(
						DisableableMessageBox.Type.NO_YES, Properties.Resources.confirmCaption, Properties.Resources.updateCertificate, Properties.Resources.updateCertDontAsk
						);
					if (msg.display(this, DisableableMessageBox.Answer.NO_ANSWER, OKdisk.REGKEY, "dont_update_" + ci._cert.Thumbprint) == DisableableMessageBox.Answer.YES_ANSWER)
					{
						try
						{
							ci._keyProt.certificate = ci._cert;
							_volume.save();
						}
						catch (OKdiskException oe)
						{
							// A failed save blocks the unlock, so no unlock is tried with a
							// protector state that was only partly written.
							Error.show(oe);
							return false;
						}
					}
				}
			}

			return true;
		}

		private void updateButtons()
		{
			if (validationChanged != null)
				validationChanged(this, new EventArgs());
		}

		private void updateCardState(bool busy)
		{
			// While the card is busy, only the status text changes and the list keeps its old
			// items.
			if (!busy)
			{
				certificates.BeginUpdate();
				certificates.Items.Clear();
				foreach (TokenObjectCollectorElement<CertInfo> coe in certCollector)
					certificates.Items.Add(coe.TokenObject);
				certificates.EndUpdate();

				bool tokenPresent = certCollector.AnyTokenPresent;
				if (certificates.Items.Count == 0)
				{
					cardStatus.Text = tokenPresent ? Properties.Resources.cardInvalid : Properties.Resources.cardNone;

					certificates.Enabled = false;
					if (_volume.hasPassword)
						usePassword.Checked = true;
				}
				else
				{
					cardStatus.Text = Properties.Resources.cardOK;

					certificates.Enabled = true;
					// The first certificate is selected and card mode checked automatically. With
					// no certificates the panel falls back to password mode, but only if the
					// volume has a password.
					certificates.SelectedIndex = 0;
					useCard.Checked = true;
				}
				updateButtons();

				if (certificates.Items.Count == 0 && tokenPresent && _volume.unlockableWithPublicKey)
				{
					// The link covers only the appended text. For example, a status of 10
					// characters followed by " (" puts the link at index 12, spanning the length
					// of linkText.
					int statusLength = cardStatus.Text.Length;
					string linkText = Properties.Resources.cardShowAllKeys;
					cardStatus.Text += " (" + linkText + ")";
					cardStatus.LinkArea = new LinkArea(statusLength + 2, linkText.Length);
				}
				else
					cardStatus.LinkArea = new LinkArea(0, 0);
			}
			else
				cardStatus.Text = Properties.Resources.cardBusy;
		}

		private void use_Clicked(object sender, EventArgs e)
		{
			updateButtons();
		}

		private void password_TextChanged(object sender, EventArgs e)
		{
			// Typing a password switches to password mode.
			usePassword.Checked = true;

			updateButtons();
		}

		private void unlockThreadPwd(object o)
		{
			_unlockError = null;
			_usedSlot = null;

			try
			{
				_volume.unlock((string)o);
			}
			catch (OKdiskException oe)
			{
				_unlockError = oe;
			}

			// Invoke blocks this worker until unlockDone has run on the UI thread.
			Invoke(new MethodInvoker(unlockDone));
		}

		private delegate string askForPinProc(Slot s);

		/// <summary>
		/// Runs on the UI thread through Invoke. Returns null when the dialog is cancelled, and the
		/// worker treats that as a silent abort with no error.
		/// </summary>
		private string askForPin(Slot s)
		{
			LoginDlg ld = new LoginDlg();
			ld.ReaderName = _usedSlot.Name;

			if (ld.ShowDialog(this) != DialogResult.OK)
				return null;

			return ld.PIN;
		}

		private void unlockThreadCard(object o)
		{
			CKA_ID id;
			CardKeyProtector keyProt;
			bool legacyUnlockError = false;

			if (o is PublicKeySelectDialog.PublicKeyInfo)
			{
				PublicKeySelectDialog.PublicKeyInfo pki = (PublicKeySelectDialog.PublicKeyInfo)o;

				id = pki.id;
				_usedSlot = pki.slot;
				keyProt = _volume.cardKeyProtectors[0];		// pouzivat lze jen certifikat na celej disk, takze prvni pod-certifikat je certifikat na celej disk
				legacyUnlockError = true;
			}
			else
			{
				CertInfo ci = (CertInfo)o;
		
				_usedSlot = ci._slot;
				id = ci._id;
				keyProt = ci._keyProt;
			}

			_unlockError = null;

			try
			{
				TokenInfo tokenInfo = _usedSlot.GetTokenInfo();
				// With a protected authentication path the PIN is entered on the reader, so no
				// dialog is shown and LoginUser receives null.
				bool haveKeypad = (tokenInfo.Flags & TokenInfo.CKF_PROTECTED_AUTHENTICATION_PATH) != 0;

				string pin = null;
				if (!haveKeypad)
					pin = (string)Invoke(new askForPinProc(askForPin), new Object[] { _usedSlot });

				if (haveKeypad || pin != null)
				{
					using (Session session = _usedSlot.OpenSerialSession(false))
					{
						session.LoginUser(pin);
						
						ObjectFinder finder = session.CreateFinder();
						finder.Class = ObjectClass.PRIVATE_KEY;
						finder.Id = id;
						Pkcs11Object[] keys = finder.Find();
						// The unlock is tried only if exactly one private key has this id;
						// otherwise the thread ends without unlocking and without setting an
						// error.
						if (keys != null && keys.Length == 1 && keys[0] is PrivateKeyObject)
							_volume.unlock((PrivateKeyObject)keys[0], keyProt);
					}
				}
			}
			catch (Pkcs11Exception pe)
			{
				_unlockError = new OKdiskException(pe);
			}
			catch (OKdiskException oe)
			{
				_unlockError = oe;
				// Only on the public-key path is an encrypted-data-invalid token error turned into
				// LEGACY_UNLOCK_ERROR; on the certificate path the original error is kept.
				if (legacyUnlockError && oe.type == OKdiskException.Type.CARD && oe.InnerException != null && oe.InnerException is Pkcs11Exception && ((Pkcs11Exception)oe.InnerException).ErrorCode == /*CKR_ENCRYPTED_DATA_INVALID*/ 0x00000040u)
					_unlockError = new OKdiskException(OKdiskException.Type.LEGACY_UNLOCK_ERROR);
			}

			Invoke(new MethodInvoker(unlockDone));
		}

		/// <summary>
		/// Shows any error first, then re-enables the control and clears the flag, and only then
		/// raises unlockFinished, so the host sees the panel ready again; usedSlot stays set for
		/// the host to read.
		/// </summary>
		private void unlockDone()
		{
			if (_unlockError != null)
				Error.show(_unlockError);

			progressBar.Style = ProgressBarStyle.Blocks;
			Enabled = true;

			_unlockInProgress = false;

			if (unlockFinished != null)
				unlockFinished(this, new EventArgs());
		}

		private void cardStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The length stays 0 unless the image is an ImageV1 with exactly one card protector. A
			// dataLength of 256 bytes, for example, gives 2048 bits.
			int expectedKeyLen = 0;

			// Vrati se asi jen pro v parovacka, ale kdovi
			if (_volume.image != null && _volume.image is ImageV1)
			{
				ImageV1 imageV1 = (ImageV1)_volume.image;
				if (imageV1.cardKeyProtectors != null && imageV1.cardKeyProtectors.Length == 1)
					expectedKeyLen = imageV1.cardKeyProtectors[0].dataLength * 8;
			}
				
			PublicKeySelectDialog pks = new PublicKeySelectDialog(expectedKeyLen);
			if (pks.ShowDialog(this) == DialogResult.OK)
			{
				// Starts the unlock straight away, without going through the host's validation.
				pki = pks.selectedKey;
				startUnlocking();
			}
		}

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Texts and positions come from the resources. usePassword starts checked, and both radio
		/// buttons share use_Clicked so that a change of mode raises validationChanged.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Label label2;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Unlock));
			this.cardPanel = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.certificates = new System.Windows.Forms.ComboBox();
			this.password = new System.Windows.Forms.TextBox();
			this.useCard = new System.Windows.Forms.RadioButton();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.passwordPanel = new System.Windows.Forms.Panel();
			this.usePassword = new System.Windows.Forms.RadioButton();
			this.cardStatus = new System.Windows.Forms.LinkLabel();
			label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			this.cardPanel.SuspendLayout();
			this.passwordPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// cardPanel
			// 
			resources.ApplyResources(this.cardPanel, "cardPanel");
			this.cardPanel.Controls.Add(this.cardStatus);
			this.cardPanel.Controls.Add(this.label3);
			this.cardPanel.Controls.Add(this.certificates);
			this.cardPanel.Controls.Add(label2);
			this.cardPanel.Name = "cardPanel";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// certificates
			// 
			resources.ApplyResources(this.certificates, "certificates");
			this.certificates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.certificates.FormattingEnabled = true;
			this.certificates.Name = "certificates";
			// 
			// password
			// 
			resources.ApplyResources(this.password, "password");
			this.password.Name = "password";
			this.password.UseSystemPasswordChar = true;
			this.password.TextChanged += new System.EventHandler(this.password_TextChanged);
			// 
			// useCard
			// 
			resources.ApplyResources(this.useCard, "useCard");
			this.useCard.Name = "useCard";
			this.useCard.UseVisualStyleBackColor = true;
			this.useCard.Click += new System.EventHandler(this.use_Clicked);
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// passwordPanel
			// 
			resources.ApplyResources(this.passwordPanel, "passwordPanel");
			this.passwordPanel.Controls.Add(this.password);
			this.passwordPanel.Controls.Add(label1);
			this.passwordPanel.Name = "passwordPanel";
			// 
			// usePassword
			// 
			resources.ApplyResources(this.usePassword, "usePassword");
			this.usePassword.Checked = true;
			this.usePassword.Name = "usePassword";
			this.usePassword.TabStop = true;
			this.usePassword.UseVisualStyleBackColor = true;
			this.usePassword.Click += new System.EventHandler(this.use_Clicked);
			// 
			// cardStatus
			// 
			resources.ApplyResources(this.cardStatus, "cardStatus");
			this.cardStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.cardStatus.Name = "cardStatus";
			this.cardStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cardStatus_LinkClicked);
			// 
			// Unlock
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cardPanel);
			this.Controls.Add(this.useCard);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.passwordPanel);
			this.Controls.Add(this.usePassword);
			this.Name = "Unlock";
			this.cardPanel.ResumeLayout(false);
			this.cardPanel.PerformLayout();
			this.passwordPanel.ResumeLayout(false);
			this.passwordPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel cardPanel;
		private System.Windows.Forms.TextBox password;
		private System.Windows.Forms.RadioButton useCard;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Panel passwordPanel;
		private System.Windows.Forms.RadioButton usePassword;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox certificates;
		private System.Windows.Forms.LinkLabel cardStatus;
	}
}
