/*
 * Base record contract: a settable name plus Commit and Revert from ITransactionAble.
 */
namespace cz.ralnoria.telvator.safe
{
    public interface ICustomRecord : ITransactionAble
    {
        string Name { get; set; }
    }
}
