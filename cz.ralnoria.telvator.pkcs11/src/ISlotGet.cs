namespace cz.ralnoria.telvator.pkcs11
{
	// Card details a vendor slot can give beyond standard PKCS#11.

	public interface ISlotGetATR
	{
		/// <summary>The card's ATR in upper-case hex, null when it is empty.</summary>
		string ATR { get; }
	}

	public interface ISlotGetApplet
	{
		AppletVersion AppletVersion { get; }
	}

	public interface ISlotGetIssuerAndHolder
	{
		CardIssuerAndHolder IssuerAndHolder { get; }
	}

	public interface ISlotGetDataObjectInfo
	{
		DataObjectMemoryInfo DataObjectMemory { get; }
	}

	public interface ISlotGetKeySlots
	{
		KeySlots KeySlots { get; }
	}

	public interface ISlotGetPINPUKInfo
	{
		PINPUKInfo PINPUKInfo { get; }
	}

	public interface ISlotGetCardFamily
	{
		bool IsJavaCard { get; }
	}
}
