/*
 * Lists the drive letters D to Z that the volume manager reports as free and lets the user browse
 * for a disk file. On OK it resolves the file's full path, rejects files already registered, then
 * builds, reloads and registers a Volume. Any error is shown and the dialog stays open.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk.core;
using System.IO;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
    /// <summary>dialog pro připojení uloženého disku do systému</summary>
    public partial class OpenDialog : Form
    {
        private VolumeManager _volMan;

        /// <summary>dialog pro připojení uloženého disku do systému</summary>
        public OpenDialog(VolumeManager volumeManager)
        {
            InitializeComponent();

            volume.Items.Clear();
            _volMan = volumeManager;
            uint mask = volumeManager.getUsedLettersMask();
            int i;
            for (char c = 'D'; c <= 'Z'; c++)
            {
                i = c - 'A';
                // Bit i of the mask marks letter 'A'+i as used; for 'D', i is 3 and the test bit
                // is 1<<3 = 8.
                if ((mask & (1 << i)) == 0)
                {
                    volume.Items.Add(c.ToString());
                }
            }
            // If no letter is free, nothing is selected, so okClicked returns at once.
            if (volume.Items.Count > 0)
                volume.SelectedIndex = 0;
        }

        /// <summary>browse tlačítko stisknuto</summary>
        private void browseClicked(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                fileName.Text = openFileDialog.FileName;
            }
        }

        /// <summary>OK tlačítko stisknuto</summary>
        private void okClicked(object sender, EventArgs e)
        {
            if (volume.SelectedItem == null)
                return;

            string filename;
            try
            {
                FileInfo file = new FileInfo(fileName.Text);
                // FullName makes the path absolute before the duplicate check, and invalid path
                // text throws here instead.
                filename = file.FullName;
            }
            catch (Exception ex)
            {
                Error.show(new OKdiskException(OKdiskException.Type.FILE, ex));
                return;
            }

            if (_volMan.isFileNameUsed(filename))
            {
                Error.show(Properties.Resources.errDuplicateFile, filename);
                return;
            }

            try
            {
                Volume volume = new Volume(this.volume.SelectedItem.ToString()[0], filename);
                volume.reload();
                _volMan.addVolume(volume);

                // Close runs only after addVolume succeeds.
                Close();
            }
            catch (OKdiskException ex)
            {
                Error.show(ex);
            }
        }
    }
}
