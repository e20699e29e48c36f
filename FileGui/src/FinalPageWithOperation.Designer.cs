namespace cz.ralnoria.telvator.file
{
    partial class FinalPageWithOperation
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
            this.bkgWorker = new System.ComponentModel.BackgroundWorker();
            this.progBar = new System.Windows.Forms.ProgressBar();
            this.lblPercent = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            this.wizardBanner1.Size = new System.Drawing.Size(755, 91);
            //
            // bkgWorker
            //
            this.bkgWorker.WorkerReportsProgress = true;
            this.bkgWorker.WorkerSupportsCancellation = true;
            this.bkgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgWorker_DoWork);
            this.bkgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkgWorker_RunWorkerCompleted);
            this.bkgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bkgWorker_ProgressChanged);
            //
            // progBar
            //
            this.progBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progBar.Location = new System.Drawing.Point(77, 205);
            this.progBar.Name = "progBar";
            this.progBar.Size = new System.Drawing.Size(600, 23);
            this.progBar.TabIndex = 2;
            //
            // lblPercent
            // 
            this.lblPercent.AutoSize = true;
            this.lblPercent.Location = new System.Drawing.Point(683, 210);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(0, 13);
            this.lblPercent.TabIndex = 3;
            //
            // lblInfo
            //
            this.lblInfo.AutoSize = true;
            this.lblInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInfo.Location = new System.Drawing.Point(74, 189);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 13);
            this.lblInfo.TabIndex = 4;
            //
            // FinalPageWithOperation
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblPercent);
            this.Controls.Add(this.progBar);
            this.Name = "FinalPageWithOperation";
            this.Size = new System.Drawing.Size(755, 350);
            this.wizardFinish += new System.ComponentModel.CancelEventHandler(this.FinalPageWithOperation_wizardFinish);
            this.wizardCancel += new System.ComponentModel.CancelEventHandler(this.FinalPageWithOperation_wizardCancel);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.FinalPageWithOperation_setActive);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.Controls.SetChildIndex(this.progBar, 0);
            this.Controls.SetChildIndex(this.lblPercent, 0);
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progBar;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.Label lblInfo;
        private System.ComponentModel.BackgroundWorker bkgWorker;

    }
}
