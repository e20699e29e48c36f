namespace cz.ralnoria.telvator.disk.gui.pages
{
    partial class FilePage_Create
    {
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilePage_Create));
            this.file = new cz.ralnoria.telvator.disk.gui.panels.File();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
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
            this.Name = "FilePage_Create";
            this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.FilePage_wizardNext);
            this.wizardInit += new System.EventHandler(this.FilePage_wizardInit);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.FilePage_setActive);
            this.Controls.SetChildIndex(this.file, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private panels.File file;
    }
}
