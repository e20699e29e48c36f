using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.gui.certificateselector;
using Xunit;

namespace Security.Tests.Utils
{
    public class CertificateSelectorTests
    {
        /// <summary>
        /// A card's certificate list, as OKdisk hands it to the selector; no shared store is used.
        /// </summary>
        class CardProvider : ICertStorePkcsProvider
        {
            /// <summary>
            /// ReadCertificates returns this same collection, so edits the test makes here are what
            /// the selector sees on its next read.
            /// </summary>
            internal X509Certificate2Collection Certificates = new X509Certificate2Collection();
            public event PkcsCertificateListUpdateEventHandler PkcsCertificateListUpdate;
            public X509Certificate2Collection ReadCertificates() { return Certificates; }
            /// <summary>
            /// The event is invoked without a null check, so this throws NullReferenceException
            /// unless the selector has subscribed, which means it is only called after PkcsProvider
            /// is assigned.
            /// </summary>
            internal void CardChanged() { PkcsCertificateListUpdate(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Two distinct fixed certificates, parsed once for the class; the validator below tells
        /// them apart with Equals.
        /// </summary>
        static readonly X509Certificate2 One = new X509Certificate2(Convert.FromBase64String(
            "MIIBjDCCATOgAwIBAgIUH3VPinXwOvSKr+STSJxk/GQPw0QwCgYIKoZIzj0EAwIwHDEaMBgGA1UEAwwRU2VsZWN0b3IgVGVzdCBPbmUwHhcNMjYxMjE0MTA0ODMyWhcNMzYxMjExMTA0ODMyWjAcMRowGAYDVQQDDBFTZWxlY3RvciBUZXN0IE9uZTBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABFuxs0w1OPG8I7GZzL29i7NCTtX6GyV25QOcWyNY41PjgvWz2Qgbx9ywmPF8UuxftmB+/IbEk31/syrx6SSZt2WjUzBRMB0GA1UdDgQWBBSb4Lh/gs3AnkqpfI3E1xzKZekDpzAfBgNVHSMEGDAWgBSb4Lh/gs3AnkqpfI3E1xzKZekDpzAPBgNVHRMBAf8EBTADAQH/MAoGCCqGSM49BAMCA0cAMEQCIDGzwsJ7GMeReV0ChZJkx/nOzTz9Eti7JinGG7rgRsvLAiAM34ID7igtCBvJ9cSGf/kRQODRCu4rQ2JGDkBoef3RNg=="));
        static readonly X509Certificate2 Two = new X509Certificate2(Convert.FromBase64String(
            "MIIBjTCCATOgAwIBAgIURUxf4GhX0l7MeWd5D9ULoBn19j0wCgYIKoZIzj0EAwIwHDEaMBgGA1UEAwwRU2VsZWN0b3IgVGVzdCBUd28wHhcNMjYxMjE0MTA0ODMyWhcNMzYxMjExMTA0ODMyWjAcMRowGAYDVQQDDBFTZWxlY3RvciBUZXN0IFR3bzBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABB/2cTsAJ6jQ86NVzR65dE/bCvjUn3Cx4UZHBsGmcT9gDGcDXdpnxTYFC/A7c+VAt7/OSm1Zf36B3pZ6cTMsBLujUzBRMB0GA1UdDgQWBBT8wDhFTJFPSuVc3bRNe9y9NCSk0DAfBgNVHSMEGDAWgBT8wDhFTJFPSuVc3bRNe9y9NCSk0DAPBgNVHRMBAf8EBTADAQH/MAoGCCqGSM49BAMCA0gAMEUCIQDU0SLyrPPdzsBU21UY94NVhdaSn2Iggxd2VmLTXWG3zwIgKI5xtFvLf10fyVrg59mONrxBGOe39WS69ZOpqjVG7uc="));

        [Fact]
        public void OffersOnlyValidCertificatesAndAddsTheChosenOne()
        {
            CardProvider card = new CardProvider();
            card.Certificates.Add(One);
            card.Certificates.Add(Two);
            int changed = 0;
            CertificateSelector selector = new CertificateSelector();
            selector.AvailableStores = CertificateSelectorStore.PKCS_MODULE;
            selector.ShowValidCertificatesOnly = true;
            // Accepts every certificate except Two and ignores dontShowUI, so with
            // ShowValidCertificatesOnly on only One should be offered.
            selector.ValidateCertificate = (cert, dontShowUI) => !cert.Equals(Two);
            selector.PkcsProvider = card;
            selector.SelectedCertificatesChanged += delegate { changed++; };
            // Finds the list view by control name, searching nested children as well.
            CertListView available = (CertListView)selector.Controls.Find("lvAvailable", true)[0];
            Assert.Equal(new[] { One }, available.GetCertificates().Cast<X509Certificate2>());

            // A double click adds the row it selected.
            available.Items[0].Selected = true;
            // The handler is called directly with the certificate rather than through a mouse
            // event, and the row is selected first so both point at One.
            available.DoubleClickCustomHandler(available, One);
            // Exactly one change event for the one added certificate.
            Assert.Equal(1, changed);
            Assert.Equal(new[] { One }, selector.SelectedCertificates.Cast<X509Certificate2>());

            // Shown anyway, a refused certificate is still not added.
            selector.ShowValidCertificatesOnly = false;
            // Clearing the flag re-fills the list with both certificates; the test relies on rows
            // keeping the provider's order, so row 1 holds Two.
            Assert.Equal(2, available.Items.Count);
            available.Items[0].Selected = false;
            available.Items[1].Selected = true;
            available.DoubleClickCustomHandler(available, Two);
            // Still 1, so the refused certificate raised no change event.
            Assert.Equal(1, changed);
            Assert.Single(selector.SelectedCertificates);

            // The card's list is read again when it changes.
            card.Certificates.Remove(One);
            // The flag is still off, so after the re-read the list shows Two, the only certificate
            // left, even though it is refused.
            card.CardChanged();
            Assert.Equal(new[] { Two }, available.GetCertificates().Cast<X509Certificate2>());
        }
    }
}
