/*
 * Loads a native PKCS#11 library and drives it through its function list. The base constructor
 * picks the Unix or Windows loader first. A subclass constructor then calls LoadModule, which
 * resolves C_GetFunctionList, copies the function table into functions, checks the essential
 * entries and runs C_Initialize; hModule is set only after all of that succeeds. Slot listing and
 * slot events go through that table and wrap raw slot ids with the subclass's CreateSlotInstance.
 * Dispose calls C_Finalize and then frees the library, and does nothing once hModule is zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using cz.ralnoria.telvator.pkcs11.configuration;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// Driver settings: path is required, while path64 is optional and is chosen only in a 64-bit
	/// process when it is non-empty.
	/// </summary>
	internal class GenericPkcs11DriverParams
	{
		[DriverParamField ("fieldPathToP1132", Mandatory = true, SelectFile = DriverParamFieldSelectFileType.DynamicLibrary)]
		public string path;
		[DriverParamField ("fieldPathToP1164", Mandatory = false, SelectFile = DriverParamFieldSelectFileType.DynamicLibrary)]
		public string path64;

		public GenericPkcs11DriverParams ()
		{
			this.path = null;
			this.path64 = null;
		}
	}

	/// <summary>
	/// Manages a PKCS#11 driver module.
	/// </summary>
	public abstract class Pkcs11Module : IDisposable
	{
		// Handle to the DLL loaded at runtime or IntPtr.Zero if DLL not loaded.
		protected IntPtr hModule;
		/// <summary>
		/// Copy of the driver's function table, filled by LoadModule; calls through it are valid
		/// only while the library stays loaded.
		/// </summary>
		internal P11.CK_FUNCTION_LIST functions;
		protected ILoadPkcsLibrary loadLib;
		/// <summary>
		/// Set only after C_Initialize succeeds, so C_Finalize runs at most once per
		/// initialization.
		/// </summary>
		protected bool initialized;

		/// <summary>
		/// Gets list of slots that are available in the system.
		/// </summary>
		/// <param name="onlyWithToken">
		/// Specifies whether function should return only slots with present cards/tokens (true) or all slots (false).
		/// </param>
		public abstract Slot[] GetSlotList (bool onlyWithToken);
		/// <summary>
		/// Waits for a slot event.
		/// </summary>
		/// <param name="dontBlock">
		/// Specifies whether function should return immediately if no slots are available, meaning no slots to get events for. If disabled and no slots are available, method will block until a new slot is added to the module's list of tracked slots.
		/// </param>
		/// <param name="slotId">
		/// Slot ID the event has occured on.
		/// </param>
		/// <returns>
		/// Whether a new event was reported.
		/// </returns>
		public abstract bool WaitForSlotEvent (bool dontBlock, out ulong slotId);
		/// <summary>
		/// Waits for a slot event.
		/// </summary>
		/// <param name="dontBlock">
		/// Specifies whether function should return immediately if no slots are available, meaning no slots to get events for. If disabled and no slots are available, method will block until a new slot is added to the module's list of tracked slots.
		/// </param>
		/// <returns>
		/// Slot the event has occured on or null if no new event was reported.
		/// </returns>
		public abstract Slot WaitForSlotEvent (bool dontBlock);

		public void Dispose()
		{
			// Finalizing must come before FreeLib because the function pointers point into the
			// library; resetting hModule makes a second Dispose a no-op.
			if(hModule != IntPtr.Zero) {
				FinalizePkcsModule();
				loadLib.FreeLib(hModule);
				hModule = IntPtr.Zero;
			}
		}

		protected Pkcs11Module()
		{
			this.initialized = false;

			// This runs before any subclass constructor, so loadLib is ready by the time
			// LoadModule is called.
			switch (TelvaTorEnvironment.Platform) {
			case TelvaTorPlatform.UNIX:
				this.loadLib = new linux.LoadPkcsUnixDl ();
				break;
			case TelvaTorPlatform.WINDOWS:
				this.loadLib = new windows.LoadPkcsDll ();
				break;
			default:
				throw new NotSupportedException ("DLL loading is not supported on this platform.");
			}
		}
		/// <summary>
		/// Finalizes the module - equal to 'C_Finalize' PKCS#11 function
		/// </summary>
		public void FinalizePkcsModule()
		{
			if (this.initialized) {
				functions.C_Finalize(IntPtr.Zero);
				this.initialized = false;
			}
		}

		public Slot[] GetSlotList()
		{
			return GetSlotList(false);
		}
		/// <summary>
		/// Tells whether WaitForSlotEvent() function can be called without having evet tracked slots in the module.
		/// </summary>
		public virtual bool CanWaitForSlotEventWithNoSlots {
			get { return false; }
		}
	}

	/// <summary>
	///  A managed DLL with unmanaged pinvokes to an underlying (native) DLL
	///  'to the extern functions in the external library'
	/// </summary>
	internal abstract class Pkcs11ModuleBase : Pkcs11Module
	{
		protected abstract Slot CreateSlotInstance (uint slotId, P11.CK_SLOT_INFO info);

		protected Pkcs11ModuleBase () {}

		/// <summary>
		/// Allows extensions of this class to change the type of exception for unknown error codes.
		/// </summary>
		public virtual Pkcs11Exception CreateExceptionForUnknownCode (uint rv)
		{
			return Pkcs11Exception.CreateUnknown (rv);
		}

		protected void CheckOK (uint rv)
		{
			if (rv != P11.CKR_OK)
				throw Pkcs11Exception.Create (rv, this);
		}

		private void VerifyFunctionPointer (string name)
		{
			// Reads the delegate field of that name by reflection; a null value counts as a
			// missing entry and aborts loading.
			object p = functions.GetType ().GetField (name).GetValue (functions);
			if (p == null)
				throw new Exception (String.Format (Properties.Resources.exFListNullPtr, name));
		}
		private void VerifyEssentialFunctionPointers ()
		{
			VerifyFunctionPointer ("C_Initialize");
			VerifyFunctionPointer ("C_Finalize");
			VerifyFunctionPointer ("C_GetSlotList");
			VerifyFunctionPointer ("C_WaitForSlotEvent");
		}

		protected void LoadModule(string path, P11.CK_C_INITIALIZE_ARGS initArgs)
		{
			// hModule stays zero until every step succeeds, which is how the finally block tells
			// failure from success.
			hModule = IntPtr.Zero;
			IntPtr hMod = loadLib.LoadLib(path);
			try
			{
				IntPtr listFuncPtr = this.loadLib.GetProcPtr(hMod, "C_GetFunctionList");
				if (listFuncPtr == IntPtr.Zero)
					throw new Exception (Properties.Resources.exNoGetFList);
				P11.CK_C_GetFunctionList getListFunc = (P11.CK_C_GetFunctionList)Marshal.GetDelegateForFunctionPointer(listFuncPtr, typeof(P11.CK_C_GetFunctionList));

				IntPtr list;
				getListFunc (out list);
				if (list == IntPtr.Zero)
					throw new Exception (Properties.Resources.exFListNull);
				functions = (P11.CK_FUNCTION_LIST)Marshal.PtrToStructure (list, typeof(P11.CK_FUNCTION_LIST));
				VerifyEssentialFunctionPointers ();

				// The init arguments are copied to unmanaged memory and freed before CheckOK, so
				// an error code does not leak the buffer.
				IntPtr initArgPtr = Marshal.AllocHGlobal(Marshal.SizeOf(initArgs));
				Marshal.StructureToPtr(initArgs, initArgPtr, false);
				uint res = functions.C_Initialize(initArgPtr);
				Marshal.FreeHGlobal(initArgPtr);
				CheckOK (res);
				initialized = true;

				hModule = hMod;
			}
			finally
			{
				if(hModule == IntPtr.Zero)
				{
					// Any exception or error code above leaves hModule zero, so the library just
					// loaded is freed instead of being kept half-initialized.
					loadLib.FreeLib(hMod);
					hModule = IntPtr.Zero;
				}
			}
		}

		public sealed override Slot[] GetSlotList(bool onlyWithToken)
		{
			// The first call, with a null buffer, only asks the driver for the slot count.
			uint len = 0;
			CheckOK(functions.C_GetSlotList(onlyWithToken ? P11.CK_TRUE : P11.CK_FALSE, null, ref len));
			uint[] slots;
			uint rv;
			while(true)
			{
				// If slots appear between calls, the driver answers CKR_BUFFER_TOO_SMALL with a
				// larger len and the loop retries at that size. For example, 3 are reported, a
				// reader is added, len becomes 4 and a 4-element array is allocated.
				slots = new uint[len];
				rv = functions.C_GetSlotList(onlyWithToken ? P11.CK_TRUE : P11.CK_FALSE, slots, ref len);
				if (rv == P11.CKR_BUFFER_TOO_SMALL)
					continue;
				CheckOK (rv);
				break;
			}

			List<Slot> retval = new List<Slot>();
			// Iterates up to len, which the last call set to the number of ids actually written.
			for(int i = 0; i < len; i++)
			{
				P11.CK_SLOT_INFO info;
				rv = functions.C_GetSlotInfo(slots[i], out info);
				// A slot that vanished since listing is skipped rather than failing the whole
				// list.
				if (rv == P11.CKR_SLOT_ID_INVALID)
					continue;
				CheckOK (rv);
				retval.Add(CreateSlotInstance(slots[i], info));
			}

			return retval.ToArray();
		}

		public sealed override bool WaitForSlotEvent(bool dontBlock, out ulong slotId)
		{
			slotId = 0;
			uint slotIdInt;
			// 1 is CKF_DONT_BLOCK, and the reserved pointer must be null.
			uint rv = this.functions.C_WaitForSlotEvent((uint)(dontBlock ? 1 : 0), out slotIdInt, IntPtr.Zero);
			// A driver without blocking support is emulated by polling the non-blocking call every
			// 250 ms until it reports something other than CKR_NO_EVENT. An unsupported
			// non-blocking request falls through to CheckOK and throws.
			if (rv == P11.CKR_FUNCTION_NOT_SUPPORTED && !dontBlock) {
				rv = this.functions.C_WaitForSlotEvent (1, out slotIdInt, IntPtr.Zero);
				while (rv == P11.CKR_NO_EVENT) {
					System.Threading.Thread.Sleep(250);
					rv = this.functions.C_WaitForSlotEvent (1, out slotIdInt, IntPtr.Zero);
				}
			}
			// No event yields false, with slotId left at 0.
			if (rv == P11.CKR_NO_EVENT)
				return false;
			CheckOK (rv);
			slotId = slotIdInt;
			return true;
		}

		public sealed override Slot WaitForSlotEvent(bool dontBlock)
		{
			P11.CK_SLOT_INFO info;

			ulong slotId;
			if (!this.WaitForSlotEvent (dontBlock, out slotId))
				return null;
			
			uint rv = functions.C_GetSlotInfo ((uint)slotId, out info);
			// A slot removed between the event and this query is reported as null, the same as no
			// event.
			if (rv == P11.CKR_SLOT_ID_INVALID)
				return null;
			CheckOK (rv);
			return CreateSlotInstance ((uint)slotId, info);
		}
	}

	/// <summary>
	///  A managed DLL with unmanaged pinvokes to an underlying (native) DLL
	///  'to the extern functions in the external library'
	/// </summary>
	internal class GenericPkcs11Module : Pkcs11ModuleBase
	{
		protected override Slot CreateSlotInstance (uint slotId, P11.CK_SLOT_INFO info)
		{
			return new GenericPkcs11Slot (this, slotId, info);
		}

		public GenericPkcs11Module(GenericPkcs11DriverParams driverParams)
		{
			// Null mutex callbacks together with CKF_OS_LOCKING_OK let the library use native OS
			// locking for multi-threaded access.
			P11.CK_C_INITIALIZE_ARGS InitArgs = new P11.CK_C_INITIALIZE_ARGS();
			InitArgs.CreateMutex =  IntPtr.Zero;
			InitArgs.DestroyMutex = IntPtr.Zero;
			InitArgs.LockMutex = IntPtr.Zero;
			InitArgs.pReserved = IntPtr.Zero;
			InitArgs.UnlockMutex = IntPtr.Zero;
			InitArgs.flags = P11.CKF_OS_LOCKING_OK;

			// For example, a 64-bit process (IntPtr.Size 8) with an empty path64 uses path, and a
			// 32-bit process always uses path.
			string pathToModule = IntPtr.Size == 8 && !String.IsNullOrEmpty(driverParams.path64) ? driverParams.path64 : driverParams.path;
			if (pathToModule == null)
				throw new ArgumentException("GenericPkcs11DriverParams::path");

			LoadModule(pathToModule, InitArgs);
		}
	}
}
