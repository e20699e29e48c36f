namespace cz.ralnoria.telvator.file
{
    partial class ShredOptsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShredOptsPage));
            this.chckOverwriteNames = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbMethod = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
            // 
            // chckOverwriteNames
            // 
            resources.ApplyResources(this.chckOverwriteNames, "chckOverwriteNames");
            this.chckOverwriteNames.Checked = true;
            this.chckOverwriteNames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chckOverwriteNames.Name = "chckOverwriteNames";
            this.chckOverwriteNames.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // cmbMethod
            // 
            this.cmbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMethod.FormattingEnabled = true;
            resources.ApplyResources(this.cmbMethod, "cmbMethod");
            this.cmbMethod.Name = "cmbMethod";
            // 
            // ShredOptsPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbMethod);
            this.Controls.Add(this.chckOverwriteNames);
            this.Name = "ShredOptsPage";
            this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.ShredOptsPage_wizardNext);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.ShredOptsPage_setActive);
            this.Controls.SetChildIndex(this.chckOverwriteNames, 0);
            this.Controls.SetChildIndex(this.cmbMethod, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chckOverwriteNames;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbMethod;

    }
}
