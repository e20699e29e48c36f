// Stand-in for the Windows host: registering a card certificate in an outside system (Windows,
// AD) is done by a plug-in installed with the product, which cannot be had here. No plug-in is
// installed, so the manager hides its "Register certificate" command.
namespace cz.ralnoria.telvator.manager.windows
{
    public static class CertifcateRegistration
    {
        /// <summary>
        /// Null when no registration plug-in is installed.
        /// </summary>
        public static ICertificateRegistration CreateInstance()
        {
            return null;
        }
    }
}
