using cz.ralnoria.telvator.utils.gui.commonres;

namespace cz.ralnoria.telvator.utils.gui {

  partial class AboutDlg {

    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDlg));
      this.bClose = new System.Windows.Forms.Button();
      this.appIcon = new System.Windows.Forms.PictureBox();
      this.lblTitle = new System.Windows.Forms.Label();
      this.linkTelvator = new System.Windows.Forms.LinkLabel();
      this.label3 = new System.Windows.Forms.Label();
      this.lblTimeStamp = new System.Windows.Forms.Label();
      this.lblVersion = new System.Windows.Forms.Label();
      this.txtLicenseNumber = new System.Windows.Forms.TextBox();
      this.lblLicenseDetails = new System.Windows.Forms.Label();
      this.lblThisAppIsPartOf = new System.Windows.Forms.Label();
      this.lblCopyr = new System.Windows.Forms.Label();
      this.lbl3rdParties = new System.Windows.Forms.Label();
      this.panTextTop = new System.Windows.Forms.Panel();
      this.label2 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.panTextBottom = new System.Windows.Forms.Panel();
      this.panLicense = new System.Windows.Forms.Panel();
      this.panTrial = new System.Windows.Forms.Panel();
      this.lblTrialDetails = new System.Windows.Forms.Label();
      this.lnkActivate = new System.Windows.Forms.LinkLabel();
      this.lnkShowLicence = new System.Windows.Forms.LinkLabel();
      this.horizontalRule1 = new HorizontalRule();
      ((System.ComponentModel.ISupportInitialize)(this.appIcon)).BeginInit();
      this.panTextTop.SuspendLayout();
      this.panTextBottom.SuspendLayout();
      this.panLicense.SuspendLayout();
      this.panTrial.SuspendLayout();
      this.SuspendLayout();
      //
      // bClose
      //
      resources.ApplyResources(this.bClose, "bClose");
      this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bClose.Name = "bClose";
      this.bClose.UseVisualStyleBackColor = true;
      this.bClose.Click += new System.EventHandler(this.bClose_Click);
      //
      // appIcon
      //
      resources.ApplyResources(this.appIcon, "appIcon");
      this.appIcon.Name = "appIcon";
      this.appIcon.TabStop = false;
      this.appIcon.DoubleClick += new System.EventHandler(this.ShowTeam);
      //
      // lblTitle
      //
      resources.ApplyResources(this.lblTitle, "lblTitle");
      this.lblTitle.Name = "lblTitle";
      //
      // linkTelvator
      //
      resources.ApplyResources(this.linkTelvator, "linkTelvator");
      this.linkTelvator.Name = "linkTelvator";
      this.linkTelvator.TabStop = true;
      this.linkTelvator.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTelvator_LinkClicked);
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // lblTimeStamp
      //
      resources.ApplyResources(this.lblTimeStamp, "lblTimeStamp");
      this.lblTimeStamp.Name = "lblTimeStamp";
      this.lblTimeStamp.Click += new System.EventHandler(this.ShowFileList);
      //
      // lblVersion
      //
      resources.ApplyResources(this.lblVersion, "lblVersion");
      this.lblVersion.Name = "lblVersion";
      this.lblVersion.Click += new System.EventHandler(this.ShowFileList);
      //
      // txtLicenseNumber
      //
      this.txtLicenseNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(this.txtLicenseNumber, "txtLicenseNumber");
      this.txtLicenseNumber.Name = "txtLicenseNumber";
      this.txtLicenseNumber.ReadOnly = true;
      //
      // lblLicenseDetails
      //
      resources.ApplyResources(this.lblLicenseDetails, "lblLicenseDetails");
      this.lblLicenseDetails.BackColor = System.Drawing.Color.Transparent;
      this.lblLicenseDetails.Name = "lblLicenseDetails";
      //
      // lblThisAppIsPartOf
      //
      resources.ApplyResources(this.lblThisAppIsPartOf, "lblThisAppIsPartOf");
      this.lblThisAppIsPartOf.Name = "lblThisAppIsPartOf";
      //
      // lblCopyr
      //
      resources.ApplyResources(this.lblCopyr, "lblCopyr");
      this.lblCopyr.Name = "lblCopyr";
      //
      // lbl3rdParties
      //
      resources.ApplyResources(this.lbl3rdParties, "lbl3rdParties");
      this.lbl3rdParties.Name = "lbl3rdParties";
      //
      // panTextTop
      //
      resources.ApplyResources(this.panTextTop, "panTextTop");
      this.panTextTop.Controls.Add(this.lblThisAppIsPartOf);
      this.panTextTop.Controls.Add(this.label2);
      this.panTextTop.Controls.Add(this.lblVersion);
      this.panTextTop.Controls.Add(this.label4);
      this.panTextTop.Controls.Add(this.lblTimeStamp);
      this.panTextTop.Controls.Add(this.label3);
      this.panTextTop.Controls.Add(this.linkTelvator);
      this.panTextTop.Name = "panTextTop";
      //
      // label2
      //
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      this.label2.Click += new System.EventHandler(this.ShowFileList);
      //
      // label4
      //
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      this.label4.Click += new System.EventHandler(this.ShowFileList);
      //
      // panTextBottom
      //
      resources.ApplyResources(this.panTextBottom, "panTextBottom");
      this.panTextBottom.Controls.Add(this.panLicense);
      this.panTextBottom.Controls.Add(this.panTrial);
      this.panTextBottom.Controls.Add(this.lnkShowLicence);
      this.panTextBottom.Controls.Add(this.lbl3rdParties);
      this.panTextBottom.Controls.Add(this.lblCopyr);
      this.panTextBottom.Name = "panTextBottom";
      //
      // panLicense
      //
      resources.ApplyResources(this.panLicense, "panLicense");
      this.panLicense.Controls.Add(this.lblLicenseDetails);
      this.panLicense.Controls.Add(this.txtLicenseNumber);
      this.panLicense.Name = "panLicense";
      //
      // panTrial
      //
      resources.ApplyResources(this.panTrial, "panTrial");
      this.panTrial.Controls.Add(this.lblTrialDetails);
      this.panTrial.Controls.Add(this.lnkActivate);
      this.panTrial.Name = "panTrial";
      //
      // lblTrialDetails
      //
      resources.ApplyResources(this.lblTrialDetails, "lblTrialDetails");
      this.lblTrialDetails.Name = "lblTrialDetails";
      //
      // lnkActivate
      //
      resources.ApplyResources(this.lnkActivate, "lnkActivate");
      this.lnkActivate.Name = "lnkActivate";
      this.lnkActivate.TabStop = true;
      this.lnkActivate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkActivate_LinkClicked);
      //
      // lnkShowLicence
      //
      resources.ApplyResources(this.lnkShowLicence, "lnkShowLicence");
      this.lnkShowLicence.Name = "lnkShowLicence";
      this.lnkShowLicence.TabStop = true;
      this.lnkShowLicence.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkShowLicence_LinkClicked);
      //
      // horizontalRule1
      //
      resources.ApplyResources(this.horizontalRule1, "horizontalRule1");
      this.horizontalRule1.DarkColor = System.Drawing.SystemColors.ControlDark;
      this.horizontalRule1.Edge = RuleEdge.Top;
      this.horizontalRule1.LightColor = System.Drawing.SystemColors.ControlLightLight;
      this.horizontalRule1.Name = "horizontalRule1";
      //
      // AboutDlg
      //
      this.AcceptButton = this.bClose;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.bClose;
      this.Controls.Add(this.panTextBottom);
      this.Controls.Add(this.panTextTop);
      this.Controls.Add(this.horizontalRule1);
      this.Controls.Add(this.lblTitle);
      this.Controls.Add(this.appIcon);
      this.Controls.Add(this.bClose);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutDlg";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.AboutDlg_Load);
      this.Shown += new System.EventHandler(this.AboutDlg_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.appIcon)).EndInit();
      this.panTextTop.ResumeLayout(false);
      this.panTextTop.PerformLayout();
      this.panTextBottom.ResumeLayout(false);
      this.panTextBottom.PerformLayout();
      this.panLicense.ResumeLayout(false);
      this.panLicense.PerformLayout();
      this.panTrial.ResumeLayout(false);
      this.panTrial.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Button bClose;
    private System.Windows.Forms.PictureBox appIcon;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Label lblTimeStamp;
    private System.Windows.Forms.Label lblVersion;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.LinkLabel linkTelvator;
    private System.Windows.Forms.TextBox txtLicenseNumber;
    private System.Windows.Forms.Label lblLicenseDetails;
    private System.Windows.Forms.Label lblThisAppIsPartOf;
    private HorizontalRule horizontalRule1;
    private System.Windows.Forms.Label lblCopyr;
    private System.Windows.Forms.Label lbl3rdParties;
    private System.Windows.Forms.Panel panTextTop;
    private System.Windows.Forms.Panel panTextBottom;
    private System.Windows.Forms.LinkLabel lnkShowLicence;
    private System.Windows.Forms.LinkLabel lnkActivate;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Panel panTrial;
    private System.Windows.Forms.Label lblTrialDetails;
    private System.Windows.Forms.Panel panLicense;
  }
}
