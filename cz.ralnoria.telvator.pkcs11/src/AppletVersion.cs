/*
 * Immutable three-part version number; ToString joins major, minor and build with dots, so 2, 1
 * and 30 print as "2.1.30".
 */
namespace cz.ralnoria.telvator.pkcs11
{
    public struct AppletVersion
    {
        public readonly long Major;

        public readonly long Minor;

        public readonly long Build;

        public AppletVersion(long major, long minor, long build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public override string ToString()
        {
            return Major.ToString() + "." + Minor.ToString() + "." + Build.ToString();
        }
    }
}
