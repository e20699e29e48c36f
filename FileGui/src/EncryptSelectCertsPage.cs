/*
 * Lets the user choose recipient certificates for encryption and hands their raw bytes to the
 * caller through GetCertificateList. The checkbox decides whether the selector lists valid
 * certificates only, and the selector gets ValidateCertificate as its check callback. That
 * callback defers to EncryptionOperation.CheckEncryptionCertificate and can let the user accept a
 * certificate that fails it. Activation and each selection change recompute whether Next is
 * enabled, and Next always leads to EncryptSelectOutputFilePage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.file.operations;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.file
{
	/// <summary>
	/// Page for choosing recipient certificates; Next stays disabled while none is selected.
	/// </summary>
	public class EncryptSelectCertsPage : WizardPageWithBanner
	{
		private IContainer components;
		/// <summary>
		/// Starts with ShowValidCertificatesOnly true, which matches chckValidOnly starting
		/// checked, so the two agree until the box is toggled.
		/// </summary>
		private CertificateSelector certSelect;
		private CheckBox chckValidOnly;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptSelectCertsPage));
			this.certSelect = new cz.ralnoria.telvator.utils.gui.CertificateSelector();
			this.chckValidOnly = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// wizardBanner1
			// 
			resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
			// 
			// certSelect
			// 
			this.certSelect.AvailableStores = cz.ralnoria.telvator.utils.gui.CertificateSelectorStore.All;
			resources.ApplyResources(this.certSelect, "certSelect");
			this.certSelect.Name = "certSelect";
			this.certSelect.ShowValidCertificatesOnly = true;
			this.certSelect.ValidateCertificate = null;
			this.certSelect.SelectedCertificatesChanged += new cz.ralnoria.telvator.utils.gui.CertificateSelector.SelectedCertificatesChangedEventHandler(this.certSelect_SelectedCertificatesChanged);
			// 
			// chckValidOnly
			// 
			resources.ApplyResources(this.chckValidOnly, "chckValidOnly");
			this.chckValidOnly.Checked = true;
			this.chckValidOnly.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chckValidOnly.Name = "chckValidOnly";
			this.chckValidOnly.UseVisualStyleBackColor = true;
			this.chckValidOnly.CheckedChanged += new System.EventHandler(this.chckValidOnly_CheckedChanged);
			// 
			// EncryptSelectCertsPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.chckValidOnly);
			this.Controls.Add(this.certSelect);
			this.Name = "EncryptSelectCertsPage";
			this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.EncryptSelectCertsPage_wizardNext);
			this.setActive += new System.ComponentModel.CancelEventHandler(this.EncryptSelectCertsPage_setActive);
			this.Controls.SetChildIndex(this.certSelect, 0);
			this.Controls.SetChildIndex(this.wizardBanner1, 0);
			this.Controls.SetChildIndex(this.chckValidOnly, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public EncryptSelectCertsPage()
		{
			InitializeComponent();
            
            // Set here rather than in InitializeComponent, which leaves it null, because the
            // delegate needs this instance.
            certSelect.ValidateCertificate = new cz.ralnoria.telvator.utils.gui.CertificateSelector.ValidateProc(ValidateCertificate);
        }

		/// <summary>
		/// The list is cleared first and then holds the raw DER bytes of each selected certificate.
		/// </summary>
		public void GetCertificateList( List<byte[]> x509s )
		{
			// Because of the clear, choosing two certificates yields exactly two entries, whatever
			// the list held before.
			x509s.Clear();
			foreach( X509Certificate2 cer in certSelect.SelectedCertificates )
            {
				x509s.Add( cer.RawData );
            }
		}

		private void EncryptSelectCertsPage_setActive(object sender, CancelEventArgs e)
		{
			setWizardButtons( WizardButtons.Home | WizardButtons.Back );
            // Same rule as in certSelect_SelectedCertificatesChanged: with zero certificates
            // selected, Next stays disabled.
            getWizard().setContinuationButtonEnabled( certSelect.SelectedCertificates.Count > 0 );
		}
		
		private void EncryptSelectCertsPage_wizardNext(object sender, WizardPageEventArgs e)
		{
			e.newPage = "EncryptSelectOutputFilePage";
		}

		/// <summary>
		/// A certificate failing CheckEncryptionCertificate is rejected silently when dontShowUI is
		/// set; otherwise the user may still accept it by answering Yes.
		/// </summary>
		private bool ValidateCertificate( X509Certificate2 cer, bool dontShowUI )
		{
			try
			{
				// Any exception thrown here counts as a failed check, and its Message is shown to
				// the user.
				EncryptionOperation.CheckEncryptionCertificate( cer );
            }
			catch( Exception ex )
			{
				if( dontShowUI )
					return false;

				// Joins the certificate's simple name, the exception text and the resource
				// question; the question follows the exception text with no separator added.
				string msg = cer.GetNameInfo( X509NameType.SimpleName, false ) + ": " + ex.Message + Properties.Resources.msgCerInvalidReallyUseQuestion;
                if( MessageBox.Show( this, msg, TelvaTorPackApplication.File.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                    return false;
            }

			return true;
		}

		private void chckValidOnly_CheckedChanged( object sender, EventArgs e )
		{
			// Unchecking the box lists certificates that would otherwise be hidden as not valid.
			certSelect.ShowValidCertificatesOnly = chckValidOnly.Checked;
		}

        void certSelect_SelectedCertificatesChanged( object sender, EventArgs e )
        {
            // Runs on every selection change, so removing the last certificate disables Next
            // again.
            getWizard().setContinuationButtonEnabled( certSelect.SelectedCertificates.Count > 0 );
        }
    }
}
