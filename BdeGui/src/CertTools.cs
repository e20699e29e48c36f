/*
 * Reads the key-provider property of a certificate through crypt32, so that BDEManager can learn
 * which key container holds its private key. getKeyProvInfo uses the two-call pattern: the first
 * call only reports the buffer size, and the second fills an unmanaged buffer that is then mapped
 * onto CRYPT_KEY_PROV_INFO. The strings are copied into the managed CryptKeyProvInfo before the
 * buffer is freed.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Management;

namespace cz.ralnoria.telvator
{
    static class CertTools
    {
        /// <summary>
        /// Property ID that selects the key provider information of a certificate context.
        /// </summary>
        public const uint CERT_KEY_PROV_INFO_PROP_ID = 2;

        /// <summary>
        /// Sequential layout mirrors the native structure, so Marshal.PtrToStructure can read the
        /// buffer directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_KEY_PROV_INFO
        {
            public IntPtr pwszContainerName;
            public IntPtr pwszProvName;
            public uint dwProvType;
            public uint dwFlags;
            public uint cProvParam;
            public IntPtr rgProvParam;
            public uint dwKeySpec;
        }

        public struct CryptKeyProvInfo
        {
            public string containerName;
            public string providerName;
            public uint providerType;
            public uint flags;
            public uint keySpec;
        }

        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CertGetCertificateContextProperty(
            [In] IntPtr pCertContext,
            [In] UInt32 dwPropId,
            [In, Out] IntPtr pvData,
            [In, Out] ref UInt32 pcbData
            );

        public static CryptKeyProvInfo getKeyProvInfo(X509Certificate2 certificate)
        {
            UInt32 cbData = 0;

            // With a null buffer the call only writes the required size into cbData; it fails when
            // the certificate has no such property, and that error is thrown.
            if (!CertGetCertificateContextProperty(certificate.Handle, CERT_KEY_PROV_INFO_PROP_ID, IntPtr.Zero, ref cbData))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            IntPtr pvData = Marshal.AllocHGlobal((int)cbData);

            try
            {
                if (!CertGetCertificateContextProperty(certificate.Handle, CERT_KEY_PROV_INFO_PROP_ID, pvData, ref cbData))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                CRYPT_KEY_PROV_INFO KeyProvInfo = (CRYPT_KEY_PROV_INFO)Marshal.PtrToStructure(pvData, typeof(CRYPT_KEY_PROV_INFO));

                CryptKeyProvInfo rv = new CryptKeyProvInfo();
                // The string pointers refer to unmanaged memory from the call, so they are read
                // now, before the finally block frees pvData.
                rv.containerName = Marshal.PtrToStringUni(KeyProvInfo.pwszContainerName);
                rv.providerName = Marshal.PtrToStringUni(KeyProvInfo.pwszProvName);
                rv.providerType = KeyProvInfo.dwProvType;
                rv.flags = KeyProvInfo.dwFlags;
                rv.keySpec = KeyProvInfo.dwKeySpec;

                return rv;
            }
            finally
            {
                Marshal.FreeHGlobal(pvData);
            }
        }
    }
}
