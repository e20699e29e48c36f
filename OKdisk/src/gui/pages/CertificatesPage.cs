/*
 * Wizard page for choosing certificates and a card-removal action that holds no state of its own:
 * the wizard's init and done events forward to the certificates panel's Init and Done, and both
 * public properties read the panel's current values each time they are accessed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.disk.gui.pages
{
    public partial class CertificatesPage : WizardPageWithBanner
    {
        /// <summary>
        /// Forwards to the certificates panel; the page itself keeps no copy.
        /// </summary>
        public System.Security.Cryptography.X509Certificates.X509Certificate2Collection selectedCertificates { get { return certificates.SelectedCertificates; } }

        /// <summary>
        /// Like selectedCertificates, this is read from the panel on each access.
        /// </summary>
        public CardRemovalAction cardRemovalAction { get { return certificates.CardRemovalAction; } }

        public CertificatesPage()
        {
            InitializeComponent();
        }

        private void CertificatesPage_wizardInit(object sender, EventArgs e)
        {
            certificates.Init();
        }

        private void CertificatesPage_wizardDone(object sender, WizardDoneEventArgs e)
        {
            certificates.Done();
        }

        private void CertificatesPage_setActive(object sender, CancelEventArgs e)
        {
            // Next is always allowed here, even with no certificate selected.
            setWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        /// <summary>
        /// Lets code outside the wizard events trigger the panel's refresh.
        /// </summary>
        public void refresh()
        {
            certificates.refresh();
        }
    }
}
