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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePinDlg));
            this.lblFirst = new System.Windows.Forms.Label();
            this.txtFirst = new System.Windows.Forms.TextBox();
            this.lblNew = new System.Windows.Forms.Label();
            this.txtNew = new System.Windows.Forms.TextBox();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.TextBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            resources.ApplyResources(this.lblFirst, "lblFirst");
            this.lblFirst.Name = "lblFirst";
            resources.ApplyResources(this.txtFirst, "txtFirst");
            this.txtFirst.Name = "txtFirst";
            this.txtFirst.TextChanged += new System.EventHandler(this.txt_TextChanged);
            resources.ApplyResources(this.lblNew, "lblNew");
            this.lblNew.Name = "lblNew";
            resources.ApplyResources(this.txtNew, "txtNew");
            this.txtNew.Name = "txtNew";
            this.txtNew.TextChanged += new System.EventHandler(this.txt_TextChanged);
            resources.ApplyResources(this.lblConfirm, "lblConfirm");
            this.lblConfirm.Name = "lblConfirm";
            resources.ApplyResources(this.txtConfirm, "txtConfirm");
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.TextChanged += new System.EventHandler(this.txt_TextChanged);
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
            this.Controls.Add(this.lblFirst);
            this.Controls.Add(this.txtFirst);
            this.Controls.Add(this.lblNew);
            this.Controls.Add(this.txtNew);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePinDlg";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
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
