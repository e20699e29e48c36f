/*
 * A fixed dialog with one text box preloaded by the constructor; InsertedText reads the box
 * directly, so it returns the edited text whichever button closed the dialog, and callers must
 * check the DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    /// <summary>
    /// Edits the text that one entry of a key sequence types; the result is InsertedText.
    /// </summary>
    public class CommandEditTextDlg : Form
    {
        protected Label lblText;
        protected TextBox edText;

        public CommandEditTextDlg(string text) : this()
        {
            edText.Text = text;
        }

        public CommandEditTextDlg()
        {
            InitializeComponent();
        }

        public string InsertedText
        {
            get { return edText.Text; }
        }

        private void InitializeComponent()
        {
            this.lblText = new Label();
            Button btnOK = new Button();
            Button btnCancel = new Button();
            this.edText = new TextBox();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new Point(12, 15);
            this.lblText.Text = "Text to type:";
            // 
            // edText
            // 
            this.edText.Location = new Point(12, 35);
            this.edText.Name = "edText";
            this.edText.Size = new Size(276, 20);
            this.edText.TabIndex = 0;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(132, 70);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 25);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(213, 70);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // CommandEditTextDlg
            // 
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(300, 107);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.edText);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommandEditTextDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Text";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
