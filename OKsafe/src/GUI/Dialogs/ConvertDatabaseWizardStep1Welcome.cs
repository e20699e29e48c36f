/*
 * First wizard page: its sidebar and welcome label come from resources, and whenever the page
 * becomes active it offers only the Next button.
 */
using System.ComponentModel;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    public partial class ConvertDatabaseWizardStep1Welcome : WizardPageWithSidebar
    {
        public ConvertDatabaseWizardStep1Welcome()
        {
            InitializeComponent();
        }

        private void ConvertDatabaseWizardStep1Welcome_setActive(object sender, CancelEventArgs e)
        {
            setWizardButtons(WizardButtons.Next);
        }
    }
}
