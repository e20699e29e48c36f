/*
 * Runs the manager's card operations against a StandInCard: PIN and PUK handling, PKCS#12 import,
 * data-object import, backup and restore, and certificate export and deletion. Each dialog an
 * operation opens is answered in order, and the card's state is then checked both through
 * CardInfoFull and through separate PKCS#11 sessions. Answering is the core. A timer finds the
 * newest visible modal dialog and gives it the next queued answer. The test fails if a dialog
 * appears with no answer left or if an answer goes unused. Fill, Pin and Press build the answers
 * by control name or button text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager;
using cz.ralnoria.telvator.manager.card;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.card;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Security.Tests.Pkcs11;
using Xunit;

namespace Security.Tests.Manager
{
    /// <summary>
    /// The manager's card operations on a card read as its panel reads it, with the dialogs they
    /// open answered as a user would.
    /// </summary>
    public sealed class CardOperationsTests : IDisposable
    {
        readonly StandInCard card = new StandInCard();
        readonly string dir = Path.Combine(Path.GetTempPath(), "mgrops-" + Guid.NewGuid().ToString("N"));
        readonly Form host = new Form();
        /// <summary>
        /// Passed to every operation. It sits in host, which the constructor shows.
        /// </summary>
        readonly CardManagerPanel panel;
        /// <summary>
        /// Not readonly, because some tests dispose its session and read the card again for a fresh
        /// view.
        /// </summary>
        CardInfoFull info;

        public CardOperationsTests()
        {
            Directory.CreateDirectory(dir);
            panel = new CardManagerPanel(card.Module);
            host.Controls.Add(panel);
            host.Show();
            // ReadCard returns a CardInfo. The cast assumes the full variant and throws otherwise.
            info = (CardInfoFull)CardInfo.ReadCard(card.Slot);
        }

        public void Dispose()
        {
            info.session.Dispose();
            host.Dispose();
            card.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs an operation while the dialogs it opens get the answers in turn; a dialog beyond
        /// them fails the test.
        /// </summary>
        static void Answering(Action operation, params Action<Form>[] answers)
        {
            // Answers are used in order, one for each distinct dialog.
            Queue<Action<Form>> left = new Queue<Action<Form>>(answers);
            // Remembers handled dialogs, so a dialog still open on later ticks is not answered
            // twice.
            HashSet<Form> answered = new HashSet<Form>();
            string unexpected = null;
            Stopwatch watch = Stopwatch.StartNew();
            // A WinForms timer, so its ticks run on the UI thread while the modal loops of the
            // operation's dialogs pump messages.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // Takes the last visible modal form in OpenForms and never picks a
                // CardOperationDlg.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !(f is CardOperationDlg));
                if (form == null || answered.Contains(form))
                {
                    // After 20 seconds, a handled dialog that is still open is closed, so an
                    // answer that did not close it cannot hang the test.
                    if (watch.ElapsedMilliseconds > 20000 && form != null)
                        form.Close();
                    return;
                }
                answered.Add(form);
                if (left.Count == 0)
                {
                    // Only the first unexpected dialog is recorded. It is closed so that the
                    // operation can go on and return.
                    unexpected = unexpected ?? form.GetType().Name + " " + form.Text;
                    form.Close();
                }
                else
                {
                    // Answered after the tick, so a dialog that the answer opens gets ticks too.
                    Action<Form> answer = left.Dequeue();
                    form.BeginInvoke((MethodInvoker)(() => answer(form)));
                }
            };
            timer.Start();
            try
            {
                operation();
            }
            finally
            {
                // Disposed even if the operation throws, so the timer cannot answer dialogs of a
                // later test.
                timer.Dispose();
            }
            // Checked after the operation: no dialog came beyond the answers, and every answer was
            // used. Three answers for two dialogs, for example, fail the second assert.
            Assert.Null(unexpected);
            Assert.Empty(left);
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            // Single fails when the name is missing or matches more than one control.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Fills the named boxes (name, text, name, text...) and presses OK.</summary>
        static Action<Form> Fill(params string[] namesAndTexts)
        {
            return form =>
            {
                // The arguments are read in pairs, so i is a name and i + 1 its text. An odd count
                // throws on the last name.
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                    form.Controls.Find(namesAndTexts[i], true).Single().Text = namesAndTexts[i + 1];
                ((Button)form.AcceptButton).PerformClick();
            };
        }

        static Action<Form> Pin(string pin)
        {
            return Fill("txtPIN", pin);
        }

        /// <summary>Presses the message box's button of that text.</summary>
        static Action<Form> Press(string text)
        {
            // Ampersands are removed so that a button text with a mnemonic marker, such as &Yes,
            // matches Yes.
            return form => All(form).OfType<Button>().Single(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        static readonly Action<Form> Ok = Press("OK");

        internal static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in All(c))
                    yield return inner;
            }
        }

        int PinTriesLeft
        {
            // Read from the slot, not from info, so it reflects the card at this moment.
            get { return ((ISlotGetPINPUKInfo)card.Slot).PINPUKInfo.Pin.TriesRemaining; }
        }

        /// <summary>A PKCS#12 file with the pkcs11 tests' key and a certificate of it.</summary>
        string Pkcs12(string cn, out X509Certificate2 certificate)
        {
            certificate = new X509Certificate2(Pkcs11Tests.Certificate(cn));
            // A BouncyCastle PKCS#12 store holds the private key under the name cn with a
            // one-certificate chain. It is saved with the same password that ImportPkcs12 later
            // types in.
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry(cn, new AsymmetricKeyEntry(Pkcs11Tests.key.Private),
                new[] { new X509CertificateEntry(new X509CertificateParser().ReadCertificate(certificate.RawData)) });
            string file = Path.Combine(dir, cn + ".p12");
            using (FileStream f = File.Create(file))
                store.Save(f, "secret".ToCharArray(), new SecureRandom());
            return file;
        }

        CardPkiObject ImportPkcs12(string cn, out X509Certificate2 certificate, params Action<Form>[] login)
        {
            string file = Pkcs12(cn, out certificate);
            // The file dialog is answered first, then any login answers the caller passes. The new
            // entry is taken as the last of info's PKI objects.
            Answering(() => info.ImportPkcs12(panel), new[] { Fill("fileBox", file, "txtPassword", "secret") }.Concat(login).ToArray());
            return info.PkiObjects.Last();
        }

        [Fact]
        public void Pkcs12ImportPutsBothKeysAndTheCertificateUnderOneIdAndTheKeyDecrypts()
        {
            X509Certificate2 certificate;
            // One PIN answer is passed, so the import is expected to ask for a login exactly once.
            CardPkiObject pki = ImportPkcs12("Jan Novak", out certificate, Pin(StandInCard.Pin));

            Assert.Equal("Jan Novak", pki.CertLabel);
            Assert.Equal(certificate.RawData, pki.Cert.Value);
            // All three parts share the entry's id, which is what joins them into one entry.
            Assert.True(pki.PubKey.Id == pki.Id && pki.PrKey.Id == pki.Id && pki.Cert.Id == pki.Id);
            Assert.True(pki.CompareModulus(certificate, false));
            byte[] secret = { 1, 2, 3, 4, 5 };
            // Encrypting with the certificate's public key and decrypting on the card shows that
            // the imported private key matches it.
            Assert.Equal(secret, pki.PrKey.Decrypt(certificate.GetRSAPublicKey().Encrypt(secret, RSAEncryptionPadding.Pkcs1)));

            // Read again, the card holds one entry of all three (the private key after the login).
            info.session.Dispose();
            info = (CardInfoFull)CardInfo.ReadCard(card.Slot);
            Answering(() => info.VerifyPin(panel), Pin(StandInCard.Pin), Ok);
            pki = info.PkiObjects.Single();
            Assert.NotNull(pki.Cert);
            Assert.NotNull(pki.PubKey);
            Assert.NotNull(pki.PrKey);
        }

        [Fact]
        public void WrongPinCountsDownAndTheChangedPinIsTheOneThatLogsIn()
        {
            // A wrong PIN leaves two of three tries, both on the card and in info's value. The
            // correct PIN then brings the count back to three.
            Answering(() => info.VerifyPin(panel), Pin("0000"), Ok);
            Assert.Equal(2, PinTriesLeft);
            Assert.Equal(2, info.PinPukInfo.Value.Pin.TriesRemaining);
            Answering(() => info.VerifyPin(panel), Pin(StandInCard.Pin), Ok);
            Assert.Equal(3, PinTriesLeft);

            // The old PIN, the new PIN twice, then the success message.
            Answering(() => info.ChangePin(panel), Fill("txtFirst", StandInCard.Pin, "txtNew", "5678", "txtConfirm", "5678"), Ok);
            // PKCS#11 login state is shared across an application's sessions, so this session logs
            // out before showing that the old PIN is rejected and the new one accepted.
            using (Session s = card.Slot.OpenSerialSession(false))
            {
                s.Logout();
                Assert.Throws<Pkcs11Exception>(() => s.LoginUser(StandInCard.Pin));
                s.LoginUser("5678");
            }
        }

        [Fact]
        public void PukUnblocksTheBlockedPinAndIsChanged()
        {
            // Three wrong answers use up all tries and block the PIN.
            for (int i = 0; i < 3; i++)
                Answering(() => info.VerifyPin(panel), Pin("0000"), Ok);
            Assert.Equal(0, PinTriesLeft);

            // The PUK sets a new PIN and restores its tries.
            Answering(() => info.UnlockPin(panel), Fill("txtFirst", StandInCard.Puk, "txtNew", "4321", "txtConfirm", "4321"), Ok);
            Assert.Equal(3, info.PinPukInfo.Value.Pin.TriesRemaining);
            Answering(() => info.VerifyPin(panel), Pin("4321"), Ok);

            Answering(() => info.ChangePuk(panel), Fill("txtFirst", StandInCard.Puk, "txtNew", "87654321", "txtConfirm", "87654321"), Ok);
            // The PUK logs in as the security officer here, so the changed PUK is checked with
            // LoginSO.
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                s.Logout();
                Assert.Throws<Pkcs11Exception>(() => s.LoginSO(StandInCard.Puk));
                s.LoginSO("87654321");
                s.Logout();
            }
        }

        [Fact]
        public void StrongProtectionAsksForThePinOnceTheLoginHasEnded()
        {
            X509Certificate2 certificate;
            CardPkiObject pki = ImportPkcs12("Jan Novak", out certificate, Pin(StandInCard.Pin));
            // Unblocking with the PUK ends the user's login; the private key stays listed.
            Answering(() => info.UnlockPin(panel), Fill("txtFirst", StandInCard.Puk, "txtNew", "4321", "txtConfirm", "4321"), Ok);

            // The dialog with chkStrong is answered first. Turning protection on then asks for the
            // new PIN, because the PUK unblock ended the login.
            Answering(() => pki.ChangeStrongProtection(panel), form =>
            {
                Find<CheckBox>(form, "chkStrong").Checked = true;
                ((Button)form.AcceptButton).PerformClick();
            }, Pin("4321"));
            Assert.True(pki.PrIsStrongProtected);
        }

        [Fact]
        public void DataObjectBackedUpDeletedAndRestoredIsTheSameObject()
        {
            string file = Path.Combine(dir, "notes.txt"), backup = Path.Combine(dir, "notes.dao");
            File.WriteAllBytes(file, new byte[] { 7, 8, 9 });
            // Memory use is recorded first so the import can be shown to add at least the file's
            // three bytes.
            DataObjectMemoryInfo before = info.DataObjectMemory.Value;
            Answering(() => info.ImportDAOFromFile(panel), form =>
            {
                // The private box is ticked before Fill runs, because Fill presses OK.
                Find<CheckBox>(form, "chkPrivate").Checked = true;
                Fill("fileBox", file, "txtApp", "Notes")(form);
            }, Pin(StandInCard.Pin));
            CardDataObject data = info.DataObjects.Single();
            // The label comes from the imported file's name.
            Assert.Equal("notes.txt", data.Info.Label);
            Assert.True(info.DataObjectMemory.Value.Used >= before.Used + 3);
            // No dialog follows the label change; Answering would fail on one.
            Answering(() => data.ChangeLabel(panel), Fill("txtLabel", "My notes"));

            // The backup asks for a password twice and then reports success.
            Answering(() => data.BackupData(panel), Fill("fileBox", backup, "txtPassword", "pw", "txtConfirm", "pw"), Ok);
            Answering(() => data.Delete(panel), Press("Yes"));
            Assert.Empty(info.DataObjects);
            // Checked both in info's list and directly on the card through its session.
            Assert.Empty(info.session.CreateFinder().Find().OfType<cz.ralnoria.telvator.pkcs11.DataObject>());

            // The restore dialog is a two-page wizard, driven through Next and Finish within one
            // answer.
            Answering(() => info.ImportDAOBackup(panel), form =>
            {
                Find<Control>(form, "fileBox").Text = backup;
                Find<TextBox>(form, "txtPassword").Text = "pw";
                Find<Button>(form, "bNext").PerformClick();
                Find<Button>(form, "bFinish").PerformClick();
            });
            data = info.DataObjects.Single();
            Assert.Equal(new byte[] { 7, 8, 9 }, data.DataObj.Content);
            // The restored object keeps the changed label, the application id and the private
            // flag, so the backup carries all three.
            Assert.Equal("My notes", data.Info.Label);
            Assert.Equal("Notes", data.Info.AppId);
            Assert.True(data.Info.IsPrivate);
        }

        [Fact]
        public void CertificateIsExportedAndDeletingTheLastPartOfAnEntryDropsIt()
        {
            // The certificate is written outside the manager and alone, so the fresh read sees an
            // entry with no keys.
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                s.LoginUser(StandInCard.Pin);
                CertificateObject.Create(s, s.CreateRandomCKA_ID(), Pkcs11Tests.Certificate("Lone"), "Lone");
                s.Logout();
            }
            info.session.Dispose();
            info = (CardInfoFull)CardInfo.ReadCard(card.Slot);
            CardPkiObject lone = info.PkiObjects.Single();

            string pem = Path.Combine(dir, "lone.pem");
            Answering(() => lone.ExportCertificate(panel), form =>
            {
                Find<RadioButton>(form, "rbBase64").Checked = true;
                Fill("fileBox", pem)(form);
            }, Ok);
            // The Base64 export is read back by X509Certificate2 and compared by thumbprint.
            Assert.Equal(lone.X509Cert.Thumbprint, new X509Certificate2(pem).Thumbprint);

            // Deleting the only part of an entry asks for confirmation and then for the PIN.
            Answering(() => lone.DeleteCertOnly(panel), Press("Yes"), Pin(StandInCard.Pin));
            Assert.Empty(info.PkiObjects);

            X509Certificate2 certificate;
            // No login answer is given, because the PIN entered for the previous deletion is still
            // in effect.
            CardPkiObject pair = ImportPkcs12("Pair", out certificate);
            Answering(() => pair.DeleteCertOnly(panel), Press("Yes"));
            // With both keys left, deleting the certificate keeps the entry, and it is the same
            // object.
            Assert.Same(pair, info.PkiObjects.Single());
            Answering(() => pair.DeleteKeyPair(panel), Press("Yes"));
            Assert.Empty(info.PkiObjects);
            // The finder returns nothing, so no key or certificate object is left on the card.
            Assert.Empty(info.session.CreateFinder().Find());
        }
    }
}
