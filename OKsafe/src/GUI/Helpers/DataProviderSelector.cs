/*
 * Wraps a drop-down-only combo box of providers and forwards its selection changes as
 * SelectedProviderChanged.
 */
using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI.Helpers
{
    /// <summary>
    /// Choice of one of the open databases, listed by name; the first is chosen on loading.
    /// </summary>
    public class DataProviderSelector : UserControl
    {
        private ComboBox cmbProviders = new ComboBox();

        public event EventHandler SelectedProviderChanged;

        public DataProviderSelector()
        {
            cmbProviders.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProviders.Dock = DockStyle.Fill;
            cmbProviders.SelectedIndexChanged += delegate
            {
                if (SelectedProviderChanged != null)
                {
                    SelectedProviderChanged(this, EventArgs.Empty);
                }
            };
            Controls.Add(cmbProviders);
            // The control takes the combo box's height, so the docked box is not stretched.
            Height = cmbProviders.Height;
        }

        public IDataProvider SelectedProvider
        {
            // Null while nothing is selected.
            get { return cmbProviders.SelectedItem as IDataProvider; }
        }

        public void LoadDataProviders(IDataProvider[] providers)
        {
            // Previous items are dropped, so each call replaces the whole list.
            cmbProviders.Items.Clear();
            cmbProviders.Items.AddRange(providers);
            if (providers.Length > 0)
            {
                // Selecting index 0 raises SelectedProviderChanged; an empty array leaves no
                // selection, so SelectedProvider stays null.
                cmbProviders.SelectedIndex = 0;
            }
        }
    }
}
