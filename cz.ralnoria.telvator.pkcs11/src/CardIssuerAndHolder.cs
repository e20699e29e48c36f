/*
 * Plain mutable pair of issuer and holder strings; the constructor only assigns them and checks
 * nothing.
 */
namespace cz.ralnoria.telvator.pkcs11
{
    public struct CardIssuerAndHolder
    {
        public string Issuer;
        public string Holder;

        public CardIssuerAndHolder(string issuer, string holder)
        {
            Issuer = issuer;
            Holder = holder;
        }
    }
}
