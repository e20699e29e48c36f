namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    partial class OptionDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionDlg));
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.TabPage AutoTypePage;
            System.Windows.Forms.TabPage tabPage1;
            System.Windows.Forms.Label label4;
            this.lbAutoTypeSpeedText = new System.Windows.Forms.Label();
            this.tbAutoTypeSpeed = new System.Windows.Forms.TrackBar();
            this.edHotKeyAutoType = new cz.ralnoria.telvator.safe.GUI.Helpers.HotkeyControl();
            this.cmbBackupPeriod = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.edBackupFolder = new cz.ralnoria.telvator.utils.gui.FolderTextBox();
            this.dataProviderSelector = new cz.ralnoria.telvator.safe.GUI.Helpers.DataProviderSelector();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            AutoTypePage = new System.Windows.Forms.TabPage();
            tabPage1 = new System.Windows.Forms.TabPage();
            label4 = new System.Windows.Forms.Label();
            AutoTypePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoTypeSpeed)).BeginInit();
            tabPage1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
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
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // AutoTypePage
            // 
            AutoTypePage.Controls.Add(this.lbAutoTypeSpeedText);
            AutoTypePage.Controls.Add(this.tbAutoTypeSpeed);
            AutoTypePage.Controls.Add(label3);
            AutoTypePage.Controls.Add(this.edHotKeyAutoType);
            AutoTypePage.Controls.Add(label2);
            AutoTypePage.Controls.Add(label1);
            resources.ApplyResources(AutoTypePage, "AutoTypePage");
            AutoTypePage.Name = "AutoTypePage";
            // 
            // lbAutoTypeSpeedText
            // 
            resources.ApplyResources(this.lbAutoTypeSpeedText, "lbAutoTypeSpeedText");
            this.lbAutoTypeSpeedText.Name = "lbAutoTypeSpeedText";
            // 
            // tbAutoTypeSpeed
            // 
            resources.ApplyResources(this.tbAutoTypeSpeed, "tbAutoTypeSpeed");
            this.tbAutoTypeSpeed.LargeChange = 1;
            this.tbAutoTypeSpeed.Maximum = 2;
            this.tbAutoTypeSpeed.Name = "tbAutoTypeSpeed";
            this.tbAutoTypeSpeed.TickFrequency = 2;
            this.tbAutoTypeSpeed.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbAutoTypeSpeed.Value = 1;
            this.tbAutoTypeSpeed.Scroll += new System.EventHandler(this.tbAutoTypeSpeed_Scroll);
            // 
            // edHotKeyAutoType
            // 
            this.edHotKeyAutoType.Hotkey = System.Windows.Forms.Keys.None;
            this.edHotKeyAutoType.HotkeyModifiers = System.Windows.Forms.Keys.None;
            resources.ApplyResources(this.edHotKeyAutoType, "edHotKeyAutoType");
            this.edHotKeyAutoType.Name = "edHotKeyAutoType";
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(this.cmbBackupPeriod);
            tabPage1.Controls.Add(this.label5);
            tabPage1.Controls.Add(this.edBackupFolder);
            tabPage1.Controls.Add(label4);
            tabPage1.Controls.Add(this.dataProviderSelector);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            // 
            // cmbBackupPeriod
            // 
            resources.ApplyResources(this.cmbBackupPeriod, "cmbBackupPeriod");
            this.cmbBackupPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBackupPeriod.FormattingEnabled = true;
            this.cmbBackupPeriod.Name = "cmbBackupPeriod";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // edBackupFolder
            // 
            resources.ApplyResources(this.edBackupFolder, "edBackupFolder");
            this.edBackupFolder.DialogDescription = "";
            this.edBackupFolder.Name = "edBackupFolder";
            this.edBackupFolder.TextChanged += new System.EventHandler(this.edBackupFolder_TextChanged);
            this.edBackupFolder.Validating += new System.ComponentModel.CancelEventHandler(this.edBackupFolder_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // dataProviderSelector
            // 
            resources.ApplyResources(this.dataProviderSelector, "dataProviderSelector");
            this.dataProviderSelector.Name = "dataProviderSelector";
            this.dataProviderSelector.SelectedProviderChanged += new System.EventHandler(this.dataProviderSelector_SelectedProviderChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(AutoTypePage);
            this.tabControl1.Controls.Add(tabPage1);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // OptionDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionDlg";
            AutoTypePage.ResumeLayout(false);
            AutoTypePage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoTypeSpeed)).EndInit();
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private cz.ralnoria.telvator.safe.GUI.Helpers.HotkeyControl edHotKeyAutoType;
        private System.Windows.Forms.TrackBar tbAutoTypeSpeed;
        private System.Windows.Forms.Label lbAutoTypeSpeedText;
        private cz.ralnoria.telvator.safe.GUI.Helpers.DataProviderSelector dataProviderSelector;
        private cz.ralnoria.telvator.utils.gui.FolderTextBox edBackupFolder;
        private System.Windows.Forms.ComboBox cmbBackupPeriod;
        private System.Windows.Forms.Label label5;
    }
}
