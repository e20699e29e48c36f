namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    partial class ConvertDatabaseWizardStep3Conversion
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertDatabaseWizardStep3Conversion));
            System.Windows.Forms.Label label2;
            this.edName = new System.Windows.Forms.TextBox();
            this.dataObjFileSize1 = new cz.ralnoria.telvator.utils.card.wizardpages.DataObjFileSize();
            label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            this.wizardBanner1.AccessibleDescription = null;
            this.wizardBanner1.AccessibleName = null;
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            this.wizardBanner1.BackgroundImage = null;
            this.wizardBanner1.Font = null;
            this.wizardBanner1.image = null;
            // 
            // label2
            // 
            label2.AccessibleDescription = null;
            label2.AccessibleName = null;
            resources.ApplyResources(label2, "label2");
            label2.Font = null;
            label2.Name = "label2";
            // 
            // edName
            // 
            this.edName.AccessibleDescription = null;
            this.edName.AccessibleName = null;
            resources.ApplyResources(this.edName, "edName");
            this.edName.BackgroundImage = null;
            this.edName.Font = null;
            this.edName.Name = "edName";
            // 
            // dataObjFileSize1
            // 
            this.dataObjFileSize1.AccessibleDescription = null;
            this.dataObjFileSize1.AccessibleName = null;
            resources.ApplyResources(this.dataObjFileSize1, "dataObjFileSize1");
            this.dataObjFileSize1.BackgroundImage = null;
            this.dataObjFileSize1.Font = null;
            this.dataObjFileSize1.Name = "dataObjFileSize1";
            // 
            // ConvertDatabaseWizardStep3Conversion
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.dataObjFileSize1);
            this.Controls.Add(this.edName);
            this.Controls.Add(label2);
            this.Font = null;
            this.Name = "ConvertDatabaseWizardStep3Conversion";
            this.setActive += new System.ComponentModel.CancelEventHandler(this.ConvertDatabaseWizardStep3Conversion_setActive);
            this.Controls.SetChildIndex(label2, 0);
            this.Controls.SetChildIndex(this.edName, 0);
            this.Controls.SetChildIndex(this.dataObjFileSize1, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox edName;
        private cz.ralnoria.telvator.utils.card.wizardpages.DataObjFileSize dataObjFileSize1;
    }
}
