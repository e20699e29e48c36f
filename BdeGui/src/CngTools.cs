/*
 * Lists the key names held by one named CNG key storage provider through ncrypt.dll; BDEManager
 * compares these names with the container names of certificates. A null result means the provider
 * is not available. An empty list means the provider is available but holds no keys. Native
 * handles and buffers are released in finally blocks, also when the enumeration returns early.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace cz.ralnoria.telvator
{
    static class CngTools
    {
        /// <summary>
        /// Provider name passed to NCryptOpenStorageProvider; only keys of this provider are
        /// listed.
        /// </summary>
        public const string okProvider = "RalnoRia Key Storage Provider";
        /// <summary>
        /// HRESULT values compared against the int return codes of the ncrypt calls.
        /// </summary>
        public const int NTE_BAD_KEYSET = -2146893802;
        public const int NTE_NO_MORE_ITEMS = -2146893782;

        /////////////////////////////////////////////////////////////////////
        //
        // Structs
        //

        [StructLayout(LayoutKind.Sequential)]
        public struct NCryptKeyName
        {
            /// <summary>
            /// Only pszName is read; the field order mirrors the native key-name structure.
            /// </summary>
            public IntPtr pszName;
            public IntPtr pszAlgid;
            public uint dwLegacyKeySpec;
            public uint dwFlags;
        };

        /////////////////////////////////////////////////////////////////////
        //
        // Functions
        //

        [DllImport("ncrypt.dll")]
        public static extern int NCryptOpenStorageProvider(
            out IntPtr phProvider,
            [MarshalAs(UnmanagedType.LPWStr)]string pszProviderName,
            uint dwFlags);

        // return error codes:
        //          0: ok
        //          NTE_BAD_KEYSET: if provider not available
        [DllImport("ncrypt.dll")]
        public static extern int NCryptEnumKeys(
            IntPtr hProvider,
            [MarshalAs(UnmanagedType.LPWStr)]string pszScope,
            out IntPtr ppKeyName,
            ref IntPtr ppEnumState,
            uint dwFlags);

        // return error codes:
        //          NTE_NO_MORE_ITEMS: no more items to enumerate (not really an error)
        //          NTE_BAD_KEYSET: if provider not available
        [DllImport("ncrypt.dll")]
        public static extern int NCryptFreeBuffer(
            IntPtr pvInput);

        /// <summary>
        /// Releases the provider handle opened by NCryptOpenStorageProvider.
        /// </summary>
        [DllImport("ncrypt.dll")]
        public static extern int NCryptFreeObject(
            IntPtr hObject);

        /////////////////////////////////////////////////////////////////////
        //
        // Utility
        //

        // returns null if provider not available
        public static List<string> enumTelvaTorKeyContainers()
        {
            List<string> keyNames = new List<string>();

            int rv;
            IntPtr hProvider;
            IntPtr pEnumState = IntPtr.Zero;

            // A missing provider yields NTE_BAD_KEYSET and thus null rather than an exception; any
            // other failure is thrown.
            rv = NCryptOpenStorageProvider(out hProvider, okProvider, 0);
            if (rv == NTE_BAD_KEYSET) return null;
            if (rv != 0) throw new Win32Exception(rv);
            try
            {
                while (true)
                {
                    IntPtr pKeyName;
                    // pEnumState starts as zero and is updated by each call, so it must be passed
                    // by reference across the whole loop.
                    rv = NCryptEnumKeys(hProvider, null, out pKeyName, ref pEnumState, 0);
                    if (rv == NTE_NO_MORE_ITEMS) break;
                    if (rv == NTE_BAD_KEYSET) return null;
                    if (rv != 0) throw new Win32Exception(rv);
                    // Each pKeyName is a separate ncrypt buffer: the name is copied to a managed
                    // string and the buffer is freed before the next call.
                    NCryptKeyName keyName = (NCryptKeyName)Marshal.PtrToStructure(pKeyName, typeof(NCryptKeyName));
                    keyNames.Add(Marshal.PtrToStringUni(keyName.pszName));
                    NCryptFreeBuffer(pKeyName);
                }
            }
            finally
            {
                // pEnumState stays zero if no enumeration state was allocated, so it is freed only
                // when set; the provider handle is released in every case, including the early
                // null return.
                if (!pEnumState.Equals(IntPtr.Zero)) NCryptFreeBuffer(pEnumState);
                NCryptFreeObject(hProvider);
            }

            return keyNames;
        }
    }
}
