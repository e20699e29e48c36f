using System;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui.commonres;

namespace cz.ralnoria.telvator.utils.gui {
  public partial class AboutDlg : Form {

    public Image LargeApplicationIcon {
      get {
        return appIcon.Image;
      }
      set {
        appIcon.Image = value;
      }
    }

    TelvaTorInstallationInfo installInfo;
    private Assembly executingAssembly;


    internal AboutDlg() {
      InitializeComponent();
      executingAssembly = null;
    }

    
    public AboutDlg(Assembly executingAssembly) {
      InitializeComponent();
      this.executingAssembly = executingAssembly;
    }


    private void bClose_Click(object sender, EventArgs e) {
      Close();
    }


    /// <summary>
    /// Starts the target through the shell, so a URL or a document opens in its associated program;
    /// any failure to start is ignored, so a bad link simply does nothing.
    /// </summary>
    private void ShellOpen(String document) {
      try {
        Process p = new Process();
        p.StartInfo.FileName = document;
        p.StartInfo.UseShellExecute = true;

        p.Start();
        p.Dispose();
      }
      catch {
      }
    }


    private void linkTelvator_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      ShellOpen(linkTelvator.Text);
    }


    private void ActivationNotPossible() {
      panTrial.Visible = panLicense.Visible = false;
    }


    private void ShowTrialInfo(int daysRemaining) {
      panTrial.Visible = true;
      panLicense.Visible = false;
      // The placeholder is replaced in the label itself, so after the first call the text no
      // longer contains {0} and later calls leave it unchanged.
      lblTrialDetails.Text = lblTrialDetails.Text.Replace("{0}", daysRemaining.ToString());
    }


    private void ShowActivatedInfo(string licenseNumber) {
      panTrial.Visible = false;
      panLicense.Visible = true;
      txtLicenseNumber.Text = licenseNumber;
    }


    private void AboutDlg_Load(object sender, EventArgs e) {
      // Keeps the close button 35 pixels above the bottom of the client area, whatever size the
      // resources gave the form.
      bClose.Top = ClientRectangle.Height - 35;

      if (executingAssembly != null) {
        lblTitle.Text = lblTitle.Text.Replace("{ver}", executingAssembly.GetName().Version.ToString());
        object[] title = executingAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
        if ((title.Length > 0) && (title[0] != null)) {
          this.Text = ((AssemblyTitleAttribute)title[0]).Title;
          lblTitle.Text = lblTitle.Text.Replace("{appname}", ((AssemblyTitleAttribute)title[0]).Title);
        }

        object[] copyright = executingAssembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
        string strCopyr;
        if ((copyright.Length > 0) && (copyright[0] != null)) {
          strCopyr = ((AssemblyCopyrightAttribute)copyright[0]).Copyright;
        }
        else {
          strCopyr = "Copyright © RalnoRia s.r.o. 2010";
        }

        lblCopyr.Text = lblCopyr.Text.Replace("{copyright}", strCopyr);
      }

      // The variant with modules is tried first because only that type lets ShowFileList open the
      // module list.
      installInfo = TelvaTorInstallationInfoWithModules.ReadInfoWithModules();
      if (installInfo == null) {
        installInfo = TelvaTorInstallationInfo.ReadInfo();
      }

      if (installInfo != null) {
        lblVersion.Text = installInfo.Version;
        lblTimeStamp.Text = installInfo.BuildTimestamp;
        lnkShowLicence.Visible = true;
      }
      else {
        // Without installation info, no licence path is known, so the licence link is hidden.
        lblVersion.Text = lblTimeStamp.Text = cz.ralnoria.telvator.utils.Properties.Resources.strUnknown;
        lnkShowLicence.Visible = false;
      }

      TelvaTorLicensing licensing = TelvaTorLicensing.CreateInstance();
      if (licensing == null) {
        ActivationNotPossible();
        return;
      }

      ActivationInfo activationInfo = licensing.CheckActivation();

      // States not listed here leave both panels as the designer set them.
      switch (activationInfo.State) {
        case ActivationState.NOT_ACTIVATED_OR_EXPIRED:
          ActivationNotPossible();
          break;

        case ActivationState.TRIAL:
          ShowTrialInfo(activationInfo.TrialDaysRemaining);
          break;

        case ActivationState.ACTIVATED:
          ShowActivatedInfo(activationInfo.LicenseNumber);
          break;
      }
    }

    /// <summary>
    /// Wired to the version, timestamp and two caption labels; it does nothing unless Load found
    /// installation info with modules.
    /// </summary>
    private void ShowFileList(object sender, EventArgs e) {
      if (installInfo != null && installInfo is TelvaTorInstallationInfoWithModules) {
        ModuleList dlg = new ModuleList();
        dlg.InstallationInfo = (TelvaTorInstallationInfoWithModules)installInfo;
        dlg.ShowDialog(this);
        dlg.Dispose();
      }
    }


    public delegate void TelvaTorActivatedEventhandler(object sender, EventArgs e);
    public event TelvaTorActivatedEventhandler TelvaTorActivated;


    private void ShowTeam(object sender, EventArgs e) {
    }


    private void lnkActivate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      ActivationDlg dlg = new ActivationDlg();
      if (dlg.ShowDialog(this) != DialogResult.OK) {
        return;
      }
      ShowActivatedInfo(dlg.LicenseNumber);
      // Skipping the raise when no handler is attached avoids calling a null delegate.
      if (TelvaTorActivated != null) {
        TelvaTorActivated(this, EventArgs.Empty);
      }
    }


    private void lnkShowLicence_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      if (installInfo == null) {
        return;
      }

      string docRoot = installInfo.Path;
      // A null install path becomes empty, so the result is the relative path doc/licence.* under
      // the current directory.
      if (docRoot == null) {
        docRoot = "";
      }

      try {
        // Example: Path "C:\App" on Windows gives "C:\App\doc\licence.rtf"; on other platforms the
        // same steps end in licence.txt.
        docRoot = Path.Combine(docRoot, "doc");

        // RtfView does not currently support UTF-8, so use the text
        // document on Linux.
        if (TelvaTorEnvironment.Platform == TelvaTorPlatform.WINDOWS) {
          docRoot = Path.Combine(docRoot, "licence.rtf");
        }
        else {
          docRoot = Path.Combine(docRoot, "licence.txt");
        }

        RtfView dlg = new RtfView();
        dlg.Text = cz.ralnoria.telvator.utils.Properties.Resources.strLicenseTerms;
        dlg.DocumentPath = docRoot;
        dlg.ShowDialog();
      }
      catch (Exception exc) {
        // Failures from building the path or from the viewer are shown to the user instead of
        // escaping the click handler.
        TelvaTorApplication.ShowError(this, exc.Message);
      }
    }

    private void AboutDlg_Shown(object sender, EventArgs e) {
      
    }
  }
}
