using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace cz.ralnoria.telvator
{
    /// <summary>
    /// Implements unlock, lock, add and remove on top of BDEWrapper, with UI choices delegated to
    /// the caller.
    /// </summary>
    class BDEManager
    {
        private BDEWrapper bdeWrapper;

        private BDEManager(BDEWrapper bde)
        {
            bdeWrapper = bde;
        }

        /// <summary>
        /// Create an instance of BDEManager interface for a volume identified by its drive letter
        /// </summary>
        /// <param name="drive">Drive letter in D: format</param>
        /// <returns>null if BitLocker does not support the drive</returns>
        /// <exception cref="ArgumentException">if the drive argument is malformed</exception>
        public static BDEManager forDrive(string drive)
        {
            BDEWrapper result = BDEWrapper.forDrive(drive);
            if (result == null) { return null; }
            return new BDEManager(result);
        }

        /// <summary>
        /// Unlocks BitLocker-locked drive using available TelvaTor card
        /// </summary>
        /// <param name="selectCert">
        /// Delegate that selects a valid certificate for unlock if there
        /// are more valid certificates with matching private keys in the system.
        /// selects ignores input parameter and returns null to stop unlocking.
        /// </param>
        /// <param name="noMatch">
        /// Delegate that returns false if no valid certificate with matching private
        /// key is found and unlocking should stop or true if unlocking process should
        /// check for matching cards again.
        /// </param>
        /// <param name="enterPin">
        /// Delegate that asks user for card PIN
        /// </param>
        /// <returns>false if no drive was unlocked because of unavailable cards or user cancelled the operation</returns>
        public bool unlockDrive(SelectCertificate selectCert, NoMatchingCertificate noMatch, EnterPIN enterPin)
        {
            X509Certificate2 cert = null;

            // Loops until a certificate is chosen; only Retry from noMatch repeats, and every
            // other outcome returns or sets cert.
            while (cert == null)
            {
                List<string> validContainers = CngTools.enumTelvaTorKeyContainers();

                // A missing key storage provider ends unlock without asking the user.
                if (validContainers == null)
                {
                    return false;
                }

                HashSet<string> containers = new HashSet<string>();
                foreach (string s in validContainers)
                {
                    containers.Add(s);
                }

                string[] validProtectors = bdeWrapper.getKeyProtectors(BDEWrapper.KPT_PUBLIC_KEY);
                X509Store certStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                certStore.Open(OpenFlags.ReadOnly);
                try
                {
                    X509Certificate2Collection certificates = new X509Certificate2Collection();
                    HashSet<string> thumbprints = new HashSet<string>();
                    foreach (string protector in validProtectors)
                    {
                        // Thumbprints are compared in upper case so the set matches regardless of
                        // the case WMI returns.
                        string thumbprint = bdeWrapper.getKeyProtectorCertificateThumbprint(protector).ToUpper();
                        if (!thumbprints.Contains(thumbprint))
                        {
                            X509Certificate2Collection found = certStore.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                            if (found.Count > 0)
                            {
                                // A thumbprint is recorded only when found in the store, so each
                                // certificate is added once even if several protectors share it.
                                thumbprints.Add(thumbprint);
                                certificates.AddRange(found);
                            }
                        }
                    }

                    X509Certificate2Collection matchingCardCerts = new X509Certificate2Collection();

                    foreach (X509Certificate2 certificate in certificates)
                    {
                        if (certificate.HasPrivateKey)
                        {
                            CertTools.CryptKeyProvInfo keyProvInfo = CertTools.getKeyProvInfo(certificate);
                            // A certificate counts only when its private key container is one the
                            // provider currently lists, tying it to a present card.
                            if (containers.Contains(keyProvInfo.containerName))
                            {
                                matchingCardCerts.Add(certificate);
                            }
                        }
                    }

                    if (matchingCardCerts.Count == 0)
                    {
                        if (noMatch())
                        {
                            // Continue still runs the finally block, so the store is closed before
                            // the next pass reopens it.
                            continue;
                        }
                        return false;
                    }

                    // With a single match the picker is skipped.
                    if (matchingCardCerts.Count == 1)
                    {
                        cert = matchingCardCerts[0];
                    }
                    else
                    {
                        cert = selectCert(matchingCardCerts);
                        if (cert == null) return false;
                    }
                }
                finally
                {
                    certStore.Close();
                }
            }

            // The PIN is asked only after a certificate is settled; a null PIN cancels without
            // calling WMI.
            string pin = enterPin();
            if (pin == null) return false;

            bdeWrapper.unlockWithCertificateThumbprint(cert.Thumbprint, pin);
            return true;
        }

        /// <summary>
        /// Lock the BitLocker volume managed by the object.
        /// </summary>
        public void lockDrive()
        {
            bdeWrapper.lockDrive();
            return;
        }

        /// <summary>
        /// Method to add some of system enrolled TelvaTors cards for BitLocker protection of the volume
        /// </summary> 
        /// <param name="selectCert">
        /// Delegate that allows user to chose which certificate to add for protection of BitLocker volume
        /// </param>
        /// <param name="noMatch">
        /// Delegate that returns false if no valid certificate with matching private
        /// key is found and add operation should stop or true if process should
        /// check for matching cards again.
        /// </param>
        /// <returns>false if no certificate was added because user cancelled the operation</returns>
        public bool addCard(SelectCertificate selectCert, NoMatchingCertificate noMatch)
        {
            // Thumbprints already protecting the volume are collected so they are not offered
            // again.
            string[] keyProtectors = bdeWrapper.getKeyProtectors(BDEWrapper.KPT_PUBLIC_KEY);
            HashSet<string> excludedThumbprints = new HashSet<string>();

            foreach (string keyProt in keyProtectors)
            {
                string thumbprint = bdeWrapper.getKeyProtectorCertificateThumbprint(keyProt);
                excludedThumbprints.Add(thumbprint.ToUpper());
            }

            X509Certificate2 cert = null;

            while (cert == null)
            {
                string[] validCertificates = bdeWrapper.findValidCertificates();
                X509Store certStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                certStore.Open(OpenFlags.ReadOnly);
                try
                {
                    X509Certificate2Collection certificates = new X509Certificate2Collection();
                    foreach (string certThumb in validCertificates)
                    {
                        if (!excludedThumbprints.Contains(certThumb.ToUpper()))
                        {
                            X509Certificate2Collection found = certStore.Certificates.Find(X509FindType.FindByThumbprint, certThumb, false);
                            if (found.Count > 0)
                            {
                                // Adding the thumbprint to the same set also stops duplicates
                                // within FindValidCertificates output.
                                excludedThumbprints.Add(certThumb.ToUpper());
                                certificates.AddRange(found);
                            }
                        }
                    }

                    // Once a pass fails to find new certificates, a Retry pass sees the same
                    // exclusion set, so only newly valid certificates can appear.
                    if (certificates.Count == 0)
                    {
                        if (noMatch())
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    cert = selectCert(certificates);
                    if (cert == null) return false;
                }
                finally
                {
                    certStore.Close();
                }
            }

            // The certificate's friendly name is passed as the protector's friendly name and may
            // be empty.
            bdeWrapper.protectKeyWithCertificateThumbprint(cert.FriendlyName, cert.Thumbprint);
            return true;
        }

        /// <summary>
        /// Method for removal of enrolled TelvaTors cards from the BitLocker protection of the volume
        /// </summary>
        /// <param name="selectCert">
        /// Delegate that allows user to chose which card to remove from BitLocker protection,
        /// if there are multiple enrolled cards.  
        /// </param>
        /// <returns>false if no certificate was removed because user cancelled the operation, true if some was removed</returns>
        public bool removeCard(SelectCertificate selectCert)
        {
            string[] keyProtectors = bdeWrapper.getKeyProtectors(BDEWrapper.KPT_PUBLIC_KEY);
            Dictionary<string, string> thumbsToKeyProtectors = new Dictionary<string, string>();
            X509Store certStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            certStore.Open(OpenFlags.ReadOnly);

            try
            {
                X509Certificate2Collection certificates = new X509Certificate2Collection();
                foreach (string keyProt in keyProtectors)
                {
                    string thumbprint = bdeWrapper.getKeyProtectorCertificateThumbprint(keyProt);
                    // Each thumbprint is looked up once, even if several protectors carry it; only
                    // the first protector found for it is mapped and deleted.
                    if (!thumbsToKeyProtectors.ContainsKey(thumbprint.ToUpper()))
                    {
                        X509Certificate2Collection found = certStore.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                        if (found.Count > 0)
                        {
                            thumbsToKeyProtectors.Add(thumbprint.ToUpper(), keyProt);
                        }
                        // Runs even when nothing is found, which only adds an empty collection.
                        certificates.AddRange(found);
                    }
                }

                X509Certificate2 cert = selectCert(certificates);
                if (cert == null) return false;
                // The selection comes from the collection built above, so its upper-case
                // thumbprint has a mapped protector ID.
                bdeWrapper.deleteKeyProtector(thumbsToKeyProtectors[cert.Thumbprint.ToUpper()]);
                return true;
            }
            finally
            {
                certStore.Close();
            }
        }

        public delegate bool NoMatchingCertificate();
        public delegate X509Certificate2 SelectCertificate(X509Certificate2Collection certificates);
        public delegate string EnterPIN();
    }
}
