/*
 * Wizard that converts an existing volume into a new one. Its seven pages collect the new file,
 * algorithm, certificates, password and the unlock of the old volume. run then creates the new
 * volume, runs a conversion dialog from the old volume to the new one and swaps them in the volume
 * manager. onWizardNext refuses to leave the password page when no key protector is chosen.
 * onWizardFinish asks for confirmation through a message box that can be turned off. On cancel the
 * old volume is locked if it is still unlocked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;

using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.panels;
using cz.ralnoria.telvator.disk.gui.pages;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
	public class ConvertWizard : WizardDialog
	{
		private VolumeManager _volMan;
		private cz.ralnoria.telvator.disk.gui.pages.FilePage_Convert _filePage;
		private cz.ralnoria.telvator.disk.gui.pages.AlgorithmPage _algorithmPage;
		private cz.ralnoria.telvator.disk.gui.pages.CertificatesPage _certificatesPage;
		private cz.ralnoria.telvator.disk.gui.pages.PasswordPage _passwordPage;
		private cz.ralnoria.telvator.disk.gui.pages.UnlockPage _unlockPage;
		private cz.ralnoria.telvator.disk.gui.pages.ReviewPage_Convert _reviewPage;
		private Volume _oldVolume;

		#region designer default code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertWizard));
			this.SuspendLayout();
			// 
			// ConvertWizard
			// 
			resources.ApplyResources(this, "$this");
			this.KeyPreview = true;
			this.Name = "ConvertWizard";
			this.ShowInTaskbar = false;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConvertWizard_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
		
		private Volume _newVolume;
		public Volume newVolume { get { return _newVolume; } }
		
		public ConvertWizard(VolumeManager volumeManager, Volume volume)
		{
			InitializeComponent();
			_volMan=volumeManager;
			_oldVolume=volume;
			
			WelcomePage_Convert hello = new WelcomePage_Convert();
			// The file page gets the size in whole megabytes, truncated by the cast: 5,242,880
			// bytes gives 5, and 5,500,000 bytes also gives 5.
			_filePage = new FilePage_Convert(volumeManager, volume.fileName, (int)(volume.size/(1024*1024)), volume.drive);
			_algorithmPage = new AlgorithmPage();
			_certificatesPage = new CertificatesPage();
			_passwordPage = new PasswordPage();
			_unlockPage = new UnlockPage(volume);
			_reviewPage = new ReviewPage_Convert();
			
			pages.Add(hello);
			pages.Add(_filePage);
			pages.Add(_algorithmPage);
			pages.Add(_certificatesPage);
			pages.Add(_passwordPage);
			pages.Add(_unlockPage);
			pages.Add(_reviewPage);
		}
		
		protected override void onWizardNext (WizardPageEventArgs e)
		{
			base.onWizardNext(e);
			// The new volume needs at least one key protector, either a selected certificate or an
			// enabled password; with neither, moving past the password page is cancelled.
			if (getActivePage() == _passwordPage &&
				_certificatesPage.selectedCertificates.Count == 0 &&
				! _passwordPage.passwordEnabled) {
				e.Cancel = true;
				Error.show(Properties.Resources.errNoKeyProtectors);
			}
		}
		
		protected override void onWizardFinish(System.ComponentModel.CancelEventArgs e)
		{
			DisableableMessageBox warning = new DisableableMessageBox(
				DisableableMessageBox.Type.OK,
				Properties.Resources.confirmCaption,
				Properties.Resources.unlockableWarning,
				Properties.Resources.unlockableDontAsk);
			// Only a Cancel answer stops the wizard from finishing. Any other answer leaves e
			// untouched for base.onWizardFinish.
			if (warning.display(this,
				DisableableMessageBox.Answer.OK,
				OKdisk.REGKEY,
				"dont_warn_unlockable") == DisableableMessageBox.Answer.Cancel)
			{
				e.Cancel = true;
			}
			
			base.onWizardFinish(e);
		}

		public bool run(IWin32Window parent) {
			if (this.ShowDialog(parent) != DialogResult.OK) {
				// The old volume is locked only if it is unlocked and not in an error state.
				if (! _oldVolume.error && _oldVolume.unlocked) {
					_oldVolume.lockVolume();
				}
				return false;
			}
			
			// The new volume takes the old volume's exact size in bytes, not the megabyte figure
			// shown on the file page.
			CreateProgressDialog createDialog = new CreateProgressDialog (
				_filePage.driveLetter,
				_filePage.path,
				_oldVolume.size,
				_algorithmPage.algorithm,
				false,
				_passwordPage.password,
				_certificatesPage.cardRemovalAction,
				_certificatesPage.selectedCertificates);
			_newVolume = createDialog.run(parent);
			
			// A null result means the new volume was not created, so nothing else is changed.
			if (_newVolume == null) return false;
			
			ConvertProgressDialog convertDialog = new ConvertProgressDialog(_oldVolume, _newVolume);
			// If conversion does not end with OK, the new file at the chosen path is deleted, any
			// failure of that is ignored, and the old volume stays registered.
			if (convertDialog.ShowDialog(parent) != DialogResult.OK) {
				try {
					System.IO.FileInfo newFile = new System.IO.FileInfo(_filePage.path);
					newFile.Delete();
				} catch {}
				return false;
			}
			
			// The old volume is removed before the new one is added. On success the review page's
			// mount choice is returned to the caller.
			try {
				_volMan.removeVolume(_oldVolume);
				_volMan.addVolume(_newVolume);
				return _reviewPage.mount;
			} catch (OKdiskException e) {
				Error.show(e);
				return false;
			}
		}
		
		/// <summary>
		/// F5 refreshes the certificate list on any page. KeyPreview, set in InitializeComponent,
		/// lets the form see the key before its controls do.
		/// </summary>
		private void ConvertWizard_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode) {
			case Keys.F5:
				_certificatesPage.refresh();
				e.Handled = true;
				break;
			}
		}
	}
}
