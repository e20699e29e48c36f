namespace cz.ralnoria.telvator.pkcs11
{
	public class PublicKeyObject : Pkcs11KeyObject
	{
		internal PublicKeyObject(uint handle, Session session)
			: base(ObjectClass.PUBLIC_KEY, handle, session)
		{
		}

		/// <summary>
		/// Creates the persistent public half of an RSA key: its modulus and public exponent, usable
		/// for what the private key's material allows (encrypt for decrypt, wrap for unwrap, verify
		/// for sign).
		/// </summary>
		public static PublicKeyObject Create(Session session, byte[] id, PrivateKeyMaterial prMat, string label)
		{
			CheckNotNull(id, prMat);

			AttributeTemplate templ = new AttributeTemplate()
			.AddULONG(P11.CKA_CLASS, (uint)ObjectClass.PUBLIC_KEY)
			.AddBytes(P11.CKA_MODULUS, prMat.Modulus)
			.AddBytes(P11.CKA_PUBLIC_EXPONENT, prMat.PublicExponent)
			.AddBBOOL(P11.CKA_VERIFY, prMat.Sign)
			.AddBBOOL(P11.CKA_WRAP, prMat.Unwrap)
			.AddBBOOL(P11.CKA_ENCRYPT, prMat.Decrypt)
			;

			return (PublicKeyObject)CreateKeyObject(session, templ, 0, id, label, false);
		}

		public bool HasEncryptAttribute
		{
			get { return ReadBBoolAttribute(P11.CKA_ENCRYPT, false); }
		}

		public bool HasWrapAttribute
		{
			get { return ReadBBoolAttribute(P11.CKA_WRAP, false); }
		}

		public int ModulusBits
		{
			get
			{
				uint bits;
				ReadUlongAttribute(P11.CKA_MODULUS_BITS, out bits);
				return (int)bits;
			}
		}

		public byte[] Modulus
		{
			get { return ReadBytesAttribute(P11.CKA_MODULUS); }
		}

		public byte[] PublicExponent
		{
			get { return ReadBytesAttribute(P11.CKA_PUBLIC_EXPONENT); }
		}
	}
}
