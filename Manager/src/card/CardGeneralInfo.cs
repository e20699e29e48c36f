namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Obecne informace o karte, jak je precetl CardInfo. Co karta nebo modul neda, zustava null.
    /// </summary>
    public class CardGeneralInfo
    {
        public bool HasProtectedAuthPath;
        public string Name;
        public string Serial;
        public string Label;
        /// <summary>
        /// The ATR in hex, as the slot gives it.
        /// </summary>
        public string ATR;
        public string Csp;
        public string Ksp;
        public string AppVersion;
        public string Issuer;
        public string Holder;
    }
}
