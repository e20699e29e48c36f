namespace cz.ralnoria.telvator.safe.GUI
{
    partial class ControlNote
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
            this.edName = new System.Windows.Forms.TextBox();
            this.edText = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.LinkLabel();
            this.lblConvert = new System.Windows.Forms.LinkLabel();
            this.horizontalRule2 = new cz.ralnoria.telvator.utils.gui.HorizontalRule();
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlNote));
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label5
            // 
            label5.AccessibleDescription = null;
            label5.AccessibleName = null;
            resources.ApplyResources(label5, "label5");
            label5.Font = null;
            label5.Name = "label5";
            // 
            // label4
            // 
            label4.AccessibleDescription = null;
            label4.AccessibleName = null;
            resources.ApplyResources(label4, "label4");
            label4.Font = null;
            label4.Name = "label4";
            // 
            // label3
            // 
            label3.AccessibleDescription = null;
            label3.AccessibleName = null;
            resources.ApplyResources(label3, "label3");
            label3.Font = null;
            label3.Name = "label3";
            // 
            // edName
            // 
            this.edName.AccessibleDescription = null;
            this.edName.AccessibleName = null;
            resources.ApplyResources(this.edName, "edName");
            this.edName.BackgroundImage = null;
            this.edName.Font = null;
            this.edName.Name = "edName";
            this.edName.TextChanged += new System.EventHandler(this.edName_TextChanged);
            // 
            // edText
            // 
            this.edText.AccessibleDescription = null;
            this.edText.AccessibleName = null;
            resources.ApplyResources(this.edText, "edText");
            this.edText.BackgroundImage = null;
            this.edText.Font = null;
            this.edText.Name = "edText";
            this.edText.TextChanged += new System.EventHandler(this.edText_TextChanged);
            // 
            // lblInfo
            // 
            this.lblInfo.AccessibleDescription = null;
            this.lblInfo.AccessibleName = null;
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Font = null;
            this.lblInfo.LinkColor = System.Drawing.Color.Red;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.TabStop = true;
            this.lblInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // lblConvert
            // 
            this.lblConvert.AccessibleDescription = null;
            this.lblConvert.AccessibleName = null;
            resources.ApplyResources(this.lblConvert, "lblConvert");
            this.lblConvert.Font = null;
            this.lblConvert.LinkColor = System.Drawing.Color.DarkOliveGreen;
            this.lblConvert.Name = "lblConvert";
            this.lblConvert.TabStop = true;
            this.lblConvert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblConvert_LinkClicked);
            // 
            // horizontalRule2
            // 
            this.horizontalRule2.AccessibleDescription = null;
            this.horizontalRule2.AccessibleName = null;
            resources.ApplyResources(this.horizontalRule2, "horizontalRule2");
            this.horizontalRule2.BackgroundImage = null;
            this.horizontalRule2.DarkColor = System.Drawing.SystemColors.ControlDark;
            this.horizontalRule2.Edge = cz.ralnoria.telvator.utils.gui.RuleEdge.Bottom;
            this.horizontalRule2.Font = null;
            this.horizontalRule2.LightColor = System.Drawing.SystemColors.ControlLightLight;
            this.horizontalRule2.Name = "horizontalRule2";
            // 
            // ControlNote
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(label3);
            this.Controls.Add(label5);
            this.Controls.Add(this.horizontalRule2);
            this.Controls.Add(label4);
            this.Controls.Add(this.lblConvert);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.edText);
            this.Controls.Add(this.edName);
            this.Font = null;
            this.Name = "ControlNote";
            this.Load += new System.EventHandler(this.ControlNote_Load);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.ControlNote_Validating);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox edName;
        private System.Windows.Forms.TextBox edText;
        private System.Windows.Forms.LinkLabel lblInfo;
        private System.Windows.Forms.LinkLabel lblConvert;
        private cz.ralnoria.telvator.utils.gui.HorizontalRule horizontalRule2;
    }
}
