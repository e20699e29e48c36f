/*
 * Tests the safe database on a card, in memory and in backup files; the window-level tests share
 * this partial class. Each test gets a fresh StandInCard, and LoggedIn opens a new SmartCard
 * provider on its slot and logs in with the PIN. Reading data back after Logout through a second
 * provider therefore goes through the card. The facts cover a full record round trip, Revert,
 * password-protected backup files, and importing DER data in the scsafe layout, which stays
 * read-only.
 */
using System;
using System.IO;
using System.Linq;
using cz.ralnoria.telvator.safe;
using cz.ralnoria.telvator.utils.card;
using Org.BouncyCastle.Asn1;
using Security.Tests.Pkcs11;
using Xunit;

namespace Security.Tests.Safe
{
    public partial class SafeDatabaseTests : IDisposable
    {
        readonly StandInCard card = new StandInCard();

        public void Dispose()
        {
            card.Dispose();
        }

        /// <summary>
        /// A new provider on each call means data read after a Logout comes from the card, not from
        /// an earlier provider.
        /// </summary>
        SmartCard LoggedIn()
        {
            SmartCard provider = new SmartCard(card.Slot);
            provider.Login(StandInCard.Pin);
            return provider;
        }

        [Fact]
        public void DatabaseCreatedOnTheCardKeepsItsRecords()
        {
            SmartCard provider = LoggedIn();
            // A fresh card has no data until CreateDatabase; the 4000 given here is read back
            // later as ReservedSize.
            Assert.False(provider.IsDataAvaliable);
            provider.CreateDatabase(4000, "My safe");
            IApplicationRecord app = provider.Database.AddRecordForApplication();
            app.Name = "Mail";
            app.Login = "me";
            app.Password = "pw";
            // KeysCommand is kept in the stored code form, and reads back unchanged.
            app.KeysCommand = @"\F1\09\F2\0D";
            app.Active = false;
            // The web record's Active is never set, and it reads back as true.
            IWebPageRecord web = provider.Database.AddRecordForWebPage();
            web.Name = "https://example.org/";
            web.Login = "web";
            web.Password = "secret";
            provider.Database.AddRecordForNote().Text = "line 1\nline 2";
            // Saved and logged out, so the second provider has to read everything from the card.
            provider.Save();
            provider.Logout();

            SmartCard again = LoggedIn();
            Assert.True(again.IsDataAvaliable);
            Assert.False(again.IsReadOnly);
            Assert.Equal("My safe", again.Name);
            Assert.Equal(provider.Database.CreatedDateTime, again.Database.CreatedDateTime);
            Assert.Equal(4000, again.ReservedSize);
            IApplicationRecord app2 = again.Database.Applications.Single();
            Assert.Equal(new object[] { "Mail", "me", "pw", @"\F1\09\F2\0D", false }, new object[] { app2.Name, app2.Login, app2.Password, app2.KeysCommand, app2.Active });
            IWebPageRecord web2 = again.Database.WebPages.Single();
            Assert.Equal(new object[] { "https://example.org/", "web", "secret", true }, new object[] { web2.Name, web2.Login, web2.Password, web2.Active });
            Assert.Equal("line 1\nline 2", again.Database.Notes.Single().Text);
        }

        [Fact]
        public void RemovingOneOfTwoEqualRecordsRemovesThatOneUntilReverted()
        {
            // An in-memory database with no card behind it.
            OKsafeDatabase db = new OKsafeDatabase();
            IApplicationRecord first = db.AddRecordForApplication();
            IApplicationRecord second = db.AddRecordForApplication();
            // Commit fixes both records as the state that Revert returns to.
            db.Commit();

            // The two records have equal contents, so only removal by identity leaves first, which
            // Assert.Same checks.
            db.RemoveRecord(second);
            Assert.Same(first, db.Applications.Single());
            // Revert brings back the same second instance, at index 1.
            db.Revert();
            Assert.Same(second, db.Applications[1]);
        }

        [Fact]
        public void ApplicationRecordReadFromDataKeepsItsValuesWhenAnEditIsReverted()
        {
            // The DER sequence gives name, login, password, keys and active, in that order.
            OKsafeRecordApplication app = new OKsafeRecordApplication(new DerSequence(S("Mail"), S("me"), S("pw"), S(@"\F1"), DerBoolean.True));
            app.Login = "other";
            // Revert returns the login to the value decoded from the data, not to an empty one.
            app.Revert();
            Assert.Equal(new object[] { "Mail", "me", "pw", @"\F1", true }, new object[] { app.Name, app.Login, app.Password, app.KeysCommand, app.Active });
        }

        [Fact]
        public void BackupFileOpensReadOnlyWithItsPassword()
        {
            OKsafeDatabase db = new OKsafeDatabase();
            db.Name = "Backed up";
            db.AddRecordForNote().Text = "kept";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dao");
            // The database bytes are encrypted with the password "secret" into a temporary file,
            // which FileStorage then opens.
            new CardDataObjectEncryptor { Contents = db.ToByteArray() }.CreateBackupFile(file, "secret");
            try
            {
                FileStorage storage = new FileStorage(file);
                // A wrong password raises InvalidPINException, and the same storage still accepts
                // the right one afterwards.
                Assert.Throws<InvalidPINException>(() => storage.Login("wrong"));
                storage.Login("secret");
                Assert.True(storage.IsDataAvaliable);
                Assert.True(storage.IsReadOnly);
                Assert.Equal("Backed up", storage.Name);
                Assert.Equal("kept", storage.Database.Notes.Single().Text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        static DerUtf8String S(string text)
        {
            return new DerUtf8String(text);
        }

        [Fact]
        public void ScsafeDataIsReadOnlyAndOtherDataIsRefused()
        {
            // The scsafe layout: version integer 2, then sequences of applications (name, login,
            // password, keys), of web pages (a URL and tagged values) and of notes (name, text);
            // the reads below show tag 0 giving the login "first" and tag 1 the password, with the
            // later tag 0 value not used as the login.
            byte[] scsafe = new DerSequence(new DerInteger(2),
                new DerSequence(new DerSequence(S("Mail"), S("me"), S("pw"), S(@"\F1\0D"))),
                new DerSequence(new DerSequence(S("https://example.org/"), new DerSequence(
                    new DerSequence(new DerEnumerated(0), S("first")),
                    new DerSequence(new DerEnumerated(1), S("secret")),
                    new DerSequence(new DerEnumerated(0), S("later"))))),
                new DerSequence(new DerSequence(S("Note"), S("text")))).GetDerEncoded();
            SmartCard provider = LoggedIn();
            // A short byte array that is not in the scsafe layout is refused with
            // DatabaseFormatException.
            Assert.Throws<DatabaseFormatException>(() => provider.Restore(2000, new byte[] { 0x30, 0x03, 0x02, 0x01, 0x01 }));
            provider.Restore(2000, scsafe);
            provider.Logout();

            SmartCard again = LoggedIn();
            Assert.True(again.IsReadOnly);
            // Version reads the leading integer, 2.
            Assert.Equal(2, again.Version);
            Assert.Equal(new[] { "Mail", "me", "pw" }, new[] { again.Applications[0].Name, again.Applications[0].Login, again.Applications[0].Password });
            Assert.Equal(new[] { "first", "secret" }, new[] { again.WebPages[0].Login, again.WebPages[0].Password });
            Assert.Equal("text", again.Notes[0].Text);
            // Adding to the read-only database raises NotSupportedException.
            Assert.Throws<NotSupportedException>(() => again.Database.AddRecordForWebPage());
            // ToByteArray returns exactly the restored bytes, so the imported data passes through
            // unchanged.
            Assert.Equal(scsafe, again.Database.ToByteArray());
        }
    }
}
