using cz.ralnoria.telvator.utils.windows;

namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// User preferences shared by the programs of the suite.
    /// </summary>
    public abstract class TelvaTorUserSettings
    {
        /// <summary>
        /// Never null. The settings live in the registry, which Mono emulates on other systems,
        /// so the Windows implementation serves everywhere.
        /// </summary>
        public static TelvaTorUserSettings CreateInstance()
        {
            return new TelvaTorWindowsUserSettings();
        }

        /// <summary>
        /// Culture name of the user interface, or null for the system default.
        /// </summary>
        public abstract string Language { get; set; }

        /// <summary>
        /// How long a remembered PIN stays valid, in seconds.
        /// </summary>
        public abstract int PinTimeOut { get; set; }

        public abstract bool UsePinTimeOut { get; set; }

        public abstract bool RememberPin { get; set; }

        public abstract bool ShowPinInfo { get; set; }

        public abstract bool PowerFeaturesEnabled { get; set; }

        /// <summary>
        /// Splits PinTimeOut into hours, minutes and seconds. Returns false when no time-out is
        /// stored.
        /// </summary>
        public bool ReadPinTimeOut(out int hours, out int mins, out int secs)
        {
            int timeOut = PinTimeOut;
            hours = timeOut / 3600;
            mins = timeOut / 60 % 60;
            secs = timeOut % 60;
            return timeOut > 0;
        }

        public void WritePinTimeOut(int hours, int mins, int secs)
        {
            PinTimeOut = (hours * 60 + mins) * 60 + secs;
        }
    }
}
