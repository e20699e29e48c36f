/*
 * Note record: a named, transactional record carrying free text.
 */
namespace cz.ralnoria.telvator.safe
{
    public interface INoteRecord : ICustomRecord, ITransactionAble
    {
		string Text { get; set; }
    }
}
