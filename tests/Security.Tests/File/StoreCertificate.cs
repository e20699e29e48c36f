using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace Security.Tests.Files
{
    /// <summary>
    /// A key pair made with openssl whose certificate and private key are put into Mono's
    /// CurrentUser\My store with certmgr, as the README shows; removed again on Dispose. The
    /// subject is unique and the serial number ends in 0x00.
    /// </summary>
    public sealed class StoreCertificate : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "i4cert-" + Guid.NewGuid().ToString("N"));
        public string CerFile { get { return Path.Combine(Folder, "me.cer"); } }
        public X509Certificate2 Certificate { get; private set; }

        public StoreCertificate()
        {
            Directory.CreateDirectory(Folder);
            // Mono loads no private key whose numbers have a leading zero byte (a key in some
            // dozens): such a key is made again.
            for (int attempt = 0; ; attempt++)
            {
                string serial = "0x" + Guid.NewGuid().ToString("N").Substring(0, 12) + "00";
                Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout me.key -out me.pem -days 2 -subj /CN=Security.Tests-file-" + Guid.NewGuid().ToString("N") + " -set_serial " + serial);
                Run("openssl", "x509 -in me.pem -outform DER -out me.cer");
                Run("openssl", "pkcs12 -export -in me.pem -inkey me.key -out me.p12 -passout pass:test -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
                Run("certmgr", "-add -c My me.cer");
                Run("certmgr", "-importKey -c -p test My me.p12");
                Certificate = new X509Certificate2(CerFile);
                if (HasPrivateKeyInStore() || attempt == 5)
                    break;
                RemoveFromStore();
            }
        }

        bool HasPrivateKeyInStore()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, Certificate.Thumbprint, false);
            store.Close();
            return found.Count == 1 && found[0].HasPrivateKey;
        }

        public void Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments) { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(program + " " + arguments + " failed");
            }
        }

        public void Dispose()
        {
            RemoveFromStore();
            Directory.Delete(Folder, true);
        }

        void RemoveFromStore()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(Certificate);
            store.Close();
            // certmgr keeps the key in a key-pair file of its own: the one holding this modulus.
            string modulus = Convert.ToBase64String(Certificate.GetRSAPublicKey().ExportParameters(false).Modulus);
            string keypairs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "keypairs");
            foreach (string file in Directory.GetFiles(keypairs))
            {
                try
                {
                    if (File.ReadAllText(file).Contains(modulus)) File.Delete(file);
                }
                catch (IOException)
                {
                    // Another process removed its own key meanwhile.
                }
            }
        }
    }
}
