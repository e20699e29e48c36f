/*
 * Base for named ASN.1-encodable records with commit/revert. nameToRevert holds the name from
 * before the first change since the last Commit, and null means there is nothing to undo.
 */
using Org.BouncyCastle.Asn1;

namespace cz.ralnoria.telvator.safe
{
    internal abstract class OKsafeRecord: Asn1Encodable, ITransactionAble
    {
        protected string name;
        protected string nameToRevert;

        public string Name { get { return name; } set { if (nameToRevert == null) nameToRevert = name; name = value; } }

        protected OKsafeRecord(string name)
            : base()
        {
            // This goes through the setter, but the old name is still null, so nameToRevert stays
            // null and a new record starts with nothing to revert.
            Name = name;
        }

        public virtual void Commit()
        {
            nameToRevert = null;
        }

        public virtual void Revert()
        {
            if (nameToRevert != null)
            {
                name = nameToRevert;
                nameToRevert = null;
            }
        }
    }
}
