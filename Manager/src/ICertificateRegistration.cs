using System.Security.Cryptography.X509Certificates;

using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Rozhrani k implementaci registrace certifikatu v externich systemech.
    /// 
    /// Na zaklade instalace DLL se implementaci registrace instanciuje trida, ktera implementuje toto rozhrani
    /// a predava se mu jinak neceploznany certifikat a CSP info.
    /// </summary>
    public interface ICertificateRegistration
    {
        /// <summary>
        /// Je certifikat jiz registrovan?
        /// </summary>
        /// <param name="cert">certifikat</param>
        /// <param name="cspInfo">cspInfo <see cref="CertificateCspInfo"/></param>
        /// <returns><code>True</code> when certificate is registered yet</returns>
        bool IsRegistered(X509Certificate2 cert, CertificateCspInfo cspInfo);

        /// <summary>
        /// Registrace certifikatu v externim systemu (AD, ...)
        /// </summary>
        /// <param name="cert">certifikat</param>
        /// <param name="cspInfo"><see cref="CertificateCspInfo"/></param>
        /// <param name="friendlyName">friendly name certifikatu</param>
        void Register(X509Certificate2 cert, CertificateCspInfo cspInfo, string friendlyName);
    }
}
