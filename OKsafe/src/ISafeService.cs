/*
 * Contract for a service with Start and Stop that is told as providers are added or removed. It
 * raises MessageRequest with a ServiceMessageType for notices.
 */
namespace cz.ralnoria.telvator.safe
{
	public delegate void ShowMessageHandler(IDataProvider provider, ServiceMessageType messageType);

    /// <summary>
    /// NO_PROVIDER is 0, and the later members count up from it.
    /// </summary>
    public enum ServiceMessageType
    {
        NO_PROVIDER = 0,
        READ_ONLY_PROVIDER,
        NO_RECORD_FOUND,
        GENERIC_ERROR
    }

	public interface ISafeService
    {
        bool IsRunning { get; }
        void Start();
        void Stop();

        void DataProviderAdded(IDataProvider provider);
        void DataProviderRemoved(IDataProvider provider);

        event ShowMessageHandler MessageRequest;
    }
}
