/*
 * An empty user control whose layout comes from its resources.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    public partial class WizardSidebar : UserControl
    {
        public WizardSidebar()
        {
            InitializeComponent();
        }
    }
}
