using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.file.io;
using cz.ralnoria.telvator.file.Properties;

namespace cz.ralnoria.telvator.file.crypto
{
    /// <summary>
    /// Reader whose recipients' keys are in the current user's My certificate store.
    /// </summary>
    class CmsEnvelopeBouncyCastleReaderWinStore : CmsEnvelopeBouncyCastleReader
    {
        protected override Pkcs7MessageRecipient CreateRecipientInfo(int index, byte[] issuer, byte[] serialNumber)
        {
            return new Pkcs7MessageRecipientWinStore(index, issuer, serialNumber);
        }

        /// <summary>
        /// Decrypts the content-encryption key with the private key of the recipient's
        /// certificate (RSA PKCS#1 v1.5).
        /// </summary>
        protected override byte[] UnwrapRecipientKey(Pkcs7MessageRecipient recipient, byte[] encryptedKey)
        {
            X509Certificate2 certificate = recipient.FindCertificate();
            if (certificate == null)
                throw new Exception(Resources.exCmsNoPrivateKey);
            return certificate.GetRSAPrivateKey().Decrypt(encryptedKey, RSAEncryptionPadding.Pkcs1);
        }
    }

    /// <summary>
    /// Recipient found in the current user's My store by issuer and serial number.
    /// </summary>
    class Pkcs7MessageRecipientWinStore : Pkcs7MessageRecipient
    {
        public Pkcs7MessageRecipientWinStore(int index, byte[] issuer, byte[] serialNumber)
            : base(index, issuer, serialNumber)
        {
        }

        /// <summary>
        /// Returns the certificate with a private key, or null. The store gives the serial number
        /// in little-endian order, the recipient in big-endian order.
        /// </summary>
        public override X509Certificate2 FindCertificate()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (X509Certificate2 certificate in store.Certificates)
                {
                    if (certificate.HasPrivateKey &&
                        CmsEnvelope.ArraysAreEqual(certificate.IssuerName.RawData, Issuer) &&
                        CmsEnvelope.ArraysAreEqual(SerialNumber, RemoveLeadingZeros(certificate.GetSerialNumber()), true))
                        return certificate;
                }
                return null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
