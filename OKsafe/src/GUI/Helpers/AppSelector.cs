/*
 * User control that shows one button per application record. Clicking a button stores its record
 * in SelectedApplication and raises ApplicationSelected. Each button copies the look of a template
 * button made in the designer; LoadApplications removes that template from the visible controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace cz.ralnoria.telvator.safe.GUI.Helpers
{
    public partial class AppSelector : UserControl
    {
        public event EventHandler ApplicationSelected;
        public IApplicationRecord SelectedApplication { get; private set; }

        public AppSelector()
        {
            InitializeComponent();
        }

        public void LoadApplications(IApplicationRecord[] recApps)
        {
            // remove lastest button
            Controls.Clear();

            // add buttons for each application
            for (int i = recApps.Length - 1; i >= 0; i--)
            {
                IApplicationRecord rec = recApps[i];
                Button btnApp = CopyOriginalButton();

                btnApp.Tag = rec;
                // Buttons are added from last to first, but TabIndex keeps the array index, so tab
                // order follows the array.
                btnApp.TabIndex = i;
                btnApp.Text = string.Format("{0}{1}Login: {2}", rec.Name, Environment.NewLine, rec.Login);
                Controls.Add(btnApp);
                btnApp.Click += new System.EventHandler(btn_Click);
            }
            // Selects the last-added button, which is recApps[0]; with an empty array Count - 1 is
            // -1 and this indexer throws.
            Controls[Controls.Count - 1].Select();
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // The sender is one of the copied buttons, whose Tag holds the record set in
            // LoadApplications.
            SelectedApplication = (sender as Button).Tag as IApplicationRecord;
            if(ApplicationSelected != null)
                ApplicationSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies only the appearance and layout properties listed; text, tag, tab index and the
        /// click handler are set by LoadApplications.
        /// </summary>
        private Button CopyOriginalButton()
        {
            var b = new Button();
            b.ImageList = btnOriginal.ImageList;
            b.ImageIndex = btnOriginal.ImageIndex;
            b.ImageAlign = btnOriginal.ImageAlign;
            b.Font = btnOriginal.Font;
            b.BackColor = btnOriginal.BackColor;
            b.FlatStyle = btnOriginal.FlatStyle;
            b.FlatAppearance.BorderColor = btnOriginal.FlatAppearance.BorderColor;
            b.FlatAppearance.BorderSize = btnOriginal.FlatAppearance.BorderSize;
            b.FlatAppearance.CheckedBackColor = btnOriginal.FlatAppearance.CheckedBackColor;
            b.TextImageRelation = btnOriginal.TextImageRelation;
            b.TextAlign = btnOriginal.TextAlign;
            b.Dock = btnOriginal.Dock;
            b.Size = btnOriginal.Size;
            return b;
        }
    }
}
