/*
 * Slot for OKPkcs11 modules that adds vendor-specific card queries through the module's
 * privateFunctions table. The constructor rejects any other module type, which is what lets every
 * later (pkcs11 as OKPkcs11) cast be used without a null check. Each property calls the driver
 * again on every access.
 */
using System;
using System.Text;
using System.Linq;

namespace cz.ralnoria.telvator.pkcs11.okpkcs11
{
	internal class OKSlot : Slot, ISlotGetATR, ISlotGetApplet, ISlotGetDataObjectInfo, ISlotGetKeySlots, ISlotGetIssuerAndHolder, ISlotGetPINPUKInfo, ISlotGetCardFamily
	{
		internal OKSlot(Pkcs11Module pkcs11, uint Id, P11.CK_SLOT_INFO info)
			: base(pkcs11, Id, info)
		{
			if (!(pkcs11 is OKPkcs11))
				throw new ArgumentException();
		}

		internal override Session CreateSessionInstance (uint hSession, uint flags) { return new OKSession (pkcs11, hSession, flags, _Id); }

		private byte[] GetATR()
		{
			// Two-call pattern: the first call, with a null buffer, returns the ATR length, and
			// the second fills a buffer of that size.
			uint bufLen = 0;
			CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_GetATR(_Id, null, ref bufLen));
			byte[] buf = new byte[bufLen];
			CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_GetATR(_Id, buf, ref bufLen));
			return buf;
		}
		/// <summary>
		/// Reads complete card ATR as a hexadecimal string.
		/// </summary>
		public string ATR
		{
			get
			{
				byte[] atrData = GetATR();

				// An empty ATR is reported as null rather than as an empty string.
				if(atrData.Length == 0)
					return null;

				StringBuilder atrHexBuilder = new StringBuilder();

				// Each byte becomes two uppercase hex digits; for example, bytes 3B 7F give
				// "3B7F".
				for(int i = 0; i < atrData.Length; i++)
					atrHexBuilder.Append(atrData[i].ToString("X2"));

				return atrHexBuilder.ToString();
			}
		}

		public AppletVersion AppletVersion
		{
			get
			{
				int major, minor, build;
				CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_GetAppletVersion(_Id, out major, out minor, out build));
				return new AppletVersion(major, minor, build);
			}
		}

		public DataObjectMemoryInfo DataObjectMemory
		{
			get
			{
				int avail, free, files, longest;
				// For example, avail 32000, free 12000 and longest 11900 give 20000 used and 100
				// of header overhead.
				CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_GetDataInfo(_Id, out avail, out free, out files, out longest));
				// longest is the biggest value a new object can hold, the rest of the free room its header
				return new DataObjectMemoryInfo(avail, free, avail - free, free - longest);
			}
		}

		public KeySlots KeySlots
		{
			get
			{
				uint nslots = 0;
				CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_GetOKeiInfo(_Id, null, ref nslots));
				uint[] buf = new uint[nslots];
				CheckOK ((pkcs11 as OKPkcs11).privateFunctions.C_GetOKeiInfo(_Id, buf, ref nslots));
				KeySlot[] keySlots = new KeySlot[nslots];
				for(uint i=0; i < nslots; i++)
					keySlots[i] = new KeySlot(buf[i] & 0xFFFF, (buf[i] >> 16 & 1) == 1);
				return new KeySlots(keySlots);
			}
		}

		public CardIssuerAndHolder IssuerAndHolder
		{
			get
			{
				P11.CK_P15_TOKEN_INFO p15info;
				CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_GetP15TokenInfo(_Id, out p15info));
				return new CardIssuerAndHolder(
					P11.DecodeString(p15info.issuerID, Encoding.UTF8).Trim(),
					P11.DecodeString(p15info.holderID, Encoding.UTF8).Trim()
				);
			}
		}

		public PINPUKInfo PINPUKInfo
		{
			get
			{
				byte pinSigCanChange, pukSigCanChange;
				int pinRetries, pinTriesLeft, pinMaxRetries, pinStatus, pukRetries, pukTriesLeft, pukMaxRetries, pukStatus;
				CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_GetPinPuk(_Id, out pinRetries, out pinTriesLeft, out pinMaxRetries, out pinSigCanChange, out pinStatus,
					out pukRetries, out pukTriesLeft, out pukMaxRetries, out pukSigCanChange, out pukStatus));
				// The PIN lengths are the token's (PKCS#11 gives one range for all its PINs).
				TokenInfo ti = GetTokenInfo();
				// PIN and PUK get the same length bounds from the token; only the retry counts and
				// change flags differ.
				CardAuthInfo pin = new CardAuthInfo((int)ti.MaxPinLen, (int)ti.MinPinLen, pinRetries, pinSigCanChange != 0, pinTriesLeft);
				CardAuthInfo puk = new CardAuthInfo((int)ti.MaxPinLen, (int)ti.MinPinLen, pukRetries, pukSigCanChange != 0, pukTriesLeft);
				return new PINPUKInfo(pin, puk);
			}
		}

		public bool IsJavaCard
		{
			get
			{
				byte[] atr = GetATR();
				byte res;
				// The ATR is read again on each access and passed with its length for the driver
				// to classify.
				CheckOK((pkcs11 as OKPkcs11).privateFunctions.C_IsJavaCardFamily(_Id, atr, (uint)atr.Length, out res));
				return res != 0;
			}
		}
	}
}
