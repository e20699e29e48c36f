/*
 * Base for token objects. Each instance holds its class, driver handle and session. Every
 * attribute read or write builds a fresh one-attribute template and round-trips it through the
 * session, so nothing is cached. Subclasses supply the template and the parser for their
 * identifying attributes.
 */
using System;
using System.Text;

namespace cz.ralnoria.telvator.pkcs11
{
	public abstract class Pkcs11Object
	{
		internal abstract AttributeTemplate CreateTemplateForReadingIds();
		internal abstract void ReadIds(AttributeTemplate filledTemplate);

		public readonly ObjectClass Class;

		protected uint _Handle;
		/// <summary>
		/// Widened from the stored 32-bit handle.
		/// </summary>
		public ulong Handle { get { return _Handle; } }

		protected Session _Session;

		protected Pkcs11Object(ObjectClass cls, uint handle, Session session)
		{
			this.Class = cls;
			this._Handle = handle;
			_Session = session;
		}

		public void Delete()
		{
			_Session.DeleteObject(_Handle);
		}

		protected static void CheckNotNull(params object[] args)
		{
			// Throws ArgumentNullException, with no parameter name, at the first null argument.
			for (int i = 0; i < args.Length; i++)
				if (args[i] == null)
					throw new ArgumentNullException();
		}

		protected bool ReadUlongAttribute(uint attr, out uint ul)
		{
			AttributeTemplate t = new AttributeTemplate().AddULONG(attr, 0);
			t = _Session.GetAttributeValue(_Handle, t);
			// An attribute missing from the filled template gives false and 0 rather than an
			// exception.
			if(!t.HasAttr(attr))
			{
				ul = 0;
				return false;
			}
			ul = t.GetULONG(attr);
			return true;
		}

		protected bool ReadByteAttribute(uint attr, out byte b)
		{
			AttributeTemplate t = new AttributeTemplate().AddULONG(attr, 0);
			t = _Session.GetAttributeValue(_Handle, t);
			if(!t.HasAttr(attr))
			{
				b = 0;
				return false;
			}
			b = t.GetBYTE(attr);
			return true;
		}

		protected bool ReadBBoolAttribute(uint attr, bool defaultValue)
		{
			byte b;
			if (!ReadByteAttribute(attr, out b))
				return defaultValue;
			// Any nonzero byte counts as true; an absent attribute returns defaultValue.
			return b != P11.CK_FALSE;
		}

		protected byte[] ReadBytesAttribute(uint attr)
		{
			// The attribute is sent with no value, and whatever the session fills in for it is
			// returned.
			AttributeTemplate t = new AttributeTemplate().AddNull(attr);
			return _Session.GetAttributeValue(_Handle, t).GetBytes(attr);
		}

		protected string ReadStringAttribute(uint attr)
		{
			AttributeTemplate t = new AttributeTemplate().AddNull(attr);
			return _Session.GetAttributeValue(_Handle, t).GetString(attr);
		}

		protected void WriteAttribute(uint attr, byte[] val)
		{
			AttributeTemplate t = new AttributeTemplate().AddBytes(attr, val);
			_Session.SetAttributeValue(_Handle, t);
		}

		protected void WriteAttribute(uint attr, string val)
		{
			AttributeTemplate t = new AttributeTemplate().AddString(attr, val);
			_Session.SetAttributeValue(_Handle, t);
		}

		protected void WriteAttribute(uint attr, byte val)
		{
			AttributeTemplate t = new AttributeTemplate().AddBYTE(attr, val);
			_Session.SetAttributeValue(_Handle, t);
		}

		internal static Pkcs11Object CreateObject(Session session, AttributeTemplate template)
		{
			return session.CreateObject(template);
		}
	}
}
