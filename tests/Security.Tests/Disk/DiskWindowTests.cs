/*
 * Drives the disk program's dialogs and main window directly and checks the volumes and files they
 * leave behind. Private controls and fields are reached by reflection. Each test gets its own
 * SECURITY_STUBS_DIR folder, set in the constructor and restored in Dispose. Created builds a
 * volume through the create dialog's run method, so the other tests start from a real, unlocked
 * volume. Reloaded reads a volume afresh from its file, which is how the tests tell saved state
 * from state kept only in memory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk;
using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui;
using cz.ralnoria.telvator.disk.gui.dialogs;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.gui;
using Security.Tests.Pkcs11;
using Xunit;

namespace Security.Tests.Disk
{
    /// <summary>
    /// OKdisk's dialogs and window as the program joins them to its core, over the driver
    /// stand-in in a temporary SECURITY_STUBS_DIR.
    /// </summary>
    public class DiskWindowTests : IDisposable
    {
        /// <summary>
        /// Body size of 1 MiB; the image file adds a 1024-byte header, so a created file is
        /// 1,049,600 bytes long.
        /// </summary>
        const long Size = 1 << 20;
        readonly string dir = Path.Combine(Path.GetTempPath(), "okdisk-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can put back whatever value was set before this test.
        /// </summary>
        readonly string oldDir = Environment.GetEnvironmentVariable("SECURITY_STUBS_DIR");

        public DiskWindowTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("SECURITY_STUBS_DIR", dir);
            // Called after the variable is set, so it runs with this test's folder in place.
            Driver.initialize(new Version(1, 0));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SECURITY_STUBS_DIR", oldDir);
            Directory.Delete(dir, true);
        }

        /// <summary>A new volume from the create wizard's last step.</summary>
        Volume Created(char drive, string password, bool fillWithRandom)
        {
            // Algorithm 2, the UNMOUNT card-removal action and an empty certificate collection
            // give a volume protected by its password alone.
            return new CreateProgressDialog(drive, Path.Combine(dir, drive + ".okdisk"), Size, Algorithm.get(2),
                fillWithRandom, password, CardRemovalAction.UNMOUNT, new X509Certificate2Collection()).run(null);
        }

        static Volume Reloaded(Volume v)
        {
            // Built from drive letter and file name only, so everything else must come from reload
            // reading the file.
            Volume r = new Volume(v.drive, v.fileName);
            r.reload();
            return r;
        }

        static T Field<T>(object o, string name)
        {
            // Reads a private instance field by name; a misspelt name makes GetField return null
            // and the call throw.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void CreateProgressMakesAnUnlockedVolumeThatItsPasswordUnlocksAgain()
        {
            Volume v = Created('K', "secret", true);
            Assert.True(v.unlocked);
            Assert.Equal(1024 + Size, new FileInfo(v.fileName).Length);

            Volume r = Reloaded(v);
            Assert.Equal(CardRemovalAction.UNMOUNT, r.cardRemovalAction);
            // No certificate was given, so the reloaded volume has no card protector.
            Assert.False(r.hasCard);
            r.unlock("secret");
            Assert.True(r.unlocked);
        }

        /// <summary>
        /// OK keeps the password unless "change" is ticked (a tick taken back counts as none);
        /// ticked, the new password replaces it.
        /// </summary>
        [Fact]
        public void PropertiesChangeThePasswordOnlyWhenChangeIsTicked()
        {
            Volume v = Created('P', "old", false);
            using (PropertiesDialog d = new PropertiesDialog(null, v))
            {
                d.Show();
                CheckBox change = Field<CheckBox>(Field<object>(d, "password"), "change");
                // Ticking and then unticking must leave the dialog as if change had never been
                // touched.
                change.Checked = true;
                change.Checked = false;
                Field<Button>(d, "okButton").PerformClick();
                Assert.True(v.unlocked);
            }
            // A fresh load proves the old password is still the one saved on disk; unlock throws
            // otherwise.
            Reloaded(v).unlock("old");

            using (PropertiesDialog d = new PropertiesDialog(null, v))
            {
                d.Show();
                object pwd = Field<object>(d, "password");
                Field<CheckBox>(pwd, "change").Checked = true;
                Field<TextBox>(pwd, "password1").Text = "new";
                Field<TextBox>(pwd, "password2").Text = "new";
                Field<Button>(d, "okButton").PerformClick();
            }
            // After a password change the volume in memory ends up locked, so the new password is
            // checked against the reloaded file.
            Assert.False(v.unlocked);
            Volume r = Reloaded(v);
            Assert.Equal(OKdiskException.Type.INVALID_PASSWORD, Assert.Throws<OKdiskException>(() => r.unlock("old")).type);
            r.unlock("new");
        }

        [Fact]
        public void ConvertProgressEndsWithOkAndTheNewVolumeHoldsTheOldData()
        {
            // Two volumes on different letters; O is filled with random data at creation and N is
            // not, so equal images afterwards can only come from the copy.
            Volume old = Created('O', "old", true), converted = Created('N', "new", false);
            using (ConvertProgressDialog d = new ConvertProgressDialog(old, converted))
                Assert.Equal(DialogResult.OK, d.ShowDialog());
            // The dialog leaves both volumes locked; they are unlocked again below to mount and
            // compare them.
            Assert.False(old.unlocked || converted.unlocked);

            old.unlock("old");
            old.mount(true);
            converted = Reloaded(converted);
            converted.unlock("new");
            converted.mount(true);
            try
            {
                // Each mounted drive's decrypted content appears as okdisk/<letter>.img in the
                // test folder.
                Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "okdisk", "O.img")), File.ReadAllBytes(Path.Combine(dir, "okdisk", "N.img")));
            }
            finally
            {
                // Unmounted in finally, so a failed comparison still releases both drives.
                old.unmount(true);
                converted.unmount(true);
            }
        }

        /// <summary>What runs after the window closes takes the tray icon away with the module.</summary>
        [Fact]
        public void AfterExitTheTrayIconIsGone()
        {
            using (MainWindow w = new MainWindow())
            {
                // A module is set before OnAfterRun, whose cleanup works on it together with the
                // tray icon.
                OKdisk.PkcsModule = (Pkcs11Module)StandInCard.New("okpkcs11.OKPkcs11");
                bool gone = false;
                // The icon's Disposed event is the only sign the test watches for.
                Field<NotifyIcon>(w, "notifyIcon").Disposed += delegate { gone = true; };
                w.OnAfterRun();
                Assert.True(gone);
            }
        }

        [Fact]
        public void ASecondStartShowsTheHiddenWindow()
        {
            using (MainWindow w = new MainWindow())
            {
                // Fills the private _volMan field, which this test would otherwise leave unset
                // before Show.
                typeof(MainWindow).GetField("_volMan", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(w, new VolumeManager(null));
                w.Show();
                w.Hide();
                // Signals the running instance; the window reappears asynchronously, so events are
                // pumped for up to 10 seconds until it is visible.
                MainWindow.openPreviousInstance();
                for (DateTime end = DateTime.Now.AddSeconds(10); !w.Visible && DateTime.Now < end; )
                    Application.DoEvents();
                Assert.True(w.Visible);
            }

            // While another process holds OKdisk's instance lock, a start is refused.
            int refused = 0;
            // The lock path the single-instance check is expected to use: temp folder, user name
            // and the window type's full name.
            string lockFile = Path.Combine(Path.GetTempPath(), "telvator-" + Environment.UserName + "-" + typeof(MainWindow).FullName + ".lock");
            // flock -n takes the lock at once or fails; echo tells the test the lock is held, and
            // cat keeps it held until its input is closed.
            ProcessStartInfo start = new ProcessStartInfo("flock", "-n \"" + lockFile + "\" -c \"echo held; cat\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = start.RedirectStandardInput = true;
            using (Process holder = Process.Start(start))
            {
                try
                {
                    // Waiting for the word held ensures the lock is taken before the start is
                    // tried.
                    Assert.Equal("held", holder.StandardOutput.ReadLine());
                    // The callback runs when the start is refused, and it must run exactly once.
                    TelvaTorApplication.RunSingleInstanceApplication(typeof(MainWindow), () => refused++);
                    Assert.Equal(1, refused);
                }
                finally
                {
                    // Closing cat's input ends the child and releases the lock before the file is
                    // deleted.
                    holder.StandardInput.Close();
                    holder.WaitForExit();
                }
            }
            File.Delete(lockFile);
        }
    }
}
