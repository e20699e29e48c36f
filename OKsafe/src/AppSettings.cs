/*
 * Keeps the application's settings in a key/value config file, which is read from the working
 * directory the first time the class is used. The static constructor loads the auto-type hotkey,
 * the speed mode and three per-speed pause values. Each falls back to a built-in default when its
 * key is missing or cannot be parsed, and AutoTypePauzeInMS picks one of the three pauses by the
 * current mode. The backup, debug-file and close-message properties read or write the config on
 * every access, and backup keys get a per-provider suffix. config.Save is called only from Save,
 * which first copies the hotkey and speed back into the config.
 */
using System;
using cz.ralnoria.telvator.utils.configuration;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe
{
    internal static class AppSettings
    {
        static readonly string FILENAME = "safe.conf";
        /// <summary>
        /// Static field initializers run before the static constructor body, so config is already
        /// read when the Load calls below use it.
        /// </summary>
        static ConfigFile config = ConfigFile.Read(FILENAME, ConfigFileLocation.WORKING_DIRECTORY);

        public static Keys AutoTypeHotKey { get; set; }
        public static AutoTypeSpeed AutoTypeSpeed { get; set; }
        /// <summary>
        /// The three pause values have private setters and Save never writes them back, so they
        /// change only by editing the config file.
        /// </summary>
        public static int AutoTypeSpeedSlow { get; private set; }
        public static int AutoTypeSpeedNormal { get; private set; }
        public static int AutoTypePauzeInMS 
        { 
            get 
            {
                // Any speed value other than SLOW or FAST, including an undefined enum value, uses
                // the normal pause. With the defaults, SLOW gives 100, NORMAL 50 and FAST 8.
                switch (AutoTypeSpeed)
                {
                    case AutoTypeSpeed.SLOW:
                        return AutoTypeSpeedSlow;
                    case AutoTypeSpeed.FAST:
                        return AutoTypeSpeedFast;
                    case AutoTypeSpeed.NORMAL:
                    default:
                        return AutoTypeSpeedNormal;
                }
            }
        }
        public static int AutoTypeSpeedFast { get; private set; }

        static AppSettings()
        {
            // Keys is a flags enum, so ToString in Save writes a combination such as "Q, Control,
            // Alt", and Enum.Parse reads that text back. A missing or invalid value gives
            // Ctrl+Alt+Q.
            AutoTypeHotKey = Load<Keys>("safe.autotype.hotkey", Keys.Control | Keys.Alt | Keys.Q);
            AutoTypeSpeed = Load<AutoTypeSpeed>("safe.autotype.speed", AutoTypeSpeed.NORMAL);
            AutoTypeSpeedSlow = Load("safe.autotype.speed.slow", 100);
            AutoTypeSpeedNormal = Load("safe.autotype.speed.normal", 50);
            AutoTypeSpeedFast = Load("safe.autotype.speed.fast", 8);
        }

        /// <summary>
        /// The backup and close-message setters change config immediately, but those changes reach
        /// the file only when this method runs config.Save.
        /// </summary>
        public static void Save()
        {
            config["safe.autotype.hotkey"] = AutoTypeHotKey.ToString();
            config["safe.autotype.speed"] = AutoTypeSpeed.ToString();

            config.Save();
        }

        private static String Load(String key, String defaultValue)
        {
            try
            {
                return config[key];
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Int32.Parse throws on null, non-numeric or out-of-range text, and each of these cases
        /// returns the default.
        /// </summary>
        private static int Load(String key, int defaultValue)
        {
            try
            {
                return Int32.Parse(config[key]);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Only enum types are parsed. For any other T, the NotSupportedException is caught like a
        /// parse failure and the default is returned. Enum.Parse here is case-sensitive and also
        /// accepts numeric text.
        /// </summary>
        private static T Load<T>(String key, T defaultValue)
        {
            try
            {
                Type type = typeof(T);
                if (type.IsEnum)
                {
                    return (T)Enum.Parse(typeof(T), config[key]);
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns null when the key was never set or its text does not parse. Both the ToString in
        /// the setter and DateTime.Parse use the current culture.
        /// </summary>
        internal static DateTime? GetBackupLastTime(IDataProvider provider)
        {
            try
            {
                return DateTime.Parse(config["safe.backup.lastTime." + GetProviderUniqID(provider)]);
            }
            catch
            {
                return null;
            }
        }

        internal static void SetBackupLastTime(IDataProvider provider, DateTime datetime)
        {
            config["safe.backup.lastTime." + GetProviderUniqID(provider)] = datetime.ToString();
        }

        internal static string GetBackupFolder(IDataProvider provider)
        {
            try
            {
                return config["safe.backup.folder." + GetProviderUniqID(provider)];
            }
            catch
            {
                return null;
            }
        }

        internal static void SetBackupFolder(IDataProvider provider, string folder)
        {
            config["safe.backup.folder." + GetProviderUniqID(provider)] = folder;
        }

        /// <summary>
        /// Stored as a tick count. The 30-day default equals 25,920,000,000,000 ticks (30 ×
        /// 864,000,000,000).
        /// </summary>
        internal static TimeSpan BackupPeriod
        {
            get
            {
                try
                {
                    return TimeSpan.FromTicks(Int64.Parse(config["safe.backup.period"]));
                }
                catch
                {
                    return TimeSpan.FromDays(30);
                }
            }
            set
            {
                config["safe.backup.period"] = value.Ticks.ToString();
            }
        }

        /// <summary>
        /// Combines the provider name with the creation ticks of its database, e.g. name "Card"
        /// with ticks 100 gives "Card_100". If Database or CreatedDateTime is null, the exception
        /// is caught and the name alone is used.
        /// </summary>
        private static string GetProviderUniqID(IDataProvider provider)
        {
            string res;
            try
            {
                res = String.Format("{0}_{1}", provider.Name, provider.Database.CreatedDateTime.Value.Ticks);
            }
            catch
            {
                res = provider.Name;
            }
            return res;
        }

        /// <summary>
        /// Output file for debugging. Defaults to OKsafe.debug.txt when not configured.
        /// </summary>
        internal static string DebugFile
        {
            get
            {
                try
                {
                    // An empty or null configured value, or a failed lookup, gives the default
                    // file name.
                    if (config["safe.debug.file"] == null ||
                        config["safe.debug.file"] == "")
                    {
                        return "OKsafe.debug.txt";
                    }
                    else
                    {
                        return config["safe.debug.file"];
                    }
                }
                catch
                {
                    return "OKsafe.debug.txt";
                }
            }
        }

        internal static bool DoNotShowCloseMessage
        {
            get
            {
                try
                {
                    // Boolean.Parse accepts "True" or "False" in any case, which matches what the
                    // setter writes with value.ToString.
                    return Boolean.Parse(config["safe.not_show_close_message"]);
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                config["safe.not_show_close_message"] = value.ToString();
            }
        }
    }
}
