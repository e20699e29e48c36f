/*
 * Contract for a storage source holding one database. Login and Logout govern IsAuthorized.
 * CreateDatabase, Restore and RemoveDatabase manage that database against a maximum size.
 * DataAvaliableChanged signals whether Database is usable.
 */
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.safe
{
    /// <summary>
    /// Handlers receive the provider together with its new IsDataAvaliable value.
    /// </summary>
    public delegate void DataAvaliableHandler(IDataProvider provider,bool isDataAvaliable);

    public interface IDataProvider
    {
        event DataAvaliableHandler DataAvaliableChanged;
		
        IDatabase Database { get; }
		bool IsReadOnly { get; }

        void Login(string password);
        void Logout();

		void CreateDatabase(int maxDBSize,string name);
		
        /// <summary>
        /// These sizes and MaxDatabaseSize are plain ints in a shared unit the interface does not
        /// fix.
        /// </summary>
        int FreeTokenSize { get; }
        int AvaliableSize { get; }
        int ReservedSize { get; }
		
		int MaxDatabaseSize { get; }

		void RemoveDatabase();
        bool IsDataAvaliable { get; }
        bool IsAuthorized { get; }
		
		void Restore(int maxDBSize,byte[] data);

		string DefaultName { get; }
		string Name { get; set; }
		
		bool CanConvert { get; }
		void Save();
    }
}
