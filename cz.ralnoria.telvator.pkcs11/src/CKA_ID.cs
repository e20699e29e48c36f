/*
 * Wraps a PKCS #11 object identifier as a byte array plus its lowercase hex text, and bases
 * equality, hashing and ToString on that text. Derived classes may change ToString while equality
 * still compares the hex form.
 */
using System;
using System.Text;

namespace cz.ralnoria.telvator.pkcs11
{
    public class CKA_ID
    {
        protected readonly byte[] data;
        protected readonly string hexEncoded;

        /// <summary>
        /// Copies the input so later changes to the caller's array do not reach this id. Each byte
        /// becomes two lowercase hex digits, so {0x0A, 0xFF} gives "0aff"; a null array throws.
        /// </summary>
        public CKA_ID(byte[] b)
        {
            data = new byte[b.Length];
            Array.Copy(b, data, b.Length);

            StringBuilder s = new StringBuilder();
            for (int i = 0; i < b.Length; i++)
            {
                s.Append(b[i].ToString("x2"));
            }
            hexEncoded = s.ToString();
        }

        /// <summary>
        /// The reference check covers both sides being null. Otherwise a null left side equals only
        /// a null right side, and Equals returns false for a null right side because null is not a
        /// CKA_ID.
        /// </summary>
        public static bool operator ==(CKA_ID a, CKA_ID b)
        {
            if (object.ReferenceEquals(a, b))
                return true;
            if ((object)a == null)
                return (object)b == null;
            else
                return a.Equals(b);
        }

        public static bool operator !=(CKA_ID a, CKA_ID b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is CKA_ID))
                return false;
            return hexEncoded == ((CKA_ID)obj).hexEncoded;
        }

        public override int GetHashCode()
        {
            return this.hexEncoded.GetHashCode();
        }

        public override string ToString()
        {
            return hexEncoded;
        }

        public byte this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }

        public byte[] Bytes
        {
            get { return data; }
        }

        public bool BytesAreEqualTo(byte[] b)
        {
            if (b == null || b.Length != data.Length)
                return false;
            for (int i = 0; i < b.Length; i++)
            {
                if (b[i] != data[i])
                    return false;
            }
            return true;
        }
    }
}
