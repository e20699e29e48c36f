/*
 * Session for the module's own card type. It builds its own object subclasses, uses UTF-8
 * brace-GUID ids, supports reserved sizes for data objects, and uses the module's private
 * functions for PUK checks, certificate ordering and PIN unblocking. The default certificate is
 * picked among certificates carrying an order index. The constructor requires an OKPkcs11 module,
 * since several members cast to it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace cz.ralnoria.telvator.pkcs11.okpkcs11
{
    internal class OKSession : Session, ISessionSupportsDefaultCertificate
    {
        const string OID_KP_SMARTCARD_LOGON = "1.3.6.1.4.1.311.20.2.2";
        const string OID_ENROLLMENT_AGENT = "1.3.6.1.4.1.311.20.2.1";

        uint slotId;

        /// <summary>
        /// Keeps the slot id for CanSetPuk, which queries by slot rather than by session. The type
        /// check runs after the base constructor has already stored the module.
        /// </summary>
        internal OKSession(Pkcs11Module pkcs11, uint Handle, uint Flags, uint slotId)
            : base(pkcs11, Handle, Flags)
        {
            this.slotId = slotId;

            if (!(pkcs11 is OKPkcs11))
                throw new ArgumentException();
        }

        public override int DataObjectMaxSize
        {
            get
            {
                return OKDataObject.MAX_SIZE_IN_BYTES;
            }
        }

        /// <summary>
        /// Data objects, certificates and private keys get this card type's subclasses; public keys
        /// and unknown classes fall back to the base mapping.
        /// </summary>
        protected override Pkcs11Object NewObjectInstance(uint cls, uint hObject)
        {
            switch (cls)
            {
                case P11.CKO_DATA:
                    return new OKDataObject(hObject, this);
                case P11.CKO_CERTIFICATE:
                    return new OKCertificate(hObject, this);
                case P11.CKO_PRIVATE_KEY:
                    return new OKPrivateKey(hObject, this);
                default:
                    return base.NewObjectInstance(cls, hObject);
            }
        }

        internal override CKA_ID MakeCKA_ID(byte[] id)
        {
            return new OKCKA_ID(id);
        }

        protected override byte[] CreateRandomIdBytes()
        {
            // Ids are the text of a new GUID in braces, upper-cased and UTF-8 encoded, 38 bytes in
            // all, so OKCKA_ID can show them as readable text.
            return Encoding.UTF8.GetBytes(Guid.NewGuid().ToString("B").ToUpper());
        }

        public override bool SupportsDataObjectReservedSize
        {
            get
            {
                return true;
            }
        }

        internal override void AddReservedSizeToTemplate(int reservedSize, AttributeTemplate t)
        {
            // Stores the requested size in the same extra attribute that OKDataObject reads back
            // as ReservedSize.
            t.AddULONG(0x80000000, (uint)reservedSize);
        }

        public override bool CanSetPuk
        {
            get
            {
                byte canSet;
                // Asks the module per slot. Any byte other than CK_FALSE counts as true, and an
                // error return throws through CheckOK.
                CheckOK(((OKPkcs11)pkcs11).privateFunctions.C_CanSetPUK(slotId, out canSet));
                return canSet != P11.CK_FALSE;
            }
        }


        public void MoveCertLast(CertificateObject certificate)
        {
            CheckOK(((OKPkcs11)pkcs11).privateFunctions.C_MoveCertLast(_Handle, (uint)certificate.Handle));
        }


        /// <summary>
        /// Collects the handles of all certificates without building objects. Once the search has
        /// started it is finalised, and the native template is freed even when CheckOK throws.
        /// </summary>
        private uint[] FindAllCerts()
        {
            AttributeTemplate templ = new AttributeTemplate()
                .AddULONG(P11.CKA_CLASS, P11.CKO_CERTIFICATE);

            uint template_len;
            IntPtr c_template = templ.CopyToHGlobal(out template_len);
            try
            {
                CheckOK(pkcs11.functions.C_FindObjectsInit(_Handle, c_template, template_len));
                try
                {
                    return DoFindHandles();
                }
                finally
                {
                    pkcs11.functions.C_FindObjectsFinal(_Handle);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(c_template);
            }
        }

        private bool CanHasWinLogon(byte[] x509CertData)
        {
            if (x509CertData == null)
                return false;

            X509Certificate2 xc = new X509Certificate2(x509CertData);

            foreach (X509Extension e in xc.Extensions)
            {
                if (e.Oid.Value == "2.5.29.37")
                {
                    if (e is X509EnhancedKeyUsageExtension)
                    {
                        foreach (Oid o in ((X509EnhancedKeyUsageExtension)e).EnhancedKeyUsages)
                        {
                            if (o.Value == OID_KP_SMARTCARD_LOGON)
                                return true;
                            if (o.Value == OID_ENROLLMENT_AGENT)
                                return true;
                        }
                    }
                }
            }

            
            return false;
        }

        byte[] ReadObjectValue(uint h)
        {
            AttributeTemplate templ = new AttributeTemplate()
                .AddNull(P11.CKA_VALUE);
            templ = GetAttributeValue(h, templ);
            return templ.GetBytes(P11.CKA_VALUE);
        }

        private class CertHandleAndIndex : IComparable<CertHandleAndIndex>
        {
            public uint Handle;
            public uint Index;

            public CertHandleAndIndex(uint h, uint i)
            {
                Handle = h;
                Index = i;
            }

            public int CompareTo(CertHandleAndIndex other)
            {
                return Index.CompareTo(other.Index);
            }

    
        }

        /// <summary>
        /// Reads the index attribute of each certificate, skipping those without one, sorts
        /// ascending, then scans from the highest index for a certificate allowed for logon. If
        /// none qualifies, the highest-indexed certificate is returned; with no indexed
        /// certificates the result is null. For indexes 1, 3 and 2 where only index 2 allows logon,
        /// that certificate is returned.
        /// </summary>
        public CertificateObject FindDefaultCertificate()
        {
            uint[] allCert = this.FindAllCerts();
            System.Collections.Generic.List<CertHandleAndIndex> indexes = new System.Collections.Generic.List<CertHandleAndIndex>();
            AttributeTemplate templ = new AttributeTemplate().AddULONG(0x80000001, 0);

            foreach (uint h in allCert)
            {
                templ = this.GetAttributeValue(h, templ);
                if (templ.HasAttr(0x80000001))
                    indexes.Add(new CertHandleAndIndex(h, templ.GetULONG(0x80000001)));
            }

            CertHandleAndIndex[] certIndexes = indexes.ToArray();
            Array.Sort(certIndexes);
            if (certIndexes.Length < 1)
                return null;

            for (int i = certIndexes.Length - 1; i >= 0; i--)
            {
                byte[] certValue = ReadObjectValue(certIndexes[i].Handle);
                if (CanHasWinLogon(certValue))
                    return InstantiateObject(certIndexes[i].Handle) as CertificateObject;
            }

            return InstantiateObject(certIndexes[certIndexes.Length - 1].Handle) as CertificateObject;
        }

        public bool SupportsSetDefault
        {
            get
            {
                return true;
            }
        }


        public void SetDefaultCertificate(CertificateObject certificate)
        {
            // Uses the same private call as MoveCertLast to put the certificate last.
            CheckOK(((OKPkcs11)pkcs11).privateFunctions.C_MoveCertLast(_Handle, (uint)(certificate.Handle)));
        }

        public bool CanSetX509AsDefaultCertificate(byte[] x509CertData)
        {
            return CanHasWinLogon(x509CertData);
        }


        /// <summary>
        /// Replaces the base login, init and logout sequence with one private unblock call taking
        /// the PUK and the new user PIN. Failures are reported as SO errors.
        /// </summary>
        public override void LoginSOAndInitPIN(string puk, string newPin)
        {
            uint puk_len, newpin_len;
            byte[] puk_buff = GetPinBytes(puk, out puk_len);
            byte[] newpin_buff = GetPinBytes(newPin, out newpin_len);
            CheckOK(((OKPkcs11)pkcs11).privateFunctions.C_UnblockPIN(_Handle, 
                puk_buff,
                puk_len,
                newpin_buff,
                newpin_len), P11.CKU_SO);
        }
    }
}
