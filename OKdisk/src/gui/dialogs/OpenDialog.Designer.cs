using cz.ralnoria.telvator.disk.Properties;
namespace cz.ralnoria.telvator.disk.gui.dialogs
{
    partial class OpenDialog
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
            System.Windows.Forms.Button browse;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenDialog));
            this.fileName = new System.Windows.Forms.TextBox();
            this.volume = new System.Windows.Forms.ComboBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            browse = new System.Windows.Forms.Button();
            System.Windows.Forms.Button cancel = new System.Windows.Forms.Button();
            System.Windows.Forms.Button ok = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // browse
            // 
            resources.ApplyResources(browse, "browse");
            browse.Name = "browse";
            browse.UseVisualStyleBackColor = true;
            browse.Click += new System.EventHandler(this.browseClicked);
            // 
            // cancel
            // 
            resources.ApplyResources(cancel, "cancel");
            cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancel.Name = "cancel";
            cancel.UseVisualStyleBackColor = true;
            // 
            // ok
            // 
            resources.ApplyResources(ok, "ok");
            ok.Name = "ok";
            ok.UseVisualStyleBackColor = true;
            ok.Click += new System.EventHandler(this.okClicked);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // fileName
            // 
            resources.ApplyResources(this.fileName, "fileName");
            this.fileName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.fileName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.fileName.Name = "fileName";
            this.fileName.ReadOnly = true;
            // 
            // volume
            // 
            this.volume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.volume.FormattingEnabled = true;
            resources.ApplyResources(this.volume, "volume");
            this.volume.Name = "volume";
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // $this
            // 
            this.AcceptButton = ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = cancel;
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            this.Controls.Add(browse);
            this.Controls.Add(this.volume);
            this.Controls.Add(this.fileName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox fileName;
        private System.Windows.Forms.ComboBox volume;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
