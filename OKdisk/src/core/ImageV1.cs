/*
 * Opens a read-only disk image whose data key is wrapped under a password, a token key pair, or
 * both, and rebuilds that key for unlocking. The constructor parses the algorithm id, flags and
 * length fields, then pulls the protector blobs from the tail of a fixed 972-byte region. The
 * protector objects keep those blobs and turn a password or token private key into key data when
 * one of the unlock overloads calls them. Every mutating member and save throw INTERNAL, so such
 * an image can be opened but never edited or written.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.disk.core
{
	internal class ImageV1 : Image
	{
		/// <summary>
		/// Only these two values are accepted in the header's first byte; any other id is a
		/// FILE_FORMAT error.
		/// </summary>
		private const byte AID_3DES = 0x01;
		private const byte AID_AES  = 0x02;

		private CardRemovalAction _cardRemovalAction;
		private PwdKeyProt _pwdKeyProt;
		private CardKeyProt _cardKeyProt;

		public override CardRemovalAction cardRemovalAction
		{
			get { return _cardRemovalAction; }
			// Changing the action would require saving, and save throws, so any assignment throws
			// INTERNAL.
			set { throw new OKdiskException(OKdiskException.Type.INTERNAL); }
		}
		public override bool hasPassword { get { return _pwdKeyProt != null; } }
		public override CardKeyProtector[] cardKeyProtectors
		{
			// Holds at most one protector, and builds a fresh array on every get; it is empty when
			// the header's card flag was zero.
			get { return (_cardKeyProt != null) ? new CardKeyProtector[] { _cardKeyProt } : new CardKeyProtector[0]; }
		}
		/// <summary>
		/// Matches the editing methods and save below, which all throw.
		/// </summary>
		public override bool editable { get { return false; } }
		public override bool unlockableWithPublicKey { get { return true; } }

		/// <summary>
		/// Expects br to be positioned at the algorithm id byte; version is not read here.
		/// </summary>
		internal ImageV1(ImageInput iis, BinaryReader br, uint version)
		{
			// The payload size is the input size minus the header.
			_size = iis.size - HEADER_SIZE;
			byte aid = br.ReadByte();
			if (aid != ImageV1.AID_3DES && aid != ImageV1.AID_AES) throw new OKdiskException(OKdiskException.Type.FILE_FORMAT);
			_algorithm = Algorithm.get(aid);
			bool pwd = br.ReadByte() != 0;
			bool card = br.ReadByte() != 0;
			// Byte 1 and any unknown value fall back to ASK.
			switch (br.ReadByte())
			{
				case  0: _cardRemovalAction = CardRemovalAction.NOTHING; break;
				case  2: _cardRemovalAction = CardRemovalAction.UNMOUNT; break;
				case  1:
				default: _cardRemovalAction = CardRemovalAction.ASK; break;
			}

			// nacteme si pocty bajtu pro dato
			int pwdDataLength = br.ReadInt32();
			int cardDataLength = br.ReadInt32();
			int cardKeyIdLength = br.ReadInt32();
			// This fourth length is read only to advance the reader.
			br.ReadInt32();

			int ivLength = br.ReadInt32();

			// The stored IV and password-data lengths are replaced by fixed values per algorithm:
			// AES uses a 16-byte IV and KCV with 32 wrapped key bytes, and 3DES uses 8 and 24.
			if (aid == ImageV1.AID_AES)
			{
				ivLength = 16;
				pwdDataLength = 32;
			}
			else
			{
				ivLength = 8;
				pwdDataLength = 24;
			}

			// The skip below right-aligns the protector fields in 972 bytes; for example, AES with
			// a password, a 128-byte card blob and a 20-byte key id skips 972-32-32-128-20 = 760
			// bytes, then reads 16+16+32+20+128 = 212.
			if (!pwd) pwdDataLength = 0;

			// vypustime zbytek
			br.ReadBytes(972 - 2 * ivLength - pwdDataLength - cardDataLength - cardKeyIdLength);

			// nacteme pwd parametry
			byte[] pwdIv = br.ReadBytes(ivLength);
			// IV and KCV are read even without a password, because the card protector below takes
			// them as well.
			byte[] pwdKcv = br.ReadBytes(ivLength);
			if (pwd)
			{
				byte[] pwdData = br.ReadBytes(pwdDataLength);
				if (aid == ImageV1.AID_AES) _pwdKeyProt = new PwdKeyProtAes(pwdData, pwdIv, pwdKcv);
				else _pwdKeyProt = new PwdKeyProt3Des(pwdData, pwdIv, pwdKcv);
			}
			// nacteme card
			if (card)
			{
				// The key id precedes the encrypted blob.
				byte[] cardKeyId = br.ReadBytes(cardKeyIdLength);
				byte[] cardData = br.ReadBytes(cardDataLength);
				_cardKeyProt = new CardKeyProt(cardData, cardKeyId, pwdIv, pwdKcv);
			}
		}

		public override void setPassword(string password) { throw new OKdiskException(OKdiskException.Type.INTERNAL); }
		public override void removePassword() { throw new OKdiskException(OKdiskException.Type.INTERNAL); }
		public override void addCertificate(X509Certificate2 certificate) { throw new OKdiskException(OKdiskException.Type.INTERNAL); }
		public override void removeCertificate(X509Certificate2 certificate) { throw new OKdiskException(OKdiskException.Type.INTERNAL); }

		protected override void save(ImageOutput ios)
		{
			throw new OKdiskException(OKdiskException.Type.INTERNAL);
		}

		/// <summary>
		/// Throws INTERNAL when the header had no password flag; the derived key data is passed to
		/// checkKeyData.
		/// </summary>
		public override void  unlock(string password)
		{
			if (_pwdKeyProt == null) throw new OKdiskException(OKdiskException.Type.INTERNAL);
			// klic obalu se pocita i z hesla od druheho bajtu, prazdne heslo tedy neodemyka
			if (password.Length == 0) throw new OKdiskException(OKdiskException.Type.INVALID_PASSWORD);
			checkKeyData(_pwdKeyProt.getKeyData(password));
		}

		public override void unlock(PrivateKeyObject key, CardKeyProtector protector)
		{
			// This is a reference comparison, so protector must be the very instance returned by
			// cardKeyProtectors.
			if (_cardKeyProt != protector) throw new OKdiskException(OKdiskException.Type.INTERNAL);
			checkKeyData(_cardKeyProt.getKeyData(key));
		}

		/// <summary>
		/// Sets bit 7 of each byte so that the byte ends with an even count of set bits; 0x01
		/// becomes 0x81, while 0x03 stays 0x03.
		/// </summary>
		private static void fixParity(byte[] key)
		{
			for (int i = 0; i < key.Length; i++)
			{
				bool odd = false;
				for (int j = 0; j < 7; j++)
				{
					if ((key[i] & (1 << j)) != 0) odd = !odd;
				}
				if (odd)
					key[i] |= 0x80;
				else
					key[i] &= 0x7F;
			}
		}

		/// <summary>
		/// Holds the wrapped key, IV and KCV from the header; each subclass derives a wrapping key
		/// from the password and decrypts the wrapped key with it.
		/// </summary>
		private abstract class PwdKeyProt
		{
			protected byte[] _data;
			protected byte[] _iv;
			protected byte[] _kcv;

			protected PwdKeyProt(byte[] data, byte[] iv, byte[] kcv) { _data = data; _iv = iv; _kcv = kcv; }

			internal abstract byte[] getKeyData(string password);
		}

		private class PwdKeyProt3Des : PwdKeyProt
		{
			internal PwdKeyProt3Des(byte[] data, byte[] iv, byte[] kcv) : base(data, iv, kcv) { }

			internal override byte[] getKeyData(string password)
			{
				byte[] wKey = new byte[24];
				byte[] keyData;
				using (SHA1 h = SHA1.Create())
				{
					// Encoding.Default follows the system code page, so non-ASCII passwords can
					// yield different bytes, and thus a different key, on another system.
					byte[] pwdBytes = System.Text.Encoding.Default.GetBytes(password);
					byte[] h1 = h.ComputeHash(pwdBytes, 0, pwdBytes.Length);
					byte[] h2 = h.ComputeHash(pwdBytes, 1, pwdBytes.Length - 1);
					System.Buffer.BlockCopy(h1, 0, wKey, 0, 20);
					// This copy overwrites bytes 12-19, so the key is the first 12 bytes of
					// SHA-1(password) followed by the first 12 bytes of SHA-1(password minus its
					// first byte).
					System.Buffer.BlockCopy(h2, 0, wKey, 12, 12);
					clearArray(pwdBytes);
					clearArray(h1);
					clearArray(h2);
				}
				// Parity is set in bit 7 before the bytes are used as the 3DES key.
				fixParity(wKey);
				try
				{
					using (TripleDESCryptoServiceProvider cryptoProvider = new TripleDESCryptoServiceProvider())
					{
						cryptoProvider.Key = wKey;
						cryptoProvider.IV = _iv;
						cryptoProvider.Mode = CipherMode.CBC;
						// bez paddingu, mame nasobky
						cryptoProvider.Padding = PaddingMode.None;
						using (ICryptoTransform decryptor = cryptoProvider.CreateDecryptor())
						{
							keyData = decryptor.TransformFinalBlock(_data, 0, _data.Length);
						}
						cryptoProvider.Clear();
						clearArray(wKey);
					}
					// The unwrapped key gets the same parity fixing.
					fixParity(keyData);
				}
				catch (CryptographicException e) { throw new OKdiskException(OKdiskException.Type.CRYPTO, e); }

				// spojime klic
				byte[] data = new byte[35];
				// The result is 35 bytes: the 24-byte key, the 8-byte IV, then only the first 3
				// KCV bytes.
				System.Buffer.BlockCopy(keyData, 0, data, 0, 24);
				System.Buffer.BlockCopy(_iv, 0, data, 24, 8);
				System.Buffer.BlockCopy(_kcv, 0, data, 32, 3);
				clearArray(keyData);
				return data;
			}
		}

		private class PwdKeyProtAes : PwdKeyProt
		{
			public PwdKeyProtAes(byte[] data, byte[] iv, byte[] kcv) : base(data, iv, kcv) { }

			internal override byte[] getKeyData(string password)
			{
				byte[] wKey = new byte[32];
				byte[] keyData;
				using (SHA1 h = SHA1.Create())
				{
					byte[] pwdBytes = System.Text.Encoding.Default.GetBytes(password);
					byte[] h1 = h.ComputeHash(pwdBytes, 0, pwdBytes.Length);
					byte[] h2 = h.ComputeHash(pwdBytes, 1, pwdBytes.Length - 1);
					System.Buffer.BlockCopy(h1, 0, wKey, 0, 20);
					// Here all 20 bytes of the second hash land at 12..31, giving 12 bytes of the
					// first hash plus 20 of the second as the AES-256 key; no parity fixing is
					// applied.
					System.Buffer.BlockCopy(h2, 0, wKey, 12, 20);
					clearArray(pwdBytes);
					clearArray(h1);
					clearArray(h2);
				}
				try
				{
					using (RijndaelManaged ciph = new RijndaelManaged())
					{
						ciph.Key = wKey;
						ciph.IV = _iv;
						ciph.Mode = CipherMode.CBC;
						// bez paddingu, mame nasobky
						ciph.Padding = PaddingMode.None;
						using (ICryptoTransform decryptor = ciph.CreateDecryptor())
						{
							keyData = decryptor.TransformFinalBlock(_data, 0, _data.Length);
						}
						ciph.Clear();
						clearArray(wKey);
					}
				}
				catch (CryptographicException e) { throw new OKdiskException(OKdiskException.Type.CRYPTO, e); }
			
				// spojime klic
				byte[] data = new byte[51];
				// The result is 51 bytes: the 32-byte key, the 16-byte IV and the first 3 KCV
				// bytes.
				System.Buffer.BlockCopy(keyData, 0, data, 0, 32);
				System.Buffer.BlockCopy(_iv, 0, data, 32, 16);
				System.Buffer.BlockCopy(_kcv, 0, data, 48, 3);
  				clearArray(keyData);
				return data;
			}
		}

		/// <summary>
		/// Holds the data key encrypted to a token key pair, located by key id; it reuses the IV
		/// and KCV read for the password protector.
		/// </summary>
		private class CardKeyProt : CardKeyProtector
		{
			private byte[] _data;
			private byte[] _keyId;
			private byte[] _iv;
			private byte[] _kcv;

			public int dataLength { get { return _data.Length; } }
			public X509Certificate2 certificate { get { return null; } set { throw new OKdiskException(OKdiskException.Type.INTERNAL); } }

			internal CardKeyProt(byte[] data, byte[] keyId, byte[] iv, byte[] kcv) { _data = data; _keyId = keyId; _iv = iv; _kcv = kcv; }

			/// <summary>
			/// Ignores the certificate and compares only the token key's CKA_ID with the stored id.
			/// </summary>
			public bool matches(X509Certificate2 certificate, CKA_ID id) { return id.BytesAreEqualTo(_keyId); }

			internal byte[] getKeyData(PrivateKeyObject key)
			{
				byte[] sKey;
				try
				{
					// The token's private key decrypts the blob; PKCS#11 failures are rethrown as
					// OKdiskException.
					sKey = key.Decrypt(_data);
				}
				catch (Pkcs11Exception e) { throw new OKdiskException(e); }
				// A 24-byte result is treated as a 3DES key and parity-fixed; other lengths pass
				// through unchanged.
				if (sKey.Length == 24) fixParity(sKey);
				// Same layout as the password path: the key, the full IV and the first 3 KCV
				// bytes, for example 32+16+3 = 51 for AES.
				byte[] keyData = new byte[sKey.Length + _iv.Length + 3];
				System.Buffer.BlockCopy(sKey, 0, keyData, 0, sKey.Length);
				System.Buffer.BlockCopy(_iv, 0, keyData, sKey.Length, _iv.Length);
				System.Buffer.BlockCopy(_kcv, 0, keyData, sKey.Length + _iv.Length, 3);
				clearArray(sKey);
				return keyData;
			}
		}
	}
}
