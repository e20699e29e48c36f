/*
 * Looks up, through the Windows smart card subsystem, the card name registered for an ATR and the
 * CSP and KSP provider names registered for that card. All work happens in the constructor inside
 * one resource-manager context that is always released. A failed card lookup throws, while a
 * missing provider name just leaves that value null.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace cz.ralnoria.telvator.pkcs11.windows
{
	internal class WinSCardInfo : ISCardInfo
	{
		private const int SCARD_PROVIDER_CSP = 2;
		private const int SCARD_PROVIDER_KSP = 3;

		private string name = null;
		private string csp = null;
		private string ksp = null;

		[DllImport("winscard.dll")]private static extern int SCardEstablishContext(int dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);
		[DllImport("winscard.dll")]private static extern int SCardReleaseContext(IntPtr hContext);
		[DllImport("winscard.dll")]private static extern int SCardListCardsA(IntPtr hContext, byte[] pbAtr, IntPtr rgguidInterfaces, int cguidInterfaceCount, byte[] mszCards, ref int pcchCards);
		[DllImport("winscard.dll")]private static extern int SCardGetCardTypeProviderNameA(IntPtr hContext, byte[] szCardName, int dwProviderId, byte[] szProvider, ref int pcchProvider);

		private string DecodeASCII(byte[] ascii)
		{
			// Drops trailing NUL bytes; for example, "Card\0\0" decodes as "Card".
			int len = ascii.Length;
			if (len > 0)
				for (int i = ascii.Length-1; i >= 0; i--)
					if (ascii[i] != 0) break;
					else len--;

			return Encoding.ASCII.GetString (ascii, 0, len);
		}

		private string GetProviderName (IntPtr hContext, byte[] bCardName, int providerClass)
		{
			int bufSize = 0;
			int retVal;
			byte[] providerBuf = null;

			// A null buffer asks only for the required size, and the name is fetched only if that
			// first call succeeds.
			retVal = SCardGetCardTypeProviderNameA(hContext, bCardName, providerClass, null, ref bufSize);

			if(retVal == 0)
			{
				providerBuf = new byte[bufSize];
				retVal = SCardGetCardTypeProviderNameA(hContext, bCardName, providerClass, providerBuf, ref bufSize);
			}

			if(retVal != 0)
				return null;

			return DecodeASCII(providerBuf);
		}

		public WinSCardInfo (byte[] ATR)
		{
			IntPtr hContext;

			int retVal = SCardEstablishContext(0, IntPtr.Zero, IntPtr.Zero, out hContext);
			if (retVal != 0)
				throw new Exception();

			try
			{
				int bufSize = 255;
				byte[] cardNameBuf = null;

				// Same two-call pattern; the initial 255 is replaced by the size the first call
				// reports.
				retVal = SCardListCardsA(hContext, ATR, IntPtr.Zero, 0, null, ref bufSize);

				if(retVal == 0)
				{
					cardNameBuf = new byte[bufSize];
					retVal = SCardListCardsA(hContext, ATR, IntPtr.Zero, 0, cardNameBuf, ref bufSize);
				}

				if(retVal != 0)
					throw new Exception();

				name = DecodeASCII(cardNameBuf);
				csp = GetProviderName(hContext, cardNameBuf, SCARD_PROVIDER_CSP);
				ksp = GetProviderName(hContext, cardNameBuf, SCARD_PROVIDER_KSP);
			}
			finally
			{
				// Released in finally, so a thrown lookup still frees the context.
				SCardReleaseContext(hContext);
			}
		}

		public string CardName {
			get { return name; }
		}

		public string CspName {
			get { return csp; }
		}

		public string KspName {
			get { return ksp; }
		}
	}
}
