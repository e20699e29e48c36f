using System.Security.Cryptography.X509Certificates;

using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// A protector for volume keys in card
    /// </summary>
    public interface CardKeyProtector
    {
        /// <summary>
        /// The chosen certificate
        /// </summary>
        X509Certificate2 certificate { get; set; }

        /// <summary>
        /// Should return whether given certificate matches with given id
        /// </summary>
        /// <param name="certificate">The certificate</param>
        /// <param name="id">CKA_ID of a private key</param>
        /// <returns>true if the given certificate matches with the private key specified by id</returns>
        bool matches(X509Certificate2 certificate, CKA_ID id);

        /// <summary>
        /// Should return the length of the key protector data
        /// </summary>
        int dataLength { get; }
    }
}
