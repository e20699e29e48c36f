/*
 * Web page record with active flag and login credentials, plus a callback naming provider and
 * modified record.
 */
namespace cz.ralnoria.telvator.safe
{
    public delegate void RecordModifiedHandler(IDataProvider provider, IWebPageRecord record);

    public interface IWebPageRecord : ICustomRecord, ITransactionAble
    {
        bool Active { get; set; }
        string Login { get; set; }
        string Password { get; set; }
    }
}
