/*
 * Immutable snapshot of data-object memory figures; the constructor stores total, free, used and
 * header values as given, without checking that they add up.
 */
namespace cz.ralnoria.telvator.pkcs11
{
    public struct DataObjectMemoryInfo
    {
        public readonly long Total;

        public readonly long Free;

        public readonly long Used;

        public readonly long Header;

        public DataObjectMemoryInfo(long tot, long free, long used, long hdr)
        {
            Total = tot;
            Free = free;
            Used = used;
            Header = hdr;
        }
    }
}
