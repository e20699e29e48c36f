/*
 * Commit and Revert pair, inherited by IDatabase and every record interface.
 */
namespace cz.ralnoria.telvator.safe
{
    public interface ITransactionAble
    {
        void Commit();
        void Revert();
    }
}
