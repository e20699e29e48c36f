using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator;
using Xunit;

namespace Security.Tests.Bde
{
    /// <summary>
    /// A certificate with its private key in Mono's store (CurrentUser\My, put there by certmgr as
    /// the README does), the key provider property naming its card container, and the stand-ins'
    /// state in a temporary SECURITY_STUBS_DIR.
    /// </summary>
    public class BdeFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "bde-" + Guid.NewGuid().ToString("N"));
        public readonly X509Certificate2 Certificate;

        public BdeFixture()
        {
            foreach (string state in new[] { "bitlocker", "ncrypt", "crypt32" }) Directory.CreateDirectory(Path.Combine(Dir, state));
            run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=Security.Tests.Bde-" + Guid.NewGuid().ToString("N") + " -keyout key.pem -out cert.pem");
            run("openssl", "x509 -in cert.pem -outform DER -out cert.cer");
            run("openssl", "pkcs12 -export -in cert.pem -inkey key.pem -out key.p12 -passout pass:test -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            run("certmgr", "-add -c My cert.cer");
            run("certmgr", "-importKey -c -p test My key.p12");
            Certificate = new X509Certificate2(Path.Combine(Dir, "cert.cer"));
            File.WriteAllText(Path.Combine(Dir, "crypt32", "keyprovinfo"), Certificate.Thumbprint + " bde-test-key\n");
        }

        void run(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, WorkingDirectory = Dir, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        public void Dispose()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(Certificate);
            store.Close();
            // Mono keeps the key pair apart from the certificate; it is the file holding our modulus.
            string modulus = Convert.ToBase64String(((RSA)Certificate.PublicKey.Key).ExportParameters(false).Modulus);
            foreach (string keyPair in Directory.GetFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "keypairs")))
            {
                if (File.ReadAllText(keyPair).Contains(modulus)) File.Delete(keyPair);
            }
            Directory.Delete(Dir, true);
        }
    }

    [Collection("SECURITY_STUBS_DIR")]
    public class BdeManagerTests : IClassFixture<BdeFixture>
    {
        readonly BdeFixture fixture;
        readonly string drive;

        public BdeManagerTests(BdeFixture fixture)
        {
            this.fixture = fixture;
            drive = Path.Combine(fixture.Dir, "bitlocker", "E");
            Environment.SetEnvironmentVariable("SECURITY_STUBS_DIR", fixture.Dir);
        }

        void state(string volume, string containers)
        {
            File.WriteAllText(drive, volume);
            File.WriteAllText(Path.Combine(fixture.Dir, "ncrypt", "containers"), containers);
        }

        X509Certificate2 ours(X509Certificate2Collection certificates)
        {
            X509Certificate2Collection found = certificates.Find(X509FindType.FindByThumbprint, fixture.Certificate.Thumbprint, false);
            return found.Count == 1 ? found[0] : null;
        }

        [Fact]
        public void AddThenRemoveProtector()
        {
            state("unlocked\n", "bde-test-key\n");
            BDEManager bde = BDEManager.forDrive("E:");

            Assert.True(bde.addCard(ours, () => false));
            Assert.Contains(fixture.Certificate.Thumbprint, File.ReadAllText(drive));
            Assert.True(bde.removeCard(ours));
            Assert.DoesNotContain(fixture.Certificate.Thumbprint, File.ReadAllText(drive));
        }

        [Fact]
        public void LockThenUnlockWithMatchingCertificate()
        {
            state("unlocked\n{6C1A4C5E-0000-4000-8000-000000000001} " + fixture.Certificate.Thumbprint + "\n", "bde-test-key\n");
            BDEManager bde = BDEManager.forDrive("E:");

            bde.lockDrive();
            Assert.StartsWith("locked", File.ReadAllText(drive));
            Assert.True(bde.unlockDrive(certificates => null, () => false, () => "1234"));
            Assert.StartsWith("unlocked", File.ReadAllText(drive));
        }

        [Fact]
        public void UnlockWithNoMatchingContainerReturnsFalse()
        {
            state("locked\n{6C1A4C5E-0000-4000-8000-000000000001} " + fixture.Certificate.Thumbprint + "\n", "other-card-key\n");
            int asked = 0;

            Assert.False(BDEManager.forDrive("E:").unlockDrive(certificates => null, () => { asked++; return false; }, () => "1234"));
            Assert.Equal(1, asked);
            Assert.StartsWith("locked", File.ReadAllText(drive));
        }
    }
}
