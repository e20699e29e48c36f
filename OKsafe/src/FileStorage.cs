/*
 * Data provider that keeps the database in an encrypted backup file and opens it with a password
 * instead of a card PIN. Login decrypts the file, keeps the encryptor and the password, and parses
 * the decrypted contents into a database. Save serializes the database into the same encryptor and
 * rewrites the file with the kept password. It commits pending record changes on success and
 * reverts them on failure. The size properties return -1, Restore and RemoveDatabase throw
 * NotSupportedException, and DataAvaliableChanged is raised at the end of Login, Logout and
 * CreateDatabase.
 */
using System;
using System.IO;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.safe.Properties;

namespace cz.ralnoria.telvator.safe
{
    internal class FileStorage : IDataProvider
    {
        public FileStorage(String file)
        {
            DatabaseFile = file;

            IsAuthorized = false;
            IsDataAvaliable = false;
        }

        public String DatabaseFile { get; protected set; }

        /// <summary>
        /// A fresh encryptor is used when CreateDatabase is followed by Save without a Login; a
        /// successful Login replaces it.
        /// </summary>
        CardDataObjectEncryptor dataEncryptor = new CardDataObjectEncryptor();
        /// <summary>
        /// Set by Login and reused by Save to encrypt the file again.
        /// </summary>
        String password;

        public bool CanConvert
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get 
            {
                // Always true, whereas SmartCard asks its database.
                return true;
            }
        }

        public IDatabase Database { get; protected set; }

        public bool IsDataAvaliable { get; private set; }

        public int FreeTokenSize
        {
            get 
            {
                return -1;
            }
        }

        public int AvaliableSize
        {
            get 
            {
                return -1;
            }
        }

        public int ReservedSize
        {
            get 
            { 
                return -1;
            }
        }

        public int MaxDatabaseSize
        {
            get 
            {
                return Int32.MaxValue;
            }
        }

        public String DefaultName
        {
            get
            {
                return Resources.FileStorage_DefaultName;
            }
        }

        public event DataAvaliableHandler DataAvaliableChanged;

        public void Login(String password)
        {
            // Stored before decryption, so the field keeps this value even when the login fails.
            this.password = password;

            try
            {
                // Any decryption failure is rethrown as InvalidPINException carrying the original
                // message, with IsAuthorized left false.
                dataEncryptor = CardDataObjectEncryptor.DecryptBackupFile(DatabaseFile, password);

                IsAuthorized = true;
            }
            catch (Exception e)
            {
                IsAuthorized = false;

                throw new InvalidPINException(e.Message);
            }

            // When decryption succeeds but the contents are not a known format, the user stays
            // authorized with no data. Only DatabaseFormatException is caught here; other
            // exceptions propagate, and the event is then not raised.
            try
            {
                Database = DatabaseManager.GetDatabase(dataEncryptor.Contents);

                IsDataAvaliable = true;
            }
            catch (DatabaseFormatException)
            {
                IsDataAvaliable = false;
            }

            // Raised whether or not data was found, so listeners learn the outcome of the login
            // either way.
            if (DataAvaliableChanged != null)
            {
                DataAvaliableChanged(this, IsDataAvaliable);
            }
        }

        /// <summary>
        /// Only the flags change here; Database and the stored password keep their values.
        /// </summary>
        public void Logout()
        {
            IsAuthorized = false;
            IsDataAvaliable = false;

            if (DataAvaliableChanged != null)
            {
                DataAvaliableChanged(this, false);
            }
        }

        /// <summary>
        /// The existing file is deleted right away, and the new database exists only in memory
        /// until Save writes it. The size argument is not used.
        /// </summary>
        public void CreateDatabase(int size, String name)
        {
            if (File.Exists(DatabaseFile))
            {
                File.Delete(DatabaseFile);
            }
            if (name.Trim() == "")
            {
                name = DefaultName;
            }
            Database = new OKsafeDatabase();
            Database.Name = name;

            IsDataAvaliable = true;
            if (DataAvaliableChanged != null)
            {
                DataAvaliableChanged(this, IsDataAvaliable);
            }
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
                    // With no database or an empty name, the file name is appended to the default
                    // name, e.g. "<default> safe.bak" for a path ending in safe.bak.
                    return DefaultName + " " + Path.GetFileName(DatabaseFile);
                }
                else
                {
                    return Database.Name;
                }
            }
            set
            {
                // A blank name becomes the default name; when there is no database, the value is
                // dropped.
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

        public bool IsAuthorized { get; private set; }

        public void Restore(int maxDBsize, Byte[] data)
        {
            throw new NotSupportedException();
        }

        public void RemoveDatabase()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Serialize, write and then commit, in that order. If serialization or writing throws, the
        /// in-memory changes are reverted and the exception is rethrown. A failure in ToByteArray
        /// leaves the file untouched.
        /// </summary>
        public void Save()
        {
            try
            {
                dataEncryptor.Contents = Database.ToByteArray();
                dataEncryptor.CreateBackupFile(DatabaseFile, password);
                Database.Commit();
            }
            catch (Exception)
            {
                Database.Revert();
                throw;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
