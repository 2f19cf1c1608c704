/*
 * Declares asynchronous operations that attach a certificate to a driver, identified by its Guid,
 * and remove it again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Contracts;

public interface ICertificateService
{
    public Task AddCertificateToDriverAsync(Guid driverId, CertificateInfo certificateInfo, CancellationToken cancellationToken);
    
    public Task RemoveDriverCertificateAsync(Guid driverId, CancellationToken cancellationToken);
}
