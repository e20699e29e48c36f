using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using cz.ralnoria.telvator.pkcs11;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace Security.Tests.Pkcs11
{
    public class Pkcs11Tests : IDisposable
    {
        readonly StandInCard card = new StandInCard();
        internal static readonly AsymmetricCipherKeyPair key = NewKey();

        public void Dispose()
        {
            card.Dispose();
        }

        static AsymmetricCipherKeyPair NewKey()
        {
            RsaKeyPairGenerator g = new RsaKeyPairGenerator();
            g.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            return g.GenerateKeyPair();
        }

        internal static byte[] Certificate(string cn)
        {
            X509V3CertificateGenerator g = new X509V3CertificateGenerator();
            g.SetSerialNumber(BigInteger.One);
            g.SetIssuerDN(new X509Name("CN=" + cn));
            g.SetSubjectDN(new X509Name("CN=" + cn));
            g.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            g.SetNotAfter(DateTime.UtcNow.AddDays(1));
            g.SetPublicKey(key.Public);
            return g.Generate(new Asn1SignatureFactory("SHA256WITHRSA", key.Private)).GetEncoded();
        }

        static Pkcs11Object[] FindData(Session s)
        {
            ObjectFinder f = s.CreateFinder();
            f.Class = ObjectClass.DATA;
            f.AppId = "OKsafe";
            return f.Find();
        }

        [Fact]
        public void ListsTheSlotAndReadsTokenInfo()
        {
            Slot slot = card.Slot;
            Assert.True(slot.IsCardPresent);
            TokenInfo info = slot.GetTokenInfo();
            Assert.Equal("Test card", info.Label);
            Assert.Equal(16, info.SerialNumber.Length);
        }

        [Fact]
        public void WrongPinCountsDownAndTheRightOneLogsInAndIsChanged()
        {
            Slot slot = card.Slot;
            ISlotGetPINPUKInfo counters = (ISlotGetPINPUKInfo)slot;
            int left = counters.PINPUKInfo.Pin.TriesRemaining;
            using (Session s = slot.OpenSerialSession(true))
            {
                Pkcs11Exception e = Assert.Throws<Pkcs11Exception>(() => s.LoginUser("9999"));
                Assert.Equal(0xA0u, e.ErrorCode); // CKR_PIN_INCORRECT
                Assert.Equal(left - 1, counters.PINPUKInfo.Pin.TriesRemaining);
                Assert.Equal(1, counters.PINPUKInfo.Pin.Real);

                s.LoginUser(StandInCard.Pin);
                s.SetPIN(StandInCard.Pin, "4321", true);
                s.Logout();
                Assert.Throws<Pkcs11Exception>(() => s.LoginUser(StandInCard.Pin));
                s.LoginUser("4321");
            }
        }

        [Fact]
        public void BlockedPinIsSetAgainWithThePuk()
        {
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                Pkcs11Exception e = null;
                for (int i = 0; i < 4; i++)
                    e = Assert.Throws<Pkcs11Exception>(() => s.LoginUser("9999"));
                Assert.Equal(0xA4u, e.ErrorCode); // CKR_PIN_LOCKED

                e = Assert.Throws<Pkcs11Exception>(() => s.LoginSOAndInitPIN("00000000", "5555"));
                Assert.Contains("PUK", e.Message);
                s.LoginSOAndInitPIN(StandInCard.Puk, "5555");
                s.LoginUser("5555");
            }
        }

        [Fact]
        public void PrivateDataObjectIsCreatedFoundUpdatedAndDeleted()
        {
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                s.LoginUser(StandInCard.Pin);
                DataObject.Create(s, "OKsafe", new byte[] { 1, 2, 3 }, null, true, 1000);
                DataObject found = (DataObject)FindData(s).Single();
                Assert.Equal(new byte[] { 1, 2, 3 }, found.Content);
                Assert.Equal(1000, found.ReservedSize);
                found.Content = new byte[] { 4, 5 };

                s.Logout();
                Assert.Empty(FindData(s));
                s.LoginUser(StandInCard.Pin);
                found = (DataObject)FindData(s).Single();
                Assert.Equal(new byte[] { 4, 5 }, found.Content);
                found.Delete();
                Assert.Empty(FindData(s));
            }
        }

        [Fact]
        public void StoredKeyDecryptsWhatItsPublicKeyEncrypted()
        {
            RsaPrivateCrtKeyParameters k = (RsaPrivateCrtKeyParameters)key.Private;
            PrivateKeyMaterial m = new PrivateKeyMaterial
            {
                Modulus = k.Modulus.ToByteArrayUnsigned(), PrivateExponent = k.Exponent.ToByteArrayUnsigned(),
                PublicExponent = k.PublicExponent.ToByteArrayUnsigned(), P = k.P.ToByteArrayUnsigned(), Q = k.Q.ToByteArrayUnsigned(),
                DP = k.DP.ToByteArrayUnsigned(), DQ = k.DQ.ToByteArrayUnsigned(), QInv = k.QInv.ToByteArrayUnsigned(), Decrypt = true,
            };
            Pkcs1Encoding rsa = new Pkcs1Encoding(new RsaEngine());
            rsa.Init(true, key.Public);
            byte[] secret = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            byte[] cipher = rsa.ProcessBlock(secret, 0, secret.Length);
            byte[] id = Guid.NewGuid().ToByteArray();

            using (Session s = card.Slot.OpenSerialSession(true))
            {
                s.LoginUser(StandInCard.Pin);
                CertificateObject.Create(s, id, Certificate("Test"), "Test");
                PrivateKeyObject.Create(s, id, m, "Test");

                ObjectFinder f = s.CreateFinder();
                f.Class = ObjectClass.PRIVATE_KEY;
                f.Id = new CKA_ID(id);
                PrivateKeyObject pk = (PrivateKeyObject)f.Find().Single();
                Assert.Equal(secret, pk.Decrypt(cipher));
                // OKdisk tells a volume made for another key by this code
                Assert.Equal(0x40u, Assert.Throws<Pkcs11Exception>(() => pk.Decrypt(new byte[cipher.Length])).ErrorCode);
            }
        }

        [Fact]
        public void MonitorReportsRemovalAndInsertionAndEndsWithTheModule()
        {
            SlotEventMonitor monitor = new SlotEventMonitor(card.Module);
            ManualResetEventSlim removed = new ManualResetEventSlim(), inserted = new ManualResetEventSlim(), ended = new ManualResetEventSlim();
            monitor.CardRemoved += slot => removed.Set();
            monitor.CardInserted += slot => inserted.Set();
            monitor.ThreadTerminated += (mon, error) => ended.Set();
            monitor.Start();

            StandInCard.Command("remove");
            Assert.True(removed.Wait(5000));
            StandInCard.Command("insert");
            Assert.True(inserted.Wait(5000));

            card.Module.FinalizePkcsModule();
            monitor.Join();
            Assert.True(ended.IsSet);
        }

        [Fact]
        public void CollectorListsCertificatesWithoutLoginAndFollowsTheCard()
        {
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                s.LoginUser(StandInCard.Pin);
                foreach (string cn in new[] { "good", "none", "bad" })
                    CertificateObject.Create(s, Guid.NewGuid().ToByteArray(), Certificate(cn), cn);
            }
            SlotEventMonitor monitor = new SlotEventMonitor(card.Module);
            TokenObjectCollector<CertificateObject, X509Certificate2> collector = new TokenObjectCollector<CertificateObject, X509Certificate2>(
                (c, slot) => c.Label == "bad" ? throw new InvalidDataException() : c.Label == "none" ? null : new X509Certificate2(c.Value));
            AutoResetEvent read = new AutoResetEvent(false);
            collector.CardStateChanged += (sender, busy) => { if (!busy) read.Set(); };
            monitor.Start();
            collector.Init(card.Module, monitor);

            Assert.True(read.WaitOne(5000));
            Assert.True(collector.AnyTokenPresent);
            Assert.Equal("CN=good", collector.Single().TokenObject.Subject);

            StandInCard.Command("remove");
            Assert.True(read.WaitOne(5000));
            Assert.False(collector.AnyTokenPresent);
            Assert.Empty(collector);
            collector.Done();
            card.Module.FinalizePkcsModule(); // the monitor leaves the library before it is unloaded
            monitor.Join();
        }

        [Fact]
        public void OKSlotReadsTheVendorInfoOfTheCard()
        {
            Slot slot = card.Slot;
            Assert.Equal("3B8680016F6B6361726417", ((ISlotGetATR)slot).ATR);
            Assert.True(((ISlotGetCardFamily)slot).IsJavaCard);
            Assert.Equal("2.1.0", ((ISlotGetApplet)slot).AppletVersion.ToString());
            CardIssuerAndHolder ih = ((ISlotGetIssuerAndHolder)slot).IssuerAndHolder;
            Assert.Equal("Issuer", ih.Issuer);
            Assert.Equal("Holder", ih.Holder);

            DataObjectMemoryInfo before = ((ISlotGetDataObjectInfo)slot).DataObjectMemory;
            using (Session s = slot.OpenSerialSession(true))
            {
                s.LoginUser(StandInCard.Pin);
                DataObject.Create(s, "OKsafe", new byte[100], null, true);
            }
            DataObjectMemoryInfo after = ((ISlotGetDataObjectInfo)slot).DataObjectMemory;
            Assert.Equal(before.Total, after.Total);
            Assert.True(after.Used >= before.Used + 100);
            Assert.Equal(after.Total - after.Used, after.Free);
        }

        [Fact]
        public void GenericModuleTakesThe32BitPathWhenNo64BitOneIsSet()
        {
            card.Module.Dispose(); // one initialised module per process
            object p = StandInCard.New("GenericPkcs11DriverParams");
            p.GetType().GetField("path").SetValue(p, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libokpkcs11.so"));
            using (Pkcs11Module generic = (Pkcs11Module)StandInCard.New("GenericPkcs11Module", p))
                Assert.Equal("Test card", generic.GetSlotList().Single().GetTokenInfo().Label);
        }
    }
}
