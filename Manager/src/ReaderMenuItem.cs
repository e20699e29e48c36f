/*
 * Bit flags for reader menu sections; each member is a distinct bit, so values combine.
 */
using System;

namespace cz.ralnoria.telvator.manager
{
    [Flags]
    public enum ReaderMenuItem
    {
        GENERAL = 1 << 0,
        PKI = 1 << 1,
        DATA = 1 << 2,
        MEMORY = 1 << 3,
        PINPUK = 1 << 4
    }
}
