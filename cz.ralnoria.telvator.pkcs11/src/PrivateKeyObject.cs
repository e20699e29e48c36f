/*
 * Creates RSA private keys on the token from full CRT key material, and decrypts through the
 * owning session using the key's handle.
 */
namespace cz.ralnoria.telvator.pkcs11
{
    public class PrivateKeyObject : Pkcs11KeyObject
    {
        internal PrivateKeyObject(uint handle, Session session)
            : base(ObjectClass.PRIVATE_KEY, handle, session)
        {
        }

        public static PrivateKeyObject Create(Session session, byte[] id, PrivateKeyMaterial prMat, string label)
        {
            CheckNotNull(id, prMat);

            // The template marks the key as a token object and copies the modulus, both exponents,
            // the primes, the CRT exponents and the coefficient from the material, together with
            // its sign, unwrap and decrypt flags.
            AttributeTemplate templ = new AttributeTemplate()
            .AddULONG(P11.CKA_CLASS, (uint)ObjectClass.PRIVATE_KEY)
            .AddBBOOL(P11.CKA_TOKEN, true)
            .AddBytes(P11.CKA_MODULUS, prMat.Modulus)
            .AddBytes(P11.CKA_PRIVATE_EXPONENT, prMat.PrivateExponent)
            .AddBytes(P11.CKA_PUBLIC_EXPONENT, prMat.PublicExponent)
            .AddBytes(P11.CKA_PRIME_1, prMat.P)
            .AddBytes(P11.CKA_PRIME_2, prMat.Q)
            .AddBytes(P11.CKA_EXPONENT_1, prMat.DP)
            .AddBytes(P11.CKA_EXPONENT_2, prMat.DQ)
            .AddBytes(P11.CKA_COEFFICIENT, prMat.QInv)
            .AddBBOOL(P11.CKA_SIGN, prMat.Sign)
            .AddBBOOL(P11.CKA_UNWRAP, prMat.Unwrap)
            .AddBBOOL(P11.CKA_DECRYPT, prMat.Decrypt)
            ;

            return (PrivateKeyObject)CreateKeyObject(session, templ, 0, id, label, true); 
        }

        public byte[] Decrypt(byte[] cipherText)
        {
            // Delegates to the session, which runs RSA PKCS #1 decryption with this key's handle.
            return _Session.Decrypt(_Handle, cipherText);
        }
    }
}
