using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// An encrypted volume image: a 1024-byte header, the encrypted body and, from version 2, a
    /// trailer with the certificate protectors
    /// </summary>
    /// <remarks>
    /// Every version starts with 16 random bytes in clear, then <see cref="MAGIC"/> and the version
    /// number. The rest of the header and the trailer are masked with a keystream keyed by those
    /// random bytes, so the file alone is enough to read them back.
    /// </remarks>
    public abstract class Image
    {
        #region "Statics"

        /// <summary>
        /// The size of the header; the body starts right after it
        /// </summary>
        internal const int HEADER_SIZE = 1024;
        /// <summary>
        /// Marks a file as a volume image
        /// </summary>
        internal static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("OKdiskIM");
        /// <summary>
        /// The key of the keystream that masks the header and the trailer
        /// </summary>
        private static readonly byte[] MASK_KEY = SHA256.Create().ComputeHash(MAGIC);

        /// <summary>
        /// Loads an image from its header (and trailer)
        /// </summary>
        /// <param name="iis">The image file</param>
        /// <returns>An ImageV2, or an ImageV1 for the legacy versions</returns>
        internal static Image load(ImageInput iis)
        {
            try
            {
                using (BinaryReader br = new BinaryReader(new MemoryStream(decrypt(iis.read(0, HEADER_SIZE)))))
                {
                    byte[] rnd = br.ReadBytes(16);
                    if (!ArrayUtil.CompareEquals(br.ReadBytes(MAGIC.Length), MAGIC))
                    {
                        throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                    }
                    uint version = br.ReadUInt32();
                    if (version == 2)
                    {
                        return new ImageV2(iis, br, rnd, version);
                    }
                    if (version < 2)
                    {
                        return new ImageV1(iis, br, version);
                    }
                    throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                }
            }
            catch (OKdiskException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // lengths read from a corrupt header run past the data or go negative
                if (ex is EndOfStreamException || ex is ArgumentException || ex is OverflowException)
                {
                    throw new OKdiskException(OKdiskException.Type.FILE_FORMAT, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// Creates a new unlocked image of the current version with fresh key data
        /// </summary>
        internal static Image create(long size, Algorithm alg)
        {
            return new ImageV2(size, alg);
        }

        /// <summary>
        /// Masks (or unmasks) a header; its first 16 bytes stay in clear and key the mask
        /// </summary>
        internal static byte[] encrypt(byte[] header)
        {
            return mask(header, 16, header, 0);
        }

        /// <summary>
        /// Unmasks a header masked by <see cref="encrypt(byte[])"/>
        /// </summary>
        internal static byte[] decrypt(byte[] header)
        {
            return mask(header, 16, header, 0);
        }

        /// <summary>
        /// Masks a trailer with the keystream of the header's random bytes, past the part that
        /// the header uses
        /// </summary>
        internal static byte[] encrypt(byte[] data, byte[] rnd)
        {
            return mask(data, 0, rnd, (HEADER_SIZE - 16) / 16);
        }

        /// <summary>
        /// Unmasks a trailer masked by <see cref="encrypt(byte[], byte[])"/>
        /// </summary>
        internal static byte[] decrypt(byte[] data, byte[] rnd)
        {
            return mask(data, 0, rnd, (HEADER_SIZE - 16) / 16);
        }

        private static byte[] mask(byte[] data, int from, byte[] rnd, long firstBlock)
        {
            byte[] ret = (byte[])data.Clone();
            byte[] iv = new byte[16];
            Buffer.BlockCopy(rnd, 0, iv, 0, 16);
            using (SymmetricAlgorithm c = new RijndaelManaged())
            {
                c.Key = MASK_KEY;
                keystream(c, iv, ret, from, ret.Length - from, firstBlock);
            }
            return ret;
        }

        /// <summary>
        /// XORs data with the counter-mode keystream of a cipher: block n of the stream is the
        /// encryption of the IV whose first 8 bytes are XORed with n (little-endian)
        /// </summary>
        /// <param name="c">The cipher with its key set</param>
        /// <param name="iv">The IV, one cipher block</param>
        /// <param name="data">The data, changed in place</param>
        /// <param name="offset">Where the data start in the array</param>
        /// <param name="count">The length of the data</param>
        /// <param name="firstBlock">The number of the keystream block the data start with</param>
        internal static void keystream(SymmetricAlgorithm c, byte[] iv, byte[] data, int offset, int count, long firstBlock)
        {
            int bs = iv.Length;
            int blocks = (count + bs - 1) / bs;
            byte[] ctr = new byte[blocks * bs];
            for (int b = 0; b < blocks; b++)
            {
                Buffer.BlockCopy(iv, 0, ctr, b * bs, bs);
                long n = firstBlock + b;
                for (int k = 0; k < 8; k++)
                {
                    ctr[b * bs + k] ^= (byte)(n >> (8 * k));
                }
            }
            c.Mode = CipherMode.ECB;
            c.Padding = PaddingMode.None;
            byte[] ks;
            using (ICryptoTransform t = c.CreateEncryptor())
            {
                ks = t.TransformFinalBlock(ctr, 0, ctr.Length);
            }
            for (int i = 0; i < count; i++)
            {
                data[offset + i] ^= ks[i];
            }
        }

        /// <summary>
        /// Zeroes a buffer holding key material
        /// </summary>
        internal static void clearArray(byte[] a)
        {
            if (a != null)
            {
                Array.Clear(a, 0, a.Length);
            }
        }

        #endregion

        #region "Fields"

        /// <summary>
        /// The size of the body in bytes
        /// </summary>
        protected long _size;
        /// <summary>
        /// The algorithm of the body
        /// </summary>
        protected Algorithm _algorithm;
        /// <summary>
        /// The key data (key, IV and check value); null while locked
        /// </summary>
        protected byte[] _keyData;

        #endregion
        #region "Properties"

        public long size { get { return _size; } }
        public Algorithm algorithm { get { return _algorithm; } }
        public bool unlocked { get { return _keyData != null; } }
        internal byte[] keyData { get { return _keyData; } }

        public abstract CardRemovalAction cardRemovalAction { get; set; }
        public abstract bool hasPassword { get; }
        public abstract CardKeyProtector[] cardKeyProtectors { get; }
        public abstract bool editable { get; }
        public abstract bool unlockableWithPublicKey { get; }

        #endregion
        #region "Methods"

        public abstract void setPassword(string password);
        public abstract void removePassword();
        public abstract void addCertificate(X509Certificate2 certificate);
        public abstract void removeCertificate(X509Certificate2 certificate);
        public abstract void unlock(string password);
        public abstract void unlock(PrivateKeyObject key, CardKeyProtector protector);

        /// <summary>
        /// Writes the header and the trailer
        /// </summary>
        protected abstract void save(ImageOutput ios);

        /// <summary>
        /// Writes the header and the trailer
        /// </summary>
        internal void write(ImageOutput ios)
        {
            save(ios);
        }

        /// <summary>
        /// Keeps unwrapped key data if their check value is right
        /// </summary>
        /// <exception cref="OKdiskException">INVALID_PASSWORD if the key data are wrong</exception>
        protected void checkKeyData(byte[] keyData)
        {
            if (!Driver.instance.checkKeyData(_algorithm.id, keyData))
            {
                clearArray(keyData);
                throw new OKdiskException(OKdiskException.Type.INVALID_PASSWORD);
            }
            clearKeyData();
            _keyData = keyData;
        }

        /// <summary>
        /// Wipes the key data
        /// </summary>
        internal void clearKeyData()
        {
            clearArray(_keyData);
            _keyData = null;
        }

        #endregion
    }
}
