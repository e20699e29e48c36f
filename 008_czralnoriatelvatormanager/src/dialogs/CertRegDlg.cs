using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// [P14 manager-ops] (issue 15) writes this dialog (registering a certificate through the
    /// registration plug-in).
    /// </summary>
    public class CertRegDlg : Form
    {
        public CertRegDlg()
        {
            throw new NotImplementedException();
        }

        public X509Certificate2 Certificate { get; set; }

        public ICertificateRegistration CertificateRegistration { get; set; }

        public CertificateCspInfo CspInfo { get; set; }
    }
}
