namespace cz.ralnoria.telvator.file
{
    partial class SelectRecipientDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRecipientDlg));
            this.lstCerts = new System.Windows.Forms.ListBox();
            this.bSelect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstCerts
            // 
            resources.ApplyResources(this.lstCerts, "lstCerts");
            this.lstCerts.FormattingEnabled = true;
            this.lstCerts.Name = "lstCerts";
            this.lstCerts.SelectedIndexChanged += new System.EventHandler(this.lstCerts_SelectedIndexChanged);
            this.lstCerts.DoubleClick += new System.EventHandler(this.lstCerts_DoubleClick);
            // 
            // bSelect
            // 
            this.bSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.bSelect, "bSelect");
            this.bSelect.Name = "bSelect";
            this.bSelect.UseVisualStyleBackColor = true;
            // 
            // SelectRecipientDlg
            // 
            this.AcceptButton = this.bSelect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bSelect);
            this.Controls.Add(this.lstCerts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectRecipientDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox lstCerts;
        private System.Windows.Forms.Button bSelect;

    }
}
