namespace cz.ralnoria.telvator.disk.gui.pages
{
    partial class CertificatesPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificatesPage));
            this.certificates = new cz.ralnoria.telvator.disk.gui.panels.Certificates();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            // 
            // certificates
            // 
            resources.ApplyResources(this.certificates, "certificates");
            this.certificates.CardRemovalAction = cz.ralnoria.telvator.disk.core.CardRemovalAction.NOTHING;
            this.certificates.Name = "certificates";
            // 
            // CertificatesPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.certificates);
            this.Name = "CertificatesPage";
            this.wizardInit += new System.EventHandler(this.CertificatesPage_wizardInit);
            this.wizardDone += new cz.ralnoria.telvator.utils.gui.WizardDoneEventHandler(this.CertificatesPage_wizardDone);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.CertificatesPage_setActive);
            this.Controls.SetChildIndex(this.certificates, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private panels.Certificates certificates;

    }
}
