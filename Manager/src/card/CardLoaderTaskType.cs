namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Informace pro identifikaci typu ulohy.
    /// </summary>
    internal enum CardLoaderTaskType
    {
        /// <summary>
        /// As the first member, LOAD_CARD is the value of an unset field.
        /// </summary>
        LOAD_CARD,
        TERMINATE
    }
}
