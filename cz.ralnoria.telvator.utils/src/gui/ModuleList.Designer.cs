namespace cz.ralnoria.telvator.utils.gui
{
    partial class ModuleList
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lstModules;
        private System.Windows.Forms.ColumnHeader colFile;
        private System.Windows.Forms.ColumnHeader colPresent;
        private System.Windows.Forms.ColumnHeader colVersion;
        private System.Windows.Forms.ColumnHeader colBits;
        private System.Windows.Forms.ColumnHeader colTimeStamp;
        private System.Windows.Forms.Button bClose;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleList));
            this.lstModules = new System.Windows.Forms.ListView();
            this.colFile = new System.Windows.Forms.ColumnHeader();
            this.colPresent = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colBits = new System.Windows.Forms.ColumnHeader();
            this.colTimeStamp = new System.Windows.Forms.ColumnHeader();
            this.bClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstModules
            // 
            resources.ApplyResources(this.lstModules, "lstModules");
            this.lstModules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFile,
            this.colPresent,
            this.colVersion,
            this.colBits,
            this.colTimeStamp});
            this.lstModules.FullRowSelect = true;
            this.lstModules.Name = "lstModules";
            this.lstModules.View = System.Windows.Forms.View.Details;
            // 
            // colFile
            // 
            resources.ApplyResources(this.colFile, "colFile");
            // 
            // colPresent
            // 
            resources.ApplyResources(this.colPresent, "colPresent");
            // 
            // colVersion
            // 
            resources.ApplyResources(this.colVersion, "colVersion");
            // 
            // colBits
            // 
            resources.ApplyResources(this.colBits, "colBits");
            // 
            // colTimeStamp
            // 
            resources.ApplyResources(this.colTimeStamp, "colTimeStamp");
            // 
            // bClose
            // 
            resources.ApplyResources(this.bClose, "bClose");
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Name = "bClose";
            this.bClose.UseVisualStyleBackColor = true;
            // 
            // ModuleList
            // 
            this.AcceptButton = this.bClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bClose;
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.lstModules);
            this.MinimizeBox = false;
            this.Name = "ModuleList";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
