namespace cz.ralnoria.telvator.pkcs11
{
    /// <summary>
    /// Limits and retry counters for a single PIN or PUK, as reported by the card.
    /// </summary>
    public struct CardAuthInfo
    {
        /// <summary>
        /// Maximum length of the PIN/PUK in bytes.
        /// </summary>
        public readonly int Max;

        /// <summary>
        /// Minimum length of the PIN/PUK in bytes.
        /// </summary>
        public readonly int Min;

        /// <summary>
        /// Real number of attempts exhausted.
        /// </summary>
        public readonly int Real;

        /// <summary>
        /// Number of tries remaining.
        /// </summary>
        public readonly int TriesRemaining;

        /// <summary>
        /// PIN/PUK was already changed or the card was just emitted.
        /// </summary>
        public readonly bool Changed;

        public CardAuthInfo(int Max, int Min, int Real, bool Changed, int TriesRemaining)
        {
            this.Max = Max;
            this.Min = Min;
            this.Real = Real;
            this.Changed = Changed;
            this.TriesRemaining = TriesRemaining;
        }
    }

    /// <summary>
    /// Groups the PIN and PUK records for one token.
    /// </summary>
    public struct PINPUKInfo
    {
        public readonly CardAuthInfo Pin;
        public readonly CardAuthInfo Puk;

        public PINPUKInfo(CardAuthInfo Pin, CardAuthInfo Puk)
        {
            this.Pin = Pin;
            this.Puk = Puk;
        }
    }
}
