/*
 * Wraps the Unlock panel and ties its init and done to the wizard's lifetime. Next on a locked
 * volume cancels the navigation and starts unlocking with the buttons disabled. The panel's
 * unlockFinished then either advances with goNext or restores the buttons. Validation changes are
 * ignored while unlocking, so they cannot re-enable buttons mid-run.
 */
using System;
using System.ComponentModel;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.disk.core;

namespace cz.ralnoria.telvator.disk.gui.pages
{
	/// <summary>
	/// Unlocks the volume being converted. Next starts the unlocking and the page is left only
	/// once the volume is unlocked; the volume stays unlocked for the conversion.
	/// </summary>
	public class UnlockPage : WizardPageWithBanner
	{
		private Volume _volume;
		private bool _unlocking;

		public UnlockPage(Volume volume)
		{
			_volume = volume;
			InitializeComponent();
		}

		private void UnlockPage_wizardInit(object sender, EventArgs e)
		{
			unlock.init(_volume);
		}

		private void UnlockPage_wizardDone(object sender, WizardDoneEventArgs e)
		{
			unlock.done();
		}

		private void UnlockPage_setActive(object sender, CancelEventArgs e)
		{
			updateButtons();
		}

		private void UnlockPage_wizardNext(object sender, WizardPageEventArgs e)
		{
			// An already unlocked volume, for example after going Back, lets Next proceed as
			// usual.
			if (_volume.unlocked)
				return;

			// Navigation is always stopped here; goNext in unlock_unlockFinished advances later.
			e.Cancel = true;
			// When unlocking does not start, the buttons are left as they were.
			if (unlock.startUnlocking())
			{
				_unlocking = true;
				setWizardButtons(WizardButtons.CancelDisabled);
			}
		}

		private void UnlockPage_wizardCancel(object sender, CancelEventArgs e)
		{
			// the unlocking thread reports to this page, so the wizard waits for it
			e.Cancel = _unlocking;
		}

		private void unlock_unlockFinished(object sender, EventArgs e)
		{
			_unlocking = false;
			if (_volume.unlocked)
				goNext();
			else
				updateButtons();
		}

		private void updateButtons()
		{
			WizardButtons buttons = WizardButtons.Back;
			// Next is offered when the volume is unlocked or the panel's input is valid.
			if (_volume.unlocked || unlock.isValid())
				buttons |= WizardButtons.Next;
			setWizardButtons(buttons);
		}

		private void unlock_validationChanged(object sender, EventArgs e)
		{
			// While unlocking, the disabled buttons must stay disabled.
			if (!_unlocking)
				updateButtons();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnlockPage));
			this.unlock = new cz.ralnoria.telvator.disk.gui.panels.Unlock();
			this.SuspendLayout();
			// 
			// wizardBanner1
			// 
			resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
			// 
			// unlock
			// 
			resources.ApplyResources(this.unlock, "unlock");
			this.unlock.Name = "unlock";
			this.unlock.validationChanged += new System.EventHandler(this.unlock_validationChanged);
			this.unlock.unlockFinished += new System.EventHandler(this.unlock_unlockFinished);
			// 
			// UnlockPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.unlock);
			this.Name = "UnlockPage";
			this.wizardInit += new System.EventHandler(this.UnlockPage_wizardInit);
			this.wizardDone += new cz.ralnoria.telvator.utils.gui.WizardDoneEventHandler(this.UnlockPage_wizardDone);
			this.setActive += new System.ComponentModel.CancelEventHandler(this.UnlockPage_setActive);
			this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.UnlockPage_wizardNext);
			this.wizardCancel += new System.ComponentModel.CancelEventHandler(this.UnlockPage_wizardCancel);
			this.Controls.SetChildIndex(this.unlock, 0);
			this.Controls.SetChildIndex(this.wizardBanner1, 0);
			this.ResumeLayout(false);
		}

		private cz.ralnoria.telvator.disk.gui.panels.Unlock unlock;
	}
}
