/*
 * Exercises Volume and VolumeManager end to end. Volumes are created on image files in
 * SECURITY_STUBS_DIR and mounted through the driver, so their decrypted body appears as
 * okdisk/<letter>.img. They are then locked, reloaded from the file and checked. Legacy version 1
 * images are built byte by byte and masked with the format's own private Image.encrypt, reached by
 * reflection, so the loader is fed images it did not write. A card with its own module and slot
 * supplies keys for card-protected volumes. The removal test hands slot events to the disk code
 * through a private static monitor field.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk;
using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.dialogs;
using cz.ralnoria.telvator.pkcs11;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Security.Tests.Pkcs11;
using Xunit;

namespace Security.Tests.Disk
{
    /// <summary>
    /// OKdisk volumes through Volume and VolumeManager, over the driver stand-in and a stand-in
    /// card in a temporary SECURITY_STUBS_DIR.
    /// </summary>
    public class VolumeTests : IDisposable
    {
        const long Size = 1 << 20;
        /// <summary>
        /// One card per test instance, released in Dispose.
        /// </summary>
        readonly StandInCard card = new StandInCard();
        /// <summary>
        /// Read at construction, so the variable must already be set when the class is built; every
        /// path below hangs off it.
        /// </summary>
        readonly string dir = Environment.GetEnvironmentVariable("SECURITY_STUBS_DIR");
        /// <summary>
        /// The assembly holding Volume, used to reach its non-public types and members by name.
        /// </summary>
        static readonly Assembly disk = typeof(Volume).Assembly;

        public VolumeTests()
        {
            Driver.initialize(new Version(1, 0));
        }

        public void Dispose()
        {
            card.Dispose();
        }

        string BodyFile(char drive)
        {
            // Where a mounted drive's decrypted content is kept, one file per drive letter.
            return Path.Combine(dir, "okdisk", drive + ".img");
        }

        /// <summary>An image file with room for the body, as the create wizard makes it.</summary>
        string ImageFile(char drive)
        {
            string path = Path.Combine(dir, drive + ".okdisk");
            // File.Create then SetLength sizes the file to a 1024-byte header slot plus a
            // Size-byte body.
            using (FileStream fs = File.Create(path))
                fs.SetLength(1024 + Size);
            return path;
        }

        Volume NewVolume(char drive, byte algId, string password)
        {
            Volume v = new Volume(drive, ImageFile(drive), Size, Algorithm.get(algId));
            // A null password leaves the volume with no password record, as CardVolume needs.
            if (password != null)
                v.setPassword(password);
            // save writes the header, so Reloaded can read the volume back from the file.
            v.save();
            return v;
        }

        static Volume Reloaded(Volume v)
        {
            Volume r = new Volume(v.drive, v.fileName);
            r.reload();
            return r;
        }

        static OKdiskException.Type Error(Action a)
        {
            // Asserts that the action throws OKdiskException and returns its type for comparison.
            return Assert.Throws<OKdiskException>(a).type;
        }

        [Fact]
        public void WhatIsWrittenOnTheDriveIsStoredEncryptedAndReadBack()
        {
            Volume v = NewVolume('M', 1, "old");
            v.mount(false);
            Assert.True(v.mounted);
            byte[] data = Encoding.ASCII.GetBytes("TOP SECRET CONTENT");
            using (FileStream fs = new FileStream(BodyFile('M'), FileMode.Open, FileAccess.Write))
            {
                // Writes the plaintext through the mounted body at offset 5000, well inside the 1
                // MiB body.
                fs.Seek(5000, SeekOrigin.Begin);
                fs.Write(data, 0, data.Length);
            }
            // the properties dialog changes the password of a mounted volume through the driver
            v.setPassword("new");
            v.save();
            // Locked before unmounting, so the next unlock must come from the reloaded file.
            v.lockVolume();
            Assert.True(v.unmount(false));
            Assert.False(v.mounted);

            v = Reloaded(v);
            // The old password no longer opens the saved header.
            Assert.Equal(OKdiskException.Type.INVALID_PASSWORD, Error(() => v.unlock("old")));
            v.unlock("new");
            v.mount(true);
            v.lockVolume();
            // The 18 bytes at 5000 come back after a full lock, reload and remount, so they were
            // stored in the image and decrypted again.
            Assert.Equal(data, File.ReadAllBytes(BodyFile('M')).Skip(5000).Take(data.Length));
            Assert.True(v.unmount(false));
        }

        [Fact]
        public void RegisteredVolumesSurviveANewManager()
        {
            Volume v = NewVolume('R', 2, "pw");
            VolumeManager vm = new VolumeManager(null);
            // addVolume registers the volume beyond this manager, so a second manager built
            // afterwards lists it.
            vm.addVolume(v);
            try
            {
                VolumeManager again = new VolumeManager(null);
                Volume r = again.Single(x => x.fileName == v.fileName);
                Assert.Equal('R', r.drive);
                Assert.False(r.error);
                Assert.True(r.hasPassword);
                // Bit 17 ('R' - 'A') of the used-letters mask must be set.
                Assert.NotEqual(0u, again.getUsedLettersMask() & (1u << ('R' - 'A')));
                Assert.True(again.isFileNameUsed(v.fileName));
            }
            finally
            {
                // Removed in finally, so a failing assertion does not leave the registration
                // behind for later tests.
                vm.removeVolume(v);
            }
            // After removal, no new manager lists the file.
            Assert.DoesNotContain(new VolumeManager(null), x => x.fileName == v.fileName);
        }

        /// <summary>
        /// A legacy (version 1) AES image with a password, laid out as ImageV1 reads it: the
        /// wrapped key ends the 1024-byte header, after the password IV and key check value.
        /// </summary>
        static byte[] V1Header(byte[] keyData, string password)
        {
            // keyData is split into a 32-byte AES key, a 16-byte IV at offset 32, and everything
            // from offset 48 padded with 13 zero bytes as the key check value; with 51 bytes of
            // keyData the check value is 16 bytes.
            byte[] key = keyData.Take(32).ToArray(), iv = keyData.Skip(32).Take(16).ToArray();
            byte[] kcv = keyData.Skip(48).Concat(new byte[13]).ToArray();
            byte[] p = Encoding.UTF8.GetBytes(password), wrapKey;
            using (SHA1 h = SHA1.Create())
                wrapKey = h.ComputeHash(p).Take(12).Concat(h.ComputeHash(p, 1, p.Length - 1)).ToArray();
            byte[] wrapped;
            using (Aes aes = Aes.Create())
            {
                // No padding: the 32-byte key is exactly two AES blocks, so wrapped is also 32
                // bytes.
                aes.Padding = PaddingMode.None;
                using (ICryptoTransform t = aes.CreateEncryptor(wrapKey, iv))
                    wrapped = t.TransformFinalBlock(key, 0, key.Length);
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // Header fields in order: 16 zero bytes, the 8-byte ASCII marker, version 1, four flag
            // bytes and five 32-bit ints, 52 bytes in all.
            bw.Write(new byte[16]);
            bw.Write(Encoding.ASCII.GetBytes("OKdiskIM"));
            bw.Write(1u);
            bw.Write(new byte[] { 2, 1, 0, 2 }); // AES, password, no card, UNMOUNT
            foreach (int n in new[] { 32, 0, 0, 0, 16 })
                bw.Write(n);
            // 908 bytes of padding bring the header to 960; then 16 IV, 16 check value and 32
            // wrapped bytes end it at exactly 1024.
            bw.Write(new byte[972 - 2 * 16 - 32]);
            bw.Write(iv);
            bw.Write(kcv);
            bw.Write(wrapped);
            return ms.ToArray();
        }

        /// <summary>Masks a header as the image format does (Image.encrypt).</summary>
        static byte[] Masked(byte[] header)
        {
            // Calls the private static Image.encrypt(byte[]) by reflection; the exact parameter
            // list selects that overload.
            return (byte[])disk.GetType("cz.ralnoria.telvator.disk.core.Image")
                .GetMethod("encrypt", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(byte[]) }, null)
                .Invoke(null, new object[] { header });
        }

        string V1Image(char drive, byte[] header, byte[] body)
        {
            string path = Path.Combine(dir, drive + ".v1");
            // Only the header is masked; the body follows it unchanged.
            File.WriteAllBytes(path, Masked(header).Concat(body).ToArray());
            return path;
        }

        byte[] V1KeyData()
        {
            byte[] material = new byte[48];
            // A seeded Random makes the material, and so the image, the same on every run.
            new Random(1).NextBytes(material);
            // The driver turns the 48 bytes into key data, of which V1Header uses only the slices
            // it takes.
            return Driver.instance.generateKeyData(2, material, 51);
        }

        [Fact]
        public void LegacyImageUnlocksWithItsPasswordAndConvertsToTheCurrentFormat()
        {
            byte[] body = new byte[Size];
            // The random body is stored as is, so decrypting it through the legacy key yields
            // different bytes, which the last check relies on.
            new Random(2).NextBytes(body);
            Volume old = new Volume('L', V1Image('L', V1Header(V1KeyData(), "legacy"), body));
            old.reload();
            // A legacy image can be converted but not edited in place.
            Assert.True(old.convertible);
            Assert.False(old.editable);
            Assert.Equal(Size, old.size);
            Assert.Equal(CardRemovalAction.UNMOUNT, old.cardRemovalAction);
            Assert.Equal(OKdiskException.Type.INVALID_PASSWORD, Error(() => old.unlock("wrong")));
            old.unlock("legacy");

            Volume converted = NewVolume('N', 2, "current");
            // Conversion runs in the background and is polled with update every 50 ms until
            // inProgress turns false; error must then be null and percent 100.
            Convertor c = old.startConversion(converted);
            // Both volumes are locked right after the start, and the conversion must still finish.
            old.lockVolume();
            converted.lockVolume();
            while (c.inProgress)
            {
                Thread.Sleep(50);
                c.update();
            }
            Assert.Null(c.error);
            Assert.Equal(100, c.percent);

            // Both must be unlocked again before they can be mounted and compared.
            old.unlock("legacy");
            old.mount(true);
            // Reloaded, so its key comes from the saved header rather than from memory.
            converted = Reloaded(converted);
            converted.unlock("current");
            converted.mount(true);
            Assert.Equal(File.ReadAllBytes(BodyFile('L')), File.ReadAllBytes(BodyFile('N')));
            // The decrypted drive differs from the raw body, so the old volume really decrypted
            // the data rather than passing the file through.
            Assert.NotEqual(body, File.ReadAllBytes(BodyFile('L')));
            old.unmount(false);
            converted.unmount(false);
        }

        /// <summary>
        /// A new image's password record asks for 100,000 PBKDF2 rounds; a record with 1,000
        /// rounds, as images were written before, still unlocks, since the count is read from it.
        /// </summary>
        [Fact]
        public void PasswordRecordsKeepTheirRoundCount()
        {
            Volume v = NewVolume('I', 2, "pw");
            // Image.decrypt undoes the masking of the first 1024 bytes, so the fields can be read
            // in the clear.
            byte[] header = Image.decrypt(File.ReadAllBytes(v.fileName).Take(1024).ToArray());
            Assert.Equal(100000, BitConverter.ToInt32(header, 64)); // the record follows the 64 fixed bytes

            // The same key data is rewrapped under a 1000-round PBKDF2 key from a fixed salt and
            // IV, as older images stored it.
            byte[] key = v.image.keyData, salt = new byte[16], iv = new byte[16], wrapped;
            new Random(3).NextBytes(salt);
            new Random(4).NextBytes(iv);
            // Rfc2898DeriveBytes with 1000 rounds yields the 32-byte AES key; Aes's default CBC
            // mode with PKCS7 padding wraps the key data.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes("pw", salt, 1000))
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateEncryptor(kdf.GetBytes(32), iv))
                wrapped = t.TransformFinalBlock(key, 0, key.Length);
            BinaryWriter bw = new BinaryWriter(new MemoryStream(header));
            // The record is overwritten in place from offset 64: round count, wrapped length, IV,
            // salt, then the wrapped bytes.
            bw.Seek(64, SeekOrigin.Begin);
            bw.Write(1000);
            bw.Write(wrapped.Length);
            bw.Write(iv);
            bw.Write(salt);
            bw.Write(wrapped);
            using (FileStream fs = new FileStream(v.fileName, FileMode.Open, FileAccess.Write))
                fs.Write(Masked(header), 0, header.Length);

            Volume r = Reloaded(v);
            Assert.Equal(OKdiskException.Type.INVALID_PASSWORD, Error(() => r.unlock("other")));
            r.unlock("pw");
            // Unlocking through the rewritten record yields the original key data.
            Assert.Equal(key, r.image.keyData);
        }

        [Fact]
        public void DamagedFilesAreFileFormatErrors()
        {
            byte[] header = V1Header(V1KeyData(), "legacy");
            // Offset 36 is the second of the five ints after the 32 leading bytes; 5000 is more
            // than the 1024-byte header can hold.
            BitConverter.GetBytes(5000).CopyTo(header, 36); // card data longer than the header
            Volume corrupt = new Volume('D', V1Image('D', header, new byte[512]));
            // A header of zero bytes matches none of the format's fields, the other kind of
            // damage.
            Volume noImage = new Volume('E', V1Image('E', new byte[1024], new byte[512]));
            foreach (Volume v in new[] { corrupt, noImage })
            {
                // reload throws FILE_FORMAT on either file and leaves the volume marked as in
                // error.
                Assert.Equal(OKdiskException.Type.FILE_FORMAT, Error(v.reload));
                Assert.True(v.error);
            }
        }

        /// <summary>
        /// A card key with its certificate on the stand-in card, and a new image protected by the
        /// certificate, reloaded and unlocked with the card's key as the unlock panel does.
        /// </summary>
        Volume CardVolume(char drive, CardRemovalAction action)
        {
            RSAParameters k;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
                k = rsa.ExportParameters(true);
            AsymmetricCipherKeyPair pair = DotNetUtilities.GetRsaKeyPair(k);
            X509V3CertificateGenerator g = new X509V3CertificateGenerator();
            g.SetSerialNumber(BigInteger.Two);
            g.SetIssuerDN(new X509Name("CN=Disk"));
            g.SetSubjectDN(new X509Name("CN=Disk"));
            g.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            g.SetNotAfter(DateTime.UtcNow.AddDays(1));
            g.SetPublicKey(pair.Public);
            // Self-signed: issuer and subject are the same and the key signs with SHA-256; it is
            // valid from a day ago to a day ahead.
            byte[] cert = g.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private)).GetEncoded();
            // A random CKA_ID shared by the certificate and the private key; the protector check
            // and the key lookup below both rely on it.
            byte[] id = Guid.NewGuid().ToByteArray();
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                // Objects are created only after user login with the card's PIN.
                s.LoginUser(StandInCard.Pin);
                CertificateObject.Create(s, id, cert, "Disk");
                PrivateKeyObject.Create(s, id, new PrivateKeyMaterial
                {
                    Modulus = k.Modulus, PrivateExponent = k.D, PublicExponent = k.Exponent, P = k.P, Q = k.Q,
                    DP = k.DP, DQ = k.DQ, QInv = k.InverseQ, Decrypt = true,
                }, "Disk");
            }

            // No password, so the certificate is the volume's only protector.
            Volume v = NewVolume(drive, 2, null);
            v.addCertificate(new X509Certificate2(cert));
            v.cardRemovalAction = action;
            v.save();

            // Reloading proves that the certificate protector and the removal action were saved.
            v = Reloaded(v);
            Assert.False(v.hasPassword);
            CardKeyProtector protector = v.cardKeyProtectors.Single();
            // The protector must match both the certificate and the key id.
            Assert.True(protector.matches(new X509Certificate2(cert), new CKA_ID(id)));
            Assert.Equal(action, v.cardRemovalAction);
            using (Session s = card.Slot.OpenSerialSession(false))
            {
                s.LoginUser(StandInCard.Pin);
                ObjectFinder f = s.CreateFinder();
                f.Class = ObjectClass.PRIVATE_KEY;
                f.Id = new CKA_ID(id);
                // The private key is found by class and id and passed with its protector, as the
                // unlock panel does.
                v.unlock((PrivateKeyObject)f.Find().Single(), protector);
            }
            return v;
        }

        /// <summary>The key picker made for any modulus lists the card's public keys.</summary>
        [Fact]
        public void KeyPickerForAnyModulusListsTheCardsKeys()
        {
            RSAParameters k;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
                k = rsa.ExportParameters(false);
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                s.LoginUser(StandInCard.Pin);
                // Id 1 and the label Picked; the label is what the list's second column must show.
                PublicKeyObject.Create(s, new byte[] { 1 }, new PrivateKeyMaterial { Modulus = k.Modulus, PublicExponent = k.Exponent }, "Picked");
            }
            // The dialog reads the static module; it is reset in finally so later tests see none.
            OKdisk.PkcsModule = card.Module;
            try
            {
                using (PublicKeySelectDialog d = new PublicKeySelectDialog())
                {
                    d.Show();
                    ListView keys = (ListView)d.Controls.Find("keyList", true).Single();
                    // The list fills asynchronously, so events are pumped for up to 10 seconds
                    // until an item appears.
                    for (DateTime end = DateTime.Now.AddSeconds(10); keys.Items.Count == 0 && DateTime.Now < end; )
                        Application.DoEvents();
                    Assert.Equal("Picked", keys.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
                    d.Close();
                }
            }
            finally
            {
                OKdisk.PkcsModule = null;
            }
        }

        static void SetSlotMonitor(SlotEventMonitor monitor)
        {
            // Sets the private static SlotMonitor field by reflection; null clears it.
            disk.GetType("cz.ralnoria.telvator.disk.OKdisk").GetField("SlotMonitor", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, monitor);
        }

        [Fact]
        public void RemovingTheCardUnmountsAVolumeWhoseActionIsUnmount()
        {
            Volume v = CardVolume('U', CardRemovalAction.UNMOUNT);
            Volume byPassword = NewVolume('W', 2, "pw");
            ManualResetEventSlim done = new ManualResetEventSlim();
            Volume asked = null;
            bool askFirst = true;
            // The manager's callback gets the volume and a flag; here it records both, unmounts
            // the volume and releases the waiting test.
            VolumeManager vm = new VolumeManager((vol, ask) =>
            {
                asked = vol;
                askFirst = ask;
                vol.unmount(false);
                done.Set();
            });
            SlotEventMonitor monitor = new SlotEventMonitor(card.Module);
            SetSlotMonitor(monitor);
            try
            {
                monitor.Start();
                v.mount(false);
                // Registered with the card's slot, so removing that card concerns this volume.
                vm.volumeMounted(v, card.Slot);
                v.lockVolume();
                // a password mount after a card try: the card's slot must not stick to it
                byPassword.mount(false);
                // A null slot ties this volume to no card.
                vm.volumeMounted(byPassword, null);

                // Removes the card; the callback must fire within 5 seconds.
                StandInCard.Command("remove");
                Assert.True(done.Wait(5000));
                Assert.Same(v, asked);
                // With UNMOUNT as the action, the flag passed to the callback is false.
                Assert.False(askFirst);
                Assert.False(v.mounted);
                // The password volume stays mounted through the card removal.
                Assert.True(byPassword.mounted);
                byPassword.unmount(false);
            }
            finally
            {
                // Cleanup runs even on failure: the static monitor is cleared, the module
                // finalized and the monitor's thread joined.
                SetSlotMonitor(null);
                card.Module.FinalizePkcsModule();
                monitor.Join();
            }
        }
    }
}
