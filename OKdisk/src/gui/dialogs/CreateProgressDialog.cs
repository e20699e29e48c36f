/*
 * A BackgroundWorker started when the dialog is shown creates the file, sizes it, optionally fills
 * it, then builds and saves the Volume with its password, certificates and action. Progress
 * updates the bar; completion stores the volume, marks the work done and sets DialogResult, which
 * closes the dialog. Worker errors are kept in _error and shown by run only after ShowDialog
 * returns. FormClosing refuses to close until the worker has finished.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using cz.ralnoria.telvator.disk.core;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
	/// <summary>
	/// Creates a new volume file, optionally filled with random data, with a new key protected by
	/// the password and the certificates, and shows the progress
	/// </summary>
	public class CreateProgressDialog : Form
	{
		private char _drive;
		private string _path;
		private long _size;
		private core.Algorithm _algorithm;
		private bool _fillWithRandom;
		private string _password;
		private CardRemovalAction _action;
		private X509Certificate2Collection _certificates;
		private Volume _volume;
		/// <summary>
		/// Written on the worker thread and read by run after the dialog closed; it stays null on
		/// success and on cancel.
		/// </summary>
		private OKdiskException _error;
		/// <summary>
		/// Set only by worker_RunWorkerCompleted; until then FormClosing keeps the dialog open.
		/// </summary>
		private bool _done;

		/// <param name="size">the size of the body in bytes</param>
		/// <param name="password">null for no password</param>
		public CreateProgressDialog(char drive, string path, long size, core.Algorithm algorithm, bool fillWithRandom,
		                            string password, CardRemovalAction action, X509Certificate2Collection certificates)
		{
			InitializeComponent();
			_drive = drive;
			_path = path;
			_size = size;
			_algorithm = algorithm;
			_fillWithRandom = fillWithRandom;
			_password = password;
			_action = action;
			_certificates = certificates;
		}

		/// <summary>
		/// Returns the new volume, unlocked and not yet registered, or null when the creation
		/// failed or was cancelled; the file made here is deleted then.
		/// </summary>
		public Volume run(IWin32Window parent)
		{
			// Returns once worker_RunWorkerCompleted has set DialogResult.
			ShowDialog(parent);
			if (_error != null)
				Error.show(_error);
			return _volume;
		}

		private void CreateProgressDialog_Shown(object sender, EventArgs e)
		{
			worker.RunWorkerAsync();
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// CreateNew throws when the file already exists, so created stays false and a file
			// that was there before is never deleted.
			bool created = false;
			try
			{
				using (FileStream fs = new FileStream(_path, FileMode.CreateNew, FileAccess.Write))
				{
					created = true;
					// The file gets its full length (header plus body) before any data is written;
					// without random fill the body is left as the file system provides it.
					fs.SetLength(Image.HEADER_SIZE + _size);
					if (_fillWithRandom)
						fill(fs, e);
				}
				// fill only flags the cancel; the using block has closed the file by now, and the
				// throw sends control to the catch, which deletes it.
				if (e.Cancel)
					throw new OperationCanceledException();

				Volume v = new Volume(_drive, _path, _size, _algorithm);
				if (_password != null)
					v.setPassword(_password);
				foreach (X509Certificate2 c in _certificates)
					v.addCertificate(c);
				v.cardRemovalAction = _action;
				v.save();
				e.Result = v;
			}
			catch (Exception ex)
			{
				if (created)
					System.IO.File.Delete(_path);
				// Cancellation sets no error; any other non-OKdisk failure is wrapped as a FILE
				// error.
				if (ex is OKdiskException)
					_error = (OKdiskException)ex;
				else if (!(ex is OperationCanceledException))
					_error = new OKdiskException(OKdiskException.Type.FILE, ex);
			}
		}

		private void fill(FileStream fs, DoWorkEventArgs e)
		{
			byte[] buffer = new byte[1 << 20];
			RandomNumberGenerator rng = new RNGCryptoServiceProvider();
			fs.Seek(Image.HEADER_SIZE, SeekOrigin.Begin);
			// Example: a body of 2.5 MiB is written as 1 MiB, 1 MiB and 0.5 MiB; the cancel
			// request is checked only here, between chunks.
			for (long done = 0; done < _size; done += buffer.Length)
			{
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				rng.GetBytes(buffer);
				fs.Write(buffer, 0, (int)Math.Min(buffer.Length, _size - done));
				// The percentage uses the bytes done before this chunk: a 4 MiB body reports 0,
				// 25, 50 and 75.
				worker.ReportProgress((int)(done * 100 / _size));
			}
		}

		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressBar.Value = e.ProgressPercentage;
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Reading e.Result of a cancelled run throws, so it is read only when not cancelled;
			// after a caught failure Result is null.
			_volume = e.Cancelled ? null : (Volume)e.Result;
			_done = true;
			// _done is set first so that FormClosing lets this close through.
			DialogResult = _volume != null ? DialogResult.OK : DialogResult.Cancel;
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Disabled so the request is sent once; the worker sees it at its next chunk.
			cancelButton.Enabled = false;
			worker.CancelAsync();
		}

		private void CreateProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// the file is being written: Cancel asks the worker to stop, and it closes the dialog
			e.Cancel = !_done;
		}

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateProgressDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.cancelButton = new System.Windows.Forms.Button();
			this.worker = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// worker
			// 
			this.worker.WorkerReportsProgress = true;
			this.worker.WorkerSupportsCancellation = true;
			this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
			this.worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.worker_ProgressChanged);
			this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
			// 
			// CreateProgressDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateProgressDialog";
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.CreateProgressDialog_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CreateProgressDialog_FormClosing);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.BackgroundWorker worker;
	}
}
