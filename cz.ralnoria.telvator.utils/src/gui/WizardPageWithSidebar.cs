namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A wizard page with a picture bar on the left, for welcome and summary pages.
    /// </summary>
    public partial class WizardPageWithSidebar : WizardPage
    {
        /// <summary>
        /// Docked at the left; subclasses set its BackgroundImage.
        /// </summary>
        public WizardSidebar wizardSidebar1;

        public WizardPageWithSidebar()
        {
            InitializeComponent();
        }
    }
}
