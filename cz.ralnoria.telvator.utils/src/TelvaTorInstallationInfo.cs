using cz.ralnoria.telvator.utils.windows;

namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// Product name, version, build time stamp and folder of the installed suite.
    /// </summary>
    public abstract class TelvaTorInstallationInfo
    {
        public string ProductName { get; internal set; }
        public string Version { get; internal set; }
        public string BuildTimestamp { get; internal set; }
        public string Path { get; internal set; }

        /// <summary>
        /// Null when the installation left no record.
        /// </summary>
        public static TelvaTorInstallationInfo ReadInfo()
        {
            TelvaTorInstallationInfo info = new TelvaTorWindowsInstallationInfo();
            if (info.ProductName == null && info.Version == null && info.BuildTimestamp == null && info.Path == null)
                return null;
            return info;
        }
    }
}
