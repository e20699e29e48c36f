/*
 * Wraps one BitLocker volume, found through the WMI Win32_EncryptableVolume class, and exposes its
 * methods as plain calls. Each wrapper method packs its arguments into an object array and invokes
 * the WMI method. After the call it reads output parameters back from fixed positions in that same
 * array. Every returned status goes through checkResult, which turns a non-zero code into
 * Win32Exception. Every output it reads goes through checkType, which throws IncompatibleException
 * if the value is missing or has the wrong type.
 */
using System;
using System.Management;
using System.ComponentModel;

namespace cz.ralnoria.telvator
{
    class BDEWrapper
    {
        /// <summary>
        /// Key protector type filters passed to GetKeyProtectors; BDEManager uses only
        /// KPT_PUBLIC_KEY, the type of certificate-based protectors.
        /// </summary>
        public const uint KPT_ALL = 0;
        public const uint KPT_TPM = 1;
        public const uint KPT_EXTERNAL = 2;
        public const uint KPT_NUMERIC_PASSWORD = 3;
        public const uint KPT_TPM_PIN = 4;
        public const uint KPT_TPM_STARTUP_KEY = 5;
        public const uint KPT_TPM_PIN_STARTUP_KEY = 6;
        public const uint KPT_PUBLIC_KEY = 7;
        public const uint KPT_PASSPHRASE = 8;

        /// <summary>
        /// WMI instance of the volume, set once in the constructor; every wrapper method invokes
        /// against it.
        /// </summary>
        private ManagementObject managementObject;

        /// <summary>
        /// Create a Win32_EncryptableVolume object from a drive name
        /// </summary>
        /// <param name="drive"></param>
        /// <returns>BDEWrapper or null, if the drive is not accessible</returns>
        /// <exception cref="ArgumentException">if the drive argument is malformed</exception>
        public static BDEWrapper forDrive(string drive)
        {
            if (drive == null) throw new ArgumentNullException("drive");
            // Only two-character names such as "D:" pass; "D:\" or "DD:" throw, which is why Main
            // strips a trailing backslash before calling.
            if (drive.Length != 2 || !(Char.IsLetter(drive, 0) && drive[1] == ':')) throw new ArgumentException("Invalid drive parameter");

            // Any failure of the query, for example when the namespace cannot be opened, is
            // swallowed and reported as null, the same as an unsupported drive.
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("ROOT\\CIMV2\\Security\\MicrosoftVolumeEncryption", "SELECT * FROM Win32_EncryptableVolume WHERE DriveLetter='"+drive+"'"))
                using (ManagementObjectCollection volumes = searcher.Get())
                {
                    // Zero matches mean the letter is not an encryptable volume and more than one
                    // would be ambiguous, so both give null.
                    if (volumes.Count != 1) return null;
                    // ManagementObjectCollection has no indexer, so the single element is taken by
                    // returning from the first iteration.
                    foreach (ManagementObject result in volumes)
                    {
                        return new BDEWrapper(result);
                    }
                }
            }
            catch {}
            return null;
        }

        private BDEWrapper(ManagementObject mo)
        {
            this.managementObject = mo;
        }

        /// <summary>
        /// Direct mapping to GetKeyProtectors WMI method
        /// </summary>
        /// <param name="keyProtectorType"></param>
        /// <returns>Array of key protector IDs</returns>
        public string[] getKeyProtectors(uint keyProtectorType)
        {
            // Slot 1 is the output array of protector IDs; InvokeMethod writes output parameters
            // back into this array.
            object[] args = new object[] { keyProtectorType, null };
            checkResult(managementObject.InvokeMethod("GetKeyProtectors", args));
            checkType(args[1], typeof(string[]));
            return (string[])args[1];
        }

        /// <summary>
        /// Direct mapping to GetKeyProtectorCertificte. Implicitly specifies to return thumbprint.
        /// </summary>
        /// <param name="keyProtector"></param>
        /// <returns>Key protector thumbprint (uppercase)</returns>
        public string getKeyProtectorCertificateThumbprint(string keyProtector)
        {
            object[] args = new object[] { keyProtector, null, null, null };
            checkResult(managementObject.InvokeMethod("GetKeyProtectorCertificate", args));
            // Slot 0 is the protector ID, slot 1 receives the public key and slot 3 the
            // certificate type; only slot 2, the thumbprint, is used.
            checkType(args[2], typeof(string));
            return (string)args[2];
        }

        /// <summary>
        /// Direct mapping to Lock WMI method
        /// </summary>
        public void lockDrive()
        {
            // A null argument list calls Lock with no parameters.
            checkResult(managementObject.InvokeMethod("Lock", null));
        }

        /// <summary>
        /// Direct mapping to UnlockWithCertificateThumbprint.
        /// </summary>
        /// <param name="thumbprint"></param>
        public void unlockWithCertificateThumbprint(string thumbprint, string pin)
        {
            object[] args = new object[] { thumbprint, pin };
            checkResult(managementObject.InvokeMethod("UnlockWithCertificateThumbprint", args));
          
        }
        
        /// <summary>
        /// Direct mapping to ProtectKeyWithCertificateThumbprint.
        /// </summary>
        /// <param name="friendlyName"></param>
        /// <param name="certThumbprint"></param>
        public string protectKeyWithCertificateThumbprint(string friendlyName, string certThumbprint)
        {
            object[] args = new object[] { friendlyName, certThumbprint, null};
            checkResult(managementObject.InvokeMethod("ProtectKeyWithCertificateThumbprint", args));
            // Slot 2 receives the ID of the new protector; BDEManager.addCard ignores it.
            checkType(args[2], typeof(string));
            return (string)args[2];
        }
        
        /// <summary>
        /// Direct mapping to DeleteKeyProtector.
        /// </summary>
        /// <param name="keyProtectorName"></param>
        public void deleteKeyProtector(string keyProtectorName)
        {
            object[] args = new object[] { keyProtectorName };
            checkResult(managementObject.InvokeMethod("DeleteKeyProtector", args));
        }
        
        /// <summary>
        /// Direct mapping to FindValidCertificates
        /// </summary>
        public string[] findValidCertificates()
        {
            object[] args = new object[] { null };
            checkResult(managementObject.InvokeMethod("FindValidCertificates", args));
            // Slot 0 receives thumbprints of usable certificates; addCard then drops those already
            // protecting the volume.
            checkType(args[0], typeof(string[]));
            return (string[])args[0];
        }

        private void checkResult(object result)
        {
            // WMI return values arrive boxed; a missing or non-uint value counts as an
            // incompatible interface rather than as a status.
            checkType(result, typeof(uint));
            uint status = (uint)result;
            // The unsigned status is cast to int for Win32Exception, whose message Main shows to
            // the user.
            if (status != 0) { throw new Win32Exception((int)status); }
        }

        private void checkType(object value, Type type)
        {
            // Null counts as incompatible too, so an output that WMI leaves unset raises the same
            // exception as one of the wrong type.
            if (value == null || !type.IsInstanceOfType(value))
            {
                throw new IncompatibleException();
            }
        }
    }
}
