/*
 * Encrypts the input files into a CMS envelope with one recipient for each certificate from
 * CertificateFiles and CertificateX509s. Run loads the recipients, asks before overwriting
 * OutputPath, and builds the list of entries with their archive names. It then streams either the
 * single file's bytes or a ZIP archive of all entries into the envelope's content stream. Each
 * input is opened through a counting stream whose read events become UpdateProgress calls. Cancel
 * may come from another thread: it sets a flag that Run polls and stops a running ZipWriter, and
 * Run treats ZipOperationCancelled as a cancelled run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.file.crypto;
using cz.ralnoria.telvator.file.io;
using cz.ralnoria.telvator.file.Properties;

namespace cz.ralnoria.telvator.file.operations
{
    /// <summary>
    /// Encrypts one file into a CMS envelope, or several files or a directory into a ZIP archive
    /// inside the envelope, for every certificate of CertificateFiles and CertificateX509s.
    /// </summary>
    public class EncryptionOperation : OKFileOperation
    {
        /// <summary>
        /// bytesRead counts the bytes of all inputs read so far; bytesTotal is the summed size of
        /// every entry.
        /// </summary>
        public delegate void UpdateProgressEventHandler(object sender, string currentFileName, long bytesRead, long bytesTotal);

        public List<string> InputFiles { get; private set; }
        /// <summary>
        /// Certificate files, or store paths \\Location\Store\thumbprint.
        /// </summary>
        public List<string> CertificateFiles { get; private set; }
        /// <summary>
        /// DER encoded certificates.
        /// </summary>
        public List<byte[]> CertificateX509s { get; private set; }
        public CmsEncryptionAlgorithm EncryptionAlgorithm { get; set; }
        public string OutputPath { get; set; }

        public event UpdateProgressEventHandler UpdateProgress;

        /// <summary>
        /// Volatile because Cancel writes it while Run reads it on its own thread.
        /// </summary>
        private volatile bool cancelled = false;
        /// <summary>
        /// Set only in ZIP mode, once the ZipWriter exists, so Cancel can stop an AddFile that is
        /// already running.
        /// </summary>
        private ZipIO zipio;
        /// <summary>
        /// Summed size of the entries already written; the count from the current file is added to
        /// it for progress.
        /// </summary>
        private long bytesDone;
        private long bytesTotal;
        private string currentFileName;

        public EncryptionOperation()
        {
            InputFiles = new List<string>();
            CertificateFiles = new List<string>();
            CertificateX509s = new List<byte[]>();
            EncryptionAlgorithm = CmsEncryptionAlgorithm.ALG_AES;
        }

        /// <summary>
        /// Throws with a readable message when the certificate cannot receive an encrypted key:
        /// no RSA key, a key usage without key encipherment, or outside its validity period.
        /// </summary>
        public static void CheckEncryptionCertificate(X509Certificate2 certificate)
        {
            // A certificate with no key usage extension passes; only an extension without
            // KeyEncipherment rejects it.
            X509KeyUsageExtension usage = certificate.Extensions.OfType<X509KeyUsageExtension>().FirstOrDefault();
            if (certificate.GetRSAPublicKey() == null ||
                (usage != null && (usage.KeyUsages & X509KeyUsageFlags.KeyEncipherment) == 0))
                throw new Exception(Resources.exCertNotForEncryption);
            if (DateTime.Now < certificate.NotBefore || DateTime.Now > certificate.NotAfter)
                throw new Exception(Resources.exCertNotValidNow);
        }

        /// <summary>
        /// Reads a certificate file, or finds a store path \\Location\Store\thumbprint in that
        /// store.
        /// </summary>
        private static byte[] LoadCertificate(string certificate)
        {
            // Example: \\CurrentUser\My\AB12 splits into CurrentUser, My and AB12. A path that
            // exists as a file is still read as a file.
            string[] parts = certificate.StartsWith(@"\\") ? certificate.Substring(2).Split('\\') : null;
            if (parts == null || parts.Length != 3 || File.Exists(certificate))
                return new X509Certificate2(certificate).RawData;

            // The location name is parsed ignoring case, and an unknown name throws from
            // Enum.Parse.
            X509Store store = new X509Store(parts[1], (StoreLocation)Enum.Parse(typeof(StoreLocation), parts[0], true));
            // OpenExistingOnly makes a missing store throw instead of creating it.
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            try
            {
                // validOnly is false, so expired certificates are found too, and the first match
                // is used.
                X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, parts[2], false);
                if (found.Count == 0) throw new Exception(String.Format(Resources.exCertNotFound, certificate));
                return found[0].RawData;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Not raised when there is nothing to read, so bytesTotal is never 0.
        /// </summary>
        private void InputReadCountChanged(object sender, int count)
        {
            if (UpdateProgress != null && bytesTotal > 0)
                UpdateProgress.Invoke(this, currentFileName, bytesDone + count, bytesTotal);
        }

        /// <summary>
        /// Opens an input file counted for the progress.
        /// </summary>
        private BasicCountingStream OpenInput(string path)
        {
            currentFileName = Path.GetFileName(path);
            BasicCountingStream input = new BasicCountingStream(File.OpenRead(path));
            input.ReadCountChanged += InputReadCountChanged;
            return input;
        }

        public override bool Run()
        {
            CmsEnvelopeWriter writer = new CmsEnvelopeWriter();
            foreach (string certificate in CertificateFiles)
                writer.AddRecipient(LoadCertificate(certificate));
            foreach (byte[] certificate in CertificateX509s)
                writer.AddRecipient(certificate);

            // Certificates are loaded first, so a bad certificate fails before the output file is
            // touched.
            if (File.Exists(OutputPath) && !ConfirmFileOverwrite(OutputPath))
                return false;

            // Entries of the archive: full path and the name in the archive, the path below the
            // folder that all the inputs share; a directory gives every file under it.
            bool zip = InputFiles.Count > 1 || Directory.Exists(InputFiles[0]);
            // Trailing separators are trimmed so that a directory such as C:\a\b\ counts as the
            // entry b under C:\a.
            List<string> fullPaths = InputFiles.Select(input => Path.GetFullPath(input).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)).ToList();
            string shared = Path.GetDirectoryName(fullPaths[0]);
            // Example: inputs C:\a\x.txt and C:\a\b give shared C:\a, because both start with
            // C:\a\. Inputs with no common folder end with shared null.
            while (shared != null && !fullPaths.All(full => full.StartsWith(shared.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)))
                shared = Path.GetDirectoryName(shared);
            // The +1 skips the separator, so with C:\a the name of C:\a\b\y.txt becomes b/y.txt.
            // With shared null the whole path is kept.
            int sharedLength = shared == null ? 0 : shared.TrimEnd(Path.DirectorySeparatorChar).Length + 1;
            List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
            foreach (string full in fullPaths)
            {
                // A directory adds every file below it, recursively.
                string[] files = Directory.Exists(full) ? Directory.GetFiles(full, "*", SearchOption.AllDirectories) : new string[] { full };
                foreach (string file in files)
                    entries.Add(new KeyValuePair<string, string>(file, file.Substring(sharedLength).Replace('\\', '/')));
            }
            bytesTotal = entries.Sum(e => new FileInfo(e.Key).Length);
            bytesDone = 0;

            // The content stream is disposed before the file, which completes the envelope before
            // the file is closed.
            using (FileStream output = File.Create(OutputPath))
            using (Stream content = writer.BeginWriting(output, EncryptionAlgorithm))
            {
                if (!zip)
                {
                    // A single file is written into the envelope as is, without a ZIP archive.
                    using (Stream input = OpenInput(entries[0].Key))
                    {
                        byte[] buffer = new byte[512 * 1024];
                        int count;
                        while (!cancelled && (count = input.Read(buffer, 0, buffer.Length)) > 0)
                            content.Write(buffer, 0, count);
                    }
                    return !cancelled;
                }

                ZipWriter zipWriter = new ZipWriter(content);
                zipio = zipWriter;
                // zipio is set before this check. Either Run sees the flag here, or Cancel sees
                // zipio and stops the writer.
                if (cancelled) return false;
                try
                {
                    foreach (KeyValuePair<string, string> entry in entries)
                    {
                        using (Stream input = OpenInput(entry.Key))
                            zipWriter.AddFile(entry.Value, File.GetLastWriteTime(entry.Key), input);
                        // The progress for the next file starts from the size of the files already
                        // finished.
                        bytesDone += new FileInfo(entry.Key).Length;
                    }
                    // Writes the central directory; without it the archive would have no central
                    // directory.
                    zipWriter.Finish();
                }
                catch (ZipOperationCancelled)
                {
                    // Returning here still disposes content and output.
                    return false;
                }
            }
            return true;
        }

        public override void Cancel()
        {
            cancelled = true;
            // zipio is read once into a local variable, so the null check and the call use the
            // same value.
            ZipIO io = zipio;
            if (io != null) io.CancelOperation();
        }
    }
}
