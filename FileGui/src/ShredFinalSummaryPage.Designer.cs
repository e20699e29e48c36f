namespace cz.ralnoria.telvator.file
{
    partial class ShredFinalSummaryPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShredFinalSummaryPage));
            this.lblSummary = new System.Windows.Forms.Label();
            this.lstFailed = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");


            // 
            // lblSummary
            // 
            resources.ApplyResources(this.lblSummary, "lblSummary");
            this.lblSummary.Name = "lblSummary";
            // 
            // lstFailed
            // 
            this.lstFailed.FormattingEnabled = true;
            resources.ApplyResources(this.lstFailed, "lstFailed");
            this.lstFailed.Name = "lstFailed";
            this.lstFailed.DoubleClick += new System.EventHandler(this.lstFailed_DoubleClick);
            // 
            // ShredFinalSummaryPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lstFailed);
            this.Controls.Add(this.lblSummary);
            this.Name = "ShredFinalSummaryPage";
            this.setActive += new System.ComponentModel.CancelEventHandler(this.ShredFinalSummaryPage_setActive);
            this.Controls.SetChildIndex(this.lblSummary, 0);
            this.Controls.SetChildIndex(this.lstFailed, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblSummary;
        private System.Windows.Forms.ListBox lstFailed;
    }
}
