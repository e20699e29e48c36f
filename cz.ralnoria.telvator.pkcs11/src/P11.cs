/*
 * Mirrors the PKCS#11 C interface for the layer above: attribute, class, flag, user-type and
 * return-code constants, the structs the module fills in, and one delegate per called function.
 * Struct fields keep the C declaration order because sequential layout maps each field onto the
 * native struct by position. When the module's table is marshalled into CK_FUNCTION_LIST, each
 * delegate field wraps the function at that slot. DecodeString turns the fixed byte arrays of the
 * info structs into text.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// PKCS#11 v2.20 constants and native types. CK_ULONG is a 32-bit <c>uint</c> everywhere
	/// (the module must be built so), the function list keeps the standard order.
	/// </summary>
	internal static class P11
	{
		/// <summary>
		/// CK_BBOOL is one byte, so boolean attributes and the tokenPresent argument of
		/// C_GetSlotList take these byte values rather than a .NET bool.
		/// </summary>
		public const byte CK_TRUE = 1;
		public const byte CK_FALSE = 0;

		/// <summary>
		/// Attribute types for templates; CKA_CLASS holds one of the CKO_ values below as a
		/// CK_ULONG.
		/// </summary>
		public const uint CKA_CLASS = 0x0;
		public const uint CKA_TOKEN = 0x1;
		public const uint CKA_PRIVATE = 0x2;
		public const uint CKA_LABEL = 0x3;
		public const uint CKA_APPLICATION = 0x10;
		public const uint CKA_VALUE = 0x11;
		public const uint CKA_CERTIFICATE_TYPE = 0x80;
		public const uint CKA_KEY_TYPE = 0x100;
		public const uint CKA_SUBJECT = 0x101;
		public const uint CKA_ID = 0x102;
		public const uint CKA_ENCRYPT = 0x104;
		public const uint CKA_DECRYPT = 0x105;
		public const uint CKA_WRAP = 0x106;
		public const uint CKA_UNWRAP = 0x107;
		public const uint CKA_SIGN = 0x108;
		public const uint CKA_VERIFY = 0x10A;
		public const uint CKA_MODULUS = 0x120;
		public const uint CKA_MODULUS_BITS = 0x121;
		public const uint CKA_PUBLIC_EXPONENT = 0x122;
		public const uint CKA_PRIVATE_EXPONENT = 0x123;
		public const uint CKA_PRIME_1 = 0x124;
		public const uint CKA_PRIME_2 = 0x125;
		public const uint CKA_EXPONENT_1 = 0x126;
		public const uint CKA_EXPONENT_2 = 0x127;
		public const uint CKA_COEFFICIENT = 0x128;

		public const uint CKC_X_509 = 0;

		public const uint CKO_DATA = 0;
		public const uint CKO_CERTIFICATE = 1;
		public const uint CKO_PUBLIC_KEY = 2;
		public const uint CKO_PRIVATE_KEY = 3;

		/// <summary>
		/// CKF_OS_LOCKING_OK and CKF_RW_SESSION share 0x2 because they belong to different flag
		/// sets: initialize arguments and C_OpenSession flags. CKF_TOKEN_PRESENT is tested in
		/// CK_SLOT_INFO.flags.
		/// </summary>
		public const uint CKF_TOKEN_PRESENT = 0x1;
		public const uint CKF_OS_LOCKING_OK = 0x2;
		public const uint CKF_RW_SESSION = 0x2;
		/// <summary>
		/// Every C_OpenSession needs CKF_SERIAL_SESSION; a read-write session ORs in
		/// CKF_RW_SESSION, giving 0x6.
		/// </summary>
		public const uint CKF_SERIAL_SESSION = 0x4;

		/// <summary>
		/// Takes no parameter, so CK_MECHANISM.pParameter stays zero with ulParameterLen 0.
		/// </summary>
		public const uint CKM_RSA_PKCS = 1;

		public const uint CKU_SO = 0;
		public const uint CKU_USER = 1;

		/// <summary>
		/// CK_RV codes returned by every delegate below; anything other than CKR_OK is not plain
		/// success.
		/// </summary>
		public const uint CKR_OK = 0;
		public const uint CKR_SLOT_ID_INVALID = 0x3;
		public const uint CKR_NO_EVENT = 0x8;
		public const uint CKR_ATTRIBUTE_SENSITIVE = 0x11;
		public const uint CKR_ATTRIBUTE_TYPE_INVALID = 0x12;
		public const uint CKR_DEVICE_MEMORY = 0x31;
		public const uint CKR_DEVICE_REMOVED = 0x32;
		public const uint CKR_FUNCTION_NOT_SUPPORTED = 0x54;
		public const uint CKR_PIN_INCORRECT = 0xA0;
		public const uint CKR_PIN_INVALID = 0xA1;
		public const uint CKR_PIN_LEN_RANGE = 0xA2;
		public const uint CKR_PIN_LOCKED = 0xA4;
		public const uint CKR_TOKEN_NOT_PRESENT = 0xE0;
		public const uint CKR_USER_ALREADY_LOGGED_IN = 0x100;
		public const uint CKR_USER_NOT_LOGGED_IN = 0x101;
		/// <summary>
		/// Returned when an output array is shorter than the result; the needed length is still
		/// written to the length argument.
		/// </summary>
		public const uint CKR_BUFFER_TOO_SMALL = 0x150;

		/// <summary>
		/// All bits of a 32-bit CK_ULONG; token counters use it for a value the token does not
		/// report, and C_GetAttributeValue uses it as the length of an attribute it cannot return.
		/// </summary>
		public const uint CK_UNAVAILABLE_INFORMATION = 0xFFFFFFFF;

		/// <summary>CryptoAPI provider type of the card's CSP.</summary>
		public const uint PROV_RSA_FULL = 1;

		/// <summary>
		/// Decodes a fixed-size text field up to its first NUL; the caller trims the space padding.
		/// </summary>
		public static string DecodeString(byte[] field, Encoding enc)
		{
			// A null field gives the empty string instead of an exception.
			if (field == null)
				return "";
			// With no NUL the whole array counts. Example: bytes 'A','B',0,'C' give "AB"; bytes
			// 'A','B',' ',' ' give "AB  " for the caller to trim.
			int len = Array.IndexOf(field, (byte)0);
			return enc.GetString(field, 0, len < 0 ? field.Length : len);
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct CK_VERSION
		{
			public byte major;
			public byte minor;
		}

		/// <summary>
		/// The two versions are kept as four loose bytes, which lays out the same as two two-byte
		/// CK_VERSION fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CK_SLOT_INFO
		{
			/// <summary>
			/// ByValArray with SizeConst inlines the fixed C arrays, so marshalling copies exactly
			/// this many space-padded bytes.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] slotDescription;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] manufacturerID;
			public uint flags;
			public byte hwMajor;
			public byte hwMinor;
			public byte fwMajor;
			public byte fwMinor;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct CK_TOKEN_INFO
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] label;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] manufacturerID;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] model;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] serialNumber;
			public uint flags;
			public uint ulMaxSessionCount;
			public uint ulSessionCount;
			public uint ulMaxRwSessionCount;
			public uint ulRwSessionCount;
			/// <summary>
			/// A PIN outside these bounds makes C_InitPIN or C_SetPIN return CKR_PIN_LEN_RANGE.
			/// </summary>
			public uint ulMaxPinLen;
			public uint ulMinPinLen;
			public uint ulTotalPublicMemory;
			public uint ulFreePublicMemory;
			public uint ulTotalPrivateMemory;
			public uint ulFreePrivateMemory;
			public CK_VERSION hardwareVersion;
			public CK_VERSION firmwareVersion;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] utcTime;
		}

		/// <summary>
		/// Zero mutex pointers plus CKF_OS_LOCKING_OK in flags let the module use the operating
		/// system's own locking; pReserved must stay zero.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CK_C_INITIALIZE_ARGS
		{
			public IntPtr CreateMutex;
			public IntPtr DestroyMutex;
			public IntPtr LockMutex;
			public IntPtr UnlockMutex;
			public uint flags;
			public IntPtr pReserved;
		}

		/// <summary>
		/// Passed by ref to C_DecryptInit; pParameter points at ulParameterLen bytes of parameters,
		/// or is zero.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CK_MECHANISM
		{
			public uint mechanism;
			public IntPtr pParameter;
			public uint ulParameterLen;
		}

		/// <summary>
		/// OK vendor: the PKCS#15 issuer and holder ids, space or NUL padded.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CK_P15_TOKEN_INFO
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] issuerID;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] holderID;
		}

		/// <summary>
		/// Every function is Cdecl and returns a CK_RV; out and ref parameters map to the C
		/// pointers the module writes through.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_GetFunctionList(out IntPtr ppFunctionList);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_Initialize(IntPtr pInitArgs);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_Finalize(IntPtr pReserved);
		/// <summary>
		/// Per the standard, a null pSlotList asks only for the count in pulCount; a second call
		/// with an array of that size fills it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_GetSlotList(byte tokenPresent, [In, Out] uint[] pSlotList, ref uint pulCount);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_GetSlotInfo(uint slotID, out CK_SLOT_INFO pInfo);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_GetTokenInfo(uint slotID, out CK_TOKEN_INFO pInfo);
		/// <summary>
		/// PINs go as byte arrays with an explicit length, so no NUL terminator is needed.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_InitPIN(uint hSession, byte[] pPin, uint ulPinLen);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_SetPIN(uint hSession, byte[] pOldPin, uint ulOldLen, byte[] pNewPin, uint ulNewLen);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_OpenSession(uint slotID, uint flags, IntPtr pApplication, IntPtr Notify, out uint phSession);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_CloseSession(uint hSession);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_CloseAllSessions(uint slotID);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_Login(uint hSession, uint userType, byte[] pPin, uint ulPinLen);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_Logout(uint hSession);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_CreateObject(uint hSession, IntPtr pTemplate, uint ulCount, out uint phObject);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_DestroyObject(uint hSession, uint hObject);
		/// <summary>
		/// A template entry with a zero value pointer gets only its length filled in; an attribute
		/// that cannot be returned gets CK_UNAVAILABLE_INFORMATION as its length.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_GetAttributeValue(uint hSession, uint hObject, IntPtr pTemplate, uint ulCount);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_SetAttributeValue(uint hSession, uint hObject, IntPtr pTemplate, uint ulCount);
		/// <summary>
		/// Only one search runs per session at a time; it must end with C_FindObjectsFinal before
		/// another starts.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_FindObjectsInit(uint hSession, IntPtr pTemplate, uint ulCount);
		/// <summary>
		/// The single out handle holds one object, so ulMaxObjectCount must be 1; a pulObjectCount
		/// of 0 means the search is exhausted.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_FindObjects(uint hSession, out uint phObject, uint ulMaxObjectCount, out uint pulObjectCount);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_FindObjectsFinal(uint hSession);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_DecryptInit(uint hSession, ref CK_MECHANISM pMechanism, uint hKey);
		/// <summary>
		/// With pData null, only the needed length comes back in pulDataLen; a successful call ends
		/// the operation C_DecryptInit began.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_Decrypt(uint hSession, byte[] pEncryptedData, uint ulEncryptedDataLen, [In, Out] byte[] pData, out uint pulDataLen);
		/// <summary>
		/// Blocks until a slot event unless flags ask it not to; in that case it gives CKR_NO_EVENT
		/// when none is pending.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate uint CK_C_WaitForSlotEvent(uint flags, out uint pSlot, IntPtr pReserved);

		/// <summary>
		/// CK_FUNCTION_LIST in the standard v2.20 order; the functions the layer does not call are
		/// kept as plain pointers.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CK_FUNCTION_LIST
		{
			public CK_VERSION version;
			public CK_C_Initialize C_Initialize;
			public CK_C_Finalize C_Finalize;
			/// <summary>
			/// Unused entries stay pointer-sized so later fields keep their offsets; dropping one
			/// would shift every later delegate onto the wrong function.
			/// </summary>
			public IntPtr C_GetInfo;
			public IntPtr C_GetFunctionList;
			public CK_C_GetSlotList C_GetSlotList;
			public CK_C_GetSlotInfo C_GetSlotInfo;
			public CK_C_GetTokenInfo C_GetTokenInfo;
			public IntPtr C_GetMechanismList;
			public IntPtr C_GetMechanismInfo;
			public IntPtr C_InitToken;
			public CK_C_InitPIN C_InitPIN;
			public CK_C_SetPIN C_SetPIN;
			public CK_C_OpenSession C_OpenSession;
			public CK_C_CloseSession C_CloseSession;
			public CK_C_CloseAllSessions C_CloseAllSessions;
			public IntPtr C_GetSessionInfo;
			public IntPtr C_GetOperationState;
			public IntPtr C_SetOperationState;
			public CK_C_Login C_Login;
			public CK_C_Logout C_Logout;
			public CK_C_CreateObject C_CreateObject;
			public IntPtr C_CopyObject;
			public CK_C_DestroyObject C_DestroyObject;
			public IntPtr C_GetObjectSize;
			public CK_C_GetAttributeValue C_GetAttributeValue;
			public CK_C_SetAttributeValue C_SetAttributeValue;
			public CK_C_FindObjectsInit C_FindObjectsInit;
			public CK_C_FindObjects C_FindObjects;
			public CK_C_FindObjectsFinal C_FindObjectsFinal;
			public IntPtr C_EncryptInit;
			public IntPtr C_Encrypt;
			public IntPtr C_EncryptUpdate;
			public IntPtr C_EncryptFinal;
			public CK_C_DecryptInit C_DecryptInit;
			public CK_C_Decrypt C_Decrypt;
			public IntPtr C_DecryptUpdate;
			public IntPtr C_DecryptFinal;
			public IntPtr C_DigestInit;
			public IntPtr C_Digest;
			public IntPtr C_DigestUpdate;
			public IntPtr C_DigestKey;
			public IntPtr C_DigestFinal;
			public IntPtr C_SignInit;
			public IntPtr C_Sign;
			public IntPtr C_SignUpdate;
			public IntPtr C_SignFinal;
			public IntPtr C_SignRecoverInit;
			public IntPtr C_SignRecover;
			public IntPtr C_VerifyInit;
			public IntPtr C_Verify;
			public IntPtr C_VerifyUpdate;
			public IntPtr C_VerifyFinal;
			public IntPtr C_VerifyRecoverInit;
			public IntPtr C_VerifyRecover;
			public IntPtr C_DigestEncryptUpdate;
			public IntPtr C_DecryptDigestUpdate;
			public IntPtr C_SignEncryptUpdate;
			public IntPtr C_DecryptVerifyUpdate;
			public IntPtr C_GenerateKey;
			public IntPtr C_GenerateKeyPair;
			public IntPtr C_WrapKey;
			public IntPtr C_UnwrapKey;
			public IntPtr C_DeriveKey;
			public IntPtr C_SeedRandom;
			public IntPtr C_GenerateRandom;
			public IntPtr C_GetFunctionStatus;
			public IntPtr C_CancelFunction;
			public CK_C_WaitForSlotEvent C_WaitForSlotEvent;
		}
	}
}
