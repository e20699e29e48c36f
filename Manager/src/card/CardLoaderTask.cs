using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Datova struktura pro sdileni informaci o karte mezi vlaknama.
    /// </summary>
    internal struct CardLoaderTask
    {
        /// <summary>
        /// A default instance has Task LOAD_CARD, the zero value, and Slot at its default.
        /// </summary>
        public CardLoaderTaskType Task;
        public Slot Slot;
    }
}
