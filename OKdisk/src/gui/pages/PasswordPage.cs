/*
 * Wizard page that wraps a Password panel and exposes its password and whether a password is
 * enabled. On activation and whenever the panel's validation changes, it sets the wizard buttons:
 * Back always, and Next only while the panel reports valid input.
 */
using System;
using System.ComponentModel;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.disk.gui.panels;

namespace cz.ralnoria.telvator.disk.gui.pages
{
	public class PasswordPage : WizardPageWithBanner
	{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cz.ralnoria.telvator.disk.gui.pages.PasswordPage));
			this.pwd = new cz.ralnoria.telvator.disk.gui.panels.Password();
			this.SuspendLayout();
			// 
			// wizardBanner1
			// 
			resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
			// 
			// pwd
			// 
			resources.ApplyResources(this.pwd, "pwd");
			this.pwd.Name = "pwd";
			this.pwd.validationChanged += new System.EventHandler(this.pwd_validationChanged);
			// 
			// PasswordPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pwd);
			this.Name = "PasswordPage";
			this.setActive += new System.ComponentModel.CancelEventHandler(this.PasswordPage_setActive);
			this.Controls.SetChildIndex(this.pwd, 0);
			this.Controls.SetChildIndex(this.wizardBanner1, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private cz.ralnoria.telvator.disk.gui.panels.Password pwd;
		#endregion
		
		public string password { get { return pwd.password; } }
		public bool passwordEnabled { get { return pwd.passwordEnabled; } }
		
		public PasswordPage() : base()
		{
			InitializeComponent();
		}

		private void PasswordPage_setActive(object sender, CancelEventArgs e)
		{
			updateButtons();
		}

		private void pwd_validationChanged(object sender, EventArgs e)
		{
			updateButtons();
		}
		
		/// <summary>
		/// Recomputed on each event so Next follows the panel's current validity; for example, it
		/// is disabled again when a valid entry is edited into an invalid one.
		/// </summary>
		private void updateButtons() {
			WizardButtons buttons = WizardButtons.Back;
			if (pwd.isValid()) buttons |= WizardButtons.Next;
			setWizardButtons(buttons);
		}
	}
}
