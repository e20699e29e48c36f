/*
 * Reads the certificate, the registration object and the CSP info only through the three
 * properties, so all three must be set before the dialog is shown, or Load fails on a null
 * reference. Load fills the subject, the registration state and a suggested name. OK hands the
 * same certificate and CSP info, with the edited name, to Register.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Registers a card certificate through the registration plug-in: shows the certificate and
    /// whether it is registered already, and asks for its friendly name. OK registers and closes;
    /// a registration that fails shows the error and the dialog stays.
    /// </summary>
    public class CertRegDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblCert;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

        public CertRegDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblCert = new System.Windows.Forms.Label { Name = "lblCert" };
            this.lblState = new System.Windows.Forms.Label { Name = "lblState" };
            this.lblName = new System.Windows.Forms.Label { Name = "lblName" };
            this.txtName = new System.Windows.Forms.TextBox { Name = "txtName" };
            this.bOK = new System.Windows.Forms.Button { Name = "bOK" };
            this.bCancel = new System.Windows.Forms.Button { Name = "bCancel" };
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            this.Load += new System.EventHandler(this.CertRegDlg_Load);
            DialogForm.Build(this, this.bOK, this.bCancel, this.lblCert, this.lblState, this.lblName, this.txtName, this.bOK, this.bCancel);
        }

        public X509Certificate2 Certificate { get; set; }

        public ICertificateRegistration CertificateRegistration { get; set; }

        public CertificateCspInfo CspInfo { get; set; }

        private void CertRegDlg_Load(object sender, EventArgs e)
        {
            this.lblCert.Text = this.Certificate.Subject;
            // The state is asked for once, when the dialog loads, and the label is not refreshed
            // afterwards.
            this.lblState.Text = this.CertificateRegistration.IsRegistered(this.Certificate, this.CspInfo) ? Resources.strCertRegistered : Resources.strCertNotRegistered;
            // With false the simple name comes from the subject, not the issuer; the user may
            // overwrite it before OK.
            this.txtName.Text = this.Certificate.GetNameInfo(X509NameType.SimpleName, false);
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.CertificateRegistration.Register(this.Certificate, this.CspInfo, this.txtName.Text);
            }
            catch (Exception ex)
            {
                Program.ShowError(this, ex.Message);
                return;
            }
            // Reached only when Register did not throw; setting DialogResult on a modal form
            // closes it.
            this.DialogResult = DialogResult.OK;
        }
    }
}
