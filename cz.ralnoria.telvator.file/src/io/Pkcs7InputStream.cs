/*
 * Defines the recipient descriptor and a read-only stream of decrypted CMS content.
 * Pkcs7InputStream hands its underlying stream to a CmsEnvelopeReader. GetRecipients parses the
 * envelope, BeginDecryption selects one recipient, and Read then yields the plaintext.
 * ResetFilePointer rewinds the underlying stream and parses it again, and the reader reselects the
 * earlier recipient on its own. The stream itself cannot seek or write.
 */
using cz.ralnoria.telvator.file.crypto;
using cz.ralnoria.telvator.utils;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace cz.ralnoria.telvator.file.io
{
    /// <summary>
    /// Thrown by CancellableIO.CheckCancel when a cancel has been requested.
    /// </summary>
    public class ZipOperationCancelled : Exception
    {
        public ZipOperationCancelled()
            :base()
        {
        }
    }

    /// <summary>
    /// Identifies one key-transport recipient by its position in the reader's list, its issuer DER
    /// bytes and its serial bytes. Subclasses locate the matching certificate.
    /// </summary>
    public abstract class Pkcs7MessageRecipient
    {
        public int Index { get; private set; }
        public byte[] Issuer { get; private set; }
        public byte[] SerialNumber { get; private set; }

        public abstract X509Certificate2 FindCertificate();

        /// <summary>
        /// Strips zero bytes from the end of the array and keeps at least one byte. {01,02,00,00}
        /// becomes {01,02} and {00,00,00} becomes {00}. An empty array, or one not ending in zero,
        /// is returned as the same instance.
        /// </summary>
        protected byte[] RemoveLeadingZeros(byte[] n)
        {
            if (n.Length == 0 || n[n.Length - 1] != 0x00) return n;
            int i = 0;
            while (i < n.Length && n[n.Length - (1 + i)] == 0) i++;
            // For an all-zero array, i reaches n.Length, so one byte is kept instead of producing
            // an empty array.
            if (i == n.Length) i = n.Length - 1;

            byte[] trimmed = new byte[n.Length - i];
            for (int j = 0; j < trimmed.Length; j++) trimmed[j] = n[j];

            return trimmed;
        }

        /// <summary>
        /// Self-check table pairing inputs of RemoveLeadingZeros with expected outputs. It throws
        /// on the first mismatch.
        /// </summary>
        private void Test_RemoveLeadingZeros()
        {
            byte[][] before = new byte[][] {
                new byte[0],
                new byte[]{0x01, 0x02, 0x03, 0x04},
                new byte[]{0x01, 0x02, 0x03, 0x0},
                new byte[]{0x01, 0x02, 0x0, 0x0},
                new byte[]{0x01, 0x0, 0x0, 0x0},
                new byte[]{0x0, 0x0, 0x0, 0x0},
                new byte[]{0x00},
                new byte[]{0x01, 0x00, 0x03, 0x04}};
            byte[][] after = new byte[][] {
                new byte[0],
                new byte[]{0x01, 0x02, 0x03, 0x04},
                new byte[]{0x01, 0x02, 0x03},
                new byte[]{0x01, 0x02},
                new byte[]{0x01},
                new byte[]{0x00},
                new byte[]{0x00},
                new byte[]{0x01, 0x00, 0x03, 0x04}
            };
            for (int i = 0; i < before.Length; i++)
            {
                if (!ArrayUtil.CompareEquals(RemoveLeadingZeros(before[i]), after[i]))
                    throw new Exception();
            }
        }

        protected Pkcs7MessageRecipient(int index, byte[] issuer, byte[] serialNumber)
        {
            this.Index = index;
            this.Issuer = issuer;
            // The serial number is kept as the parser gives it (big-endian, unsigned), so the
            // comparison with the parser's serial bytes matches.
            this.SerialNumber = serialNumber;
        }
    }

    /// <summary>
    /// Readable stream of the decrypted content of a CMS envelope read from the underlying
    /// stream. Disposing it closes the underlying stream.
    /// </summary>
    public class Pkcs7InputStream : Stream
    {
        /// <summary>
        /// Each stream gets its own reader, so recipient selection and the cached session key
        /// belong to this stream.
        /// </summary>
        private CmsEnvelopeReader reader = CmsEnvelopeReader.CreateInstance();

        public Stream UnderlyingStream { get; private set; }

        public Pkcs7InputStream(Stream underlyingStream)
        {
            this.UnderlyingStream = underlyingStream;
        }

        /// <summary>
        /// Parses from the underlying stream's current position, so that stream must be at the
        /// envelope's start.
        /// </summary>
        public Pkcs7MessageRecipient[] GetRecipients()
        {
            reader.BeginReading(UnderlyingStream);
            return reader.GetRecipients();
        }

        public void BeginDecryption(Pkcs7MessageRecipient recipient)
        {
            reader.SelectRecipient(recipient);
        }

        /// <summary>
        /// Starts reading the content again from its beginning, with the recipient selected
        /// before.
        /// </summary>
        public void ResetFilePointer()
        {
            // Requires a seekable underlying stream. The reader's cached recipient makes the
            // content readable again without a new BeginDecryption.
            UnderlyingStream.Seek(0, SeekOrigin.Begin);
            reader.BeginReading(UnderlyingStream);
        }

        /// <summary>
        /// Returns plaintext only after BeginDecryption. Before it, the reader has no content
        /// stream.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return reader.Read(buffer, offset, count);
        }

        public override bool CanRead { get { return true; } }

        public override bool CanSeek { get { return false; } }

        public override bool CanWrite { get { return false; } }

        public override long Length { get { throw new NotSupportedException(); } }

        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The underlying stream is closed only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) UnderlyingStream.Close();
            base.Dispose(disposing);
        }
    }
}
