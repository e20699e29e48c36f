/*
 * Encryption file-selection page that builds the list of files to encrypt on top of AddFilesPage.
 * Added paths go through ListFiles.EnumerateFiles with ListFilesCreateItems as the filter, which
 * drops paths already listed or repeated in the batch and skips files whose size cannot be read.
 * AddItems and RemoveSelected keep three pieces of state in step: the list items, the
 * existingEntries keys and the totalSize byte count. Each change ends in AfterFileListChanges,
 * which refreshes the summary and enables Next only while at least one file is listed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using cz.ralnoria.telvator.@file;
using cz.ralnoria.telvator.@file.Properties;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.file.operations;

namespace cz.ralnoria.telvator.file
{
    public partial class EncryptAddFilesPage : AddFilesPage
    {
        #region member variables

        /// <summary>
        /// A list entry. The file size is read once, when the entry is created, so totalSize does
        /// not follow later changes to the file on disk. FileInfo.Length throws if the path is
        /// missing or is a directory, and ListFilesCreateItems relies on that throw to skip such
        /// paths.
        /// </summary>
        class FileToEncrypt
        {
            public readonly string Path;
            public readonly long Length;

            public FileToEncrypt(string path)
            {
                Path = path;
                Length = new FileInfo(path).Length;
            }

            public override string ToString()
            {
                return Path;
            }
        }
        /// <summary>
        /// Used as a set of path keys for files currently listed. A key is the path, lower-cased
        /// when FsIsCaseSensitive is false.
        /// </summary>
        Dictionary<string, string> existingEntries = new Dictionary<string, string>();
        /// <summary>
        /// Sum of Length over the listed entries. It is increased in AddItems and decreased in
        /// RemoveSelected.
        /// </summary>
        long totalSize;

        #endregion // member variables

        #region Constructor

        public EncryptAddFilesPage()
        {
            InitializeComponent();
        }

        #endregion // Constructor

        public void CopyFileList(List<string> list)
        {
            // The caller's list is cleared and refilled with the paths in display order.
            list.Clear();

            foreach (FileToEncrypt fi in lstFiles.Items)
            {
                list.Add(fi.Path);
            }
        }

        public string DefaultOutputFileName
        {
            get
            {
                if (lstFiles.Items.Count != 1 || !(lstFiles.Items[0] is FileToEncrypt))
                {
                    // we return empty string when there is more then one file or when the file array is empty
                    return "";
                }

                string path = ((FileToEncrypt)lstFiles.Items[0]).Path;
                // For a single item, C:\a\report.pdf gives C:\a\report.pdf.ok7.
                return path + ".ok7";
            }
        }

        public bool HasMultipleFiles
        {
            get { return lstFiles.Items.Count > 1; }
        }

        private void EncryptAddFilesPage_setActive(object sender, CancelEventArgs e)
        {
            this.SetAddFolderDialogDescription(Resources.msgAddDirEncrypt);
            // Refreshes the summary and the Next state on every activation, including when the
            // user returns to this page.
            this.AfterFileListChanges();
        }

        void EncryptAddFilesPage_wizardNext(object sender, WizardPageEventArgs e)
        {
            e.newPage = "EncryptSelectCertsPage";
        }

        private void AfterFileListChanges()
        {
            // Picks a unit by threshold and shows two decimals. For example, 1023 bytes is shown
            // as 1023 with the bytes unit, 1536 bytes as 1.50 KB, and 5368709120 bytes as 5.00 GB.
            double bytes = (double) totalSize;
            string sizeText = "";
            if (totalSize < 1024)
            {
                sizeText = totalSize.ToString() + Resources.strBytes;
            }
            else if (totalSize < 1024 * 1024)
            {
                double size = bytes / 1024;
                sizeText = size.ToString("F02") + Resources.strKBytes;
            }
            else if (totalSize < 1024 * 1024 * 1024)
            {
                double size = bytes / (1024 * 1024);
                sizeText = size.ToString("F02") + Resources.strMBytes;
            }
            else
            {
                double size = bytes / (1024 * 1024 * 1024);
                sizeText = size.ToString("F02") + Resources.strGBytes;
            }
            summaryLabel.Text = String.Format(Resources.lblEncryptFilesSummary, sizeText, lstFiles.Items.Count);
            this.getWizard().setContinuationButtonEnabled(lstFiles.Items.Count > 0);
        }

        private object[] ListFilesCreateItems(List<string> files)
        {
            List<FileToEncrypt> fileItems = new List<FileToEncrypt>();
            Dictionary<string, string> batchKeys = new Dictionary<string, string>();

            foreach (string path in files)
            {
                // On a case-insensitive platform, C:\A.txt and c:\a.txt give the same key, so the
                // second one in a batch is dropped.
                string pathKey = FsIsCaseSensitive ? path : path.ToLower();
                if (!existingEntries.ContainsKey(pathKey) && !batchKeys.ContainsKey(pathKey))
                {
                    try
                    {
                        FileToEncrypt fi = new FileToEncrypt(path);
                        // The key is reserved only after the entry has been created. A path that
                        // fails to load reserves nothing, so a later copy of it in the batch is
                        // tried again.
                        batchKeys.Add(pathKey, pathKey);
                        fileItems.Add(fi);
                    }
                    catch
                    {
                        // ignore UnauthorizedAccessException and others
                    }
                }
            }

            // The array is a FileToEncrypt[] typed as object[]. AddItems depends on this when it
            // casts the result back.
            return fileItems.ToArray();
        }

        protected override void AddItems(string[] filesAndFolders)
        {
            object[] newItems = ListFiles.EnumerateFiles(filesAndFolders, new ListFilesCustomFilter(ListFilesCreateItems));
            if (newItems != null)
            {
                FileToEncrypt[] fileItems = (FileToEncrypt[]) newItems;
                foreach (FileToEncrypt item in fileItems)
                {
                    string pathKey = FsIsCaseSensitive ? item.Path : item.Path.ToLower();
                    // Keys here come from the same derivation as in ListFilesCreateItems, and that
                    // filter excluded existing ones, so the Add calls do not hit duplicates.
                    existingEntries.Add(pathKey, pathKey);
                    totalSize += item.Length;
                }

                // BeginUpdate and EndUpdate wrap the AddRange so the list redraws once for the
                // whole batch.
                lstFiles.BeginUpdate();
                lstFiles.Items.AddRange(fileItems);
                lstFiles.EndUpdate();
            }

            // Runs even when nothing was added, so the summary is refreshed in either case.
            this.AfterFileListChanges();
        }

        protected override void RemoveSelected()
        {
            if (lstFiles.SelectedItems != null)
            {
                // The selection is copied first, because removing items from Items changes
                // SelectedItems while the loop runs.
                Object[] items = new Object[lstFiles.SelectedItems.Count];
                lstFiles.SelectedItems.CopyTo(items, 0);

                lstFiles.BeginUpdate();

                foreach (FileToEncrypt fileToDelete in items)
                {
                    lstFiles.Items.Remove(fileToDelete);
                    // The key is built the same way as when the entry was added, so the matching
                    // key is removed.
                    existingEntries.Remove(FsIsCaseSensitive ? fileToDelete.Path : fileToDelete.Path.ToLower());
                    totalSize -= fileToDelete.Length;
                }

                lstFiles.EndUpdate();

                this.AfterFileListChanges();
            }
        }

        private void EncryptAddFilesPage_wizardBack(object sender, WizardPageEventArgs e)
        {
            e.newPage = "IntroPage";
        }
    }
}
