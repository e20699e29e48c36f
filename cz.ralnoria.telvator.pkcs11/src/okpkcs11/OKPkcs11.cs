/*
 * Opens the vendor's module with OS locking enabled, then binds its extra exports by reflection
 * into PrivateFunctions. The library name depends on the platform: a DLL on Windows and a shared
 * object elsewhere. Binding uses the base's loadLib and hModule, so it runs after LoadModule.
 * Slots of this module are created as OKSlot.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.pkcs11.okpkcs11
{
	/// <summary>
	/// The vendor's OKpkcs11 module: standard PKCS#11 plus its own exported functions for the
	/// card details. The library is taken from the program's folder.
	/// </summary>
	internal class OKPkcs11 : Pkcs11ModuleBase
	{
		/// <summary>
		/// Holds one delegate per vendor export; each field name must match the exported symbol
		/// exactly, because the constructor looks symbols up by field name.
		/// </summary>
		internal class PrivateFunctions
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_CanSetPUK(uint slotID, out byte canSet);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_MoveCertLast(uint hSession, uint hCertificate);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_UnblockPIN(uint hSession, byte[] pPuk, uint ulPukLen, byte[] pNewPin, uint ulNewPinLen);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_GetATR(uint slotID, [In, Out] byte[] pAtr, ref uint pulAtrLen);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_GetAppletVersion(uint slotID, out int major, out int minor, out int build);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_GetDataInfo(uint slotID, out int available, out int free, out int files, out int longest);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_GetOKeiInfo(uint slotID, [In, Out] uint[] pKeySlots, ref uint pulCount);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_GetP15TokenInfo(uint slotID, out P11.CK_P15_TOKEN_INFO pInfo);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_GetPinPuk(uint slotID, out int pinRetries, out int pinTriesLeft, out int pinMaxRetries, out byte pinSigCanChange, out int pinStatus,
				out int pukRetries, out int pukTriesLeft, out int pukMaxRetries, out byte pukSigCanChange, out int pukStatus);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate uint CK_C_IsJavaCardFamily(uint slotID, byte[] pAtr, uint ulAtrLen, out byte result);

			public CK_C_CanSetPUK C_CanSetPUK;
			public CK_C_MoveCertLast C_MoveCertLast;
			public CK_C_UnblockPIN C_UnblockPIN;
			public CK_C_GetATR C_GetATR;
			public CK_C_GetAppletVersion C_GetAppletVersion;
			public CK_C_GetDataInfo C_GetDataInfo;
			public CK_C_GetOKeiInfo C_GetOKeiInfo;
			public CK_C_GetP15TokenInfo C_GetP15TokenInfo;
			public CK_C_GetPinPuk C_GetPinPuk;
			public CK_C_IsJavaCardFamily C_IsJavaCardFamily;

			/// <summary>
			/// Binds each field to the library's export of the same name; an absent export leaves
			/// the field null.
			/// </summary>
			internal PrivateFunctions(ILoadPkcsLibrary loadLib, IntPtr hModule)
			{
				// GetFields lists only public fields and not nested types, so only the ten C_
				// delegate fields are looked up.
				foreach (FieldInfo f in GetType().GetFields())
				{
					IntPtr p = loadLib.GetProcPtr(hModule, f.Name);
					if (p != IntPtr.Zero)
						f.SetValue(this, Marshal.GetDelegateForFunctionPointer(p, f.FieldType));
				}
			}
		}

		/// <summary>
		/// Any field may be null when the loaded library lacks that export, so it must be checked
		/// before it is invoked.
		/// </summary>
		internal PrivateFunctions privateFunctions;

		public OKPkcs11()
		{
			P11.CK_C_INITIALIZE_ARGS initArgs = new P11.CK_C_INITIALIZE_ARGS();
			// The mutex pointers stay zero, so this flag tells the module to use OS locking for
			// concurrent callers.
			initArgs.flags = P11.CKF_OS_LOCKING_OK;
			string library = TelvaTorEnvironment.Platform == TelvaTorPlatform.WINDOWS ? "okpkcs11.dll" : "libokpkcs11.so";
			LoadModule(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, library), initArgs);
			privateFunctions = new PrivateFunctions(loadLib, hModule);
		}

		protected override Slot CreateSlotInstance(uint slotId, P11.CK_SLOT_INFO info)
		{
			// Makes each slot of this module an OKSlot bound to the module and to that slot's
			// info.
			return new OKSlot(this, slotId, info);
		}
	}
}
