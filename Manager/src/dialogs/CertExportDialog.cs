/*
 * Writes the certificate bytes that the caller puts in BinaryData to a chosen file, either raw
 * (DER) or wrapped as PEM text. The constructor preselects DER and keeps OK disabled until the
 * file box holds non-blank text. Clicking OK writes the file and closes with OK; any exception,
 * including a null BinaryData, shows its message and keeps the dialog open.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Saves a certificate to a file, binary (DER) or as Base64 text (PEM). OK writes the file and
    /// closes; a write that fails shows the error and the dialog stays.
    /// </summary>
    public class CertExportDialog : System.Windows.Forms.Form
    {
        private SaveFileTextBox fileBox;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.RadioButton rbDer;
        private System.Windows.Forms.RadioButton rbBase64;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

        public CertExportDialog()
        {
            InitializeComponent();
            this.fileBox.Filter = Resources.fileFilterCerExport;
            this.fileBox.DefaultExt = "cer";
            this.rbDer.Checked = true;
            this.bOK.Enabled = false;
        }

        private void InitializeComponent()
        {
            this.fileBox = new SaveFileTextBox { Name = "fileBox" };
            this.lblFormat = new System.Windows.Forms.Label { Name = "lblFormat" };
            this.rbDer = new System.Windows.Forms.RadioButton { Name = "rbDer" };
            this.rbBase64 = new System.Windows.Forms.RadioButton { Name = "rbBase64" };
            this.bOK = new System.Windows.Forms.Button { Name = "bOK" };
            this.bCancel = new System.Windows.Forms.Button { Name = "bCancel" };
            this.fileBox.TextChanged += new System.EventHandler(this.fileBox_TextChanged);
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            DialogForm.Build(this, this.bOK, this.bCancel, this.fileBox, this.lblFormat, this.rbDer, this.rbBase64, this.bOK, this.bCancel);
        }

        /// <summary>
        /// The certificate, DER encoded.
        /// </summary>
        public byte[] BinaryData { get; set; }

        private void fileBox_TextChanged(object sender, EventArgs e)
        {
            // A path of only spaces counts as empty; the same trimmed text is the path written to.
            this.bOK.Enabled = this.fileBox.Text.Trim() != "";
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.rbDer.Checked)
                {
                    File.WriteAllBytes(this.fileBox.Text.Trim(), this.BinaryData);
                }
                else
                {
                    string base64 = Convert.ToBase64String(this.BinaryData);
                    StringBuilder pem = new StringBuilder("-----BEGIN CERTIFICATE-----\n");
                    // Splits the Base64 into 64-character lines; Math.Min shortens the last one,
                    // e.g. 100 characters give lines of 64 and 36.
                    for (int i = 0; i < base64.Length; i += 64)
                        pem.Append(base64, i, Math.Min(64, base64.Length - i)).Append('\n');
                    pem.Append("-----END CERTIFICATE-----\n");
                    // ASCII is enough because Base64 and the PEM markers use only ASCII
                    // characters.
                    File.WriteAllText(this.fileBox.Text.Trim(), pem.ToString(), Encoding.ASCII);
                }
            }
            catch (Exception ex)
            {
                Program.ShowError(this, ex.Message);
                // Returning before DialogResult is set keeps the dialog open so the user can pick
                // another file.
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
