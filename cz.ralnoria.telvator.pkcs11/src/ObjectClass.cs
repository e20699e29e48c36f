namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// Object classes (CKA_CLASS values) the layer wraps.
	/// </summary>
	public enum ObjectClass : uint
	{
		DATA = P11.CKO_DATA,
		CERTIFICATE = P11.CKO_CERTIFICATE,
		PUBLIC_KEY = P11.CKO_PUBLIC_KEY,
		PRIVATE_KEY = P11.CKO_PRIVATE_KEY,
	}
}
