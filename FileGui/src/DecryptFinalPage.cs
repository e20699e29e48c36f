/*
 * Runs the decryption step of the file wizard and shows its progress, answering the operation's
 * questions with dialogs. When the page is activated it builds a DecryptionOperation from the
 * wizard's input-file and output-directory choices. It then wires the overwrite and recipient
 * callbacks and the failure and progress events, and starts the operation. Callbacks that open
 * dialogs go through Invoke, so the forms open on the page's UI thread and the result is handed
 * back to the operation. If archive extraction fails or the user cancels, the files the operation
 * recorded as written are shredded.
 */
using System.Windows.Forms;
using System.ComponentModel;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.file.operations;
using cz.ralnoria.telvator.file.io;

namespace cz.ralnoria.telvator.file
{
	public class DecryptFinalPage : FinalPageWithOperation
	{
		/// <summary>
		/// These signatures match the private dialog methods below, so those methods can be wrapped
		/// and passed to Control.Invoke.
		/// </summary>
		delegate bool AskUserToOverwriteFileDlgProc( string fullPath, out bool useForAllFiles );
		delegate Pkcs7MessageRecipient ShowSelectRecipientDlgProc( Pkcs7MessageRecipient[] recipients );

		/// <summary>
		/// Null until the page is activated, and each activation replaces it, so UndoAfterCancel
		/// sees only the files of the latest run.
		/// </summary>
		private DecryptionOperation op = null;
		private IContainer components;

		protected override OKFileOperation Operation
		{
			get
			{
				return op;
			}
		}

		public DecryptFinalPage()
		{
			InitializeComponent();
		}

		private bool AskUserToOverwriteFileDlg( string fullPath, out bool useForAllFiles )
		{
			using( FileOverwriteDlg dlg = new FileOverwriteDlg() )
			{
				dlg.FileName = fullPath;
				DialogResult res = dlg.ShowDialog();
				useForAllFiles = dlg.UseForAllFiles;
				return res == DialogResult.Yes;
			}
		}

		private bool AskUserToOverwriteFile( string fullPath, out bool useForAllFiles )
		{
			object[] args = new object[] { fullPath, false };
			// Invoke passes args to the delegate and the out value is written back into args[1],
			// which is why the array is kept and read afterwards.
			bool result = (bool)Invoke( new AskUserToOverwriteFileDlgProc( AskUserToOverwriteFileDlg ), args );
			useForAllFiles = (bool)args[1];
			return result;
		}
		
		private Pkcs7MessageRecipient ShowSelectRecipientDlg( Pkcs7MessageRecipient[] recipients )
		{
			using( SelectRecipientDlg dlg = new SelectRecipientDlg() )
			{
				if( !dlg.ShowRecipients( recipients ) )
					return null;

				if( dlg.ShowDialog() != DialogResult.OK )
					return null;

				return dlg.SelectedRecipient;
			}
		}

		private Pkcs7MessageRecipient SelectRecipient( Pkcs7MessageRecipient[] recipients )
		{
			// The (object) cast makes the array a single argument; without it the array would be
			// taken as Invoke's params list and each recipient would be passed separately.
			return (Pkcs7MessageRecipient)Invoke( new ShowSelectRecipientDlgProc( ShowSelectRecipientDlg ), (object)recipients );
		}

		private void DecryptFinalPage_setActive(object sender, CancelEventArgs e)
		{
            FileWizard fileWizard = (FileWizard) getWizard ();
			op = new DecryptionOperation ();
            op.SourceFile = fileWizard.DecryptInputFile.InputFile;
            op.OutputDirectory = fileWizard.DecryptOutputDir.OutputDirectory;
			// Zip extraction is turned off when the user did not ask for extracted files.
			op.NeverExtractZipArchive = !fileWizard.DecryptInputFile.ExtractFiles;
			// With automatic overwrite off, existing target files are left to the
			// AskUserToOverwriteFile callback wired below.
			op.AutoOverwrite = false;
			op.AskUserToOverwriteFile = new AskUserToOverwriteFileProc (AskUserToOverwriteFile);
			op.SelectRecipient = new DecryptionOperation.SelectRecipientProc( SelectRecipient );
			op.ArchiveExtractionFailed += new DecryptionOperation.ArchiveExtractionFailedEventHandler( op_ArchiveExtractionFailed );
			op.UpdateProgress += new DecryptionOperation.UpdateProgressEventHandler( op_UpdateProgress );

			StartOperation();
		}

		private void ArchiveExtractionFailedShowWarning()
		{
			// Finish stays disabled while the warning is shown and the shredding runs, and
			// ArchiveExtractionFailedResetButtons later restores Home alone.
			setWizardButtons( WizardButtons.Home | WizardButtons.FinishDisabled );
			MessageBox.Show( this, Properties.Resources.msgExtractionFailed, TelvaTorPackApplication.File.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}

		private void ArchiveExtractionFailedResetButtons()
		{
			setWizardButtons( WizardButtons.Home );
		}

		/// <summary>
		/// Invoke blocks until the warning box is closed, so shredding starts only after the user
		/// dismisses it, and the buttons are reset only after shredding returns.
		/// </summary>
		private void op_ArchiveExtractionFailed( object sender, string[] filesWritten )
		{
			// disable continuation button and display warning
			Invoke( new MethodInvoker( ArchiveExtractionFailedShowWarning ) );

			// try to shred only the files that were created
			if( filesWritten.Length > 0 )
				ShredFilesAfterCancelled( filesWritten, Properties.Resources.msgShreddingExtractedFiles );

			// get back to normal state
			Invoke( new MethodInvoker( ArchiveExtractionFailedResetButtons ) );
		}

		private void op_UpdateProgress( object sender, bool readingOnly, string currentOutputFileName, long bytesRead, long bytesTotal )
		{
			if( ItsTimeToUpdateProgress() )
			{
				// Multiplying by 100.0 first keeps the math in double; for example 1023 of 2048
				// bytes gives 49.95, which the cast truncates to 49.
				double percent = bytesRead * 100.0 / bytesTotal;
				UpdateProgress( (int)percent, string.Format( readingOnly ? Properties.Resources.msgDecryptingFileOnlyReading : Properties.Resources.msgDecryptingFile, currentOutputFileName ) );
			}
		}

		protected override void UndoAfterCancel()
		{
			// Reads op, so this relies on DecryptFinalPage_setActive having run first; shredding
			// is skipped when nothing was written.
			if( op.FilesWritten.Count > 0 )
                ShredFilesAfterCancelled (op.FilesWritten.ToArray (), Properties.Resources.msgShreddingDecryptedFiles);
		}

		protected override string MsgProcessing
		{
			get { return Properties.Resources.msgDecryptionInProgress; }
		}

		protected override string MsgCompleted
		{
			get { return Properties.Resources.msgDecryptionCompleted; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DecryptFinalPage));
			this.SuspendLayout();
			// 
			// wizardBanner1
			// 
			resources.ApplyResources(this.wizardBanner1, "wizardBanner1");
			// 
			// DecryptFinalPage
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "DecryptFinalPage";
			this.setActive += new System.ComponentModel.CancelEventHandler(this.DecryptFinalPage_setActive);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
    }
}
