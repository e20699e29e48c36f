namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A wizard page with banner at the top of the form.
    /// </summary>
    public partial class WizardPageWithBanner : WizardPage
    {
        /// <summary>
        /// Docked at the top; the designer gives it placeholder title and subtitle.
        /// </summary>
        public WizardBanner wizardBanner1;

        public WizardPageWithBanner()
        {
            InitializeComponent();
        }
    }
}
