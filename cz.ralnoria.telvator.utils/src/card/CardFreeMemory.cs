namespace cz.ralnoria.telvator.utils.card
{
    /// <summary>
    /// Free memory of a card in bytes, for data objects that are public and that are private.
    /// </summary>
    public class CardFreeMemory
    {
        public long FreePublicMemory { get; set; }

        public long FreePrivateMemory { get; set; }
    }
}
