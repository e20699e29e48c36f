/*
 * Base for key objects; CreateKeyObject adds the key type to the caller's template, lets the
 * shared id path create the object, and casts the result to a key.
 */
namespace cz.ralnoria.telvator.pkcs11
{
	public abstract class Pkcs11KeyObject : Pkcs11ObjectWithId
	{
		protected Pkcs11KeyObject(ObjectClass cls, uint handle, Session session)
			: base(cls, handle, session)
		{
		}

		internal static Pkcs11KeyObject CreateKeyObject(Session session, AttributeTemplate template, uint keyType, byte[] id, string label, bool isPrivate)
		{
			template.AddULONG(P11.CKA_KEY_TYPE, keyType);
			return (Pkcs11KeyObject)CreateObjectWithId(session, template, id, label, isPrivate);
		}
	}
}
