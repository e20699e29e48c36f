namespace cz.ralnoria.telvator.utils.gui
{
    partial class WizardPageWithSidebar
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
            this.wizardSidebar1 = new WizardSidebar();
            this.SuspendLayout();
            // 
            // wizardSidebar1
            // 
            this.wizardSidebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.wizardSidebar1.Location = new System.Drawing.Point(0, 0);
            this.wizardSidebar1.Name = "wizardSidebar1";
            this.wizardSidebar1.TabIndex = 0;
            // 
            // WizardPageWithSidebar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.wizardSidebar1);
            this.Name = "WizardPageWithSidebar";
            this.Size = new System.Drawing.Size(502, 314);
            this.ResumeLayout(false);
        }
    }
}
