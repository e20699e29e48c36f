/*
 * Shows four pack applications as pairs of a clickable icon and a link label, and starts the
 * matching application when either one is clicked. On Load it reads each application's Installed
 * flag once and greys out the link of any application that reports false. The icon click and the
 * link click of a pair both go through the same Run method, which calls RunIfInstalled on the
 * matching TelvaTorPackApplication entry.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.manager {
    public partial class ManagerInfoView : InfoView {
        public ManagerInfoView() {
            InitializeComponent();
        }


        /// <summary>
        /// These four flags are filled in ManagerInfoView_Load and, in this class, read only there
        /// to pick which links to disable.
        /// </summary>
        private bool safePresent;
        private bool diskPresent;
        private bool filePresent;
        private bool formatPresent;

        private void RunSafe() {
            TelvaTorPackApplication.Safe.RunIfInstalled();            
        }

        private void RunDisk() {
            TelvaTorPackApplication.Disk.RunIfInstalled();
        }

        private void RunFile() {
            TelvaTorPackApplication.File.RunIfInstalled();            
        }

        private void RunFormat() {
            TelvaTorPackApplication.Format.RunIfInstalled();            
        }

        private void icoSafe_Click(object sender, EventArgs e) {
            RunSafe();
        }

        private void icoDisk_Click(object sender, EventArgs e) {
            RunDisk();
        }

        private void icoFile_Click(object sender, EventArgs e) {
            RunFile();
        }

        private void icoFormat_Click(object sender, EventArgs e) {
            RunFormat();
        }

        private void lnkSafe_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            RunSafe();
        }

        private void lnkDisk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            RunDisk();
        }

        private void lnkFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            RunFile();
        }

        private void lnkFormat_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            RunFormat();
        }

        /// <summary>
        /// Only the link is disabled; the icon just loses its hand cursor and keeps its Click
        /// handler attached. The Contains check stops the suffix being added twice if Load runs
        /// again. For example, a link reading "Safe" becomes "Safe" followed by strNotInstalled,
        /// and stays that way on a second call.
        /// </summary>
        private void disableLink(LinkLabel lnk, PictureBox ico) {
            lnk.Enabled = false;
            if (!lnk.Text.Contains(Properties.Resources.strNotInstalled)) {
                lnk.Text = lnk.Text + Properties.Resources.strNotInstalled;
            }
            ico.Cursor = Cursors.Default;
        }

        private void ManagerInfoView_Load(object sender, EventArgs e) {
            // The flags must be read before the checks below, because each check decides whether
            // to call disableLink.
            safePresent = TelvaTorPackApplication.Safe.Installed;
            diskPresent = TelvaTorPackApplication.Disk.Installed;
            filePresent = TelvaTorPackApplication.File.Installed;
            formatPresent = TelvaTorPackApplication.Format.Installed;

            if (!safePresent) {
                disableLink(lnkSafe, icoSafe);
            }

            if (!diskPresent) {
                disableLink(lnkDisk, icoDisk);
            }

            if (!filePresent) {
                disableLink(lnkFile, icoFile);
            }

            if (!formatPresent) {
                disableLink(lnkFormat, icoFormat);
            }       

        }
    }
}
