/*
 * Creates and wraps PKCS#11 data objects. Create builds a CKO_DATA template, lets the storage base
 * add the label, token and privacy settings, and caches the application id and reserved size on
 * the returned wrapper. Content and Info read from the token through the owning session on every
 * call, while AppId and ReservedSize are only the cached copies.
 */
using System.Text;

namespace cz.ralnoria.telvator.pkcs11
{
	public class DataObject : Pkcs11StorageObject
	{
		public static DataObject Create(Session session, string appId, byte[] content, string label, bool bePrivate, int reservedSize)
		{
			CheckNotNull(appId, content);
			AttributeTemplate template = new AttributeTemplate()
				.AddULONG(P11.CKA_CLASS, P11.CKO_DATA)
				.AddString(P11.CKA_APPLICATION, appId)
				.AddBytes(P11.CKA_VALUE, content);
			// -1 means no reserved size; any other value is handed to the session to put into the
			// template.
			if(reservedSize != -1)
				session.AddReservedSizeToTemplate(reservedSize, template);
			// The cast assumes the session returns a DataObject for a CKO_DATA template; any other
			// type throws InvalidCastException.
			DataObject obj = (DataObject)CreateStorageObject(session, template, label, bePrivate);
			obj.AppId = appId;
			obj.ReservedSize = reservedSize;
			return obj;
		}
		public static DataObject Create(Session session, string appId, byte[] content, string label, bool bePrivate)
		{
			return Create(session, appId, content, label, bePrivate, -1);
		}

		internal DataObject(uint handle, Session session)
			: base(ObjectClass.DATA, handle, session)
		{
			// -1 marks the reserved size as unknown for objects found on the token rather than
			// created here.
			this.ReservedSize = -1;
		}

		internal override AttributeTemplate CreateTemplateForReadingIds()
		{
			return new AttributeTemplate()
				.AddNull(P11.CKA_APPLICATION);
		}
		internal override void ReadIds(AttributeTemplate filledTemplate)
		{
			this.AppId = filledTemplate.GetString(P11.CKA_APPLICATION);
		}

		public byte[] Content
		{
			get
			{
				return ReadBytesAttribute(P11.CKA_VALUE);
			}
			set
			{
				WriteAttribute(P11.CKA_VALUE, value);
			}
		}

		public int ReservedSize;
		public string AppId;

		public DataObjectBasicInfo Info
		{
			get
			{
				int valueLength;
				try
				{
					// A failure to read the value length is reported as a size of 0 instead of
					// failing the whole info.
					valueLength = _Session.GetLengthOfCKA_VALUE(_Handle);
				}
				catch
				{
					valueLength = 0;
				}
				AttributeTemplate at = new AttributeTemplate()
					.AddNull(P11.CKA_LABEL)
					.AddBYTE(P11.CKA_PRIVATE, 0);
				at = _Session.GetAttributeValue(_Handle, at);
				// CKA_PRIVATE falls back to CK_FALSE when absent, so a missing flag reads as
				// public.
				return new DataObjectBasicInfo(AppId, valueLength, ReservedSize, at.GetBYTE(P11.CKA_PRIVATE, P11.CK_FALSE) != P11.CK_FALSE, at.GetString(P11.CKA_LABEL));
			}
		}

	}
	public struct DataObjectBasicInfo
	{
		public readonly string AppId;
		public readonly int ReservedSize;
		public readonly bool IsPrivate;
		public string Label;
		public readonly int DataSize;
		internal DataObjectBasicInfo(string AppId, int DataSize, int ReservedSize, bool IsPrivate, string Label)
		{
			this.AppId = AppId;
			this.DataSize = DataSize;
			this.ReservedSize = ReservedSize;
			this.IsPrivate = IsPrivate;
			this.Label = Label;
		}
	}
}
