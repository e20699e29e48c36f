/*
 * Tests the PKCS#11 layer against a StandInCard created for each test and disposed after it. A
 * single 1024-bit RSA key pair serves every test, and Certificate uses it to make self-signed
 * certificates. The collector test stores three certificates on the card, then follows a
 * SlotEventMonitor while the card is read and then removed. The generic-module test loads the card
 * library by path through the internal GenericPkcs11Module.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using cz.ralnoria.telvator.pkcs11;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace Security.Tests.Pkcs11
{
    public class Pkcs11Tests : IDisposable
    {
        readonly StandInCard card = new StandInCard();
        /// <summary>
        /// The key pair is generated once per run; every certificate uses it both as the subject
        /// key and as the signing key.
        /// </summary>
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

        /// <summary>
        /// Builds a self-signed certificate: issuer and subject are both "CN=" plus cn, the serial
        /// is 1, it is valid from one day before now to one day after, and it is returned as DER
        /// bytes.
        /// </summary>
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

        [Fact]
        public void CollectorListsCertificatesWithoutLoginAndFollowsTheCard()
        {
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                // Creating objects needs a logged-in user; the collector later reads them with no
                // login.
                s.LoginUser(StandInCard.Pin);
                // The labels drive the converter below: "bad" throws, "none" yields null, and only
                // "good" yields a certificate, so only that one stays in the collector.
                foreach (string cn in new[] { "good", "none", "bad" })
                    CertificateObject.Create(s, Guid.NewGuid().ToByteArray(), Certificate(cn), cn);
            }
            SlotEventMonitor monitor = new SlotEventMonitor(card.Module);
            // The converter maps each certificate object to an X509Certificate2 built from its
            // value bytes.
            TokenObjectCollector<CertificateObject, X509Certificate2> collector = new TokenObjectCollector<CertificateObject, X509Certificate2>(
                (c, slot) => c.Label == "bad" ? throw new InvalidDataException() : c.Label == "none" ? null : new X509Certificate2(c.Value));
            AutoResetEvent read = new AutoResetEvent(false);
            // A state change with busy false marks the end of a read; AutoResetEvent lets each
            // WaitOne use up exactly one such signal.
            collector.CardStateChanged += (sender, busy) => { if (!busy) read.Set(); };
            monitor.Start();
            // The monitor is started before Init, and the collector follows the card through the
            // monitor's events.
            collector.Init(card.Module, monitor);

            Assert.True(read.WaitOne(5000));
            Assert.True(collector.AnyTokenPresent);
            Assert.Equal("CN=good", collector.Single().TokenObject.Subject);

            // The okcard "remove" command takes the token out; the monitor's event starts another
            // read, which ends with nothing present.
            StandInCard.Command("remove");
            Assert.True(read.WaitOne(5000));
            Assert.False(collector.AnyTokenPresent);
            Assert.Empty(collector);
            collector.Done();
            card.Module.FinalizePkcsModule(); // the monitor leaves the library before it is unloaded
            // Join comes after finalising, so the monitor thread has ended before Dispose unloads
            // the module.
            monitor.Join();
        }

        [Fact]
        public void GenericModuleTakesThe32BitPathWhenNo64BitOneIsSet()
        {
            // The card's module is disposed so that the generic module can be the only initialised
            // one; the card itself is still disposed after the test.
            card.Module.Dispose(); // one initialised module per process
            // The parameters object is created by reflection because its type is internal; only
            // "path" is set and "path64" is left unset.
            object p = StandInCard.New("GenericPkcs11DriverParams");
            p.GetType().GetField("path").SetValue(p, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libokpkcs11.so"));
            using (Pkcs11Module generic = (Pkcs11Module)StandInCard.New("GenericPkcs11Module", p))
                Assert.Equal("Test card", generic.GetSlotList().Single().GetTokenInfo().Label);
        }
    }
}
