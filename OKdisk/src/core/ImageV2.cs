/*
 * Reads, edits and rewrites a version 2 disk image whose data key is wrapped by an optional
 * password protector and any number of certificate protectors. The reading constructor parses
 * header fields and the password record from the given reader, then decrypts a region stored after
 * the image body and parses certificate records from it; the other constructor starts a new image
 * with freshly generated key data. setPassword and addCertificate wrap the held key data, so they
 * need it present, while the unlock methods unwrap it through one protector and pass the result to
 * checkKeyData. save rebuilds the header at offset 0 and the certificate region after the body,
 * then truncates the file after that region.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.disk.core
{
    class ImageV2 : Image
    {
        /// <summary>
        /// Record tag written by CardKeyProt.encode and the only tag the reading constructor
        /// accepts; any other tag fails with FILE_FORMAT.
        /// </summary>
        private const short KEY_PROT_TYPE_CERTIFICATE = 2;

        private CardRemovalAction _cardRemovalAction;
        private PwdKeyProt _pwdKeyProt;
        private List<CardKeyProt> _certKeyProts;

        public override CardRemovalAction cardRemovalAction
        {
            get { return _cardRemovalAction; }
            set { _cardRemovalAction = value; }
        }

        public override bool hasPassword
        {
            get { return (_pwdKeyProt != null); }
        }

        public override CardKeyProtector[] cardKeyProtectors
        {
            // ToArray gives a new array that holds the same protector objects, which matters
            // because unlock(key, protector) finds its protector by reference.
            get { return _certKeyProts.ToArray(); }
        }

        public override bool editable
        {
            get { return true; }
        }

        public override bool unlockableWithPublicKey
        {
            get { return false; }
        }

        /// <summary>
        /// The reads follow save's header layout from the image type field on: the first Int32 is
        /// skipped, and the next must be 512, the value save writes as the body offset.
        /// </summary>
        internal ImageV2(ImageInput iis, BinaryReader br, byte[] rnd, uint version)
        {
            _certKeyProts = new List<CardKeyProt>();

            br.ReadInt32();

            int type = br.ReadInt32();
            if (type != 512)
            {
                throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
            }

            _size = br.ReadInt64();
            int numProts = br.ReadInt32();
            // cKeyDataLen is the padded size of the certificate region, and pKeyDataLen is the
            // size of the password record, where 0 means no password.
            int cKeyDataLen = br.ReadInt32();
            int pKeyDataLen = br.ReadInt32();
            _algorithm = Algorithm.get(br.ReadByte());
            // Only 0 and 2 are mapped explicitly; 1 and any unknown byte fall back to ASK instead
            // of failing.
            switch (br.ReadByte())
            {
                case 0: _cardRemovalAction = CardRemovalAction.NOTHING; break;
                case 2: _cardRemovalAction = CardRemovalAction.UNMOUNT; break;
                case 1: default: _cardRemovalAction = CardRemovalAction.ASK; break;
            }
            // Skips the reserved short and int that save writes, so the password record is read
            // from where save put it.
            br.ReadBytes(6);
            if (pKeyDataLen > 0)
            {
                _pwdKeyProt = new PwdKeyProt(br, pKeyDataLen);
            }

            // The certificate region sits right after the body, at HEADER_SIZE + _size, and is
            // decrypted with the rnd the caller supplies; save encrypts it with the random bytes
            // it places at the start of the header.
            using (MemoryStream ms = new MemoryStream(Image.decrypt(iis.read(HEADER_SIZE + _size, cKeyDataLen), rnd)))
            using (BinaryReader cbr = new BinaryReader(ms))
            {
                // Each record has a 6-byte prefix (Int32 length, Int16 tag) followed by len bytes.
                // With cKeyDataLen 1536 and two 700-byte records, remLen goes 1536 → 830 → 124,
                // and those 124 padding bytes are never read.
                int remLen = cKeyDataLen;

                for (int i = 0; i < numProts; i++)
                {
                    if (remLen < 6)
                    {
                        throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                    }
                    int len = cbr.ReadInt32();
                    short kpType = cbr.ReadInt16();
                    remLen -= 6;
                    if (remLen < len)
                    {
                        throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                    }
                    // The next prefix lines up only because CardKeyProt's constructor insists that
                    // len equals 8 + certLen + dataLen and reads exactly that many bytes.
                    if (kpType == KEY_PROT_TYPE_CERTIFICATE)
                    {
                        _certKeyProts.Add(new CardKeyProt(cbr, len)); // cbr contains just aditional data, doesn't contain type and len informations
                    }
                    else
                    {
                        throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                    }
                    remLen -= len;
                }
            }
        }

        /// <summary>
        /// Starts a new image with no password, no certificates and ASK on card removal. The
        /// reading constructor does not set _keyData, but this one does, so protectors can be added
        /// straight away.
        /// </summary>
        internal ImageV2(long size, Algorithm alg)
        {
            _size = size;
            _algorithm = alg;
            _cardRemovalAction = CardRemovalAction.ASK;
            _certKeyProts = new List<CardKeyProt>();

            _keyData = alg.generateKeyData();
        }

        /// <summary>
        /// Throws INTERNAL when no key data is held. A second call replaces the password protector
        /// with one that has a fresh salt and IV.
        /// </summary>
        public override void setPassword(string password)
        {
            if (_keyData == null)
            {
                throw new OKdiskException(OKdiskException.Type.INTERNAL);
            }
            _pwdKeyProt = new PwdKeyProt(password, _keyData);
        }

        /// <summary>
        /// hasPassword then turns false, and save writes an empty password record, so the next read
        /// skips PwdKeyProt.
        /// </summary>
        public override void removePassword()
        {
            _pwdKeyProt = null;
        }

        /// <summary>
        /// No duplicate check is made, so adding the same certificate twice stores two records.
        /// </summary>
        public override void addCertificate(X509Certificate2 certificate)
        {
            if (_keyData == null)
            {
                throw new OKdiskException(OKdiskException.Type.INTERNAL);
            }
            _certKeyProts.Add(new CardKeyProt(certificate, _keyData));
        }

        public override void removeCertificate(X509Certificate2 certificate)
        {
            // Only the first protector whose certificate Equals the argument is removed. The break
            // is needed because a List changed during foreach throws on the next step.
            foreach (CardKeyProt kp in _certKeyProts)
            {
                if (kp.certificate.Equals(certificate))
                {
                    _certKeyProts.Remove(kp);
                    break;
                }
            }
        }

        /// <summary>
        /// Throws INTERNAL when no password protector exists; a wrong password surfaces as
        /// INVALID_PASSWORD from getKeyData.
        /// </summary>
        public override void unlock(string password)
        {
            if (_pwdKeyProt == null)
            {
                throw new OKdiskException(OKdiskException.Type.INTERNAL);
            }
            checkKeyData(_pwdKeyProt.getKeyData(password));
        }

        /// <summary>
        /// The protector is matched by reference, so it must be one of the objects from
        /// cardKeyProtectors; any other object gives INTERNAL.
        /// </summary>
        public override void unlock(PrivateKeyObject key, CardKeyProtector protector)
        {
            foreach (CardKeyProt kp in _certKeyProts)
            {
                if (ReferenceEquals(kp, protector))
                {
                    checkKeyData(kp.getKeyData(key));
                    return;
                }
            }
            throw new OKdiskException(OKdiskException.Type.INTERNAL);
        }

        protected override void save(ImageOutput ios)
        {
            byte[] certProtsBuffer;
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter cbw = new BinaryWriter(ms))
            {
                int certProtsSize = 0;

                foreach (CardKeyProt cp in _certKeyProts)
                {
                    certProtsSize += cp.encode(cbw);
                }

                // Pads the region to a multiple of 512; for example, 1300 bytes of records get 236
                // zero bytes and become 1536.
                if (certProtsSize % 512 != 0)
                {
                    cbw.Write(new byte[512 - (certProtsSize % 512)]);
                }

                certProtsBuffer = ms.ToArray();
            }

            {
                byte[] pwdProtBuffer;
                using (MemoryStream ms = new MemoryStream())
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    if (_pwdKeyProt != null)
                    {
                        _pwdKeyProt.encode(bw);
                    }
                    pwdProtBuffer = ms.ToArray();
                }

                using (MemoryStream ms = new MemoryStream(HEADER_SIZE))
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // New random bytes on every save, so the certificate region's encryption
                        // changes even when its content does not.
                        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                        byte[] rnd = new byte[16];
                        rng.GetBytes(rnd);

                        bw.Write(rnd, 0, 16);
                        bw.Write(Image.MAGIC, 0, 8);
                        bw.Write(0x00000002); // OKDISK version
                        bw.Write(-1); // image type
                        bw.Write(512); // file body offset
                        bw.Write(_size); // file body size
                        bw.Write(_certKeyProts.Count); // number of cert protectors
                        bw.Write(certProtsBuffer.Length); // certificate protectors data length
                        bw.Write(pwdProtBuffer.Length); // password protector data length
                        bw.Write(_algorithm.id); // crypto key algorithm
                        bw.Write((byte)_cardRemovalAction); // action upon card removal
                        bw.Write((short)0); // reserved
                        bw.Write(0); // reserved
                        bw.Write(pwdProtBuffer); // password key prot
                        // Pads to a fixed 960 bytes for the password area, so the header size does
                        // not depend on whether a password is set.
                        bw.Write(new byte[960 - pwdProtBuffer.Length], 0, 960 - pwdProtBuffer.Length); // filler
                        bw.Close();

                        // The header uses the one-argument encrypt, while the certificate region
                        // uses the overload that also takes rnd.
                        byte[] buffer = ms.ToArray();
                        // write header1
                        ios.write(0L, Image.encrypt(buffer));
                        // write header2
                        ios.write(HEADER_SIZE + _size, Image.encrypt(certProtsBuffer, rnd));
                    }
                }
                // Cuts the file right after the new certificate region, so no bytes remain from a
                // longer earlier one.
                ios.truncate(HEADER_SIZE + _size + certProtsBuffer.Length);
            }
        }

        /// <summary>
        /// Wraps the key data with AES-256 in CBC mode with PKCS7 padding, using a key derived by
        /// PBKDF2 (Rfc2898DeriveBytes, HMAC-SHA1 by default) from the password, a random salt and
        /// an iteration count stored in the record.
        /// </summary>
        private class PwdKeyProt
        {
            public const int SALT_LENGTH = 16;
            // The count is stored in each record, so raising it leaves older images readable; the
            // PBKDF2 hash is not stored and stays SHA-1 for the same reason.
            public const int ITERATIONS = 100000;

            private byte[] _iv;
            private byte[] _salt;
            private int _iterations;
            private byte[] _data;

            /// <summary>
            /// Record layout: iterations, dLen, 16-byte IV, 16-byte salt, dLen bytes of ciphertext,
            /// which is 40 + dLen in total; 48 bytes of ciphertext give len 88.
            /// </summary>
            internal PwdKeyProt(BinaryReader br, int len)
            {
                if (len < 8)
                {
                    throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                }
                _iterations = br.ReadInt32();
                int dLen = br.ReadInt32();
                if (len != 40 + dLen)
                {
                    throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                }
                _iv = br.ReadBytes(16);
                _salt = br.ReadBytes(16);
                _data = br.ReadBytes(dLen);
            }

            /// <summary>
            /// Writes the same field order the reading constructor expects, with _iterations taken
            /// from the record rather than from ITERATIONS.
            /// </summary>
            internal void encode(BinaryWriter bw)
            {
                bw.Write(_iterations);
                bw.Write(_data.Length);
                bw.Write(_iv);
                bw.Write(_salt);
                bw.Write(_data);
            }

            internal PwdKeyProt(string password, byte[] keyData)
            {
                // SALT_LENGTH also sizes the IV; 16 bytes matches Rijndael's default 128-bit
                // block.
                _iv = new byte[SALT_LENGTH];
                _salt = new byte[SALT_LENGTH];
                _iterations = ITERATIONS;

                try
                {
                    RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                    rng.GetBytes(_salt);
                    rng.GetBytes(_iv);
                    // getKeyData builds the same derivation from the same password, salt and
                    // count, so both sides get the same 32-byte key.
                    Rfc2898DeriveBytes calc = new Rfc2898DeriveBytes(password, _salt, _iterations);

                    using (SymmetricAlgorithm alg = new RijndaelManaged())
                    {
                        alg.Key = calc.GetBytes(32);
                        alg.IV = _iv;
                        alg.Mode = CipherMode.CBC;
                        alg.Padding = PaddingMode.PKCS7;

                        using (ICryptoTransform enc = alg.CreateEncryptor())
                        {
                            _data = enc.TransformFinalBlock(keyData, 0, keyData.Length);
                        }
                        alg.Clear();
                    }
                }
                catch (CryptographicException ce)
                {
                    throw new OKdiskException(OKdiskException.Type.CRYPTO, ce);
                }
            }

            /// <summary>
            /// A wrong password usually produces bad PKCS7 padding, which raises
            /// CryptographicException; that is reported as INVALID_PASSWORD.
            /// </summary>
            internal byte[] getKeyData(string password)
            {
                try
                {
                    Rfc2898DeriveBytes calc = new Rfc2898DeriveBytes(password, _salt, _iterations);

                    using (SymmetricAlgorithm alg = new RijndaelManaged())
                    {
                        alg.Key = calc.GetBytes(32);
                        alg.IV = _iv;
                        alg.Mode = CipherMode.CBC;
                        alg.Padding = PaddingMode.PKCS7;

                        byte[] ret;
                        using (ICryptoTransform decryptor = alg.CreateDecryptor())
                        {
                            ret = decryptor.TransformFinalBlock(_data, 0, _data.Length);
                        }
                        alg.Clear();
                        return ret;
                    }
                }
                catch (CryptographicException)
                {
                    throw new OKdiskException(OKdiskException.Type.INVALID_PASSWORD);
                }
            }
        }

        /// <summary>
        /// Holds a certificate and the key data encrypted with its RSA public key; unwrapping needs
        /// the matching private key through PKCS#11.
        /// </summary>
        private class CardKeyProt : CardKeyProtector
        {
            private X509Certificate2 _certificate;

            public X509Certificate2 certificate
            {
                get { return _certificate; }
                set
                {
                    // Accepts only a certificate with the same public key as the current one;
                    // anything else throws INTERNAL.
                    if (!matches(value, null))
                    {
                        throw new OKdiskException(OKdiskException.Type.INTERNAL);
                    }
                    _certificate = value;
                }
            }

            private byte[] _data;

            public int dataLength
            {
                get { return _data.Length; }
            }

            internal CardKeyProt(BinaryReader br, int len)
            {
                try
                {
                    if (len < 8)
                    {
                        throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                    }
                    int certLen = br.ReadInt32();
                    int dataLen = br.ReadInt32();
                    if (len != 8 + certLen + dataLen)
                    {
                        throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
                    }
                    // A malformed certificate makes X509Certificate2 throw CryptographicException,
                    // which is turned into CRYPTO.
                    _certificate = new X509Certificate2(br.ReadBytes(certLen));
                    _data = br.ReadBytes(dataLen);
                }
                catch (CryptographicException ce)
                {
                    throw new OKdiskException(OKdiskException.Type.CRYPTO, ce);
                }
            }

            /// <summary>
            /// Returns the total bytes written, including the 6-byte prefix; a 900-byte certificate
            /// and 256 bytes of data give len 1164 and a return value of 1170.
            /// </summary>
            internal int encode(BinaryWriter bw)
            {
                byte[] certRaw = _certificate.GetRawCertData();
                int len = 8 + certRaw.Length + _data.Length;
                bw.Write(len);
                // The constant is a short, so this writes the 2-byte tag that the reader takes
                // with ReadInt16.
                bw.Write(KEY_PROT_TYPE_CERTIFICATE);
                bw.Write(certRaw.Length);
                bw.Write(_data.Length);
                bw.Write(certRaw);
                bw.Write(_data);
                return 6 + len;
            }

            internal CardKeyProt(X509Certificate2 certificate, byte[] keyData)
            {
                try
                {
                    _certificate = certificate;
                    RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)certificate.PublicKey.Key;
                    // false selects PKCS#1 v1.5 padding instead of OAEP, so the private key's
                    // Decrypt must use the same padding.
                    _data = rsa.Encrypt(keyData, false);
                }
                catch (CryptographicException ce)
                {
                    throw new OKdiskException(OKdiskException.Type.CRYPTO, ce);
                }
            }

            public bool matches(X509Certificate2 certificate, CKA_ID id)
            {
                // Matching compares only the encoded public key bytes, so another certificate for
                // the same key also matches.
                return ArrayUtil.CompareEquals(certificate.PublicKey.EncodedKeyValue.RawData, _certificate.PublicKey.EncodedKeyValue.RawData);
            }

            internal byte[] getKeyData(PrivateKeyObject key)
            {
                try
                {
                    // The card-held private key does the RSA decryption, and PKCS#11 failures are
                    // wrapped in OKdiskException.
                    return key.Decrypt(_data);
                }
                catch (Pkcs11Exception pe)
                {
                    throw new OKdiskException(pe);
                }
            }
        }
    }
}
