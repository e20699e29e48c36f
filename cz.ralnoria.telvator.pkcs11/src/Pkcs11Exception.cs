using System;
using cz.ralnoria.telvator.pkcs11.Properties;

namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// A PKCS#11 function failed; ErrorCode is its CKR_* return value.
	/// </summary>
	public class Pkcs11Exception : Exception
	{
		private readonly uint errorCode;

		public uint ErrorCode { get { return errorCode; } }

		protected Pkcs11Exception(uint rv, string message)
			: base(message)
		{
			this.errorCode = rv;
		}

		public static Pkcs11Exception Create(uint rv, Pkcs11Module module)
		{
			return Create(rv, P11.CKU_USER, module);
		}

		/// <summary>
		/// The user type chooses the wording of PIN errors: the user's PIN or the PUK (SO PIN).
		/// Codes without a text of their own are left to the module.
		/// </summary>
		public static Pkcs11Exception Create(uint rv, uint userType, Pkcs11Module module)
		{
			bool so = userType == P11.CKU_SO;
			string msg;
			switch (rv)
			{
				case P11.CKR_PIN_INCORRECT: msg = so ? Resources.exPukIncorrect : Resources.exPinIncorrect; break;
				case P11.CKR_PIN_LOCKED: msg = so ? Resources.exPukLocked : Resources.exPinLocked; break;
				case P11.CKR_PIN_INVALID: msg = Resources.exPinInvalid; break;
				case P11.CKR_PIN_LEN_RANGE: msg = Resources.exPinLenRange; break;
				case P11.CKR_TOKEN_NOT_PRESENT: msg = Resources.exTokenNotPresent; break;
				case P11.CKR_DEVICE_REMOVED: msg = Resources.exDeviceRemoved; break;
				case P11.CKR_DEVICE_MEMORY: msg = Resources.exDeviceMemory; break;
				case P11.CKR_USER_NOT_LOGGED_IN: msg = Resources.exUserNotLoggedIn; break;
				default:
					Pkcs11ModuleBase m = module as Pkcs11ModuleBase;
					return m != null ? m.CreateExceptionForUnknownCode(rv) : CreateUnknown(rv);
			}
			return new Pkcs11Exception(rv, msg);
		}

		public static Pkcs11Exception CreateUnknown(uint rv)
		{
			return new Pkcs11Exception(rv, String.Format(Resources.exPkcs11Error, rv));
		}
	}
}
