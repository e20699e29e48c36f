namespace cz.ralnoria.telvator.utils.gui
{
    partial class DisableableMessageBox
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.CheckBox chkDisable;
        private System.Windows.Forms.FlowLayoutPanel buttonFlow;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bNo;
        private System.Windows.Forms.Button bYes;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisableableMessageBox));
            this.lblText = new System.Windows.Forms.Label();
            this.chkDisable = new System.Windows.Forms.CheckBox();
            this.buttonFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.bNo = new System.Windows.Forms.Button();
            this.bYes = new System.Windows.Forms.Button();
            this.buttonFlow.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // chkDisable
            // 
            resources.ApplyResources(this.chkDisable, "chkDisable");
            this.chkDisable.Name = "chkDisable";
            this.chkDisable.UseVisualStyleBackColor = true;
            // 
            // buttonFlow
            // 
            resources.ApplyResources(this.buttonFlow, "buttonFlow");
            this.buttonFlow.Controls.Add(this.bCancel);
            this.buttonFlow.Controls.Add(this.bOK);
            this.buttonFlow.Controls.Add(this.bNo);
            this.buttonFlow.Controls.Add(this.bYes);
            this.buttonFlow.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonFlow.Name = "buttonFlow";
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // bNo
            // 
            resources.ApplyResources(this.bNo, "bNo");
            this.bNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.bNo.Name = "bNo";
            this.bNo.UseVisualStyleBackColor = true;
            // 
            // bYes
            // 
            resources.ApplyResources(this.bYes, "bYes");
            this.bYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.bYes.Name = "bYes";
            this.bYes.UseVisualStyleBackColor = true;
            // 
            // DisableableMessageBox
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.buttonFlow);
            this.Controls.Add(this.chkDisable);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisableableMessageBox";
            this.ShowInTaskbar = false;
            this.buttonFlow.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
