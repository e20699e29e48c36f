/*
 * Data provider that keeps the database as a PKCS#11 data object on the token in a card slot. The
 * constructor opens a session that every later call reuses. Login authenticates with the PIN and
 * then tries each known application id in turn, parsing the first data object it can read. Save
 * writes the serialized database back into that object; CreateDatabase and Restore create a new
 * object, and RemoveDatabase deletes it. The size properties query the token or the object and
 * return -1 when a value cannot be read.
 */
using System;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.pkcs11.wrapper;

namespace cz.ralnoria.telvator.safe
{
    internal class SmartCard : IDataProvider, ISmartCard
    {
        public static readonly String DATA_OBJECT_OKSAFE_ID = "OKsafe";
        public static readonly String DATA_OBJECT_SCSAFE_ID = "SCsafe";

        /// <summary>
        /// The order matters: Login tries the OKsafe id before the SCsafe id, so when both objects
        /// exist the OKsafe one is used.
        /// </summary>
        public static readonly String[] DATA_OBJECT_APPS_ID = new String[] { DATA_OBJECT_OKSAFE_ID, DATA_OBJECT_SCSAFE_ID };

        protected Session Session { get; set; }
        protected DataObject DatabaseObject { get; set; }

        public SmartCard(Slot slot)
        {
            CardSlot = slot;

            Database = null;

            IsAuthorized = false;
            IsDataAvaliable = false;

            Session = CardSlot.OpenSerialSession(true);
        }

        public Slot CardSlot { get; private set; }

        public IDatabase Database { get; protected set; }

        public bool IsDataAvaliable { get; private set; }

        public String DefaultName
        {
            get
            {
                return Resources.SmartCard_DefaultName;
            }
        }

        public event DataAvaliableHandler DataAvaliableChanged;

        public int FreeTokenSize
        {
            get
            {
                try
                {
                    // Any failure while reading token info gives -1.
                    return (int)CardSlot.GetTokenInfo().FreePrivateMemory;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// The reserved size minus the current serialized length, e.g. 4096 reserved and a
        /// 1000-byte database give 3096. It is -1 when the reserved size is unknown or when
        /// serialization throws, for example with no database.
        /// </summary>
        public int AvaliableSize
        {
            get
            {
                try
                {
                    if (ReservedSize == -1)
                    {
                        return -1;
                    }
                    return ReservedSize - Database.ToByteArray().Length;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        public int ReservedSize
        {
            get
            {
                try
                {
                    // The value is -1 when the session cannot report reserved sizes, or when
                    // reading it throws, as happens before any DatabaseObject is set.
                    if (Session.SupportsDataObjectReservedSize)
                    {
                        return DatabaseObject.ReservedSize;
                    }
                    else
                    {
                        return -1;
                    }
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        public int MaxDatabaseSize
        {
            get
            {
                return Session.DataObjectMaxSize;
            }
        }

        public void Login(String PIN)
        {
            try
            {
                // On a wrong PIN or any other session error, IsAuthorized is set false and the
                // error is rethrown as InvalidPINException.
                Session.LoginUser(PIN);
            }
            catch (Exception e)
            {
                IsAuthorized = false;

                throw new InvalidPINException(e.Message);
            }

            IsAuthorized = true;
            IsDataAvaliable = false;

            // we have to find database. Find will return all applicable
            foreach (String appId in DATA_OBJECT_APPS_ID)
            {
                ObjectFinder finder;
                Pkcs11Object[] databases;

                try
                {
                    finder = Session.CreateFinder();

                    finder.Class = ObjectClass.DATA;
                    finder.AppId = appId;
                    databases = finder.Find();

                    DatabaseObject = databases[0] as DataObject;

                    byte[] databaseBytes = DatabaseObject.Content;

                    Database = DatabaseManager.GetDatabase(databaseBytes);

                    IsDataAvaliable = true;
                }
                catch
                {
                    continue;
                }

                break;
            }

            if (DataAvaliableChanged != null)
            {
                DataAvaliableChanged(this, IsDataAvaliable);
            }
        }

        public void Logout()
        {
            // If the session logout throws, the flags keep their values and no event is raised.
            Session.Logout();

            IsAuthorized = false;
            IsDataAvaliable = false;

            if (DataAvaliableChanged != null)
            {
                DataAvaliableChanged(this, IsDataAvaliable);
            }
        }

        public Boolean CanConvert
        {
            get
            {
                return true;
            }
        }

        public Boolean IsAuthorized { get; private set; }

        public void CreateDatabase(int maxDatabaseSize, String name)
        {
            // Only an exactly empty name is replaced, whereas the Name setter also replaces names
            // that are only whitespace.
            if (name == "")
            {
                name = DefaultName;
            }
            Database = new OKsafeDatabase();
            Database.Name = name;

            byte[] databaseBytes = Database.ToByteArray();

            // New databases are always stored under the OKsafe id, in an object created with
            // maxDatabaseSize.
            DatabaseObject = DataObject.Create(Session, DATA_OBJECT_OKSAFE_ID, databaseBytes, null, true, maxDatabaseSize);
            // The event is raised only when availability changes from false to true.
            if (!IsDataAvaliable)
            {
                IsDataAvaliable = true;
                if (DataAvaliableChanged != null)
                {
                    DataAvaliableChanged(this, IsDataAvaliable);
                }
            }
        }

        /// <summary>
        /// Writing Content stores the bytes on the token. A failure reverts the pending record
        /// changes and rethrows, as FileStorage.Save does.
        /// </summary>
        public void Save()
        {
            try
            {
                byte[] databaseBytes = Database.ToByteArray();
                DatabaseObject.Content = databaseBytes;
                Database.Commit();
            }
            catch (Exception)
            {
                Database.Revert();
                throw;
            }
        }

        public INoteRecord[] Notes
        {
            get { return Database.Notes; }
        }

        public IWebPageRecord[] WebPages
        {
            get { return Database.WebPages; }
        }

        public IApplicationRecord[] Applications
        {
            get { return Database.Applications; }
        }

        public void RemoveRecord(ICustomRecord record)
        {
            Database.RemoveRecord(record);
        }

        public int Version
        {
            get { return Database.Version; }
        }

        public String Name
        {
            get
            {
                if (Database == null || Database.Name == "")
                {
                    // The fallback name is built from the default name, a localized connecting
                    // word and the slot name.
                    return String.Format("{0} {1} {2}", DefaultName, Resources.SmarCard_in, CardSlot.Name);
                }
                else
                {
                    return Database.Name;
                }
            }
            set
            {
                if (value.Trim() == "")
                {
                    value = DefaultName;
                }
                if (Database != null)
                {
                    Database.Name = value;
                }
            }
        }

        public void Restore(int maxDatabaseSize, byte[] data)
        {
            // The data is parsed before anything is written, so unreadable data throws before an
            // object is created. Database is replaced even if the object creation below then
            // fails.
            Database = DatabaseManager.GetDatabase(data);
            if (Database == null)
            {
                throw new DatabaseFormatException();
            }

            String databaseId;
            // An SCsafe database is stored under the SCsafe id so that Login finds it again; the
            // original bytes are written without being serialized again.
            if (Database is SCsafeDatabase)
            {
                databaseId = DATA_OBJECT_SCSAFE_ID;
            }
            else
            {
                databaseId = DATA_OBJECT_OKSAFE_ID;
            }

            DatabaseObject = DataObject.Create(Session, databaseId, data, null, true, maxDatabaseSize);

            IsDataAvaliable = true;
            if (DataAvaliableChanged != null)
            {
                DataAvaliableChanged(this, IsDataAvaliable);
            }
        }

        public void RemoveDatabase()
        {
            // Does nothing when no data is loaded. After a removal, the Database field keeps the
            // old database.
            if (IsDataAvaliable)
            {
                DatabaseObject.Delete();
                IsDataAvaliable = false;
                if (DataAvaliableChanged != null)
                {
                    DataAvaliableChanged(this, IsDataAvaliable);
                }
            }
        }

        public DateTime? CreatedDateTime
        {
            get { return Database.CreatedDateTime; }
        }

        public Boolean IsReadOnly
        {
            get
            {
                // With no database loaded, the card counts as read-only; otherwise the database
                // decides.
                if (Database == null)
                {
                    return true;
                }
                else
                {
                    return Database.IsReadOnly;
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
