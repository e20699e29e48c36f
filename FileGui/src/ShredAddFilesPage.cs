/*
 * A wizard page that collects files and folders for shredding. It keeps the list box and a
 * dictionary keyed by path in step. AddItems and RemoveSelected change both, then
 * AfterFileListChanges enables continuing only while the list is non-empty and refreshes the file
 * and folder counts. Next leads to "ShredOptsPage" and Back to "IntroPage".
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

using cz.ralnoria.telvator.utils.gui;

using cz.ralnoria.telvator.@file;

namespace cz.ralnoria.telvator.@file
{
	public partial class ShredAddFilesPage : AddFilesPage
	{
		Dictionary<string, ShredItem> existingEntries = new Dictionary<string, ShredItem>();
		
		public ShredAddFilesPage()
		{
			InitializeComponent();
		}
		
		public ShredItem[] Items {
			get {
				// The entries come out in the dictionary's order, which need not match the list
				// box order.
				ShredItem[] items = new ShredItem[existingEntries.Values.Count];
				existingEntries.Values.CopyTo(items, 0);
				return items;
			}
		}
		
		void AfterFileListChanges() {
			
			getWizard().setContinuationButtonEnabled(
			    this.lstFiles.Items.Count > 0
			);
			
			int files = 0, folders = 0;
			foreach (ShredItem item in this.lstFiles.Items) {
				if (item.IsDirectory) {
					folders++;
				} else {
					files++;
				}
			}
			this.summaryLabel.Text = String.Format(
			    Properties.Resources.lblShredFilesSummary,
			    files,
			    folders
			);
			
		}
		
		protected override void AddItems(string[] filesAndFolders) {
			this.lstFiles.BeginUpdate();
			foreach (string path in filesAndFolders) {
				// On a case-insensitive file system the key is lowercased, so "C:\A.txt" and
				// "c:\a.txt" become one entry, and the second is skipped without notice.
				string pathKey = FsIsCaseSensitive ? path : path.ToLower();
				if (!existingEntries.ContainsKey(pathKey)) {
					// Whether the path is a folder is checked once, when it is added; a path that
					// does not exist counts as a file.
					ShredItem item = new ShredItem(path, System.IO.Directory.Exists(path));
					existingEntries.Add(pathKey, item);
					lstFiles.Items.Add(item);
				}
			}
			this.lstFiles.EndUpdate();
			AfterFileListChanges();
		}
		
		protected override void RemoveSelected() {
			if (lstFiles.SelectedItems != null) {
				// Copies the selection first, because removing items from the list changes
				// SelectedItems while the loop runs.
				object[] items = new object[lstFiles.SelectedItems.Count];
				(this.lstFiles.SelectedItems).CopyTo(items, 0);
				this.lstFiles.BeginUpdate();
				foreach (ShredItem item in items) {
					lstFiles.Items.Remove(item);
					// The key must be built the same way as in AddItems, or the dictionary entry
					// stays behind and the path can never be added again.
					existingEntries.Remove(
					    FsIsCaseSensitive ? item.Path : item.Path.ToLower()
					);
				}
				this.lstFiles.EndUpdate();
				AfterFileListChanges();
			}
		}
		
		
		#region Event handlers
		void ShredAddFilesPage_setActive(object sender, CancelEventArgs e) {
			SetAddFolderDialogDescription(Properties.Resources.msgAddDirShred);
			AfterFileListChanges();
		}
		void ShredAddFilesPage_wizardNext(object sender, WizardPageEventArgs e) {
			e.newPage = "ShredOptsPage";
		}
		void ShredAddFilesPage_wizardBack(object sender, WizardPageEventArgs e) {
			e.newPage = "IntroPage";
		}
		#endregion
	}
}
