namespace cz.ralnoria.telvator.disk.gui.pages
{
    partial class AlgorithmPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlgorithmPage));
            this.alg = new cz.ralnoria.telvator.disk.gui.panels.Algorithm();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            this.wizardBanner1.AccessibleDescription = null;
            this.wizardBanner1.AccessibleName = null;
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            this.wizardBanner1.BackgroundImage = null;
            this.wizardBanner1.Font = null;
            // 
            // alg
            // 
            this.alg.AccessibleDescription = null;
            this.alg.AccessibleName = null;
            resources.ApplyResources(this.alg, "alg");
            this.alg.BackgroundImage = null;
            this.alg.Font = null;
            this.alg.Name = "alg";
            // 
            // AlgorithmPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.alg);
            this.Font = null;
            this.Name = "AlgorithmPage";
            this.wizardInit += new System.EventHandler(this.AlgorithmPage_wizardInit);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.AlgorithmPage_setActive);
            this.Controls.SetChildIndex(this.alg, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private panels.Algorithm alg;
    }
}
