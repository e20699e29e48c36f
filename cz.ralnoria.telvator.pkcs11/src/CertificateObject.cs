/*
 * Wraps a certificate object on the token. Create builds a PKCS #11 template from encoded
 * certificate bytes and hands it to the shared creation helper, and Value reads the stored
 * encoding back.
 */
using System.Security.Cryptography.X509Certificates;

namespace cz.ralnoria.telvator.pkcs11
{
    public class CertificateObject : Pkcs11ObjectWithId
    {
        internal CertificateObject(uint handle, Session session)
            : base(ObjectClass.CERTIFICATE, handle, session)
        {
        }

        public static CertificateObject Create(Session session, byte[] id, byte[] content, string label)
        {
            // Checks id and content before parsing. The X509Certificate2 parse only supplies the
            // subject name for the template, and it throws if the bytes are not a certificate.
            CheckNotNull(id, content);

            X509Certificate2 cert = new X509Certificate2(content);

            AttributeTemplate templ = new AttributeTemplate()
                .AddULONG(P11.CKA_CLASS, (uint)ObjectClass.CERTIFICATE)
                .AddULONG(P11.CKA_CERTIFICATE_TYPE, P11.CKC_X_509)
                .AddBytes(P11.CKA_SUBJECT, cert.SubjectName.RawData)
                .AddBytes(P11.CKA_VALUE, content)
                ;

            return (CertificateObject)CreateObjectWithId(session, templ, id, label);
        }

        public static CertificateObject Create(Session session, CKA_ID id, byte[] content, string label)
        {
            return Create(session, id.Bytes, content, label);
        }

        public byte[] Value
        {
            get
            {
                return ReadBytesAttribute(P11.CKA_VALUE);
            }
        }
    }
}
