/*
 * Uses the Windows CryptoAPI to find whether a CSP container's key is a key-exchange key or a
 * signature key. The public method opens the container silently, gets a user key and passes it to
 * the private helper, which reads the key's algorithm id.
 */
using System;
using System.Runtime.InteropServices;

namespace cz.ralnoria.telvator.pkcs11.windows
{
    internal class WinCspOperations : ICspOperations
    {

        #region WinInterop
        const uint CRYPT_SILENT = 0x00000040;
        const uint KP_ALGID = 7;
        const uint CALG_RSA_KEYX = 0x0000A400;

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

        [DllImport("advapi32.dll")]
        static extern bool CryptReleaseContext(IntPtr hProv, UInt32 dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptGetUserKey(IntPtr hProv, uint dwKeySpec, ref IntPtr hKey);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CryptDestroyKey(IntPtr phKey);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptGetKeyParam(IntPtr hKey, uint dwParam, [Out] byte[] pbData, [In, Out] ref uint pdwDataLen, uint dwFlags);
        #endregion WinInterop

        /// <summary>
        /// Uses the two-call pattern: the first CryptGetKeyParam with a null buffer returns the
        /// needed length, and the second fills the buffer. Only the RSA key-exchange algorithm id
        /// maps to AT_KEYEXCHANGE; any other id counts as a signature key. Exceptions from
        /// marshalling or conversion give false.
        /// </summary>
        bool GetKeySpec(IntPtr hKey, ref CspLegacyKeySpec keySpec)
        {
            try
            {
                byte[] keyAlgId = null;
                uint dataLenAlgId = 0;
                if (!CryptGetKeyParam(hKey, KP_ALGID, keyAlgId, ref dataLenAlgId, 0))
                    return false;
                keyAlgId = new Byte[dataLenAlgId];

                if ((CryptGetKeyParam(hKey, KP_ALGID, keyAlgId, ref dataLenAlgId, 0)) == false)
                    return false;
                
                uint algId = BitConverter.ToUInt32(keyAlgId, 0);
                keySpec = algId == CALG_RSA_KEYX ? CspLegacyKeySpec.AT_KEYEXCHANGE : CspLegacyKeySpec.AT_SIGNATURE;
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public bool GetKeySpec(string cspName, uint cspType, string container, out CspLegacyKeySpec keySpec)
        {
            // keySpec starts as key exchange so it has a value even when the method returns false.
            keySpec = CspLegacyKeySpec.AT_KEYEXCHANGE;

            IntPtr hProv = IntPtr.Zero;
            if (!CryptAcquireContext(ref hProv, container, cspName, cspType, CRYPT_SILENT))
                return false;
            try
            {
                IntPtr hKey = IntPtr.Zero;
                // Tries the key-exchange key first and the signature key only if that fails. The
                // algorithm id, not which call succeeded, decides the result.
                if (!CryptGetUserKey(hProv, (uint)CspLegacyKeySpec.AT_KEYEXCHANGE, ref hKey))
                    if (!CryptGetUserKey(hProv, (uint)CspLegacyKeySpec.AT_SIGNATURE, ref hKey))
                        return false;
                bool result = GetKeySpec(hKey, ref keySpec);
                CryptDestroyKey(hKey);
                return result;
            }
            finally
            {
                // Once acquired, the provider context is released on every path, including the
                // early false return.
                CryptReleaseContext(hProv, 0);
            }
            
        }
    }
 }
