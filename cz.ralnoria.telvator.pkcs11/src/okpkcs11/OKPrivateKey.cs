/*
 * Private key with a StrongProtected flag kept in an extra attribute. Reading gives false if the
 * attribute can't be read and true for any byte other than CK_FALSE; writing stores CK_TRUE or
 * CK_FALSE.
 */
using System;

namespace cz.ralnoria.telvator.pkcs11.okpkcs11
{
    internal class OKPrivateKey : PrivateKeyObject, IPrivateKeyProtection
    {
        internal OKPrivateKey(uint handle, Session session) : base(handle, session)
        {
            if (!(session is OKSession))
                throw new ArgumentException();
        }

        public bool StrongProtected
        {
            get
            {
                byte v;
                if (!ReadByteAttribute(0x80000002, out v))
                    return false;
                return v != P11.CK_FALSE;
            }
            set
            {
                
                byte v = value ? P11.CK_TRUE : P11.CK_FALSE;
                this.WriteAttribute(0x80000002, v);
            }
        }
    }
}
