/*
 * Sets the UI culture of the current thread from a "Language" string value. It looks first under
 * the current user's key and then under the local machine key, so a per-user value overrides the
 * machine one. If neither key holds a string, or the name is not a known culture, the default
 * culture stays and the error is ignored.
 */
using System;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;

namespace cz.ralnoria.telvator
{
    class RegTools
    {
        public static void setLanguage()
        {
            try
            {
                RegistryKey key;
                Object language = null;
                key = Registry.CurrentUser.OpenSubKey("Software\\RalnoRia\\TelvaTor");
                if (key != null)
                {
                    language = key.GetValue("Language");
                    key.Close();
                }
                if (key == null || language == null || !(language is string))
                {
                    key = Registry.LocalMachine.OpenSubKey("Software\\RalnoRia\\TelvaTor");
                    if (key != null)
                    {
                        language = key.GetValue("Language");
                        key.Close();
                    }
                }
                if (language != null && language is string)
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo((string)language);
                }
            }
            catch (Exception)
            {
                ; // ignore
            }
        }
    }
}
