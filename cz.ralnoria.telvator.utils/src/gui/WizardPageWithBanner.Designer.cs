namespace cz.ralnoria.telvator.utils.gui
{
    partial class WizardPageWithBanner
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.wizardBanner1 = new WizardBanner();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            this.wizardBanner1.BackColor = System.Drawing.SystemColors.Window;
            this.wizardBanner1.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizardBanner1.image = null;
            this.wizardBanner1.imageWidth = 25;
            this.wizardBanner1.Location = new System.Drawing.Point(0, 0);
            this.wizardBanner1.Margin = new System.Windows.Forms.Padding(4);
            this.wizardBanner1.Name = "wizardBanner1";
            this.wizardBanner1.Size = new System.Drawing.Size(502, 91);
            this.wizardBanner1.Subtitle = "Subtitle";
            this.wizardBanner1.TabIndex = 0;
            this.wizardBanner1.Title = "Title";
            this.wizardBanner1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            // 
            // WizardPageWithBanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.wizardBanner1);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "WizardPageWithBanner";
            this.Size = new System.Drawing.Size(502, 412);
            this.ResumeLayout(false);
        }
    }
}
