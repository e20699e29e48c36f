/*
 * Represents one slot of a loaded module. Descriptive fields are decoded once from CK_SLOT_INFO,
 * while card presence, token info and sessions are queried live through the module's function
 * list. Sessions are opened with C_OpenSession and wrapped by the subclass's
 * CreateSessionInstance.
 */
using System;
using System.Text;

namespace cz.ralnoria.telvator.pkcs11
{
	public abstract class Slot
	{
		internal abstract Session CreateSessionInstance (uint hSession, uint flags);

		protected Pkcs11Module pkcs11;
		protected uint _Id;
		public ulong Id {
			get { return _Id; }
		}
		public readonly string Name;
		public readonly string Manufacturer;
		public readonly ulong HwMajor;
		public readonly ulong HwMinor;
		public readonly ulong FwMajor;
		public readonly ulong FwMinor;

		internal Slot(Pkcs11Module pkcs11, uint Id, P11.CK_SLOT_INFO info)
		{
			this.pkcs11 = pkcs11;
			this._Id = Id;
			// These are space-padded fixed-size fields, so trailing blanks are trimmed.
			Name = Encoding.UTF8.GetString(info.slotDescription).TrimEnd();
			Manufacturer = Encoding.UTF8.GetString(info.manufacturerID).TrimEnd();
			HwMajor = info.hwMajor;
			HwMinor = info.hwMinor;
			FwMajor = info.fwMajor;
			FwMinor = info.fwMinor;
		}

		public override string ToString() { return Name; }

		public static bool operator == (Slot a, Slot b)
		{
			if(object.ReferenceEquals(a, b))
				return true;
			// A null left side equals only a null right side; a non-null left side defers to
			// Equals.
			if((object)a == null)
				return (object)b == null;
			return a.Equals(b);
		}
		public static bool operator != (Slot a, Slot b) { return !(a == b); }

		/// <summary>
		/// Two slots are equal only when they have the same id on the same module instance. The
		/// hash uses the id alone, which stays consistent because equal slots share it.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is Slot
				&& _Id == ((Slot)obj)._Id
				&& object.ReferenceEquals(this.pkcs11, ((Slot)obj).pkcs11);
		}
		public override int GetHashCode() { return _Id.GetHashCode(); }

		internal void CheckOK(uint rv)
		{
			if (rv != P11.CKR_OK)
				throw Pkcs11Exception.Create(rv, pkcs11);
		}

		public bool IsCardPresent { get {
			P11.CK_SLOT_INFO info;
			CheckOK (pkcs11.functions.C_GetSlotInfo (_Id, out info));
			// Queried fresh on every read, so it follows card insertion and removal.
			return (info.flags & P11.CKF_TOKEN_PRESENT) == P11.CKF_TOKEN_PRESENT;
		} }

		internal Session OpenSession(uint flags, IntPtr pApplication, IntPtr Notify)
		{
			uint hSession;
			CheckOK(pkcs11.functions.C_OpenSession(_Id, flags, pApplication, Notify, out hSession));
			return CreateSessionInstance(hSession, flags);
		}

		/// <summary>
		/// Opens new serial session for this slot.
		/// </summary>
		public Session OpenSerialSession(bool readWrite)
		{
			// CKF_SERIAL_SESSION is always set, as PKCS#11 requires; readWrite adds
			// CKF_RW_SESSION.
			return OpenSession (readWrite ? (P11.CKF_RW_SESSION | P11.CKF_SERIAL_SESSION) : P11.CKF_SERIAL_SESSION, IntPtr.Zero, IntPtr.Zero);
		}

		public void CloseAllSessions()
		{
			CheckOK (pkcs11.functions.C_CloseAllSessions(_Id));
		}

		public TokenInfo GetTokenInfo()
		{
			P11.CK_TOKEN_INFO info;
			CheckOK(pkcs11.functions.C_GetTokenInfo(_Id, out info));
			return new TokenInfo(info);
		}

		/// <summary>
		/// Returns whether card formatting is supported on this slot.
		/// </summary>
		public bool HasFormattingSupport { get { return pkcs11 is IPkcs11ModuleWithFormattingSupport; } }

		/// <summary>
		/// Returns <i>IPkcs11ModuleWithFormattingSupport</i> if card formatting is supported on this slot. The value equals to null if formatting is not supported.
		/// </summary>
		public IPkcs11ModuleWithFormattingSupport FormattingSupport { get { return pkcs11 as IPkcs11ModuleWithFormattingSupport; } }

		/// <summary>
		/// Launches the formatting application if card formatting is supported.
		/// </summary>
		public void RunFormattingApplication ()
		{
			// Does nothing when the module lacks formatting support; otherwise it passes the slot
			// Name on.
			if (HasFormattingSupport) FormattingSupport.RunFormattingApplication (Name);
		}
	}
}
