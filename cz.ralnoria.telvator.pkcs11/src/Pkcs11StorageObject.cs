/*
 * Adds the label shared by objects stored on a token, plus the template steps common to creating
 * them.
 */
namespace cz.ralnoria.telvator.pkcs11
{
	public abstract class Pkcs11StorageObject : Pkcs11Object
	{
		protected Pkcs11StorageObject(ObjectClass cls, uint handle, Session session)
			: base(cls, handle, session)
		{
		}

		public string Label
		{
			get
			{
				return ReadStringAttribute(P11.CKA_LABEL);
			}
			set
			{
				// A null label is written as an empty string.
				WriteAttribute(P11.CKA_LABEL, value != null ? value : "");
			}
		}

		internal static Pkcs11StorageObject CreateStorageObject(Session session, AttributeTemplate template, string label, bool? isPrivate)
		{
			// Adds to the caller's template: CKA_TOKEN is always true so the object persists,
			// while the label and CKA_PRIVATE are set only when given.
			if (label != null)
				template.AddString(P11.CKA_LABEL, label);
			template.AddBBOOL(P11.CKA_TOKEN, true);
			if(isPrivate != null)
				template.AddBBOOL(P11.CKA_PRIVATE, isPrivate.Value);
			return (Pkcs11StorageObject)CreateObject(session, template);
		}

		internal static Pkcs11StorageObject CreateStorageObject(Session session, AttributeTemplate template, string label)
		{
			return CreateStorageObject(session, template, label, null);
		}
	}
}
