/*
 * Collects the new volume's path, size, drive letter and fill option. An init method must run
 * first, since both letter filling and okPressed use _volMan. Edits to the file name, size or
 * letter raise validationChanged so the owner can ask isValid. On Next, okPressed checks the path
 * and the free space, and stores the path only when every check passes.
 */
using System;
using System.IO;
using System.Windows.Forms;

using cz.ralnoria.telvator.disk.core;

namespace cz.ralnoria.telvator.disk.gui.panels
{
	/// <summary>
	/// The new volume file, its size in MB, its drive letter and whether its body is filled with
	/// random data
	/// </summary>
	public class File : UserControl
	{
		public event System.EventHandler validationChanged;

		private VolumeManager _volMan;
		/// <summary>
		/// Null until okPressed succeeds.
		/// </summary>
		private string _path;

		public File()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The full path, set by okPressed
		/// </summary>
		public string path
		{
			get {
				return _path;
			}
		}

		public char driveLetter
		{
			get {
				// Throws when no letter is selected, as with an empty list; isValid is false in
				// that case.
				return letter.SelectedItem.ToString()[0];
			}
		}

		/// <summary>
		/// The size in MB
		/// </summary>
		public int diskSize
		{
			get {
				// NumericUpDown range is 1 to 1048576 MB, set in InitializeComponent.
				return (int)size.Value;
			}
		}

		public bool fillWithRandom
		{
			get {
				return fillRandom.Checked;
			}
		}

		public void initNormalMode(VolumeManager volumeManager)
		{
			_volMan = volumeManager;
			// (char)0 matches no letter, so only free letters are listed and the first is
			// selected.
			fillLetters((char)0);
		}

		/// <summary>
		/// The size is that of the converted volume. Its drive letter is offered too, because the
		/// old volume leaves the list before the new one joins it.
		/// </summary>
		public void initConvertMode(VolumeManager volumeManager, int sizeMB, char originalDrive)
		{
			_volMan = volumeManager;
			// The maximum is raised so that a larger converted volume fits, and a size below the
			// minimum becomes 1: a sizeMB of 0 shows 1.
			size.Maximum = Math.Max(size.Maximum, sizeMB);
			size.Value = Math.Max(size.Minimum, sizeMB);
			size.Enabled = false;
			// Unchecked and hidden, so fillWithRandom is false in convert mode.
			fillRandom.Checked = false;
			fillRandom.Visible = false;
			fillLetters(originalDrive);
		}

		private void fillLetters(char originalDrive)
		{
			letter.Items.Clear();
			uint mask = _volMan.getUsedLettersMask();
			for (char c = 'D'; c <= 'Z'; c++)
			{
				// Bit n of the mask stands for letter 'A' + n: a mask of 0x8 marks D as used, and
				// D is skipped unless it is the original drive.
				if ((mask & (1u << (c - 'A'))) == 0 || c == originalDrive)
					letter.Items.Add(c.ToString());
			}
			// Without an original drive IndexOf gives -1 and the first letter is selected.
			int i = letter.Items.IndexOf(originalDrive.ToString());
			if (letter.Items.Count > 0)
				letter.SelectedIndex = i < 0 ? 0 : i;
		}

		public bool isValid()
		{
			return fileName.Text.Trim().Length > 0 && letter.SelectedItem != null && size.Value > 0;
		}

		/// <summary>
		/// Checks the file on Next; false (after a message) keeps the page
		/// </summary>
		public bool okPressed()
		{
			string full;
			try
			{
				// Relative paths resolve against the current directory; invalid paths throw and
				// are reported as a check error below.
				full = Path.GetFullPath(fileName.Text.Trim());
				if (Directory.Exists(full))
				{
					Error.show(Properties.Resources.errDirectorySelected);
					return false;
				}
				if (System.IO.File.Exists(full))
				{
					Error.show(Properties.Resources.errFileExists);
					return false;
				}
				// The parent directory must already exist; no folder is created.
				if (!Directory.Exists(Path.GetDirectoryName(full)))
				{
					Error.show(Properties.Resources.errFileCheck);
					return false;
				}
			}
			catch (Exception)
			{
				Error.show(Properties.Resources.errFileCheck);
				return false;
			}
			if (_volMan.isFileNameUsed(full))
			{
				Error.show(Properties.Resources.errDuplicateFile, full);
				return false;
			}
			try
			{
				DriveInfo drive = new DriveInfo(Path.GetPathRoot(full));
				// The 1024L factors keep the product in long: 1048576 MB would overflow int.
				// Example: 10 MB needs 10485760 bytes plus HEADER_SIZE.
				if (drive.AvailableFreeSpace < diskSize * 1024L * 1024L + Image.HEADER_SIZE)
				{
					Error.show(Properties.Resources.errFreeSpace);
					return false;
				}
			}
			catch (Exception)
			{
				// the free space is unknown: creating the file tells
			}
			_path = full;
			return true;
		}

		private void browse_Click(object sender, EventArgs e)
		{
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				fileName.Text = saveFileDialog.FileName;
		}

		private void changed(object sender, EventArgs e)
		{
			// Shared by the file name, size and letter controls; fillRandom is not wired, since it
			// does not affect validity.
			if (validationChanged != null)
				validationChanged(this, new EventArgs());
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(File));
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Button browse = new System.Windows.Forms.Button();
			this.fileName = new System.Windows.Forms.TextBox();
			this.size = new System.Windows.Forms.NumericUpDown();
			this.letter = new System.Windows.Forms.ComboBox();
			this.fillRandom = new System.Windows.Forms.CheckBox();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.size)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// fileName
			// 
			resources.ApplyResources(this.fileName, "fileName");
			this.fileName.Name = "fileName";
			this.fileName.TextChanged += new System.EventHandler(this.changed);
			// 
			// browse
			// 
			resources.ApplyResources(browse, "browse");
			browse.Name = "browse";
			browse.UseVisualStyleBackColor = true;
			browse.Click += new System.EventHandler(this.browse_Click);
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// size
			// 
			resources.ApplyResources(this.size, "size");
			this.size.Maximum = new decimal(new int[] { 1048576, 0, 0, 0 });
			this.size.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.size.Value = new decimal(new int[] { 10, 0, 0, 0 });
			this.size.Name = "size";
			this.size.ValueChanged += new System.EventHandler(this.changed);
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// letter
			// 
			resources.ApplyResources(this.letter, "letter");
			this.letter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.letter.Name = "letter";
			this.letter.SelectedIndexChanged += new System.EventHandler(this.changed);
			// 
			// fillRandom
			// 
			resources.ApplyResources(this.fillRandom, "fillRandom");
			this.fillRandom.Name = "fillRandom";
			this.fillRandom.UseVisualStyleBackColor = true;
			// 
			// saveFileDialog
			// 
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			this.saveFileDialog.OverwritePrompt = false;
			// 
			// File
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(label1);
			this.Controls.Add(this.fileName);
			this.Controls.Add(browse);
			this.Controls.Add(label2);
			this.Controls.Add(this.size);
			this.Controls.Add(label3);
			this.Controls.Add(this.letter);
			this.Controls.Add(this.fillRandom);
			this.Name = "File";
			((System.ComponentModel.ISupportInitialize)(this.size)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.TextBox fileName;
		private System.Windows.Forms.NumericUpDown size;
		private System.Windows.Forms.ComboBox letter;
		private System.Windows.Forms.CheckBox fillRandom;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
	}
}
