/*
 * Runs telvatorfile.exe under mono as a separate process in a temporary folder. It checks the exit
 * code, both output streams and the files the program writes. The certificate fixture is shared by
 * the class, and its key is in the certificate store. Encryption can therefore name either its
 * .cer file or its store path, and decryption finds the private key there. Each test gets a new
 * folder with a 300,000-byte a.txt, a short b.bin and an empty out folder, all deleted in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Security.Tests.Files
{
    /// <summary>
    /// The command-line program (006) run as a user runs it, with its key in Mono's store.
    /// </summary>
    public class FileProgramTests : IClassFixture<StoreCertificate>, IDisposable
    {
        StoreCertificate key;
        string dir = Path.Combine(Path.GetTempPath(), "i4file-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A byte pattern that shifts every 1000 bytes (i = 1000 gives 7001, stored as 89), so
        /// moved or truncated content would not compare equal.
        /// </summary>
        byte[] data = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7 + i / 1000)).ToArray();

        public FileProgramTests(StoreCertificate key)
        {
            this.key = key;
            Directory.CreateDirectory(Path.Combine(dir, "out"));
            File.WriteAllBytes(Path.Combine(dir, "a.txt"), data);
            File.WriteAllText(Path.Combine(dir, "b.bin"), "second");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs the program in the test folder with its input closed.
        /// </summary>
        int Run(string arguments, out string stdout, out string stderr)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telvatorfile.exe");
            // Input, output and error are redirected; input is closed at once, so any prompt reads
            // end of input.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Close();
                // Error is read asynchronously while output is read to its end, so neither pipe
                // can fill up and block the child.
                var err = p.StandardError.ReadToEndAsync();
                stdout = p.StandardOutput.ReadToEnd();
                // The 60-second limit turns a hang into a failed test.
                Assert.True(p.WaitForExit(60000), "the program did not end");
                stderr = err.Result;
                return p.ExitCode;
            }
        }

        string Path1(string name)
        {
            return Path.Combine(dir, name);
        }

        [Fact]
        public void OneFileEncryptsToOk7AndDecryptsWithTheStoreKey()
        {
            string o, e;
            // A single file given with -s is written beside itself as a.txt.ok7.
            Assert.Equal(0, Run("-e -c \"" + key.CerFile + "\" -s a.txt", out o, out e));
            Assert.True(File.Exists(Path1("a.txt.ok7")), e);

            // -t names the folder the decrypted file goes into.
            Assert.Equal(0, Run("-d a.txt.ok7 -t out", out o, out e));
            Assert.Equal(data, File.ReadAllBytes(Path1("out/a.txt")));

            // Asked to overwrite with the input closed: the answer is "none" and the program ends.
            File.WriteAllText(Path1("out/a.txt"), "kept");
            // Exit code 0 even though nothing was overwritten.
            Assert.Equal(0, Run("-d a.txt.ok7 -t out", out o, out e));
            Assert.Equal("kept", File.ReadAllText(Path1("out/a.txt")));
        }

        [Fact]
        public void SeveralFilesFromTheStorePathGoIntoAZipThatIsExtractedOrKept()
        {
            string o, e;
            // -a 3des picks the algorithm, and the certificate is named by its store path ending
            // in the thumbprint; the two inputs go into one zip named after the first.
            Assert.Equal(0, Run("-e -a 3des -c '\\\\CurrentUser\\My\\" + key.Certificate.Thumbprint + "' a.txt b.bin", out o, out e));
            Assert.True(File.Exists(Path1("a.txt.zip.ok7")), e);

            Assert.Equal(0, Run("-d a.txt.zip.ok7 -t out", out o, out e));
            Assert.Equal(data, File.ReadAllBytes(Path1("out/a.txt")));
            Assert.Equal("second", File.ReadAllText(Path1("out/b.bin")));

            Assert.Equal(0, Run("-d a.txt.zip.ok7 -t out -z", out o, out e));
            // -z keeps the zip: the file starts with 0x04034b50, the ZIP local file header
            // signature read little-endian.
            Assert.Equal(0x04034b50, BitConverter.ToInt32(File.ReadAllBytes(Path1("out/a.txt.zip")), 0));
        }

        [Fact]
        public void AFolderAloneGoesIntoAZipAndComesBackAsTheFolder()
        {
            string o, e;
            Directory.CreateDirectory(Path1("folder/sub"));
            File.WriteAllBytes(Path1("folder/sub/a.txt"), data);
            // A lone folder is packed with its subfolders, and the zip is named after the folder.
            Assert.Equal(0, Run("-e -c \"" + key.CerFile + "\" folder/", out o, out e));
            Assert.True(File.Exists(Path1("folder.zip.ok7")), e);

            Assert.Equal(0, Run("-d folder.zip.ok7 -t out", out o, out e));
            Assert.Equal(data, File.ReadAllBytes(Path1("out/folder/sub/a.txt")));
        }

        [Fact]
        public void NameWithoutExtensionInADottedFolderDecryptsBesideIt()
        {
            string o, e;
            Directory.CreateDirectory(Path1("x.y"));
            Run("-e -c \"" + key.CerFile + "\" -s b.bin -t x.y", out o, out e);
            // File.Move would throw if encryption had written nothing; the renamed file has no
            // extension while its folder name has a dot.
            File.Move(Path1("x.y/b.bin.ok7"), Path1("x.y/secret"));

            Assert.Equal(0, Run("-d x.y/secret", out o, out e));
            // Without -t the output lands beside the input, with .decrypted appended since there
            // is no .ok7 to strip.
            Assert.Equal("second", File.ReadAllText(Path1("x.y/secret.decrypted")));
        }

        [Fact]
        public void DecryptingWithoutTheKeyInTheStoreSaysSo()
        {
            string o, e;
            // openssl makes a new self-signed certificate in the fixture's folder whose private
            // key is written to a file and never enters the store.
            key.Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout other.key -out other.pem -days 2 -subj /CN=Security.Tests-nokey");
            Run("-e -c \"" + Path.Combine(key.Folder, "other.pem") + "\" -s b.bin", out o, out e);

            Run("-d b.bin.ok7 -t out", out o, out e);
            // The error stream must contain this message text, and no output file may appear.
            Assert.Contains("privátním klíčem", e);
            Assert.False(File.Exists(Path1("out/b.bin")));
        }

        [Fact]
        public void AFailedJobPrintsItsErrorAndEndsWithExitCode1()
        {
            string o, e;
            // A missing input gives exit code 1 with the file named on the error stream, for
            // encryption and decryption alike.
            Assert.Equal(1, Run("-e -c \"" + key.CerFile + "\" -s missing.txt", out o, out e));
            Assert.Contains("missing.txt", e);
            Assert.Equal(1, Run("-d missing.txt.ok7 -t out", out o, out e));
            Assert.Contains("missing.txt.ok7", e);
        }

        [Fact]
        public void HelpListsEverySwitch()
        {
            string o, e;
            Assert.Equal(0, Run("-h", out o, out e));
            // Nine help lines start with two spaces and a dash, one per switch.
            Assert.Equal(9, o.Split('\n').Count(l => l.StartsWith("  -")));
        }

        [Theory]
        [InlineData("-e a.txt")]
        [InlineData("-e -d -c x a.txt")]
        [InlineData("-q a.txt")]
        [InlineData("-d a.txt.ok7 b.ok7")]
        public void ParameterErrorsPrintMessageAndHelpAndExit128(string arguments)
        {
            string o, e;
            // Each bad command line gives 128, the help text on the error stream and nothing on
            // output: encrypting with no -c, both -e and -d, an unknown switch, and -d with two
            // inputs.
            Assert.Equal(128, Run(arguments, out o, out e));
            Assert.Contains("-h [ --help ]", e);
            Assert.Equal("", o);
        }
    }
}
