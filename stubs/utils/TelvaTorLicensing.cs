// STAND-IN for the TelvaTor licence and activation server, which cannot be had here.
// It refuses every installation: the state is always "not activated", and no key or
// licence number is ever made.

namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// Licence check of the installation.
    /// </summary>
    public class TelvaTorLicensing
    {
        TelvaTorLicensing()
        {
        }

        public static TelvaTorLicensing CreateInstance()
        {
            return new TelvaTorLicensing();
        }

        public ActivationInfo CheckActivation()
        {
            return new ActivationInfo { State = ActivationState.NOT_ACTIVATED_OR_EXPIRED };
        }

        /// <summary>
        /// Would send the code to the licence server and give the licence number; the stand-in
        /// refuses every code.
        /// </summary>
        public string Activate(string activationCode)
        {
            throw new System.Exception(Properties.Resources.exFailedToActivate);
        }
    }
}
