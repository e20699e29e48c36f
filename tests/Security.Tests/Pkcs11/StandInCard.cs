/*
 * Gives each test its own card: a new temporary folder becomes SECURITY_STUBS_DIR, the okcard tool
 * initialises a card there, and the card's module is created by reflection over it. Command runs
 * okcard with quoted arguments and fails the test on a non-zero exit code. New creates internal
 * types of the PKCS#11 assembly by name. Dispose disposes the module, restores the environment
 * variable and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using cz.ralnoria.telvator.pkcs11;
using Xunit;

namespace Security.Tests.Pkcs11
{
    /// <summary>
    /// A fresh stand-in card (stubs/okcard) in a temporary SECURITY_STUBS_DIR, and the OK module
    /// over it.
    /// </summary>
    public sealed class StandInCard : IDisposable
    {
        /// <summary>
        /// The init command sets Pin and Puk on the card; the tests log in with Pin.
        /// </summary>
        public const string Pin = "1234", Puk = "12345678";
        /// <summary>
        /// The "N" format of a new Guid makes a folder name unique to this instance.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "okcard-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initialisers run before the constructor body sets the variable, so this holds the
        /// earlier value; when that is null, Dispose removes the variable.
        /// </summary>
        readonly string oldDir = Environment.GetEnvironmentVariable("SECURITY_STUBS_DIR");
        public readonly Pkcs11Module Module;

        public StandInCard()
        {
            Directory.CreateDirectory(dir);
            // The variable is set before init and before the module is made, so both of them use
            // this folder.
            Environment.SetEnvironmentVariable("SECURITY_STUBS_DIR", dir);
            // "Test card" becomes the token label that the tests check.
            Command("init", "Test card", Pin, Puk, "3B8680016F6B6361726417", "Issuer", "Holder");
            Module = (Pkcs11Module)New("okpkcs11.OKPkcs11");
        }

        /// <summary>Creates one of 002's internal classes, as its driver would.</summary>
        public static object New(string type, params object[] args)
        {
            // With throwOnError true, a wrong type name raises an exception instead of returning
            // null.
            Type t = typeof(Pkcs11Module).Assembly.GetType("cz.ralnoria.telvator.pkcs11." + type, true);
            // NonPublic in the binding flags lets non-public constructors be called; the
            // constructor is chosen to match args.
            return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        public static void Command(params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "okcard"),
                string.Join(" ", args.Select(a => "\"" + a + "\"")));
            // With UseShellExecute false, the okcard file next to the test binaries is started
            // directly.
            psi.UseShellExecute = false;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        public Slot Slot
        {
            // Single throws unless the module lists exactly one slot.
            get { return Module.GetSlotList().Single(); }
        }

        public void Dispose()
        {
            // The module is disposed before the folder it works in is deleted.
            Module.Dispose();
            Environment.SetEnvironmentVariable("SECURITY_STUBS_DIR", oldDir);
            Directory.Delete(dir, true);
        }
    }
}
