using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.card
{
    /// <summary>
    /// The password-protected backup of one card data object (a .dao file): its contents and what
    /// is needed to create the object again.
    /// </summary>
    /// <remarks>
    /// The file: "TDAO", the format version (1 byte), a random salt (16 bytes) and IV (16 bytes),
    /// the AES-256-CBC ciphertext of the body, and the HMAC-SHA256 (32 bytes) of all before it.
    /// PBKDF2 with HMAC-SHA256 makes 64 bytes from the UTF-8 password and the salt: the AES key,
    /// then the HMAC key. The body, as BinaryWriter writes it: IsPublic, MaxSize, AppId, Label,
    /// the length of the contents and the contents.
    /// </remarks>
    public class CardDataObjectEncryptor
    {
        const string Magic = "TDAO";
        const byte Version = 1;
        const int Iterations = 100000, SaltSize = 16, IvSize = 16, MacSize = 32;
        const int HeaderSize = 4 + 1 + SaltSize + IvSize;

        /// <summary>
        /// The value of the data object.
        /// </summary>
        public byte[] Contents { get; set; }

        /// <summary>
        /// The object is readable without the PIN.
        /// </summary>
        public bool IsPublic { get; set; }

        /// <summary>
        /// The size reserved for the object on the card, -1 for none.
        /// </summary>
        public int MaxSize { get; set; } = -1;

        /// <summary>
        /// The object's application (CKA_APPLICATION).
        /// </summary>
        public string AppId { get; set; } = "";

        public string Label { get; set; } = "";

        /// <summary>
        /// Reads a backup file. A wrong password, or a file that is no backup, throws a
        /// CryptographicException with the text exDAOInvalidPass.
        /// </summary>
        public static CardDataObjectEncryptor DecryptBackupFile(string path, string password)
        {
            byte[] file = File.ReadAllBytes(path);
            if (file.Length < HeaderSize + MacSize || Encoding.ASCII.GetString(file, 0, 4) != Magic || file[4] != Version)
                throw new CryptographicException(Resources.exDAOInvalidPass);
            byte[] salt = new byte[SaltSize], iv = new byte[IvSize], mac = new byte[MacSize];
            Array.Copy(file, 5, salt, 0, SaltSize);
            Array.Copy(file, 5 + SaltSize, iv, 0, IvSize);
            Array.Copy(file, file.Length - MacSize, mac, 0, MacSize);

            byte[] aesKey, macKey;
            DeriveKeys(password, salt, out aesKey, out macKey);
            using (HMACSHA256 hmac = new HMACSHA256(macKey))
            {
                if (!ArrayUtil.CompareEquals(hmac.ComputeHash(file, 0, file.Length - MacSize), mac))
                    throw new CryptographicException(Resources.exDAOInvalidPass);
            }

            byte[] body;
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(aesKey, iv))
            {
                body = decryptor.TransformFinalBlock(file, HeaderSize, file.Length - HeaderSize - MacSize);
            }
            using (BinaryReader reader = new BinaryReader(new MemoryStream(body)))
            {
                CardDataObjectEncryptor backup = new CardDataObjectEncryptor();
                backup.IsPublic = reader.ReadBoolean();
                backup.MaxSize = reader.ReadInt32();
                backup.AppId = reader.ReadString();
                backup.Label = reader.ReadString();
                backup.Contents = reader.ReadBytes(reader.ReadInt32());
                return backup;
            }
        }

        /// <summary>
        /// Writes this backup to the file, encrypted with the password; an existing file is replaced.
        /// </summary>
        public void CreateBackupFile(string path, string password)
        {
            MemoryStream body = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(body))
            {
                writer.Write(IsPublic);
                writer.Write(MaxSize);
                writer.Write(AppId ?? "");
                writer.Write(Label ?? "");
                writer.Write(Contents.Length);
                writer.Write(Contents);
            }

            byte[] salt = new byte[SaltSize], iv = new byte[IvSize];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
                random.GetBytes(iv);
            }
            byte[] aesKey, macKey;
            DeriveKeys(password, salt, out aesKey, out macKey);

            MemoryStream file = new MemoryStream();
            file.Write(Encoding.ASCII.GetBytes(Magic), 0, 4);
            file.WriteByte(Version);
            file.Write(salt, 0, SaltSize);
            file.Write(iv, 0, IvSize);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(aesKey, iv))
            {
                byte[] plain = body.ToArray();
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                file.Write(cipher, 0, cipher.Length);
            }
            using (HMACSHA256 hmac = new HMACSHA256(macKey))
            {
                file.Write(hmac.ComputeHash(file.ToArray()), 0, MacSize);
            }
            File.WriteAllBytes(path, file.ToArray());
        }

        static void DeriveKeys(string password, byte[] salt, out byte[] aesKey, out byte[] macKey)
        {
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, Iterations, HashAlgorithmName.SHA256))
            {
                aesKey = pbkdf2.GetBytes(32);
                macKey = pbkdf2.GetBytes(32);
            }
        }
    }
}
