/*
 * Session whose SO PIN is handled as hex text. LoginSO and SO PIN changes turn 48 hex digits into
 * 24 raw bytes before calling the module, while user PIN changes use the base code.
 */
using System;

namespace cz.ralnoria.telvator.pkcs11.gemaltonet
{
    internal class GemaltoNETSession : Session
    {

        internal GemaltoNETSession(Pkcs11Module pkcs11, uint Handle,
            uint Flags) : base(pkcs11, Handle, Flags)
        {
        }

        /// <summary>
        /// Maps one hex digit of either case to a value from 0 to 15, and any other character to
        /// -1, which the parser treats as failure.
        /// </summary>
        int GetHexNum(char h)
        {
            if (h >= '0' && h <= '9')
                return h - '0';
            if (h >= 'a' && h <= 'f')
                return h - 'a' + 10;
            if (h >= 'A' && h <= 'F')
                return h - 'A' + 10;
            return -1;
        }

        // returns 24 bytes or null if failed
        byte[] ParseHexPUK(string puk)
        {
            // Only exactly 48 characters are accepted. Each pair gives one byte with the first
            // digit in the high nibble, so "A1" becomes 0xA1.
            if (puk.Length != 24*2)
                return null;
            byte[] ret = new byte[puk.Length / 2];
            for (int i = 0; i < ret.Length; i++)
            {
                int d1, d2;
                d1 = GetHexNum(puk[2 * i]);
                d2 = GetHexNum(puk[2 * i + 1]);
                if (d1 == -1 || d2 == -1)
                    return null;
                ret[i] = (byte)((d1 << 4) | d2);
            }
            return ret;
        }

        #region Override PKCS-11 functions

        public override void LoginSO(string puk)
        {
            uint puk_len = 0;
            byte[] puk_buff = null;
            if (puk != null)
            {
                puk_buff = ParseHexPUK(puk);
                if (puk_buff == null)
                {
                    // An unparsable PUK goes through CheckOK as CKR_PIN_INVALID, so the module is
                    // never called. A null PUK is sent as a null buffer of length zero.
                    CheckOK(P11.CKR_PIN_INVALID);
                }
                else
                {
                    puk_len = (uint)puk_buff.Length;
                }
            }
            CheckOK(pkcs11.functions.C_Login(_Handle, P11.CKU_SO, puk_buff, puk_len), P11.CKU_SO);

        }

        public override void SetPIN(string oldPin, string newPin, bool settingUserPin)
        {
            if (settingUserPin)
            {
                base.SetPIN(oldPin, newPin, settingUserPin);
                return;
            }

            byte[] old_puk_buff = ParseHexPUK(oldPin);
            byte[] new_puk_buff = ParseHexPUK(newPin);

            if (old_puk_buff == null || new_puk_buff == null)
            {
                CheckOK(P11.CKR_PIN_INVALID);
                return;
            }

            CheckOK(pkcs11.functions.C_SetPIN(_Handle, old_puk_buff, (uint)old_puk_buff.Length, 
                new_puk_buff, (uint)new_puk_buff.Length),P11.CKU_SO);
        }

        #endregion Override PKCS-11 functions
    }
}
