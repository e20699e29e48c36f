/*
 * An application record is a named, transactional record with an active flag, credentials and a
 * keys command.
 */
namespace cz.ralnoria.telvator.safe
{
    public interface IApplicationRecord : ICustomRecord, ITransactionAble
    {
        bool Active { get; set; }
        string Login { get; set; }
        string Password { get; set; }
        string KeysCommand { get; set; }
    }
}
