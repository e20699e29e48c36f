/*
 * Drives FileWizard through its encrypt, decrypt and shred flows by setting controls and clicking
 * buttons as a user would, then checks the files left behind and the page shown. A timer answers
 * every other open form with Yes, so the confirmations the operations raise do not block. Until
 * pumps the message loop while an operation runs. The constructor builds a temporary tree with a
 * large binary file and two files named b.txt with different text in different folders, which
 * shows whether folder structure survives the round trip. The last test compiles a small program
 * so that the switches can be read from a real command line.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using cz.ralnoria.telvator.file;
using cz.ralnoria.telvator.utils.gui;
using Microsoft.CSharp;
using Security.Tests.Files;
using Xunit;

namespace Security.Tests.FileGui
{
    /// <summary>
    /// The file wizard (007) driven through its pages and buttons, as a user clicks them, with the
    /// recipient's key in Mono's store.
    /// </summary>
    public class FileWizardTests : IClassFixture<StoreCertificate>, IDisposable
    {
        /// <summary>
        /// Comes from the class fixture, so all tests in the class share one certificate.
        /// </summary>
        StoreCertificate key;
        string dir = Path.Combine(Path.GetTempPath(), "i9wizard-" + Guid.NewGuid().ToString("N"));
        FileWizard wizard = new FileWizard();
        /// <summary>
        /// A WinForms timer, so its ticks run on the UI thread, and only while the message loop is
        /// being pumped, as Until does.
        /// </summary>
        System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };

        public FileWizardTests(StoreCertificate key)
        {
            this.key = key;
            // Message boxes and dialogs on top of the wizard get Yes, so none waits for a user.
            answer.Tick += delegate
            {
                // ToArray copies the list first, because setting DialogResult can close a form and
                // change OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != wizard).ToArray())
                    box.DialogResult = DialogResult.Yes;
            };
            answer.Start();
            // Creating sub also creates folder. out is where the decrypt flow extracts.
            Directory.CreateDirectory(Path.Combine(dir, "folder", "sub"));
            Directory.CreateDirectory(Path.Combine(dir, "out"));
            // 13 is odd, so i * 13 cut to a byte passes through all 256 byte values in every run
            // of 256 bytes.
            File.WriteAllBytes(Path.Combine(dir, "a.bin"), Enumerable.Range(0, 200000).Select(i => (byte)(i * 13)).ToArray());
            File.WriteAllText(Path.Combine(dir, "folder", "sub", "b.txt"), "second");
            // The two b.txt files hold different text, so the later asserts pass only if each file
            // lands back in its own folder.
            File.WriteAllText(Path.Combine(dir, "folder", "b.txt"), "first");
        }

        public void Dispose()
        {
            answer.Dispose();
            wizard.Dispose();
            Directory.Delete(dir, true);
        }

        string In(string name)
        {
            return Path.Combine(dir, name);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants and takes the first match. An index exception is thrown if
            // no control has the name.
            return (T)parent.Controls.Find(name, true)[0];
        }

        void Press(string button)
        {
            Find<Button>(wizard, button).PerformClick();
        }

        /// <summary>
        /// Runs the message loop (timers, the operation's progress and end) until done.
        /// </summary>
        static void Until(Func<bool> done)
        {
            // One minute in total. The assert fails the test instead of letting it loop forever.
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                // DoEvents lets timers, progress updates and completion handlers run while the
                // test thread waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void EncryptedFilesComeBackThroughTheDecryptPagesWithTheStoreKey()
        {
            // As "-e a.bin folder" starts it.
            wizard.Intro.SkipToEncrypt();
            wizard.EncryptAddFiles.SetFilesFromCmdLine(new[] { In("a.bin"), In("folder") });
            wizard.Show();
            // Three entries are a.bin plus the folder's two files, which the add page lists one by
            // one.
            Until(() => Find<ListBox>(wizard.EncryptAddFiles, "lstFiles").Items.Count == 3);
            Press("bNext");

            CertListView available = Find<CertListView>(wizard.EncryptSelectCerts, "lvAvailable");
            // The store may hold other certificates, so the fixture's certificate is found by
            // thumbprint.
            int mine = available.GetCertificates().Cast<X509Certificate2>().ToList().FindIndex(c => c.Thumbprint == key.Certificate.Thumbprint);
            available.Items[mine].Selected = true;
            // Invokes the handler that a double click on the fixture's certificate would run.
            available.DoubleClickCustomHandler(available, key.Certificate);
            Press("bNext");

            Assert.Same(wizard.EncryptSelectOutputFile, wizard.getActivePage());
            Find<ComboBox>(wizard.EncryptSelectOutputFile, "cmbAlg").SelectedIndex = 1;
            Find<FileTextBox>(wizard.EncryptSelectOutputFile, "outFileName").Text = In("all.zip.ok7");
            Press("bNext");
            // The Finish button appears when the operation has ended. The banner subtitle then
            // tells whether encryption completed.
            Until(() => Find<Button>(wizard, "bFinish").Visible);
            Assert.Equal(cz.ralnoria.telvator.file.Properties.Resources.msgEncryptionCompleted, Find<WizardBanner>(wizard.EncryptFinal, "wizardBanner1").Subtitle);

            // Home, then Decrypt as "-d all.zip.ok7" would, extracting into another folder; the
            // add page listed the folder's files one by one, and each comes back in its folder.
            wizard.Intro.SkipToDecrypt();
            wizard.DecryptInputFile.SetFileFromCmdLine(In("all.zip.ok7"));
            // Because SkipToDecrypt was called on the intro first, Home leads straight to the
            // decrypt input page, as the next assert checks.
            Press("bHome");
            Assert.Same(wizard.DecryptInputFile, wizard.getActivePage());
            Press("bNext");
            Find<Control>(wizard.DecryptOutputDir, "outputFolderTextBox").Text = In("out");
            Press("bNext");
            Until(() => Find<Button>(wizard, "bFinish").Visible);

            Assert.Equal(File.ReadAllBytes(In("a.bin")), File.ReadAllBytes(In("out/a.bin")));
            Assert.Equal("first", File.ReadAllText(In("out/folder/b.txt")));
            Assert.Equal("second", File.ReadAllText(In("out/folder/sub/b.txt")));
            Press("bFinish");
            // Finish hides the wizard.
            Assert.False(wizard.Visible);
        }

        [Fact]
        public void ShredRemovesFilesAndFoldersAndListsWhatCouldNotBeRemoved()
        {
            // As "-s a.bin folder gone.txt" starts it.
            wizard.Intro.SkipToShred();
            wizard.ShredAddFiles.SetFilesFromCmdLine(new[] { In("a.bin"), In("folder"), In("gone.txt") });
            wizard.Show();
            Until(() => Find<ListBox>(wizard.ShredAddFiles, "lstFiles").Items.Count == 3);
            Press("bNext");
            Find<ComboBox>(wizard.ShredOpts, "cmbMethod").SelectedIndex = 1;
            // "Really delete?" is answered Yes.
            Press("bNext");
            // The shred flow is judged by reaching its summary page, not by the Finish button.
            Until(() => wizard.getActivePage() == wizard.ShredFinalSummary);

            Assert.False(File.Exists(In("a.bin")));
            Assert.False(Directory.Exists(In("folder")));
            Assert.Equal(new[] { In("gone.txt") }, Find<ListBox>(wizard.ShredFinalSummary, "lstFailed").Items.Cast<object>().Select(p => p.ToString()));
            Press("bFinish");
            Assert.False(wizard.Visible);
        }

        /// <summary>
        /// The switches as the program reads them from its own command line, through a small
        /// program that hands FileGuiCmdArgs.Read what it was started with.
        /// </summary>
        [Fact]
        public void CommandLineSwitchesChooseTheFlowAndItsFiles()
        {
            // The generated program loads FileGui.exe by this path, which is embedded in its
            // source as a verbatim string.
            string fileGui = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileGui.exe");
            CompilerParameters options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = In("read.exe") };
            // FileGuiCmdArgs.Read takes no arguments, so it reads the command line of the process
            // it runs in, hence a separate process. The program prints Type, the source files
            // joined by commas (or - when null), and EncryptedFile, all separated by colons.
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class R { static void Main() {" +
                " System.Type t = System.Reflection.Assembly.LoadFrom(@\"" + fileGui + "\").GetType(\"cz.ralnoria.telvator.file.FileGuiCmdArgs\");" +
                " object a = t.GetMethod(\"Read\").Invoke(null, null);" +
                " string[] files = (string[])t.GetField(\"SourceFiles\").GetValue(a);" +
                " System.Console.Write(t.GetField(\"Type\").GetValue(a) + \":\" + (files == null ? \"-\" : string.Join(\",\", files)) + \":\" + t.GetField(\"EncryptedFile\").GetValue(a)); } }");
            Assert.Empty(compiled.Errors);
            Func<string, string> read = arguments =>
            {
                // The program runs under mono with the arguments appended as written, so the
                // quoting in each test string reaches it as a real command line.
                ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + In("read.exe") + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process p = Process.Start(info))
                {
                    string result = p.StandardOutput.ReadToEnd();
                    // All output is read before waiting, so the child cannot stall on a full pipe.
                    p.WaitForExit();
                    return result;
                }
            };

            Assert.Equal("NONE:-:", read(""));
            // -E takes every following argument as a file, and the quoted "b c" stays one file
            // containing a space.
            Assert.Equal("FOR_ENCRYPT:a,b c:", read("-E a \"b c\""));
            Assert.Equal("FOR_DECRYPT:-:x.ok7", read("-d x.ok7"));
            // -d with two files is not accepted and gives NONE. -s alone gives an empty list
            // rather than null, hence the empty middle field.
            Assert.Equal("NONE:-:", read("-d x.ok7 y.ok7"));
            Assert.Equal("FOR_SHRED::", read("-s"));
            // No shared memory on Mono: the switch falls back to the intro page.
            Assert.Equal("NONE:-:", read("-sshm 0x10"));
            // An unknown switch also falls back to NONE.
            Assert.Equal("NONE:-:", read("-x a"));
        }
    }
}
