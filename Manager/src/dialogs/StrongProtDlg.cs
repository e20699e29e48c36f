using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Chooses the strong protection of a private key: the card then asks for the PIN at each use
    /// of the key.
    /// </summary>
    public class StrongProtDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.CheckBox chkStrong;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

        public StrongProtDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label { Name = "lblInfo" };
            this.chkStrong = new System.Windows.Forms.CheckBox { Name = "chkStrong" };
            this.bOK = new System.Windows.Forms.Button { Name = "bOK", DialogResult = System.Windows.Forms.DialogResult.OK };
            this.bCancel = new System.Windows.Forms.Button { Name = "bCancel" };
            DialogForm.Build(this, this.bOK, this.bCancel, this.lblInfo, this.chkStrong, this.bOK, this.bCancel);
        }

        /// <summary>
        /// The check box itself, so the caller sets it before ShowDialog and reads it after OK.
        /// </summary>
        public bool StrongProtected
        {
            get { return this.chkStrong.Checked; }
            set { this.chkStrong.Checked = value; }
        }
    }
}
