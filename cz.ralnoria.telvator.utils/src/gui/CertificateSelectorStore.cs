/*
 * Bit flags naming certificate sources that can be combined. All sets all four bits, 0x000F.
 */
using System;

namespace cz.ralnoria.telvator.utils.gui
{
    [Flags]
    public enum CertificateSelectorStore
    {
        WINSTORE_MY = 0x0001,
        WINSTORE_OTHER_PEOPLE = 0x0002,
        CER_FILE = 0x0004,
        PKCS_MODULE = 0x0008,
        All = WINSTORE_MY | WINSTORE_OTHER_PEOPLE | CER_FILE | PKCS_MODULE
    }
}
