using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.@file;
using cz.ralnoria.telvator.@file.Properties;

namespace cz.ralnoria.telvator.file
{
    partial class DecryptOutputDirPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DecryptOutputDirPage));
            this.outputFolderTextBox = new cz.ralnoria.telvator.utils.gui.FolderTextBox();
            this.SuspendLayout();
            // 
            // wizardBanner1
            // 
            resources.ApplyResources(this.wizardBanner1, "wizardBanner1");


            // 
            // outputFolderTextBox
            // 
            this.outputFolderTextBox.DialogDescription = Resources.msgDecryptOutputDir;
            resources.ApplyResources(this.outputFolderTextBox, "outputFolderTextBox");
            this.outputFolderTextBox.Name = "outputFolderTextBox";
            this.outputFolderTextBox.TextChanged += new System.EventHandler(this.outputFolderTextBox_TextChanged);
            // 
            // DecryptOutputDirPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.outputFolderTextBox);
            this.Name = "DecryptOutputDirPage";
            this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.DecryptOutputDirPage_wizardNext);
            this.wizardBack += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.DecryptOutputDirPage_wizardBack);
            this.setActive += new System.ComponentModel.CancelEventHandler(this.DecryptOutputDirPage_setActive);
            this.Controls.SetChildIndex(this.outputFolderTextBox, 0);
            this.Controls.SetChildIndex(this.wizardBanner1, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private FolderTextBox outputFolderTextBox;
    }
}
