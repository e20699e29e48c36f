namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Delegate pro sbirani informaci o karte ve vlakne.
    /// </summary>
    /// <param name="info"><see cref="CardInfo"/> </param>
    delegate void CardInfoLoaded(CardInfo info);
    
}
