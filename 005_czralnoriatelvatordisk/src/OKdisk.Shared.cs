using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.disk
{
    static partial class OKdisk
    {
        /// <summary>
        /// klíč v registry pro uložení dat
        /// </summary>
        public const string REGKEY = @"Software\RalnoRia\TelvaTor\OKdisk";

        /// <summary>tady bude uložen PKCS#11 modul pro celou dobu existence aplikace</summary>
        internal static Pkcs11Module PkcsModule;
        /// <summary>tady bude uložen PKCS#11 monitor pro celou dobu existence aplikace</summary>
        internal static SlotEventMonitor SlotMonitor;
    }
}
