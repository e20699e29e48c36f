using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// [P14 manager-ops] (issue 15) writes this dialog (strong protection of a private key).
    /// </summary>
    public class StrongProtDlg : Form
    {
        public StrongProtDlg()
        {
            throw new NotImplementedException();
        }

        public bool StrongProtected { get; set; }
    }
}
