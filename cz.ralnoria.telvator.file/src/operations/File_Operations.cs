/*
 * Decrypts a CMS-encrypted file to disk and unpacks it when it holds a ZIP archive. Run opens the
 * source through a counting stream and parses the recipients. It picks one, directly or through a
 * callback, and starts decryption. For names ending in .zip.ok7 it streams the plaintext into a
 * ZipExtractor. If extraction throws, the files already written are reported and the content is
 * rewound and written as one decrypted file instead. Progress compares encrypted bytes read with
 * the source file length. Cancel, from another thread, uses a shared lock to stop either path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using cz.ralnoria.telvator.file.io;
using cz.ralnoria.telvator.file.Properties;

namespace cz.ralnoria.telvator.file.operations
{
    /// <summary>
    /// Holds the overwrite policy shared by every operation: overwrite all, skip all, or ask per
    /// file.
    /// </summary>
    public abstract class OKFileOperation
    {
        protected bool outputOverWriteAll = false;
        protected bool outputSkipAll = false;

        /// <summary>
        /// Setting true clears skip-all. Setting false clears only overwrite-all, so the next
        /// conflict is asked again.
        /// </summary>
        public bool AutoOverwrite
        {
            get { return outputOverWriteAll; }
            set {
                outputOverWriteAll = value;
                if (outputOverWriteAll) outputSkipAll = false;
            }
        }

        public AskUserToOverwriteFileProc AskUserToOverwriteFile { private get; set; }

        /// <summary>
        /// Overwrite-all wins over skip-all, and with no callback every overwrite is refused. An
        /// answer given with applytoAll is remembered for later files.
        /// </summary>
        protected bool ConfirmFileOverwrite(string fullPath)
        {
            if (outputOverWriteAll) return true;
            if (outputSkipAll) return false;
            if (AskUserToOverwriteFile == null) return false;

            bool applytoAll;
            bool okToOverwrite = AskUserToOverwriteFile(fullPath, out applytoAll);
            if (applytoAll)
            {
                outputOverWriteAll = okToOverwrite;
                outputSkipAll = !okToOverwrite;
            }
            return okToOverwrite;
        }

        /// <summary>
        /// Performs the operation.
        /// </summary>
        /// <returns>True on success running the task, False if the task was cancelled.</returns>
        public abstract bool Run();

        /// <summary>
        /// Cancels the operation.
        /// </summary>
        public abstract void Cancel();
    }

    public class DecryptionOperation : OKFileOperation
    {
        public delegate void ArchiveExtractionFailedEventHandler(object sender, string[] filesWritten);
        public delegate Pkcs7MessageRecipient SelectRecipientProc(Pkcs7MessageRecipient[] recipients);
        public delegate void UpdateProgressEventHandler(object sender, bool readingOnly, string currentOutputFileName, long bytesRead, long bytesTotal);

        public List<string> FilesWritten { get; private set; }
        public string SourceFile { get; set; }
        public string OutputDirectory { get; set; }
        public bool NeverExtractZipArchive { get; set; }

        public SelectRecipientProc SelectRecipient { get; set; }
        

        public event ArchiveExtractionFailedEventHandler ArchiveExtractionFailed;
        public event UpdateProgressEventHandler UpdateProgress;

        public DecryptionOperation()
        {
            FilesWritten = new List<string>();
            NeverExtractZipArchive = false;
        }

        /// <summary>
        /// bytesTotal is the encrypted file's length, and progress counts encrypted bytes read from
        /// it, not decrypted output.
        /// </summary>
        private long inputFileSize;
        private long bytesRead = 0;
        private long bytesTotal = 0;
        private bool stateReadingOnly = false;
        private string stateOutputFileName;
        private object syncLock = new object();

        /// <summary>
        /// bytesTotal is still 0 while Run parses the recipients, so those reads raise no progress.
        /// An empty source file stays silent too.
        /// </summary>
        private void CountingStreamReadCountChanged(object sender, int count)
        {
            if (bytesTotal == 0) return;

            bytesRead = count;
            if (UpdateProgress != null)
                UpdateProgress.Invoke(this, stateReadingOnly, stateOutputFileName, bytesRead, bytesTotal);
        }

        /// <summary>
        /// Passed to the extractor as a callback. It records the current entry name for later
        /// progress events.
        /// </summary>
        private void OnBeginExtractingFile(string fileName, bool readingOnly)
        {
            if (bytesTotal == 0) return;

            this.stateOutputFileName = fileName;
            this.stateReadingOnly = readingOnly;
            if (UpdateProgress != null)
                UpdateProgress.Invoke(this, stateReadingOnly, stateOutputFileName, bytesRead, bytesTotal);
        }

        private ZipIO zipio;

        /// <summary>
        /// Set under the same lock Cancel takes, so Cancel reaches either the live extractor or
        /// null.
        /// </summary>
        private void SetZipIO(ZipIO io)
        {
            lock (syncLock)
                this.zipio = io;
        }

        private bool DecryptAndExtract(Pkcs7InputStream input)
        {
            FilesWritten.Clear();

            string outputDir = OutputDirectory == null ? Environment.CurrentDirectory : OutputDirectory;
            this.bytesTotal = inputFileSize;
            this.bytesRead = 0;

            // The cast relies on Run wrapping the file in a BasicCountingStream. Resetting drops
            // the bytes read during parsing.
            CountingStream countingStream = (CountingStream)input.UnderlyingStream;
            countingStream.ResetCount();

            try
            {
                using (ZipExtractor zip = new ZipExtractor(input, false))
                {
                    SetZipIO(zip);
                    zip.OnBeginExtractingFile = OnBeginExtractingFile;
                    // FilesWritten is handed to the extractor, and ConfirmFileOverwrite decides
                    // conflicts for each entry.
                    zip.ExtractTo(outputDir, false, new ConfirmFileOverwriteProc(this.ConfirmFileOverwrite), FilesWritten);
                }
                return true;
            }
            catch (ZipOperationCancelled)
            {
                return false;
            }
            finally
            {
                SetZipIO(null);
            }
        }

        private bool cancelSingleFileDecryption = false;

        private bool DecryptSingle(Pkcs7InputStream input)
        {
            FilesWritten.Clear();
            
            string outputFile;
            // The last extension is removed only when its dot lies within the file name. d\a.b
            // becomes d\a, while d\.b and c.d\e have no such dot and get .decrypted appended.
            int lastDot = SourceFile.LastIndexOf('.');
            if (lastDot > SourceFile.Length - Path.GetFileName(SourceFile).Length)
                outputFile = SourceFile.Substring(0, lastDot);
            else
                outputFile = SourceFile + ".decrypted";

            // Only the file name is kept and placed in OutputDirectory.
            if (OutputDirectory != null)
                outputFile = Path.Combine(OutputDirectory, Path.GetFileName(outputFile));

            if (File.Exists(outputFile))
            {
                // A declined overwrite returns false before any file is created.
                if (!ConfirmFileOverwrite(outputFile))
                    return false;
            }

            this.bytesTotal = inputFileSize;
            this.bytesRead = 0;

            // reset count
            CountingStream countingStream = (CountingStream)input.UnderlyingStream;
            countingStream.ResetCount();

            stateOutputFileName = Path.GetFileName(outputFile);
            stateReadingOnly = false;

            // File.Create truncates an existing file. The path is recorded before writing, so a
            // partial file is listed too.
            using (FileStream outs = File.Create(outputFile))
            {
                FilesWritten.Add(Path.GetFullPath(outputFile));
                byte[] buffer = new byte[512 * 1024];
                int bytesRead;

                while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outs.Write(buffer, 0, bytesRead);

                    // Cancel is checked after each 512 KiB buffer is written. Returning here
                    // leaves the partial output on disk, closed by the using block.
                    lock (syncLock)
                    {
                        if (cancelSingleFileDecryption)
                            return false;
                    }
                }
            }
            return true;
        }

        public override bool Run()
        {
            // Disposing the Pkcs7InputStream closes the counting stream and, through it, the file.
            using (Pkcs7InputStream input = new Pkcs7InputStream(new BasicCountingStream(File.OpenRead(SourceFile))))
            {
                // register count
                BasicCountingStream countingStream = (BasicCountingStream)input.UnderlyingStream;
                inputFileSize = countingStream.UnderlyingStream.Length;
                countingStream.ReadCountChanged += CountingStreamReadCountChanged;

                Pkcs7MessageRecipient[] recipients = input.GetRecipients();
                if (recipients == null || recipients.Length == 0)
                    throw new Exception(Resources.exCmsNoRecipients);

                // A lone recipient is used without calling SelectRecipient. A null choice from the
                // callback aborts with an exception.
                Pkcs7MessageRecipient recipient = (recipients.Length == 1) ? recipients[0] : SelectRecipient(recipients);
                if (recipient == null)
                    throw new Exception(Resources.exCmsNoUsableRecipient);

                input.BeginDecryption(recipient);

                // The ZIP path is tried only for the .zip.ok7 suffix, ignoring case, and only when
                // NeverExtractZipArchive is false.
                if (SourceFile.EndsWith(".zip.ok7", StringComparison.CurrentCultureIgnoreCase) && (!NeverExtractZipArchive))
                {
                    try
                    {
                        return DecryptAndExtract(input);
                    }
                    catch
                    {
                        // Partly extracted files are handed to listeners and the list is cleared,
                        // then control falls through to single-file decryption.
                        if (ArchiveExtractionFailed != null)
                        {
                            string[] filesWritten = FilesWritten.ToArray();
                            FilesWritten.Clear();
                            ArchiveExtractionFailed.Invoke(this, filesWritten);
                        }
                    }
                }
                // Rewinds and re-parses. The same recipient object is reselected inside the
                // reader, so its cached session key is reused.
                input.ResetFilePointer();
                return DecryptSingle(input);
            }
        }

        public override void Cancel()
        {
            // Sets the single-file flag and cancels the extractor, if one is active, under the
            // lock that guards zipio.
            lock (syncLock)
            {
                cancelSingleFileDecryption = true;
                if (zipio != null) zipio.CancelOperation();
            }
        }
    }
}
