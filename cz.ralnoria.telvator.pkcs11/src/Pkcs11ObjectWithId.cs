namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// A storage object identified by CKA_ID (certificates and keys).
	/// </summary>
	public abstract class Pkcs11ObjectWithId : Pkcs11StorageObject
	{
		private CKA_ID id;

		protected Pkcs11ObjectWithId(ObjectClass cls, uint handle, Session session)
			: base(cls, handle, session)
		{
		}

		public CKA_ID Id
		{
			get { return id; }
		}

		internal override AttributeTemplate CreateTemplateForReadingIds()
		{
			return new AttributeTemplate()
				.AddNull(P11.CKA_ID);
		}

		internal override void ReadIds(AttributeTemplate filledTemplate)
		{
			byte[] b = filledTemplate.GetBytes(P11.CKA_ID);
			id = b != null ? _Session.MakeCKA_ID(b) : null;
		}

		internal static Pkcs11ObjectWithId CreateObjectWithId(Session session, AttributeTemplate template, byte[] id, string label, bool? isPrivate)
		{
			template.AddBytes(P11.CKA_ID, id);
			Pkcs11ObjectWithId obj = (Pkcs11ObjectWithId)CreateStorageObject(session, template, label, isPrivate);
			// Creating does not read the object back, so the id is set here.
			obj.id = session.MakeCKA_ID(id);
			return obj;
		}

		internal static Pkcs11ObjectWithId CreateObjectWithId(Session session, AttributeTemplate template, byte[] id, string label)
		{
			return CreateObjectWithId(session, template, id, label, null);
		}
	}
}
