namespace cz.ralnoria.telvator.pkcs11
{
	public struct TokenObjectCollectorElement<UserObjectClass>
	{
		private ulong slotId;
		private UserObjectClass tokenObject;

		public ulong SlotId { get { return slotId; } }
		public UserObjectClass TokenObject { get { return tokenObject; } }

		internal TokenObjectCollectorElement (ulong s, UserObjectClass o)
		{
			this.slotId = s;
			this.tokenObject = o;
		}
	}
}
