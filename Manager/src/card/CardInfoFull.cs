using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.dialogs;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;
using DataObject = cz.ralnoria.telvator.pkcs11.DataObject;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;

namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Precetena karta s otevrenou session: jeji PKI objekty (certifikat a klice se stejnym
    /// CKA_ID), datove objekty, pamet a citace PIN/PUK. Cte se ve vlakne nakladace, proto se zde
    /// nesaha na GUI.
    /// </summary>
    public class CardInfoFull : CardInfo
    {
        public readonly Session session;

        /// <summary>
        /// Null when the token info could not be read.
        /// </summary>
        public TokenInfo TokenInfo;

        public readonly List<CardPkiObject> PkiObjects = new List<CardPkiObject>();

        public readonly List<CardDataObject> DataObjects = new List<CardDataObject>();

        public readonly bool CanSetPuk;

        /// <summary>
        /// The id of the card's default certificate; null when it has none or cannot tell.
        /// </summary>
        public CKA_ID DefaultCertificateId;

        /// <summary>
        /// Null when the card does not tell.
        /// </summary>
        public DataObjectMemoryInfo? DataObjectMemory;

        public KeySlots? KeySlots;

        public PINPUKInfo? PinPukInfo;

        /// <summary>
        /// The user is logged in through this card's session.
        /// </summary>
        private bool loggedIn;

        public CardInfoFull(CardGeneralInfo generalInfo, TokenInfo tokInfo, Slot slot, Session session)
            : base(slot, generalInfo)
        {
            this.session = session;
            TokenInfo = tokInfo;
            try
            {
                LoadObjects();
            }
            catch
            {
                session.Dispose();
                throw;
            }
            try
            {
                CanSetPuk = session.CanSetPuk;
            }
            catch { }
            UpdateDefaultCertificateInfo();
            UpdateMemoryInfoIncludingKeys();
            UpdatePinPukInfo();
        }

        /// <summary>
        /// Groups the certificates and keys by CKA_ID (one without an id stands alone), then
        /// fills each object's display cache. The objects read before stay, so after a login the
        /// private ones join them.
        /// </summary>
        private void LoadObjects()
        {
            Dictionary<CKA_ID, CardPkiObject> byId = new Dictionary<CKA_ID, CardPkiObject>();
            HashSet<ulong> known = new HashSet<ulong>();
            foreach (CardPkiObject pki in PkiObjects)
            {
                if (pki.Id != null)
                    byId[pki.Id] = pki;
                foreach (Pkcs11Object part in new Pkcs11Object[] { pki.Cert, pki.PubKey, pki.PrKey })
                    if (part != null)
                        known.Add(part.Handle);
            }
            foreach (CardDataObject data in DataObjects)
                known.Add(data.DataObj.Handle);
            foreach (Pkcs11Object obj in session.CreateFinder().Find())
            {
                if (known.Contains(obj.Handle))
                    continue;
                if (obj is DataObject)
                {
                    DataObjects.Add(new CardDataObject(this, (DataObject)obj));
                    continue;
                }
                Pkcs11ObjectWithId withId = obj as Pkcs11ObjectWithId;
                if (withId == null)
                    continue;
                CardPkiObject pki = null;
                if (withId.Id != null)
                    byId.TryGetValue(withId.Id, out pki);
                if (pki == null)
                {
                    if (obj is CertificateObject)
                        pki = new CardPkiObject(this, (CertificateObject)obj);
                    else if (obj is PublicKeyObject)
                        pki = new CardPkiObject(this, (PublicKeyObject)obj);
                    else if (obj is PrivateKeyObject)
                        pki = new CardPkiObject(this, (PrivateKeyObject)obj);
                    else
                        continue;
                    PkiObjects.Add(pki);
                    if (withId.Id != null)
                        byId[withId.Id] = pki;
                }
                else if (obj is CertificateObject)
                    pki.Cert = (CertificateObject)obj;
                else if (obj is PublicKeyObject)
                    pki.PubKey = (PublicKeyObject)obj;
                else if (obj is PrivateKeyObject)
                    pki.PrKey = (PrivateKeyObject)obj;
            }
            foreach (CardPkiObject pki in PkiObjects)
                pki.LoadInfo();
            foreach (CardDataObject data in DataObjects)
                data.LoadInfo();
        }

        public void UpdateDefaultCertificateInfo()
        {
            DefaultCertificateId = null;
            try
            {
                ISessionSupportsDefaultCertificate s = session as ISessionSupportsDefaultCertificate;
                CertificateObject def = s != null ? s.FindDefaultCertificate() : null;
                if (def != null)
                    DefaultCertificateId = def.Id;
            }
            catch { }
        }

        /// <summary>
        /// Reads the token's free memory and the data-object memory again.
        /// </summary>
        public void UpdateMemoryInfoOnlyData()
        {
            try
            {
                TokenInfo = slot.GetTokenInfo();
            }
            catch { }
            try
            {
                if (slot is ISlotGetDataObjectInfo)
                    DataObjectMemory = ((ISlotGetDataObjectInfo)slot).DataObjectMemory;
            }
            catch { }
        }

        /// <summary>
        /// As UpdateMemoryInfoOnlyData, and the key slots too.
        /// </summary>
        public void UpdateMemoryInfoIncludingKeys()
        {
            UpdateMemoryInfoOnlyData();
            try
            {
                if (slot is ISlotGetKeySlots)
                    KeySlots = ((ISlotGetKeySlots)slot).KeySlots;
            }
            catch { }
        }

        public void UpdatePinPukInfo()
        {
            try
            {
                if (slot is ISlotGetPINPUKInfo)
                    PinPukInfo = ((ISlotGetPINPUKInfo)slot).PINPUKInfo;
            }
            catch { }
        }

        #region Operace menenici kartu

        /// <summary>
        /// Logs the user in unless this card's session is logged in already. To verify the PIN it
        /// logs out and in again, as a logged-in session would take any PIN. A card with a protected
        /// authentication path reads the PIN on the reader. False when cancelled or refused.
        /// </summary>
        internal bool Login(CardManagerPanel managerPanel, bool verify)
        {
            if (loggedIn && !verify)
                return true;
            string pin = null;
            if (!GeneralInfo.HasProtectedAuthPath)
            {
                LoginDlg dlg = new LoginDlg();
                dlg.ReaderName = slot.Name;
                if (dlg.ShowDialog(managerPanel) != DialogResult.OK)
                    return false;
                pin = dlg.PIN;
            }
            return CardOperationDlg.StartAndCheck(managerPanel, Resources.processLogin, LoginProc, pin);
        }

        private void LoginProc(object pin)
        {
            try
            {
                loggedIn = false;
                session.Logout();
                session.LoginUser((string)pin);
                loggedIn = true;
                LoadObjects();
            }
            finally
            {
                // Each try changes the counter.
                UpdatePinPukInfo();
            }
        }

        public void VerifyPin(CardManagerPanel managerPanel)
        {
            if (Login(managerPanel, true))
                TelvaTorApplication.ShowMessage(managerPanel, Resources.msgPinVerified);
            managerPanel.ReselectCurrentPage();
        }

        /// <summary>
        /// Asks for the code that authorises a change and the new code (the reader asks for them on
        /// a card with a protected authentication path, and both stay null), runs the change and
        /// reads the counters again.
        /// </summary>
        private void ChangeCode(CardManagerPanel managerPanel, string title, string firstCodeLabel, string newCodeName, CardAuthInfo? newCodeLimits,
            string processText, CardOperationProc change, string doneMessage)
        {
            string[] codes = new string[2];
            if (!GeneralInfo.HasProtectedAuthPath)
            {
                ChangePinDlg dlg = new ChangePinDlg(title, firstCodeLabel, newCodeName, newCodeLimits);
                if (dlg.ShowDialog(managerPanel) != DialogResult.OK)
                    return;
                codes[0] = dlg.FirstCode;
                codes[1] = dlg.NewCode;
            }
            if (CardOperationDlg.StartAndCheck(managerPanel, processText, delegate(object o)
                {
                    try
                    {
                        change(o);
                    }
                    finally
                    {
                        UpdatePinPukInfo();
                    }
                }, codes))
                TelvaTorApplication.ShowMessage(managerPanel, doneMessage);
            managerPanel.ReselectCurrentPage();
        }

        public void ChangePin(CardManagerPanel managerPanel)
        {
            ChangeCode(managerPanel, Resources.titleChangePin, string.Format(Resources.strCurrentCode, "PIN"), "PIN",
                PinPukInfo != null ? PinPukInfo.Value.Pin : (CardAuthInfo?)null, Resources.processChangePin,
                delegate(object o)
                {
                    string[] codes = (string[])o;
                    session.SetPIN(codes[0], codes[1], true);
                }, Resources.msgPinChanged);
        }

        public void UnlockPin(CardManagerPanel managerPanel)
        {
            ChangeCode(managerPanel, Resources.titleUnblockPin, Resources.strPuk, "PIN",
                PinPukInfo != null ? PinPukInfo.Value.Pin : (CardAuthInfo?)null, Resources.processUnblockPin,
                delegate(object o)
                {
                    string[] codes = (string[])o;
                    // The PUK holder logs in in the user's place.
                    loggedIn = false;
                    session.Logout();
                    session.LoginSOAndInitPIN(codes[0], codes[1]);
                }, Resources.msgPinUnblocked);
        }

        public void ChangePuk(CardManagerPanel managerPanel)
        {
            ChangeCode(managerPanel, Resources.titleChangePuk, string.Format(Resources.strCurrentCode, "PUK"), "PUK",
                PinPukInfo != null ? PinPukInfo.Value.Puk : (CardAuthInfo?)null, Resources.processChangePuk,
                delegate(object o)
                {
                    string[] codes = (string[])o;
                    // C_SetPIN changes the PUK (the SO's PIN) in the SO's session.
                    loggedIn = false;
                    session.Logout();
                    session.LoginSO(codes[0]);
                    try
                    {
                        session.SetPIN(codes[0], codes[1], false);
                    }
                    finally
                    {
                        session.Logout();
                    }
                }, Resources.msgPukChanged);
        }

        private class Pkcs12Entry
        {
            internal PrivateKeyMaterial Key;
            internal byte[] Certificate;
            internal string Label;
        }

        /// <summary>
        /// Reads the file's first RSA key with its certificate. The key may do what the
        /// certificate's key usage allows, or all without one. The certificate's name labels the
        /// objects, else the file's name of the key.
        /// </summary>
        private static Pkcs12Entry ReadPkcs12(string fileName, string password)
        {
            Pkcs12Store store;
            using (FileStream file = File.OpenRead(fileName))
                store = new Pkcs12Store(file, password.ToCharArray());
            foreach (string alias in store.Aliases)
            {
                RsaPrivateCrtKeyParameters key = store.IsKeyEntry(alias) ? store.GetKey(alias).Key as RsaPrivateCrtKeyParameters : null;
                if (key == null)
                    continue;
                X509CertificateEntry cert = store.GetCertificate(alias);
                bool[] usage = cert != null ? cert.Certificate.GetKeyUsage() : null;
                Pkcs12Entry entry = new Pkcs12Entry();
                entry.Key = new PrivateKeyMaterial();
                entry.Key.Modulus = key.Modulus.ToByteArrayUnsigned();
                entry.Key.PrivateExponent = key.Exponent.ToByteArrayUnsigned();
                entry.Key.PublicExponent = key.PublicExponent.ToByteArrayUnsigned();
                entry.Key.P = key.P.ToByteArrayUnsigned();
                entry.Key.Q = key.Q.ToByteArrayUnsigned();
                entry.Key.DP = key.DP.ToByteArrayUnsigned();
                entry.Key.DQ = key.DQ.ToByteArrayUnsigned();
                entry.Key.QInv = key.QInv.ToByteArrayUnsigned();
                // digitalSignature, nonRepudiation, keyEncipherment, dataEncipherment
                entry.Key.Sign = usage == null || usage[0] || usage[1];
                entry.Key.Unwrap = usage == null || usage[2];
                entry.Key.Decrypt = usage == null || usage[2] || usage[3];
                entry.Certificate = cert != null ? cert.Certificate.GetEncoded() : null;
                entry.Label = cert != null ? new X509Certificate2(entry.Certificate).GetNameInfo(X509NameType.SimpleName, false) : alias;
                return entry;
            }
            throw new InvalidDataException(Resources.exP12NoKey);
        }

        public void ImportPkcs12(CardManagerPanel managerPanel)
        {
            FilePasswordDlg dlg = new FilePasswordDlg(false, Resources.titleImportP12, Resources.fileFilterP12, "p12");
            if (dlg.ShowDialog(managerPanel) != DialogResult.OK)
                return;
            Pkcs12Entry entry;
            try
            {
                entry = ReadPkcs12(dlg.FileName, dlg.Password);
            }
            catch (Exception ex)
            {
                Program.ShowError(managerPanel, ex.Message);
                return;
            }
            if (!Login(managerPanel, false))
                return;
            CardOperationDlg.StartAndCheck(managerPanel, Resources.processImportP12, ImportPkcs12Proc, entry);
            managerPanel.ReselectCurrentPage();
        }

        /// <summary>
        /// Writes the public key, the private key and the certificate under one new CKA_ID. The
        /// public key goes first, so a card that makes the public half of a stored private key
        /// itself makes no second one. What was written is listed also when a later part fails.
        /// </summary>
        private void ImportPkcs12Proc(object o)
        {
            Pkcs12Entry entry = (Pkcs12Entry)o;
            CKA_ID id = session.CreateRandomCKA_ID();
            CardPkiObject pki = null;
            try
            {
                pki = new CardPkiObject(this, PublicKeyObject.Create(session, id.Bytes, entry.Key, entry.Label));
                pki.PrKey = PrivateKeyObject.Create(session, id.Bytes, entry.Key, entry.Label);
                if (entry.Certificate != null)
                    pki.Cert = CertificateObject.Create(session, id, entry.Certificate, entry.Label);
            }
            finally
            {
                if (pki != null)
                {
                    pki.LoadInfo();
                    PkiObjects.Add(pki);
                }
                UpdateDefaultCertificateInfo();
                UpdateMemoryInfoIncludingKeys();
            }
        }

        /// <summary>
        /// The room for a new data object: the longest object the card's data memory takes, else
        /// the token's free memory; null when the card tells neither.
        /// </summary>
        private CardFreeMemory FreeDataMemory()
        {
            CardFreeMemory free = new CardFreeMemory();
            if (DataObjectMemory != null)
                free.FreePublicMemory = free.FreePrivateMemory = DataObjectMemory.Value.Free - DataObjectMemory.Value.Header;
            else if (TokenInfo != null && !TokenInfo.IsUnavailable(TokenInfo.FreePublicMemory) && !TokenInfo.IsUnavailable(TokenInfo.FreePrivateMemory))
            {
                free.FreePublicMemory = (long)TokenInfo.FreePublicMemory;
                free.FreePrivateMemory = (long)TokenInfo.FreePrivateMemory;
            }
            else
                return null;
            return free;
        }

        /// <summary>
        /// Creates the data object that data describes, reserving reservedSize (-1: none).
        /// </summary>
        private void WriteDataObject(CardManagerPanel managerPanel, string processText, CardDataObjectEncryptor data, int reservedSize)
        {
            if (!Login(managerPanel, false))
                return;
            CardOperationDlg.StartAndCheck(managerPanel, processText, delegate(object o)
            {
                CardDataObject created = new CardDataObject(this, DataObject.Create(session, data.AppId, data.Contents, data.Label, !data.IsPublic, reservedSize));
                created.LoadInfo();
                DataObjects.Add(created);
                UpdateMemoryInfoOnlyData();
            }, null);
            managerPanel.ReselectCurrentPage();
        }

        public void ImportDAOBackup(CardManagerPanel managerPanel)
        {
            BackupRestoreDlg dlg = new BackupRestoreDlg();
            dlg.MemoryInfo = FreeDataMemory();
            dlg.AskForFileSize = session.SupportsDataObjectReservedSize;
            if (dlg.ShowDialog(managerPanel) != DialogResult.OK)
                return;
            WriteDataObject(managerPanel, Resources.processRestoreData, dlg.DecryptedData, dlg.ReservedSize);
        }

        public void ImportDAOFromFile(CardManagerPanel managerPanel)
        {
            ImportDataObjectDlg dlg = new ImportDataObjectDlg();
            if (dlg.ShowDialog(managerPanel) != DialogResult.OK)
                return;
            CardDataObjectEncryptor data = new CardDataObjectEncryptor();
            try
            {
                data.Contents = File.ReadAllBytes(dlg.FileName);
            }
            catch (Exception ex)
            {
                Program.ShowError(managerPanel, ex.Message);
                return;
            }
            data.Label = dlg.ObjectLabel;
            data.AppId = dlg.AppId;
            data.IsPublic = !dlg.IsPrivate;
            WriteDataObject(managerPanel, Resources.processImportData, data, -1);
        }

        /// <summary>
        /// Drops the entry of the objects with this id from the list (their card objects are
        /// deleted already).
        /// </summary>
        public void RemovePki(CKA_ID id)
        {
            PkiObjects.RemoveAll(pki => pki.Id == id);
        }

        public void SetDefaultCert(CertificateObject certificate)
        {
            ((ISessionSupportsDefaultCertificate)session).SetDefaultCertificate(certificate);
            UpdateDefaultCertificateInfo();
        }

        #endregion
    }
}
