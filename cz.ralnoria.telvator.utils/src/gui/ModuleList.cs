/*
 * Fills a details list with one row per module of the installation, in the designer's column
 * order: file name, a localized yes or no for presence, version, bit version and time stamp.
 */
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Lists the files of the installation with their versions.
    /// </summary>
    public partial class ModuleList : Form
    {
        public ModuleList()
        {
            InitializeComponent();
        }

        public TelvaTorInstallationInfoWithModules InstallationInfo
        {
            set
            {
                // Clearing first makes each assignment replace the rows instead of adding to them.
                lstModules.Items.Clear();
                foreach (TelvaTorModule module in value.Modules)
                {
                    lstModules.Items.Add(new ListViewItem(new string[] {
                        module.FileName, module.Present ? Resources.Yes : Resources.No,
                        module.Version, module.BitVersion, module.TimeStamp }));
                }
            }
        }
    }
}
