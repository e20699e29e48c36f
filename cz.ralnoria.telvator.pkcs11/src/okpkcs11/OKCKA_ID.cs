/*
 * Id whose ToString decodes the bytes as UTF-8 text, while equality still uses the inherited hex
 * form.
 */
using System.Text;

namespace cz.ralnoria.telvator.pkcs11.okpkcs11
{
    internal class OKCKA_ID : CKA_ID
    {
        string okid;

        internal OKCKA_ID(byte[] b): base(b)
        {
            okid = Encoding.UTF8.GetString(b);
        }

        public override string ToString()
        {
            return okid;
        }
    }
}
