namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// CryptoAPI key specification of a key container (the AT_* values).
	/// </summary>
	public enum CspLegacyKeySpec : uint
	{
		AT_KEYEXCHANGE = 1,
		AT_SIGNATURE = 2,
	}
}
