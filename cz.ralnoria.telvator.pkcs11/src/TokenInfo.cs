/*
 * Snapshot of a token's CK_TOKEN_INFO taken at construction. Strings are decoded as UTF-8 and
 * right-trimmed of padding, and numeric fields are copied unchanged, so later token changes need a
 * new GetTokenInfo call. The flag constants mirror the PKCS#11 bit positions and are tested
 * against Flags with a bitwise AND, for example (Flags & CKF_USER_PIN_LOCKED) != 0.
 */
using System;
using System.Text;

namespace cz.ralnoria.telvator.pkcs11
{
	public class TokenInfo
	{
		/// True if the device has its own random number generator.
		public const ulong CKF_RNG				= (1ul << 0);
		/// True if the token is write-protected.
		public const ulong CKF_WRITE_PROTECTED	= (1ul << 1);
		/// True if login is required for a public token object to be visible.
		public const ulong CKF_LOGIN_REQUIRED	= (1ul << 2);
		/// True if the normal user's PIN is initialized.
		public const ulong CKF_USER_PIN_INITIALIZED	= (1ul << 3);
		/// True if the token doesn't need that a session-specific object key (restore key) is created/destroyed when opening/closing a session.
		public const ulong CKF_RESTORE_KEY_NOT_NEEDED = (1ul << 5);
		/// True if the token has its own clock.
		public const ulong CKF_CLOCK_ON_TOKEN        =(1ul << 6);
		/// True if the token has a "protected authentication path" (whatever that is).
		public const ulong CKF_PROTECTED_AUTHENTICATION_PATH = (1ul << 8);
		/// True if dual cryptographic operations are supported
		/// (see Section 11.14, "Dual-function cryptographic operations").
		public const ulong CKF_DUAL_CRYPTO_OPERATIONS = (1ul << 9);
		/// True if the token has been initialized using C_InitializeToken or an equivalent mechanism outside the scope of PKCS #11.
		/// Calling C_InitializeToken when this flag is set will cause the token to be reinitialized.
		public const ulong CKF_TOKEN_INITIALIZED     =(1ul<<10);
		/// True if the token supports secondary authentication for private key objects.
		public const ulong CKF_SECONDARY_AUTHENTICATION = (1ul<<11);
		/// True if an incorrect user login PIN has been entered at least once since the last successful authentication.
		public const ulong CKF_USER_PIN_COUNT_LOW    =(1ul<<16);
		/// True if supplying an incorrect user PIN will it to become locked.
		public const ulong CKF_USER_PIN_FINAL_TRY    =(1ul<<17);
		/// True if the user PIN has been locked. User login to the token is not possible.
		public const ulong CKF_USER_PIN_LOCKED       =(1ul<<18);
		/// True if the user PIN value is the default value set by token initialization or manufacturing,
		/// or the PIN has been expired by the card.
		public const ulong CKF_USER_PIN_TO_BE_CHANGED=(1ul<<19);
		/// True if an incorrect SO PIN has been entered at least once since the last successful authentication.
		public const ulong CKF_SO_PIN_COUNT_LOW      =(1ul<<20);
		/// True if supplying an incorrect SO PIN will it to become locked.
		public const ulong CKF_SO_PIN_FINAL_TRY      =(1ul<<21);
		/// True if the SO PIN has been locked. SO login to the token is not possible.
		public const ulong CKF_SO_PIN_LOCKED         =(1ul<<22);
		/// True if the SO PIN value is the default value set by token initialization or manufacturing,
		/// or the PIN has been expired by the card.
		public const ulong CKF_SO_PIN_TO_BE_CHANGED  =(1ul<<23);

		/// True iff the specified value of memory is unavailable.
		public static bool IsUnavailable(ulong val)
		{
			// True only when every bit of P11.CK_UNAVAILABLE_INFORMATION is set in val, so a value
			// with any of those bits clear counts as available.
			return (val & P11.CK_UNAVAILABLE_INFORMATION) == P11.CK_UNAVAILABLE_INFORMATION;
		}

		public readonly string Label;
		public readonly string ManufacturerID;
		public readonly string Model;
		public readonly string SerialNumber;
		/// <summary>
		/// Raw bit mask. For example, bits 3 and 10 set give 0x408, meaning the token and the user
		/// PIN are both initialized.
		/// </summary>
		public readonly ulong Flags;
		/// <summary>
		/// Counts may hold the unavailable marker instead of a real number, so check them with
		/// IsUnavailable before comparing or subtracting.
		/// </summary>
		public readonly ulong MaxSessionCount;
		public readonly ulong SessionCount;
		public readonly ulong MaxRwSessionCount;
		public readonly ulong RwSessionCount;
		/// <summary>
		/// Shared by all PINs of the token; OKSlot reuses these bounds for both the PIN and the
		/// PUK.
		/// </summary>
		public readonly ulong MaxPinLen;
		public readonly ulong MinPinLen;
		/// <summary>
		/// The memory sizes may also be unavailable, so compute used memory only after both total
		/// and free pass IsUnavailable.
		/// </summary>
		public readonly ulong TotalPublicMemory;
		public readonly ulong FreePublicMemory;
		public readonly ulong TotalPrivateMemory;
		public readonly ulong FreePrivateMemory;
		public readonly ulong HwMajor;
		public readonly ulong HwMinor;
		public readonly ulong FwMajor;
		public readonly ulong FwMinor;

		internal TokenInfo(P11.CK_TOKEN_INFO info)
		{
			// TrimEnd removes the blank padding PKCS#11 puts into fixed-length text fields.
			Label     = P11.DecodeString(info.label, Encoding.UTF8).TrimEnd();
			ManufacturerID = P11.DecodeString(info.manufacturerID, Encoding.UTF8).TrimEnd();
			Model = P11.DecodeString(info.model, Encoding.UTF8).TrimEnd();
			SerialNumber = P11.DecodeString(info.serialNumber, Encoding.UTF8).TrimEnd();
			Flags = info.flags;
			MaxSessionCount = info.ulMaxSessionCount;
			SessionCount = info.ulSessionCount;
			MaxRwSessionCount = info.ulMaxRwSessionCount;
			RwSessionCount = info.ulRwSessionCount;
			MaxPinLen = info.ulMaxPinLen;
			MinPinLen = info.ulMinPinLen;
			TotalPublicMemory = info.ulTotalPublicMemory;
			FreePublicMemory = info.ulFreePublicMemory;
			TotalPrivateMemory = info.ulTotalPrivateMemory;
			FreePrivateMemory = info.ulFreePrivateMemory;
			// Only the major and minor parts of each version are kept.
			HwMajor = info.hardwareVersion.major;
			HwMinor = info.hardwareVersion.minor;
			FwMajor = info.firmwareVersion.major;
			FwMinor = info.firmwareVersion.minor;
		}
	}
}
