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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StrongProtDlg));
            this.lblInfo = new System.Windows.Forms.Label();
            this.chkStrong = new System.Windows.Forms.CheckBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            resources.ApplyResources(this.chkStrong, "chkStrong");
            this.chkStrong.Name = "chkStrong";
            this.chkStrong.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.chkStrong);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StrongProtDlg";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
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
