/*
 * Turns whichever of Class, Id and AppId are set into a search template for the session; with none
 * set, the empty template matches every object the session can see.
 */
namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// Finds the session's objects that match every criterion that was set.
	/// </summary>
	public class ObjectFinder
	{
		private readonly Session session;
		private ObjectClass? cls;

		public CKA_ID Id;
		public string AppId;

		internal ObjectFinder(Session session)
		{
			this.session = session;
		}

		public ObjectClass Class
		{
			// Unset reads as the enum's zero value, yet Find still leaves the class out because
			// cls stays null.
			get { return cls.GetValueOrDefault(); }
			set { cls = value; }
		}

		public Pkcs11Object[] Find()
		{
			AttributeTemplate t = new AttributeTemplate();
			if (cls != null)
				t.AddULONG(P11.CKA_CLASS, (uint)cls.Value);
			if (Id != null)
				t.AddBytes(P11.CKA_ID, Id.Bytes);
			if (AppId != null)
				t.AddString(P11.CKA_APPLICATION, AppId);
			return session.FindByTemplate(t);
		}
	}
}
