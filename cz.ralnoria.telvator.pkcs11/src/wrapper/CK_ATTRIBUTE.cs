using System;
using System.Runtime.InteropServices;

namespace cz.ralnoria.telvator.pkcs11.wrapper
{
	/// <summary>
	/// Native CK_ATTRIBUTE with a 32-bit CK_ULONG; AttributeTemplate lays its arrays out with it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CK_ATTRIBUTE
	{
		public uint type;
		public IntPtr pValue;
		public uint ulValueLen;
	}
}
