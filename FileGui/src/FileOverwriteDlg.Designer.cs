namespace cz.ralnoria.telvator.file
{
    partial class FileOverwriteDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileOverwriteDlg));
            this.bYes = new System.Windows.Forms.Button();
            this.bYesToAll = new System.Windows.Forms.Button();
            this.bNo = new System.Windows.Forms.Button();
            this.bNoToAll = new System.Windows.Forms.Button();
            this.lblMessage1 = new System.Windows.Forms.Label();
            this.lblMessage2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bYes
            // 
            resources.ApplyResources(this.bYes, "bYes");
            this.bYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.bYes.Name = "bYes";
            this.bYes.UseVisualStyleBackColor = true;
            // 
            // bYesToAll
            // 
            resources.ApplyResources(this.bYesToAll, "bYesToAll");
            this.bYesToAll.Name = "bYesToAll";
            this.bYesToAll.UseVisualStyleBackColor = true;
            this.bYesToAll.Click += new System.EventHandler(this.bYesToAll_Click);
            // 
            // bNo
            // 
            resources.ApplyResources(this.bNo, "bNo");
            this.bNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.bNo.Name = "bNo";
            this.bNo.UseVisualStyleBackColor = true;
            // 
            // bNoToAll
            // 
            resources.ApplyResources(this.bNoToAll, "bNoToAll");
            this.bNoToAll.Name = "bNoToAll";
            this.bNoToAll.UseVisualStyleBackColor = true;
            this.bNoToAll.Click += new System.EventHandler(this.bNoToAll_Click);
            // 
            // lblMessage1
            // 
            resources.ApplyResources(this.lblMessage1, "lblMessage1");
            this.lblMessage1.Name = "lblMessage1";
            // 
            // lblMessage2
            // 
            resources.ApplyResources(this.lblMessage2, "lblMessage2");
            this.lblMessage2.Name = "lblMessage2";
            // 
            // FileOverwriteDlg
            // 
            this.AcceptButton = this.bYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bNo;
            this.Controls.Add(this.lblMessage2);
            this.Controls.Add(this.lblMessage1);
            this.Controls.Add(this.bNoToAll);
            this.Controls.Add(this.bNo);
            this.Controls.Add(this.bYesToAll);
            this.Controls.Add(this.bYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileOverwriteDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button bYes;
        private System.Windows.Forms.Button bYesToAll;
        private System.Windows.Forms.Button bNo;
        private System.Windows.Forms.Button bNoToAll;
        private System.Windows.Forms.Label lblMessage1;
        private System.Windows.Forms.Label lblMessage2;
    }
}
