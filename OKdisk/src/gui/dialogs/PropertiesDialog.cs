/*
 * The constructor fills the read-only labels; Load decides whether the volume can be edited and
 * loads the current certificates and card-removal action into the Certificates panel. OK compares
 * the panels with the volume, returns at once when nothing changed, otherwise unlocks the volume
 * through UnlockDialog, applies the changes, saves and always locks it again. A failed save
 * reloads the volume to drop the in-memory changes and closes with Cancel. FormClosed calls Done
 * only when Load called Init.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using cz.ralnoria.telvator.disk.core;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
	/// <summary>
	/// Shows a volume and, for a volume of the current version, changes its password, its
	/// certificates and its card-removal action. The volume is unlocked for the change and
	/// locked again afterwards.
	/// </summary>
	public class PropertiesDialog : Form
	{
		private VolumeManager _volMan;
		private Volume _volume;
		/// <summary>
		/// Pairs certificates.Init with certificates.Done; stays false for a volume that cannot be
		/// edited.
		/// </summary>
		private bool _certificatesInit;

		public PropertiesDialog(VolumeManager volumeManager, Volume volume)
		{
			_volMan = volumeManager;
			_volume = volume;
			InitializeComponent();

			drive.Text = volume.drive + ":";
			fileName.Text = volume.fileName;
			if (!volume.error)
			{
				// Integer division rounds down: 10485760 bytes give "10 MB".
				size.Text = (volume.size / 1048576) + " MB";
				algorithm.Text = volume.algorithm.name;
			}
			password.setEditMode();
		}

		/// <summary>
		/// Protectors without a certificate are skipped, so the result can be shorter than the
		/// protector list.
		/// </summary>
		private X509Certificate2Collection protectorCertificates()
		{
			X509Certificate2Collection certs = new X509Certificate2Collection();
			foreach (CardKeyProtector kp in _volume.cardKeyProtectors)
			{
				if (kp.certificate != null)
					certs.Add(kp.certificate);
			}
			return certs;
		}

		private void PropertiesDialog_Load(object sender, EventArgs e)
		{
			// Without edit rights OK is disabled too, leaving only Cancel.
			bool editable = !_volume.error && _volume.editable;
			password.Enabled = editable;
			certificates.Enabled = editable;
			okButton.Enabled = editable;
			if (!editable)
				return;

			certificates.Init();
			_certificatesInit = true;
			certificates.SelectedCertificates = protectorCertificates();
			// after Init, which selects ASK
			certificates.CardRemovalAction = _volume.cardRemovalAction;
		}

		private void PropertiesDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (_certificatesInit)
				certificates.Done();
		}

		private void password_validationChanged(object sender, EventArgs e)
		{
			okButton.Enabled = password.isValid();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			X509Certificate2Collection oldCerts = protectorCertificates();
			X509Certificate2Collection newCerts = certificates.SelectedCertificates;
			// True when the volume will have a password afterwards: the password is enabled and
			// either a new one is typed or the old one is kept.
			bool keepPassword = password.passwordEnabled && (password.changePassword || _volume.hasPassword);
			// With the password enabled, only a new one counts as a change; with it disabled, the
			// existing password is removed, which is a change only if there was one.
			bool passwordChanged = password.passwordEnabled ? password.changePassword : _volume.hasPassword;

			// At least one protector must remain, a certificate or a password, or the volume key
			// could not be recovered.
			if (newCerts.Count == 0 && !keepPassword)
			{
				Error.show(Properties.Resources.errNoKeyProtectors);
				return;
			}

			// Example: old {A, B} and new {A, C} have equal counts, but C is not in the old set,
			// so certsChanged becomes true.
			bool certsChanged = newCerts.Count != oldCerts.Count;
			foreach (X509Certificate2 c in newCerts)
				certsChanged |= !oldCerts.Contains(c);
			// With no change the volume is neither unlocked nor saved.
			if (!certsChanged && !passwordChanged && certificates.CardRemovalAction == _volume.cardRemovalAction)
			{
				DialogResult = DialogResult.OK;
				return;
			}

			// new protectors wrap the volume key, so the volume is unlocked first
			if (!_volume.unlocked)
			{
				UnlockDialog ud = new UnlockDialog(_volume, Properties.Resources.unlockInfoProperties);
				// A cancelled unlock leaves the dialog open and the volume unchanged.
				if (ud.ShowDialog(this) != DialogResult.OK)
					return;
			}

			try
			{
				// Order: password, removed certificates, added certificates, action, then one
				// save.
				if (passwordChanged)
				{
					if (keepPassword)
						_volume.setPassword(password.password);
					else
						_volume.removePassword();
				}
				foreach (X509Certificate2 c in oldCerts)
				{
					if (!newCerts.Contains(c))
						_volume.removeCertificate(c);
				}
				foreach (X509Certificate2 c in newCerts)
				{
					if (!oldCerts.Contains(c))
						_volume.addCertificate(c);
				}
				_volume.cardRemovalAction = certificates.CardRemovalAction;
				_volume.save();
				DialogResult = DialogResult.OK;
			}
			catch (OKdiskException ex)
			{
				Error.show(ex);
				// reloadVolume also sets DialogResult, so the dialog closes with Cancel.
				reloadVolume();
			}
			finally
			{
				// Runs on success and on failure, so the volume is locked on leaving even if it
				// was unlocked before the dialog opened.
				_volume.lockVolume();
			}
		}

		/// <summary>
		/// Drops changes that were not saved
		/// </summary>
		private void reloadVolume()
		{
			try
			{
				// A failed reload is ignored; the dialog still closes with Cancel.
				_volume.reload();
			}
			catch (OKdiskException)
			{
			}
			DialogResult = DialogResult.Cancel;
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesDialog));
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();
			this.drive = new System.Windows.Forms.Label();
			this.fileName = new System.Windows.Forms.Label();
			this.size = new System.Windows.Forms.Label();
			this.algorithm = new System.Windows.Forms.Label();
			this.password = new cz.ralnoria.telvator.disk.gui.panels.Password();
			this.certificates = new cz.ralnoria.telvator.disk.gui.panels.Certificates();
			this.okButton = new System.Windows.Forms.Button();
			groupBox1.SuspendLayout();
			groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// labels
			// 
			resources.ApplyResources(label1, "label1");
			resources.ApplyResources(label2, "label2");
			resources.ApplyResources(label3, "label3");
			resources.ApplyResources(label4, "label4");
			resources.ApplyResources(this.drive, "drive");
			resources.ApplyResources(this.fileName, "fileName");
			resources.ApplyResources(this.size, "size");
			resources.ApplyResources(this.algorithm, "algorithm");
			// 
			// groupBox1
			// 
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(this.password);
			// 
			// password
			// 
			resources.ApplyResources(this.password, "password");
			this.password.Name = "password";
			this.password.validationChanged += new System.EventHandler(this.password_validationChanged);
			// 
			// groupBox2
			// 
			resources.ApplyResources(groupBox2, "groupBox2");
			groupBox2.Controls.Add(this.certificates);
			// 
			// certificates
			// 
			resources.ApplyResources(this.certificates, "certificates");
			this.certificates.Name = "certificates";
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(cancelButton, "cancelButton");
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Name = "cancelButton";
			cancelButton.UseVisualStyleBackColor = true;
			// 
			// PropertiesDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = cancelButton;
			this.Controls.Add(label1);
			this.Controls.Add(this.drive);
			this.Controls.Add(label2);
			this.Controls.Add(this.fileName);
			this.Controls.Add(label3);
			this.Controls.Add(this.size);
			this.Controls.Add(label4);
			this.Controls.Add(this.algorithm);
			this.Controls.Add(groupBox1);
			this.Controls.Add(groupBox2);
			this.Controls.Add(this.okButton);
			this.Controls.Add(cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertiesDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.PropertiesDialog_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PropertiesDialog_FormClosed);
			groupBox1.ResumeLayout(false);
			groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label drive;
		private System.Windows.Forms.Label fileName;
		private System.Windows.Forms.Label size;
		private System.Windows.Forms.Label algorithm;
		private cz.ralnoria.telvator.disk.gui.panels.Password password;
		private cz.ralnoria.telvator.disk.gui.panels.Certificates certificates;
		private System.Windows.Forms.Button okButton;
	}
}
