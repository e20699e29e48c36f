// Stand-in for System.Management.ManagementObject on Linux: one BitLocker volume (WMI class
// Win32_EncryptableVolume) with the methods BdeGui calls, in WMI's form: a uint status is returned
// and out values are written into the args array. The volume is the text file
// $SECURITY_STUBS_DIR/bitlocker/<LETTER> (SECURITY_STUBS_DIR defaults to ~/.security-stubs):
//   first line:  locked | unlocked
//   then one line per certificate key protector:  {ID} THUMBPRINT [friendly name]
// "echo unlocked > ~/.security-stubs/bitlocker/E" makes E: a BitLocker drive with no protector.
// A PIN is checked only for its documented form (4 to 20 digits); the card that would verify it
// is not modelled here.
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject
    {
        const uint FVE_E_LOCKED_VOLUME = 0x80310000;
        const uint FVE_E_FAILED_AUTHENTICATION = 0x80310027;
        const uint FVE_E_PROTECTOR_NOT_FOUND = 0x80310033;
        const uint FVE_E_PRIVATEKEY_AUTH_FAILED = 0x80310094;

        private string path;

        internal ManagementObject(string drive)
        {
            string dir = Environment.GetEnvironmentVariable("SECURITY_STUBS_DIR");
            if (String.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".security-stubs");
            }
            path = Path.Combine(Path.Combine(dir, "bitlocker"), drive);
        }

        internal bool exists()
        {
            return File.Exists(path);
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            List<string> lines = new List<string>(File.ReadAllLines(path));
            lines.RemoveAll(line => line.Trim().Length == 0);
            if (lines.Count == 0) lines.Add("unlocked");
            bool locked = lines[0].Trim() == "locked";
            int p;
            switch (methodName)
            {
                case "GetKeyProtectors":
                    // Every protector of this volume is a certificate one (type 7); 0 asks for all.
                    List<string> ids = new List<string>();
                    if ((uint)args[0] == 0 || (uint)args[0] == 7)
                    {
                        for (int i = 1; i < lines.Count; i++) ids.Add(field(lines[i], 0));
                    }
                    args[1] = ids.ToArray();
                    return 0u;
                case "GetKeyProtectorCertificate":
                    p = find(lines, 0, (string)args[0]);
                    if (p < 0) return FVE_E_PROTECTOR_NOT_FOUND;
                    args[2] = field(lines[p], 1);
                    return 0u;
                case "Lock":
                    lines[0] = "locked";
                    break;
                case "UnlockWithCertificateThumbprint":
                    if (find(lines, 1, (string)args[0]) < 0) return FVE_E_FAILED_AUTHENTICATION;
                    if (args[1] == null || !Regex.IsMatch((string)args[1], "^[0-9]{4,20}$")) return FVE_E_PRIVATEKEY_AUTH_FAILED;
                    lines[0] = "unlocked";
                    break;
                case "ProtectKeyWithCertificateThumbprint":
                    if (locked) return FVE_E_LOCKED_VOLUME;
                    args[2] = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
                    lines.Add((args[2] + " " + ((string)args[1]).ToUpperInvariant() + " " + args[0]).TrimEnd());
                    break;
                case "DeleteKeyProtector":
                    if (locked) return FVE_E_LOCKED_VOLUME;
                    p = find(lines, 0, (string)args[0]);
                    if (p < 0) return FVE_E_PROTECTOR_NOT_FOUND;
                    lines.RemoveAt(p);
                    break;
                case "FindValidCertificates":
                    // Valid for BitLocker: the user's certificates whose private key is at hand.
                    List<string> thumbprints = new List<string>();
                    X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadOnly);
                    foreach (X509Certificate2 cert in store.Certificates)
                    {
                        if (cert.HasPrivateKey) thumbprints.Add(cert.Thumbprint);
                    }
                    store.Close();
                    args[0] = thumbprints.ToArray();
                    return 0u;
                default:
                    throw new NotSupportedException(methodName);
            }
            File.WriteAllLines(path, lines.ToArray());
            return 0u;
        }

        private static string field(string line, int index)
        {
            string[] fields = line.Trim().Split(new char[] { ' ' }, 3);
            return fields.Length > index ? fields[index] : "";
        }

        private static int find(List<string> lines, int index, string value)
        {
            for (int i = 1; i < lines.Count; i++)
            {
                if (String.Equals(field(lines[i], index), value, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }
    }
}
