/*
 * Hosts the shared add-files wizard page: derived pages pass their buttons and list box through
 * the public properties, and each property setter wires that control's events to the handlers
 * below. Paths from the Add dialog, the folder dialog, drag and drop, or a deferred command-line
 * list are all sent to the virtual AddItems, and removal goes through RemoveSelected. The Delete
 * key and the Remove button both trigger removal. Derived pages override these two methods to keep
 * their own list and state, and read FsIsCaseSensitive to build their duplicate keys.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using cz.ralnoria.telvator.@file;
using cz.ralnoria.telvator.@file.Properties;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.file.operations;

namespace cz.ralnoria.telvator.file
{
    public partial class AddFilesPage : WizardPageWithBanner
    {
        /// <summary>
        /// Paths waiting to be added when the page is shown. Null means nothing is pending. The
        /// timer tick clears it after one use, so the list is added only once.
        /// </summary>
        string[] filesFromCmdLine;

        #region Properties

        protected bool FsIsCaseSensitive { get; private set; }

        /// <summary>
        /// The setter also attaches the Click handler, and it does so on every assignment, so each
        /// button should be assigned once. The designer of a derived page assigns its own button
        /// here.
        /// </summary>
        [Localizable(false)]
        public Button BtnAdd
        {
            get { return btnAdd; }
            set
            {
                btnAdd = value;
                btnAdd.Click += new EventHandler(btnAdd_Click);
            }
        }

        /// <summary>
        /// btnRemove is enabled and disabled by lstItems_SelectedIndexChanged, so this property
        /// must be set before the list selection can change.
        /// </summary>
        [Localizable(false)]
        public Button BtnRemove
        {
            get { return btnRemove; }
            set
            {
                btnRemove = value;
                btnRemove.Click += new EventHandler(btnRemove_Click);
            }
        }

        [Localizable(false)]
        public Button BtnAddFolder
        {
            get { return btnAddFolder; }
            set
            {
                btnAddFolder = value;
                btnAddFolder.Click += new EventHandler(btnAddFolder_Click);
            }
        }

        /// <summary>
        /// Besides storing the list, the setter turns on drop support and hooks the key, selection
        /// and drag events. Without this assignment none of those routes to AddItems or
        /// RemoveSelected work.
        /// </summary>
        [Localizable(false)]
        public ListBox ListOfItems
        {
            get { return lstItems; }
            set
            {
                lstItems = value;

                lstItems.AllowDrop = true;
                lstItems.KeyUp += new KeyEventHandler(lstItems_KeyUp);
                lstItems.SelectedIndexChanged += new EventHandler(lstItems_SelectedIndexChanged);
                lstItems.DragEnter += new System.Windows.Forms.DragEventHandler(lstItems_DragEnter);
                lstItems.DragDrop += new System.Windows.Forms.DragEventHandler(lstItems_DragDrop);
            }
        }

        #endregion // Properties

        #region Constructor

        public AddFilesPage()
        {
            InitializeComponent();

            // The add-file dialog allows multiple selection (set in the designer), so AddItems can
            // receive several paths from one OK.
            AddFileDlg.Filter = Resources.fileFilterAllFiles;

            // Paths are treated as case-insensitive on Windows and Mac OS X; derived pages
            // lower-case paths for duplicate checks when this is false.
            this.FsIsCaseSensitive = TelvaTorEnvironment.Platform != TelvaTorPlatform.MacOSX &&
                TelvaTorEnvironment.Platform != TelvaTorPlatform.WINDOWS;
        }

        #endregion // Constructor

        protected void SetAddFolderDialogDescription(string txt)
        {
            AddFolderDlg.Description = txt;
        }

        /// <summary>
        /// Only stores the paths. They are added the next time the page becomes active, through the
        /// timer.
        /// </summary>
        public void SetFilesFromCmdLine(string[] filesFromCmdLine)
        {
            this.filesFromCmdLine = filesFromCmdLine;
        }

        /// <summary>
        /// The base page keeps no list, so input is discarded unless a derived page overrides this
        /// method.
        /// </summary>
        protected virtual void AddItems(string[] filesAndFolders)
        {
        }

        protected virtual void RemoveSelected()
        {
        }

        #region Event handling

        private void AddFilesPage_setActive(object sender, CancelEventArgs e)
        {
            base.setWizardButtons(WizardButtons.Back | WizardButtons.Next);

            // The add is not done inside this handler. Enabling the one-millisecond timer moves it
            // to a later tick, after the page activation has returned.
            if (filesFromCmdLine != null)
            {
                addFilesFromCmdlineTmr.Enabled = true;
            }
        }

        private void addFilesFromCmdlineTmr_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so the tick handles the pending list once even though
            // the interval is tiny.
            addFilesFromCmdlineTmr.Enabled = false;

            if (filesFromCmdLine != null)
            {
                AddItems(filesFromCmdLine);
                filesFromCmdLine = null;
            }
        }

        /// <summary>
        /// Copy is offered only when the drag carries a non-empty FileDrop string array. Any other
        /// data, or an empty array, is shown as not droppable.
        /// </summary>
        protected void lstItems_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (paths != null && paths.Length > 0)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void lstItems_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (paths != null && paths.Length > 0)
            {
                AddItems(paths);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            this.RemoveSelected();
        }

        /// <summary>
        /// A cancelled dialog adds nothing. On OK, every selected file is passed in one call.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (AddFileDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            AddItems(AddFileDlg.FileNames);
        }

        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, for example after the selected items were removed, the Remove
            // button is disabled.
            btnRemove.Enabled = lstItems.SelectedItems.Count > 0;
        }

        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            if (AddFolderDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Only the chosen folder path is passed. How its contents are expanded is left to the
            // AddItems override.
            AddItems(new string[] { AddFolderDlg.SelectedPath });
        }

        private void lstItems_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                RemoveSelected();
            }
        }
        #endregion // Event handling
    }
}
