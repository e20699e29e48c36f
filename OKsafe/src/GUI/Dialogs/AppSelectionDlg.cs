using System;
using System.Drawing;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.GUI.Helpers;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    /// <summary>
    /// Lets the user pick which of several application records auto-type should type; clicking a
    /// record closes the dialog with OK. It has no owner, so it stays on top of other windows.
    /// </summary>
    public class AppSelectionDlg : Form
    {
        private AppSelector appSelector;

        public AppSelectionDlg(IApplicationRecord[] records)
        {
            InitializeComponent();
            appSelector.LoadApplications(records);
            // one button a record, as high as the selector's template button
            ClientSize = new Size(appSelector.Width, records.Length * appSelector.Controls[0].Height + 2);
        }

        public IApplicationRecord SelectedApplication
        {
            get { return appSelector.SelectedApplication; }
        }

        private void appSelector_ApplicationSelected(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.appSelector = new AppSelector();
            this.SuspendLayout();
            // 
            // appSelector
            // 
            this.appSelector.Dock = DockStyle.Fill;
            this.appSelector.Name = "appSelector";
            this.appSelector.ApplicationSelected += new EventHandler(this.appSelector_ApplicationSelected);
            // 
            // AppSelectionDlg
            // 
            this.Controls.Add(this.appSelector);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "AppSelectionDlg";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Which application record?";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
