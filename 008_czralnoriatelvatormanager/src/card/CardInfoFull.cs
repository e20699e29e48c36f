using System;
using System.Collections.Generic;
using cz.ralnoria.telvator.pkcs11;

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
        /// fills each object's display cache.
        /// </summary>
        private void LoadObjects()
        {
            Dictionary<CKA_ID, CardPkiObject> byId = new Dictionary<CKA_ID, CardPkiObject>();
            foreach (Pkcs11Object obj in session.CreateFinder().Find())
            {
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

        // [P14 manager-ops] (issue 15) writes the operations below, which change the card.

        public void ImportPkcs12(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void ImportDAOBackup(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void ImportDAOFromFile(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void VerifyPin(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void ChangePin(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void UnlockPin(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void ChangePuk(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void RemovePki(CKA_ID id)
        {
            throw new NotImplementedException();
        }

        public void SetDefaultCert(CertificateObject certificate)
        {
            throw new NotImplementedException();
        }
    }
}
