using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.card
{
    /// <summary>
    /// Asks for the PIN of the card in a named reader. Closing it from outside makes ShowDialog
    /// return Cancel.
    /// </summary>
    public partial class LoginDlg : Form
    {
        string readerName;

        public LoginDlg()
        {
            InitializeComponent();

            Text = Resources.txtLogin;
            picKeyboard.Image = Resources.keyboard;
            txtPIN.PasswordChar = '●';
            ReaderName = "";
        }

        public string ReaderName
        {
            get { return readerName; }
            set
            {
                readerName = value;
                lblPrompt.Text = string.Format(Resources.txtFormat, value);
            }
        }

        public string PIN
        {
            get { return txtPIN.Text; }
        }

        private void txtPIN_TextChanged(object sender, EventArgs e)
        {
            bOK.Enabled = txtPIN.Text.Length > 0;
        }
    }
}
