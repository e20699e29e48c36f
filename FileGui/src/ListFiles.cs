/*
 * Expands a list of files and directories into every file beneath them, on a worker thread. A
 * modal progress dialog with Cancel appears only if the work takes more than 500 ms. The worker
 * puts the current path in displayInLabel under lockObj, and a UI-thread timer copies it into the
 * label. An optional filter turns the file list into the final object[], which is returned only
 * once the worker has set completed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using cz.ralnoria.telvator.file.Properties;


namespace cz.ralnoria.telvator.file {
	public partial class ListFiles : Form {

		private object lockObj=new object();
		private List<string> enumeratedFiles=new List<string>();
		/// <summary>
		/// The label is refreshed on every 100th visited entry, counting directories as well as
		/// files, to limit lock traffic.
		/// </summary>
		private const int updateCntMax=100;
		private string[] filesAndDirectories;
		private bool completed;
		private string displayInLabel;
		private ListFilesCustomFilter customFilter;
		private object[] filteredResult;
	    private int updateCnt;

		public ListFiles() {
			InitializeComponent();
		}

		private void timer1_Tick(object sender, EventArgs e) {
			lock(lockObj) {
				lblCurrentFile.Text=displayInLabel;
			}
		}

		private void DisplayLabel(string txt) {
			lock(lockObj) {
				displayInLabel=txt;
			}
		}

	    private void UpdateUI() {
	        updateCnt++;
	        if(updateCnt >= updateCntMax) {
			    if(enumeratedFiles.Count>0) {
				    DisplayLabel(enumeratedFiles[enumeratedFiles.Count-1]);
			    }
			    updateCnt=0;
			}
	    }

		
		/// <summary>
		/// An unreadable directory counts as empty, and a path that is neither a file nor a
		/// directory is skipped without error.
		/// </summary>
		private void EnumFrom(string path) {
		    UpdateUI();
		    
			if (path==null) {
				return;
			}

			if (Directory.Exists(path)) {
				string[] subItems;
			    try {
			        subItems=Directory.GetFileSystemEntries(path);
			    } catch {
			        subItems=new string[0];
			    }
				foreach (string subitem in subItems) {
					EnumFrom(subitem);
				}
				return;
			}

			if (File.Exists(path)) {
				enumeratedFiles.Add(path);
			}
		}

		private void EnumThreadProc() {
			foreach (string item in filesAndDirectories) {
				EnumFrom(Path.GetFullPath(item));
			}
			if (customFilter!=null) {
				DisplayLabel(Resources.msgFinishing);
				filteredResult=customFilter(enumeratedFiles);
			} else {
				filteredResult=enumeratedFiles.ToArray();
			}
			DisplayLabel(Resources.msgCompleted);
			lock(lockObj) {
				completed=true;
			}
			// Invoke fails if the form has no window handle yet, for instance when the work ends
			// before the dialog is shown; ListFiles_Shown covers that case by checking completed.
			try {
				this.Invoke((MethodInvoker)CloseMe);
			} catch {
			}
		}

		private void CloseMe() {
			DialogResult=DialogResult.OK;
			Close();
		}

		private void Run() {
			Thread thread=new Thread(EnumThreadProc);
			thread.Name="ListFiles::EnumThreadProc";
			thread.CurrentUICulture=Thread.CurrentThread.CurrentUICulture;
			thread.Start();
			// If the worker finishes within 500 ms the dialog is never shown. Otherwise ShowDialog
			// blocks until CloseMe or Cancel closes it, and then the worker is aborted if it is
			// still running.
			if (!thread.Join(500)) {
				ShowDialog();				
				thread.Abort();
			}
		}

		private object[] GetResultIfCompleted() {
			bool isCompleted;
			lock(lockObj) {
				isCompleted=completed;
			}
			// After Cancel the flag is still false, so the caller gets null rather than a partial
			// list.
			if (isCompleted) {
				return filteredResult;
			} else {
				return null;
			}
		}

		public static object[] EnumerateFiles(string[] filesAndDirectories, ListFilesCustomFilter customFilter) {
			// A null input becomes an empty list, which yields an empty result (or whatever the
			// filter returns for an empty list).
			if (filesAndDirectories==null) {
				filesAndDirectories=new string[0];
			}
			using (ListFiles lf=new ListFiles()) {
				lf.filesAndDirectories=filesAndDirectories;
				lf.customFilter=customFilter;
				lf.Run();
				return lf.GetResultIfCompleted();
			}
		}

		private void ListFiles_Shown(object sender, EventArgs e) {
			timer1.Start();
			lock(lockObj) {
				if(completed) {
					CloseMe();
				}
			}
		}
    }
}
