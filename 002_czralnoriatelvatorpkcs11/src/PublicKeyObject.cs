namespace cz.ralnoria.telvator.pkcs11
{
	public class PublicKeyObject : Pkcs11KeyObject
	{
		internal PublicKeyObject(uint handle, Session session)
			: base(ObjectClass.PUBLIC_KEY, handle, session)
		{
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
