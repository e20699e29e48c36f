using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// [P14 manager-ops] (issue 15) writes this dialog (saving a certificate to a file).
    /// </summary>
    public class CertExportDialog : Form
    {
        public CertExportDialog()
        {
            throw new NotImplementedException();
        }

        public byte[] BinaryData { get; set; }
    }
}
