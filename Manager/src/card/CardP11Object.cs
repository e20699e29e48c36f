namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Spolecny predek objektu karty (PKI objekt, datovy objekt): zna kartu, na ktere lezi.
    /// </summary>
    public abstract class CardP11Object
    {
        protected CardInfoFull card;

        protected CardP11Object(CardInfoFull card)
        {
            this.card = card;
        }

        public CardInfoFull Card
        {
            get { return card; }
        }

        /// <summary>
        /// Asks for the PIN and logs in before an operation that changes the card, unless the
        /// card's session is logged in already. False when cancelled or refused.
        /// </summary>
        public bool LoginIfNeeded(CardManagerPanel managerPanel)
        {
            return card.Login(managerPanel, false);
        }
    }
}
