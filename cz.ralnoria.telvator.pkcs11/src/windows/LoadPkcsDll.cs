/*
 * Loader over kernel32: LoadLibrary takes the path as Unicode, while GetProcAddress takes export
 * names as ANSI, the only form it accepts.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace cz.ralnoria.telvator.pkcs11.windows
{
	/// <summary>
	/// Loads a PKCS#11 module with LoadLibrary.
	/// </summary>
	internal class LoadPkcsDll : ILoadPkcsLibrary
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr LoadLibrary(string fileName);
		[DllImport("kernel32.dll", CharSet = CharSet.Ansi)] static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
		[DllImport("kernel32.dll")] static extern bool FreeLibrary(IntPtr hModule);

		public IntPtr LoadLib(string path)
		{
			IntPtr h = LoadLibrary(path);
			if (h == IntPtr.Zero)
				throw new Win32Exception(Marshal.GetLastWin32Error(), path);
			return h;
		}

		public IntPtr GetProcPtr(IntPtr hModule, string name)
		{
			// Returns zero for an export the module does not have.
			return GetProcAddress(hModule, name);
		}

		public void FreeLib(IntPtr hModule)
		{
			FreeLibrary(hModule);
		}
	}
}
