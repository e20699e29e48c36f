/*
 * Declares a certificate source that returns its certificates on request and raises
 * PkcsCertificateListUpdate when that list changes.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace cz.ralnoria.telvator.utils.gui.certificateselector
{
    public delegate void PkcsCertificateListUpdateEventHandler(Object sender, EventArgs e);
    public interface ICertStorePkcsProvider
    {
        event PkcsCertificateListUpdateEventHandler PkcsCertificateListUpdate;
        X509Certificate2Collection ReadCertificates();
    }
}
