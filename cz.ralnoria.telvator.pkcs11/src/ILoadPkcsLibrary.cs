using System;

namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// The operating system's loader of dynamic libraries.
	/// </summary>
	public interface ILoadPkcsLibrary
	{
		/// <summary>Loads the library; throws when it cannot be loaded.</summary>
		IntPtr LoadLib(string path);
		/// <summary>Address of an exported function, IntPtr.Zero if there is none.</summary>
		IntPtr GetProcPtr(IntPtr hModule, string name);
		void FreeLib(IntPtr hModule);
	}
}
