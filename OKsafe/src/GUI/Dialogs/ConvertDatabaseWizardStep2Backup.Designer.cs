namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    partial class ConvertDatabaseWizardStep2Backup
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertDatabaseWizardStep2Backup));
            this.label4 = new System.Windows.Forms.Label();
            this.txtConfirmPass = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.saveFileTextBox = new cz.ralnoria.telvator.utils.gui.SaveFileTextBox();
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
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // txtConfirmPass
            // 
            this.txtConfirmPass.AccessibleDescription = null;
            this.txtConfirmPass.AccessibleName = null;
            resources.ApplyResources(this.txtConfirmPass, "txtConfirmPass");
            this.txtConfirmPass.BackgroundImage = null;
            this.txtConfirmPass.Font = null;
            this.txtConfirmPass.Name = "txtConfirmPass";
            this.txtConfirmPass.TextChanged += new System.EventHandler(this.txtConfirmPass_TextChanged);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // txtPass
            // 
            this.txtPass.AccessibleDescription = null;
            this.txtPass.AccessibleName = null;
            resources.ApplyResources(this.txtPass, "txtPass");
            this.txtPass.BackgroundImage = null;
            this.txtPass.Font = null;
            this.txtPass.Name = "txtPass";
            this.txtPass.TextChanged += new System.EventHandler(this.txtPass_TextChanged);
            // 
            // saveFileTextBox
            // 
            this.saveFileTextBox.AccessibleDescription = null;
            this.saveFileTextBox.AccessibleName = null;
            resources.ApplyResources(this.saveFileTextBox, "saveFileTextBox");
            this.saveFileTextBox.BackgroundImage = null;
            this.saveFileTextBox.FileOperation = "Save";
            this.saveFileTextBox.Font = null;
            this.saveFileTextBox.Name = "saveFileTextBox";
            this.saveFileTextBox.ReadOnly = true;
            this.saveFileTextBox.TextChanged += new System.EventHandler(this.saveFileTextBox_TextChanged);
            // 
            // ConvertDatabaseWizardStep2Backup
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtConfirmPass);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPass);
            this.Controls.Add(this.saveFileTextBox);
            this.Font = null;
            this.Name = "ConvertDatabaseWizardStep2Backup";
            this.setActive += new System.ComponentModel.CancelEventHandler(this.ConvertDatabaseWizardStep2Backup_setActive);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.Controls.SetChildIndex(this.saveFileTextBox, 0);
            this.Controls.SetChildIndex(this.txtPass, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.txtConfirmPass, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtConfirmPass;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox txtPass;
        public cz.ralnoria.telvator.utils.gui.SaveFileTextBox saveFileTextBox;
    }
}
