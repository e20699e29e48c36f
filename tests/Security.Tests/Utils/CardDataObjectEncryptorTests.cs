using System;
using System.IO;
using System.Security.Cryptography;
using cz.ralnoria.telvator.utils.card;
using Xunit;

namespace Security.Tests.Utils
{
    public class CardDataObjectEncryptorTests : IDisposable
    {
        string path = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N") + ".dao");

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void BackupReadsBackWithItsPasswordOnlyAndNotAfterTampering()
        {
            CardDataObjectEncryptor backup = new CardDataObjectEncryptor();
            backup.Contents = new byte[] { 1, 2, 3, 250 };
            backup.IsPublic = true;
            backup.MaxSize = 2048;
            backup.AppId = "OKsafe";
            backup.Label = "Hesla";
            backup.CreateBackupFile(path, "heslo");

            CardDataObjectEncryptor read = CardDataObjectEncryptor.DecryptBackupFile(path, "heslo");
            Assert.Equal(backup.Contents, read.Contents);
            Assert.True(read.IsPublic);
            Assert.Equal(2048, read.MaxSize);
            Assert.Equal("OKsafe", read.AppId);
            Assert.Equal("Hesla", read.Label);

            Assert.Throws<CryptographicException>(() => CardDataObjectEncryptor.DecryptBackupFile(path, "Heslo"));
            byte[] file = File.ReadAllBytes(path);
            file[40] ^= 1;
            File.WriteAllBytes(path, file);
            Assert.Throws<CryptographicException>(() => CardDataObjectEncryptor.DecryptBackupFile(path, "heslo"));
        }
    }
}
