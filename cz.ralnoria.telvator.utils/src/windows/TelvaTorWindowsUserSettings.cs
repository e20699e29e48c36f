/*
 * Keeps user settings in the registry. Reads try the current user's value first and fall back to
 * the machine-wide value, while the setters shown write only under HKEY_CURRENT_USER. Language
 * sits under the main key. The PIN settings sit under its Common subkey as DWORDs, mapped to int
 * or bool. PowerFeaturesEnabled adds one more default, taken from a Manager subkey. Read errors
 * are swallowed and treated as missing values.
 */
using Microsoft.Win32;

namespace cz.ralnoria.telvator.utils.windows
{
    class TelvaTorWindowsUserSettings : TelvaTorUserSettings
    {
        const string settingGlobalKey = @"HKEY_LOCAL_MACHINE\Software\RalnoRia\TelvaTor";
        const string settingUsersKey = @"HKEY_CURRENT_USER\Software\RalnoRia\TelvaTor";

        const string settingsCommonGlobalKey = @"HKEY_LOCAL_MACHINE\Software\RalnoRia\TelvaTor\Common";
        const string settingsCommonUserKey = @"HKEY_CURRENT_USER\Software\RalnoRia\TelvaTor\Common";

        const string keyPinTimeOut = "PinTimeOut";
        const string keyRememberPin = "RememberPin";
        const string keyShowPinInfo = "ShowPinInfo";
        const string keyUsePinTimeOut = "UsePinTimeOut";

        const string keyLanguage = "Language";

        const string keyPower = "PowerFeatures";

        #region Read methods
        /// <summary>
        /// A user value that isn't a string counts as missing and falls through to the global key.
        /// A null globalKey skips that step. The result is null when neither key holds a string.
        /// </summary>
        string ReadStringSetting(string userKey, string globalKey, string name)
        {
            object o;

            // read value for current user

            try
            {
                o = Registry.GetValue(userKey, name, null);
            }
            catch
            {
                o = null;
            }

            if (o != null && o is string)
                return o as string;

            // if no value for user exists, read global value

            try
            {
                if (globalKey != null)
                    o = Registry.GetValue(globalKey, name, null);
                else
                    o = null;
            }
            catch
            {
                o = null;
            }

            return o as string;
        }

        /// <summary>
        /// Uses the same fallback for REG_DWORD values, which Registry.GetValue returns boxed as
        /// int. Any other type counts as missing, and defaultValue is returned when neither key
        /// holds a DWORD.
        /// </summary>
        int ReadDWORDSetting(string userKey, string globalKey, string name, int defaultValue)
        {
            object o;

            // read value for current user

            try
            {
                o = Registry.GetValue(userKey, name, null);
            }
            catch
            {
                o = null;
            }

            if (o != null && o is int)
                return (int)o;

            // if no value for user exists, read global value

            try
            {
                if (globalKey != null)
                    o = Registry.GetValue(globalKey, name, null);
                else
                    o = null;
            }
            catch
            {
                o = null;
            }

            if (o == null || !(o is int))
                return defaultValue;

            return (int)o;
        }
        #endregion

        #region TelvaTor stuff
        public override string Language
        {
            get
            {
                return ReadStringSetting(settingUsersKey, settingGlobalKey, keyLanguage);
            }

            set
            {
                // Writes only the user key, leaving the machine value as the fallback for reads.
                Registry.SetValue(settingUsersKey, keyLanguage, value);
            }
        }
        #endregion

        #region TelvaTor Common stuff
        int ReadCommonSettingInt(string name, int defaultValue)
        {
            return ReadDWORDSetting(settingsCommonUserKey, settingsCommonGlobalKey, name, defaultValue);
        }

        public override int PinTimeOut
        {
            get
            {
                // Defaults to 0 when neither key holds a DWORD.
                return ReadCommonSettingInt(keyPinTimeOut, 0);
            }

            set
            {
                Registry.SetValue(settingsCommonUserKey, keyPinTimeOut, value);
            }
        }

        public override bool UsePinTimeOut
        {
            get
            {
                // Any nonzero DWORD reads as true. The setter stores 1 or 0.
                return ReadCommonSettingInt(keyUsePinTimeOut, 0) != 0;
            }

            set
            {
                Registry.SetValue(settingsCommonUserKey, keyUsePinTimeOut, value ? 1 : 0);
            }
        }

        public override bool RememberPin
        {
            get
            {
                // Defaults to true when unset, unlike UsePinTimeOut.
                return ReadCommonSettingInt(keyRememberPin, 1) != 0;
            }

            set
            {
                Registry.SetValue(settingsCommonUserKey, keyRememberPin, value ? 1 : 0);
            }
        }

        public override bool ShowPinInfo
        {
            get
            {
                return ReadCommonSettingInt(keyShowPinInfo, 1) != 0;
            }

            set
            {
                Registry.SetValue(settingsCommonUserKey, keyShowPinInfo, value ? 1 : 0);
            }
        }
        #endregion

        public override bool PowerFeaturesEnabled
        {
            get
            {
                // The lookup order is the user main key, then the machine main key, then the
                // user's Manager subkey, then 0. For example, with only Manager\PowerFeatures=1
                // set, the result is true.
                int fallback = ReadDWORDSetting(@"HKEY_CURRENT_USER\Software\RalnoRia\TelvaTor\Manager", null, keyPower, 0);
                return ReadDWORDSetting(settingUsersKey, settingGlobalKey, keyPower, fallback) != 0;
            }

           set
            {
                // Writes the main user key, so later reads find it first and no longer fall back
                // to the Manager value.
                Registry.SetValue(settingUsersKey, keyPower, value ? 1 : 0);
            }
        }
    }
}
