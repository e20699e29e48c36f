/*
 * Fills installation details from string values under
 * HKEY_LOCAL_MACHINE\Software\RalnoRia\TelvaTor.
 */
using System;
using Microsoft.Win32;

namespace cz.ralnoria.telvator.utils.windows
{
    class TelvaTorWindowsInstallationInfo : TelvaTorInstallationInfo
    {
        internal TelvaTorWindowsInstallationInfo()
        {
            Read(this);
        }

        /// <summary>
        /// Static, so that TelvaTorWindowsInstallationInfoWithModules can fill its own instance
        /// too. A missing key or any read error leaves the fields untouched, and a value that isn't
        /// a string becomes null through as.
        /// </summary>
        internal static void Read(TelvaTorInstallationInfo instance)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\RalnoRia\TelvaTor");
                if (rk != null)
                {
                    instance.ProductName = rk.GetValue("TelvaTorProduct") as string;
                    instance.Version = rk.GetValue("TelvaTorVersion") as string;
                    instance.BuildTimestamp = rk.GetValue("TelvaTorBuildTimestamp") as string;
                    instance.Path = rk.GetValue("TelvaTorPath") as string;
                    rk.Close();
                }
            }
            catch
            {
                // no exception thrown
            }
        }
    }
}
