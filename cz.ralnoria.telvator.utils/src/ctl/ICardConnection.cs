using CTL;

namespace cz.ralnoria.telvator.utils.ctl
{
    /// <summary>
    ///  Provides connection to a Card that is present in the Card Reader.
    /// </summary>
    public interface ICardConnection
    {
        /// <summary>
        /// If an exception is thrown, then try to Reconnect this card with ConnectionMode.RESET
        /// </summary>
        Response SendAPDU(byte[] apdu);
        /// <summary>
        /// Builds an APDU from header bytes, data and expected response length le, then sends it.
        /// </summary>
        Response SendAPDU(byte cla, byte ins, byte p1, byte p2, byte[] data, int le);
        byte[] ATR { get; }
        Protocol Protocol { get; }

        Card ConnectedCard { get; }

        /// <summary>
        /// Disconnects from the card.
        /// </summary>
        void Disconnect(DisconnectMode mode);
        /// <summary>
        /// Releases the lock taken by Lock. The mode is passed through to the underlying
        /// connection.
        /// </summary>
        void Unlock(DisconnectMode mode);
        /// <summary>
        /// Reconnects to the Card.
        /// </summary>
        void Reconnect(ConnectionMode mode);
        /// <summary>
        /// Locks card connection! Causes all other PCSC Monitor functions to block! Must call lock before calling other connection methods!
        /// Locks only the information context, not the actual connection to the reader!
        /// </summary>
        void Lock();
    }
}
