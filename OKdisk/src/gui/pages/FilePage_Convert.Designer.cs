namespace cz.ralnoria.telvator.disk.gui.pages
{
    partial class FilePage_Convert
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilePage_Convert));
            this.label1 = new System.Windows.Forms.Label();
            this.originalFilename = new System.Windows.Forms.TextBox();
            this.file = new cz.ralnoria.telvator.disk.gui.panels.File();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // originalFilename
            // 
            resources.ApplyResources(this.originalFilename, "originalFilename");
            this.originalFilename.Name = "originalFilename";
            this.originalFilename.ReadOnly = true;
            // 
            // file
            // 
            resources.ApplyResources(this.file, "file");
            this.file.Name = "file";
            this.file.validationChanged += new System.EventHandler(this.file_validationChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.file);
            this.Controls.Add(this.originalFilename);
            this.Controls.Add(this.label1);
            this.Name = "FilePage_Convert";
            this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.FilePage_wizardNext);
            this.wizardInit += new System.EventHandler(this.FilePage_wizardInit);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.FilePage_setActive);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.originalFilename, 0);
            this.Controls.SetChildIndex(this.file, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private panels.File file;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox originalFilename;
    }
}
