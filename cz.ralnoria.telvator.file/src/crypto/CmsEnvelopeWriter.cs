using System.Collections.Generic;
using System.IO;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace cz.ralnoria.telvator.file.crypto
{
    /// <summary>
    /// Writes CMS EnvelopedData with the BouncyCastle stream generator: one key-transport
    /// recipient per certificate, identified by issuer and serial number, as
    /// CmsEnvelopeBouncyCastleReader reads it.
    /// </summary>
    class CmsEnvelopeWriter : CmsEnvelope
    {
        private CmsEnvelopedDataStreamGenerator generator = new CmsEnvelopedDataStreamGenerator();

        /// <param name="certificate">DER encoded certificate</param>
        public void AddRecipient(byte[] certificate)
        {
            generator.AddKeyTransRecipient(new X509CertificateParser().ReadCertificate(certificate));
        }

        /// <summary>
        /// Returns the stream for the content; closing it completes the envelope and leaves the
        /// output open.
        /// </summary>
        public Stream BeginWriting(Stream output, CmsEncryptionAlgorithm algorithm)
        {
            return generator.Open(output, GetOid(algorithm));
        }
    }
}
