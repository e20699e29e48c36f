namespace cz.ralnoria.telvator.pkcs11.gemaltonet
{
	/// <summary>
	/// PKCS#11 module for Gemalto .NET cards: a generic module whose sessions take the PUK in hex.
	/// </summary>
	internal class GemaltoNETPkcs11 : GenericPkcs11Module
	{
		public GemaltoNETPkcs11(GenericPkcs11DriverParams driverParams)
			: base(driverParams)
		{
		}

		protected override Slot CreateSlotInstance(uint slotId, P11.CK_SLOT_INFO info)
		{
			return new GemaltoNETSlot(this, slotId, info);
		}
	}

	internal class GemaltoNETSlot : Slot
	{
		internal GemaltoNETSlot(Pkcs11Module pkcs11, uint Id, P11.CK_SLOT_INFO info)
			: base(pkcs11, Id, info)
		{
		}

		internal override Session CreateSessionInstance(uint hSession, uint flags)
		{
			return new GemaltoNETSession(pkcs11, hSession, flags);
		}
	}
}
