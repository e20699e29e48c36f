using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using cz.ralnoria.telvator.pkcs11.wrapper;

namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// Ordered list of object attributes (CK_ATTRIBUTE template). Adding an attribute again
	/// replaces its value. An attribute added by AddNull has no buffer and asks for its length.
	/// </summary>
	internal class AttributeTemplate
	{
		private class Entry
		{
			public uint Type;
			public byte[] Value;	// null = no buffer
			public bool Unavailable;	// module answered CK_UNAVAILABLE_INFORMATION
		}

		private readonly List<Entry> entries = new List<Entry>();

		public AttributeTemplate()
		{
		}

		/// <summary>
		/// Reads back a template filled by the module. An entry without a buffer becomes a
		/// zero-filled buffer of the reported length, so it can be sent again to get the value.
		/// </summary>
		internal AttributeTemplate(IntPtr nativeArray, uint count)
		{
			int size = Marshal.SizeOf(typeof(CK_ATTRIBUTE));
			for (int i = 0; i < count; i++)
			{
				CK_ATTRIBUTE a = (CK_ATTRIBUTE)Marshal.PtrToStructure(nativeArray + i * size, typeof(CK_ATTRIBUTE));
				Entry e = new Entry();
				e.Type = a.type;
				if (a.ulValueLen == P11.CK_UNAVAILABLE_INFORMATION)
					e.Unavailable = true;
				else
				{
					e.Value = new byte[a.ulValueLen];
					if (a.pValue != IntPtr.Zero)
						Marshal.Copy(a.pValue, e.Value, 0, e.Value.Length);
				}
				entries.Add(e);
			}
		}

		private Entry Find(uint type)
		{
			return entries.Find(e => e.Type == type && !e.Unavailable);
		}

		private AttributeTemplate Add(uint type, byte[] value)
		{
			entries.RemoveAll(e => e.Type == type);
			Entry n = new Entry();
			n.Type = type;
			n.Value = value;
			entries.Add(n);
			return this;
		}

		public AttributeTemplate AddULONG(uint type, uint v) { return Add(type, BitConverter.GetBytes(v)); }
		public AttributeTemplate AddBBOOL(uint type, bool v) { return Add(type, new byte[] { v ? P11.CK_TRUE : P11.CK_FALSE }); }
		public AttributeTemplate AddBYTE(uint type, byte v) { return Add(type, new byte[] { v }); }
		public AttributeTemplate AddBytes(uint type, byte[] v) { return Add(type, (byte[])v.Clone()); }
		public AttributeTemplate AddString(uint type, string v) { return Add(type, Encoding.UTF8.GetBytes(v)); }
		public AttributeTemplate AddNull(uint type) { return Add(type, null); }

		public bool HasAttr(uint type)
		{
			return Find(type) != null;
		}

		public bool HasNullValues
		{
			get { return entries.Exists(e => e.Value == null && !e.Unavailable); }
		}

		public uint GetULONG(uint type)
		{
			byte[] v = new byte[4];
			Entry e = Find(type);
			if (e != null && e.Value != null)
				Array.Copy(e.Value, v, Math.Min(4, e.Value.Length));
			return BitConverter.ToUInt32(v, 0);
		}

		/// <summary>Reads the first byte of the value (a CK_BBOOL read into a wider buffer too).</summary>
		public byte GetBYTE(uint type)
		{
			return GetBYTE(type, 0);
		}

		public byte GetBYTE(uint type, byte defaultValue)
		{
			Entry e = Find(type);
			if (e == null || e.Value == null || e.Value.Length == 0)
				return defaultValue;
			return e.Value[0];
		}

		public byte[] GetBytes(uint type)
		{
			Entry e = Find(type);
			return e == null || e.Value == null ? null : (byte[])e.Value.Clone();
		}

		public string GetString(uint type)
		{
			byte[] v = GetBytes(type);
			return v == null ? null : Encoding.UTF8.GetString(v);
		}

		/// <summary>
		/// Copies the template into one native block that holds the CK_ATTRIBUTE array and all
		/// value buffers, so a single FreeHGlobal releases it. Unavailable entries are left out.
		/// </summary>
		internal IntPtr CopyToHGlobal(out uint count)
		{
			List<Entry> sent = entries.FindAll(e => !e.Unavailable);
			int size = Marshal.SizeOf(typeof(CK_ATTRIBUTE));
			int total = sent.Count * size;
			foreach (Entry e in sent)
				if (e.Value != null)
					total += e.Value.Length;
			IntPtr block = Marshal.AllocHGlobal(Math.Max(total, 1));
			int valueOffset = sent.Count * size;
			for (int i = 0; i < sent.Count; i++)
			{
				CK_ATTRIBUTE a = new CK_ATTRIBUTE();
				a.type = sent[i].Type;
				if (sent[i].Value != null)
				{
					a.pValue = block + valueOffset;
					a.ulValueLen = (uint)sent[i].Value.Length;
					Marshal.Copy(sent[i].Value, 0, a.pValue, sent[i].Value.Length);
					valueOffset += sent[i].Value.Length;
				}
				Marshal.StructureToPtr(a, block + i * size, false);
			}
			count = (uint)sent.Count;
			return block;
		}
	}
}
