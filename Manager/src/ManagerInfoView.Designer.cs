using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager {
    partial class ManagerInfoView : InfoView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagerInfoView));
            this.tldrGeneral = new System.Windows.Forms.Label();
            this.tldrSafe = new System.Windows.Forms.Label();
            this.icoSafe = new System.Windows.Forms.PictureBox();
            this.icoDisk = new System.Windows.Forms.PictureBox();
            this.tldrDisk = new System.Windows.Forms.Label();
            this.icoFile = new System.Windows.Forms.PictureBox();
            this.tldrFile = new System.Windows.Forms.Label();
            this.icoFormat = new System.Windows.Forms.PictureBox();
            this.tldrFormat = new System.Windows.Forms.Label();
            this.lnkSafe = new System.Windows.Forms.LinkLabel();
            this.lnkDisk = new System.Windows.Forms.LinkLabel();
            this.lnkFile = new System.Windows.Forms.LinkLabel();
            this.lnkFormat = new System.Windows.Forms.LinkLabel();
            this.managerInfoFooter1 = new cz.ralnoria.telvator.manager.ManagerInfoFooter();
            ((System.ComponentModel.ISupportInitialize)(this.icoSafe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoDisk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoFormat)).BeginInit();
            this.SuspendLayout();
            // 
            // tldrGeneral
            // 
            resources.ApplyResources(this.tldrGeneral, "tldrGeneral");
            this.tldrGeneral.Name = "tldrGeneral";
            // 
            // tldrSafe
            // 
            resources.ApplyResources(this.tldrSafe, "tldrSafe");
            this.tldrSafe.Name = "tldrSafe";
            // 
            // icoSafe
            // 
            this.icoSafe.Cursor = System.Windows.Forms.Cursors.Hand;
            this.icoSafe.Image = global::cz.ralnoria.telvator.manager.Properties.Resources.TelvaTorSafe;
            resources.ApplyResources(this.icoSafe, "icoSafe");
            this.icoSafe.Name = "icoSafe";
            this.icoSafe.TabStop = false;
            this.icoSafe.Click += new System.EventHandler(this.icoSafe_Click);
            // 
            // icoDisk
            // 
            this.icoDisk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.icoDisk.Image = global::cz.ralnoria.telvator.manager.Properties.Resources.TelvaTorDisk;
            resources.ApplyResources(this.icoDisk, "icoDisk");
            this.icoDisk.Name = "icoDisk";
            this.icoDisk.TabStop = false;
            this.icoDisk.Click += new System.EventHandler(this.icoDisk_Click);
            // 
            // tldrDisk
            // 
            resources.ApplyResources(this.tldrDisk, "tldrDisk");
            this.tldrDisk.Name = "tldrDisk";
            // 
            // icoFile
            // 
            this.icoFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.icoFile.Image = global::cz.ralnoria.telvator.manager.Properties.Resources.TelvaTorFile;
            resources.ApplyResources(this.icoFile, "icoFile");
            this.icoFile.Name = "icoFile";
            this.icoFile.TabStop = false;
            this.icoFile.Click += new System.EventHandler(this.icoFile_Click);
            // 
            // tldrFile
            // 
            resources.ApplyResources(this.tldrFile, "tldrFile");
            this.tldrFile.Name = "tldrFile";
            // 
            // icoFormat
            // 
            this.icoFormat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.icoFormat.Image = global::cz.ralnoria.telvator.manager.Properties.Resources.TelvaTorFormat;
            resources.ApplyResources(this.icoFormat, "icoFormat");
            this.icoFormat.Name = "icoFormat";
            this.icoFormat.TabStop = false;
            this.icoFormat.Click += new System.EventHandler(this.icoFormat_Click);
            // 
            // tldrFormat
            // 
            resources.ApplyResources(this.tldrFormat, "tldrFormat");
            this.tldrFormat.Name = "tldrFormat";
            // 
            // lnkSafe
            // 
            resources.ApplyResources(this.lnkSafe, "lnkSafe");
            this.lnkSafe.Name = "lnkSafe";
            this.lnkSafe.TabStop = true;
            this.lnkSafe.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSafe_LinkClicked);
            // 
            // lnkDisk
            // 
            resources.ApplyResources(this.lnkDisk, "lnkDisk");
            this.lnkDisk.Name = "lnkDisk";
            this.lnkDisk.TabStop = true;
            this.lnkDisk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDisk_LinkClicked);
            // 
            // lnkFile
            // 
            resources.ApplyResources(this.lnkFile, "lnkFile");
            this.lnkFile.Name = "lnkFile";
            this.lnkFile.TabStop = true;
            this.lnkFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFile_LinkClicked);
            // 
            // lnkFormat
            // 
            resources.ApplyResources(this.lnkFormat, "lnkFormat");
            this.lnkFormat.Name = "lnkFormat";
            this.lnkFormat.TabStop = true;
            this.lnkFormat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFormat_LinkClicked);
            // 
            // managerInfoFooter1
            // 
            resources.ApplyResources(this.managerInfoFooter1, "managerInfoFooter1");
            this.managerInfoFooter1.BackColor = System.Drawing.SystemColors.Window;
            this.managerInfoFooter1.Name = "managerInfoFooter1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.managerInfoFooter1);
            this.Controls.Add(this.lnkFormat);
            this.Controls.Add(this.lnkFile);
            this.Controls.Add(this.lnkDisk);
            this.Controls.Add(this.lnkSafe);
            this.Controls.Add(this.icoFormat);
            this.Controls.Add(this.tldrFormat);
            this.Controls.Add(this.icoFile);
            this.Controls.Add(this.tldrFile);
            this.Controls.Add(this.icoDisk);
            this.Controls.Add(this.tldrDisk);
            this.Controls.Add(this.icoSafe);
            this.Controls.Add(this.tldrSafe);
            this.Controls.Add(this.tldrGeneral);
            this.MinimumSize = new System.Drawing.Size(483, 570);
            this.Name = "ManagerInfoView";
            this.Load += new System.EventHandler(this.ManagerInfoView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.icoSafe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoDisk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icoFormat)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private Label tldrGeneral;
        private Label tldrSafe;
        private PictureBox icoSafe;
        private PictureBox icoDisk;
        private Label tldrDisk;
        private PictureBox icoFile;
        private Label tldrFile;
        private PictureBox icoFormat;
        private Label tldrFormat;
        private LinkLabel lnkSafe;
        private LinkLabel lnkDisk;
        private LinkLabel lnkFile;
        private LinkLabel lnkFormat;
        private ManagerInfoFooter managerInfoFooter1;
    }
}
