namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// RSA private key in CRT form (big-endian numbers) and its usage, for PrivateKeyObject.Create.
	/// </summary>
	public class PrivateKeyMaterial
	{
		public byte[] Modulus;
		public byte[] PrivateExponent;
		public byte[] PublicExponent;
		public byte[] P;
		public byte[] Q;
		public byte[] DP;
		public byte[] DQ;
		public byte[] QInv;
		public bool Sign;
		public bool Unwrap;
		public bool Decrypt;
	}
}
