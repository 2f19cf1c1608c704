/*
 * Contract for adding, removing and reading certificate information held by a certificate
 * container object.
 */
namespace Lanlafen.DORSANEX.Contracts.Interfaces.Certificate
{
    public interface ICertificateManager
    {
        void AddCertificate(ICertificateContainer certificateContainer, CertificateInfo certificateInfo);
        void RemoveCertificate(ICertificateContainer certificateContainer);

        CertificateInfo GetCertificateInfo(ICertificateContainer certificateContainer);
    }
}
