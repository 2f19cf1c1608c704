using System.Security.Cryptography.X509Certificates;

namespace Lanlafen.DORSANEX.Contracts.Interfaces.Certificate
{
  /// <summary>
  /// Provides API to get certificates information stored in predefined certificate stores.
  /// </summary>
  public interface ICertificateProvider
  {
    /// <summary>
    /// Gets the list of all <see cref="CertificateInfo"/> in predefined certificate stores.
    /// </summary>
    /// <returns>The list of all available certificates in predefined certificate stores.</returns>
    CertificateInfo[] GetCertificates();

    /// <summary>
    /// Gets the first <see cref="CertificateInfo"/> object stored in predefined certificate stores that matches to subject.
    /// </summary>
    /// <param name="subject">Subject to match to.</param>
    /// <param name="certificate">Result.</param>
    /// <returns>True if a certificate is found, false otherwise.</returns>
    bool TryGetCertificateBySubject(string subject, out CertificateInfo certificate);

    /// <summary>
    /// Gets the first <see cref="CertificateInfo"/> object stored in predefined certificate stores that matches to subject.
    /// </summary>
    /// <param name="subject">Subject to match to.</param>
    /// <param name="certificate">Result.</param>
    /// <returns>True if a certificate is found, false otherwise.</returns>
    bool TryGetX509CertificateBySubject(string subject, out X509Certificate2 certificate);

    /// <summary>
    /// Acquires <see cref="CertificateInfo"/> stored in <paramref name="storeType"/>.
    /// </summary>
    /// <param name="storeType"><see cref="StoreType"/> determinig where to search the certificate.</param>
    /// <param name="storePath">Path to certificate store.
    /// Can be a path either to file contating the certificate or a directory containing such a file.
    /// In the latter case file is searched by <paramref name="subject"/>.
    /// </param>
    /// <param name="subject">Subject to match against. Ensures that the exactly expected certificate is found.</param>
    /// <param name="certificate">Found certificate or null.</param>
    /// <returns>True if a certificate was found, false otherwise.</returns>
    bool TryGetCertificateFromStore(StoreType storeType, string storePath, string subject, out CertificateInfo certificate);
  }
}
