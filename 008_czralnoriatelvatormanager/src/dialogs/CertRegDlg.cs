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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertRegDlg));
            this.lblCert = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            resources.ApplyResources(this.lblCert, "lblCert");
            this.lblCert.Name = "lblCert";
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.lblCert);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertRegDlg";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CertRegDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public X509Certificate2 Certificate { get; set; }

        public ICertificateRegistration CertificateRegistration { get; set; }

        public CertificateCspInfo CspInfo { get; set; }

        private void CertRegDlg_Load(object sender, EventArgs e)
        {
            this.lblCert.Text = this.Certificate.Subject;
            this.lblState.Text = this.CertificateRegistration.IsRegistered(this.Certificate, this.CspInfo) ? Resources.strCertRegistered : Resources.strCertNotRegistered;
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
            this.DialogResult = DialogResult.OK;
        }
    }
}
