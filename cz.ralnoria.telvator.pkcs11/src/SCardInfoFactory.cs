using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.pkcs11
{
	public static class SCardInfoFactory
	{
		/// <summary>
		/// Looks the card up by its ATR (hex) in the Windows smart-card database; null where
		/// there is no such database.
		/// </summary>
		public static ISCardInfo CreateWinSCardInfo(string atrHex)
		{
			if (TelvaTorEnvironment.Platform != TelvaTorPlatform.WINDOWS)
				return null;
			return new windows.WinSCardInfo(HexEncoding.GetBytes(atrHex));
		}
	}
}
