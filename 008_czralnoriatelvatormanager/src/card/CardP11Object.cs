using System;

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
        /// [P14 manager-ops] (issue 15) asks for the PIN here before an operation that changes the
        /// card.
        /// </summary>
        public bool LoginIfNeeded(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }
    }
}
