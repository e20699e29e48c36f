using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Asks for a code that authorises the change (the current PIN, the PUK or the current PUK) and
    /// the new code twice: changing the PIN, unblocking it and changing the PUK. OK stays open while
    /// the new code and its confirmation differ or the new code's length is out of the card's range.
    /// </summary>
    public class ChangePinDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblFirst;
        private System.Windows.Forms.TextBox txtFirst;
        private System.Windows.Forms.Label lblNew;
        private System.Windows.Forms.TextBox txtNew;
        private System.Windows.Forms.Label lblConfirm;
        private System.Windows.Forms.TextBox txtConfirm;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

        private readonly string newCodeName;
        private readonly CardAuthInfo? newCodeLimits;

        /// <param name="title">The dialog's caption.</param>
        /// <param name="firstCodeLabel">The label of the code that authorises the change.</param>
        /// <param name="newCodeName">"PIN" or "PUK", the code that is set.</param>
        /// <param name="newCodeLimits">The card's length range of the new code; null when unknown.</param>
        public ChangePinDlg(string title, string firstCodeLabel, string newCodeName, CardAuthInfo? newCodeLimits)
        {
            InitializeComponent();
            this.newCodeName = newCodeName;
            this.newCodeLimits = newCodeLimits;
            this.Text = title;
            this.lblFirst.Text = firstCodeLabel;
            this.lblNew.Text = string.Format(Resources.strNewCode, newCodeName);
            this.lblConfirm.Text = string.Format(Resources.strConfirmCode, newCodeName);
            this.txtFirst.PasswordChar = this.txtNew.PasswordChar = this.txtConfirm.PasswordChar = '●';
            this.bOK.Enabled = false;
        }

        private void InitializeComponent()
        {
            this.lblFirst = new System.Windows.Forms.Label { Name = "lblFirst" };
            this.txtFirst = new System.Windows.Forms.TextBox { Name = "txtFirst" };
            this.lblNew = new System.Windows.Forms.Label { Name = "lblNew" };
            this.txtNew = new System.Windows.Forms.TextBox { Name = "txtNew" };
            this.lblConfirm = new System.Windows.Forms.Label { Name = "lblConfirm" };
            this.txtConfirm = new System.Windows.Forms.TextBox { Name = "txtConfirm" };
            this.bOK = new System.Windows.Forms.Button { Name = "bOK" };
            this.bCancel = new System.Windows.Forms.Button { Name = "bCancel" };
            this.txtFirst.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.txtNew.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.txtConfirm.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            DialogForm.Build(this, this.bOK, this.bCancel, this.lblFirst, this.txtFirst, this.lblNew, this.txtNew, this.lblConfirm, this.txtConfirm, this.bOK, this.bCancel);
        }

        /// <summary>
        /// The current PIN, the PUK or the current PUK.
        /// </summary>
        public string FirstCode
        {
            get { return this.txtFirst.Text; }
        }

        public string NewCode
        {
            get { return this.txtNew.Text; }
        }

        private void txt_TextChanged(object sender, EventArgs e)
        {
            this.bOK.Enabled = this.txtFirst.Text.Length > 0 && this.txtNew.Text.Length > 0 && this.txtConfirm.Text.Length > 0;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            string error = null;
            if (this.txtNew.Text != this.txtConfirm.Text)
                error = string.Format(Resources.exCodesDiffer, this.newCodeName);
            else if (this.newCodeLimits != null && (this.txtNew.Text.Length < this.newCodeLimits.Value.Min || this.txtNew.Text.Length > this.newCodeLimits.Value.Max))
                error = string.Format(Resources.exCodeLength, this.newCodeName, this.newCodeLimits.Value.Min, this.newCodeLimits.Value.Max);
            if (error != null)
            {
                Program.ShowError(this, error);
                this.txtConfirm.Clear();
                this.txtNew.Focus();
                this.txtNew.SelectAll();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
