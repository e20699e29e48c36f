using System;
using System.IO;

namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// Facts about the system the suite runs on.
    /// </summary>
    public static class TelvaTorEnvironment
    {
        /// <summary>
        /// Mono reports Mac OS X as Unix, so the Mac system folder tells the two apart.
        /// </summary>
        public static TelvaTorPlatform Platform
        {
            get
            {
                switch (Environment.OSVersion.Platform)
                {
                    case PlatformID.Win32NT:
                    case PlatformID.Win32Windows:
                    case PlatformID.Win32S:
                    case PlatformID.WinCE:
                        return TelvaTorPlatform.WINDOWS;
                    case PlatformID.MacOSX:
                        return TelvaTorPlatform.MacOSX;
                    case PlatformID.Unix:
                        return Directory.Exists("/System/Library/CoreServices") ? TelvaTorPlatform.MacOSX : TelvaTorPlatform.UNIX;
                    default:
                        return TelvaTorPlatform.UNKNOWN;
                }
            }
        }
    }
}
