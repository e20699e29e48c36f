using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Sends an activation code to the licensing; closes with OK only once it is accepted.
    /// </summary>
    public partial class ActivationDlg : Form
    {
        public ActivationDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The licence number the activation gave; null until it succeeded.
        /// </summary>
        public string LicenseNumber { get; private set; }

        private void bOK_Click(object sender, EventArgs e)
        {
            TelvaTorLicensing licensing = TelvaTorLicensing.CreateInstance();
            if (licensing == null)
            {
                TelvaTorApplication.ShowError(this, Resources.msgUnixCannotActivate);
                return;
            }

            // A refusal is shown and the dialog stays open for another code.
            try
            {
                LicenseNumber = licensing.Activate(txtCode.Text.Trim());
                DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                TelvaTorApplication.ShowError(this, exc.Message);
            }
        }

        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            bOK.Enabled = txtCode.Text.Trim().Length > 0;
        }
    }
}
