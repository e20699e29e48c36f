/*
 * Binds to a native card detection routine. GetCardDescription takes a card's ATR and a transmit
 * function pointer, and fills a CardDescriptionNative structure. The pointer comes from
 * CtlTransmitProc. On first use, CtlTransmitProc loads okctlayer.dll, resolves CtlTransmitCommand
 * and caches the pointer in a static field, so later reads skip the lookup.
 */
using System.Runtime.InteropServices;
using System;
using System.ComponentModel;

namespace cz.ralnoria.telvator.utils
{
    public static class CardDetectionNative
    {
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = false, SetLastError = true)]
        static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        /// <summary>
        /// The transmitProc argument is a native function pointer such as CtlTransmitProc, and
        /// cardHandle is passed through to it unchanged.
        /// </summary>
        [DllImport("okcarddetection.dll")]
        public static extern ErrorCode GetCardDescription(byte[] ATR, int ATRlength, IntPtr transmitProc, IntPtr cardHandle, out CardDescriptionNative cardDesc);

        public enum ErrorCode : uint
        {
            OK = 0,
            NOT_RECOGNIZED = 0xFFFFFFFF,
            GENERIC_ERR = 0x80F00001
        }

        public struct CardDescriptionNative
        {
            public Int32 CardType;
            public IntPtr cardManagerAID;
            public Int32 cardManagerAIDLength;
            public Int32 ObjectID;
            public Int32 TotalSpace;
        }

        /// <summary>
        /// Zero means not yet resolved. A failed lookup leaves or resets it to zero, so the next
        /// read tries again.
        /// </summary>
        static IntPtr ctlTransmitProc = IntPtr.Zero;

        internal static IntPtr CtlTransmitProc
        {
            get
            {
                if (ctlTransmitProc == IntPtr.Zero)
                {
                    IntPtr hmod = LoadLibrary("okctlayer.dll");
                    // Win32Exception with no arguments reads the last Win32 error, which
                    // SetLastError = true on the import keeps available.
                    if (hmod == IntPtr.Zero)
                        throw new Win32Exception();

                    ctlTransmitProc = GetProcAddress(hmod, "CtlTransmitCommand");
                    // A missing export also throws, and the module handle stays loaded.
                    if (ctlTransmitProc == IntPtr.Zero)
                        throw new Win32Exception();
                }

                return ctlTransmitProc;
            }
        }
    }
}
