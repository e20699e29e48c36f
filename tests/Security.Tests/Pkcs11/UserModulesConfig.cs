using System;
using System.IO;

namespace Security.Tests.Pkcs11
{
    /// <summary>
    /// Sets the user's own module configuration aside while a test writes its own, and puts it back
    /// afterwards. (Pointing XDG_CONFIG_HOME elsewhere would not do: Mono fixes the folder of its
    /// certificate store at first use, so other tests would lose their store keys.)
    /// </summary>
    sealed class UserModulesConfig : IDisposable
    {
        readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalnoRia", "TelvaTor", "pkcs11modules.conf");
        readonly byte[] saved;

        public UserModulesConfig()
        {
            if (File.Exists(file))
            {
                saved = File.ReadAllBytes(file);
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            if (saved != null)
                File.WriteAllBytes(file, saved);
            else
                File.Delete(file);
        }
    }
}
