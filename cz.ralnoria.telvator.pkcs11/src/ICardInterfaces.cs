namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>A module whose vendor has a program that formats cards.</summary>
	public interface IPkcs11ModuleWithFormattingSupport
	{
		void RunFormattingApplication(string slotName);
	}

	/// <summary>A private key that can require the PIN for every use.</summary>
	public interface IPrivateKeyProtection
	{
		bool StrongProtected { get; set; }
	}

	/// <summary>A certificate that the card's Windows CSP also offers.</summary>
	public interface ICertificateWithCspInfo
	{
		CertificateCspInfo CspInfo { get; }
	}

	/// <summary>A session whose card keeps one certificate as the default (logon) one.</summary>
	public interface ISessionSupportsDefaultCertificate
	{
		bool CanSetX509AsDefaultCertificate(byte[] x509CertData);
		CertificateObject FindDefaultCertificate();
		bool SupportsSetDefault { get; }
		void SetDefaultCertificate(CertificateObject certificate);
	}

	/// <summary>Key specification lookup in a Windows CSP key container.</summary>
	public interface ICspOperations
	{
		bool GetKeySpec(string cspName, uint cspType, string container, out CspLegacyKeySpec keySpec);
	}

	/// <summary>What the Windows smart-card database knows about a card.</summary>
	public interface ISCardInfo
	{
		string CardName { get; }
		string CspName { get; }
		string KspName { get; }
	}
}
