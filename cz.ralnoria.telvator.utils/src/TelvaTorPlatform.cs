/*
 * Enumerates operating system families, with UNKNOWN as the default zero value.
 */
using Microsoft.Win32;

namespace cz.ralnoria.telvator.utils
{
	public enum TelvaTorPlatform
	{
		UNKNOWN,
		WINDOWS,
		UNIX,
		MacOSX
	}
}
