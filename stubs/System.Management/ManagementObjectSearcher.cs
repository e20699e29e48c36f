// Stand-in for System.Management.ManagementObjectSearcher (WMI queries) on Linux, where Mono has no
// WMI. It answers only the query BdeGui makes: the BitLocker volume (Win32_EncryptableVolume) of one
// drive letter, which exists when $SECURITY_STUBS_DIR/bitlocker/<LETTER> exists (see ManagementObject.cs).
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private string drive;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            Match m = Regex.Match(queryString, @"FROM\s+Win32_EncryptableVolume\s+WHERE\s+DriveLetter\s*=\s*'([A-Za-z]):'", RegexOptions.IgnoreCase);
            if (!scope.Equals("ROOT\\CIMV2\\Security\\MicrosoftVolumeEncryption", StringComparison.OrdinalIgnoreCase) || !m.Success)
            {
                throw new NotSupportedException("Only BitLocker volumes by drive letter are known: " + queryString);
            }
            drive = m.Groups[1].Value.ToUpperInvariant();
        }

        public ManagementObjectCollection Get()
        {
            ManagementObject volume = new ManagementObject(drive);
            return new ManagementObjectCollection(volume.exists() ? new ManagementObject[] { volume } : new ManagementObject[0]);
        }

        // Nothing is held here; WMI's searcher releases its connection.
        public void Dispose()
        {
        }
    }
}
