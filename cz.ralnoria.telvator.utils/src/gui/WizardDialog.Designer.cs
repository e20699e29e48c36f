namespace cz.ralnoria.telvator.utils.gui
{
    partial class WizardDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pagePanel;
        private System.Windows.Forms.Panel buttonPanel;
        private HorizontalRule horizontalRule1;
        private System.Windows.Forms.Button bHome;
        private System.Windows.Forms.FlowLayoutPanel buttonFlow;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bFinish;
        private System.Windows.Forms.Button bNext;
        private System.Windows.Forms.Button bBack;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardDialog));
            this.pagePanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.horizontalRule1 = new HorizontalRule();
            this.bHome = new System.Windows.Forms.Button();
            this.buttonFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.bCancel = new System.Windows.Forms.Button();
            this.bFinish = new System.Windows.Forms.Button();
            this.bNext = new System.Windows.Forms.Button();
            this.bBack = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.buttonFlow.SuspendLayout();
            this.SuspendLayout();
            // 
            // pagePanel
            // 
            resources.ApplyResources(this.pagePanel, "pagePanel");
            this.pagePanel.Name = "pagePanel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonFlow);
            this.buttonPanel.Controls.Add(this.bHome);
            this.buttonPanel.Controls.Add(this.horizontalRule1);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // horizontalRule1
            // 
            resources.ApplyResources(this.horizontalRule1, "horizontalRule1");
            this.horizontalRule1.DarkColor = System.Drawing.SystemColors.ControlDark;
            this.horizontalRule1.Edge = RuleEdge.Top;
            this.horizontalRule1.LightColor = System.Drawing.SystemColors.ControlLightLight;
            this.horizontalRule1.Name = "horizontalRule1";
            // 
            // bHome
            // 
            resources.ApplyResources(this.bHome, "bHome");
            this.bHome.Name = "bHome";
            this.bHome.UseVisualStyleBackColor = true;
            this.bHome.Click += new System.EventHandler(this.bHome_Click);
            // 
            // buttonFlow
            // 
            resources.ApplyResources(this.buttonFlow, "buttonFlow");
            this.buttonFlow.Controls.Add(this.bCancel);
            this.buttonFlow.Controls.Add(this.bFinish);
            this.buttonFlow.Controls.Add(this.bNext);
            this.buttonFlow.Controls.Add(this.bBack);
            this.buttonFlow.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonFlow.Name = "buttonFlow";
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bFinish
            // 
            resources.ApplyResources(this.bFinish, "bFinish");
            this.bFinish.Name = "bFinish";
            this.bFinish.UseVisualStyleBackColor = true;
            this.bFinish.Click += new System.EventHandler(this.bFinish_Click);
            // 
            // bNext
            // 
            resources.ApplyResources(this.bNext, "bNext");
            this.bNext.Name = "bNext";
            this.bNext.UseVisualStyleBackColor = true;
            this.bNext.Click += new System.EventHandler(this.bNext_Click);
            // 
            // bBack
            // 
            resources.ApplyResources(this.bBack, "bBack");
            this.bBack.Name = "bBack";
            this.bBack.UseVisualStyleBackColor = true;
            this.bBack.Click += new System.EventHandler(this.bBack_Click);
            // 
            // WizardDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardDialog";
            this.buttonFlow.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
