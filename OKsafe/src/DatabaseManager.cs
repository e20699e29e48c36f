using System;
using Org.BouncyCastle.Asn1;

namespace cz.ralnoria.telvator.safe
{
    /// <summary>
    /// Reads database bytes from a card object or a backup file into the matching database class.
    /// </summary>
    internal static class DatabaseManager
    {
        /// <summary>
        /// The formats differ in their outer DER sequence: OKsafe has six elements with the
        /// creation time second, SCsafe four with the application list second. Anything else, or
        /// a record that does not parse, throws DatabaseFormatException.
        /// </summary>
        public static IDatabase GetDatabase(byte[] data)
        {
            try
            {
                Asn1Sequence seq = (Asn1Sequence)Asn1Object.FromByteArray(data);
                if (seq.Count == 6 && seq[1] is DerGeneralizedTime)
                {
                    return new OKsafeDatabase(seq);
                }
                if (seq.Count == 4 && seq[1] is Asn1Sequence)
                {
                    return new SCsafeDatabase(data, seq);
                }
            }
            catch (Exception)
            {
            }
            throw new DatabaseFormatException();
        }
    }
}
