/*
 * Internal contract exposing a card's PKCS#11 Slot.
 */
namespace cz.ralnoria.telvator.safe
{
    using cz.ralnoria.telvator.pkcs11;

    internal interface ISmartCard
    {
        Slot CardSlot { get; }
    }
}
