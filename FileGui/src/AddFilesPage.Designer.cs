namespace cz.ralnoria.telvator.file
{
    partial class AddFilesPage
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AddFileDlg = new System.Windows.Forms.OpenFileDialog();
            this.AddFolderDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.addFilesFromCmdlineTmr = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // AddFileDlg
            //
            this.AddFileDlg.Multiselect = true;
            //
            // addFilesFromCmdlineTmr
            //
            this.addFilesFromCmdlineTmr.Interval = 1;
            this.addFilesFromCmdlineTmr.Tick += new System.EventHandler(this.addFilesFromCmdlineTmr_Tick);
            //
            // AddFilesPage
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "AddFilesPage";
            this.setActive += new System.ComponentModel.CancelEventHandler(this.AddFilesPage_setActive);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.OpenFileDialog AddFileDlg;
        private System.Windows.Forms.FolderBrowserDialog AddFolderDlg;
        private System.Windows.Forms.Timer addFilesFromCmdlineTmr;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAddFolder;
        private System.Windows.Forms.ListBox lstItems;
    }
}
