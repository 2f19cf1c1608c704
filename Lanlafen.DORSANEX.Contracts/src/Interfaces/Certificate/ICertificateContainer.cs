using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Contracts.Interfaces.Certificate
{
  /// <summary>
  /// Provides API to insert <see cref="CertificateInfo"/> object
  /// and to retrieve previously saved certificate.
  /// </summary>
  public interface ICertificateContainer
  {
    /// <summary>
    /// Gets <see cref="CertificateInfo"/> save along with <see cref="SetCertificateInfoAsync(CertificateInfo,CancellationToken)"/>.
    /// </summary>
    /// <returns>Previously saved instance of <see cref="CertificateInfo"/>.</returns> 
    CertificateInfo GetCertificateInfo();

    /// <summary>
    /// Saves instance of <see cref="CertificateInfo"/>.
    /// </summary>
    /// <param name="certificate">Instance of <see cref="CertificateInfo"/> to save.</param>
    /// <param name="cancellationToken">A cancellation token to propagate notification that the operation should be canceled.</param>
    /// <returns>A task that represents asynchronous operation.</returns> 
    Task SetCertificateInfoAsync(CertificateInfo certificate, CancellationToken cancellationToken);
  }
}
