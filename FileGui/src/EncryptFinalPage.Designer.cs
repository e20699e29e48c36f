using cz.ralnoria.telvator.file.operations;

namespace cz.ralnoria.telvator.file
{
    partial class EncryptFinalPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptFinalPage));
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            // 
            // EncryptFinalPage
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "EncryptFinalPage";
            this.setActive += new System.ComponentModel.CancelEventHandler(this.EncryptFinalPage_setActive);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private EncryptionOperation op;

        protected override OKFileOperation Operation
        {
            get 
            {
                return this.op;
            }
        }
    }
}
