/*
 * Reads a CMS enveloped-data stream through BouncyCastle and exposes its decrypted content.
 * BeginReading parses the recipient infos, GetRecipients lists the key-transport recipients,
 * SelectRecipient unwraps the content key and opens the decrypted content stream, and Read pulls
 * bytes from that stream. The calls must come in that order, and each of them relies on state left
 * by BeginReading. The last selected recipient and its unwrapped session key survive a new
 * BeginReading. When the same stream is parsed again from its start, the content stream is
 * reopened without unwrapping the key again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Crypto.Parameters;
using System.Reflection;
using Org.BouncyCastle.Asn1.Cms;
using System.Security.Cryptography;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using cz.ralnoria.telvator.file.io;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.file.Properties;

namespace cz.ralnoria.telvator.file.crypto
{
    abstract class CmsEnvelope
    {
        /// <summary>
        /// Maps the algorithm enum to its dotted OID string. An enum value without a case throws
        /// ArgumentException.
        /// </summary>
        protected string GetOid(CmsEncryptionAlgorithm alg)
        {
            switch (alg)
            {
                case CmsEncryptionAlgorithm.ALG_RC2: return "1.2.840.113549.3.2"; // rc2CBC
                case CmsEncryptionAlgorithm.ALG_DES: return "1.3.14.3.2.7";       // desCBC
                case CmsEncryptionAlgorithm.ALG_3DES: return "1.2.840.113549.3.7"; // des-EDE3-CBC
                case CmsEncryptionAlgorithm.ALG_AES: return "2.16.840.1.101.3.4.1.42";      // aes256-cbc-pad
                default: throw new ArgumentException();
            }
        }

        /// <summary>
        /// With revert set, a is compared against b read backwards: a={1,2,3} and b={3,2,1} are
        /// equal. Arrays of different length are unequal before any byte is looked at.
        /// </summary>
        internal static bool ArraysAreEqual(byte[] a, byte[] b, bool revert)
        {
            if (a.Length != b.Length) return false;

            for (int i = 0; i < a.Length; i++)
            {
                if (!revert && a[i] != b[i]) return false;
                if (revert && a[i] != b[b.Length - (1 + i)]) return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the two arrays byte for byte in the same order.
        /// </summary>
        internal static bool ArraysAreEqual(byte[] a, byte[] b)
        {
            return ArraysAreEqual(a, b, false);
        }
    }

    /// <summary>
    /// Callers must call BeginReading first, then GetRecipients or SelectRecipient, and only then
    /// Read.
    /// </summary>
    abstract class CmsEnvelopeReader : CmsEnvelope
    {
        public abstract void BeginReading(Stream inputStream);
        public abstract Pkcs7MessageRecipient[] GetRecipients();
        public abstract void SelectRecipient(Pkcs7MessageRecipient recipient);
        public abstract int Read(byte[] buffer, int offset, int count);

        /// <summary>
        /// Factory that callers use instead of naming a concrete reader.
        /// </summary>
        public static CmsEnvelopeReader CreateInstance()
        {
            return new CmsEnvelopeBouncyCastleReaderWinStore();
        }
    }

    abstract class CmsEnvelopeBouncyCastleReader : CmsEnvelopeReader
    {
        private CmsEnvelopedDataParser parser;
        private RecipientInformationStore recipients;
        private CmsTypedStream cmsStream;

        /// <summary>
        /// Cache of the last recipient passed to SelectRecipient and its unwrapped session key. It
        /// is not cleared by BeginReading.
        /// </summary>
        private Pkcs7MessageRecipient selectedRecipient = null;
        private byte[] selectedRecipientSessionKey = null;

        public override void BeginReading(Stream inputStream)
        {
            // Previous parse state is cleared first, so a parser constructor that throws leaves no
            // stale recipients or content stream behind.
            parser = null;
            recipients = null;
            cmsStream = null;
            parser = new CmsEnvelopedDataParser(inputStream);
            recipients = parser.GetRecipientInfos();
            // An envelope with no recipients at all is rejected here with the resource message.
            if (recipients.Count == 0)
                throw new Exception(Resources.exCmsNoRecipients);

            // Re-parsing after a rewind reopens the content stream for the recipient chosen
            // earlier, so Read works again without a new selection.
            if (selectedRecipient != null)
                SelectRecipient(selectedRecipient);
        }

        /// <summary>
        /// Only key-transport recipients are listed. Index counts these alone, so other recipient
        /// kinds leave no gaps in the numbering. Issuer is the DER encoding and the serial is the
        /// unsigned big-endian magnitude, the same forms GetRecipientInfo compares against.
        /// </summary>
        public override Pkcs7MessageRecipient[] GetRecipients()
        {
            List<Pkcs7MessageRecipient> list = new List<Pkcs7MessageRecipient>();
            int index = 0;
            foreach (RecipientInformation recipient in recipients.GetRecipients())
            {
                if (recipient is KeyTransRecipientInformation)
                    list.Add(
                        CreateRecipientInfo(index++, recipient.RecipientID.Issuer.GetEncoded(), recipient.RecipientID.SerialNumber.ToByteArrayUnsigned()));
            }
            return list.ToArray();
        }

        protected abstract Pkcs7MessageRecipient CreateRecipientInfo(int index, byte[] issuer, byte[] serialNumber);

        /// <summary>
        /// Finds the first key-transport recipient whose encoded issuer and serial bytes equal
        /// those stored in the given recipient. It returns null if none matches.
        /// </summary>
        private RecipientInformation GetRecipientInfo(Pkcs7MessageRecipient recipient)
        {
            foreach (RecipientInformation recipientInfo in recipients.GetRecipients())
                if (recipientInfo is KeyTransRecipientInformation &&
                    ArraysAreEqual(recipientInfo.RecipientID.Issuer.GetEncoded(), recipient.Issuer) &&
                    ArraysAreEqual(recipientInfo.RecipientID.SerialNumber.ToByteArrayUnsigned(), recipient.SerialNumber))
                    return recipientInfo;
            return null;
        }

        public override void SelectRecipient(Pkcs7MessageRecipient recipient)
        {
            RecipientInformation recipientInfo = GetRecipientInfo(recipient);
            // A recipient that no longer matches the parsed envelope is rejected with
            // ArgumentException.
            if (recipientInfo == null || !(recipientInfo is KeyTransRecipientInformation))
                throw new System.ArgumentException();

            // The content-opening method and the underlying info field are not reached through
            // public members here. Both are looked up by reflection on the runtime type, and an
            // Exception naming the member is thrown if either is absent.
            MethodInfo getContentFromSessionKey = recipientInfo.GetType().GetMethod("GetContentFromSessionKey",
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (getContentFromSessionKey == null) throw new Exception("GetContentFromSessionKey");

            FieldInfo infoField = recipientInfo.GetType().GetField("info",
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (infoField == null) throw new Exception("KeyTransRecipientInfo::info");

            KeyTransRecipientInfo info = (KeyTransRecipientInfo)infoField.GetValue(recipientInfo);

            byte[] sessionKey;

            // Reference equality: only the very object selected before reuses the cached key. An
            // equal but distinct recipient object causes a new unwrap.
            if (recipient == this.selectedRecipient)
            {
                sessionKey = selectedRecipientSessionKey;
            }
            else
            {
                // The subclass turns the recipient's encrypted key octets into the raw session
                // key. Recipient and key are cached together.
                sessionKey = selectedRecipientSessionKey = UnwrapRecipientKey(recipient, info.EncryptedKey.GetOctets());
                selectedRecipient = recipient;
            }

                // The content key is typed by the envelope's content-encryption algorithm OID, not
                // by the recipient's key-wrapping algorithm.
                KeyParameter contentKey = ParameterUtilities.CreateKeyParameter(parser.EncryptionAlgorithmID.ObjectID, sessionKey);

            // content
            this.cmsStream = (CmsTypedStream)getContentFromSessionKey.Invoke(recipientInfo, new object[] { contentKey });
        }

        protected abstract byte[] UnwrapRecipientKey(Pkcs7MessageRecipient recipient, byte[] encryptedKey);

        /// <summary>
        /// cmsStream is set only by SelectRecipient. Before that it is null and Read fails.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return cmsStream.ContentStream.Read(buffer, offset, count);
        }
    }
}
