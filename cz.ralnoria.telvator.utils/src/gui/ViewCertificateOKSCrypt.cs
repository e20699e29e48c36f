/*
 * Shows an X.509 certificate's verbose text dump in a modal, read-only window titled with its
 * simple name. Callers use DisplayCertificate because the constructor is private.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Certificate details window, shown where the system certificate dialog is missing (Mono).
    /// </summary>
    public partial class ViewCertificateOKSCrypt : Form
    {
        ViewCertificateOKSCrypt(X509Certificate2 cert)
        {
            InitializeComponent();

            Text = cert.GetNameInfo(X509NameType.SimpleName, false);
            // Turning CRLF into LF first and then LF into the platform newline makes every line
            // break uniform without doubling carriage returns.
            txtDetails.Text = cert.ToString(true).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        public static void DisplayCertificate(X509Certificate2 cert, IWin32Window owner)
        {
            using (ViewCertificateOKSCrypt dlg = new ViewCertificateOKSCrypt(cert))
            {
                dlg.ShowDialog(owner);
            }
        }
    }
}
