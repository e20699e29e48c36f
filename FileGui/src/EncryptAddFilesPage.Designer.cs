using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.@file;
using cz.ralnoria.telvator.@file.Properties;

namespace cz.ralnoria.telvator.file
{
    partial class EncryptAddFilesPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptAddFilesPage));
            this.bAdd = new System.Windows.Forms.Button();
            this.bRemove = new System.Windows.Forms.Button();
            this.bAddFolder = new System.Windows.Forms.Button();
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.summaryLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");


            // 
            // bAdd
            // 
            resources.ApplyResources(this.bAdd, "bAdd");
            this.bAdd.Name = "bAdd";
            this.bAdd.UseVisualStyleBackColor = true;
            // 
            // bRemove
            // 
            resources.ApplyResources(this.bRemove, "bRemove");
            this.bRemove.Name = "bRemove";
            this.bRemove.UseVisualStyleBackColor = true;
            // 
            // bAddFolder
            // 
            resources.ApplyResources(this.bAddFolder, "bAddFolder");
            this.bAddFolder.Name = "bAddFolder";
            this.bAddFolder.UseVisualStyleBackColor = true;
            // 
            // lstFiles
            // 
            this.lstFiles.AllowDrop = true;
            this.lstFiles.FormattingEnabled = true;
            resources.ApplyResources(this.lstFiles, "lstFiles");
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // summaryLabel
            // 
            this.summaryLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.summaryLabel, "summaryLabel");
            this.summaryLabel.Name = "summaryLabel";
            // 
            // EncryptAddFilesPage
            // 
            resources.ApplyResources(this, "$this");
            this.BtnAdd = this.bAdd;
            this.BtnAddFolder = this.bAddFolder;
            this.BtnRemove = this.bRemove;
            this.Controls.Add(this.summaryLabel);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.bAdd);
            this.Controls.Add(this.bRemove);
            this.Controls.Add(this.bAddFolder);
            this.ListOfItems = this.lstFiles;
            this.Name = "EncryptAddFilesPage";
            this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.EncryptAddFilesPage_wizardNext);
            this.wizardBack += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.EncryptAddFilesPage_wizardBack);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.EncryptAddFilesPage_setActive);
            this.Controls.SetChildIndex(this.bAddFolder, 0);
            this.Controls.SetChildIndex(this.bRemove, 0);
            this.Controls.SetChildIndex(this.bAdd, 0);
            this.Controls.SetChildIndex(this.lstFiles, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.Controls.SetChildIndex(this.summaryLabel, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button bAdd;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.Button bAddFolder;
        private System.Windows.Forms.ListBox lstFiles;
        private System.Windows.Forms.Label summaryLabel;
    }
}
