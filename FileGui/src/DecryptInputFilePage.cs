/*
 * Collects the encrypted file to decrypt and whether to extract a zip archive, and exposes them as
 * InputFile and ExtractFiles, which the final page reads when it builds its operation. The path
 * can be typed, chosen through the open-file text box, dropped as a single file, or given on the
 * command line through SetFileFromCmdLine and applied at the next activation. Activation and every
 * text change rerun UpdateUIForInputFile to enable Next and show or hide the extract checkbox.
 * Next goes to DecryptOutputDirPage only if the file exists, and Back goes to IntroPage.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.file
{
	public class DecryptInputFilePage : WizardPageWithBanner
	{
		/// <summary>
		/// Holds a command-line path until the next activation; null means nothing is pending.
		/// </summary>
		private string cmdLineInputFile = null;

		private IContainer components;
		private OpenFileTextBox ok7FileTextBox;
		private CheckBox chckExtract;

		public DecryptInputFilePage()
		{
			InitializeComponent();

			ok7FileTextBox.Filter = Properties.Resources.fileFilterOK7Any;
		}

		/// <summary>
		/// Stored until the page is activated, because the text box is filled only in setActive.
		/// </summary>
		public void SetFileFromCmdLine( string inputFile )
		{
			cmdLineInputFile = inputFile;
		}

		public string InputFile
		{
			get
			{
				// Trimmed, so a path of only spaces counts as empty and disables Next; for example
				// "  a.ok7 " gives "a.ok7".
				return ok7FileTextBox.Text.Trim();
			}
		}

		public bool ExtractFiles
		{
			get
			{
				// Returns the checkbox state even while it is hidden for names not ending in
				// .zip.ok7; the box starts checked in InitializeComponent.
				return chckExtract.Checked;
			}
		}

		/// <summary>
		/// Next is enabled for any non-empty trimmed path; existence is checked only when Next is
		/// pressed.
		/// </summary>
		private void UpdateUIForInputFile()
		{
			string path = InputFile.ToLower();
			getWizard().setContinuationButtonEnabled( path.Length > 0 );
            // The extract option applies only to names ending in .zip.ok7, compared in lower case.
            chckExtract.Visible = path.EndsWith( ".zip.ok7" );
		}

		private void DecryptInputFilePage_setActive(object sender, CancelEventArgs e)
		{
			// Back is always on here; whether Next is enabled is decided afterwards by
			// UpdateUIForInputFile.
			setWizardButtons( WizardButtons.Home | WizardButtons.Back );

			if( cmdLineInputFile != null )
			{
				ok7FileTextBox.Text = cmdLineInputFile;
				// Cleared so that returning to the page does not overwrite what the user typed
				// since.
				cmdLineInputFile = null;
			}

			UpdateUIForInputFile();
		}

		private void FileDoesNotExist( string path )
		{
			string msg = string.Format( Properties.Resources.errFileNotFound, path );
			
			MessageBox.Show( this, msg, TelvaTorPackApplication.File.Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
		}

		private void DecryptInputFilePage_wizardNext(object sender, WizardPageEventArgs e)
		{
			// Checks the trimmed InputFile, the path that the decryption opens.
			if( !File.Exists( InputFile ) )
			{
				FileDoesNotExist( InputFile );
				// Cancelling keeps the wizard on this page once the error box has closed.
				e.Cancel = true;
				return;
			}
			e.newPage = "DecryptOutputDirPage";
		}

		private void ok7FileTextBox_TextChanged(object sender, System.EventArgs e)
		{
			UpdateUIForInputFile();
		}

		private void DecryptInputFilePage_wizardBack(object sender, WizardPageEventArgs e)
		{
			e.newPage = "IntroPage";
		}

		private void DecryptInputFilePage_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = (string[]) e.Data.GetData( DataFormats.FileDrop );
			// Only a single dropped file is accepted; DragEnter shows no effect for several files.
			if( files != null && files.Length == 1 )
				ok7FileTextBox.Text = files[0];
		}

		private void DecryptInputFilePage_DragEnter(object sender, DragEventArgs e)
		{
			string[] files = (string[])e.Data.GetData( DataFormats.FileDrop );
			if( files != null && files.Length == 1 )
				e.Effect = DragDropEffects.Link;
			else
				e.Effect = DragDropEffects.None;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DecryptInputFilePage));
			this.ok7FileTextBox = new cz.ralnoria.telvator.utils.gui.OpenFileTextBox();
			this.chckExtract = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// wizardBanner1
			// 
			resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
			// 
			// ok7FileTextBox
			// 
			resources.ApplyResources(this.ok7FileTextBox, "ok7FileTextBox");
			this.ok7FileTextBox.FileOperation = "Open";
			this.ok7FileTextBox.Name = "ok7FileTextBox";
			this.ok7FileTextBox.ReadOnly = false;
			this.ok7FileTextBox.SupportMultiDottedExtensions = false;
			this.ok7FileTextBox.TextChanged += new System.EventHandler(this.ok7FileTextBox_TextChanged);
			// 
			// chckExtract
			// 
			resources.ApplyResources(this.chckExtract, "chckExtract");
			this.chckExtract.Checked = true;
			this.chckExtract.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chckExtract.Name = "chckExtract";
			this.chckExtract.UseVisualStyleBackColor = true;
			// 
			// DecryptInputFilePage
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ok7FileTextBox);
			this.Controls.Add(this.chckExtract);
			this.Name = "DecryptInputFilePage";
			this.wizardNext += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.DecryptInputFilePage_wizardNext);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.DecryptInputFilePage_DragDrop);
			this.wizardBack += new cz.ralnoria.telvator.utils.gui.WizardPageEventHandler(this.DecryptInputFilePage_wizardBack);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.DecryptInputFilePage_DragEnter);
			this.setActive += new System.ComponentModel.CancelEventHandler(this.DecryptInputFilePage_setActive);
			this.Controls.SetChildIndex(this.chckExtract, 0);
			this.Controls.SetChildIndex(this.ok7FileTextBox, 0);
			this.Controls.SetChildIndex(this.wizardBanner1, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
}
}
