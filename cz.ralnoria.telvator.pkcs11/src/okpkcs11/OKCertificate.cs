/*
 * Certificate on a session of the module's own type that also reports CSP details. The container
 * is named by the certificate's id text, and the key spec comes from the matching public key.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace cz.ralnoria.telvator.pkcs11.okpkcs11
{
    internal class OKCertificate : CertificateObject, ICertificateWithCspInfo
    {
        private const string OKCSPName = "RalnoRia Cryptographic Service Provider";

        internal OKCertificate(uint handle, Session session) : base(handle, session)
        {
            if (!(session is OKSession))
                throw new ArgumentException();
        }

        public CertificateCspInfo CspInfo
        {
            get
            {
                CertificateCspInfo ci = new CertificateCspInfo();
                ci.ContainerName = this.Id.ToString();
                ci.CspName = OKCSPName;
                ci.CspType = P11.PROV_RSA_FULL;

                ObjectFinder f = this._Session.CreateFinder();
                f.Class = ObjectClass.PUBLIC_KEY;
                f.Id = this.Id;
                Pkcs11Object[] objs = f.Find();
                // Requires exactly one public key with the same id; finding none, several or
                // another object type gives null. Encrypt or wrap on that key means a key-exchange
                // spec; otherwise the spec is signature.
                if (objs == null || objs.Length != 1)
                    return null;
                if (!(objs[0] is PublicKeyObject))
                    return null;
                if (((PublicKeyObject)objs[0]).HasEncryptAttribute
                    || ((PublicKeyObject)objs[0]).HasWrapAttribute)
                    ci.LegacyKeySpec = CspLegacyKeySpec.AT_KEYEXCHANGE;
                else
                    ci.LegacyKeySpec = CspLegacyKeySpec.AT_SIGNATURE;
                return ci;
            }
        }
    }
}
