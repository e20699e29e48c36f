namespace cz.ralnoria.telvator.manager.dialogs
{
    partial class SettingsDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDlg));
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.pinPage = new System.Windows.Forms.TabPage();
            this.lblHours = new System.Windows.Forms.Label();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.txtHour = new System.Windows.Forms.NumericUpDown();
            this.txtMin = new System.Windows.Forms.NumericUpDown();
            this.txtSec = new System.Windows.Forms.NumericUpDown();
            this.chkRememberTimeLimit = new System.Windows.Forms.CheckBox();
            this.chkRememberPin = new System.Windows.Forms.CheckBox();
            this.lblPINText = new System.Windows.Forms.Label();
            this.tab = new System.Windows.Forms.TabControl();
            this.pkcsModulesPage = new System.Windows.Forms.TabPage();
            this.lstModules = new System.Windows.Forms.ListBox();
            this.bRemove = new System.Windows.Forms.Button();
            this.bEdit = new System.Windows.Forms.Button();
            this.bAdd = new System.Windows.Forms.Button();
            this.lblTldr1 = new System.Windows.Forms.Label();
            this.defaultPkcsModulesPage = new System.Windows.Forms.TabPage();
            this.cmbApp4 = new System.Windows.Forms.ComboBox();
            this.lblApp4 = new System.Windows.Forms.Label();
            this.cmbApp3 = new System.Windows.Forms.ComboBox();
            this.lblApp3 = new System.Windows.Forms.Label();
            this.cmbApp2 = new System.Windows.Forms.ComboBox();
            this.lblApp2 = new System.Windows.Forms.Label();
            this.cmbApp1 = new System.Windows.Forms.ComboBox();
            this.lblApp1 = new System.Windows.Forms.Label();
            this.lblTldr2 = new System.Windows.Forms.Label();
            this.pinPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSec)).BeginInit();
            this.tab.SuspendLayout();
            this.pkcsModulesPage.SuspendLayout();
            this.defaultPkcsModulesPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // pinPage
            // 
            this.pinPage.Controls.Add(this.lblHours);
            this.pinPage.Controls.Add(this.lblMinutes);
            this.pinPage.Controls.Add(this.lblSeconds);
            this.pinPage.Controls.Add(this.txtHour);
            this.pinPage.Controls.Add(this.txtMin);
            this.pinPage.Controls.Add(this.txtSec);
            this.pinPage.Controls.Add(this.chkRememberTimeLimit);
            this.pinPage.Controls.Add(this.chkRememberPin);
            this.pinPage.Controls.Add(this.lblPINText);
            resources.ApplyResources(this.pinPage, "pinPage");
            this.pinPage.Name = "pinPage";
            this.pinPage.UseVisualStyleBackColor = true;
            // 
            // lblHours
            // 
            resources.ApplyResources(this.lblHours, "lblHours");
            this.lblHours.Name = "lblHours";
            // 
            // lblMinutes
            // 
            resources.ApplyResources(this.lblMinutes, "lblMinutes");
            this.lblMinutes.Name = "lblMinutes";
            // 
            // lblSeconds
            // 
            resources.ApplyResources(this.lblSeconds, "lblSeconds");
            this.lblSeconds.Name = "lblSeconds";
            // 
            // txtHour
            // 
            resources.ApplyResources(this.txtHour, "txtHour");
            this.txtHour.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.txtHour.Name = "txtHour";
            // 
            // txtMin
            // 
            resources.ApplyResources(this.txtMin, "txtMin");
            this.txtMin.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.txtMin.Name = "txtMin";
            // 
            // txtSec
            // 
            resources.ApplyResources(this.txtSec, "txtSec");
            this.txtSec.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.txtSec.Name = "txtSec";
            // 
            // chkRememberTimeLimit
            // 
            resources.ApplyResources(this.chkRememberTimeLimit, "chkRememberTimeLimit");
            this.chkRememberTimeLimit.Name = "chkRememberTimeLimit";
            this.chkRememberTimeLimit.UseVisualStyleBackColor = true;
            this.chkRememberTimeLimit.CheckedChanged += new System.EventHandler(this.chkPin_CheckedChanged);
            // 
            // chkRememberPin
            // 
            resources.ApplyResources(this.chkRememberPin, "chkRememberPin");
            this.chkRememberPin.Name = "chkRememberPin";
            this.chkRememberPin.UseVisualStyleBackColor = true;
            this.chkRememberPin.CheckedChanged += new System.EventHandler(this.chkPin_CheckedChanged);
            // 
            // lblPINText
            // 
            resources.ApplyResources(this.lblPINText, "lblPINText");
            this.lblPINText.Name = "lblPINText";
            // 
            // tab
            // 
            resources.ApplyResources(this.tab, "tab");
            this.tab.Controls.Add(this.pinPage);
            this.tab.Controls.Add(this.pkcsModulesPage);
            this.tab.Controls.Add(this.defaultPkcsModulesPage);
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tab_Selecting);
            // 
            // pkcsModulesPage
            // 
            this.pkcsModulesPage.Controls.Add(this.lstModules);
            this.pkcsModulesPage.Controls.Add(this.bRemove);
            this.pkcsModulesPage.Controls.Add(this.bEdit);
            this.pkcsModulesPage.Controls.Add(this.bAdd);
            this.pkcsModulesPage.Controls.Add(this.lblTldr1);
            resources.ApplyResources(this.pkcsModulesPage, "pkcsModulesPage");
            this.pkcsModulesPage.Name = "pkcsModulesPage";
            this.pkcsModulesPage.UseVisualStyleBackColor = true;
            // 
            // lstModules
            // 
            resources.ApplyResources(this.lstModules, "lstModules");
            this.lstModules.FormattingEnabled = true;
            this.lstModules.Name = "lstModules";
            this.lstModules.SelectedIndexChanged += new System.EventHandler(this.lstModules_SelectedIndexChanged);
            this.lstModules.DoubleClick += new System.EventHandler(this.lstModules_DoubleClick);
            this.lstModules.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstModules_KeyUp);
            // 
            // bRemove
            // 
            resources.ApplyResources(this.bRemove, "bRemove");
            this.bRemove.Name = "bRemove";
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
            // 
            // bEdit
            // 
            resources.ApplyResources(this.bEdit, "bEdit");
            this.bEdit.Name = "bEdit";
            this.bEdit.UseVisualStyleBackColor = true;
            this.bEdit.Click += new System.EventHandler(this.bEdit_Click);
            // 
            // bAdd
            // 
            resources.ApplyResources(this.bAdd, "bAdd");
            this.bAdd.Name = "bAdd";
            this.bAdd.UseVisualStyleBackColor = true;
            this.bAdd.Click += new System.EventHandler(this.bAdd_Click);
            // 
            // lblTldr1
            // 
            resources.ApplyResources(this.lblTldr1, "lblTldr1");
            this.lblTldr1.Name = "lblTldr1";
            // 
            // defaultPkcsModulesPage
            // 
            this.defaultPkcsModulesPage.Controls.Add(this.cmbApp4);
            this.defaultPkcsModulesPage.Controls.Add(this.lblApp4);
            this.defaultPkcsModulesPage.Controls.Add(this.cmbApp3);
            this.defaultPkcsModulesPage.Controls.Add(this.lblApp3);
            this.defaultPkcsModulesPage.Controls.Add(this.cmbApp2);
            this.defaultPkcsModulesPage.Controls.Add(this.lblApp2);
            this.defaultPkcsModulesPage.Controls.Add(this.cmbApp1);
            this.defaultPkcsModulesPage.Controls.Add(this.lblApp1);
            this.defaultPkcsModulesPage.Controls.Add(this.lblTldr2);
            resources.ApplyResources(this.defaultPkcsModulesPage, "defaultPkcsModulesPage");
            this.defaultPkcsModulesPage.Name = "defaultPkcsModulesPage";
            this.defaultPkcsModulesPage.UseVisualStyleBackColor = true;
            // 
            // cmbApp4
            // 
            this.cmbApp4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApp4.FormattingEnabled = true;
            resources.ApplyResources(this.cmbApp4, "cmbApp4");
            this.cmbApp4.Name = "cmbApp4";
            this.cmbApp4.SelectedIndexChanged += new System.EventHandler(this.cmbAppChange);
            // 
            // lblApp4
            // 
            resources.ApplyResources(this.lblApp4, "lblApp4");
            this.lblApp4.Name = "lblApp4";
            // 
            // cmbApp3
            // 
            this.cmbApp3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApp3.FormattingEnabled = true;
            resources.ApplyResources(this.cmbApp3, "cmbApp3");
            this.cmbApp3.Name = "cmbApp3";
            this.cmbApp3.SelectedIndexChanged += new System.EventHandler(this.cmbAppChange);
            // 
            // lblApp3
            // 
            resources.ApplyResources(this.lblApp3, "lblApp3");
            this.lblApp3.Name = "lblApp3";
            // 
            // cmbApp2
            // 
            this.cmbApp2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApp2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbApp2, "cmbApp2");
            this.cmbApp2.Name = "cmbApp2";
            this.cmbApp2.SelectedIndexChanged += new System.EventHandler(this.cmbAppChange);
            // 
            // lblApp2
            // 
            resources.ApplyResources(this.lblApp2, "lblApp2");
            this.lblApp2.Name = "lblApp2";
            // 
            // cmbApp1
            // 
            this.cmbApp1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApp1.FormattingEnabled = true;
            resources.ApplyResources(this.cmbApp1, "cmbApp1");
            this.cmbApp1.Name = "cmbApp1";
            this.cmbApp1.SelectedIndexChanged += new System.EventHandler(this.cmbAppChange);
            // 
            // lblApp1
            // 
            resources.ApplyResources(this.lblApp1, "lblApp1");
            this.lblApp1.Name = "lblApp1";
            // 
            // lblTldr2
            // 
            resources.ApplyResources(this.lblTldr2, "lblTldr2");
            this.lblTldr2.Name = "lblTldr2";
            // 
            // SettingsDlg
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.tab);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDlg";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.SettingsDlg_Shown);
            this.pinPage.ResumeLayout(false);
            this.pinPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSec)).EndInit();
            this.tab.ResumeLayout(false);
            this.pkcsModulesPage.ResumeLayout(false);
            this.defaultPkcsModulesPage.ResumeLayout(false);
            this.defaultPkcsModulesPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.TabPage pinPage;
        private System.Windows.Forms.CheckBox chkRememberTimeLimit;
        private System.Windows.Forms.CheckBox chkRememberPin;
        private System.Windows.Forms.Label lblPINText;
        private System.Windows.Forms.TabControl tab;
        private System.Windows.Forms.NumericUpDown txtSec;
        private System.Windows.Forms.Label lblHours;
        private System.Windows.Forms.Label lblMinutes;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.NumericUpDown txtHour;
        private System.Windows.Forms.NumericUpDown txtMin;
        private System.Windows.Forms.TabPage pkcsModulesPage;
        private System.Windows.Forms.TabPage defaultPkcsModulesPage;
        private System.Windows.Forms.ListBox lstModules;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.Button bEdit;
        private System.Windows.Forms.Button bAdd;
        private System.Windows.Forms.Label lblTldr1;
        private System.Windows.Forms.ComboBox cmbApp4;
        private System.Windows.Forms.Label lblApp4;
        private System.Windows.Forms.ComboBox cmbApp3;
        private System.Windows.Forms.Label lblApp3;
        private System.Windows.Forms.ComboBox cmbApp2;
        private System.Windows.Forms.Label lblApp2;
        private System.Windows.Forms.ComboBox cmbApp1;
        private System.Windows.Forms.Label lblApp1;
        private System.Windows.Forms.Label lblTldr2;
    }
}
