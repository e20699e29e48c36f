using System;
using cz.ralnoria.telvator.utils.windows;

namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// Installation info with the list of the installed modules.
    /// </summary>
    public abstract class TelvaTorInstallationInfoWithModules : TelvaTorInstallationInfo
    {
        public TelvaTorModule[] Modules { get; internal set; }

        /// <summary>
        /// Null when the module list cannot be had, e.g. without the native okcommon library.
        /// </summary>
        public static TelvaTorInstallationInfoWithModules ReadInfoWithModules()
        {
            try
            {
                return new TelvaTorWindowsInstallationInfoWithModules();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
