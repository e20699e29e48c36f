/*
 * Start page of the file wizard, where the user picks encryption, decryption or shredding. Each
 * button stores the first page of its flow in nextPage and calls goNext, and the wizardNext
 * handler reports that name back to the wizard. The SkipTo methods store a target that the next
 * activation uses to move straight on. The shred button is shown only when the user settings
 * enable power features.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.file
{
	public class IntroPage : WizardPageWithSidebar
	{
		private const string EncryptFilesFirstPage = "EncryptAddFilesPage";
		private const string DecryptFilesFirstPage = "DecryptInputFilePage";
		private const string ShredFilesFirstPage = "ShredAddFilesPage";

		private IContainer components;
		private Label label1;
		private IntroPageButton btnEncrypt;
		private IntroPageButton btnWipe;
		private IntroPageButton btnDecrypt;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntroPage));
			this.label1 = new System.Windows.Forms.Label();
			this.btnWipe = new cz.ralnoria.telvator.@file.IntroPageButton();
			this.btnDecrypt = new cz.ralnoria.telvator.@file.IntroPageButton();
			this.btnEncrypt = new cz.ralnoria.telvator.@file.IntroPageButton();
			this.SuspendLayout();
			// 
			// wizardSidebar1
			// 
			this.wizardSidebar1.BackgroundImage = global::cz.ralnoria.telvator.file.Properties.Resources.telvator_cs_left;
			resources.ApplyResources(this.wizardSidebar1, "wizardSidebar1");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnWipe
			// 
			this.btnWipe.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.btnWipe, "btnWipe");
			this.btnWipe.Image = global::cz.ralnoria.telvator.file.Properties.Resources.icon_shred;
			this.btnWipe.Name = "btnWipe";
			this.btnWipe.Click += new System.EventHandler(this.btnWipe_Click);
			// 
			// btnDecrypt
			// 
			this.btnDecrypt.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.btnDecrypt, "btnDecrypt");
			this.btnDecrypt.Image = global::cz.ralnoria.telvator.file.Properties.Resources.icon_decrypt;
			this.btnDecrypt.Name = "btnDecrypt";
			this.btnDecrypt.Click += new System.EventHandler(this.btnDecrypt_Click);
			// 
			// btnEncrypt
			// 
			this.btnEncrypt.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.btnEncrypt, "btnEncrypt");
			this.btnEncrypt.Image = global::cz.ralnoria.telvator.file.Properties.Resources.icon_encrypt;
			this.btnEncrypt.Name = "btnEncrypt";
			this.btnEncrypt.Click += new System.EventHandler(this.btnEncrypt_Click);
			// 
			// IntroPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnWipe);
			this.Controls.Add(this.btnDecrypt);
			this.Controls.Add(this.btnEncrypt);
			this.Controls.Add(this.label1);
			this.Name = "IntroPage";
			this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.IntroPage_wizardNext);
			this.setActive += new System.ComponentModel.CancelEventHandler(this.IntroPage_setActive);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.wizardSidebar1, 0);
			this.Controls.SetChildIndex(this.btnEncrypt, 0);
			this.Controls.SetChildIndex(this.btnDecrypt, 0);
			this.Controls.SetChildIndex(this.btnWipe, 0);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Same name as EncryptFilesFirstPage, so the encryption flow is the target until a button
		/// or a skip changes it.
		/// </summary>
		private string nextPage = "EncryptAddFilesPage";

		public IntroPage()
		{
			InitializeComponent();

			// decide which features to offer
			TelvaTorUserSettings st = cz.ralnoria.telvator.utils.TelvaTorUserSettings.CreateInstance();
			btnWipe.Visible = st.PowerFeaturesEnabled;
			// With the shred button hidden, encrypt moves down 10 and decrypt 20 pixels to even
			// out the layout.
			if( !btnWipe.Visible ) // remove one button
			{
				btnEncrypt.Top += 10;
				btnDecrypt.Top += 20;
			}
		}

		private string skipTo = null;
		public void SkipToEncrypt()
		{
			skipTo = EncryptFilesFirstPage;
		}
		public void SkipToDecrypt()
		{
			skipTo = DecryptFilesFirstPage;
		}
		public void SkipToShred()
		{
			skipTo = ShredFilesFirstPage;
		}

		private void GoEncrypt()
		{
			nextPage = EncryptFilesFirstPage;
			goNext();
		}
		private void GoDecrypt()
		{
			nextPage = DecryptFilesFirstPage;
			goNext();
		}
		private void GoShred()
		{
			nextPage = ShredFilesFirstPage;
			goNext();
		}

		private void IntroPage_setActive(object sender, CancelEventArgs e)
		{
			// No wizard buttons are shown, so this page is left only through the large buttons or
			// a pending skip.
			setWizardButtons(WizardButtons.None);

			if( skipTo != null )
			{
				nextPage = skipTo;
				// Cleared before goNext so that coming back to this page later does not jump
				// again.
				skipTo = null;
				goNext();
			}
		}

		private void IntroPage_wizardNext(object sender, WizardPageEventArgs e)
		{
			e.newPage = nextPage;
		}

		private void btnEncrypt_Click(object sender, EventArgs e)
		{
			GoEncrypt();
		}

		private void btnDecrypt_Click(object sender, EventArgs e)
		{
			GoDecrypt();
		}

		private void btnWipe_Click(object sender, EventArgs e)
		{
			GoShred();
		}
	}
}
