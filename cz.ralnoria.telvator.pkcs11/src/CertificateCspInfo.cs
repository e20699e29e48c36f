/*
 * Describes the legacy CSP key container linked to a certificate, with value equality over all
 * four fields. Two instances naming the same provider, container, type and key spec compare equal.
 */
using System;

namespace cz.ralnoria.telvator.pkcs11
{
    public class CertificateCspInfo
    {
        public string CspName;
        public string ContainerName;
        public uint CspType;
        public CspLegacyKeySpec LegacyKeySpec;

        public override bool Equals(object obj)
        {
            if (!(obj is CertificateCspInfo))
                return base.Equals(obj);
            CertificateCspInfo other = obj as CertificateCspInfo;
            if (this.CspName != other.CspName)
                return false;
            if (this.ContainerName != other.ContainerName)
                return false;
            if (this.CspType != other.CspType)
                return false;
            if (this.LegacyKeySpec != other.LegacyKeySpec)
                return false;
            return true;
        }

        /// <summary>
        /// Hashes the concatenated text of all fields, so objects that Equals treats as equal
        /// produce the same string and the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (CspName + ContainerName + CspType + LegacyKeySpec).GetHashCode();
        }

    }
}
