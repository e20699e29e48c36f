/*
 * Loader over libdl: RTLD_NOW resolves all of the module's symbols at load time, so missing
 * dependencies fail in LoadLib rather than at a later call.
 */
using System;
using System.Runtime.InteropServices;

namespace cz.ralnoria.telvator.pkcs11.linux
{
	/// <summary>
	/// Loads a PKCS#11 module with dlopen.
	/// </summary>
	internal class LoadPkcsUnixDl : ILoadPkcsLibrary
	{
		const int RTLD_NOW = 2;

		[DllImport("libdl.so.2")] static extern IntPtr dlopen(string fileName, int flags);
		[DllImport("libdl.so.2")] static extern IntPtr dlsym(IntPtr handle, string symbol);
		[DllImport("libdl.so.2")] static extern int dlclose(IntPtr handle);
		[DllImport("libdl.so.2")] static extern IntPtr dlerror();

		public IntPtr LoadLib(string path)
		{
			IntPtr h = dlopen(path, RTLD_NOW);
			if (h == IntPtr.Zero)
				throw new DllNotFoundException(Marshal.PtrToStringAnsi(dlerror()) ?? path);
			return h;
		}

		public IntPtr GetProcPtr(IntPtr hModule, string name)
		{
			// dlsym returns zero for a symbol the module does not export.
			return dlsym(hModule, name);
		}

		public void FreeLib(IntPtr hModule)
		{
			dlclose(hModule);
		}
	}
}
