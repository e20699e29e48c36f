using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.gui.certificateselector;

namespace cz.ralnoria.telvator.disk.gui.panels
{
	partial class Certificates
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Certificates));
			this.label4 = new System.Windows.Forms.Label();
			this.removalAction = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.cardStatusPanel = new System.Windows.Forms.Panel();
			this.cardStatus = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.panelCardRmAction = new System.Windows.Forms.Panel();
			this.panelCardStatus = new System.Windows.Forms.Panel();
			this.certSelector = new cz.ralnoria.telvator.utils.gui.CertificateSelector();
			this.panel1.SuspendLayout();
			this.panelCardRmAction.SuspendLayout();
			this.panelCardStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Font = null;
			this.label4.Name = "label4";
			// 
			// removalAction
			// 
			this.removalAction.AccessibleDescription = null;
			this.removalAction.AccessibleName = null;
			resources.ApplyResources(this.removalAction, "removalAction");
			this.removalAction.BackgroundImage = null;
			this.removalAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.removalAction.Font = null;
			this.removalAction.FormattingEnabled = true;
			this.removalAction.Items.AddRange(new object[] {
            resources.GetString("removalAction.Items"),
            resources.GetString("removalAction.Items1"),
            resources.GetString("removalAction.Items2")});
			this.removalAction.Name = "removalAction";
			this.removalAction.SelectedIndexChanged += new System.EventHandler(this.removalAction_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// label5
			// 
			this.label5.AccessibleDescription = null;
			this.label5.AccessibleName = null;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Font = null;
			this.label5.Name = "label5";
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = null;
			this.panel2.AccessibleName = null;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackgroundImage = null;
			this.panel2.Font = null;
			this.panel2.Name = "panel2";
			// 
			// cardStatusPanel
			// 
			this.cardStatusPanel.AccessibleDescription = null;
			this.cardStatusPanel.AccessibleName = null;
			resources.ApplyResources(this.cardStatusPanel, "cardStatusPanel");
			this.cardStatusPanel.BackgroundImage = null;
			this.cardStatusPanel.Font = null;
			this.cardStatusPanel.Name = "cardStatusPanel";
			// 
			// cardStatus
			// 
			this.cardStatus.AccessibleDescription = null;
			this.cardStatus.AccessibleName = null;
			resources.ApplyResources(this.cardStatus, "cardStatus");
			this.cardStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.cardStatus.Font = null;
			this.cardStatus.Name = "cardStatus";
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Font = null;
			this.label3.Name = "label3";
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			this.openFileDialog.Multiselect = true;
			// 
			// panelCardRmAction
			// 
			this.panelCardRmAction.AccessibleDescription = null;
			this.panelCardRmAction.AccessibleName = null;
			resources.ApplyResources(this.panelCardRmAction, "panelCardRmAction");
			this.panelCardRmAction.BackgroundImage = null;
			this.panelCardRmAction.Controls.Add(this.label4);
			this.panelCardRmAction.Controls.Add(this.removalAction);
			this.panelCardRmAction.Font = null;
			this.panelCardRmAction.Name = "panelCardRmAction";
			// 
			// panelCardStatus
			// 
			this.panelCardStatus.AccessibleDescription = null;
			this.panelCardStatus.AccessibleName = null;
			resources.ApplyResources(this.panelCardStatus, "panelCardStatus");
			this.panelCardStatus.BackgroundImage = null;
			this.panelCardStatus.Controls.Add(this.cardStatus);
			this.panelCardStatus.Controls.Add(this.label3);
			this.panelCardStatus.Font = null;
			this.panelCardStatus.Name = "panelCardStatus";
			// 
			// certSelector
			// 
			this.certSelector.AccessibleDescription = null;
			this.certSelector.AccessibleName = null;
			resources.ApplyResources(this.certSelector, "certSelector");
			this.certSelector.AvailableStores = cz.ralnoria.telvator.utils.gui.CertificateSelectorStore.PKCS_MODULE;
			this.certSelector.BackgroundImage = null;
			this.certSelector.Font = null;
			this.certSelector.Name = "certSelector";
			this.certSelector.PkcsProvider = null;
			this.certSelector.ValidateCertificate = null;
			this.certSelector.ColumnSizeChanged += new cz.ralnoria.telvator.utils.gui.CertificateSelector.ColumnSizeChangedEventHandler(this.certSelector_ColumnSizeChanged);
			// 
			// Certificates
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.certSelector);
			this.Controls.Add(this.panelCardStatus);
			this.Controls.Add(this.panelCardRmAction);
			this.Font = null;
			this.Name = "Certificates";
			this.SizeChanged += new System.EventHandler(this.Certificates_SizeChanged);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panelCardRmAction.ResumeLayout(false);
			this.panelCardRmAction.PerformLayout();
			this.panelCardStatus.ResumeLayout(false);
			this.panelCardStatus.PerformLayout();
			this.ResumeLayout(false);

        }

		#endregion

		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox removalAction;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label cardStatus;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel cardStatusPanel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel panelCardRmAction;
		private System.Windows.Forms.Panel panelCardStatus;
		private CertificateSelector certSelector;
	}
}
