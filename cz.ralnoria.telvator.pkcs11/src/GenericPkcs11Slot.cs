namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// Slot of a module without vendor extensions.
	/// </summary>
	internal class GenericPkcs11Slot : Slot
	{
		internal GenericPkcs11Slot(Pkcs11Module pkcs11, uint Id, P11.CK_SLOT_INFO info)
			: base(pkcs11, Id, info)
		{
		}

		internal override Session CreateSessionInstance(uint hSession, uint flags)
		{
			return new GenericPkcs11Session(pkcs11, hSession, flags);
		}
	}
}
