/*
 * Five card states for a reader node, with implicit values 0 to 4.
 */
namespace cz.ralnoria.telvator.manager
{
    enum ReaderNodeState
    {
        NO_CARD,
        READING_CARD,
        CARD_READY,
        CARD_UNKOWN,
        CARD_ERROR
    }
}
