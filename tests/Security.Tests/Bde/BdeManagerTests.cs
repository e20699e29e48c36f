/*
 * Tests BDEManager against file-based state under SECURITY_STUBS_DIR. Each test writes the drive's
 * state file and the list of card key containers, then calls the manager for drive E:. It then
 * reads the state file back to see what changed. The state file holds locked or unlocked on its
 * first line, then one protector id and certificate thumbprint per line. BdeFixture makes the
 * folders once per class and maps the test certificate's thumbprint to the container bde-test-key.
 * Each test then sets the environment variable and rewrites the state before it uses the manager.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator;
using Security.Tests.Files;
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
        /// <summary>
        /// A fresh folder per fixture, so runs don't see each other's files; Dispose deletes it
        /// with everything in it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "bde-" + Guid.NewGuid().ToString("N"));
        readonly StoreCertificate key = new StoreCertificate();
        public X509Certificate2 Certificate { get { return key.Certificate; } }
        /// <summary>A key of the store's own, not on the card: its container is not listed.</summary>
        public readonly StoreCertificate Software = new StoreCertificate();

        public BdeFixture()
        {
            // The three subfolders must exist before any test writes into them, because
            // File.WriteAllText does not create folders.
            foreach (string state in new[] { "bitlocker", "ncrypt", "crypt32" }) Directory.CreateDirectory(Path.Combine(Dir, state));
            // One line per certificate: the thumbprint, a space, then the container name that each
            // test's containers list does or does not include.
            File.WriteAllText(Path.Combine(Dir, "crypt32", "keyprovinfo"), Certificate.Thumbprint + " bde-test-key\n");
        }

        public void Dispose()
        {
            key.Dispose();
            Software.Dispose();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// Tests in this collection run one at a time, which matters because each one sets the
    /// process-wide SECURITY_STUBS_DIR.
    /// </summary>
    [Collection("SECURITY_STUBS_DIR")]
    public class BdeManagerTests : IClassFixture<BdeFixture>
    {
        readonly BdeFixture fixture;
        readonly string drive;

        public BdeManagerTests(BdeFixture fixture)
        {
            this.fixture = fixture;
            // The state file for drive E:, the letter every test passes to forDrive.
            drive = Path.Combine(fixture.Dir, "bitlocker", "E");
            // Set for every test, since xUnit builds a new instance per test while the fixture and
            // its folder are shared.
            Environment.SetEnvironmentVariable("SECURITY_STUBS_DIR", fixture.Dir);
        }

        /// <summary>
        /// Overwrites both files, so each test starts from exactly the text it passes; an empty
        /// containers string lists no container.
        /// </summary>
        void state(string volume, string containers)
        {
            File.WriteAllText(drive, volume);
            File.WriteAllText(Path.Combine(fixture.Dir, "ncrypt", "containers"), containers);
        }

        /// <summary>
        /// Certificate picker handed to the manager: returns the fixture certificate when its
        /// thumbprint is found exactly once, otherwise null.
        /// </summary>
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

            // The second callback answers false, declining whatever the manager would ask; adding
            // must still succeed because the container is listed.
            Assert.True(bde.addCard(ours, () => false));
            Assert.Contains(fixture.Certificate.Thumbprint, File.ReadAllText(drive));
            // Removal is checked the same way: the thumbprint must be gone from the state file.
            Assert.True(bde.removeCard(ours));
            Assert.DoesNotContain(fixture.Certificate.Thumbprint, File.ReadAllText(drive));
        }

        [Fact]
        public void LockThenUnlockWithMatchingCertificate()
        {
            // The software certificate among the protectors is passed over.
            state("unlocked\n{6C1A4C5E-0000-4000-8000-000000000002} " + fixture.Software.Certificate.Thumbprint +
                "\n{6C1A4C5E-0000-4000-8000-000000000001} " + fixture.Certificate.Thumbprint + "\n", "bde-test-key\n");
            BDEManager bde = BDEManager.forDrive("E:");

            bde.lockDrive();
            Assert.StartsWith("locked", File.ReadAllText(drive));
            // The picker returns null, so the manager must settle on the card certificate among
            // the protectors by itself, passing over the one whose container is not listed; the
            // last callback supplies the PIN 1234.
            Assert.True(bde.unlockDrive(certificates => null, () => false, () => "1234"));
            Assert.StartsWith("unlocked", File.ReadAllText(drive));
        }

        [Fact]
        public void UnlockWithNoMatchingContainerReturnsFalse()
        {
            state("locked\n{6C1A4C5E-0000-4000-8000-000000000001} " + fixture.Certificate.Thumbprint + "\n", "other-card-key\n");
            int asked = 0;

            // Only other-card-key is listed, so no protector's container matches; the second
            // callback is asked exactly once, declines, and unlock gives up with the drive still
            // locked.
            Assert.False(BDEManager.forDrive("E:").unlockDrive(certificates => null, () => { asked++; return false; }, () => "1234"));
            Assert.Equal(1, asked);
            Assert.StartsWith("locked", File.ReadAllText(drive));
        }

        /// <summary>Without the key storage provider (NTE_BAD_KEYSET) unlock ends without asking.</summary>
        [Fact]
        public void UnlockWithoutTheKeyProviderReturnsFalse()
        {
            state("locked\n{6C1A4C5E-0000-4000-8000-000000000001} " + fixture.Certificate.Thumbprint + "\n", "");
            // Deleting the containers file, rather than leaving it empty, is what removes the key
            // provider; the previous test keeps the file.
            File.Delete(Path.Combine(fixture.Dir, "ncrypt", "containers"));
            int asked = 0;

            Assert.False(BDEManager.forDrive("E:").unlockDrive(certificates => null, () => { asked++; return false; }, () => "1234"));
            Assert.Equal(0, asked);
            Assert.StartsWith("locked", File.ReadAllText(drive));
        }
    }
}
