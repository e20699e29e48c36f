using System;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

using cz.ralnoria.telvator.disk.Properties;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.disk.core
{
    public class Validator
    {
        private X509Certificate2 _certificate;
        private List<string> _errors;
        private List<string> _warnings;

        public string[] errors { get { return _errors.ToArray(); } }
        public string[] warnings { get { return _warnings.ToArray(); } }

        /// <summary>
        /// The unlocking flag is not used by the checks shown; only expiry is checked, and it is a
        /// warning, not an error.
        /// </summary>
        public Validator(X509Certificate2 certificate, bool unlocking)
        {
            _certificate = certificate;
            _errors = new List<string>();
            _warnings = new List<string>();

            // Compared against local time; a certificate expiring exactly now is not yet reported.
            if(certificate.NotAfter.CompareTo(DateTime.Now) < 0) {
                _warnings.Add(Resources.certExpired);
            }
        }

        /// <summary>
        /// Checks whether given certificate can be replaced by this certificate with the same public key
        /// </summary>
        /// <param name="old">The certificate to be replaced</param>
        /// <returns>true if the keys match and this certificate is valid longer</returns>
        public bool canReplace(X509Certificate2 old)
        {
            /* check if old certificate has the same public key */
            if (!ArrayUtil.CompareEquals(old.PublicKey.EncodedKeyValue.RawData, _certificate.PublicKey.EncodedKeyValue.RawData)) {
                return false;
            }

            /* check if old certificate expires earlier */
            if (old.NotAfter.CompareTo(_certificate.NotAfter) < 0) {
                return true;
            }

            return false;
        }
    }
}
