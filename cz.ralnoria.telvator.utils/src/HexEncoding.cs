using System;
using System.Collections.Generic;

namespace cz.ralnoria.telvator.utils
{
    public static class HexEncoding
    {
        /// <summary>
        ///     Gets byte array from string in hexadecimal format. 
        /// </summary>
        /// <param name="hexString">string in hex format</param>
        /// <returns>string with bytes array</returns>
        public static byte[] GetBytes(string hexString)
        {
            // check for invalid characters
            for (int i = 0; i < hexString.Length; i++)
            {
                char c = hexString [i];
                if (!IsHexDigit(c))
                {
                    throw new ArgumentException("Invalid character in argument.");
                }
            }
            
            // Characters are checked first, so "G" fails as an invalid character rather than as
            // odd length. An empty string passes both checks and gives an empty array.
            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException("Odd argument string length.");
            }

            int bytesCount = hexString.Length / 2;
            byte[] bytes = new byte[bytesCount];

            string byteHex;
            int j = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                                                    
                // Two characters per byte, high nibble first: "0aFF" gives {0x0A, 0xFF}.
                byteHex = new string(new char[] { hexString[j],hexString[j+1] });

                bytes [i] = HexToByte(byteHex);
                j += 2;
                
            }
            return bytes;
        }

        /// <summary>
        ///     Converts byte array to string of hexadecimal characters.
        /// </summary>
        /// <param name="bytes">obj array</param>
        /// <returns>string with hexadecimal characters</returns>        
        public static string ToString(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            // An empty array is rejected, although GetBytes accepts an empty string.
            if (bytes.Length == 0)
            {
                throw new ArgumentException("Invalid size of bytes param");
            }
            
            string result = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                // Output is uppercase and dash-separated: {0x0A, 0xFF} gives "0A-FF". GetBytes
                // cannot read it back because '-' is not a hex digit.
                result += bytes[i].ToString("X2") + "-";
            }

            // Drops the trailing dash.
            return result.Remove(result.Length - 1);
        }
        
        /// <summary>
        ///     Checks if specified string contains only characters
        ///     which are in set of character defined for hexadecimal
        ///     numbers - 0123456789ABCDEF
        /// </summary>
        /// <param name="hexString">string</param>
        /// <returns></returns>
        public static bool InHexFormat(string hexString)
        {
            // An empty string returns true.
            foreach (char c in hexString)
            {
                if (!IsHexDigit(c))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Returns true if character is in hexadecimal
        ///     character set: 0123456789ABCDEF
        /// </summary>
        /// <param name="c">char</param>
        /// <returns></returns>
        public static bool IsHexDigit(char c)
        {
            int A = Convert.ToInt32('A');
            int zero = Convert.ToInt32('0');

            // Upper-casing makes 'a' to 'f' valid too.
            c = char.ToUpper(c);
            int value = Convert.ToInt32(c);
            // A to A+5 covers 'A' to 'F'; zero to zero+9 covers '0' to '9'.
            if (value >= A && value < (A + 6))
                return true;
            if (value >= zero && value < (zero + 10))
                return true;
            return false;
        }
        
        /// <summary>
        ///     Converts 1 or 2 character string into equivalnet byte value.
        /// </summary>
        /// <param name="hex">1 or 2 character string</param>
        /// <returns>byte</returns>
        private static byte HexToByte(string hex)
        {
            // GetBytes always passes exactly two characters.
            if (hex.Length > 2 || hex.Length <= 0)
            {
                throw new ArgumentException("hex must be 1 or 2 characters in length");
            }
            return byte.Parse(hex, System.Globalization.NumberStyles.HexNumber);
        }
    }

}
