/*
 * Pairs an object of the caller's chosen type with the id of the slot it came from; both values
 * are fixed at construction.
 */
namespace cz.ralnoria.telvator.pkcs11
{
	public struct TokenObjectCollectorElement<UserObjectClass>
	{
		private ulong slotId;
		private UserObjectClass tokenObject;

		public ulong SlotId { get { return slotId; } }
		public UserObjectClass TokenObject { get { return tokenObject; } }

		internal TokenObjectCollectorElement (ulong slotId, UserObjectClass tokenObject)
		{
			this.slotId = slotId;
			this.tokenObject = tokenObject;
		}
	}
}
