/*
 * Models one card entry identified by a CKA_ID, which may hold any mix of a certificate, a public
 * key and a private key. Each constructor sets just one of the three from the object it receives.
 * LoadInfo copies their attributes into the public cached fields that the UI reads. Each user
 * action follows the same order: a question or input dialog, then LoginIfNeeded, then a private
 * *Proc callback run through CardOperationDlg.StartAndCheck, then managerPanel.ReselectCurrentPage
 * to redraw. The callbacks also refresh state kept by the owning card, such as removing the entry,
 * the default-certificate info and the memory info.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.manager.dialogs;
using cz.ralnoria.telvator.utils.card;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace cz.ralnoria.telvator.manager.card
{
    public class CardPkiObject : CardP11Object
    {
        /// <summary>
        /// Packs the target object and the new label into the single object argument that
        /// StartAndCheck passes to ChangeLabelProc.
        /// </summary>
        private class ChangeLabelParam
        {
            internal Pkcs11StorageObject ObjToChange;
            internal string NewLabel;
        }

        private enum WhichObject
        {
            CERT,
            PUBK,
            PRIVK
        };

        public CardPkiObject(CardInfoFull card, PrivateKeyObject PrKey) : base(card)
        {
            this.Id = PrKey.Id;
            this.PrKey = PrKey;
            this.PubKey = null;
            this.Cert = null;
        }

        public CardPkiObject(CardInfoFull card, PublicKeyObject PubKey) : base(card)
        {
            this.Id = PubKey.Id;
            this.PubKey = PubKey;
            this.PrKey = null;
            this.Cert = null;
        }

        public CardPkiObject(CardInfoFull card, CertificateObject Cert) : base(card)
        {
            this.Id = Cert.Id;
            this.Cert = Cert;
            this.PubKey = null;
            this.PrKey = null;
        }

        /// <summary>
        /// The shared identifier that links the certificate and keys of one entry; ImportCertProc
        /// reuses it so an imported certificate joins this entry.
        /// </summary>
        public CKA_ID Id;

        public PrivateKeyObject PrKey;
        public PublicKeyObject PubKey;
        public CertificateObject Cert;

        /// <summary>
        /// The parsed form of Cert's value; null when there is no certificate or its bytes could
        /// not be parsed.
        /// </summary>
        public X509Certificate2 X509Cert;
        public bool CertCanBeRegistered
        {
            get
            {
                // Both a parsed certificate and CSP info from the card object are required;
                // RegisterCertificate silently does nothing otherwise.
                return X509Cert!=null && CertCspInfo!=null;
            }
        }
        public string CertLabel;
        public string PrLabel;
        public string PubLabel;

        public bool CertCanBeSetDefault;

        public int PubSize;
        public int X509KeySize;
        public byte[] PubModulus;
        public byte[] PubExponent;

        public bool PrIsStrongProtected;
        public bool PrSupportsStrongProtection;

        public CertificateCspInfo CertCspInfo;

        private bool CanBeDefault(byte[] x509)
        {
            return card.session is ISessionSupportsDefaultCertificate && ((ISessionSupportsDefaultCertificate)card.session).CanSetX509AsDefaultCertificate(x509);
        }

        /// <summary>
        /// CertLabel and CertCspInfo are set before the try, so they keep their values even when
        /// the data fails to parse. CspInfo is taken only if the card object implements
        /// ICertificateWithCspInfo; otherwise it is cleared.
        /// </summary>
        public void UpdateCertInfo(byte[] data, string label)
        {
            this.CertLabel = label;

            if (this.Cert is cz.ralnoria.telvator.pkcs11.ICertificateWithCspInfo)
            {
                this.CertCspInfo = ((cz.ralnoria.telvator.pkcs11.ICertificateWithCspInfo)this.Cert).CspInfo;
            }
            else
            {
                this.CertCspInfo = null;
            }

            try
            {
                if (data != null)
                {
                    this.X509Cert = new X509Certificate2(data);
                    this.X509KeySize = this.X509Cert.PublicKey.Key.KeySize;
                    this.CertCanBeSetDefault = this.CanBeDefault(data);
                }
                else
                {
                    this.X509Cert = null;
                    this.X509KeySize = 0;
                    this.CertCanBeSetDefault = false;
                }
            }
            catch
            {
                this.X509Cert = null;
                this.X509KeySize = 0;
                this.CertCanBeSetDefault = false;
            }
        }

        /// <summary>
        /// One dialog instance shared by every CardPkiObject and created on first use in
        /// GetOpenCertDialog.
        /// </summary>
        private static OpenFileDialog openCertDialog;

        /// <summary>
        /// Clears only the certificate side; the key fields and X509KeySize are left as they were.
        /// </summary>
        public void DeleteCertInfo()
        {
            this.Cert = null;
            this.X509Cert = null;
            this.CertLabel = null;
            this.CertCanBeSetDefault = false;
            this.CertCspInfo = null;
        }

        /// <summary>
        /// PrIsStrongProtected is read only when the key implements IPrivateKeyProtection;
        /// otherwise it keeps its previous value.
        /// </summary>
        public void LoadPrKeyInfo()
        {
            this.PrLabel = this.PrKey.Label;
            this.PrSupportsStrongProtection = this.PrKey is IPrivateKeyProtection;
            if (this.PrSupportsStrongProtection)
            {
                this.PrIsStrongProtected = ((IPrivateKeyProtection)this.PrKey).StrongProtected;
            }
        }

        public void LoadInfo()
        {
            if (this.Cert != null)
            {
                this.UpdateCertInfo(this.Cert.Value, this.Cert.Label);
            }

            if (this.PubKey != null)
            {
                this.PubLabel = this.PubKey.Label;
                this.PubSize = this.PubKey.ModulusBits;
                this.PubModulus = this.PubKey.Modulus;
                this.PubExponent = this.PubKey.PublicExponent;
            }

            if (this.PrKey != null)
            {
                this.LoadPrKeyInfo();
            }
        }

        /// <summary>
        /// Returns sayTrueIfNotRSA when the certificate key is not an RSACryptoServiceProvider.
        /// Otherwise it requires the exported modulus to match PubModulus in length and in every
        /// byte. For example, two 256-byte moduli differing only in their last byte return false.
        /// PubModulus must be non-null; ImportCertificate checks this before calling.
        /// </summary>
        public bool CompareModulus(X509Certificate2 Certificate, bool sayTrueIfNotRSA)
        {
            RSACryptoServiceProvider rsaEx = Certificate.PublicKey.Key as RSACryptoServiceProvider;
            if (rsaEx == null)
            {
                return sayTrueIfNotRSA;
            }
            else
            {
                RSAParameters prms = rsaEx.ExportParameters(false);

                if (prms.Modulus == null || prms.Modulus.Length != this.PubModulus.Length) return false;

                for (int i = 0; i < this.PubModulus.Length; i++)
                {
                    if (prms.Modulus[i] != this.PubModulus[i]) return false;
                }
                return true;
            }
        }

        private void ViewCertificateMono(CardManagerPanel managerPanel)
        {
            try
            {
                utils.gui.ViewCertificateOKSCrypt.DisplayCertificate(this.X509Cert, managerPanel);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only NotImplementedException switches to the fallback viewer; other exceptions from the
        /// system certificate UI propagate to the caller.
        /// </summary>
        public void ViewCertificate(CardManagerPanel managerPanel)
        {
            try
            {
                if (this.X509Cert != null)
                {
                    X509Certificate2UI.DisplayCertificate(this.X509Cert, managerPanel.Handle);
                }
            }
            catch (NotImplementedException)
            {
                // The fallback viewer's own errors are swallowed, so a failure there shows
                // nothing.
                this.ViewCertificateMono(managerPanel);
            }
        }

        public void ExportCertificate(CardManagerPanel managerPanel)
        {
            if (this.X509Cert == null) return;
            CertExportDialog dlg = new CertExportDialog();
            // The raw encoded certificate bytes are handed over; the dialog decides the output
            // format and file.
            dlg.BinaryData = this.X509Cert.RawData;
            if (dlg.ShowDialog(managerPanel) == DialogResult.OK)
            {
                MessageBox.Show(managerPanel, Properties.Resources.msgCerSaveOk, Program.AppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        public void RegisterCertificate(CardManagerPanel managerPanel, ICertificateRegistration certReg)
        {
            if (!this.CertCanBeRegistered)
            {
                return;
            }

            CertRegDlg dlg = new CertRegDlg();
            dlg.Certificate = this.X509Cert;
            dlg.CertificateRegistration = certReg;
            dlg.CspInfo = this.CertCspInfo;

            if (dlg.ShowDialog(managerPanel) == DialogResult.OK)
            {
                MessageBox.Show(managerPanel, Properties.Resources.msgCertRegistered, Program.AppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private OpenFileDialog GetOpenCertDialog()
        {
            if (openCertDialog == null)
            {
                openCertDialog = new OpenFileDialog();
                openCertDialog.DefaultExt = "cer";
                openCertDialog.Filter = Properties.Resources.fileFilterCer;
            }
            return openCertDialog;
        }

        private void ImportCertProc(object o)
        {
            // Runs inside StartAndCheck with o being the chosen X509Certificate2. The new
            // certificate gets this entry's Id and borrows the public-key label, which is null
            // when no public key was loaded.
            this.Cert = CertificateObject.Create(this.card.session, this.Id, ((System.Security.Cryptography.X509Certificates.X509Certificate2)o).RawData, this.PubLabel);

            this.UpdateCertInfo(((System.Security.Cryptography.X509Certificates.X509Certificate2)o).RawData, this.PubLabel);
            // The cached certificate info must be updated before the card-wide default-certificate
            // and memory info are recomputed.
            this.card.UpdateDefaultCertificateInfo();
            this.card.UpdateMemoryInfoOnlyData();
        }

        /// <summary>
        /// Reports any load error to the user and returns null, which callers treat as "stop
        /// without importing".
        /// </summary>
        public static X509Certificate2 LoadX509FromFile(System.Windows.Forms.IWin32Window guiOwner, string fileName)
        {
            X509Certificate2 cert;
            try
            {
                cert = new X509Certificate2(fileName);
            }
            catch (Exception ex)
            {
                Program.ShowError(guiOwner, ex.Message);
                return null;
            }
            return cert;
        }

        public void ImportCertificate(CardManagerPanel managerPanel, X509Certificate2 cert)
        {
            // A declined or failed login ends the import with no change and no refresh.
            if (!this.LoginIfNeeded(managerPanel))
            {
                return;
            }
            CardOperationDlg.StartAndCheck(managerPanel, Properties.Resources.processImportCert, ImportCertProc, cert);
            managerPanel.ReselectCurrentPage();
        }

        public void ImportCertificate(CardManagerPanel managerPanel)
        {
            OpenFileDialog dlg = this.GetOpenCertDialog();

            if (dlg.ShowDialog(managerPanel) != DialogResult.OK) return;

            X509Certificate2 cert = LoadX509FromFile(managerPanel, dlg.FileName);

            if (cert == null) return;

            // The modulus check runs only when a public key was loaded; a non-RSA certificate
            // passes because of the true argument.
            if (this.PubModulus != null && !this.CompareModulus(cert, true))
            {
                Program.ShowError(managerPanel, Properties.Resources.exCertModulusDiffer);
                return;
            }

            this.ImportCertificate(managerPanel, cert);
        }

        private void DeleteCertProc(object o)
        {
            this.Cert.Delete();
            this.DeleteCertInfo();
            // An entry that held only the certificate is gone with it.
            if (this.PubKey == null && this.PrKey == null)
            {
                this.card.RemovePki(this.Id);
            }
            this.card.UpdateDefaultCertificateInfo();
            this.card.UpdateMemoryInfoIncludingKeys();
        }

        public void DeleteCertOnly(CardManagerPanel managerPanel)
        {
            if (MessageBox.Show(managerPanel, Properties.Resources.msgDeleteCertQuestion, Program.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                != DialogResult.Yes) return;

            if (!this.LoginIfNeeded(managerPanel)) return;

            CardOperationDlg.StartAndCheck(managerPanel, Properties.Resources.processDeletingCert, DeleteCertProc, null);
            managerPanel.ReselectCurrentPage();
        }

        /// <summary>
        /// Objects are deleted in order: certificate, public key, private key. If one delete
        /// throws, the later ones are skipped and the entry is not removed from the card list.
        /// </summary>
        private void DeletePkiProc(object o)
        {
            if (this.Cert != null) this.Cert.Delete();
            if (this.PubKey != null) this.PubKey.Delete();
            if (this.PrKey != null) this.PrKey.Delete();

            this.card.RemovePki(this.Id);

            this.card.UpdateDefaultCertificateInfo();
            this.card.UpdateMemoryInfoIncludingKeys();
        }

        public void DeletePki(CardManagerPanel managerPanel)
        {
            if (MessageBox.Show(managerPanel, Properties.Resources.msgDeletePkiQuestion, Program.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                != DialogResult.Yes) return;

            if (!this.LoginIfNeeded(managerPanel)) return;

            CardOperationDlg.StartAndCheck(managerPanel, Properties.Resources.processDeletingPki, DeletePkiProc, null);

            managerPanel.ReselectCurrentPage();
        }

        private void DeleteKeyPairProc(object o)
        {
            // Refuses to run while a certificate is still present, so this path removes only
            // entries made of keys alone.
            if (this.Cert != null)
            {
                throw new InvalidOperationException();
            }

            if (this.PubKey != null) this.PubKey.Delete();
            if (this.PrKey != null) this.PrKey.Delete();

            this.card.RemovePki(this.Id);
            // Unlike the certificate procs, the default-certificate info is not refreshed here,
            // since no certificate is involved.
            this.card.UpdateMemoryInfoIncludingKeys();
        }

        public void DeleteKeyPair(CardManagerPanel managerPanel)
        {
            if (MessageBox.Show(managerPanel, Properties.Resources.msgDeleteKeyPairQuestion, Program.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                != DialogResult.Yes) return;

            if (!this.LoginIfNeeded(managerPanel)) return;

            CardOperationDlg.StartAndCheck(managerPanel, Properties.Resources.processDeletingKeyPair, DeleteKeyPairProc, null);

            managerPanel.ReselectCurrentPage();
        }

        private void ChangeLabelProc(object o)
        {
            ChangeLabelParam param = (ChangeLabelParam)o;
            param.ObjToChange.Label = param.NewLabel;
        }

        /// <summary>
        /// Returns false, leaving LabelToSet unchanged, when the dialog is cancelled, the label is
        /// unchanged, login is declined or the card operation fails. Login comes after the dialog,
        /// so the user is not asked to log in when nothing changes. LabelToSet is bound by ref to
        /// one of this object's cached label fields, so the cache changes only after the card write
        /// succeeds.
        /// </summary>
        private bool ChangeLabel(CardManagerPanel managerPanel, Pkcs11StorageObject ObjToChange, ref string LabelToSet)
        {
            ChangeLabelDlg dlg = new ChangeLabelDlg();
            dlg.Label = LabelToSet;
            if (dlg.ShowDialog(managerPanel) != DialogResult.OK) return false;

            if (dlg.Label == LabelToSet) return false;

            ChangeLabelParam param = new ChangeLabelParam();
            param.NewLabel = dlg.Label;
            param.ObjToChange = ObjToChange;

            if (!this.LoginIfNeeded(managerPanel)) return false;
            if (CardOperationDlg.StartAndCheck(managerPanel, Properties.Resources.processChangeLabel, ChangeLabelProc, param))
            {
                LabelToSet = dlg.Label;
                managerPanel.ReselectCurrentPage();
                return true;
            }
            else
            {
                // The page is redrawn on failure too, so the view matches whatever state the card
                // is now in.
                managerPanel.ReselectCurrentPage();
                return false;
            }
        }

        public void ChangeCertLabel(CardManagerPanel managerPanel)
        {
            this.ChangeLabel(managerPanel, this.Cert, ref this.CertLabel);
        }

        public void ChangePubLabel(CardManagerPanel managerPanel)
        {
            this.ChangeLabel(managerPanel, this.PubKey, ref this.PubLabel);
        }

        public void ChangePrivLabel(CardManagerPanel managerPanel)
        {
            this.ChangeLabel(managerPanel, this.PrKey, ref this.PrLabel);
        }

        /// <summary>
        /// The value is read back after it is written, so the cached flag reflects what the key
        /// reports rather than what was requested.
        /// </summary>
        private void ChangeStrongProtectionProc(object o)
        {
            ((IPrivateKeyProtection)this.PrKey).StrongProtected = (bool)o;
            this.PrIsStrongProtected = ((IPrivateKeyProtection)this.PrKey).StrongProtected;
        }

        public void ChangeStrongProtection(CardManagerPanel managerPanel)
        {
            StrongProtDlg dlg = new StrongProtDlg();
            dlg.StrongProtected = this.PrIsStrongProtected;
            if (dlg.ShowDialog(managerPanel) != DialogResult.OK) return;
            // An unchanged choice ends here before any login or card operation.
            if (dlg.StrongProtected == this.PrIsStrongProtected) return;

            if (!this.LoginIfNeeded(managerPanel)) return;

            CardOperationDlg.StartAndCheck(managerPanel, Properties.Resources.processChangingAttr, this.ChangeStrongProtectionProc, dlg.StrongProtected);

            managerPanel.ReselectCurrentPage();
        }

        private void SetAsDefaultCertificateProc(object o)
        {
            // The card object applies the change; this entry only supplies its certificate.
            this.card.SetDefaultCert(this.Cert);
        }

        public void SetAsDefaultCertificate(CardManagerPanel managerPanel)
        {
            if (!this.LoginIfNeeded(managerPanel)) return;

            CardOperationDlg.StartAndCheck(managerPanel, Properties.Resources.processSetDefaultCert, SetAsDefaultCertificateProc, null);

            managerPanel.ReselectCurrentPage();
        }
    }
}
