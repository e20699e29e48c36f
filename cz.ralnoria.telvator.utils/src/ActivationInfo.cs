namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// Activation status of the installation, as the licensing reports it.
    /// </summary>
    public class ActivationInfo
    {
        public ActivationState State { get; internal set; }

        /// <summary>
        /// Meaningful only in the TRIAL state.
        /// </summary>
        public int TrialDaysRemaining { get; internal set; }

        /// <summary>
        /// Meaningful only in the ACTIVATED state.
        /// </summary>
        public string LicenseNumber { get; internal set; }
    }
}
