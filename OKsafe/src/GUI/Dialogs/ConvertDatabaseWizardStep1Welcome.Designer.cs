namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    partial class ConvertDatabaseWizardStep1Welcome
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertDatabaseWizardStep1Welcome));
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // wizardSidebar1
            // 
            this.wizardSidebar1.AccessibleDescription = null;
            this.wizardSidebar1.AccessibleName = null;
            resources.ApplyResources(this.wizardSidebar1, "wizardSidebar1");
            this.wizardSidebar1.Font = null;
            // 
            // label1
            // 
            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            resources.ApplyResources(label1, "label1");
            label1.BackColor = System.Drawing.SystemColors.Window;
            label1.Font = null;
            label1.Name = "label1";
            // 
            // ConvertDatabaseWizardStep1Welcome
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(label1);
            this.Font = null;
            this.Name = "ConvertDatabaseWizardStep1Welcome";
            this.setActive += new System.ComponentModel.CancelEventHandler(this.ConvertDatabaseWizardStep1Welcome_setActive);
            this.Controls.SetChildIndex(this.wizardSidebar1, 0);
            this.Controls.SetChildIndex(label1, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
